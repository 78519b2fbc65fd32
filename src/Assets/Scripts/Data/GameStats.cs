/*
 * Keeps the game's statistics as one GameStatValues per GameStatType in a serializable dictionary.
 * GetStats creates an entry on first use, so every other method can increment a stat without
 * setting it up, and the reset methods pass daily and weekly resets on to each entry. Money flows
 * arrive through Pay and Earn, and trades through the item methods, which also count deals and
 * customers.
 */
using System;
using UnityEngine;

[Serializable]
public class GameStats
{
    [SerializeField] GameStatSerializableDictionary stats = new GameStatSerializableDictionary();

    public GameStats()
    {

    }
    /// <summary>
    /// Never returns null: a missing stat type is stored as a new empty GameStatValues before it is
    /// returned, so even reading a stat adds it to the dictionary.
    /// </summary>
    public GameStatValues GetStats(GameStatType statType)
    {
        if (!stats.ContainsKey(statType))
        {
            // Adding a new empty GameStatValues
            stats[statType] = new GameStatValues();
        }
        return stats[statType];
    }

    /// <summary>
    /// Only stat types already present are reset. Each key in the loop already exists, so GetStats
    /// only reads and adds no entry while the keys are being enumerated.
    /// </summary>
    public void ResetDailyStats()
    {        
        foreach(GameStatType statType in stats.Keys)
        {
            GetStats(statType).ResetDaily();
        }
    }

    public void ResetWeeklyStats()
    {
        foreach (GameStatType statType in stats.Keys)
        {
            GetStats(statType).ResetWeekly();
        }
    }

    /// <summary>
    /// Expenses rise and the balance falls by the same amount. After Pay(30) and Earn(50), EXPENSES
    /// holds 30, EARNINGS holds 50, and BALANCE has received -30 and +50.
    /// </summary>
    public void Pay(int value)
    {
        GetStats(GameStatType.EXPENSES).Increase(value);
        GetStats(GameStatType.BALANCE).Increase(-value);
    }


    public void Earn(int value)
    {
        GetStats(GameStatType.EARNINGS).Increase(value);
        GetStats(GameStatType.BALANCE).Increase(value);
    }

    /// <summary>
    /// Selling a LEGENDARY item for 200 to a served customer adds 1 to ITEMS_SOLD, 200 to
    /// ITEMS_SOLD_EARNINGS, 1 to ITEMS_SOLD_LEGENDARY, 1 to DEALS and 1 to CUSTOMERS, and runs a
    /// max-price check with 200. Rarities other than the four listed add no rarity count. Every
    /// call counts a deal whether or not a customer was served.
    /// </summary>
    public void IncrementItemsSold(int price, Rarity itemRarity, bool isIdentifiedAsFake, bool customerServed)
    {
        GetStats(GameStatType.ITEMS_SOLD).Increase(1);
        GetStats(GameStatType.ITEMS_SOLD_EARNINGS).Increase(price);
        GetStats(GameStatType.ITEMS_SOLD_MAX_PRICE).CheckAndIncrementMaximumValue(price);

        if (isIdentifiedAsFake)
        {
            GetStats(GameStatType.ITEMS_SOLD_FAKE_IDENTIFIED).Increase(1);
        }
        switch (itemRarity)
        {
            case Rarity.RARE:
                GetStats(GameStatType.ITEMS_SOLD_RARE).Increase(1);
                break;
            case Rarity.EPIC:
                GetStats(GameStatType.ITEMS_SOLD_EPIC).Increase(1);
                break;
            case Rarity.LEGENDARY:
                GetStats(GameStatType.ITEMS_SOLD_LEGENDARY).Increase(1);
                break;
            case Rarity.MYTHIC:
                GetStats(GameStatType.ITEMS_SOLD_MYTHIC).Increase(1);
                break;
        }

        IncrementDeals();
        if (customerServed)
        {
            IncrementCustomers();
        }
    }

