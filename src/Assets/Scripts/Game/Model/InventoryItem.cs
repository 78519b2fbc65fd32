/*
 * Wraps an Item held in the shop together with what was paid for it, its current and previous
 * estimated prices, and flags for an expert estimate, counterfeit detection and a lock.
 * NPCAssetInfo looks these entries up by Id through ShopManager to copy the estimate and
 * counterfeit flag. CanBeForged derives from the flags and the wrapped Item, so it changes
 * whenever either changes.
 */
using UnityEngine;

[System.Serializable]
public class InventoryItem {
	/// <summary>
	/// Each instance starts with a new GUID in "D" form (hyphenated, 36 characters). Id has no
	/// setter, so only construction or serialization sets this field.
	/// </summary>
	[SerializeField] private string id = System.Guid.NewGuid ().ToString ("D");
	[SerializeField] private Item item;
	[SerializeField] private int payed;
	[SerializeField] private int estimatedPrice;
	[SerializeField] private int previousEstimatedPrice;
	[SerializeField] private bool estimatedByExpert;
	[SerializeField] private bool identifiedAsCounterfeit;
	[SerializeField] private bool locked;

	public InventoryItem () {
	}

	public string Id {
		get {
			return id;
		}
	}

	public Item Item {
		get {
			return item;
		}
		set {
			item = value;
		}
	}

	public int Payed {
		get {
			return payed;
		}
		set {
			payed = value;
		}
	}

	public int EstimatedPrice {
		get {
			return estimatedPrice;
		}
		set {
			estimatedPrice = value;
		}
	}

	public int PreviousEstimatedPrice {
		get {
			return previousEstimatedPrice;
		}
		set {
			previousEstimatedPrice = value;
		}
	}

	public bool EstimatedByExpert {
		get {
			return estimatedByExpert;
		}
		set {
			estimatedByExpert = value;
		}
	}

	public bool IdentifiedAsCounterfeit {
		get {
			return identifiedAsCounterfeit;
		}
		set {
			identifiedAsCounterfeit = value;
		}
	}

	public bool CanBeForged {
		get {
			// The result is false when the item is flagged counterfeit, when no Item is set, or
			// when the Item has a non-zero context or personality. Only a plain, unflagged item
			// qualifies.
			return (!identifiedAsCounterfeit && item != null && !item.HasContext && !item.HasPersonality);
		}
	}

	public bool Locked {
		get {
			return locked;
		}
		set {
			locked = value;
		}
	}

	public override string ToString () {
		return string.Format ("[InventoryItem: Id={0}, Item={1}, Payed={2}, EstimatedPrice={3}, EstimatedByExpert={4}, IdentifiedAsCounterfeit={5}]",id, item, payed, estimatedPrice, estimatedByExpert, identifiedAsCounterfeit);
	}
}
