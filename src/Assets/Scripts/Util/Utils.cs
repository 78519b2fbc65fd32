/*
 * Stateless helpers shared across the game: random checks and indexes, day and week arithmetic on
 * 1-based days with seven-day weeks, level-based cash scaling, price rounding, culture-aware text,
 * platform tests, store links and effect sounds. Price rounding falls back on the counter offer
 * increment when no positive increment is given, and money text builds on number text. All
 * formatting reads the current language from LocalizationService on each call, so a language
 * change applies to the next string. Effect sounds take their volume from OptionsService at play
 * time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Localization;
using UnityEngine;

public static class Utils
{
    private const int DAYS_IN_WEEK = 7;

    // Cash rewards and losses grow by one base amount per PC level; free gifts by half of it.
    private const float FREE_GIFT_CASH_MULTIPLIER_STEP = 0.5f;

    // A counter offer step is at most 2% of the price (a power of ten, so between 0.2% and 2%).
    private const int MINIMUM_PRICE_TO_INCREMENT_RATIO = 50;

    #region Random
    /// <summary>
    /// Random.value lies between 0 and 1, so a probability of 0 or less never passes and 0.25
    /// passes about a quarter of the time.
    /// </summary>
    public static bool probabilityCheck(float probability)
    {
        return UnityEngine.Random.value < probability;
    }

    // True when the random value falls below the cumulated probability threshold.
    public static bool probabilityCheck(float randomValue, float threshold)
    {
        return randomValue < threshold;
    }

    public static bool coinToss()
    {
        return probabilityCheck(0.5f);
    }

    /// <summary>
    /// The integer overload of Random.Range excludes its maximum: a count of 3 gives 0, 1 or 2.
    /// </summary>
    public static int getRandomIndexForList(int count)
    {
        return UnityEngine.Random.Range(0, count);
    }

    // Table ids start from 1.
    public static int getRandomIndexForTable(int size)
    {
        // The upper bound is size + 1 because the integer Range excludes its maximum: size 5 gives
        // ids 1 to 5.
        return UnityEngine.Random.Range(1, size + 1);
    }
    #endregion

    #region Days and weeks (day 1 is the first day of week 1)
    public static int GetDayOfWeekNumber(int day)
    {
        // Shifts to 0-based before the remainder: day 7 gives 6 % 7 + 1 = 7 and day 8 gives 1.
        // Days must start at 1, since day 0 would give 0.
        return (day - 1) % DAYS_IN_WEEK + 1;
    }

    public static int GetWeekNumber(int day)
    {
        // Integer division of the 0-based day: days 1 to 7 are week 1, day 8 starts week 2.
        return (day - 1) / DAYS_IN_WEEK + 1;
    }

    public static bool IsFirstDayOfWeek(int day)
    {
        return GetDayOfWeekNumber(day) == 1;
    }

    public static bool IsLastDayOfWeek(int day)
    {
        return GetDayOfWeekNumber(day) == DAYS_IN_WEEK;
    }

    public static int GetNextFirstDayOfWeek(int day)
    {
        // The day right after the current week: day 10 is in week 2, so 2 * 7 + 1 = 15; day 7
        // gives 8.
        return GetWeekNumber(day) * DAYS_IN_WEEK + 1;
    }
    #endregion

    #region Cash and prices
    public static float GetCashMultiplierByLevel(PCLevel level)
    {
        // The numeric value of the level is the multiplier itself, so a level whose value is 3
        // triples the amount.
        return (int)level;
    }

    public static float GetFreeGiftCashMultiplierByLevel(PCLevel level)
    {
        // Starts at 1 and adds half per level: value 1 gives 1, value 3 gives 1 + 2 * 0.5 = 2.
        return 1 + ((int)level - 1) * FREE_GIFT_CASH_MULTIPLIER_STEP;
    }

    public static int GetCashByLevel(int cash, PCLevel level)
    {
        // Scales, then rounds to the nearest integer: 150 at a level of value 3 gives 450.
        return Mathf.RoundToInt(cash * GetCashMultiplierByLevel(level));
    }

    public static int GetCounterOfferIncrement(int price)
    {
        int increment = 1;
        // Multiplies by ten while ten times the increment times 50 still fits in the price; the
        // long cast keeps that product from overflowing int. Price 499 keeps 1, 500 gives 10, 5000
        // gives 100; a price of 0 or less gives 1.
        while ((long)increment * 10 * MINIMUM_PRICE_TO_INCREMENT_RATIO <= price)
        {
            increment *= 10;
        }
        return increment;
    }

    // Rounds the price to a multiple of the increment (by default the counter offer increment for that price), up or down.
    public static int GetPriceRoundedByIncrement(int price, int increment = 0, bool roundUp = true)
    {
        if (increment <= 0)
        {
            increment = GetCounterOfferIncrement(price);
        }
        // With the default increment, price 1234 gets 10 and remainder 4, so 1240 rounding up and
        // 1230 down; an exact multiple comes back unchanged.
        int remainder = price % increment;
        if (remainder == 0)
        {
            return price;
        }
        return roundUp ? price - remainder + increment : price - remainder;
    }

    public static Employee GetHighestLevelEmployee(List<Employee> employees)
    {
        // OrderByDescending is stable, so among equal levels the earliest employee in the list
        // wins; an empty list gives the default value.
        return employees.OrderByDescending(x => x.Level).FirstOrDefault();
    }
    #endregion

    #region Texts
    private static CultureInfo CurrentCulture
    {
        get
        {
            // Any language name not listed here formats as US English.
            switch (LocalizationService.Instance.Localization)
            {
                case "Italian": return CultureInfo.GetCultureInfo("it-IT");
                case "Spanish": return CultureInfo.GetCultureInfo("es-ES");
                case "German": return CultureInfo.GetCultureInfo("de-DE");
                case "French": return CultureInfo.GetCultureInfo("fr-FR");
                case "Portuguese": return CultureInfo.GetCultureInfo("pt-PT");
                default: return CultureInfo.GetCultureInfo("en-US");
            }
        }
    }

    public static string GetLocalizedStringForNumber(int value)
    {
        // N0 adds group separators and no decimals: 1234567 becomes 1,234,567 in en-US and
        // 1.234.567 in it-IT.
        return value.ToString("N0", CurrentCulture);
    }

    public static string GetLocalizedStringForMoney(int value)
    {
        // The dollar prefix is the same in every language; only the digits follow the culture.
        return "$ " + GetLocalizedStringForNumber(value);
    }

    public static string GetLocalizedStringForDate(DateTime date)
    {
        return date.ToString("g", CurrentCulture);
    }

    public static string GetTimestamp()
    {
        // Local time in fixed-width fields down to milliseconds, with the invariant culture so the
        // result never depends on the language and sorts in time order.
        return DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
    }

    public static string BoolToString(bool value)
    {
        // Lowercase, unlike bool.ToString, which gives True or False.
        return value ? "true" : "false";
    }

    public static string ColorToHex(Color color)
    {
        // Color32 scales each 0 to 1 channel to a byte and alpha is left out, so Color.red gives
        // #FF0000.
        Color32 color32 = color;
        return "#" + color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2");
    }

    public static string ArrayToString(object[] array)
    {
        return "[" + string.Join(", ", array) + "]";
    }

    public static string DictionaryToString<TKey, TValue>(IDictionary<TKey, TValue> dictionary)
    {
        // Pairs follow the dictionary's enumeration order, each written as key=value.
        return "{" + string.Join(", ", dictionary.Select(x => x.Key + "=" + x.Value)) + "}";
    }

    public static bool IsTestNickname(string nickname)
    {
        return GlobalConstants.TEST_NICK_LIST.Contains(nickname);
    }
    #endregion

    #region Platforms ("Platform" = the running player, "OrTarget" = also the editor building for that platform)
    public static bool IsAndroidPlatform()
    {
        return !Application.isEditor && Application.platform == RuntimePlatform.Android;
    }

    public static bool IsMobilePlatform()
    {
        // Like IsAndroidPlatform, false in the editor; true only on Android or iOS players.
        return !Application.isEditor && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
    }

    public static bool IsAndroidPlatformOrTarget()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool IsIOSPlatformOrTarget()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsWindows64PlatformOrTarget()
    {
        return Application.platform == RuntimePlatform.WindowsPlayer;
    }

    public static bool IsMobilePlatformOrTarget()
    {
        return IsAndroidPlatformOrTarget() || IsIOSPlatformOrTarget();
    }

    public static void OpenStoreURL()
    {
        Application.OpenURL(GlobalConstants.StoreURL);
    }

    // Opens the store page of the paid version; nothing in the game changes.
    public static void OpenPremiumURL(string medium)
    {
        // The analytics event goes out before the store page opens, with the same medium that tags
        // the URL.
        AnalyticsService.GoPremium(medium);
        Application.OpenURL(GlobalConstants.GetPremiumStoreURLWithMedium(medium));
    }
    #endregion

    #region Audio
    public static void PlayEffectAudioSource(AudioSource audioSource)
    {
        // The volume is read from the options at every play, so a changed effects volume applies
        // to the next sound.
        audioSource.volume = OptionsService.EffectsVolume;
        audioSource.Play();
    }

    public static void PlayEffectAudioSource(AudioSource audioSource, AudioClip clip)
    {
        // The clip is swapped first so the shared path plays it at the options volume.
        audioSource.clip = clip;
        PlayEffectAudioSource(audioSource);
    }
    #endregion
}
