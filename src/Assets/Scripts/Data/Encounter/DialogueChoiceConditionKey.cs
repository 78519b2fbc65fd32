using System;

public enum DialogueChoiceConditionKey
{
    HAS_BRAINWASHER_POWER, HAS_CASH, HAS_CHARISMA, HAS_COMPETENCE, HAS_EPIC_ITEMS, HAS_FAKES, HAS_INSIGHT, HAS_ITEM, HAS_LEGENDARY_ITEMS,
    HAS_LUCK, HAS_MYTHIC_ITEMS, HAS_NOT_ITEM, HAS_NO_EPIC_ITEMS, HAS_NO_FAKES, HAS_NO_LEGENDARY_ITEMS, HAS_NO_MYTHIC_ITEMS, IS_NOT_PREMIUM,
    IS_PREMIUM, MAX_LEVEL, MIN_LEVEL, NONE, NOT_OUTCOME, OUTCOME, REPUTATION_MAX, REPUTATION_MIN
}

public static class DialogueChoiceConditionKeyMethods
{
    // An empty CSV cell means the choice has no condition.
    public static DialogueChoiceConditionKey GetDialogueChoiceConditionKey(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return DialogueChoiceConditionKey.NONE;
        }
        // Enum.Parse is case-sensitive here and throws ArgumentException on an unknown name, which
        // this method lets through to the caller.
        return (DialogueChoiceConditionKey)Enum.Parse(typeof(DialogueChoiceConditionKey), value);
    }
}
