/*
 * Models a non-player character in a deal. It holds a Generality, whether the character buys or
 * sells, per-slot sprite indices and models for NPCRenderer, its skills, an Item with estimated
 * and final prices, and tutorial encounter data. The skills split into two integers (greed,
 * competence) and two flags (impatient, collector). GetNPCSkillInt and GetNPCSkillBool map an
 * NPCSkill to the matching field. For buyers, inventoryId names the shop InventoryItem that
 * NPCAssetInfo reads back.
 */
using UnityEngine;

[System.Serializable]
public class NPC {
	[SerializeField] private Generality generality;
	[SerializeField] private NPCType type;

	/// <summary>
	/// Both arrays start with one entry per NPCRenderer slot. The setters accept arrays of any
	/// length, and the ToString methods walk whatever array is stored.
	/// </summary>
	[SerializeField] private int[] spritePositions = new int[NPCRenderer.TOTAL_SPRITE_SLOT];
	[SerializeField] private NPCModel[] modelPositions = new NPCModel[NPCRenderer.TOTAL_SPRITE_SLOT];

	// Skills
	[SerializeField] private int greed;
	[SerializeField] private int competence;
	[SerializeField] private bool impatient;
	[SerializeField] private bool collector;

	// Item
	[SerializeField] private Item item;
	[SerializeField] private string inventoryId;
	[SerializeField] private int estimatedPrice;
	[SerializeField] private int finalPrice;

	// Tutorial
	[SerializeField] private EncounterNPC encounterNPC;

	/// <summary>
	/// Every sprite slot starts at -1 instead of the default 0. Model slots stay null.
	/// </summary>
	public NPC () {
		for (int i = 0; i < spritePositions.Length; i++) {
			spritePositions [i] = -1;
		}
	}

	public static Color GetBuySellColor (NPCType type) {
		// Sellers get red. Any other type gets an opaque green (36, 143, 41).
		return (type == NPCType.SELLER) ? Color.red : (Color)new Color32 (36, 143, 41, 255);
	}

	// Getters/Setters
	public Generality Generality {
		get {
			return generality;
		}
		set {
			generality = value;
		}
	}

	public NPCType Type {
		get {
			return type;
		}
		set {
			type = value;
		}
	}

	public bool Impatient {
		get {
			return impatient;
		}
		set {
			impatient = value;
		}
	}

	public int Greed {
		get {
			return greed;
		}
		set {
			greed = value;
		}
	}

	public bool Collector {
		get {
			return collector;
		}
		set {
			collector = value;
		}
	}

	public int Competence {
		get {
			return competence;
		}
		set {
			competence = value;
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

	public string InventoryId {
		get {
			return inventoryId;
		}
		set {
			inventoryId = value;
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

	public int FinalPrice {
		get {
			return finalPrice;
		}
		set {
			finalPrice = value;
		}
	}

	public EncounterNPC EncounterNPC {
		get {
			return encounterNPC;
		}
		set {
			encounterNPC = value;
		}
	}

	public int[] SpritePositions {
		get {
			return spritePositions;
		}
		set {
			spritePositions = value;
		}
	}

	public NPCModel[] ModelPositions {
		get {
			return modelPositions;
		}
		set {
			modelPositions = value;
		}
	}

	public bool isBuyer {
		get {
			return NPCType.BUYER.Equals (type);
		}
	}

	public bool isSeller {
		get {
			return NPCType.SELLER.Equals (type);
		}
	}

	public bool GetNPCSkillBool (NPCSkill skill) {
		// Only IMPATIENCE and COLLECTOR map to flags. GREED and COMPETENCE fall through to false,
		// so callers must pick the Bool or Int getter to match the skill.
		switch (skill) {
			case NPCSkill.IMPATIENCE:
				return impatient;
				
			case NPCSkill.COLLECTOR:
				return collector;
		}
		return false;
	}

	public int GetNPCSkillInt (NPCSkill skill) {
		switch (skill) {
			case NPCSkill.GREED:
				return greed;
				
			case NPCSkill.COMPETENCE:
				return competence;
		}
		// This -1 is returned for IMPATIENCE and COLLECTOR.
		return -1;
	}

	public override string ToString () {
		// Each slot is followed by " || ". For example, slots 3 and -1 give "3 || -1 || ".
		string spriteSlots = string.Empty;
		foreach (int slot in spritePositions) {
			spriteSlots = spriteSlots + slot + " || ";
		}
		// Generality must be set, because its description is read without a null check. A null
		// Item prints as empty text.
		return string.Format ("[NPC: Name={0}, Type={1}, Greed={2}, Competence={3}, Impatient={4}, Collector={5}, EstimatedPrice={6}, FinalPrice={7}, Item={8}, SpriteSlots={9}]", Generality.getDescription (), Type.ToString (), Greed, Competence, Impatient, Collector, EstimatedPrice, FinalPrice, Item != null ? Item.ToString () : string.Empty, spriteSlots);
	}

	/// <summary>
	/// Like ToString, but it leaves out the item and prices and adds the model slots. A null model
	/// prints as empty text.
	/// </summary>
	public string ToStringBasicInfo () {
		string spriteSlots = string.Empty;
		foreach (int slot in spritePositions) {
			spriteSlots = spriteSlots + slot + " || ";
		}
		string models = string.Empty;
		foreach (NPCModel model in modelPositions) {
			models = models + model + " || ";
		}
		return string.Format ("[NPC: Name={0}, Type={1}, Greed={2}, Competence={3}, Impatient={4}, Collector={5}, SpriteSlots={6}, Models={7}]", Generality.getDescription (), Type.ToString (), Greed, Competence, Impatient, Collector, spriteSlots, models);
	}
}
