/*
 * Describes one generated item: a BaseItem plus quality, authenticity, an optional context and
 * personality, and a dating year. AssignFinalRarity and AssignFinalPrice derive finalRarity and
 * finalPrice from these parts and store them, so they must be called again after any part changes.
 * Both throw when BaseItem is null. The description text is built from TextManager on first read
 * and cached until ResetDescription clears it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Item {
	// BaseItem
	[SerializeField] private BaseItem baseItem;
	// Quality
	[SerializeField] private Quality quality;
	// Authentic
	[SerializeField] private bool authentic = true;
	// Context
	[SerializeField] private ItemContext context;
	// Personality
	[SerializeField] private ItemPersonality personality;
	// Dating
	[SerializeField] private int dating;
	// Description
	[SerializeField] private string description;
	// Final Price
	[SerializeField] private int finalPrice;
	// Final Rarity
	[SerializeField] private Rarity finalRarity;

	public Item () {
	}

	public BaseItem BaseItem {
		get {
			return baseItem;
		}
		set {
			baseItem = value;
		}
	}

	public Quality Quality {
		get {
			return quality;
		}
		set {
			quality = value;
		}
	}

	public bool Authentic {
		get {
			return authentic;
		}
		set {
			authentic = value;
		}
	}

	public ItemContext Context {
		get {
			return context;
		}
		set {
			context = value;
		}
	}

	public bool HasContext {
		get {
			// A context whose Id is 0 counts as absent, the same as null. HasPersonality applies
			// the same rule.
			return context != null && context.Id != 0;
		}
	}

	public ItemPersonality Personality {
		get {
			return personality;
		}
		set {
			personality = value;
		}
	}

	public bool HasPersonality {
		get {
			return personality != null && personality.Id != 0;
		}
	}

	public int Dating {
		get {
			return dating;
		}
		set {
			dating = value;
		}
	}

	public int FinalPrice {
		get {
			return finalPrice;
		}
		set {
			finalPrice = value;
		}
	}

	public Rarity FinalRarity {
		get {
			return finalRarity;
		}
		set {
			finalRarity = value;
		}
	}

	public string Description {
		get {
			// A null or empty cache triggers a rebuild. The text is the basic description, then
			// the context text if present, then ".", then a space and the personality sentence
			// with its own "." if present.
			if (string.IsNullOrEmpty (description)) {
				description = TextManager.BasicItemDescription (this);
				
				if (HasContext) {
					description = description + TextManager.ContextItemDescription (this);
				}
				
				description = description + ".";
				
				if (HasPersonality) {
					description = description + " " + TextManager.PersonalityItemDescription (Personality.Id) + ".";
				}
			}
			return description;
		}
	}

	public bool CanHaveHiddenTreasure {
		get {
			// Only authentic items with neither a context nor a personality qualify.
			return authentic && !HasContext && !HasPersonality;
		}
	}

	public void ResetDescription () {
		description = null;
	}

	public void AssignFinalRarity () {
		if (baseItem == null) {
			throw new MissingComponentException ("BaseItem is missing, cannot calculate highest rarity");
		}
		// The result is the highest ordinal among the base rarity, the year-range rarity, the
		// context rarity and the personality rarity. Context and personality are compared whenever
		// they are non-null, even when their Id is 0.
		int finalRarityIndex = (int)baseItem.Rarity;
		int yearRangeRarityIndex = (int)CalculateYearRangeRarity ();
		if (finalRarityIndex < yearRangeRarityIndex) {
			finalRarityIndex = yearRangeRarityIndex;
		}
		if (context != null) {
			int contextRarity = (int)context.Rarity;
			if (finalRarityIndex < contextRarity) {
				finalRarityIndex = contextRarity;
			}
		}
		if (personality != null) {
			int personalityRarity = (int)personality.Rarity;
			if (finalRarityIndex < personalityRarity) {
				finalRarityIndex = personalityRarity;
			}
		}
		finalRarity = (Rarity)finalRarityIndex;
	}

	public void AssignFinalPrice () {
		if (baseItem == null) {
			throw new MissingComponentException ("BaseItem is missing, cannot calculate final price");
		}
		float priceModifierForYearRarity = RarityMethods.GetPriceModifierForYearRarity (CalculateYearRangeRarity ());
		float contextModifier = 1;
		// Each modifier defaults to 1, so a missing context or personality leaves the price
		// unchanged.
		if (context != null && context.Id != 0) {
			contextModifier = context.PriceModifier;
		}
		float personalityModifier = 1;
		if (personality != null && personality.Id != 0) {
			personalityModifier = personality.PriceModifier;
		}
		// For example, base price 100, year modifier 1.5, quality modifier 0.8 and context
		// modifier 2 give RoundToInt(240) = 240. That value is then passed to the increment
		// rounding.
		int initialPrice = Mathf.RoundToInt (baseItem.Price * priceModifierForYearRarity * QualityMethods.getPriceModifier (quality) * contextModifier * personalityModifier);
		finalPrice = Utils.GetPriceRoundedByIncrement (initialPrice, 0, true);
	}

	private Rarity CalculateYearRangeRarity () {
		if (baseItem == null) {
			throw new MissingComponentException ("BaseItem is missing, cannot calculate highest rarity");
		}
		
		// validityRange counts the years from dating to YearMax inclusive, and totalRange counts
		// YearMin to YearMax inclusive. Their ratio is scaled by NUMBER_OF_YEAR_SLOTS and rounded
		// up. For example, with 4 slots and a range of 1900 to 1999, a dating of 1990 gives
		// ceil(10*4/100) = 1 (COMMON), while a dating of 1900 gives 4 (EPIC).
		int validityRange = baseItem.YearMax - dating + 1;
		int totalRange = baseItem.YearMax - baseItem.YearMin + 1;
		int rarityOrdinal = Mathf.CeilToInt ((validityRange) * (float)ItemGeneratorService.NUMBER_OF_YEAR_SLOTS / totalRange);
		
		if (rarityOrdinal == 1) {
			return Rarity.COMMON;
		} else if (rarityOrdinal == 2) {
			return Rarity.UNCOMMON;
		} else if (rarityOrdinal == 3) {
			return Rarity.RARE;
		} else if (rarityOrdinal == 4) {
			return Rarity.EPIC;
		}
		// Any ordinal outside 1 to 4 is logged and treated as COMMON. A dating after YearMax, for
		// example, gives 0 or less.
		Debug.LogError ("Could not extract rarity for year range with yearMin " + baseItem.YearMin + ", yearMax " + baseItem.YearMax + " and dating " + dating);
		return Rarity.COMMON;
	}

	public override string ToString () {
		// baseItem must be set here. A null context or personality prints as empty text.
		return string.Format ("[Item: BaseItem={0}, Quality={1}, Authentic={2}, Context={3}, Personality={4}, Dating={5}, Rarity={6}, Price={7}]", baseItem.ToString(), QualityMethods.getDescription(quality), authentic, context != null ? context.ToString(): string.Empty, personality != null ? personality.ToString(): string.Empty, dating, RarityMethods.getDescription(finalRarity), finalPrice);
	}
}
