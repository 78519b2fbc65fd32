using UnityEngine;
using SQLite;

[System.Serializable]
public class DirectEvent
{
    [SerializeField] private int id;
    [SerializeField] private bool positive;
    [SerializeField] private EventCondition condition;
    [SerializeField] private bool inWindow;
    [SerializeField] private EventEffect effect;
    [SerializeField] private int frequency;
    [SerializeField] private int valueMin;
    [SerializeField] private int valueMax;
    [SerializeField] private int life;

    public DirectEvent()
    {
    }

    [PrimaryKey]
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public bool Positive
    {
        get { return positive; }
        set { positive = value; }
    }

    public EventCondition Condition
    {
        get { return condition; }
        set { condition = value; }
    }

    public bool InWindow
    {
        get { return inWindow; }
        set { inWindow = value; }
    }

    public EventEffect Effect
    {
        get { return effect; }
        set { effect = value; }
    }

    public int Frequency
    {
        get { return frequency; }
        set { frequency = value; }
    }

    public int ValueMin
    {
        get { return valueMin; }
        set { valueMin = value; }
    }

    public int ValueMax
    {
        get { return valueMax; }
        set { valueMax = value; }
    }

    // Days the event stays ongoing (Game.IncrementDay)
    public int Life
    {
        get { return life; }
        set { life = value; }
    }

    public override string ToString()
    {
        return string.Format("[DirectEvent: Id={0}, Positive={1}, Condition={2}, InWindow={3}, Effect={4}, Frequency={5}, ValueMin={6}, ValueMax={7}, Life={8}]",
            id, positive, condition, inWindow, effect, frequency, valueMin, valueMax, life);
    }
}
