using UnityEngine;

[System.Serializable]
public class Employee
{
    private const int MAXIMUM_LEVEL = 3;

    // Weekly salary (also paid on hiring) per level of experience
    private const int PASSIVE_COST_PER_LEVEL = 100;
    private const int ACTIVE_COST_PER_LEVEL = 200;

    // Share of the item price that a task costs for each day of work
    private const float TASK_COST_PERCENTAGE_PER_DAY = 0.02f;

    [SerializeField] private string id = System.Guid.NewGuid().ToString("D");
    [SerializeField] private Generality generality;
    [SerializeField] private EmployeeType employeeType;
    [SerializeField] private int level;
    [SerializeField] private int cost;

    public Employee()
    {
    }

    public string Id
    {
        get { return id; }
    }

    public Generality Generality
    {
        get { return generality; }
        set { generality = value; }
    }

    public EmployeeType EmployeeType
    {
        get { return employeeType; }
        set { employeeType = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public int Cost
    {
        get { return cost; }
        set { cost = value; }
    }

    // Employees with the highest experience can be hired only in the premium version
    public bool PremiumOnly
    {
        get { return level >= MAXIMUM_LEVEL; }
    }

    public int GetFinalCost()
    {
        return level * (employeeType.IsEmployeeActive() ? ACTIVE_COST_PER_LEVEL : PASSIVE_COST_PER_LEVEL);
    }

    // Days of work on the item: one more for each rarity step, one less for each level of experience
    public int GetTaskLife(Item item)
    {
        return ((int)item.FinalRarity - (int)Rarity.COMMON) + 1 + (MAXIMUM_LEVEL - level);
    }

    public int GetTaskCost(Item item)
    {
        return Mathf.CeilToInt(item.FinalPrice * TASK_COST_PERCENTAGE_PER_DAY * GetTaskLife(item));
    }

    public override string ToString()
    {
        return string.Format("[Employee: Id={0}, Generality={1}, EmployeeType={2}, Level={3}, Cost={4}]", id, generality, employeeType, level, cost);
    }
}
