/*
 * Builds randomized items in a fixed order: quality, a base item drawn by rarity from the data
 * service, optional context and personality, a dating year, final rarity, authenticity and price.
 * The order matters because each step reads what earlier steps set. Progression level feeds every
 * random draw by adding linear per-level modifiers to base probability tables. Starting items skip
 * special features and authenticity and are dated in the upper half of their range. Fixed items
 * are built from explicit database ids, and AddSpecialFeature later grafts one feature onto an
 * existing item and recomputes its derived values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemGeneratorService
{
    /// <summary>
    /// Passed to generateFixedItem by generatePremiumRewardStartingItem with context id 0, so the
    /// reward item gets a personality but no context.
    /// </summary>
    private const int PREMIUM_REWARD_ITEM_ID = 426;
    private const int PREMIUM_REWARD_PERSONALITY_ID = 81;
    private const int PREMIUM_REWARD_PRICE = 2000;

    /// <summary>
    /// Dating ranges are split into this many slots, and the slot tables below have cases only for
    /// slots 1 to 4. Changing this value needs matching cases there or the switches throw.
    /// </summary>
    public const int NUMBER_OF_YEAR_SLOTS = 4;
    /// <summary>
    /// Equal min and max rarity force each starting item to exactly that rarity: three uncommon,
    /// then two common.
    /// </summary>
    private const int NUMBER_OF_STARTING_UNCOMMON_ITEMS = 3;
    private const int NUMBER_OF_STARTING_COMMON_ITEMS = 2;

    // ------------------------ STARTING ITEMS ------------------------

    public static List<Item> generateStartingItems()
    {
        List<Item> startingItems = new List<Item>();

        for (int i = 0; i < NUMBER_OF_STARTING_UNCOMMON_ITEMS; ++i)
        {
            // Quality is passed as null, so even starting items get a random quality for the
            // NOVICE level.
            startingItems.Add(generateItem(true, PCLevel.NOVICE, Rarity.UNCOMMON, Rarity.UNCOMMON, null));
        }

        for (int i = 0; i < NUMBER_OF_STARTING_COMMON_ITEMS; ++i)
        {
            startingItems.Add(generateItem(true, PCLevel.NOVICE, Rarity.COMMON, Rarity.COMMON, null));
        }

        return startingItems;
    }

    public static Item generatePremiumRewardStartingItem()
    {
        // Dating is the current year and the price is forced, so AssignFinalPrice is never run for
        // this item.
        return generateFixedItem(PREMIUM_REWARD_ITEM_ID, Quality.VERY_GOOD, 0, PREMIUM_REWARD_PERSONALITY_ID, 
            DateTime.Now.Year, true, PREMIUM_REWARD_PRICE);
    }

    // ------------------------ NEW ITEMS ------------------------

    public static Item generateNewItem(PCLevel progressionLevel)
    {
        // New items are non-starting, so they can receive special features and an authenticity
        // roll. No rarity bounds are passed.
        return generateItem(false, progressionLevel);
    }

    public static Item generateNewItemOfMinRarity(PCLevel progressionLevel, Rarity minRarity,
        Quality? quality = null, bool? authentic = null)
    {
        // The min/max variants below differ only in which rarity bound is passed on. A null bound
        // leaves that side open, and a given quality or authenticity overrides the random roll.
        return generateItem(false, progressionLevel, minRarity, null, quality, authentic);
    }

    public static Item generateNewItemOfMaxRarity(PCLevel progressionLevel, Rarity maxRarity,
        Quality? quality = null, bool? authentic = null)
    {
        return generateItem(false, progressionLevel, null, maxRarity, quality, authentic);
    }

    public static Item generateNewItemOfMinAndMaxRarity(PCLevel progressionLevel, Rarity minRarity,
        Rarity maxRarity, Quality? quality = null, bool? authentic = null)
    {
        return generateItem(false, progressionLevel, minRarity, maxRarity, quality, authentic);
    }
    
    //------------------------
 
    private static Item generateItem(
          bool isStartingItem,
          PCLevel progressionLevel,
          Rarity? minimumRarity = null,
          Rarity? maximumRarity = null,
          Quality? quality = null,
          bool? authentic = null)
    {
        // Shared builder for random items. isStartingItem switches off special features and
        // authenticity and narrows dating, and the optional arguments bound rarity or override
        // rolls.
        Item newItem = new Item();

        // 1. Qualita'
        newItem.Quality = !quality.HasValue ? QualityGeneratorService.GenerateItemQuality(progressionLevel) : quality.Value;

        // 2. BASE ITEM
        newItem.BaseItem = generateBaseItem(progressionLevel, minimumRarity, maximumRarity);

        // 3. SPECIAL FEATURE
        AssignSpecialFeature(newItem, isStartingItem, progressionLevel);

        // 4. DATE
        AssignYears(newItem, isStartingItem, progressionLevel);

        // 5. FINAL RARITY
        newItem.AssignFinalRarity();
       
        // Se la rarità del source item e/o del contesto e/o della personalità superano la
        // massima rarità ammissibile, il contesto e la personalità vengono rigenerati
        if (maximumRarity.HasValue && newItem.FinalRarity > maximumRarity)
        {
            // Recovery drops both features instead of redrawing them, re-dates within the base
            // item's range alone, and recomputes rarity once.
            newItem.Context = null;
            newItem.Personality = null;
            AssignYears(newItem, isStartingItem, progressionLevel);
            newItem.AssignFinalRarity();
        }

        // 6. AUTHENTICITY
        if (!isStartingItem)
        {
            // Authenticity is rolled against the final rarity, so it must follow the rarity
            // recovery above.
            newItem.Authentic = !authentic.HasValue ? GenerateItemAuthenticity(newItem.FinalRarity) : authentic.Value;
        }

        // 7. PRICE
        newItem.AssignFinalPrice();

        return newItem;
    }

    public static Item generateFixedItem(
        int id,
        Quality? quality = null,
        int contextId = 0,
        int personalityId = 0, 
        int dating = 0,
        bool authentic = true,
        int finalPrice = 0
        )
    {
        Item newItem = new Item();

        // Missing quality defaults to VERY_GOOD instead of a random roll.
        newItem.Quality = quality.HasValue ? quality.Value : Quality.VERY_GOOD;

        newItem.BaseItem = getFixedBaseItem(id);

        // An id of 0 means no context. A failed lookup is already logged by getFixedContext and
        // simply leaves the item without one.
        if (contextId != 0)
        {
            ItemContext context = getFixedContext(contextId);
            if (context != null)
            {
                newItem.Context = context;
            }
        }

        if (personalityId != 0)
        {
            ItemPersonality personality = getFixedPersonality(personalityId);
            if (personality != null)
            {
                newItem.Personality = personality;
            }
        }

        // Dating 0 is read as "unset" and replaced by the current calendar year.
        if (dating != 0)
        {
            newItem.Dating = dating;
        }
        else
        {
            newItem.Dating = DateTime.Now.Year;
        }

        newItem.AssignFinalRarity();

        newItem.Authentic = authentic;

        // A price of 0 means the price is computed from the assembled item.
        if (finalPrice != 0)
        {
            newItem.FinalPrice = finalPrice;
        }
        else
        {
            newItem.AssignFinalPrice();
        }

        return newItem;
    }

    // ------------------------
    // ------------------------
    // ------------------------
     
    private static BaseItem generateBaseItem(PCLevel progressionLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        // Rarity is drawn within the optional bounds first, then a base item of exactly that
        // rarity is looked up. Holiday flags count as false when RemoteConfigManager has no
        // instance.
        Rarity rarity = RarityGeneratorService.generateItemRarity(progressionLevel, minimumRarity, maximumRarity);

        BaseItem baseItem = DatabaseManager.Instance.GetDataService().FindRandomBaseItemOfRarity(rarity, 
            RemoteConfigManager.Instance != null ? RemoteConfigManager.Instance.IsHolidayXmas : false,
            RemoteConfigManager.Instance != null ? RemoteConfigManager.Instance.IsHolidayEaster : false,
            RemoteConfigManager.Instance != null ? RemoteConfigManager.Instance.IsHolidaySummer : false,
            RemoteConfigManager.Instance != null ? RemoteConfigManager.Instance.IsHolidayHalloween : false);
        // A null result is logged but still returned.
        if (baseItem == null)
        {
            Debug.LogError("Generated baseItem is null, rarity: " + rarity.getDescription());
        }

        return baseItem;
    }

    private static BaseItem getFixedBaseItem(int id)
    {
        BaseItem baseItem = DatabaseManager.Instance.GetDataService().FindBaseItem(id);
        if (baseItem == null)
        {
            Debug.LogError("Selected baseItem is null, id: " + id);
        }

        return baseItem;
    }

    private static ItemContext generateContext(int yearMin, int yearMax, Rarity rarity)
    {
        ItemContext context = DatabaseManager.Instance.GetDataService().FindRandomContextOfRarity(rarity, yearMin, yearMax);
        if (context == null)
        {
            Debug.LogError("Generated context is null, rarity: " + rarity.getDescription()
                + ", yearMin: " + yearMin + ", yearMax: " + yearMax);
        }

        return context;
    }

    private static ItemContext getFixedContext(int id)
    {
        ItemContext context = DatabaseManager.Instance.GetDataService().FindItemContext(id);
        if (context == null)
        {
            Debug.LogError("Selected context is null, id: " + id);
        }

        return context;
    }

    private static ItemPersonality generatePersonality(int yearMin, Rarity rarity)
    {
        ItemPersonality personality = DatabaseManager.Instance.GetDataService().FindRandomPersonalityOfRarity(rarity, yearMin);
        if (personality == null)
        {
            Debug.LogError("Generated personality is null, rarity: " + rarity.getDescription()
                + ", yearMin: " + yearMin);
        }

        return personality;
    }

    private static ItemPersonality getFixedPersonality(int id)
    {
        ItemPersonality personality = DatabaseManager.Instance.GetDataService().FindItemPersonality(id);
        if (personality == null)
        {
            Debug.LogError("Selected personality is null, id: " + id);
        }

        return personality;
    }

    // ------------------------
    // ------------------------
    // ------------------------

    private static void AssignYears(Item newItem, bool isStartingItem, PCLevel progressionLevel)
    {
        // The range is the intersection of the base item and context ranges, with the personality
        // able to lower only the maximum. Example: base 1800–1950 and context 1850–2000 give
        // 1850–1950; a personality YearMax of 1900 makes it 1850–1900.
        int yearMin = newItem.BaseItem.YearMin;
        if (newItem.HasContext && newItem.Context.YearMin > newItem.BaseItem.YearMin)
        {
            yearMin = newItem.Context.YearMin;
        }

        int yearMax = newItem.BaseItem.YearMax;
        if (newItem.HasContext && newItem.Context.YearMax < newItem.BaseItem.YearMax)
        {
            yearMax = newItem.Context.YearMax;
        }
        if (newItem.HasPersonality && newItem.Personality.YearMax < yearMax)
        {
            yearMax = newItem.Personality.YearMax;
        }

        // An empty intersection cannot be dated, so generation aborts with an exception.
        if (yearMin > yearMax)
        {
            Debug.LogError("Invalid date range - YearMin: " + yearMin + ", YearMax: " + yearMax);
            throw new UnityException("Dating extraction: invalid year range");
        }

        int yearStart = yearMin;
        if (isStartingItem)
        {
            // Integer division already truncates the midpoint. Example: 1850..1900 gives 3750/2 =
            // 1875, so starting items are dated 1875–1900.
            yearStart = Mathf.FloorToInt((yearMax + yearMin) / 2);
        }

        newItem.Dating = GetRandomYear(yearStart, yearMax, progressionLevel);
    }

    private static int GetRandomYearSlot(PCLevel progressionLevel)
    {
        // One uniform value is compared against cumulative slot ranges, and the first slot whose
        // running sum passes Utils.probabilityCheck is chosen.
        float randomValue = UnityEngine.Random.value;

        float rangeSum = 0f;

        for (int yearSlot = 1; yearSlot <= NUMBER_OF_YEAR_SLOTS; yearSlot++)
        {
            float range = GetYearSlotProbabilityRange(yearSlot, progressionLevel);

            rangeSum += range;

            if (Utils.probabilityCheck(randomValue, rangeSum))
            {
                return yearSlot;
            }
        }

        // Reached only if no running sum passes the check for the drawn value.
        throw new UnityException("The random value " + randomValue + " has no yearSlot equivalent");
    }

    private static float GetYearSlotProbabilityRange(int yearSlot, PCLevel progressionLevel)
    {
        return GetYearSlotBaseProbabilityRange(yearSlot) + GetYearSlotProgressionModifier(yearSlot, progressionLevel);
    }

    private static float GetYearSlotBaseProbabilityRange(int yearSlot)
    {
        // Base ranges add up to 1.0, putting 90% of the weight on slot 4, the last quarter of the
        // range.
        switch (yearSlot)
        {
            case 1: return 0f;
            case 2: return 0f;
            case 3: return 0.1f;
            case 4: return 0.9f;
            default: throw new UnityException("YearSlot " + yearSlot + " has no base probability range");
        }
    }

    private static float GetYearSlotProgressionModifier(int yearSlot, PCLevel progressionLevel)
    {
        // The coefficients add up to zero, so every level keeps a total of 1.0. Example: with
        // (int)progressionLevel - 1 = 2, the slots get 0.06, 0.09, 0.17 and 0.68, moving weight
        // from the last quarter to earlier years.
        float coefficient = 0f;
        switch (yearSlot)
        {
            case 1: coefficient = 0.03f; break;
            case 2: coefficient = 0.045f; break;
            case 3: coefficient = 0.035f; break;
            case 4: coefficient = -0.11f; break;
            default: throw new UnityException("YearSlot " + yearSlot + " has no progression modifier");
        }

        // The level's integer value minus one scales the coefficient, so a level whose value is 1
        // uses the base table unchanged.
        return coefficient * ((int)progressionLevel - 1);
    }

    private static int GetRandomYear(int yearMin, int yearMax, PCLevel progressionLevel)
    {
        float randomValue = UnityEngine.Random.value;
        int yearSlot = GetRandomYearSlot(progressionLevel);

        // The range is inclusive, so 2000..2002 has a width of 3.
        int yearsWidth = yearMax - yearMin + 1;
        if (yearsWidth < NUMBER_OF_YEAR_SLOTS)
        {
            // Ranges narrower than the slot count map each slot to a single year. Example:
            // 2000..2001 with slot 4 gives 2003, which is clamped to 2001.
            int yearResult = yearMin + (yearSlot - 1);
            if (yearResult > yearMax)
            {
                yearResult = yearMax;
            }
            return yearResult; //yearSlot - 1 = 0, 1, 2, 3 ; NUMBER_OF_YEAR_SLOTS = 4
        }

        // Slot width is fractional. Example: 1900..1999 gives 100/4 = 25, so slot 2 spans
        // floor(1925) to floor(1950). Neighbouring slots share their boundary year.
        float yearSlotWidth = (float)(yearMax - yearMin + 1) / NUMBER_OF_YEAR_SLOTS;

        int tempYearMin = Mathf.FloorToInt(yearMin + (yearSlotWidth * (yearSlot - 1)));
        int tempYearMax = Mathf.FloorToInt(yearMin + (yearSlotWidth * yearSlot));

        // Rimedio per il rarissimo bug di out-of-range
        if (yearSlot == NUMBER_OF_YEAR_SLOTS)
        {
            // Pinning the last slot to yearMax avoids the overshoot otherwise produced there. In
            // the example above, slot 4 would compute 2000 against a maximum of 1999.
            tempYearMax = yearMax;
        }
        if (tempYearMin > yearMax)
        {
            Debug.Log("tempYearMin is more than yearMax, year algorithm is going to approximate...");
            tempYearMin = yearMin;
        }
        if (tempYearMax > yearMax)
        {
            Debug.Log("tempYearMax " + tempYearMax + " is more than yearMax " + yearMax + ", slot " + yearSlot + " and width " + yearSlotWidth + " : algorithm is going to approximate...");
            tempYearMax = yearMax;
        }

        // Random.Range with integer arguments excludes its upper bound, hence the +1.
        return UnityEngine.Random.Range(tempYearMin, tempYearMax + 1); // Il max e' incluso
    }

    // ------------------------

    private static int GetRandomNumberOfSpecialFeature(PCLevel progressionLevel)
    {
        // Same cumulative pick as GetRandomYearSlot, over 0, 1 or 2 features.
        float randomValue = UnityEngine.Random.value;

        float rangeSum = 0f;

        for (int numberOfSpecialFeature = 0; numberOfSpecialFeature <= 2; numberOfSpecialFeature++)
        {
            float range = GetNumberOfSpecialFeatureProbabilityRange(numberOfSpecialFeature, progressionLevel);

            rangeSum += range;

            if (Utils.probabilityCheck(randomValue, rangeSum))
            {
                return numberOfSpecialFeature;
            }
        }

        throw new UnityException("The random value " + randomValue + " has no specialFeatureNumber equivalent");
    }

    private static float GetNumberOfSpecialFeatureProbabilityRange(int numberOfSpecialFeature, PCLevel progressionLevel)
    {
        return GetNumberOfSpecialFeatureBaseProbabilityRange(numberOfSpecialFeature) + GetNumberOfSpecialFeatureProgressionModifier(numberOfSpecialFeature, progressionLevel);
    }

    private static float GetNumberOfSpecialFeatureBaseProbabilityRange(int numberOfSpecialFeature)
    {
        switch (numberOfSpecialFeature)
        {
            // At the base level, 96% of items get no feature, 4% get one, and none get two.
            case 0: return 0.96f;
            case 1: return 0.04f;
            case 2: return 0f;
            default: throw new UnityException("NumberOfSpecialFeature " + numberOfSpecialFeature + " has no base probability range");
        }
    }

    private static float GetNumberOfSpecialFeatureProgressionModifier(int numberOfSpecialFeature, PCLevel progressionLevel)
    {
        float coefficient = 0f;
        switch (numberOfSpecialFeature)
        {
            // The coefficients add up to zero, keeping the total at 1.0. Example: with
            // (int)progressionLevel - 1 = 2, the chances are 0.82, 0.14 and 0.04 for zero, one and
            // two features.
            case 0: coefficient = -0.07f; break;
            case 1: coefficient = 0.05f; break;
            case 2: coefficient = 0.02f; break;
            default: throw new UnityException("NumberOfSpecialFeature " + numberOfSpecialFeature + " has no progression modifier");
        }

        return coefficient * ((int)progressionLevel - 1);
    }

    public static void LogSpecialFeatureRanges(PCLevel progressionLevel)
    {
        float zeroProbability = GetNumberOfSpecialFeatureProbabilityRange(0, progressionLevel);
        float oneProbability = GetNumberOfSpecialFeatureProbabilityRange(1, progressionLevel);
        float twoProbability = GetNumberOfSpecialFeatureProbabilityRange(2, progressionLevel);

        Debug.Log("Probability to have special feature for level " + progressionLevel + ":\n"
            + "zeroProbability = " + zeroProbability + "\n"
            + "oneProbability = " + oneProbability + "\n"
            + "twoProbability = " + twoProbability);
    }

    private static void AssignSpecialFeature(Item newItem, bool isStartingItem, PCLevel progressionLevel)
    {
        // Starting items never get a context or personality.
        if (isStartingItem)
        {
            return;
        }

        int numberOfSpecialFeature = GetRandomNumberOfSpecialFeature(progressionLevel);

        bool contextToBeGenerated = false;
        bool personalityToBeGenerated = false;

        if (numberOfSpecialFeature == 0)
        {
            return; 
        }
        else if (numberOfSpecialFeature == 1)
        {
            // A single feature is a context or a personality with even odds.
            if (Utils.coinToss())
            {
                contextToBeGenerated = true;
            }
            else
            {
                personalityToBeGenerated = true;
            }
        }
        else if (numberOfSpecialFeature == 2)
        {
            contextToBeGenerated = true;
            personalityToBeGenerated = true;
        }
        else
        {
            throw new UnityException("Generated NumberOfSpecialFeature " + numberOfSpecialFeature + " is wrong");
        }

        if (contextToBeGenerated)
        {
            // Context rarity is drawn independently of the base item's rarity, and the context is
            // searched within the base item's full year range.
            Rarity contextRarity = RarityGeneratorService.generateSpecialFeatureRarity(progressionLevel);
            ItemContext context = generateContext(newItem.BaseItem.YearMin, newItem.BaseItem.YearMax, contextRarity);
            if (context != null)
            {
                newItem.Context = context;
            }
        }

        if (personalityToBeGenerated)
        {
            ItemPersonality personality = null;
            Rarity personalityRarity = RarityGeneratorService.generateSpecialFeatureRarity(progressionLevel);

            if (newItem.HasContext)
            {
                // When a context exists, the personality's minimum year is raised to the later of
                // the two minimums.
                personality = generatePersonality(Mathf.Max(newItem.BaseItem.YearMin, newItem.Context.YearMin), personalityRarity);
            }
            else
            {
                personality = generatePersonality(newItem.BaseItem.YearMin, personalityRarity);
            }
            
            // A failed lookup is logged by generatePersonality and leaves the item without a
            // personality.
            if (personality != null)
            {
                newItem.Personality = personality;
            }
        }
    }

    public static void AddSpecialFeature(Item item, int employeeLevel)
    {
        // Only items with neither feature can receive one; otherwise this call logs and does
        // nothing.
        if (item == null || item.HasContext || item.HasPersonality)
        {
            Debug.LogError("Skipping addSpecialFeature because item is null or already has a feature!");
            return;
        }

        bool contextToBeGenerated = false;
        if (Utils.coinToss())
        {
            contextToBeGenerated = true;
        }

        // Weights for the three rarity choices, each set summing to 8. A higher employee level
        // shifts weight toward the third, rarer choice. Levels other than 1–3 throw.
        List<float> employeeLevelWeights = new List<float>();
        if (employeeLevel == 1)
        {
            employeeLevelWeights.Add(4);
            employeeLevelWeights.Add(3);
            employeeLevelWeights.Add(1);
        }
        else if (employeeLevel == 2)
        {
            employeeLevelWeights.Add(2);
            employeeLevelWeights.Add(4);
            employeeLevelWeights.Add(2);
        }
        else if (employeeLevel == 3)
        {
            employeeLevelWeights.Add(1);
            employeeLevelWeights.Add(3);
            employeeLevelWeights.Add(4);
        }
        else
        {
            throw new UnityException("AddSpecialFeature - Unknown employeeLevel " + employeeLevel);
        }

        int result = RandomFromDistribution.RandomChoiceFollowingDistribution(employeeLevelWeights);

        // The chosen index 0–2 is offset by 2 and cast to Rarity, so the outcome depends on the
        // enum's integer values.
        Rarity rarity = (Rarity)(result + 2);

        if (contextToBeGenerated)
        {
            // The search range is collapsed to the item's existing dating, so the new feature must
            // fit the year already assigned instead of moving it.
            ItemContext context = generateContext(item.Dating, item.Dating, rarity);
            if (context != null)
            {
                item.Context = context;
            }
        }
        else
        {
            ItemPersonality personality = generatePersonality(item.Dating, rarity);
           
            if (personality != null)
            {
                item.Personality = personality;
            }
        }

        // Rarity, price and description all depend on the features, so all three are refreshed
        // after adding one.
        item.AssignFinalRarity();
        item.AssignFinalPrice();
        item.ResetDescription();
    }


    // ------------------------

    private static bool GenerateItemAuthenticity(Rarity rarity)
    {
        float eventAuthenticModifier = 0;
        if (GameManager.Instance != null)
        {
            // The event modifier is a percentage. Without a GameManager instance it stays 0.
            eventAuthenticModifier = GameManager.Instance.GetDirectEventModifier(EventEffect.FALSE_MOD) / 100f;
        }

        float baseProbability = rarity.getAuthenticProbabilityRange();
        // A positive modifier lowers the authentic chance. Example: a base of 0.9 with a modifier
        // of 10 gives 0.8.
        float probability = baseProbability - eventAuthenticModifier;
        return Utils.probabilityCheck(probability);
    }


}
