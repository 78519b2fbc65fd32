/*
 * Gives each Quality grade a localized label, a display color and a price multiplier. All three
 * methods throw for any value outside the four grades.
 */
using Localization;

public static class QualityMethods
{
    public static string getDescription(this Quality quality)
    {
        switch (quality)
        {
            case Quality.TERRIBLE: 
                return LocalizationService.Instance.GetTextByKey("itemConditionTerrible");
            case Quality.BAD: 
                return LocalizationService.Instance.GetTextByKey("itemConditionBad");
            case Quality.GOOD: 
                return LocalizationService.Instance.GetTextByKey("itemConditionGood");
            case Quality.VERY_GOOD: 
                return LocalizationService.Instance.GetTextByKey("itemConditionVGood");
        }
        throw new UnityEngine.UnityException($"Quality {quality.ToString()} description not present");
    }

    public static UnityEngine.Color getColor(this Quality quality) 
    {
        switch (quality)
        {
            case Quality.TERRIBLE:
                return UnityEngine.Color.red;
            case Quality.BAD:
                return new UnityEngine.Color32(165, 50, 24, 255);
            case Quality.GOOD:
                return new UnityEngine.Color32(36, 143, 41, 255);
            case Quality.VERY_GOOD:
                return new UnityEngine.Color32(44, 134, 223, 255);
        }
        throw new UnityEngine.UnityException($"Quality {quality.ToString()} color not present");
    }

    /// <summary>
    /// Multiplier by condition: a base price of 100 becomes 30 when TERRIBLE, 60 when BAD, 100 when
    /// GOOD and 120 when VERY_GOOD.
    /// </summary>
    public static float getPriceModifier(this Quality quality) 
    {
        switch (quality)
        {
            case Quality.TERRIBLE:
                return 0.3f;
            case Quality.BAD:
                return 0.6f;
            case Quality.GOOD:
                return 1.0f;
            case Quality.VERY_GOOD:
                return 1.2f;
        }
        throw new UnityEngine.UnityException($"Quality {quality.ToString()} priceModifier not present");
    }
}

/// <summary>
/// Declaration order numbers the grades from TERRIBLE as 0 up to VERY_GOOD as 3.
/// ShopManager.ChangeItemQuality adds to these integers and clamps to that range, so any new grade
/// must keep the worst-to-best order.
/// </summary>
public enum Quality
{
    TERRIBLE, BAD, GOOD, VERY_GOOD
}
