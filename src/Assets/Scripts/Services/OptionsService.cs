/*
 * Persists user settings and per-tip tutorial visibility in PlayerPrefs under fixed string keys,
 * exposing them as typed properties and methods. Booleans are stored as 1 or 0, and the defaults
 * below are returned when a key has never been written. Tutorial tips go through
 * GetTutorialTipOption, which maps each TutorialTip value to its key, and the four bulk methods
 * iterate every enum value through it.
 */
using UnityEngine;

public static class OptionsService
{
    /// <summary>
    /// Defaults returned by the getters when a key is absent; boolean defaults use 1 for true.
    /// </summary>
    private const float DEFAULT_MUSIC_VOLUME = 0.5f;
    private const float DEFAULT_EFFECTS_VOLUME = 0.5f;
    private const int DEFAULT_SKIP_QUEUE = 0;
    private const int DEFAULT_RATE_US_DISPLAYED = 0;
    /// <summary>
    /// Social login defaults to 1, so it reads as enabled until explicitly turned off.
    /// </summary>
    private const int DEFAULT_LOGIN_WITH_GPG = 1;
    private const int DEFAULT_SHOW_BETA_UPDATES = 0;
    public const string DEFAULT_LOCALIZATION_ID = "";
    /// <summary>
    /// -1 marks a consent that was never written, which AnalyticsConsent reports as null.
    /// </summary>
    private const int DEFAULT_ANALYTICS_CONSENT = -1;

    private const int DEFAULT_HIDE_TUTORIAL_TIP = 0;

    /// <summary>
    /// Stored key strings: renaming one leaves previously saved values unread, because reads then
    /// fall back to the default.
    /// </summary>
    private const string HIDE_START_DAY_TIP = "HIDE_START_DAY_TIP";
    private const string HIDE_MAIN_GAME_TIP = "HIDE_MAIN_GAME_TIP";
    private const string HIDE_INVENTORY_TIP = "HIDE_INVENTORY_TIP";
    private const string HIDE_PC_SKILLS_TIP = "HIDE_PC_SKILLS_TIP";
    private const string HIDE_END_DAY_TIP = "HIDE_END_DAY_TIP";
    private const string HIDE_SELL_FAKE_TIP = "HIDE_SELL_FAKE_TIP";
    private const string HIDE_LETS_DEAL_TIP = "HIDE_LETS_DEAL_TIP";
    private const string HIDE_EMPLOYEES_TIP = "HIDE_EMPLOYEES_TIP";
    private const string HIDE_EVENTS_TIP = "HIDE_EVENTS_TIP";
    private const string HIDE_RECURRENT_TIP = "HIDE_RECURRENT_TIP";
    private const string HIDE_INFINITE_MODE = "HIDE_INFINITE_MODE";
    private const string HIDE_LOCK_ITEM = "HIDE_LOCK_ITEM";


    private const string EFFECTS_VOLUME = "FX_VOLUME";
    private const string MUSIC_VOLUME = "MUSIC_VOLUME";
    private const string SKIP_QUEUE = "SKIP_QUEUE";
    private const string LOGIN_WITH_GPG = "LOGIN_WITH_GPG";
    private const string RATE_US_DISPLAYED = "RATE_US_DISPLAYED";
    private const string SHOW_BETA_UPDATES = "SHOW_BETA_UPDATES";
    private const string LOCALIZATION_ID = "LOCALIZATION_ID";
    private const string ANALYTICS_CONSENT = "ANALYTICS_CONSENT";

    public static bool RateUsDisplayed
    {
        // Only a stored 1 reads as true; any other value, including the default 0, is false.
        get { return PlayerPrefs.GetInt(RATE_US_DISPLAYED, DEFAULT_RATE_US_DISPLAYED) == 1; }
        set
        {
            int valueInt = value ? 1 : 0;
            PlayerPrefs.SetInt(RATE_US_DISPLAYED, valueInt);
        }
    }

    public static bool SkipQueue
    {
        get { return PlayerPrefs.GetInt(SKIP_QUEUE, DEFAULT_SKIP_QUEUE) == 1; }
        set
        {
            int valueInt = value ? 1 : 0;
            PlayerPrefs.SetInt(SKIP_QUEUE, valueInt);
        }
    }

    public static bool LoginWithSocialPlatform
    {
        get { return PlayerPrefs.GetInt(LOGIN_WITH_GPG, DEFAULT_LOGIN_WITH_GPG) == 1; }
        set
        {
            int valueInt = value ? 1 : 0;
            PlayerPrefs.SetInt(LOGIN_WITH_GPG, valueInt);
        }
    }

    public static bool ShowBetaUpdates
    {
        get { return PlayerPrefs.GetInt(SHOW_BETA_UPDATES, DEFAULT_SHOW_BETA_UPDATES) == 1; }
        set
        {
            int valueInt = value ? 1 : 0;
            PlayerPrefs.SetInt(SHOW_BETA_UPDATES, valueInt);
        }
    }

    public static string LocalizationId
    {
        get { return PlayerPrefs.GetString(LOCALIZATION_ID, DEFAULT_LOCALIZATION_ID); }
        set { PlayerPrefs.SetString(LOCALIZATION_ID, value); }
    }

