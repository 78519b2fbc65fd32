/// <summary>
/// Roles an NPC can take: buyer, recurrent or seller, ordinals 0 to 2.
/// </summary>
public enum NPCType
{
    BUYER, RECURRENT, SELLER
}
