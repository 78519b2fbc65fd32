using System;
using UnityEngine;

public enum EncounterConditionKey
{
    D, Y, N, W, OUTCOME, I, E, AE, OL, OG, OR, STASH, A, CHAR,

}

public static class EncounterConditionKeyMethods {
    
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
