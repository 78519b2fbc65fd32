/*
 * Holds the saved state of a shop: its base shop, active and passive employees, employee tasks and
 * inventory. Each has a property whose setter replaces the whole list. The class also derives two
 * figures from this state. One is the skill bonus that a passive employee grants. The other is the
 * weekly running cost: the base shop's weekly price scaled by a game event modifier, plus the
 * wages summed from ShopManager's combined employee list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Shop
{
    [SerializeField]
    private BaseShop baseShop;

    [SerializeField]
    private List<Employee> passiveEmployees = new List<Employee>();

    [SerializeField]
    private List<Employee> activeEmployees = new List<Employee>();

    [SerializeField]
    private List<EmployeeTask> employeeTasks = new List<EmployeeTask>();

    [SerializeField]
    private List<InventoryItem> inventoryList = new List<InventoryItem>();

    public Shop()
    {
    }

    public BaseShop BaseShop
    {
        get
        {
            return baseShop;
        }

        set
        {
            baseShop = value;
        }
    }

    public List<Employee> PassiveEmployees
    {
        get
        {
            return passiveEmployees;
        }

        set
        {
            passiveEmployees = value;
        }
    }

    public List<Employee> ActiveEmployees
    {
        get
        {
            return activeEmployees;
        }

        set
        {
            activeEmployees = value;
        }
    }

    public List<InventoryItem> InventoryList
    {
        get
        {
            return inventoryList;
        }

        set
        {
            inventoryList = value;
        }
    }

    public List<EmployeeTask> EmployeeTasks
    {
        get
        {
            return employeeTasks;
        }

        set
        {
            employeeTasks = value;
        }
    }

    /// <summary>
    /// Returns the Level of the first passive employee whose type maps to pcSkill, or 0 when none
    /// does; active employees never count toward this bonus.
    /// </summary>
    public int ReturnNPCPassiveBonus(PCSkill pcSkill)
    {
        if (!passiveEmployees.Exists(x => x.EmployeeType.GetRelativePCSkill() == pcSkill))
        {
            return 0;
        }

        return passiveEmployees.Find(x => x.EmployeeType.GetRelativePCSkill() == pcSkill).Level;
    }

    public int WeeklyCosts()
    {
        return WeeklyShopCosts() + WeeklyEmployeeCosts();
    }

    public int WeeklyShopCosts()
    {
        // The event modifier is a percentage added on top of the weekly price, then rounded to an
        // int: with WeeklyPrice 200, a modifier of 10 gives 200 + 20 = 220 and a modifier of -25
        // gives 200 - 50 = 150.
        return baseShop.WeeklyPrice + Mathf.RoundToInt(baseShop.WeeklyPrice * (GameManager.Instance.GetDirectEventModifier(EventEffect.WEEKLY_COST_MOD) / 100.0f));
    }

    public int WeeklyEmployeeCosts()
    {
        int total = 0;
        // Wages are read from ShopManager.Instance's combined active and passive list, so that
        // manager must already exist; each employee's Cost is added once.
        var employees = ShopManager.Instance.TotalEmployeeList();
        // Calcoliamo costi in base a quanti impiegati ci sono
        for (int x = 0; x < employees.Count; x++)
        {
            var employee = employees.ElementAt(x);
            total += employee.Cost;
        }

        return total;
    }

    public override string ToString()
    {
        string inventoryString = string.Empty;
        foreach (InventoryItem item in inventoryList)
        {
            inventoryString += item.ToString() + "||";
        }

        string employeesString = string.Empty;
        // Only passive employees appear in this text; each entry, like each inventory item above,
        // ends with "||".
        foreach (Employee employee in passiveEmployees)
        {
            employeesString += employee.ToString() + "||";
        }

        return string.Format("[Shop: BaseShop={0}, Inventory={1}, Employees={2}]",
            baseShop.ToString(),
            inventoryString,
            employeesString
        );
    }
}
