/*
 * Lists the encounter NPCs and parses their names from text. For each NPC it builds an
 * NPCAssetInfo wrapping a freshly made recurrent NPC whose traits are fixed per NPC by a switch.
 */
using System;
using UnityEngine;

/// <summary>
/// NULL is a real member; getNPCAssetInfo has no case for it and returns null.
/// </summary>
public enum EncounterNPC {
    NULL, MAFIA_GUY, MAFIA_BOSS, POLICEMAN, SPECIAL_AGENT, RANDAL, MEXICAN_GUY, MRSUCCESS
}

public static class EncounterNPCMethods {

    /// <summary>
    /// Same contract as the condition key parser: null or empty text ends in a UnityException,
    /// while an unknown or wrongly cased name is logged and the Enum.Parse exception is rethrown.
    /// </summary>
    public static EncounterNPC GetEncounterNPC(string encounterNPC) {
        try {
            if (!String.IsNullOrEmpty(encounterNPC)) {
                return (EncounterNPC) Enum.Parse(typeof(EncounterNPC), encounterNPC);
            }
        } catch (Exception ex) {
            Debug.LogError("Cannot parse EncounterNPC " + ex.Message);
            throw ex;
        }
        throw new UnityException("Cannot parse EncounterNPC " + encounterNPC);
    }

    /// <summary>
    /// Each call builds a new NPC and Generality, so callers never share an instance. The name
    /// comes from TextManager, and the Generality id is -1 for every NPC built here. Any value
    /// without a case, NULL included, returns null, so callers must check before use.
    /// </summary>
    public static NPCAssetInfo getNPCAssetInfo(this EncounterNPC encounterNpc) {
        NPC npc = new NPC();
        Generality generality = new Generality();
        generality.Id = -1;
        generality.Name = TextManager.GetEncounterNPCName(encounterNpc);
        npc.Generality = generality;
        npc.Type = NPCType.RECURRENT;
        npc.EncounterNPC = encounterNpc;
        switch (encounterNpc) {
            case EncounterNPC.MAFIA_GUY:
                npc.Generality.Sex = Sex.M;
                npc.Greed = -1;
                npc.Competence = -2;
                npc.Impatient = false;
                npc.Collector = false;
                return new NPCAssetInfo(npc, true, false);
            case EncounterNPC.MAFIA_BOSS:
                npc.Generality.Sex = Sex.M;
                npc.Greed = 3;
                npc.Competence = 2;
                npc.Impatient = false;
                npc.Collector = false;
                return new NPCAssetInfo(npc, true, false);
            case EncounterNPC.MEXICAN_GUY:
                npc.Generality.Sex = Sex.M;
                npc.Greed = -2;
                npc.Competence = -1;
                npc.Impatient = false;
                npc.Collector = false;
                return new NPCAssetInfo(npc, true, false);
            case EncounterNPC.POLICEMAN:
                npc.Generality.Sex = Sex.M;
                npc.Greed = 2;
                npc.Competence = 0;
                npc.Impatient = false;
                npc.Collector = false;
                return new NPCAssetInfo(npc, true, false);
            case EncounterNPC.SPECIAL_AGENT:
                npc.Generality.Sex = Sex.M;
                npc.Greed = 0;
                npc.Competence = 3;
                npc.Impatient = false;
                npc.Collector = false;
                return new NPCAssetInfo(npc, true, false);
            case EncounterNPC.RANDAL:
                npc.Generality.Sex = Sex.M;
                npc.Greed = 2;
                npc.Competence = 2;
                npc.Impatient = false;
                // RANDAL and MRSUCCESS are the only cases with Collector true. All cases set male
                // sex and Impatient false and pass the same two flags to NPCAssetInfo, so they
                // differ only in greed, competence and Collector.
                npc.Collector = true;
                return new NPCAssetInfo(npc, true, false);
            case EncounterNPC.MRSUCCESS:
                npc.Generality.Sex = Sex.M;
                npc.Greed = 0;
                npc.Competence = 0;
                npc.Impatient = false;
                npc.Collector = true;
                return new NPCAssetInfo(npc, true, false);
        }

        return null;
    }
}
