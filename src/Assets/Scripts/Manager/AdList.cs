/*
 * A MonoBehaviour singleton that arranges articles into ten slot positions. Initialize appends
 * generated employee, shop, event, reward, auction and filler articles to the game's lists.
 * PopulatePage then instantiates one prefab per stored article and parents it to a randomly drawn
 * free slot named AdPosition1 to AdPosition10. Awake publishes the instance, so Instance is null
 * until this component has woken. Initialize only appends to those lists and never clears them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdList : MonoBehaviour
{
    /// <summary>
    /// The slot count is shared by both halves: Initialize budgets filler articles against it, and
    /// InitializeAdPositionsList creates one position per slot.
    /// </summary>
    [SerializeField] private const int TOTAL_ARTICLE_SLOTS = 10;
    [SerializeField] private GameObject NPCAdPrefab;
    [SerializeField] private GameObject shopAdPrefab;
    [SerializeField] private GameObject eventAdPrefab;
    [SerializeField] private GameObject rewardAdPrefab;
    [SerializeField] private GameObject auctionAdPrefab;
    [SerializeField] private GameObject dummyAdPrefab;

    private int currentPosition;
    private GameObject currentWindow;
    private List<int> adPositionsList;

    private static AdList instance;
    public static AdList Instance { get { return instance; } }
    private void Awake()
    {
        instance = this;
    }

    public void Initialize()
    {
        // Starts at the slot count and drops by one for each real article, and whatever remains
        // goes to filler at the end. For example, 2 passive and 1 active employee, 2 shops, an
        // event and an auction leave 10 - 7 = 3 filler slots.
        int countedArticles = TOTAL_ARTICLE_SLOTS;
        // Passive employees are generated first, then active ones, both at the current game level.
        int numberOfPassiveEmployeeArticles = ArticleGeneratorService.GetRandomNumberOfEmployeeArticles(false);
        for (int i = 1; i <= numberOfPassiveEmployeeArticles; i++)
        {
            Employee employee = NPCGeneratorService.generateNewEmployee(false, GameManager.Instance.Game.Level);
            GameManager.Instance.Game.EmployeeAdList.Add(employee);
            countedArticles--;
        }

        int numberOfActiveEmployeeArticles = ArticleGeneratorService.GetRandomNumberOfEmployeeArticles(true);
        for (int i = 1; i <= numberOfActiveEmployeeArticles; i++)
        {
            Employee employee = NPCGeneratorService.generateNewEmployee(true, GameManager.Instance.Game.Level);
            GameManager.Instance.Game.EmployeeAdList.Add(employee);
            countedArticles--;
        }

        List<BaseShop> baseShopArticles = ArticleGeneratorService.GenerateRandomBaseShopAdList(GameManager.Instance.Game.Shop.BaseShop);
        if (baseShopArticles != null && baseShopArticles.Count != 0)
        {
            GameManager.Instance.Game.ShopAdList.AddRange(baseShopArticles);
            countedArticles -= baseShopArticles.Count;
        }

        // The event article comes from DirectEventManager's journal event, not from the article
        // generator; when there is none, no slot is used.
        DirectEvent directEvent = DirectEventManager.Instance.JournalEvent;
        if (directEvent != null)
        {
            GameManager.Instance.Game.EventAdList.Add(directEvent);
            countedArticles--;
        }

        RewardEvent rewardedVideoArticle = ArticleGeneratorService.GenerateFreeGiftEvent(GameManager.Instance.Game.Day, GameManager.Instance.Game.Level);
        if (rewardedVideoArticle != null)
        {
            // The reward article is listed only when a rewarded ad is ready. Otherwise it is
            // dropped, its slot goes to filler, and the skip is reported to analytics.
            if (AdsManager.Instance.IsRewardedAdReady)
            {
                GameManager.Instance.Game.RewardAdList.Add(rewardedVideoArticle);
                countedArticles--;
            }
            else
            {
                AnalyticsService.AdNotShown(AnalyticsService.AdType.R_ARTICLE_2, AdsManager.Instance.IsInitialized, false, ConnectivityCheckerManager.Instance.InternetIsAvailable);
                Debug.Log("Skipping rewarded article because rewarded ad not ready");
            }
        }

        AuctionEvent auctionEvent = ArticleGeneratorService.GenerateAuctionEvent(GameManager.Instance.Game.Day, GameManager.Instance.Game.Level);
        if (auctionEvent != null)
        {
            if (AdsManager.Instance.IsRewardedAdReady)
            {
                GameManager.Instance.Game.AuctionAdList.Add(auctionEvent);
                countedArticles--;
            }
            else
            {
                // BUY is the default, so an unknown AuctionType is still reported as a buy after
                // the error is logged.
                AnalyticsService.AdType adType = AnalyticsService.AdType.R_AUCTION_BUY_2;
                switch (auctionEvent.AuctionType)
                {
                    case AuctionType.TO_BUY:
                        adType = AnalyticsService.AdType.R_AUCTION_BUY_2;
                        break;
                    case AuctionType.TO_SELL:
                        adType = AnalyticsService.AdType.R_AUCTION_SELL_2;
                        break;
                    default:
                        Debug.LogError("Skipping auction article because rewarded ad not ready for unknown AuctionType " + auctionEvent.AuctionType);
                        break;
                }
                AnalyticsService.AdNotShown(adType, AdsManager.Instance.IsInitialized, false, ConnectivityCheckerManager.Instance.InternetIsAvailable);
                Debug.Log("Skipping auction article because rewarded ad not ready");
            }
        }

        // Asks for as many filler articles as slots remain after all real articles.
        GameManager.Instance.Game.DummyAdList.AddRange(ArticleGeneratorService.GenerateRandomArticleList(countedArticles));
    }

    public void PopulatePage()
    {
        // Rebuilds the free-position pool so that each call can use all ten slots again.
        InitializeAdPositionsList();

        // The lists are placed in this order, but because every slot is drawn at random, the order
        // only decides which articles draw slots first.
        foreach (var article in GameManager.Instance.Game.EmployeeAdList)
        {
            var adGameObject = Instantiate(NPCAdPrefab);
            adGameObject.GetComponent<EmployeeAdAsset>().Initialize(article);
            // With worldPositionStays false, the prefab keeps its local layout relative to the
            // slot instead of its world position.
            adGameObject.transform.SetParent(GetFirstFreePosition(), false);
        }

        foreach (var article in GameManager.Instance.Game.ShopAdList)
        {
            var adGameObject = Instantiate(shopAdPrefab);
            adGameObject.GetComponent<ShopForRentAdAsset>().Initialize(article);
            adGameObject.transform.SetParent(GetFirstFreePosition(), false);
        }

        foreach (var article in GameManager.Instance.Game.EventAdList)
        {
            var adGameObject = Instantiate(eventAdPrefab);
            adGameObject.GetComponent<EventAdAsset>().Initialize(article);
            adGameObject.transform.SetParent(GetFirstFreePosition(), false);
        }

        foreach (var article in GameManager.Instance.Game.RewardAdList)
        {
            var adGameObject = Instantiate(rewardAdPrefab);
            adGameObject.GetComponent<RewardAdAsset>().Initialize(article);
            adGameObject.transform.SetParent(GetFirstFreePosition(), false);
        }

        foreach (var article in GameManager.Instance.Game.AuctionAdList)
        {
            var adGameObject = Instantiate(auctionAdPrefab);
            adGameObject.GetComponent<AuctionAdAsset>().Initialize(article);
            adGameObject.transform.SetParent(GetFirstFreePosition(), false);
        }

        foreach (var article in GameManager.Instance.Game.DummyAdList)
        {
            var adGameObject = Instantiate(dummyAdPrefab);
            adGameObject.GetComponent<DummyAdAsset>().Initialize(article);
            adGameObject.transform.SetParent(GetFirstFreePosition(), false);
        }
    }

    /// <summary>
    /// Draws a random free slot number and finds the child named AdPosition plus that number, for
    /// example AdPosition7.
    /// </summary>
    private Transform GetFirstFreePosition()
    {
        currentPosition = GetNextRandomFreePosition();
        return GetComponent<Transform>().Find("AdPosition" + currentPosition).GetComponent<Transform>();
    }

    private void InitializeAdPositionsList()
    {
        adPositionsList = new List<int>();
        for (int i = 1; i <= TOTAL_ARTICLE_SLOTS; i++)
        {
            adPositionsList.Add(i);
        }
    }

    /// <summary>
    /// Removing the drawn entry means each slot number is handed out at most once per PopulatePage
    /// call; once all ten are used, this returns -1.
    /// </summary>
    private int GetNextRandomFreePosition()
    {
        if (adPositionsList.Count == 0)
        {
            return -1;
        }

        // Random.Range with int arguments excludes the upper bound, so the index always falls
        // within the list.
        int randomPosition = Random.Range(0, adPositionsList.Count);
        int freePosition = adPositionsList.ElementAt<int>(randomPosition);
        adPositionsList.RemoveAt(randomPosition);
        return freePosition;
    }
}
