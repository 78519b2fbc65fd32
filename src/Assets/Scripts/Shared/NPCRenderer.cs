/*
 * Builds each NPC's look by choosing, for every body-part slot, an appearance model and a sprite
 * index within that model's sprite sheet. setSpritePositions drives the process. It gives BODY a
 * fixed index, then lets the impatient flag, competence, the collector flag and greed claim random
 * still-free slots with their models. Each claimed slot leaves slotList, and every slot still left
 * at the end gets the neutral model. Sprite indices come from GetSpritePosition, which loads
 * sheets through GetSpriteArray's ssList cache and shares one index across mouth, cheeks, eyebrows
 * and hair through hairColor. Awake must have run before setSpritePositions, because it fills the
 * slot template that each call copies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class NPCRenderer : MonoBehaviour
{
   
    /// <summary>
    /// Equals the number of slots Awake adds to npcCompleteSlotList (fourteen); it is public,
    /// static and not readonly, so nothing here keeps the two in step.
    /// </summary>
    public static int TOTAL_SPRITE_SLOT = 14;

    /// <summary>
    /// Slots that GetRandomSpriteSlotByNPCModel will never pick for the PROFESSIONALE model;
    /// GetResourcePath has no professional sheet for any of these seven slots.
    /// </summary>
    private static NPCSpriteSlot[] professionalAnticontext = new NPCSpriteSlot[] { NPCSpriteSlot.HAT, NPCSpriteSlot.EYEBROWS, NPCSpriteSlot.NOSE, NPCSpriteSlot.CHEEKS, NPCSpriteSlot.MOUTH, NPCSpriteSlot.NECK, NPCSpriteSlot.EARS };

    /// <summary>
    /// Slots excluded from random placement of the STRAVAGANTE (collector) model.
    /// </summary>
    private static NPCSpriteSlot[] stravagantAnticontext = new NPCSpriteSlot[] { NPCSpriteSlot.NOSE, NPCSpriteSlot.EARS };

    /// <summary>
    /// Slot excluded from random placement of the TRASANDATO (negative competence) model.
    /// </summary>
    private static NPCSpriteSlot[] trasAnticontext = new NPCSpriteSlot[] { NPCSpriteSlot.NOSE };

    /// <summary>
    /// Empty, so the PREZIOSO (positive greed) model may land on any slot still free.
    /// </summary>
    private static NPCSpriteSlot[] preciousAnticontext = new NPCSpriteSlot[] { };

    /// <summary>
    /// Empty, so the RIBELLE (negative greed) model may land on any slot still free.
    /// </summary>
    private static NPCSpriteSlot[] rebelAnticontext = new NPCSpriteSlot[] { };

    /// <summary>
    /// Cache of loaded sheets keyed by gender, slot and model; it grows with each new combination
    /// that has a path, until ClearSsList empties it.
    /// </summary>
    private List<SpriteSheet> ssList = new List<SpriteSheet>();

    /// <summary>
    /// Working copy of the slots not yet assigned during one setSpritePositions call;
    /// GetRandomSpriteSlotByNPCModel reads it, so that method is only meaningful after
    /// setSpritePositions has set this list.
    /// </summary>
    private List<NPCSpriteSlot> slotList;

    /// <summary>
    /// Template of all slots, filled once in Awake and copied per NPC so that removals during
    /// generation never consume it; its order is the order in which leftover slots get neutral
    /// sprites.
    /// </summary>
    private List<NPCSpriteSlot> npcCompleteSlotList = new List<NPCSpriteSlot>();

    /// <summary>
    /// Sprite index shared by the MOUTH, CHEEKS, EYEBROWS and HAIR slots within one NPC; -1 means
    /// no index has been picked yet, and setSpritePositions resets it at the end of each call.
    /// </summary>
    private int hairColor = -1;

    /// <summary>
    /// Set by the first NPCRenderer whose Awake runs; later duplicates destroy themselves before
    /// they can replace it.
    /// </summary>
    private static NPCRenderer instance;

    public static NPCRenderer Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// A duplicate destroys its whole game object and leaves its own slot template empty; only the
    /// instance that becomes the singleton fills the template.
    /// </summary>
    void Awake()
    {
        if(NPCRenderer.instance != null && NPCRenderer.instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            NPCRenderer.instance = this;
            // The order of these adds decides which of mouth, cheeks, eyebrows and hair is filled
            // first in the neutral pass, and so which slot fixes hairColor when none of them took
            // a trait model.
            npcCompleteSlotList.Add(NPCSpriteSlot.BODY);
            npcCompleteSlotList.Add(NPCSpriteSlot.HAIR);
            npcCompleteSlotList.Add(NPCSpriteSlot.HAT);
            npcCompleteSlotList.Add(NPCSpriteSlot.EYEBROWS);
            npcCompleteSlotList.Add(NPCSpriteSlot.EYES);
            npcCompleteSlotList.Add(NPCSpriteSlot.NOSE);
            npcCompleteSlotList.Add(NPCSpriteSlot.CHEEKS);
            npcCompleteSlotList.Add(NPCSpriteSlot.MOUTH);
            npcCompleteSlotList.Add(NPCSpriteSlot.NECK);
            npcCompleteSlotList.Add(NPCSpriteSlot.DRESS);
            npcCompleteSlotList.Add(NPCSpriteSlot.ARMS);
            npcCompleteSlotList.Add(NPCSpriteSlot.SHOES);
            npcCompleteSlotList.Add(NPCSpriteSlot.HANDS);
            npcCompleteSlotList.Add(NPCSpriteSlot.EARS);
        }
    }

    /// <summary>
    /// Lazily loads and caches the sheet for one gender, slot and model. For example, the first
    /// call for (M, EYES, NEUTRALE) resolves "occhi_neutro", loads it and stores it; later calls
    /// return the stored array without loading.
    /// </summary>
    Sprite[] GetSpriteArray(Sex gender, NPCSpriteSlot slot, NPCModel model)
    {
        // A combination with no resource path is never cached, so it resolves its path again on
        // every call.
        if (!ssList.Exists(x => x.gender == gender && x.slot == slot && x.model == model))
        {
            string path = GetResourcePath(gender, slot, model);
            if (path != string.Empty)
            {
                SpriteSheet ss = new SpriteSheet();
                ss.gender = gender;
                ss.slot = slot;
                ss.model = model;
                // The stored array is whatever AssetBundleManager returns for the name; this
                // method keeps no separate check on it.
                ss.spriteSheet = AssetBundleManager.Instance.GetNPCSpritesheet(path);
                ssList.Add(ss);

                return ss.spriteSheet;
            }
            else
            {
                // No sheet exists for this combination; callers treat the empty array as "no
                // sprite", and GetSpritePosition turns it into -1.
                return new Sprite[] { };
            }
        }
        else
        {
            return ssList.Find(x => x.gender == gender && x.slot == slot && x.model == model).spriteSheet;
        }
    }

    /// <summary>
    /// Maps a gender, slot and model to a sheet name. Female names carry the "donna_" prefix, BODY
    /// ignores the model, and every unlisted combination falls through to string.Empty. For
    /// example, (M, NOSE, STRAVAGANTE) matches no case and yields an empty path, so that slot gets
    /// index -1.
    /// </summary>
    string GetResourcePath(Sex gender, NPCSpriteSlot spriteSlot, NPCModel model)
    {
        if (gender == Sex.M)
        {
            if (spriteSlot == NPCSpriteSlot.BODY)
            {
                return "body";
            }
            else if (spriteSlot == NPCSpriteSlot.ARMS)
            {
                switch (model)
                {
                    case NPCModel.PREZIOSO:
                        return "braccia_prezioso";
                    case NPCModel.RIBELLE:
                        return "braccia_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "braccia_stravagante";
                    case NPCModel.TRASANDATO:
                        return "braccia_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.CHEEKS)
            {
                switch (model)
                {
                    case NPCModel.PREZIOSO:
                        return "guance_prezioso";
                    case NPCModel.RIBELLE:
                        return "guance_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "guance_stravagante";
                    case NPCModel.TRASANDATO:
                        return "guance_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.DRESS)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "vestiti_neutro";
                    case NPCModel.PREZIOSO:
                        return "vestiti_prezioso";
                    case NPCModel.PROFESSIONALE:
                        return "vestiti_professionale";
                    case NPCModel.RIBELLE:
                        return "vestiti_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "vestiti_stravagante";
                    case NPCModel.TRASANDATO:
                        return "vestiti_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.EARS)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "orecchie_neutro";
                    case NPCModel.PREZIOSO:
                        return "orecchie_prezioso";
                    case NPCModel.RIBELLE:
                        return "orecchie_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "orecchie_stravagante";
                    case NPCModel.TRASANDATO:
                        return "orecchie_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.EYEBROWS)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "sopracciglia_neutro";
                    case NPCModel.PREZIOSO:
                        return "sopracciglia_prezioso";
                    case NPCModel.RIBELLE:
                        return "sopracciglia_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "sopracciglia_stravagante";
                    case NPCModel.TRASANDATO:
                        return "sopracciglia_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.EYES)
            {
                switch (model)
                {
                    // IMPAZIENTE appears only under EYES, which matches setSpritePositions placing
                    // the impatient model on the eyes directly.
                    case NPCModel.IMPAZIENTE:
                        return "occhi_impaziente";
                    case NPCModel.NEUTRALE:
                        return "occhi_neutro";
                    case NPCModel.PREZIOSO:
                        return "occhi_prezioso";
                    case NPCModel.PROFESSIONALE:
                        return "occhi_professionale";
                    case NPCModel.RIBELLE:
                        return "occhi_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "occhi_stravagante";
                    case NPCModel.TRASANDATO:
                        return "occhi_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.HAIR)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "capelli_neutro";
                    case NPCModel.PROFESSIONALE:
                        return "capelli_professionale";
                    case NPCModel.TRASANDATO:
                        return "capelli_trasandato";
                    case NPCModel.PREZIOSO:
                        return "capelli_prezioso";
                    case NPCModel.RIBELLE:
                        return "capelli_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "capelli_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.HANDS)
            {
                switch (model)
                {
                    case NPCModel.PROFESSIONALE:
                        return "mano_professionale";
                    case NPCModel.TRASANDATO:
                        return "mano_trasandato";
                    case NPCModel.PREZIOSO:
                        return "mano_prezioso";
                    case NPCModel.RIBELLE:
                        return "mano_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "mano_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.HAT)
            {
                switch (model)
                {
                    case NPCModel.TRASANDATO:
                        return "cappello_trasandato";
                    case NPCModel.PREZIOSO:
                        return "cappello_prezioso";
                    case NPCModel.RIBELLE:
                        return "cappello_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "cappello_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.MOUTH)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "bocca_neutro";
                    case NPCModel.TRASANDATO:
                        return "bocca_trasandato";
                    case NPCModel.PREZIOSO:
                        return "bocca_prezioso";
                    case NPCModel.RIBELLE:
                        return "bocca_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "bocca_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.NECK)
            {
                switch (model)
                {
                    case NPCModel.TRASANDATO:
                        return "collo_trasandato";
                    case NPCModel.PREZIOSO:
                        return "collo_prezioso";
                    case NPCModel.RIBELLE:
                        return "collo_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "collo_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.NOSE)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "naso_neutro";
                    case NPCModel.TRASANDATO:
                        return "naso_trasandato";
                    case NPCModel.PREZIOSO:
                        return "naso_prezioso";
                    case NPCModel.RIBELLE:
                        return "naso_ribelle";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.SHOES)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "scarpe_neutro";
                    case NPCModel.PROFESSIONALE:
                        return "scarpe_professionale";
                    case NPCModel.TRASANDATO:
                        return "scarpe_trasandato";
                    case NPCModel.PREZIOSO:
                        return "scarpe_prezioso";
                    case NPCModel.RIBELLE:
                        return "scarpe_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "scarpe_stravagante";
                    default:
                        return string.Empty;
                }
            }
        }
        else if (gender == Sex.F)
        {
            if (spriteSlot == NPCSpriteSlot.BODY)
            {
                return "donna_body";
            }
            else if (spriteSlot == NPCSpriteSlot.ARMS)
            {
                switch (model)
                {
                    case NPCModel.PREZIOSO:
                        return "donna_braccia_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_braccia_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_braccia_stravagante";
                    case NPCModel.TRASANDATO:
                        return "donna_braccia_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.CHEEKS)
            {
                switch (model)
                {
                    case NPCModel.PREZIOSO:
                        return "donna_guance_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_guance_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_guance_stravagante";
                    case NPCModel.TRASANDATO:
                        return "donna_guance_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.DRESS)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "donna_vestiti_neutro";
                    case NPCModel.PREZIOSO:
                        return "donna_vestiti_prezioso";
                    case NPCModel.PROFESSIONALE:
                        return "donna_vestiti_professionale";
                    case NPCModel.RIBELLE:
                        return "donna_vestiti_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_vestiti_stravagante";
                    case NPCModel.TRASANDATO:
                        return "donna_vestiti_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.EARS)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "donna_orecchie_neutro";
                    case NPCModel.PREZIOSO:
                        return "donna_orecchie_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_orecchie_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_orecchie_stravagante";
                    case NPCModel.TRASANDATO:
                        return "donna_orecchie_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.EYEBROWS)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "donna_sopracciglia_neutro";
                    case NPCModel.PREZIOSO:
                        return "donna_sopracciglia_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_sopracciglia_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_sopracciglia_stravagante";
                    case NPCModel.TRASANDATO:
                        return "donna_sopracciglia_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.EYES)
            {
                switch (model)
                {
                    case NPCModel.IMPAZIENTE:
                        return "donna_occhi_impaziente";
                    case NPCModel.NEUTRALE:
                        return "donna_occhi_neutro";
                    case NPCModel.PREZIOSO:
                        return "donna_occhi_prezioso";
                    case NPCModel.PROFESSIONALE:
                        return "donna_occhi_professionale";
                    case NPCModel.RIBELLE:
                        return "donna_occhi_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_occhi_stravagante";
                    case NPCModel.TRASANDATO:
                        return "donna_occhi_trasandato";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.HAIR)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "donna_capelli_neutro";
                    case NPCModel.PROFESSIONALE:
                        return "donna_capelli_professionale";
                    case NPCModel.TRASANDATO:
                        return "donna_capelli_trasandato";
                    case NPCModel.PREZIOSO:
                        return "donna_capelli_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_capelli_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_capelli_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.HANDS)
            {
                switch (model)
                {
                    case NPCModel.PROFESSIONALE:
                        return "donna_mano_professionale";
                    case NPCModel.TRASANDATO:
                        return "donna_mano_trasandato";
                    case NPCModel.PREZIOSO:
                        return "donna_mano_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_mano_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_mano_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.HAT)
            {
                switch (model)
                {
                    case NPCModel.TRASANDATO:
                        return "donna_cappello_trasandato";
                    case NPCModel.PREZIOSO:
                        return "donna_cappello_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_cappello_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_cappello_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.MOUTH)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "donna_bocca_neutro";
                    case NPCModel.TRASANDATO:
                        return "donna_bocca_trasandato";
                    case NPCModel.PREZIOSO:
                        return "donna_bocca_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_bocca_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_bocca_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.NECK)
            {
                switch (model)
                {
                    case NPCModel.TRASANDATO:
                        return "donna_collo_trasandato";
                    case NPCModel.PREZIOSO:
                        return "donna_collo_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_collo_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_collo_stravagante";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.NOSE)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "donna_naso_neutro";
                    case NPCModel.TRASANDATO:
                        return "donna_naso_trasandato";
                    case NPCModel.PREZIOSO:
                        return "donna_naso_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_naso_ribelle";
                    default:
                        return string.Empty;
                }
            }
            else if (spriteSlot == NPCSpriteSlot.SHOES)
            {
                switch (model)
                {
                    case NPCModel.NEUTRALE:
                        return "donna_scarpe_neutro";
                    case NPCModel.PROFESSIONALE:
                        return "donna_scarpe_professionale";
                    case NPCModel.TRASANDATO:
                        return "donna_scarpe_trasandato";
                    case NPCModel.PREZIOSO:
                        return "donna_scarpe_prezioso";
                    case NPCModel.RIBELLE:
                        return "donna_scarpe_ribelle";
                    case NPCModel.STRAVAGANTE:
                        return "donna_scarpe_stravagante";
                    default:
                        return string.Empty;
                }
            }
        }

        // Reached for a gender other than M or F, or for a slot that no branch above handles.
        return string.Empty;
    }

    /// <summary>
    /// Fills npc.ModelPositions and npc.SpritePositions, indexed by each slot's enum value, in a
    /// fixed order: body, impatient eyes, then one slot per unit of competence, one for the
    /// collector flag, one per unit of greed, and neutral for the rest. For example, competence -2,
    /// greed 1, collector true and impatient false make two TRASANDATO slots (never NOSE), one
    /// STRAVAGANTE slot (never NOSE or EARS) and one PREZIOSO slot; the remaining free slots become
    /// neutral. The trait magnitudes together must not exceed the slots left to take them.
    /// </summary>
    public void setSpritePositions(NPC npc)
    {
        int competence = npc.Competence;
        int greed = npc.Greed;
        bool collector = npc.Collector;
        bool impatient = npc.Impatient;
        // Fresh copy of the template, so each NPC starts with all fourteen slots free.
        slotList = npcCompleteSlotList.ToList<NPCSpriteSlot>();
        npc.ModelPositions[(int)NPCSpriteSlot.BODY] = NPCModel.NEUTRALE;
        // Body index is fixed at 0 without calling GetSpritePosition, so the body sheet is not
        // loaded here and the body never affects hairColor.
        npc.SpritePositions[(int)NPCSpriteSlot.BODY] = 0;
        slotList.Remove(NPCSpriteSlot.BODY);
        // Eyes are taken first and removed from slotList, so no later trait can overwrite the
        // impatient eyes; clearing the local flag has no effect outside this method.
        if (impatient)
        {
            npc.ModelPositions[(int)NPCSpriteSlot.EYES] = NPCModel.IMPAZIENTE;
            npc.SpritePositions[(int)NPCSpriteSlot.EYES] = this.GetSpritePosition(npc.Generality.Sex, NPCSpriteSlot.EYES, NPCModel.IMPAZIENTE);
            this.slotList.Remove(NPCSpriteSlot.EYES);
            impatient = false;
        }
        NPCSpriteSlot spriteSlot = NPCSpriteSlot.BODY;
        int spritePosition;
        // Each pass assigns one slot, and the sign of competence picks the model: positive gives
        // PROFESSIONALE and negative gives TRASANDATO.
        while (competence != 0)
        {
            bool increment = competence > 0;
            NPCModel competenceModel = this.GetNPCModel(NPCSkill.COMPETENCE, increment);
            spriteSlot = this.GetRandomSpriteSlotByNPCModel(competenceModel);
            spritePosition = this.GetSpritePosition(npc.Generality.Sex, spriteSlot, competenceModel);
            npc.ModelPositions[(int)spriteSlot] = competenceModel;
            npc.SpritePositions[(int)spriteSlot] = spritePosition;
            // Moves competence one step toward zero, so the loop runs exactly |competence| times.
            competence = (increment ? competence - 1 : competence + 1);
            // Also drops the HAT/HAIR partner of the chosen slot. That partner then gets no
            // assignment anywhere in this call, so its entries keep whatever values the NPC's
            // arrays already held.
            this.RemoveSpriteSlot(spriteSlot);
        }
        // Runs at most once, because the flag is cleared inside the body.
        while (collector)
        {
            NPCModel collectorModel = this.GetNPCModel(NPCSkill.COLLECTOR, true);
            spriteSlot = this.GetRandomSpriteSlotByNPCModel(collectorModel);
            spritePosition = this.GetSpritePosition(npc.Generality.Sex, spriteSlot, collectorModel);
            npc.ModelPositions[(int)spriteSlot] = collectorModel;
            npc.SpritePositions[(int)spriteSlot] = spritePosition;
            collector = false;
            this.RemoveSpriteSlot(spriteSlot);
        }
        // Same pattern as competence: positive greed places PREZIOSO and negative greed places
        // RIBELLE, one slot per unit.
        while (greed != 0)
        {
            bool increment = greed > 0;
            NPCModel greedModel = this.GetNPCModel(NPCSkill.GREED, increment);
            spriteSlot = this.GetRandomSpriteSlotByNPCModel(greedModel);
            spritePosition = this.GetSpritePosition(npc.Generality.Sex, spriteSlot, greedModel);
            npc.ModelPositions[(int)spriteSlot] = greedModel;
            npc.SpritePositions[(int)spriteSlot] = spritePosition;
            greed = ((!increment) ? (greed + 1) : (greed - 1));
            this.RemoveSpriteSlot(spriteSlot);
        }
        // Every slot still free becomes neutral. Slots with no neutral sheet (ARMS, CHEEKS, HANDS,
        // HAT, NECK) get index -1, which GetSprite later turns into null.
        for (int i = 0; i < this.slotList.Count; i++)
        {
            spriteSlot = this.slotList.ElementAt(i);
            npc.ModelPositions[(int)spriteSlot] = NPCModel.NEUTRALE;
            npc.SpritePositions[(int)spriteSlot] = this.GetSpritePosition(npc.Generality.Sex, spriteSlot, NPCModel.NEUTRALE);
        }
        // Clears the shared facial index so the next NPC picks its own; without this, every later
        // NPC would reuse the first one's index for those four slots.
        this.hairColor = -1;
    }

    /// <summary>
    /// Turns a trait and the sign of its value into a model. The increment flag matters only for
    /// COMPETENCE and GREED, and unknown traits fall back to IMPAZIENTE.
    /// </summary>
    NPCModel GetNPCModel(NPCSkill npcSkill, bool increment = true)
    {
        switch (npcSkill)
        {
            case NPCSkill.IMPATIENCE:
                return NPCModel.IMPAZIENTE;
            case NPCSkill.COMPETENCE:
                return increment ? NPCModel.PROFESSIONALE : NPCModel.TRASANDATO;
            case NPCSkill.GREED:
                return increment ? NPCModel.PREZIOSO : NPCModel.RIBELLE;
            case NPCSkill.COLLECTOR:
                return NPCModel.STRAVAGANTE;
            default:
                return NPCModel.IMPAZIENTE;
        }
    }

    /// <summary>
    /// Returns the shared static arrays themselves, so callers must not modify them; models without
    /// a list, such as NEUTRALE and IMPAZIENTE, get a new empty array.
    /// </summary>
    NPCSpriteSlot[] GetAnticontextByNPCModel(NPCModel model)
    {
        switch (model)
        {
            case NPCModel.PREZIOSO:
                return preciousAnticontext;
            case NPCModel.PROFESSIONALE:
                return professionalAnticontext;
            case NPCModel.RIBELLE:
                return rebelAnticontext;
            case NPCModel.STRAVAGANTE:
                return stravagantAnticontext;
            case NPCModel.TRASANDATO:
                return trasAnticontext;
            default:
                return new NPCSpriteSlot[] { };
        }
    }

    /// <summary>
    /// Picks uniformly from the free slots that the model allows. Random.Range(int, int) excludes
    /// its upper bound, so every index of the list is reachable. For example, with only BODY taken,
    /// PROFESSIONALE removes seven of the thirteen free slots, which leaves HAIR, EYES, DRESS,
    /// ARMS, SHOES and HANDS at a one-in-six chance each.
    /// </summary>
    NPCSpriteSlot GetRandomSpriteSlotByNPCModel(NPCModel model)
    {
        NPCSpriteSlot[] antiContext = GetAnticontextByNPCModel(model);
        // Filters a copy, so slotList only shrinks when the caller later calls RemoveSpriteSlot.
        List<NPCSpriteSlot> purgedList = slotList.ToList<NPCSpriteSlot>();
        purgedList.RemoveAll(x => antiContext.Contains(x));
        // After logging and reporting, execution still continues to the pick below; with an empty
        // list, ElementAt throws, because no index is valid.
        if(purgedList.Count == 0)
        {
            string err = "NpcRenderer - Error generating slot, empty list when subtracting anticontext";
            Debug.LogError(err);
            AnalyticsService.ReportError("NPC_REND", err);
        }
        return purgedList.ElementAt<NPCSpriteSlot>(Random.Range(0, purgedList.Count));
    }

    /// <summary>
    /// HAT and HAIR exclude each other: claiming either one also takes the other off the free list,
    /// so the other receives neither a trait model nor the neutral fill.
    /// </summary>
    void RemoveSpriteSlot(NPCSpriteSlot spriteSlot)
    {
        slotList.Remove(spriteSlot);
        if (spriteSlot == NPCSpriteSlot.HAT && slotList.Contains(NPCSpriteSlot.HAIR))
        {
            slotList.Remove(NPCSpriteSlot.HAIR);
        }
        else if (spriteSlot == NPCSpriteSlot.HAIR && slotList.Contains(NPCSpriteSlot.HAT)) {
            slotList.Remove(NPCSpriteSlot.HAT);
        }
    }

    /// <summary>
    /// Returns -1 when no sheet exists; otherwise it returns a random index into the sheet. For the
    /// four facial slots, the first index drawn is kept in hairColor and reused for later facial
    /// slots. For example, if HAIR draws 3 from a five-sprite sheet, a later MOUTH with two sprites
    /// gets 0 (3 exceeds its last index 1), while one with six sprites gets 3.
    /// </summary>
    public int GetSpritePosition(Sex gender, NPCSpriteSlot spriteSlot, NPCModel model)
    {
        Sprite[] spriteArray = GetSpriteArray(gender, spriteSlot, model);
        if(spriteArray.Length == 0)
        {
            return -1;
        }
        // Drawn even when the shared index will be returned instead, so each call uses one random
        // value either way.
        int position = Random.Range(0, spriteArray.Length);
        if (spriteSlot == NPCSpriteSlot.MOUTH || spriteSlot == NPCSpriteSlot.CHEEKS || spriteSlot == NPCSpriteSlot.EYEBROWS || spriteSlot == NPCSpriteSlot.HAIR)
        {
            // An empty sheet returns before this point, so a slot with no sprites never sets the
            // shared index.
            if (this.hairColor == -1)
            {
                hairColor = position;
            }
            else
            {
                return hairColor > spriteArray.Length - 1 ? 0 : hairColor;
            }
        }
        return position;
    }

    /// <summary>
    /// Looks the stored index up again in the cached sheet (reloading it if the cache was cleared).
    /// An index of -1 or an empty sheet gives null, so callers must handle a slot with no sprite.
    /// </summary>
    public Sprite GetSprite(Sex gender, NPCSpriteSlot spriteSlot, NPCModel model, int position)
    {
        Sprite[] spriteArray = GetSpriteArray(gender, spriteSlot, model);
        if (spriteArray.Count() > 0 && position != -1)
        {
            // Assumes the position came from GetSpritePosition for the same gender, slot and
            // model, so it lies within this sheet's length.
            return spriteArray[position];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns 0 for M and for F, the same fixed index setSpritePositions gives BODY, and -1 for
    /// any other value.
    /// </summary>
    private int GetBodySpritePosition(Sex sex)
    {
        switch (sex)
        {
            case Sex.M:
                return 0;
            case Sex.F:
                return 0;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Drops every cached sheet reference and the list's spare capacity; the next GetSpriteArray
    /// call for any combination loads through AssetBundleManager again.
    /// </summary>
    public void ClearSsList()
    {
        ssList.Clear();
        ssList.TrimExcess();
    }

}
