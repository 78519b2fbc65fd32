/*
 * Lists the results an encounter can leave behind, parses them from text, and tells which of them
 * the player may see. Game stores the outcomes reached and filters them through IsVisibleToPlayer.
 */
using System;
using UnityEngine;

/// <summary>
/// Game keeps outcomes in a list that JsonUtility writes as the enum's underlying integers.
/// Inserting or reordering members shifts the numbers of later ones and changes what saved values
/// mean, while appending at the end leaves existing numbers intact.
/// </summary>
public enum EncounterOutcome {
    POLICE1_OK, POLICE2_PAID, POLICE2_NOT_PAID, POLICE3_LAWYER, POLICE3_PAID, POLICE4_OK, POLICE_FAKE_AGREEMENT_OK,
    POLICE_FAKE_AGREEMENT_KO, MAFIA1_OK, MAFIA_BOSS1, MAFIA_BOSS2, MAFIA_BOSS3, MAFIA_BOSS_FAKE, BOSS_IN_JAIL, BOSS_NO_MORE_IN_JAIL,
    POLICE_BOSS_AGREEMENT_OK, POLICE_BOSS_AGREEMENT_KO, MAFIA_MAKE_DECISION_OK, MAFIA_MAKE_DECISION_KO, MAFIA_FAKE_TRAFFIC_OK, MAFIA_FAKE_TRAFFIC_KO, FIGHT_DA_BOSS, POLICE_PROTECTION_OK, POLICE_PROTECTION_KO, NO_MORE_MAFIA_PROTECTION,

    RESPECTABLE_PRIZE_OK, RESPECTABLE_PRIZE_KO,
    
    // Randal reward
    RANDAL_LEVEL2,
    RANDAL_LEVEL2_PRIZE,
    
    RANDAL_FAKE_RECON,
    RANDAL_FAKE_RECON_PRIZE,
    
    RANDAL_LEVEL4,
    RANDAL_LEVEL4_PRIZE,
    
    RANDAL_EPIC_ITEM,
    RANDAL_EPIC_ITEM_PRIZE,
    
    RANDAL_LEGENDARY_ITEM,
    RANDAL_LEGENDARY_ITEM_PRIZE,
    
    RANDAL_MYTHIC_ITEM,
    RANDAL_MYTHIC_ITEM_PRIZE,
    
    RANDAL_LEVEL6,
    RANDAL_LEVEL6_PRIZE,
    
    STOP_MAFIA_BY_POLICE, BOSS3_PAID,

    BOSS_IN_JAIL_DESCRIPTION, 
    
    RANDAL_TURRETS_INSTALLED,
    RANDAL_TURRETS_NOT_INSTALLED,
    
    POLICE_PATROL_OK,
    POLICE_PATROL_REMOVED,
    POLICE_PATROL_KO,
    NO_MORE_POLICE_PATROL,
    POLICE_PATROL_NOT_REMOVED,
    
    RANDAL_LEVEL9,
    RANDAL_LEVEL9_PRIZE,
}

public static class EncounterOutcomeMethods {
    /// <summary>
    /// Differs from the other parsers: the Enum.Parse exception is logged but swallowed, and every
    /// failure ends in the same UnityException, whether the text is null, empty, unknown or wrongly
    /// cased. For example "BOSS3_PAID" returns BOSS3_PAID, while "boss3_paid" logs the parse error
    /// and then throws.
    /// </summary>
    public static EncounterOutcome GetEncounterOutcome(string encounterOutcomeString) {

        try {
            if (!String.IsNullOrEmpty(encounterOutcomeString)) {
                return (EncounterOutcome) Enum.Parse(typeof(EncounterOutcome), encounterOutcomeString);
            }
        } catch (Exception ex) {
            Debug.LogError("Cannot parse EncounterOutcome " + ex.Message);
        }
        throw new UnityException("Cannot parse EncounterOutcome " + encounterOutcomeString);
    }

