/*
 * Serializable record, keyed by an SQLite primary-key Id, for an item context: a price multiplier,
 * a rarity and a year span. Item treats Id 0 as no context. It applies PriceModifier in
 * AssignFinalPrice and compares Rarity in AssignFinalRarity.
 */
using UnityEngine;
using SQLite;

[System.Serializable]
public class ItemContext {
	[SerializeField] private int id;
	[SerializeField] private float priceModifier;
	[SerializeField] private Rarity rarity;
	[SerializeField] private int yearMin;
	[SerializeField] private int yearMax;

	public ItemContext () {
	}

	[PrimaryKey]
	public int Id {
		get {
			return id;
		}
		set {
			id = value;
		}
	}

	public float PriceModifier {
		get {
			return priceModifier;
		}
		set {
			priceModifier = value;
		}
	}

	public Rarity Rarity {
		get {
			return rarity;
		}
		set {
			rarity = value;
		}
	}

	public int YearMin {
		get {
			return yearMin;
		}
		set {
			yearMin = value;
		}
	}

	public int YearMax {
		get {
			return yearMax;
		}
		set {
			yearMax = value;
		}
	}

	public override string ToString () {
		return string.Format ("[ItemContext: Id={0}, PriceModifier={1}, Rarity={2}, YearMin={3}, YearMax={4}]", id, priceModifier, rarity, yearMin, yearMax);
	}
}