    /// <summary>
    /// Tri-state: null until a choice is written, then true or false.
    /// </summary>
    public static bool? AnalyticsConsent
    {
        get
        {
            int intValue = PlayerPrefs.GetInt(ANALYTICS_CONSENT, DEFAULT_ANALYTICS_CONSENT);
            if (intValue == DEFAULT_ANALYTICS_CONSENT)
            {
                return null;
            }
            else
            {
                return intValue == 1;
            }
        }
        set
        {
            // Null is rejected, so once a choice is stored this property cannot return it to the
            // unanswered state.
            if (value == null)
            {
                throw new UnityException("AnalyticsConsent cannot be set to null");
            }
            int valueInt = value.Value ? 1 : 0;
            PlayerPrefs.SetInt(ANALYTICS_CONSENT, valueInt);
        }
    }

    public static float EffectsVolume
    {
        get { return PlayerPrefs.GetFloat(EFFECTS_VOLUME, DEFAULT_EFFECTS_VOLUME); }
        set
        {
            // Snaps near-silent values to 0 and near-full values to 1, and clamps out-of-range
            // input the same way: -0.2 stores 0, 1.5 stores 1.
            if (value <= 0.01f)
            {
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, 0);
            }
            else if (value >= 0.99f)
            {
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, 1);
            }
            else
            {
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, value);
            }
        }
    }

    public static float MusicVolume
    {
        get
        {
            return PlayerPrefs.GetFloat(MUSIC_VOLUME, DEFAULT_MUSIC_VOLUME);
        }
        set
        {
            // Same snapping and clamping as EffectsVolume.
            if (value <= 0.01f)
            {
                PlayerPrefs.SetFloat(MUSIC_VOLUME, 0);
            }
            else if (value >= 0.99f)
            {
                PlayerPrefs.SetFloat(MUSIC_VOLUME, 1);
            }
            else
            {
                PlayerPrefs.SetFloat(MUSIC_VOLUME, value);
            }
        }
    }

    /// <summary>
    /// An unmapped tip throws inside GetTutorialTipOption; a key never written reads as visible.
    /// </summary>
    public static bool IsTutorialTipHidden(TutorialTip tutorialTip)
    {
        int intOption = PlayerPrefs.GetInt(GetTutorialTipOption(tutorialTip), DEFAULT_HIDE_TUTORIAL_TIP);
        return intOption == 1;
    }

    public static void SetTutorialTipHidden(TutorialTip tutorialTip, bool hide)
    {
        int intOption = hide ? 1 : 0;
        PlayerPrefs.SetInt(GetTutorialTipOption(tutorialTip), intOption);
    }

    public static void HideAllTutorialTips()
    {
        foreach (TutorialTip tip in System.Enum.GetValues(typeof(TutorialTip)))
        {
            PlayerPrefs.SetInt(GetTutorialTipOption(tip), 1);
        }
    }

    /// <summary>
    /// When some tips are hidden and others are not, both this method and AllTutorialTipsAreVisible
    /// return false.
    /// </summary>
    public static bool AllTutorialTipsAreHidden()
    {
        foreach (TutorialTip tip in System.Enum.GetValues(typeof(TutorialTip)))
        {
            if (!IsTutorialTipHidden(tip))
            {
                return false;
            }
        }

        return true;
    }

    public static void ShowAllTutorialTips()
    {
        foreach (TutorialTip tip in System.Enum.GetValues(typeof(TutorialTip)))
        {
            PlayerPrefs.SetInt(GetTutorialTipOption(tip), 0);
        }
    }

    public static bool AllTutorialTipsAreVisible()
    {
        foreach (TutorialTip tip in System.Enum.GetValues(typeof(TutorialTip)))
        {
            if (IsTutorialTipHidden(tip))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Every TutorialTip value needs a case here, because the bulk methods iterate all enum values
    /// and would throw on an unmapped one; PG_DETAILS is stored under HIDE_PC_SKILLS_TIP.
    /// </summary>
    private static string GetTutorialTipOption(TutorialTip tutorialTip)
    {
        switch (tutorialTip)
        {
            case TutorialTip.START_DAY: return HIDE_START_DAY_TIP;
            case TutorialTip.MAIN_GAME: return HIDE_MAIN_GAME_TIP;
            case TutorialTip.INVENTORY: return HIDE_INVENTORY_TIP;
            case TutorialTip.PG_DETAILS: return HIDE_PC_SKILLS_TIP;
            case TutorialTip.END_DAY: return HIDE_END_DAY_TIP;
            case TutorialTip.SELL_FAKE: return HIDE_SELL_FAKE_TIP;
            case TutorialTip.LETS_DEAL: return HIDE_LETS_DEAL_TIP;
            case TutorialTip.EMPLOYEES: return HIDE_EMPLOYEES_TIP;
            case TutorialTip.EVENTS: return HIDE_EVENTS_TIP;
            case TutorialTip.RECURRENT: return HIDE_RECURRENT_TIP;
            case TutorialTip.INFINITE_MODE: return HIDE_INFINITE_MODE;
            case TutorialTip.LOCK_ITEM: return HIDE_LOCK_ITEM;
            default: throw new UnityException("Tutorial Tip " + tutorialTip.ToString() + " not handled in optionService");
        }
    }
}
