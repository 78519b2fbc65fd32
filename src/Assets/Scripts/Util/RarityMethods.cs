using Localization;
using System;
using UnityEngine;

public static class RarityMethods
{
    /// <summary>
    /// Null, empty or unknown text logs an error and falls back to COMMON; parsing is
    /// case-sensitive and also accepts numeric text.
    /// </summary>
    public static Rarity getRarity(string rarityString)
    {
        try
        {
            if (!string.IsNullOrEmpty(rarityString))
            {
                return (Rarity)Enum.Parse(typeof(Rarity), rarityString);
            }
        }
        catch (Exception e)
        {
            Debug.LogError($"Cannot parse rarity {e.Message}");
        }

        Debug.LogError($"Cannot parse rarity {rarityString}");
        return Rarity.COMMON;
    }

    public static string getDescription(this Rarity rarity)
    {
        // The key is built from the enum name, so every rarity needs a matching "itemRarity…"
        // entry in the localization data.
        return LocalizationService.Instance.GetTextByKey($"itemRarity{TextManager.ToUpperCaseFirstLetter(rarity.ToString().ToLower())}");
    }

    public static UnityEngine.Color getColor(this Rarity rarity)
    {
        switch (rarity)
        {
            case Rarity.COMMON:
                return UnityEngine.Color.gray;
            case Rarity.UNCOMMON:
                return new UnityEngine.Color32(0, 220, 0, 255);
            case Rarity.RARE:
                return UnityEngine.Color.blue;
            case Rarity.EPIC:
                return new UnityEngine.Color32(134, 0, 201, 255);
            case Rarity.LEGENDARY:
                return new UnityEngine.Color32(255, 140, 0, 255);
            case Rarity.MYTHIC:
                return new UnityEngine.Color32(0, 218, 255, 255);
        }
        // Values outside the enum get black instead of throwing.
        return UnityEngine.Color.black;
    }

    /// <summary>
    /// COMMON and any undefined value get 1.0.
    /// </summary>
    public static float getAuthenticProbabilityRange(this Rarity rarity) 
    {
        switch (rarity)
        {
            case Rarity.UNCOMMON :
            case Rarity.RARE:
                return 0.95f; // Servirà un numero da 0.0f a 0.05f.
            case Rarity.EPIC:
                return 0.92f; // Servirà un numero da 0.0f a 0.08f.
            case Rarity.LEGENDARY:
            case Rarity.MYTHIC:
                return 0.90f; // Servirà un numero da 0.0f a 0.10f.
        }

        return 1.0f;
    }

    /// <summary>
    /// Ritorna un modificatore da utilizzare sul prezzo dell'articolo, in base all'anno di fabbricazione.
    /// E' definito come (Rarità/Raro)
    /// </summary>
    /// <param name="rarity">Articolo che stiamo valutando</param>
    public static float GetPriceModifierForYearRarity(this Rarity rarity)
    {
        // LEGENDARY, MYTHIC and undefined values have no modifier and throw.
        switch (rarity)
        {
            case Rarity.COMMON:
                return 1;
            case Rarity.UNCOMMON:
                return 2;
            case Rarity.RARE:
                return 3;
            case Rarity.EPIC:
                return 4;
        }

        throw new UnityEngine.UnityException("No priceModifier for rarity " + rarity.ToString());
    }

    /// <summary>
    /// Indica se dovrà essere attivata l'animazione con i raggi che circondano l'item
    /// </summary>
    /// <returns>VERO se richiesta</returns>
    public static bool GetRaysAnimationToBeActivated(this Rarity rarity)
    {
        // Only EPIC and the rarities above it show the rays.
        switch (rarity)
        {
            case Rarity.COMMON:
            case Rarity.UNCOMMON:
            case Rarity.RARE:
                return false;
            case Rarity.EPIC:
            case Rarity.LEGENDARY:
            case Rarity.MYTHIC:
                return true;
        }

        return false;
    }
}

public enum Rarity
{
    COMMON, UNCOMMON, RARE, EPIC, LEGENDARY, MYTHIC
}
