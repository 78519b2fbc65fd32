using System;

public enum DialogueChoiceEffectKey
{
    CHANGE_REPUTATION, CONSUME_BRAINWASH, CREATE_MAFIA_FAKE, GAIN_CASH, GAIN_LEVEL_CASH, LOSE_ALL_EMP, LOSE_ALL_ITEMS, LOSE_BRAINWASHERS,
    LOSE_FAKES_FOR_CASH, LOSE_ITEM, LOSE_LEVEL_CASH, LOSE_LOWEST_ITEMS, LOSE_MOST_VALUABLE_ITEM, MOD_QUEUE_2_WEEKS, NONE, OUTCOME,
    PAY_MAFIA_FOR_FAKE, REMOVE_OUTCOME, RESET_ENCOUNTER, RESET_POLICE_PATROL, RESOLVE_BOSS_IN_JAIL, RESOLVE_MAFIA1_KO, RESOLVE_MAFIA_BOSS3_PAID,
    RESOLVE_MAFIA_BOSS_DENIAL, RESOLVE_MAFIA_NO_MORE_PROTECTION, RESOLVE_POLICE_PATROL_OK, RESOLVE_POLICE_PATROL_REMOVED,
    RESOLVE_TURRETS_INSTALLED, THROW_FAKES_AWAY, WIN_ITEM, WIN_ITEM_FOR_1K_LC, WIN_ITEM_FOR_3K_LC, WIN_RARE_ITEM
}

public static class DialogueChoiceEffectKeyMethods
{
    // An empty CSV cell means the choice has no effect.
    public static DialogueChoiceEffectKey GetDialogueChoiceEffectKey(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return DialogueChoiceEffectKey.NONE;
        }
        // Case-sensitive, and an unknown name throws ArgumentException to the caller.
        // EventEffectMethods, by contrast, falls back to ERROR. Renaming a member breaks data that
        // holds the old name.
        return (DialogueChoiceEffectKey)Enum.Parse(typeof(DialogueChoiceEffectKey), value);
    }
}
