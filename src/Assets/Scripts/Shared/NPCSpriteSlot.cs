// Ordered as NPCRenderer lists the slots: NPC sprite arrays are indexed by (int)slot and NPCRenderer writes the EYES slot at index 4.
public enum NPCSpriteSlot
{
    BODY, HAIR, HAT, EYEBROWS, EYES, NOSE, CHEEKS, MOUTH, NECK, DRESS, ARMS, SHOES, HANDS, EARS
}