    /// <summary>
    /// Mirrors IncrementItemsSold using the bought counters, including the unconditional deal
    /// count.
    /// </summary>
    public void IncrementItemsBought(int price, Rarity itemRarity, bool isIdentifiedAsFake, bool customerServed)
    {
        GetStats(GameStatType.ITEMS_BOUGHT).Increase(1);
        GetStats(GameStatType.ITEMS_BOUGHT_EXPENSES).Increase(price);
        GetStats(GameStatType.ITEMS_BOUGHT_MAX_PRICE).CheckAndIncrementMaximumValue(price);

        if (isIdentifiedAsFake)
        {
            GetStats(GameStatType.ITEMS_BOUGHT_FAKE_IDENTIFIED).Increase(1);
        }
        switch (itemRarity)
        {
            case Rarity.RARE:
                GetStats(GameStatType.ITEMS_BOUGHT_RARE).Increase(1);
                break;
            case Rarity.EPIC:
                GetStats(GameStatType.ITEMS_BOUGHT_EPIC).Increase(1);
                break;
            case Rarity.LEGENDARY:
                GetStats(GameStatType.ITEMS_BOUGHT_LEGENDARY).Increase(1);
                break;
            case Rarity.MYTHIC:
                GetStats(GameStatType.ITEMS_BOUGHT_MYTHIC).Increase(1);
                break;
        }

        IncrementDeals();
        if (customerServed)
        {
            IncrementCustomers();
        }
    }

    public void IncrementCustomers()
    {
        GetStats(GameStatType.CUSTOMERS).Increase(1);
    }

    public void IncrementPeople(int value)
    {
        GetStats(GameStatType.TOTAL_PEOPLE).Increase(value);
    }


    public void IncrementDeals()
    {
        GetStats(GameStatType.DEALS).Increase(1);
    }

    public void IncrementNoDeals()
    {
        GetStats(GameStatType.NO_DEALS).Increase(1);
    }

    /// <summary>
    /// Only expert, restorer, brainwasher and forger tasks are counted; any other employee type
    /// throws.
    /// </summary>
    public void IncrementEmployeeCompletedTask(EmployeeType employeeType)
    {
        switch (employeeType)
        {
            case EmployeeType.EXPERT:
                GetStats(GameStatType.EXPERT_TASKS_COMPLETED).Increase(1);
                break;
            case EmployeeType.RESTORER:
                GetStats(GameStatType.RESTORER_TASKS_COMPLETED).Increase(1);
                break;
            case EmployeeType.BRAINWASHER:
                GetStats(GameStatType.BRAINWASHER_TASKS_COMPLED).Increase(1);
                break;
            case EmployeeType.FORGER:
                GetStats(GameStatType.FORGER_TASKS_COMPLETED).Increase(1);
                break;
            default:
                throw new UnityException("EmployeeType " + employeeType + " not handled in IncrementEmployeeCompletedTask");
        }
    }

   
    /// <summary>
    /// isWindow chooses the direct-event family over the journal family. Each call adds one to that
    /// family's total and one to exactly one of its positive or negative counters.
    /// </summary>
    public void IncrementEvents(bool isWindow, bool isPositive)
    {
        if (isWindow)
        {
            GetStats(GameStatType.DIRECT_EVENTS).Increase(1);
            if (isPositive)
            {
                GetStats(GameStatType.DIRECT_EVENTS_POSITIVE).Increase(1);
            }
            else {
                GetStats(GameStatType.DIRECT_EVENTS_NEGATIVE).Increase(1);
            }
        } else
        {
          GetStats(GameStatType.JOURNAL_EVENTS).Increase(1);
          if (isPositive)
          {
              GetStats(GameStatType.JOURNAL_EVENTS_POSITIVE).Increase(1);
          }
          else {
              GetStats(GameStatType.JOURNAL_EVENTS_NEGATIVE).Increase(1);
          }
        }
    }

    public override string ToString()
    {
        string statsString = string.Empty;
        foreach (GameStatType statType in stats.Keys)
        {
            statsString += (statType + " - " + GetStats(statType) + "\n");
        }
        return "[GameStats: \n" + statsString + "]";
    }
}

[Serializable]
public class GameStatSerializableDictionary : SerializableDictionary<GameStatType, GameStatValues> {
    
}
