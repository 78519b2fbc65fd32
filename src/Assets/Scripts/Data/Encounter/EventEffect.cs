/*
 * Lists event effects, split by its comments into display styles and actions, and parses them from
 * text.
 */
using System;
using UnityEngine;

public enum EventEffect {
    NONE, ERROR, 
    // STYLES
    BG_RED, BG_BLUE, BG_BROWN, POSITIVE, NEGATIVE, NEUTRAL,
    // ACTIONS
    LOSE_MONEY, GAIN_MONEY,
  GAIN_FAKE_DETECTION,
  LOSE_FAKE_DETECTION, 
  NO_EMPLOYEES_ALLOWED_FOR_N_DAYS, 
  CALL_BUTTON_AVAILABLE_FOR_N_DAYS, 
  REMOVE_POLICE_PATROL_CONDITION,
  BRAINWASH_BUTTON_AVAILABLE_FOR_N_DAYS,
  RESTORE_BUTTON_AVAILABLE_FOR_N_DAYS,
  BUY_ANTI_FAKE_MACHINES, 
  REMOVE_SHOP_RESPECTABLE, 
  REMOVE_RANDAL_SECRET_DOOR,
  REMOVE_RANDAL_EPIC_ITEM,
  REMOVE_RANDAL_LEGENDARY_ITEM,
  REMOVE_RANDAL_MYTHIC_ITEM,
  REMOVE_RANDAL_FAKE_DETECTOR,
  REMOVE_RANDAL_TURRET,
  CHANGE_ITEM_QUALITY, CHANGE_ITEM_QUALITY_ALL, CHANGE_REP, CONSUME_RARE_ITEM, FALSE_MOD, ITEM_PRICE_MOD, LOSE_CASH, LOSE_EMP, LOSE_ITEM, LOSE_RARE_ITEM,
  LOSE_SKILL, QUEUE_MOD, SELL_FROM_AUCTION, WEEKLY_COST_MOD, WIN_CASH, WIN_EMP, WIN_ITEM, WIN_RARE_ITEM, WIN_SKILL
}

public static class EventEffectMethods {
    
    /// <summary>
    /// Failure returns ERROR rather than NONE, so a bad string stays distinguishable from an effect
    /// deliberately set to NONE. An unknown name is logged twice, once with the exception message
    /// and once with the input; null or empty text is logged once. For example "GAIN_MONEY" gives
    /// GAIN_MONEY and "" gives ERROR.
    /// </summary>
    public static EventEffect getEventEffect(string effectString)
    {
        try {
            if (!String.IsNullOrEmpty(effectString)) {
                return (EventEffect) Enum.Parse(typeof(EventEffect), effectString);
            }
        } catch (Exception ex) {
            Debug.LogError("Cannot parse EventEffect " + ex.Message);
        }
        Debug.LogError("Cannot parse EventEffect " + effectString);
        return EventEffect.ERROR;
    }
}
