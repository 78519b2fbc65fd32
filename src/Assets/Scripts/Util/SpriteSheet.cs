/*
 * Plain data holder that groups an array of NPC sprites with the gender, slot and model it belongs
 * to.
 */
using UnityEngine;

public class SpriteSheet
{
    public Sex gender;
    public NPCSpriteSlot slot;
    public NPCModel model;
    public Sprite[] spriteSheet;
}
