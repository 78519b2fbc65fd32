/*
 * Parses Position values from their enum names and returns a localized shop-location label for
 * each position.
 */
using Localization;
using System;
using UnityEngine;

public static class PositionMethods
{
    /// <summary>
    /// Parsing is case-sensitive and expects the enum name, e.g. "MAIN_STREET". Null, empty or
    /// unknown text falls back to SUBURB after an error is logged; a parse exception is logged
    /// twice, once with its message and once with the input.
    /// </summary>
    public static Position getPosition(string positionString)
    {
        try
        {
            if (!string.IsNullOrEmpty(positionString))
            {
                return (Position)Enum.Parse(typeof(Position), positionString);
            }
        }
        catch (Exception e)
        {
            Debug.LogError($"Cannot parse position {e.Message}");
        }

        Debug.LogError($"Cannot parse position {positionString}");
        return Position.SUBURB;
    }

    public static string GetLocalizedDescription(this Position position)
    {
        switch (position)
        {
            case Position.SUBURB:
                return LocalizationService.Instance.GetTextByKey("shopPositionSuburbs");
            case Position.COMMERCIAL_DISTRICT:
                return LocalizationService.Instance.GetTextByKey("shopPositionCommercial");
            case Position.DOWNTOWN:
                return LocalizationService.Instance.GetTextByKey("shopPositionDowntown");
            case Position.MAIN_STREET:
                return LocalizationService.Instance.GetTextByKey("shopPositionMainStreet");
        }

        // Any value outside the four cases returns the literal "ERROR" instead of throwing.
        return "ERROR";
    }
}

public enum Position
{
    COMMERCIAL_DISTRICT, DOWNTOWN, MAIN_STREET, SUBURB
}
