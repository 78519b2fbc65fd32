/*
 * Maps reputation points onto the five PCReputation levels, and maps level names back to levels.
 * It also supplies display helpers for each level: colors, localized and plain names, and a short
 * +/- marker for the size of a reputation change. The constants set the signed point changes for
 * fake-related and police events, the 1..100 point range, the starting value and the lower bound
 * of each level band. GetReputationLevel tests the band minimums from highest to lowest, so those
 * constants must stay in descending order with no gaps between bands.
 */
using System;
using Localization;

public static class PCReputationMethods
{
    public const int REP_CHANGE_BUY_FAKE_RECOGNIZED = -10;
    public const int REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED = -2;
    public const int REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED_BY_CUSTOMER = -5;
    public const int REP_CHANGE_SELL_FAKE_RECOGNIZED_BY_CUSTOMER = -10;
    public const int REP_CHANGE_POLICE_COLLABORATION = 10;
    public const int REP_CHANGE_AUCTION_SELL_FAKE = -15;
    public static int MAXIMUM_REPUTATION_POINTS = 100;
    public static int MINIMUM_REPUTATION_POINTS = 1;
    /// <summary>
    /// Resulting bands: 91–100 is RESPECTABLE, 61–90 HONEST, 41–60 SUSPECT, 11–40 DISHONEST and
    /// 1–10 CRIMINAL.
    /// </summary>
    static int MINIMUM_RESPECTABLE_POINTS = 91;
    static int MINIMUM_HONEST_POINTS = 61;
    static int MINIMUM_SUSPECT_POINTS = 41;
    static int MINIMUM_DISHONEST_POINTS = 11;
    static int MINIMUM_CRIMINAL_POINTS = 1;
    /// <summary>
    /// 61 is the lowest HONEST value, so a loss of a single point from the start drops the level to
    /// SUSPECT at 60.
    /// </summary>
    public static int STARTING_REPUTATION_POINTS = 61;

    const int REP_LOW_CHANGE_THRESHOLD = 10;
    const int REP_MID_CHANGE_THRESHOLD = 15;

    public static PCReputation GetReputationLevel(int reputation)
    {
        // Values outside 1..100, such as 0 or 101, throw before any band is tested.
        if (reputation < MINIMUM_REPUTATION_POINTS || reputation > MAXIMUM_REPUTATION_POINTS)
        {
            throw new UnityEngine.UnityException($"Reputation {reputation} is out of bounds!");
        }
        // Bands are checked top down, so each test only needs a lower bound: 75 fails >= 91, then
        // passes >= 61, giving HONEST.
        if (reputation >= MINIMUM_RESPECTABLE_POINTS)
        {
            return PCReputation.RESPECTABLE;
        }
        else if (reputation >= MINIMUM_HONEST_POINTS)
        {
            return PCReputation.HONEST;
        }
        else if (reputation >= MINIMUM_SUSPECT_POINTS)
        {
            return PCReputation.SUSPECT;
        }
        else if (reputation >= MINIMUM_DISHONEST_POINTS)
        {
            return PCReputation.DISHONEST;
        }
        else if (reputation >= MINIMUM_CRIMINAL_POINTS)
        {
            return PCReputation.CRIMINAL;
        }

        throw new UnityEngine.UnityException($"Reputation {reputation} has an unknown level!");
    }

    public static bool IsReputationAtMin(int reputation)
    {
        return reputation == MINIMUM_REPUTATION_POINTS;
    }

    public static bool IsReputationAtMax(int reputation)
    {
        return reputation == MAXIMUM_REPUTATION_POINTS;
    }

    /// <summary>
    /// Accepts only the exact upper-case enum names; any other text, including lower case or null,
    /// reaches the default case and throws.
    /// </summary>
    public static PCReputation GetPCReputationFromText(string reputationText)
    {
        switch (reputationText)
        {
            case "CRIMINAL": return PCReputation.CRIMINAL;
            case "DISHONEST": return PCReputation.DISHONEST;
            case "HONEST": return PCReputation.HONEST;
            case "RESPECTABLE": return PCReputation.RESPECTABLE;
            case "SUSPECT": return PCReputation.SUSPECT;
            default: throw new UnityEngine.UnityException($"Reputation {reputationText} has an unknown name!");
        }
    }

    /// <summary>
    /// Each level has a foreground color and a separate background color, chosen by isBackground;
    /// any value outside the five levels gets black.
    /// </summary>
    public static UnityEngine.Color GetColor(this PCReputation reputation, bool isBackground = false)
    {
        UnityEngine.Color outColor;
        switch (reputation)
        {
            case PCReputation.RESPECTABLE:
                outColor = isBackground ? new UnityEngine.Color32(62, 123, 129, 255) : new UnityEngine.Color32(72, 195, 197, 255);
                break;
            case PCReputation.HONEST:
                outColor = isBackground ? new UnityEngine.Color32(47, 96, 64, 255) : new UnityEngine.Color32(33, 155, 76, 255);
                break;
            case PCReputation.SUSPECT:
                outColor = isBackground ? new UnityEngine.Color32(133, 121, 0, 255) : new UnityEngine.Color32(231, 209, 0, 255);
                break;
            case PCReputation.DISHONEST:
                outColor = isBackground ? new UnityEngine.Color32(161, 57, 0, 255) : new UnityEngine.Color32(255, 90, 0, 255);
                break;
            case PCReputation.CRIMINAL:
                outColor = isBackground ? new UnityEngine.Color32(156, 12, 0, 255) : new UnityEngine.Color32(251, 21, 2, 255);
                break;
            default:
                outColor = UnityEngine.Color.black;
                break;
        }

        return outColor;
    }

    public static string GetLocalizedDescription(this PCReputation level)
    {
        return TextManager.GetReputationLevelName(level);
    }

    /// <summary>
    /// Lower-cases the enum name before passing it to TextManager.ToUpperCaseFirstLetter, so the
    /// result comes from the enum name and not from localized text.
    /// </summary>
    public static string GetDescription(this PCReputation level)
    {
        return TextManager.ToUpperCaseFirstLetter(level.ToString().ToLower());
    }

    /// <summary>
    /// Ritorna un testo corrispondente all'ammontare del punteggio di reputazione guadagnato/perso.
    /// meno di 10 -> +
    /// meno di 15 -> ++
    /// altrimenti -> +++
    /// </summary>
    public static string GetReputationChangeText(int changeValue)
    {
        // Zero counts as a loss and gets "-". Magnitudes below 10 give one sign, 10 to 14 give
        // two, and 15 or more give three: +7 gives "+", -12 gives "--" and 20 gives "+++".
        string signToUse = changeValue > 0 ? "+" : "-";
        if (UnityEngine.Mathf.Abs(changeValue) < REP_LOW_CHANGE_THRESHOLD)
        {
            return signToUse;
        }
        else if (UnityEngine.Mathf.Abs(changeValue) < REP_MID_CHANGE_THRESHOLD)
        {
            return signToUse + signToUse;
        }

        return signToUse + signToUse + signToUse;
    }
}

// Numbered from 1 like the reputation achievements (CRIMINAL = 1 ... RESPECTABLE = 5).
public enum PCReputation
{
    CRIMINAL = 1, DISHONEST, SUSPECT, HONEST, RESPECTABLE
}
