using SQLite;

public class DialogueChoice
{
    public DialogueChoice()
    {
    }

    [PrimaryKey]
    public int Id { get; set; }

    public int DialogueId { get; set; }

    public int ButtonOrder { get; set; }

    public string TextKey { get; set; }

    public DialogueChoiceConditionKey ConditionKey { get; set; }

    public string ConditionValue { get; set; }

    public DialogueChoiceEffectKey EffectKey { get; set; }

    public string EffectValue { get; set; }

    // -1 when the choice ends the encounter
    public int NextDialogueId { get; set; }
}
