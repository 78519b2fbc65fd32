/*
 * Lists the conditions an event can require and parses them from text.
 */
using System;
using UnityEngine;

public enum EventCondition {
    NONE, HAS_RANDAL_EPIC_ITEM, HAS_RANDAL_LEGENDARY_ITEM, HAS_RANDAL_MYTHIC_ITEM, HAS_CLIENT_FAKE_ITEM,
    BOSS_MUST_BE_IN_JAIL, HAS_POLICE_PATROL, HAS_RANDAL_TURRET, HAS_PC_EXPERTISE_20, HAS_RANDAL_SECRET_DOOR,
    CASH, EMP, EMP_FREE, INV_FREE, ITEM, ITEM_RESTORABLE, ITEM_RUINABLE, NOT_NOVICE, RARE_ITEM, REP_CRIMINAL, REP_DISHONEST, REP_NOT_AT_MAX,
    REP_NOT_AT_MIN, REP_RESPECTABLE, REP_RESPECTABLE_EMP, REP_RESPECTABLE_ITEM, SKILL_AVAILABLE_1 }

public static class EventConditionMethods {
    
    /// <summary>
    /// Never throws: null or empty text, and any name Enum.Parse rejects, all return NONE, the
    /// latter after a log entry. A misspelled condition therefore looks like no condition at all to
    /// the caller; only the log tells them apart.
    /// </summary>
    public static EventCondition getEventCondition(string conditionString) {
        try {
            if (!String.IsNullOrEmpty(conditionString)) {
                return (EventCondition) Enum.Parse(typeof(EventCondition), conditionString);
            }
        } catch (Exception ex) {
            Debug.LogError("Cannot parse EventEffect " + ex.Message);
            return EventCondition.NONE;
        }
        return EventCondition.NONE;
    }
    
}
