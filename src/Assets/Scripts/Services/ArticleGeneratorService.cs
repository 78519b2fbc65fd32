/*
 * Produces the random picks behind each day's content: other shops to advertise, weighted toward
 * shops slightly more famous than the current one; a count of employee ads; a set of distinct
 * articles from the data service; a cash free-gift reward; and auction buy and sell events.
 * Weighted picks go through RandomFromDistribution with weight lists built here, and cash ranges
 * are scaled by the player's level multiplier. Auction buying keeps state across days in
 * GameManager.Instance.Game.NextAuctionBuyDay. A call on a day that is unscheduled or already past
 * picks a day in an upcoming week, and a later call on that exact day returns the event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArticleGeneratorService
{
    /// <summary>
    /// Free gifts are never rolled on days 1 through 7 unless generation is forced.
    /// </summary>
    private const int INITIAL_DAYS_WITHOUT_FREE_GIFT = 7;
    /// <summary>
    /// Weights for one versus two shop ads; the picked index plus one becomes the ad count.
    /// </summary>
    private const float ONE_SHOP_AD_WEIGHT = 65f;
    private const float TWO_SHOP_AD_WEIGHT = 35f;
    /// <summary>
    /// Per-shop weights: a shop whose fame exceeds the current shop's by 1 to 3 points gets weight
    /// 4, and every other candidate gets weight 1.
    /// </summary>
    private const float BASE_WEIGHT_FOR_SHOP = 1f;
    private const float BOOSTED_WEIGHT_FOR_SHOP = 4f;
    private const int FAME_POINTS_DISTANCE_FOR_BOOSTED_WEIGHT_FOR_SHOP = 3;
    private const float ONE_ACTIVE_NPC_AD_WEIGHT = 80f;
    private const float TWO_ACTIVE_NPC_AD_WEIGHT = 20f;
    private const float ONE_PASSIVE_NPC_AD_WEIGHT = 80f;
    private const float TWO_PASSIVE_NPC_AD_WEIGHT = 20f;
    /// <summary>
    /// Auction buy and sell events stay off through day 14, so day 15 is the first day either can
    /// appear.
    /// </summary>
    private const int INITIAL_DAYS_WITHOUT_AUCTION_BUY = 14;
    private const int INITIAL_DAYS_WITHOUT_AUCTION_SELL = 14;
    /// <summary>
    /// Both bounds are inclusive because the code adds one to the max before calling the int
    /// UnityEngine.Random.Range, whose max is exclusive.
    /// </summary>
    private const int AUCTION_BUY_MIN_ITEMS_NUMBER = 2;
    private const int AUCTION_BUY_MAX_ITEMS_NUMBER = 4;
    private const int AUCTION_BUY_COST_LEVEL_CASH = 500;
    /// <summary>
    /// The scheduled buy day is the week's start day minus one plus 2 to 5, which is the 2nd to 5th
    /// day of that week when its first day counts as 1.
    /// </summary>
    private const int AUCTION_BUY_MIN_WEEK_DAY = 2;
    private const int AUCTION_BUY_MAX_WEEK_DAY = 5;
    /// <summary>
    /// Sell auctions can only be offered on the day whose GetDayOfWeekNumber is 1.
    /// </summary>
    private const int AUCTION_SELL_DAY = 1;

    public ArticleGeneratorService() {}

    /// <summary>
    /// Chance that a free gift is rolled once the day and platform gates have passed.
    /// </summary>
    private static float FREE_GIFT_PROBABILITY = .7f;

    /// <summary>
    /// Four cash tiers. Each needs a case in GetCashThresholdForRewardEventTier and in
    /// GetFrequencyForRewardEventTier, or generation throws.
    /// </summary>
    private enum RewardEventTier
    {
        CASH_1, CASH_2, CASH_3, CASH_4,
    };

    /// <summary>
    /// Draws an ad count of 1 or 2, then picks that many distinct shops and never the current one.
    /// Each pick is added to the exclusion list before the next draw. The loop stops early if a
    /// draw yields null.
    /// </summary>
    public static List<BaseShop> GenerateRandomBaseShopAdList(BaseShop currentShop)
    {
        List<BaseShop> randomBaseShopList = new List<BaseShop>();
        int numberOfArticlesBaseShop = GetRandomNumberOfShopArticles();
        if (numberOfArticlesBaseShop == 0)
        {
            return randomBaseShopList;
        }
       
        List<int> excludedIdList = new List<int>();
        excludedIdList.Add(currentShop.Id);
        for (int x = 1;x <= numberOfArticlesBaseShop; x++)
        {
            BaseShop randomBaseShop = FindDifferentRandomBaseShop(excludedIdList, currentShop.FamePoints);
            if (randomBaseShop == null)
            {
                break;
            }
            randomBaseShopList.Add(randomBaseShop);
            excludedIdList.Add(randomBaseShop.Id);
        }
        return randomBaseShopList;
    }

    /// <summary>
    /// Scans all base shops from the data service and skips excluded ids. Each remaining shop and
    /// its weight go into parallel lists, so the index returned by the weighted choice maps
    /// straight into validShopList.
    /// </summary>
    private static BaseShop FindDifferentRandomBaseShop(List<int> excludingIdList, int currentShopFamePoints)
    {
        List<BaseShop> validShopList = new List<BaseShop>();
        List<float> validFrequencies = new List<float>();
        foreach (BaseShop baseShop in DatabaseManager.Instance.GetDataService().GetAllBaseShop())
        {
            if (!excludingIdList.Contains(baseShop.Id))
            {
                validShopList.Add(baseShop);
                // Example: the current shop has 5 fame. A shop with 7 (difference 2) gets weight
                // 4, while shops with 9 (difference 4), 5 (difference 0) or 4 (difference -1) get
                // weight 1. Less famous shops are never boosted.
                bool boostedProbability = baseShop.FamePoints - currentShopFamePoints > 0 && baseShop.FamePoints - currentShopFamePoints <= FAME_POINTS_DISTANCE_FOR_BOOSTED_WEIGHT_FOR_SHOP;
                validFrequencies.Add(boostedProbability ? BOOSTED_WEIGHT_FOR_SHOP : BASE_WEIGHT_FOR_SHOP);
            }    
        }
        int chosenShopIndex = RandomFromDistribution.RandomChoiceFollowingDistribution(validFrequencies.ToList());
        return validShopList.ElementAt(chosenShopIndex);
    }

    private static int GetRandomNumberOfShopArticles()
    {
        // The weighted choice yields an index into the two weights, so adding one turns index 0 or
        // 1 into a count of 1 or 2.
        return RandomFromDistribution.RandomChoiceFollowingDistribution(new List<float>(){ ONE_SHOP_AD_WEIGHT, TWO_SHOP_AD_WEIGHT}) + 1;  
    }

    /// <summary>
    /// Active and passive employees use separate weight pairs, currently both 80 to 20, so each can
    /// be tuned apart. The result is 1 or 2 by the same index-plus-one rule.
    /// </summary>
    public static int GetRandomNumberOfEmployeeArticles(bool isActive)
    {
        List<float> frequencies = new List<float>();
        if (isActive)
        {
            frequencies.Add(ONE_ACTIVE_NPC_AD_WEIGHT);
            frequencies.Add(TWO_ACTIVE_NPC_AD_WEIGHT);
            return RandomFromDistribution.RandomChoiceFollowingDistribution(frequencies) + 1;  
        }
        else
        {
            frequencies.Add(ONE_PASSIVE_NPC_AD_WEIGHT);
            frequencies.Add(TWO_PASSIVE_NPC_AD_WEIGHT);
            return RandomFromDistribution.RandomChoiceFollowingDistribution(frequencies) + 1;  
        }
    }

    /// <summary>
    /// Returns size articles sampled without repeats. A size of 0 returns an empty list because the
    /// loop condition fails at once.
    /// </summary>
    public static List<Article> GenerateRandomArticleList(int size)
    {
        List<Article> articleList = new List<Article>();
        //optimized version for one article (we don't need to check for already selected articles)
        if (size == 1)
        {
            articleList.Add(DatabaseManager.Instance.GetDataService().FindRandomArticle());
            return articleList;
        }
        // Article ids are taken to run from 1 to the article count, so the candidate pool is built
        // from that range rather than read from storage.
        int totalNumberOfArticles = DatabaseManager.Instance.GetDataService().CountAllArticle();
        List<int> idList = new List<int>();
        for (int i = 1; i <= totalNumberOfArticles; i++)
        {
            idList.Add(i);
        }
        
        // Each pick removes its id from the pool, so no article repeats. With 10 articles and size
        // 3, the pool shrinks from 10 to 9 to 8 as picks are made.
        while(articleList.Count != size)
        {
            int randomListInt = Utils.getRandomIndexForList(idList.Count);
            articleList.Add(DatabaseManager.Instance.GetDataService().FindArticle(idList.ElementAt(randomListInt)));
            idList.RemoveAt(randomListInt);
        }
        return articleList;
    }

    /// <summary>
    /// Returns null when any gate fails: day 7 or earlier, a non-mobile platform or target, or a
    /// failed 70% roll. forceGeneration skips all three gates and always rolls a reward.
    /// </summary>
    public static RewardEvent GenerateFreeGiftEvent(int day, PCLevel level, bool forceGeneration = false)
    {
        if (!forceGeneration)
        {
            if (day <= INITIAL_DAYS_WITHOUT_FREE_GIFT)
            {
                return null;
            }

            if (!Utils.IsMobilePlatformOrTarget())
            {
                return null;
            }

            if (!Utils.probabilityCheck(FREE_GIFT_PROBABILITY))
            {
                return null;
            }
        }
        
        return GenerateRewardFromTiers(level);
    }

    /// <summary>
    /// Rolls a concrete cash amount for every tier, then picks one tier with weights 50/25/15/10
    /// and returns that tier's prebuilt event; the other three amounts are discarded. The two lists
    /// stay aligned because each tier adds one event and one weight together.
    /// </summary>
    private static RewardEvent GenerateRewardFromTiers(PCLevel level)
    {
        List<float> frequencies = new List<float>();
        List<RewardEvent> rewardEventList = new List<RewardEvent>();
        float levelMultiplier = Utils.GetFreeGiftCashMultiplierByLevel(level);

        foreach (RewardEventTier rewardEventTier in System.Enum.GetValues(typeof(RewardEventTier)))
        {
            switch (rewardEventTier)
            {
                case RewardEventTier.CASH_1:
                case RewardEventTier.CASH_2:
                case RewardEventTier.CASH_3:
                case RewardEventTier.CASH_4:
                    RewardEvent rewardEvent = new RewardEvent();
                    rewardEvent.Effect = EventEffect.WIN_CASH;
                    // Bounds are scaled by the level multiplier and rounded, and the +1 makes the
                    // max inclusive for the int Random.Range. Example: CASH_2 with multiplier 1.5
                    // gives 900 and 1201, so the value falls between 900 and 1200.
                    int effectMin = Mathf.RoundToInt(GetCashThresholdForRewardEventTier(rewardEventTier, true) * levelMultiplier);
                    int effectMax = Mathf.RoundToInt(GetCashThresholdForRewardEventTier(rewardEventTier, false) * levelMultiplier) + 1;
                    rewardEvent.EffectValue = UnityEngine.Random.Range(effectMin, effectMax);
                    rewardEventList.Add(rewardEvent);
                    frequencies.Add(GetFrequencyForRewardEventTier(rewardEventTier));
                break;
                default:
                    throw new UnityException("Reward event not present in GenerateRewardFromTiers: " + rewardEventTier);
            }
        }

        int chosenIndex = RandomFromDistribution.RandomChoiceFollowingDistribution(frequencies);
        return rewardEventList.ElementAt(chosenIndex);
    }

    /// <summary>
    /// Buy auctions take precedence, and a sell auction is checked only when no buy event was
    /// produced. The buy check may update the scheduled buy day as a side effect even when a sell
    /// event is returned.
    /// </summary>
    public static AuctionEvent GenerateAuctionEvent(int currentDay, PCLevel level)
	{
		AuctionEvent auctionEvent = GenerateAuctionBuyEvent(currentDay, level);
		if (auctionEvent != null)
		{
			return auctionEvent;
		}
		return GenerateAuctionSellEvent(currentDay, level);
	}

    /// <summary>
    /// On the exact NextAuctionBuyDay it returns a buy event with 2 to 4 items. While that day
    /// still lies ahead it returns null. When that day is earlier than today, it schedules a new
    /// day and returns null. Scheduling and the event therefore always happen on different calls.
    /// </summary>
    public static AuctionEvent GenerateAuctionBuyEvent(int currentDay, PCLevel level)
    {
        if (currentDay <= INITIAL_DAYS_WITHOUT_AUCTION_BUY)
        {
            return null;
        }
        if (GameManager.Instance.Game.NextAuctionBuyDay == currentDay)
        {
            return new AuctionEvent() { AuctionType = AuctionType.TO_BUY, ItemsNumber = UnityEngine.Random.Range(AUCTION_BUY_MIN_ITEMS_NUMBER, AUCTION_BUY_MAX_ITEMS_NUMBER + 1) };
        }
        else if (GameManager.Instance.Game.NextAuctionBuyDay > currentDay)
        {
            return null;
        }
        // The current week is used only if today is its first day; otherwise the next week is
        // used. Example: today is day 17 and the next week starts on day 22, so the new buy day is
        // 21 plus 2 to 5, giving 23 to 26. The result is always after today, so the next call
        // takes the waiting branch.
        int startingCurrentWeekCurrentDay = Utils.IsFirstDayOfWeek(currentDay) ? currentDay : Utils.GetNextFirstDayOfWeek(currentDay);
        GameManager.Instance.Game.NextAuctionBuyDay = startingCurrentWeekCurrentDay - 1 + UnityEngine.Random.Range(AUCTION_BUY_MIN_WEEK_DAY, AUCTION_BUY_MAX_WEEK_DAY + 1);
        Debug.Log("Setting NextAuctionBuyDay to " + GameManager.Instance.Game.NextAuctionBuyDay);
        return null;
    }

    /// <summary>
    /// Offers a one-item sell auction only after day 14, on week day 1, and only when the shop has
    /// at least one sellable item; otherwise it returns null.
    /// </summary>
    public static AuctionEvent GenerateAuctionSellEvent(int currentDay, PCLevel level)
    {
        if (currentDay <= INITIAL_DAYS_WITHOUT_AUCTION_SELL)
        {
            return null;
        }

        if (Utils.GetDayOfWeekNumber(currentDay) == AUCTION_SELL_DAY && ShopManager.Instance.GetSellableItemsList(false).Count > 0)
        {
            AuctionEvent auctionEvent = new AuctionEvent();
            auctionEvent.AuctionType = AuctionType.TO_SELL;
            auctionEvent.ItemsNumber = 1;
            return auctionEvent;
        }
        return null;
    }

    /// <summary>
    /// Unscaled cash bounds per tier, both ends inclusive once the caller adds one to the max:
    /// 300-500, 600-800, 900-1100 and 1200-1400. Reaching the throw means a tier has no case here.
    /// </summary>
    private static int GetCashThresholdForRewardEventTier(RewardEventTier rewardEventTier, bool isMin)
    {
        switch (rewardEventTier)
        {
            case RewardEventTier.CASH_1:
                if (isMin)
                {
                    return 300;
                }
                else
                {
                    return 500;
                }
            case RewardEventTier.CASH_2:
                if (isMin)
                {
                    return 600;
                }
                else
                {
                    return 800;
                }
            case RewardEventTier.CASH_3:
                if (isMin)
                {
                    return 900;
                }
                else
                {
                    return 1100;
                }
            case RewardEventTier.CASH_4:
                if (isMin)
                {
                    return 1200;
                }
                else
                {
                    return 1400;
                }
        }
        throw new UnityException("No cash threshold for RewardEventTier " + rewardEventTier);
    }

    /// <summary>
    /// Relative weights that sum to 100, so they read as percentages: CASH_1 50, CASH_2 25, CASH_3
    /// 15, CASH_4 10.
    /// </summary>
    private static float GetFrequencyForRewardEventTier(RewardEventTier rewardEventTier)
    {
        switch (rewardEventTier)
        {
            case RewardEventTier.CASH_1:
                return 50f;
            case RewardEventTier.CASH_2:
                return 25f;
            case RewardEventTier.CASH_3:
                return 15f;
            case RewardEventTier.CASH_4:
                return 10f;
        }
        throw new UnityException("No frequency for RewardEventTier " + rewardEventTier);
    }
}
