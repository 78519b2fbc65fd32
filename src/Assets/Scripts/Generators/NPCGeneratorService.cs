/*
 * Builds randomized employees and customer NPCs, along with the numbers attached to them. An
 * employee gets a type from one of two groups of four, chosen by the active flag. It also gets a
 * level from 1 to 3, weighted by player progression, and then its cost is read from it. An NPC
 * gets an identity, a buy or sell role, greed, competence, two traits and an item, and then
 * CalculateEstimatedPrice and CalculateFinalPrice run in that order, reading the greed, competence
 * and collector values set earlier. GenerateCustomersQueueLength separately turns inventory
 * rarity, luck and event modifiers into a random queue length, while shop and game state come in
 * through ShopManager.Instance and GameManager.Instance.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class NPCGeneratorService
{
    /// <summary>
    /// Upper PCLevel bounds, compared as integers, that choose among the three weight sets in
    /// GenerateEmployeeLevel; levels above the third bound are rejected there.
    /// </summary>
    private const int MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_FIRST_LEVEL_EMPLOYEES = 3;
    private const int MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_SECOND_LEVEL_EMPLOYEES = 6;
    private const int MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_THIRD_LEVEL_EMPLOYEES = 9;

    /// <summary>
    /// Queue length starts at this fraction of the maximum queue size before the rarity and luck
    /// bonuses are added, and the rarity bonus is capped at the second value.
    /// </summary>
    private const float BASE_QUEUE_PERCENTAGE = 0.6f;
    private const float MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY = 0.4f;

    /// <summary>
    /// Added to the final price multiplier when the NPC has the collector trait.
    /// </summary>
    private static float COLLECTOR_MODIFIER = 0.1f;

    /// <summary>
    /// Cap on the buyer probability, applied after the random perturbation in generateNPCType.
    /// </summary>
    private static float MAXIMUM_BUYER_PERCENTAGE = 0.9f;

    /// <summary>
    /// Each point of greed shifts both estimated-price bounds by this fraction of the item price.
    /// </summary>
    private static float ESTIMATED_PRICE_GREED_MODIFIER = 0.1f;

    /// <summary>
    /// Inclusive range shared by competence and greed; the three competence lookup tables below
    /// cover exactly these seven values.
    /// </summary>
    private static int MAXIMUM_NPC_SKILL_VALUE = 3;
    private static int MINIMUM_NPC_SKILL_VALUE = -3;

    /// <summary>
    /// Final price multiplier shift by role: NPCs priced as sellers get -10%, buyers +10%.
    /// </summary>
    private static float SELL_PRICE_MODIFIER = -0.1f;
    private static float BUY_PRICE_MODIFIER = 0.1f;

    /// <summary>
    /// Every employee gets a generality drawn with Sex.M, either the forced type or a random one,
    /// and a progression-weighted level; Cost is computed last, after type and level are assigned.
    /// </summary>
    public static Employee generateNewEmployee(bool active, PCLevel pcLevel, EmployeeType? forceEmployeeType = null)
    {
        Employee employee = new Employee();

        employee.Generality = generateGenerality(Sex.M);

        if (!forceEmployeeType.HasValue)
        {
            employee.EmployeeType = GetRandomEmployeeType(active);
        }
        else
        {
            employee.EmployeeType = forceEmployeeType.Value;
        }

        employee.Level = GenerateEmployeeLevel(pcLevel);
        employee.Cost = employee.GetFinalCost();

        return employee;
    }

    private static int GenerateEmployeeLevel(PCLevel pcLevel)
    {
        // Weights for zero-based indices 0, 1, 2, which become employee levels 1, 2, 3; the heavy
        // weight 3 moves one level up per progression band, so pcLevel 5 falls in the second band
        // and gets {1, 3, 1}.
        float[] distributionFollowingPCLevel = null;
        if ((int)pcLevel <= MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_FIRST_LEVEL_EMPLOYEES)
        {
            distributionFollowingPCLevel = new float[] { 3, 1, 1 };
        }
        else if ((int)pcLevel <= MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_SECOND_LEVEL_EMPLOYEES)
        {
            distributionFollowingPCLevel = new float[] { 1, 3, 1 };
        }
        else if ((int)pcLevel <= MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_THIRD_LEVEL_EMPLOYEES)
        {
            distributionFollowingPCLevel = new float[] { 1, 1, 3 };
        }
        else
        {
            // Levels above the third bound have no weight set and fail here.
            throw new UnityException("PcLevel " + (int)pcLevel + " not handled in GenerateEmployeeLevel!");
        }

        int index = RandomFromDistribution.RandomChoiceFollowingDistribution(distributionFollowingPCLevel.ToList());
        // Convert the zero-based index to a level between 1 and 3.
        return index + 1;
    }

    private static EmployeeType GetRandomEmployeeType(bool active)
    {
        // Active employees come from EXPERT, RESTORER, BRAINWASHER and FORGER; an index outside
        // 0–3 here falls through to the passive switch below.
        if (active)
        {
            switch (Utils.getRandomIndexForList(4))
            {
                case 0:
                    return EmployeeType.EXPERT;
                case 1:
                    return EmployeeType.RESTORER;
                case 2:
                    return EmployeeType.BRAINWASHER;
                case 3:
                    return EmployeeType.FORGER;
            }
        }

        // Passive group, used when active is false.
        switch (Utils.getRandomIndexForList(4))
        {
            case 0:
                return EmployeeType.CLERK;
            case 1:
                return EmployeeType.LUCK;
            case 2:
                return EmployeeType.ANALYST;
            case 3:
                return EmployeeType.PROFILER;
        }

        // Reached only if the passive switch gets an index outside 0–3.
        throw new UnityException("Errore GetRandomEmployeeType - randomizzazione andata male");
    }

    /// <summary>
    /// Order matters: Greed, Competence and Collector must be assigned before the two price
    /// calculations at the end, which read them.
    /// </summary>
    public static NPC generateNewNPC(PCLevel level, NPCType? forcedType = null, Item forcedItem = null)
    {
        NPC newNpc = new NPC();
        newNpc.Generality = generateGenerality();

        if (!forcedType.HasValue)
        {
            newNpc.Type = generateNPCType();
        }
        else
        {
            newNpc.Type = forcedType.Value;
        }

        newNpc.Greed = generateGreedScore(level);
        newNpc.Competence = generateNPCAbilityScore();

        newNpc.Impatient = generateImpatientTrait(level);
        newNpc.Collector = generateNPCTrait();


        // Stays true for generated seller items and for forcedItem whatever the NPC type; only a
        // buyer given a real inventory item is priced as a buyer.
        bool pricedAsSeller = true;

        int itemPrice = 0;

        if (forcedItem == null)
        {
            if (newNpc.Type == NPCType.SELLER)
            {
                newNpc.Item = ItemGeneratorService.generateNewItem(level);
                itemPrice = newNpc.Item.FinalPrice;
            }
            else
            {
                pricedAsSeller = false;
                // A buyer asks for something the shop holds, and InventoryId links the NPC back to
                // that inventory entry.
                InventoryItem randomSellableItem = ShopManager.Instance.GetRandomSellableItem();
                // With no sellable stock the NPC is turned into a seller with a freshly generated
                // item, so no buyer is created without something to buy.
                if (randomSellableItem == null)
                {
                    newNpc.Type = NPCType.SELLER;
                    pricedAsSeller = true;
                    newNpc.Item = ItemGeneratorService.generateNewItem(level);
                    itemPrice = newNpc.Item.FinalPrice;
                }
                else
                {
                    newNpc.Item = randomSellableItem.Item;
                    newNpc.InventoryId = randomSellableItem.Id;
                    itemPrice = newNpc.Item.FinalPrice;
                }
            }
        }
        else
        {
            newNpc.Item = forcedItem;
            itemPrice = newNpc.Item.FinalPrice;
        }

        // The estimate is derived from the item's FinalPrice, and the NPC's FinalPrice is then
        // derived from the estimate, not from the item.
        newNpc.EstimatedPrice = CalculateEstimatedPrice(pricedAsSeller, itemPrice, newNpc.Greed, newNpc.Competence);
        newNpc.FinalPrice = CalculateFinalPrice(pricedAsSeller, newNpc.EstimatedPrice, newNpc.Collector);


        return newNpc;
    }

    public static Generality generateGenerality(Sex? fixedSex = null)
    {
        return DatabaseManager.Instance.GetDataService().FindRandomGenerality(fixedSex);
    }

    private static int generateNPCAbilityScore()
    {
        // Integer Random.Range excludes the upper bound, hence the +1, so results run from -3 to 3
        // inclusive.
        return Random.Range(MINIMUM_NPC_SKILL_VALUE, MAXIMUM_NPC_SKILL_VALUE + 1);
    }

    private static int generateGreedScore(PCLevel pcLevel)
    {
        // Fifteen weights peaking in the middle; a seven-wide window slides over them depending on
        // level.
        int[] distributionArray = new int[]
        {
            // -3 | -2 | -1 | 0 | +1 | +2 | +3 | +4 | +5 | +6 | +7 | +8 | +9 | +10 | +11

            1,  1,  2,  3,  4,  5,  6,  7,  6,  5,  4,  3,  2,  1,  1
        };

        // Window start: level 1 gives 8, so greed -3..3 get weights 6,5,4,3,2,1,1 and low greed is
        // favoured; level 9 gives 0, weights 1,1,2,3,4,5,6. Levels outside 1..9 would index past
        // the array.
        int distribIndexMod = 8 - ((int)pcLevel - 1); // Distribuzione scorrevole al variare del livello

        //
        // Create 7-elements float range
        //

        List<float> values = new List<float>();
        for (int i = MINIMUM_NPC_SKILL_VALUE; i <= MAXIMUM_NPC_SKILL_VALUE; i++)
        {
            // Shift i from -3..3 to 0..6, then offset by the window start.
            int arrayProbabilitiesIndex = i + 3;
            int arrayProbabilitiesModded = distribIndexMod + arrayProbabilitiesIndex;
            int probability = distributionArray[arrayProbabilitiesModded];

            values.Add(probability);
        }

        //
        // Extract skill based on distribution
        //

        int indexChoosen = RandomFromDistribution.RandomChoiceFollowingDistribution(values);

        // Return skill based on index choosen
        return MINIMUM_NPC_SKILL_VALUE + indexChoosen;
    }

    private static bool generateNPCTrait()
    {
        return Utils.coinToss();
    }

    private static bool generateImpatientTrait(PCLevel progressionLevel)
    {
        float BASE_IMPATIENCE_PROBABILITY = 0.15f;
        float BASE_IMPATIENCE_PROBABILITY_INCREASE = 0.07f;

        // Rises by 0.07 per level above 1: level 1 gives 0.15, level 5 gives 0.43, level 9 gives
        // 0.71.
        float impatientProbability = BASE_IMPATIENCE_PROBABILITY + (((int)progressionLevel -1) * BASE_IMPATIENCE_PROBABILITY_INCREASE);

        return Utils.probabilityCheck(impatientProbability);
    }

    private static NPCType generateNPCType()
    {
        // Buyer odds follow the fraction of the inventory that can be sold.
        float chanceToBeBuyer = ShopManager.Instance.GetPercentageOfInventorySellableItems();
        // A zero share stays at zero; otherwise it is nudged by a random step from -0.20 to +0.20
        // in 0.05 increments, since Random.Range(-4, 5) yields -4..4.
        if (chanceToBeBuyer != 0)
        {
            float perturbation = 0.05f * Random.Range(-4, 5);
            chanceToBeBuyer += perturbation;
        }
        // Example: 0.85 plus a +0.20 step is 1.05, which is capped to 0.9.
        float limitedChance = Mathf.Min(chanceToBeBuyer, MAXIMUM_BUYER_PERCENTAGE);
        if (Utils.probabilityCheck(limitedChance))
        {
            return NPCType.BUYER;
        }
        else
        {
            return NPCType.SELLER;
        }
    }

    /// <summary>
    /// Builds a price window around itemFinalPrice, with a width set by competence and a position
    /// shifted by greed, then draws a normally distributed value inside it at a competence-based
    /// confidence level. Any event price modifier is applied next, and the result is rounded to the
    /// price increment.
    /// </summary>
    public static int CalculateEstimatedPrice(bool isSeller, int itemFinalPrice, int greed, int competence)
    {
        float greedModifier = greed * ESTIMATED_PRICE_GREED_MODIFIER;
        if (!isSeller)
        {
            greedModifier = -1.0f * greedModifier; // sell to the store means he wants to be less greedy, but buying something means we need to reward his greediness
        }

        // Example: price 1000, competence 0 (0.85..1.15) and greed 2 (+0.2) give a seller window
        // of 1050..1350 and a buyer window of 650..950.
        int lowerBound = Mathf.RoundToInt(itemFinalPrice * (GetNPCEstimatedPriceMinDeviation(competence) + greedModifier));
        int higherBound = Mathf.RoundToInt(itemFinalPrice * (GetNPCEstimatedPriceMaxDeviation(competence) + greedModifier));
        RandomFromDistribution.ConfidenceLevel_e confidenceLevel = GetConfidenceLevelFromCompetence(competence);

        int estimatedPrice = Mathf.RoundToInt(RandomFromDistribution.RandomRangeNormalDistribution(lowerBound, higherBound, confidenceLevel));

        // The event modifier is a percentage, so 10 adds 10% of the estimate; the null check lets
        // this run without a GameManager instance.
        if (GameManager.Instance != null && GameManager.Instance.GetDirectEventModifier(EventEffect.ITEM_PRICE_MOD) != 0)
        {
            estimatedPrice += Mathf.RoundToInt(estimatedPrice * GameManager.Instance.GetDirectEventModifier(EventEffect.ITEM_PRICE_MOD) / 100.0f);
        }

        return Utils.GetPriceRoundedByIncrement(estimatedPrice);
    }

    public static int CalculateFinalPrice(bool isSeller, int estimatedPrice, bool collector)
    {
        // Example with estimate 1000: a seller collector gets 1000*(1+0.1-0.1)=1000, a seller
        // non-collector 900, a buyer collector 1200, before rounding by increment.
        float percentageSellOrBuy = SELL_PRICE_MODIFIER;
        if (!isSeller)
        {
            percentageSellOrBuy = BUY_PRICE_MODIFIER;
        }

        float percentageCollector = 0f;
        if (collector)
        {
            percentageCollector = COLLECTOR_MODIFIER;
        }

        int finalPrice = Mathf.RoundToInt(estimatedPrice * (1 + percentageCollector + percentageSellOrBuy));
        return Utils.GetPriceRoundedByIncrement(finalPrice);
    }

    /// <summary>
    /// Competence -3..3 maps to a lower factor rising from 0.75 to 0.98; together with the max
    /// table, the window narrows from ±25% to ±2% as competence grows. Values outside the range
    /// throw.
    /// </summary>
    private static float GetNPCEstimatedPriceMinDeviation(int competence)
    {
        if (competence == MINIMUM_NPC_SKILL_VALUE) return 0.75f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 1) return 0.78f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 2) return 0.81f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 3) return 0.85f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 4) return 0.89f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 5) return 0.93f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 6) return 0.98f;

        throw new System.NotSupportedException("Unknown min deviation for NPC competence " + competence + ".");
    }

    private static float GetNPCEstimatedPriceMaxDeviation(int competence)
    {
        if (competence == MINIMUM_NPC_SKILL_VALUE) return 1.25f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 1) return 1.22f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 2) return 1.19f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 3) return 1.15f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 4) return 1.11f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 5) return 1.07f;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 6) return 1.02f;

        throw new System.NotSupportedException("Unknown max deviation for NPC competence " + competence + ".");
    }

    /// <summary>
    /// Higher competence selects a higher confidence level for the normal draw in
    /// CalculateEstimatedPrice.
    /// </summary>
    private static RandomFromDistribution.ConfidenceLevel_e GetConfidenceLevelFromCompetence(int competence)
    {
        if (competence == MINIMUM_NPC_SKILL_VALUE) return RandomFromDistribution.ConfidenceLevel_e._80;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 1) return RandomFromDistribution.ConfidenceLevel_e._90;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 2) return RandomFromDistribution.ConfidenceLevel_e._95;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 3) return RandomFromDistribution.ConfidenceLevel_e._98;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 4) return RandomFromDistribution.ConfidenceLevel_e._99;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 5) return RandomFromDistribution.ConfidenceLevel_e._998;
        if (competence == MINIMUM_NPC_SKILL_VALUE + 6) return RandomFromDistribution.ConfidenceLevel_e._999;

        throw new System.NotSupportedException("Unknown confidence level for competence " + competence + ".");
    }

    /// <summary>
    /// The upper bound is maxQueueSize times the summed percentage, rounded up, then scaled by the
    /// event modifier; for example, size 10, no rare stock and luck 0 give 6, and an event modifier
    /// of 0.5 adds 3, for a range of 1..9.
    /// </summary>
    public static int GenerateCustomersQueueLength(int maxQueueSize, List<InventoryItem> inventoryList, float luckModifier, float directEventQueueModifier)
    {
        float queuePercentage = BASE_QUEUE_PERCENTAGE;
        queuePercentage += GetCustomerBonusByRarity(inventoryList);
        queuePercentage += luckModifier;

        int minValue = 1;
        int maxValue = Mathf.CeilToInt(maxQueueSize * queuePercentage);
        maxValue += Mathf.RoundToInt(maxValue * directEventQueueModifier);

        // Overshoot past the cap raises the minimum instead: 15 against a cap of 10 yields 6..10,
        // and minValue is clamped so it never passes maxValue.
        if (maxValue > maxQueueSize)
        {
            int remainingAmount = maxValue - maxQueueSize;
            maxValue = maxQueueSize;

            minValue += remainingAmount;
            if (minValue > maxValue)
            {
                minValue = maxValue;
            }
        }

        // Integer Random.Range excludes the upper bound, hence +1.
        return Random.Range(minValue, maxValue + 1);
    }

    /// <summary>
    /// Adds a bonus per item by rarity, from RARE 0.05 up to MYTHIC 0.20 (common and uncommon add
    /// nothing). It returns the 0.4 cap as soon as the running sum reaches it, skipping the rest of
    /// the list. An empty list gives 0, and an unlisted rarity throws.
    /// </summary>
    private static float GetCustomerBonusByRarity(List<InventoryItem> inventoryList)
    {
        float value = 0;
        foreach (InventoryItem inventoryItem in inventoryList)
        {
            switch (inventoryItem.Item.FinalRarity)
            {
                case Rarity.COMMON:
                case Rarity.UNCOMMON:
                {
                    break;
                }
                case Rarity.RARE: {
                    value += 0.05f;
                    break;
                }
                case Rarity.EPIC:
                {
                    value += 0.10f;
                    break;
                }
                case Rarity.LEGENDARY:
                {
                    value += 0.15f;
                    break;
                }
                case Rarity.MYTHIC:
                {
                    value += 0.20f;
                    break;
                }
                default:
                {
                    throw new UnityException("Customer bonus unknown for rarity " + inventoryItem.Item.FinalRarity);
                }
            }

            if (value >= MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY)
            {
                return MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY;
            }
        }

        return value;
    }
}
