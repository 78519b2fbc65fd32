using System;
using UnityEngine;

public class NPCAsset : MonoBehaviour
{
    // Queue positions: 0 is the counter, 1-4 the places in the shop, 5 outside (just created)
    private const int OUTSIDE_POSITION = 5;
    private const int ENTRANCE_POSITION = 4;
    private const float SECONDS_PER_STEP = 0.5f;

    /// <summary>
    /// The skin palette. One entry is picked at random for each non-recurrent NPC.
    /// </summary>
    private static readonly Color32[] SKIN_COLORS = new Color32[] {
        new Color32(255, 224, 189, 255), new Color32(234, 192, 134, 255), new Color32(198, 134, 66, 255), new Color32(141, 85, 36, 255)
    };

    private NPCAssetInfo info;
    private int actualPosition = OUTSIDE_POSITION;
    private bool imFirst;
    private float nextStepTime;

    public void Inizialize(NPCAssetInfo info)
    {
        this.info = info;
        actualPosition = OUTSIDE_POSITION;

        if (info.Npc.Type != NPCType.RECURRENT)
        {
            // Size and skin are drawn once and kept in the info (the scanner shows them too)
            if (info.ScaleX < 0)
            {
                info.ScaleX = info.ScaleY = UnityEngine.Random.Range(0.9f, 1.05f);
                info.SkinColor = SKIN_COLORS[UnityEngine.Random.Range(0, SKIN_COLORS.Length)];
            }
            transform.localScale = new Vector3(info.ScaleX, info.ScaleY, 1);
        }

        // Same appearance folders that ScanWindowCanvas copies the sprites from
        bool female = info.Npc.Generality.Sex == Sex.F;
        // Only the folder for the NPC's sex stays active.
        transform.Find(female ? "Appearance/Male" : "Appearance/Female").gameObject.SetActive(false);
        string path = female ? "Appearance/Female/" : "Appearance/Male/";
        foreach (NPCSpriteSlot slot in Enum.GetValues(typeof(NPCSpriteSlot)))
        {
            // Keeps the first letter of the enum name and lowercases the rest, so a member ABC
            // looks up the child Abc.
            string slotName = slot.ToString().Substring(0, 1) + slot.ToString().Substring(1).ToLower();
            // Both position arrays are indexed by the slot's integer value, so they need an entry
            // for every slot.
            transform.Find(path + slotName).GetComponent<SpriteRenderer>().sprite = NPCRenderer.Instance.GetSprite(info.Npc.Generality.Sex, slot, info.Npc.ModelPositions[(int)slot], info.Npc.SpritePositions[(int)slot]);
        }
    }

    // Walks one place forward whenever the place ahead is free
    private void Update()
    {
        // Position 0 (the counter) and OUTSIDE_POSITION never step here. An NPC leaves
        // OUTSIDE_POSITION only through EnterShop or SkipQueueTo.
        if (actualPosition > 0 && actualPosition < OUTSIDE_POSITION && Time.time >= nextStepTime && NPCQueue.Instance.CanIGo(actualPosition))
        {
            MoveTo(actualPosition - 1);
        }
    }

    private void MoveTo(int position)
    {
        actualPosition = position;
        // With SkipQueue on, steps are immediate but still limited to one per frame by Update.
        nextStepTime = Time.time + (OptionsService.SkipQueue ? 0 : SECONDS_PER_STEP);
        if (position == 0)
        {
            imFirst = true;
            NPCQueue.Instance.InitializeFirstNPC(this);
        }
    }

    // The first customer of the day goes straight to the counter, the others queue up from the entrance
    public void EnterShop()
    {
        MoveTo(imFirst ? 0 : ENTRANCE_POSITION);
    }

    public void SkipQueueTo(int position)
    {
        MoveTo(position);
    }

    // Broadcast by NPCQueue when the customer at the counter leaves
    private void KillFirst()
    {
        if (imFirst)
        {
            Destroy(gameObject);
        }
    }

    public NPCAssetInfo Info
    {
        get { return info; }
    }

    public int ActualPosition
    {
        get { return actualPosition; }
    }

    public bool ImFirst
    {
        get { return imFirst; }
        set { imFirst = value; }
    }
}
