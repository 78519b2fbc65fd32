using System.Collections.Generic;
using SQLite;

public class Dialogue
{
    private List<DialogueChoice> choiceList = new List<DialogueChoice>();

    public Dialogue()
    {
    }

    [PrimaryKey]
    public int Id { get; set; }

    public int EncounterId { get; set; }

    public string Description { get; set; }

    public bool IsStart { get; set; }

    public string BaloonTextKey { get; set; }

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
        return string.Format("[Dialogue: Id={0}, EncounterId={1}, Description={2}, IsStart={3}, BaloonTextKey={4}, Choices={5}]", Id, EncounterId, Description, IsStart, BaloonTextKey, choiceList.Count);
    }
}
