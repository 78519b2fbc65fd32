/*
 * Names the keys an encounter condition can use and converts text into them.
 */
using System;
using UnityEngine;

public enum EncounterConditionKey
{
    D, Y, N, W, OUTCOME, I, E, AE, OL, OG, OR, STASH, A, CHAR,
    CASH, DAY_PASSED, ENCOUNTER, HAS_A_BRAINWASHER, HAS_EMP, HAS_EPIC_ITEM, HAS_FAKES, HAS_LEGENDARY_ITEM, HAS_MYTHIC_ITEM, HAS_NO_EPIC_ITEMS,
    HAS_NO_FAKES, HAS_NO_LEGENDARY_ITEMS, HAS_NO_MYTHIC_ITEMS, ITEM, MAX_LEVEL, MIN_LEVEL, NOT_OUTCOME, REPUTATION, REPUTATION_MAX, REPUTATION_MIN,

}

public static class EncounterConditionKeyMethods {
    
    /// <summary>
    /// Null or empty text skips the parse and ends in the UnityException below. An unknown name
    /// makes Enum.Parse throw, and that exception is logged and rethrown. Enum.Parse is
    /// case-sensitive here, so "cash" fails while "CASH" succeeds.
    /// </summary>
    public static EncounterConditionKey GetEncounterConditionKey(string conditionString) {
        try {
            if (!String.IsNullOrEmpty(conditionString)) {
                return (EncounterConditionKey) Enum.Parse(typeof(EncounterConditionKey), conditionString);
            }
        } catch (Exception ex) {
            Debug.LogError("Cannot parse EncounterConditionKey " + ex.Message);
            throw ex;
        }
        throw new UnityException("Cannot parse EncounterConditionKey " + conditionString);
    }
}