    /// <summary>
    /// Every named member appears in exactly one of the two groups: 36 return true and 17 return
    /// false. The final throw is therefore reached only for an integer cast to EncounterOutcome
    /// that matches no member. A newly added member left out of both groups will throw here, and
    /// that also breaks Game.GetVisibleEncounterOutcomeList.
    /// </summary>
    public static bool IsVisibleToPlayer(this EncounterOutcome encounterOutcome) {
        switch (encounterOutcome) {
            case EncounterOutcome.POLICE1_OK:
            case EncounterOutcome.POLICE2_PAID:
            case EncounterOutcome.POLICE2_NOT_PAID:
            case EncounterOutcome.POLICE3_LAWYER:
            case EncounterOutcome.POLICE3_PAID:
            case EncounterOutcome.POLICE4_OK:
            case EncounterOutcome.POLICE_FAKE_AGREEMENT_OK:
            case EncounterOutcome.BOSS_NO_MORE_IN_JAIL:
            case EncounterOutcome.POLICE_BOSS_AGREEMENT_OK:
            case EncounterOutcome.MAFIA_FAKE_TRAFFIC_OK:
            case EncounterOutcome.FIGHT_DA_BOSS:
            case EncounterOutcome.POLICE_PROTECTION_OK:
            case EncounterOutcome.NO_MORE_MAFIA_PROTECTION:
            case EncounterOutcome.STOP_MAFIA_BY_POLICE:
            case EncounterOutcome.BOSS3_PAID:
            case EncounterOutcome.RANDAL_LEVEL2:
            case EncounterOutcome.RANDAL_LEVEL2_PRIZE:
            case EncounterOutcome.RANDAL_FAKE_RECON:
            case EncounterOutcome.RANDAL_FAKE_RECON_PRIZE:
            case EncounterOutcome.RANDAL_LEVEL4:
            case EncounterOutcome.RANDAL_LEVEL4_PRIZE:
            case EncounterOutcome.RANDAL_EPIC_ITEM:
            case EncounterOutcome.RANDAL_EPIC_ITEM_PRIZE:
            case EncounterOutcome.RANDAL_LEGENDARY_ITEM:
            case EncounterOutcome.RANDAL_LEGENDARY_ITEM_PRIZE:
            case EncounterOutcome.RANDAL_MYTHIC_ITEM:
            case EncounterOutcome.RANDAL_MYTHIC_ITEM_PRIZE:
            case EncounterOutcome.RANDAL_LEVEL6:
            case EncounterOutcome.RANDAL_LEVEL6_PRIZE:
            case EncounterOutcome.BOSS_IN_JAIL_DESCRIPTION:
            case EncounterOutcome.RANDAL_TURRETS_INSTALLED:
            case EncounterOutcome.RANDAL_TURRETS_NOT_INSTALLED:
            case EncounterOutcome.POLICE_PATROL_OK:
            case EncounterOutcome.POLICE_PATROL_REMOVED:
            case EncounterOutcome.RANDAL_LEVEL9:
            case EncounterOutcome.RANDAL_LEVEL9_PRIZE:
                return true;
            // These outcomes stay hidden from the player, yet they still count for
            // HasEncounterOutcome in Game; only the visible list leaves them out.
            case EncounterOutcome.POLICE_FAKE_AGREEMENT_KO:
            case EncounterOutcome.MAFIA1_OK:
            case EncounterOutcome.MAFIA_BOSS1:
            case EncounterOutcome.MAFIA_BOSS2:
            case EncounterOutcome.MAFIA_BOSS3:
            case EncounterOutcome.MAFIA_BOSS_FAKE:
            case EncounterOutcome.BOSS_IN_JAIL:
            case EncounterOutcome.POLICE_BOSS_AGREEMENT_KO:
            case EncounterOutcome.MAFIA_MAKE_DECISION_OK:
            case EncounterOutcome.MAFIA_MAKE_DECISION_KO:
            case EncounterOutcome.MAFIA_FAKE_TRAFFIC_KO:
            case EncounterOutcome.POLICE_PROTECTION_KO:
            case EncounterOutcome.RESPECTABLE_PRIZE_OK:
            case EncounterOutcome.RESPECTABLE_PRIZE_KO:
            case EncounterOutcome.POLICE_PATROL_KO:
            case EncounterOutcome.NO_MORE_POLICE_PATROL:
            case EncounterOutcome.POLICE_PATROL_NOT_REMOVED:
                return false;
        }
        throw new UnityException("Unknown visibility for EncounterOutcome " + encounterOutcome.ToString());
    }
}
