using System.Collections.Generic;
using UnityEngine;
using SQLite;

[System.Serializable]
public class Dialogue
{
    [SerializeField] private int id;
    [SerializeField] private int encounterId;
    [SerializeField] private string description;
    [SerializeField] private bool isStart;
    [SerializeField] private string baloonTextKey;
    /// <summary>
    /// Not a SerializeField and ignored by SQLite, so it is neither saved nor stored. It is empty
    /// after loading until it is refilled.
    /// </summary>
    private List<DialogueChoice> choiceList = new List<DialogueChoice>();

    public Dialogue()
    {
    }

    [PrimaryKey]
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int EncounterId
    {
        get { return encounterId; }
        set { encounterId = value; }
    }

    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    public bool IsStart
    {
        get { return isStart; }
        set { isStart = value; }
    }

    public string BaloonTextKey
    {
        get { return baloonTextKey; }
        set { baloonTextKey = value; }
    }

    // Filled by DataService with the choices of this dialogue, ordered by ButtonOrder
    [Ignore]
    public List<DialogueChoice> ChoiceList
    {
        get { return choiceList; }
    }

    public DialogueChoice GetChoice(int dialogueChoiceId)
    {
        return choiceList.Find(x => x.Id == dialogueChoiceId);
    }

    public override string ToString()
    {
        return string.Format("[Dialogue: Id={0}, EncounterId={1}, Description={2}, IsStart={3}, BaloonTextKey={4}, Choices={5}]", id, encounterId, description, isStart, baloonTextKey, choiceList.Count);
    }
}
