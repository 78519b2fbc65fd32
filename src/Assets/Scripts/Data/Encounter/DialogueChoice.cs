using UnityEngine;
using SQLite;

[System.Serializable]
public class DialogueChoice
{
    [SerializeField] private int id;
    [SerializeField] private int dialogueId;
    [SerializeField] private int buttonOrder;
    [SerializeField] private string textKey;
    /// <summary>
    /// NONE when the CSV cell is empty. Otherwise it is parsed by name, so data must match member
    /// names exactly.
    /// </summary>
    [SerializeField] private DialogueChoiceConditionKey conditionKey;
    [SerializeField] private string conditionValue;
    /// <summary>
    /// NONE for an empty cell. Otherwise it is parsed by name, so renaming a member breaks data
    /// that holds the old name.
    /// </summary>
    [SerializeField] private DialogueChoiceEffectKey effectKey;
    [SerializeField] private string effectValue;
    [SerializeField] private int nextDialogueId;

    public DialogueChoice()
    {
    }

    [PrimaryKey]
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int DialogueId
    {
        get { return dialogueId; }
        set { dialogueId = value; }
    }

    public int ButtonOrder
    {
        get { return buttonOrder; }
        set { buttonOrder = value; }
    }

    public string TextKey
    {
        get { return textKey; }
        set { textKey = value; }
    }

    public DialogueChoiceConditionKey ConditionKey
    {
        get { return conditionKey; }
        set { conditionKey = value; }
    }

    public string ConditionValue
    {
        get { return conditionValue; }
        set { conditionValue = value; }
    }

    public DialogueChoiceEffectKey EffectKey
    {
        get { return effectKey; }
        set { effectKey = value; }
    }

    public string EffectValue
    {
        get { return effectValue; }
        set { effectValue = value; }
    }

    // -1 when the choice ends the encounter
    public int NextDialogueId
    {
        get { return nextDialogueId; }
        set { nextDialogueId = value; }
    }
}
