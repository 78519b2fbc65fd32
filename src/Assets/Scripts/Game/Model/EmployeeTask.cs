using UnityEngine;

[System.Serializable]
public class EmployeeTask
{
    // Chance that an expert's estimate uncovers a hidden treasure (ItemGeneratorService.AddSpecialFeature) in an item that can hold one
    private const float TREASURE_PROBABILITY = 0.1f;

    [SerializeField] private string employeeId;
    [SerializeField] private string inventoryItemId;
    [SerializeField] private int life;
    [SerializeField] private int cost;
    [SerializeField] private bool treasure;

    public EmployeeTask()
    {
    }

    public string EmployeeId
    {
        get { return employeeId; }
        set { employeeId = value; }
    }

    // The treasure is drawn when the task is given, on the item as it is then (authentic, without context and personality)
    public string InventoryItemId
    {
        get { return inventoryItemId; }
        set
        {
            inventoryItemId = value;
            treasure = ShopManager.Instance.GetInventoryItem(value).Item.CanHaveHiddenTreasure && Utils.probabilityCheck(TREASURE_PROBABILITY);
        }
    }

    public int Life
    {
        get { return life; }
        set { life = value; }
    }

    public int Cost
    {
        get { return cost; }
        set { cost = value; }
    }

    public bool Treasure
    {
        get { return treasure; }
    }
}
