/*
 * Starts each in-game day on the shop screen. With load false it advances the day: it resets
 * stats, empties the queued windows and all ad lists, moves employee tasks on and settles the
 * finished ones, queues event and auction-result windows, sets the day's expert calls and
 * brainwashes, builds new ads and saves. With load true only the shared tail runs: the ad page and
 * shop sprite are refreshed, and every window held in WindowList is shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StartDayManager : MonoBehaviour
{
    /// <summary>
    /// ClearJournal walks the AdList children AdPosition1 to AdPosition10, both ends included.
    /// </summary>
    private const int TOTAL_AD_POSITIONS = 10;

    // Share of the value a forgery adds to the item that the forger asks when the job is done
    private const float FORGING_COST_PERCENTAGE = 0.3f;

    private static StartDayManager instance;
    public static StartDayManager Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }

    public void Initialize(bool load)
    {
        Game game = GameManager.Instance.Game;
        if (!load) // new day
        {
            game.IncrementDay();
            game.GameStats.ResetDailyStats();
            if (Utils.IsFirstDayOfWeek(game.Day))
            {
                game.GameStats.ResetWeeklyStats();
            }

            // These lists are emptied before anything is queued, so the previous day's windows and
            // ads do not carry into the new day.
            game.WindowList.Clear();
            game.EmployeeAdList.Clear();
            game.ShopAdList.Clear();
            game.EventAdList.Clear();
            game.RewardAdList.Clear();
            game.AuctionAdList.Clear();
            game.DummyAdList.Clear();

            // Queue order is display order: the direct event comes first, then the auction result,
            // then one window per finished task.
            StartDayWindowData eventWindow = DirectEventManager.Instance.Initialize();
            if (eventWindow != null)
            {
                game.WindowList.Add(eventWindow);
            }

            if (AuctionSellResultService.IsTimeForAuctionSellResult())
            {
                game.WindowList.Add(AuctionSellResultService.GenerateAuctionSellResultEvent());
            }

            // This runs before the save, so task progress and forging charges are part of the
            // saved game.
            UpdateEmployeeTasks(game);

            // Quick estimates of the expert and brainwashes of the brainwasher: as many a day as their level
            game.CallExpertAvailable = GetHighestEmployeeLevel(EmployeeType.EXPERT);
            game.BrainwashAvailable = GetHighestEmployeeLevel(EmployeeType.BRAINWASHER);

            AdList.Instance.Initialize();
            GameManager.Instance.SaveGame();
        }

        AdList.Instance.PopulatePage();
        FindObjectOfType<ShopAsset>().SetSprite();

        foreach (StartDayWindowData windowData in game.WindowList)
        {
            ShowWindow(windowData);
        }
    }

    private int GetHighestEmployeeLevel(EmployeeType employeeType)
    {
        List<Employee> employees = ShopManager.Instance.TotalEmployeeList().FindAll(x => x.EmployeeType == employeeType);
        // If no employee has this type, the result is 0, so that daily count is zero.
        return employees.Count == 0 ? 0 : Utils.GetHighestLevelEmployee(employees).Level;
    }

    // Every task goes on by one day; a task with no life left is done
    private void UpdateEmployeeTasks(Game game)
    {
        // A snapshot is iterated so that RemoveTask can change the shop's task list during the
        // loop.
        foreach (EmployeeTask task in game.Shop.EmployeeTasks.ToList())
        {
            // Life drops before the test: a task with Life 1 finishes this morning, and one with
            // Life 3 is left with 2.
            task.Life--;
            if (task.Life > 0)
            {
                continue;
            }

            Employee employee = ShopManager.Instance.GetEmployee(task.EmployeeId);
            InventoryItem inventoryItem = ShopManager.Instance.GetInventoryItem(task.InventoryItemId);
            ShopManager.Instance.RemoveTask(task);
            CompleteTask(employee, inventoryItem, task);
            game.GameStats.IncrementEmployeeCompletedTask(employee.EmployeeType);
            // The window is built after CompleteTask, so the description receives the task with a
            // forger's Cost already set.
            game.WindowList.Add(new StartDayWindowData(TextManager.JobDone(), TextManager.JobDoneDescription(employee, inventoryItem, task), WindowAudioType.POSITIVE));
        }
    }

    private void CompleteTask(Employee employee, InventoryItem inventoryItem, EmployeeTask task)
    {
        Item item = inventoryItem.Item;
        // The old estimate is kept before any type-specific change, so the two can be compared.
        inventoryItem.PreviousEstimatedPrice = inventoryItem.EstimatedPrice;
        switch (employee.EmployeeType)
        {
            case EmployeeType.EXPERT:
                // A hidden treasure is added only when the task asked for one and the item can
                // have it.
                if (task.Treasure && item.CanHaveHiddenTreasure)
                {
                    ItemGeneratorService.AddSpecialFeature(item, employee.Level);
                }
                inventoryItem.EstimatedPrice = PCManager.EstimatePriceForItemByExpert(item);
                inventoryItem.EstimatedByExpert = true;
                inventoryItem.IdentifiedAsCounterfeit = !item.Authentic;
                break;
            case EmployeeType.RESTORER:
                int priceBefore = item.FinalPrice;
                ShopManager.Instance.ChangeItemQuality(inventoryItem, 1);
                // The estimate scales by the ratio of new to old price, then rounds by increment:
                // an estimate of 800 with FinalPrice going from 1000 to 1200 gives 960 before
                // rounding.
                inventoryItem.EstimatedPrice = Utils.GetPriceRoundedByIncrement(Mathf.RoundToInt(inventoryItem.EstimatedPrice * (float)item.FinalPrice / priceBefore));
                break;
            case EmployeeType.FORGER:
                int originalPrice = item.FinalPrice;
                ItemGeneratorService.AddSpecialFeature(item, employee.Level);
                item.Authentic = false;
                // The forger charges 30% of the value added, rounded up: 1000 rising to 1333 gives
                // 333 × 0.3 = 99.9, so 100. This is paid at once and added to what the item cost.
                task.Cost = Mathf.CeilToInt((item.FinalPrice - originalPrice) * FORGING_COST_PERCENTAGE);
                GameManager.Instance.Game.Pay(task.Cost);
                inventoryItem.Payed += task.Cost;
                inventoryItem.EstimatedPrice = PCManager.Instance.EstimatePriceForItem(item);
                break;
        }
    }

    private void ShowWindow(StartDayWindowData windowData)
    {
        // Only POSITIVE and POSITIVE_EVENT get the positive clip; every other type plays the
        // negative one.
        bool positive = windowData.ClipType == WindowAudioType.POSITIVE || windowData.ClipType == WindowAudioType.POSITIVE_EVENT;
        GameObject window = Instantiate(AssetBundleManager.Instance.GetGenericBigWindow());
        window.GetComponent<AudioSource>().clip = positive ? DirectEventManager.Instance.positiveEventAudio : DirectEventManager.Instance.negativeEventAudio;
        window.GetComponent<GenericWindow>().PrintOnWindow(windowData.Title, windowData.Description, true);
    }

    // Removes the newspaper ads when the shop opens
    public void ClearJournal()
    {
        // Destroy takes effect at the end of the frame, so the ads stay visible until then.
        for (int i = 1; i <= TOTAL_AD_POSITIONS; i++)
        {
            foreach (MonoBehaviour ad in AdList.Instance.transform.Find("AdPosition" + i).GetComponentsInChildren<MonoBehaviour>())
            {
                Destroy(ad.gameObject);
            }
        }
    }
}
