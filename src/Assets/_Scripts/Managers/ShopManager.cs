/*
 * Carries out the changes to the current game's shop. These cover moving to another base shop,
 * adding and removing inventory items, dealing with counterfeit items, hiring and losing
 * employees, and looking up employee tasks. ShopManager is a singleton that survives scene loads
 * and holds no shop data itself; every call reads GameManager.Instance.Game.Shop again. Tasks
 * refer to an inventory item and an employee by Id, so removing either one also drops the matching
 * tasks, and an item under a task is never offered for sale. RewardEvent pairs an EventEffect with
 * a signed value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RewardEvent
{
    [SerializeField]
    private EventEffect effect;

    [SerializeField]
    private int effectValue; // Se l'evento amplifica o penalizza un certo parametro di gioco (prezzo, reputazione, traffico cliente, salvo casualità,
    // si utilizza questo valore), un valore positivo = bonus, negativo = malus.

    public RewardEvent()
    {
    }

    public EventEffect Effect
    {
        get
        {
            return effect;
        }

        set
        {
            effect = value;
        }
    }

    public int EffectValue
    {
        get
        {
            return effectValue;
        }

        set
        {
            effectValue = value;
        }
    }

    public override string ToString()
    {
        return "[RewardEvent: Effect=" + effect
                + ", EffectValue=" + effectValue
                + "]";
    }
}

public class ShopManager : MonoBehaviour
{
    private const float EXPERT_FAKE_CHECK_PROBABILITY_PER_LEVEL = 0.3f;

    private static ShopManager instance;

    /// <summary>
    /// Stays null until the first ShopManager's Awake has run.
    /// </summary>
    public static ShopManager Instance { get { return instance; } }

    private void Awake()
    {
        // Any later ShopManager destroys its own GameObject, so the first instance remains the
        // only one.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }

    /// <summary>
    /// Both properties resolve through GameManager on every access, so they always follow the
    /// current Game.
    /// </summary>
    private Game Game { get { return GameManager.Instance.Game; } }

    private Shop Shop { get { return Game.Shop; } }

    #region SHOP
    // Moves to a new shop paying its price; returns true if the move made the PC reach a new level
    public bool UpdateShop(BaseShop baseShop)
    {
        // A move is refused when the shop is premium-only, when cash is below its price, or when
        // the current employees or items exceed its WorkingLocations or InventorySize; 5 items
        // moving into a shop with InventorySize 4 is refused. A false result does not tell a
        // refused move apart from one that succeeded without a level-up.
        if (baseShop.PremiumOnly || Game.Cash < baseShop.Price || TotalEmployeeCount() > baseShop.WorkingLocations || Shop.InventoryList.Count > baseShop.InventorySize)
        {
            return false;
        }
        // The level is read before paying and swapping the base shop, then read again; only a
        // strictly higher level is reported to analytics.
        PCLevel oldLevel = Game.Level;
        Game.Pay(baseShop.Price);
        Shop.BaseShop = baseShop;
        if (Game.Level <= oldLevel)
        {
            return false;
        }
        AnalyticsService.LevelUp(Game.Day, Game.Level);
        return true;
    }
    #endregion

    #region INVENTORY
    public void AddItem(Item item, int payed, int estimatedPrice, bool identifiedAsCounterfeit)
    {
        // Capacity is not checked here; IsInventoryFull reports it separately.
        InventoryItem inventoryItem = new InventoryItem();
        inventoryItem.Item = item;
        inventoryItem.Payed = payed;
        inventoryItem.EstimatedPrice = estimatedPrice;
        inventoryItem.IdentifiedAsCounterfeit = identifiedAsCounterfeit;
        Shop.InventoryList.Add(inventoryItem);
    }

    public void RemoveItem(InventoryItem inventoryItem)
    {
        Shop.InventoryList.Remove(inventoryItem);
        // Tasks point at items by Id, so dropping them here leaves no task referring to an item
        // that is gone.
        Shop.EmployeeTasks.RemoveAll(x => x.InventoryItemId == inventoryItem.Id);
    }

    public void RemoveAllItems()
    {
        Shop.InventoryList.Clear();
        Shop.EmployeeTasks.Clear();
    }

    public void RemoveRandomItem(int number)
    {
        // Stops early once the inventory is empty, so asking for 5 with 3 items removes 3; each
        // removal goes through RemoveItem, so the item's tasks go too.
        for (int i = 0; i < number && Shop.InventoryList.Count > 0; i++)
        {
            RemoveItem(Shop.InventoryList[Utils.getRandomIndexForList(Shop.InventoryList.Count)]);
        }
    }

    public void RemoveMostValuableItem()
    {
        InventoryItem mostValuable = null;
        foreach (InventoryItem inventoryItem in Shop.InventoryList)
        {
            // The strict > keeps the first of several items that share the highest FinalPrice.
            if (mostValuable == null || inventoryItem.Item.FinalPrice > mostValuable.Item.FinalPrice)
            {
                mostValuable = inventoryItem;
            }
        }
        if (mostValuable != null)
        {
            RemoveItem(mostValuable);
        }
    }

    public InventoryItem GetInventoryItem(string inventoryItemId)
    {
        return Shop.InventoryList.Find(x => x.Id == inventoryItemId);
    }

    public int GetPricePaid(string inventoryItemId)
    {
        // The id must exist: Find returns null for an unknown id, and reading Payed from null then
        // throws.
        return GetInventoryItem(inventoryItemId).Payed;
    }

    public int GetNumberOfItemsInInventory()
    {
        return Shop.InventoryList.Count;
    }

    public bool IsInventoryFull()
    {
        // Using >= makes a shop holding exactly InventorySize items count as full.
        return Shop.InventoryList.Count >= Shop.BaseShop.InventorySize;
    }

    public void ChangeItemQuality(InventoryItem inventoryItem, int value)
    {
        // Quality is shifted as an integer and clamped to TERRIBLE..VERY_GOOD: GOOD (2) + 3 gives
        // 5, clamped to VERY_GOOD (3); BAD (1) - 2 gives -1, clamped to TERRIBLE (0).
        inventoryItem.Item.Quality = (Quality)Mathf.Clamp((int)inventoryItem.Item.Quality + value, (int)Quality.TERRIBLE, (int)Quality.VERY_GOOD);
        inventoryItem.Item.AssignFinalPrice();
    }

    public bool HasItemInInventoryWithRarity(Rarity rarity)
    {
        return Shop.InventoryList.Exists(x => x.Item.FinalRarity == rarity);
    }

    public bool HasItemsNotInCondition(Quality quality)
    {
        // True when at least one item's quality differs from the given grade; an empty inventory
        // gives false.
        return Shop.InventoryList.Exists(x => x.Item.Quality != quality);
    }

    // Sellable = not under an employee task; locked items are kept off the shop floor, so customers never see them
    public List<InventoryItem> GetSellableItemsList(bool includeLocked)
    {
        // includeLocked lets locked items back in, but items under a task are excluded either way,
        // found by a linear task search for each item.
        return Shop.InventoryList.FindAll(x => (includeLocked || !x.Locked) && GetTaskByItem(x) == null);
    }

    public bool HasSellableItemInInventory()
    {
        return GetSellableItemsList(false).Count > 0;
    }

    public bool HasSellableItemInInventoryWithAtLeastRarity(Rarity rarity)
    {
        // Rarities compare by enum order, so asking for EPIC also matches LEGENDARY and MYTHIC
        // items.
        return GetSellableItemsList(false).Exists(x => x.Item.FinalRarity >= rarity);
    }

    public InventoryItem GetRandomSellableItem()
    {
        List<InventoryItem> sellableItems = GetSellableItemsList(false);
        // Returns null instead of throwing when nothing can be sold.
        if (sellableItems.Count == 0)
        {
            return null;
        }
        return sellableItems[Utils.getRandomIndexForList(sellableItems.Count)];
    }

    // Share of the shop's inventory capacity filled by items customers can buy (0..1)
    public float GetPercentageOfInventorySellableItems()
    {
        // Divides by capacity, not by the item count: 3 sellable items in a shop of size 12 give
        // 0.25.
        return (float)GetSellableItemsList(false).Count / Shop.BaseShop.InventorySize;
    }
    #endregion

    #region FAKES
    public bool HasKnownFakesInInventory()
    {
        return Shop.InventoryList.Exists(x => x.IdentifiedAsCounterfeit);
    }

    public void RemoveAllFakes()
    {
        // FindAll builds a separate list first, so RemoveItem can change InventoryList during the
        // loop.
        foreach (InventoryItem fake in Shop.InventoryList.FindAll(x => x.IdentifiedAsCounterfeit))
        {
            RemoveItem(fake);
        }
    }

    // A known fake is worth what a customer offers for a recognized fake
    public int GetValueOfAllFakesForPolice()
    {
        int total = 0;
        foreach (InventoryItem fake in Shop.InventoryList.FindAll(x => x.IdentifiedAsCounterfeit))
        {
            total += TradeService.GetFakeDiscountedPrice(fake.Item.FinalPrice);
        }
        return total;
    }

    public void SellAllFakesToPolice()
    {
        // The payout must be computed before RemoveAllFakes takes the fakes out of inventory;
        // swapping the two calls would earn 0.
        Game.Earn(GetValueOfAllFakesForPolice());
        RemoveAllFakes();
    }

    public int GetPriceOfFakeFromMafia(Item item)
    {
        return TradeService.GetFakeDiscountedPrice(item.FinalPrice);
    }

    public void BuyFakeFromMafia(Item item, int estimatedPrice)
    {
        // The discounted price is both what is paid and what is stored as Payed, and the item
        // enters inventory already marked as counterfeit.
        int price = GetPriceOfFakeFromMafia(item);
        Game.Pay(price);
        AddItem(item, price, estimatedPrice, true);
    }

    public bool ExpertQuickEstimateCheckFake()
    {
        // The chosen expert's Level times 0.3 is the success chance, e.g. 0.6 at level 2; with no
        // expert the result is false and no roll is made.
        Employee expert = Utils.GetHighestLevelEmployee(TotalEmployeeList().FindAll(x => x.EmployeeType == EmployeeType.EXPERT));
        return expert != null && Utils.probabilityCheck(expert.Level * EXPERT_FAKE_CHECK_PROBABILITY_PER_LEVEL); // the expert may have been fired since the morning
    }
    #endregion

    #region EMPLOYEES
    public List<Employee> TotalEmployeeList()
    {
        // Returns a new list, active employees first and passive second, so callers such as
        // LoseAllEmployees can remove employees from the shop while iterating it.
        List<Employee> employees = new List<Employee>(Shop.ActiveEmployees);
        employees.AddRange(Shop.PassiveEmployees);
        return employees;
    }

    public int TotalEmployeeCount()
    {
        return Shop.ActiveEmployees.Count + Shop.PassiveEmployees.Count;
    }

    public Employee GetEmployee(string employeeId)
    {
        return TotalEmployeeList().Find(x => x.Id == employeeId);
    }

    public bool HasEmployee()
    {
        return TotalEmployeeCount() > 0;
    }

    public bool HasEmployee(EmployeeType employeeType)
    {
        return TotalEmployeeList().Exists(x => x.EmployeeType == employeeType);
    }

    public bool HasAvailableEmployeeSlot()
    {
        // Strictly less than WorkingLocations: with 3 locations and 3 employees, no slot is free.
        return TotalEmployeeCount() < Shop.BaseShop.WorkingLocations;
    }

    // One employee per type
    public bool EmployeePositionIsFree(EmployeeType employeeType)
    {
        return !HasEmployee(employeeType);
    }

    public List<EmployeeType> GetAvailableActiveEmployeeTypeList()
    {
        return GetAvailableEmployeeTypeList(true);
    }

    public List<EmployeeType> GetAvailablePassiveEmployeeTypeList()
    {
        return GetAvailableEmployeeTypeList(false);
    }

    private List<EmployeeType> GetAvailableEmployeeTypeList(bool active)
    {
        List<EmployeeType> types = new List<EmployeeType>();
        // Walks every EmployeeType and keeps those whose active or passive kind matches and that
        // no current employee holds; free working locations are not checked here.
        foreach (EmployeeType employeeType in Enum.GetValues(typeof(EmployeeType)))
        {
            if (employeeType.IsEmployeeActive() == active && EmployeePositionIsFree(employeeType))
            {
                types.Add(employeeType);
            }
        }
        return types;
    }

    // Hiring from an ad pays the employee's cost; an employee won in an event comes for free
    public void Hire(Employee employee, bool free)
    {
        // After any payment, the employee joins the active or passive list according to
        // IsEmployeeActive for its type, the same split GetAvailableEmployeeTypeList uses.
        if (!free)
        {
            Game.Pay(employee.Cost);
        }
        (employee.EmployeeType.IsEmployeeActive() ? Shop.ActiveEmployees : Shop.PassiveEmployees).Add(employee);
    }

    public void Fire(Employee employee)
    {
        LoseEmployee(employee);
    }

    public void LoseEmployee(Employee employee)
    {
        // Removing from both lists means the caller need not know which list holds the employee;
        // an employee in neither list is a no-op. Dropping the employee's tasks also makes their
        // items sellable again.
        Shop.ActiveEmployees.Remove(employee);
        Shop.PassiveEmployees.Remove(employee);
        Shop.EmployeeTasks.RemoveAll(x => x.EmployeeId == employee.Id);
    }

    public void LoseAllEmployees()
    {
        // Iterates the copy from TotalEmployeeList, so removing from the shop lists inside the
        // loop is allowed.
        foreach (Employee employee in TotalEmployeeList())
        {
            LoseEmployee(employee);
        }
    }

    public void LoseAllEmployeesOfType(EmployeeType employeeType)
    {
        foreach (Employee employee in TotalEmployeeList().FindAll(x => x.EmployeeType == employeeType))
        {
            LoseEmployee(employee);
        }
    }
    #endregion

    #region TASKS
    public EmployeeTask GetTaskByEmployee(Employee employee)
    {
        return Shop.EmployeeTasks.Find(x => x.EmployeeId == employee.Id);
    }

    public EmployeeTask GetTaskByItem(InventoryItem inventoryItem)
    {
        return Shop.EmployeeTasks.Find(x => x.InventoryItemId == inventoryItem.Id);
    }

    public List<Employee> GetTaskableEmployeeList(EmployeeType employeeType)
    {
        // Returns employees of the given type that have no task, found with one task lookup by Id
        // per employee.
        return TotalEmployeeList().FindAll(x => x.EmployeeType == employeeType && GetTaskByEmployee(x) == null);
    }

    public void RemoveTask(EmployeeTask task)
    {
        // Removing a task makes its item sellable again, because GetSellableItemsList excludes
        // only items that have a task.
        Shop.EmployeeTasks.Remove(task);
    }
    #endregion
}
