/*
 * Rolls and applies random direct events, each either shown in a window or kept in the journal. A
 * daily roll (7% for window events, 3% for journal events) gates generation. The game state is
 * then turned into a list of EventCondition flags, a positive-or-negative roll uses the player's
 * probability, and the data service picks a matching event. A ranged value is fixed to one rolled
 * number, with cash values scaled by level, and journal events are capped at 20 ongoing and never
 * duplicated by id. ResolveEventEffect then changes the shop, cash, staff, skills or reputation
 * and returns text naming what changed; the auction result flow also calls it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DirectEventService
{
    public DirectEventService() { }

    private static float WINDOW_DIRECT_EVENT_PROBABILITY = 0.07f; //window event probability for each day
    private static float JOURNAL_DIRECT_EVENT_PROBABILITY = 0.03f; //journal event probability for each day
    /// <summary>
    /// Once DirectEventList holds 20 entries, no new journal event is generated.
    /// </summary>
    private const int MAXIMUM_ONGOING_JOURNAL_EVENT = 20;

    public static bool CheckDirectEventProbability(bool inWindow)
    {
        return Utils.probabilityCheck(inWindow ? WINDOW_DIRECT_EVENT_PROBABILITY : JOURNAL_DIRECT_EVENT_PROBABILITY);
    }

    public static DirectEvent GenerateWindowDirectEvent()
    {
        return GenerateDirectEvent(true);
    }

    /// <summary>
    /// A null DirectEventList counts as empty, so the cap only applies once the list exists.
    /// </summary>
    public static DirectEvent GenerateJournalDirectEvent()
    {
        if (GameManager.Instance.Game.DirectEventList != null && GameManager.Instance.Game.DirectEventList.Count >= MAXIMUM_ONGOING_JOURNAL_EVENT)
        {
            return null;
        }

        return GenerateDirectEvent(false);
    }

    /// <summary>
    /// Returns null when the daily roll fails, when the data service finds no event, or when a
    /// journal event with the same id is already ongoing.
    /// </summary>
    private static DirectEvent GenerateDirectEvent(bool inWindow)
    {
        if (!CheckDirectEventProbability(inWindow))
        {
            return null;
        }

        List<EventCondition> validEventConditions = GetValidDirectEventConditions();
        float positiveDirectEventProbability = PCManager.Instance.GetPositiveDirectEventProbability();
        // Whether the event is positive is decided before the lookup, so the data service is asked
        // only for positive or only for negative events matching the current conditions.
        bool isPositiveEvent = Utils.probabilityCheck(positiveDirectEventProbability);
        DirectEvent directEvent = DatabaseManager.Instance.GetDataService().FindRandomDirectEvent(validEventConditions, isPositiveEvent, inWindow);
        // Events with a fixed value (min equal to max) are left untouched; ranged ones get a
        // single rolled value.
        if (directEvent != null && directEvent.ValueMin != directEvent.ValueMax)
        {
            float cashMultiplier = 1;
            if (directEvent.Effect == EventEffect.WIN_CASH || directEvent.Effect == EventEffect.LOSE_CASH)
            {
                // Only cash effects scale with level. Counts of items, employees, skill points or
                // reputation use the raw range.
                cashMultiplier = Utils.GetCashMultiplierByLevel(GameManager.Instance.Game.Level);
            }
            // Example: ValueMin 100, ValueMax 200 and a cash multiplier of 2 give Range(200, 401),
            // so a value from 200 to 400; the +1 makes the max inclusive.
            int randomValue = UnityEngine.Random.Range(Mathf.RoundToInt(cashMultiplier * directEvent.ValueMin), Mathf.RoundToInt(cashMultiplier * directEvent.ValueMax) + 1);
            // Writing the roll into both bounds makes min and max equal, so later readers see a
            // single value.
            directEvent.ValueMin = randomValue;
            directEvent.ValueMax = randomValue;
        }
        // Window events are never checked for duplicates. A journal event is dropped when the list
        // already has a journal entry (InWindow false) with the same id.
        if (!inWindow && directEvent != null && GameManager.Instance.Game.DirectEventList != null)
        {
            foreach (DirectEvent activeEvent in GameManager.Instance.Game.DirectEventList)
            {
                if (!activeEvent.InWindow && activeEvent.Id == directEvent.Id)
                {
                    Debug.Log("Extracted a journal event (id:" + directEvent.Id + ") already ongoing, returning null");
                    return null;
                }
            }
        }

        return directEvent;
    }

    /// <summary>
    /// Lists every condition the current state satisfies, which filters the events that may be
    /// drawn. NONE is always included, so the list is never empty and unconditioned events stay
    /// eligible. Each check is independent, and the REP_RESPECTABLE_ combinations require both the
    /// reputation and the employee or item check.
    /// </summary>
    public static List<EventCondition> GetValidDirectEventConditions()
    {
        List<EventCondition> validEventConditions = new List<EventCondition>();
        validEventConditions.Add(EventCondition.NONE);
        if (ShopManager.Instance.HasSellableItemInInventoryWithAtLeastRarity(Rarity.RARE))
        {
            validEventConditions.Add(EventCondition.RARE_ITEM);
        }
        if (ShopManager.Instance.HasSellableItemInInventory())
        {
            validEventConditions.Add(EventCondition.ITEM);
        }
        if (!ShopManager.Instance.IsInventoryFull())
        {
            validEventConditions.Add(EventCondition.INV_FREE);
        }
        if (GameManager.Instance.Game.IsCashPositive())
        {
            validEventConditions.Add(EventCondition.CASH);
        }
        if (ShopManager.Instance.HasEmployee())
        {
            validEventConditions.Add(EventCondition.EMP);
        }
        if (ShopManager.Instance.HasAvailableEmployeeSlot())
        {
            validEventConditions.Add(EventCondition.EMP_FREE);
        }
        if (GameManager.Instance.Game.Level != PCLevel.NOVICE)
        {
            validEventConditions.Add(EventCondition.NOT_NOVICE);
        }
        if (GameManager.Instance.Game.ReputationLevel == PCReputation.RESPECTABLE)
        {
            validEventConditions.Add(EventCondition.REP_RESPECTABLE);
        }
        if (GameManager.Instance.Game.ReputationLevel == PCReputation.RESPECTABLE && ShopManager.Instance.HasEmployee())
        {
            validEventConditions.Add(EventCondition.REP_RESPECTABLE_EMP);
        }
        if (GameManager.Instance.Game.ReputationLevel == PCReputation.RESPECTABLE && ShopManager.Instance.HasSellableItemInInventory())
        {
            validEventConditions.Add(EventCondition.REP_RESPECTABLE_ITEM);
        }
        if (GameManager.Instance.Game.ReputationLevel == PCReputation.DISHONEST)
        {
            validEventConditions.Add(EventCondition.REP_DISHONEST);
        }
        if (GameManager.Instance.Game.ReputationLevel == PCReputation.CRIMINAL)
        {
            validEventConditions.Add(EventCondition.REP_CRIMINAL);
        }
        // Added when some skill can be raised by one point.
        if (GameManager.Instance.Game.Pc.IsRandomSkillIncreasable(1))
        {
            validEventConditions.Add(EventCondition.SKILL_AVAILABLE_1);
        }
        // ITEM_RUINABLE is added when some item is not in TERRIBLE condition, and ITEM_RESTORABLE
        // below when some item is not VERY_GOOD. These match the exclusions in the
        // CHANGE_ITEM_QUALITY branch.
        if (ShopManager.Instance.HasItemsNotInCondition(Quality.TERRIBLE))
        {
            validEventConditions.Add(EventCondition.ITEM_RUINABLE);
        }
        if (ShopManager.Instance.HasItemsNotInCondition(Quality.VERY_GOOD))
        {
            validEventConditions.Add(EventCondition.ITEM_RESTORABLE);
        }
        if (!PCReputationMethods.IsReputationAtMin(GameManager.Instance.Game.Reputation))
        {
            validEventConditions.Add(EventCondition.REP_NOT_AT_MIN);
        }
        if (!PCReputationMethods.IsReputationAtMax(GameManager.Instance.Game.Reputation))
        {
            validEventConditions.Add(EventCondition.REP_NOT_AT_MAX);
        }

        return validEventConditions;
    }

    /// <summary>
    /// Applies one effect, with value as the count or amount, and returns text for display. That
    /// text is the comma-separated names of the affected items or employees, a lower-case skill
    /// name, or the changed item's name. Cash, reputation, auction-sale and all-items quality
    /// effects return null, as does a removal loop that finds nothing on its first pass.
    /// </summary>
    public static string ResolveEventEffect(EventEffect effect, int value)
    {
        string effectValue = null;
        //---------------------------------ITEMS CLAUSES-------------------------------
        if (effect == EventEffect.CONSUME_RARE_ITEM)
        {
            //loops consuming items as long there are some remaining
            for (int i = 0; i < value; i++)
            {
                // The list is fetched again on each pass, so an item removed earlier cannot be
                // drawn twice. The loop ends early once no item of rare or higher rarity is left,
                // so fewer than value items may be removed.
                List<InventoryItem> possibleRareItemList = ShopManager.Instance.GetSellableItemsList(true).FindAll(x => x.Item.FinalRarity >= Rarity.RARE);
                if (possibleRareItemList.Count == 0)
                {
                    break;
                }
                InventoryItem randomItem = possibleRareItemList.ElementAt(Utils.getRandomIndexForList(possibleRareItemList.Count));
                // Concatenating onto the initial null yields just the name for the first item;
                // later items are prefixed with ", ".
                effectValue += (i != 0 ? ", " : string.Empty) + TextManager.LocalizedItemName(randomItem.Item.BaseItem.Id);
                ShopManager.Instance.RemoveItem(randomItem);
            }
        }
        else if (effect == EventEffect.LOSE_ITEM)
        {
            //loops consuming items as long there are some remaining
            for (int i = 0; i < value; i++)
            {
                // Same re-fetch and early stop as above, but any sellable item can be lost.
                List<InventoryItem> possibleItemList = ShopManager.Instance.GetSellableItemsList(true);
                if (possibleItemList.Count == 0)
                {
                    break;
                }
                InventoryItem randomItem = possibleItemList.ElementAt(Utils.getRandomIndexForList(possibleItemList.Count));
                effectValue += (i != 0 ? ", " : string.Empty) + TextManager.LocalizedItemName(randomItem.Item.BaseItem.Id);
                ShopManager.Instance.RemoveItem(randomItem);
            }
        }
        else if (effect == EventEffect.WIN_RARE_ITEM)
        {
            for (int i = 0; i < value; i++)
            {
                // Each unit of value adds one generated item, priced with the player's estimate
                // for it.
                Item winItem = GenerateNewWinRareItem(GameManager.Instance.Game.Level);
                ShopManager.Instance.AddItem(winItem, 0, PCManager.Instance.EstimatePriceForItem(winItem, 0, false), false);
                effectValue += (i != 0 ? ", " : string.Empty) + TextManager.LocalizedItemName(winItem.BaseItem.Id);
            }
        }
        else if (effect == EventEffect.WIN_ITEM)
        {
            for (int i = 0; i < value; i++)
            {
                Item winItem = GenerateNewWinItem(GameManager.Instance.Game.Level);

                ShopManager.Instance.AddItem(winItem, 0, PCManager.Instance.EstimatePriceForItem(winItem, 0, false), false);
                effectValue += (i != 0 ? ", " : string.Empty) + TextManager.LocalizedItemName(winItem.BaseItem.Id);
            }
        }
        //--------------------------------Cash CLAUSE--------------------------------
        else if (effect == EventEffect.LOSE_CASH)
        {
            GameManager.Instance.Game.Pay(value);
        }
        else if (effect == EventEffect.WIN_CASH)
        {
            GameManager.Instance.Game.Earn(value);
        }
        //---------------------------------NPCs CLAUSES-------------------------------   
        else if (effect == EventEffect.LOSE_EMP)
        {
            for (int i = 0; i < value; i++)
            {
                if (ShopManager.Instance.TotalEmployeeList().Count == 0)
                {
                    break;
                }
                // The employee list is read afresh on each pass, so an employee already lost
                // cannot be picked again.
                Employee randomEmployee = ShopManager.Instance.TotalEmployeeList().ElementAt(Utils.getRandomIndexForList(ShopManager.Instance.TotalEmployeeList().Count));
                effectValue += (i != 0 ? ", " : string.Empty) + TextManager.GetEmployeeName(randomEmployee.EmployeeType);
                ShopManager.Instance.LoseEmployee(randomEmployee);
            }
        }
        else if (effect == EventEffect.WIN_EMP)
        {
            for (int i = 0; i < value; i++)
            {
                // Each new hire is active with a 30% chance. If the chosen kind has no open
                // position the other kind is used, so one empty pool does not stop the hire.
                float activeProbability = 0.3f; //30% probability of extracting an active emp
                bool isActive = Utils.probabilityCheck(activeProbability);
                List<EmployeeType> possiblePassivePositions = ShopManager.Instance.GetAvailablePassiveEmployeeTypeList();
                if (!isActive && possiblePassivePositions.Count() == 0)
                {
                    isActive = true;
                }
                List<EmployeeType> possibleActivePositions = ShopManager.Instance.GetAvailableActiveEmployeeTypeList();
                if (isActive && possibleActivePositions.Count() == 0)
                {
                    isActive = false;
                }
                if (possiblePassivePositions.Count() == 0 && possibleActivePositions.Count() == 0)
                { //this should never happens
                    Debug.LogError("Non ci sono posizioni employee disponibili per l'evento");
                }
                EmployeeType? freeEmployeeType = null;
                if (isActive)
                {
                    int randomActiveIndex = Utils.getRandomIndexForList(possibleActivePositions.Count());
                    freeEmployeeType = possibleActivePositions.ElementAt(randomActiveIndex);
                }
                else
                {
                    int randomPassiveIndex = Utils.getRandomIndexForList(possiblePassivePositions.Count());
                    freeEmployeeType = possiblePassivePositions.ElementAt(randomPassiveIndex);
                }
                // The randomly picked open position type is passed to the generator along with the
                // current level.
                Employee employee = NPCGeneratorService.generateNewEmployee(isActive, GameManager.Instance.Game.Level, freeEmployeeType);

                ShopManager.Instance.Hire(employee, true);
                effectValue += (i != 0 ? ", " : string.Empty) + TextManager.GetEmployeeName(employee.EmployeeType);
            }
        }
        //--------------------------------Abilities CLAUSES-------------------------------
        else if (effect == EventEffect.LOSE_SKILL)
        {
            // value is the number of skill points. The skill is picked among those that can drop
            // by that amount, and its current value minus value is written back.
            PCSkill randomPCSKill = GameManager.Instance.Game.Pc.GetRandomDecreasablePCSKill(value);
            PCManager.Instance.SetSkill(randomPCSKill, GameManager.Instance.Game.Pc.GetPCSkillValue(randomPCSKill) - value);
            effectValue = randomPCSKill.ToString().ToLower();
        }
        else if (effect == EventEffect.WIN_SKILL)
        {
            PCSkill randomPCSkill = GameManager.Instance.Game.Pc.GetRandomIncreasablePCSKill(value);
            PCManager.Instance.SetSkill(randomPCSkill, GameManager.Instance.Game.Pc.GetPCSkillValue(randomPCSkill) + value);
            effectValue = randomPCSkill.ToString().ToLower();
        }

        else if (effect == EventEffect.CHANGE_REP)
        {
            GameManager.Instance.ChangeReputation(value);
        }
        else if (effect == EventEffect.SELL_FROM_AUCTION)
        {
            // Reads the pending auction sale, so callers must resolve this effect before clearing
            // CurrentAuctionSell.
            GameManager.Instance.Sell(GameManager.Instance.Game.CurrentAuctionSell.ItemOnAuction, GameManager.Instance.Game.CurrentAuctionSell.ItemOnAcutionSellingPrice, false, false);
            
        }
        else if (effect == EventEffect.CHANGE_ITEM_QUALITY)
        {
            List<string> validItemInventoryIdList = new List<string>();
            // A positive value raises quality, so items already VERY_GOOD are skipped; zero or a
            // negative value lowers it, so TERRIBLE items are skipped. Example: value -1 on an
            // inventory of one TERRIBLE item and two others draws one of the two others.
            Quality oppositeQuality = value > 0 ? Quality.VERY_GOOD : Quality.TERRIBLE;
            foreach (InventoryItem inventoryItem in GameManager.Instance.Game.Shop.InventoryList)
            {
                if (inventoryItem.Item.Quality != oppositeQuality)
                {
                    validItemInventoryIdList.Add(inventoryItem.Id);
                }
            }
            // The pick is kept as an inventory id and looked up again after the change, so the
            // returned name comes from the item as it stands after ChangeItemQuality.
            string extractedInventoryItemId = validItemInventoryIdList.ElementAt(Utils.getRandomIndexForList(validItemInventoryIdList.Count));
            ShopManager.Instance.ChangeItemQuality(ShopManager.Instance.GetInventoryItem(extractedInventoryItemId), value);
            effectValue = TextManager.LocalizedItemName(ShopManager.Instance.GetInventoryItem(extractedInventoryItemId).Item.BaseItem.Id);
        }
        else if (effect == EventEffect.CHANGE_ITEM_QUALITY_ALL)
        {
            // Applies the same change to every inventory item, with no exclusions.
            foreach (InventoryItem inventoryItem in GameManager.Instance.Game.Shop.InventoryList)
            {
                ShopManager.Instance.ChangeItemQuality(inventoryItem, value);
            }
        }
        return effectValue;
    }

    /// <summary>
    /// Plain win items are generated with Rarity.RARE as the maximum, while rare wins below fall
    /// between RARE and EPIC; both use the given progression level.
    /// </summary>
    public static Item GenerateNewWinItem(PCLevel progressionLevel)
    {
        return ItemGeneratorService.generateNewItemOfMaxRarity(progressionLevel, Rarity.RARE, null, true);
    }

    public static Item GenerateNewWinRareItem(PCLevel progressionLevel)
    {
        return ItemGeneratorService.generateNewItemOfMinAndMaxRarity(progressionLevel, Rarity.RARE, Rarity.EPIC, null, true);    
    }
}
