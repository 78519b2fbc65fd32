/*
 * Pairs an NPC with what the player sees of it in an encounter: the revealed skills, the player's
 * price estimate for the item, whether a fake was spotted, whether an expert was called, and the
 * display scale and skin colour. The constructor fills the skill list from PCManager by insight
 * unless told not to, then sets the item fields at once. PCManager, and for buyers also
 * ShopManager, must therefore be ready before construction. The opening speech comes from
 * TextManager on first read and is cached.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NPCAssetInfo {
	[SerializeField] private string id = System.Guid.NewGuid ().ToString ("D");
	[SerializeField] private NPC npc;
	[SerializeField] private string npcStartingSpeech;
	/// <summary>
	/// Scale starts at -1 and skin colour at transparent black (alpha 0) until a setter assigns
	/// them.
	/// </summary>
	[SerializeField] private float scaleX = -1;
	[SerializeField] private float scaleY = -1;
	[SerializeField] private List<NPCSkill> npcSkillList;
	[SerializeField] private int pcItemEstimatedPrice;
	[SerializeField] private bool pcItemFakeRecognized;
	[SerializeField] private bool expertCalled;
	[SerializeField] private Color skinColor = new Color32 (0, 0, 0, 0);

	public NPCAssetInfo (NPC npc, bool generateVisibleNPCSkills = true, bool isAuction = false) {
		this.npc = npc;
		// When generateVisibleNPCSkills is false the list is null, not empty, and NpcSkillList
		// returns that null.
		this.npcSkillList = generateVisibleNPCSkills ? PCManager.Instance.GetVisibleNPCSkillsByInsight () : null;
		this.AssignItemParametersForPlayer (isAuction);
	}

	public string Id {
		get {
			return id;
		}
		set {
			id = value;
		}
	}

	public NPC Npc {
		get {
			return npc;
		}
		set {
			npc = value;
		}
	}

	public string NpcStartingSpeech {
		get {
			// A null or empty cache is regenerated from the NPC. ResetNpcStartingSpeech clears the
			// cache so the next read rebuilds it.
			if (string.IsNullOrEmpty (npcStartingSpeech)) {
				npcStartingSpeech = TextManager.PresentationSpeech (npc);
			}
			return npcStartingSpeech;
		}
	}

	public List<NPCSkill> NpcSkillList {
		get {
			return npcSkillList;
		}
	}

	public int PcItemEstimatedPrice {
		get {
			return pcItemEstimatedPrice;
		}
		set {
			pcItemEstimatedPrice = value;
		}
	}

	public bool PcItemFakeRecognized {
		get {
			return pcItemFakeRecognized;
		}
		set {
			pcItemFakeRecognized = value;
		}
	}

	public bool ExpertCalled {
		get {
			return expertCalled;
		}
		set {
			expertCalled = value;
		}
	}

	public float ScaleX {
		get {
			return scaleX;
		}
		set {
			scaleX = value;
		}
	}

	public float ScaleY {
		get {
			return scaleY;
		}
		set {
			scaleY = value;
		}
	}

	public Color SkinColor {
		get {
			return skinColor;
		}
		set {
			skinColor = value;
		}
	}

	public void ResetNpcStartingSpeech () {
		npcStartingSpeech = null;
	}

	public void AssignItemParametersForPlayer (bool isAuction = false) {
		// For a seller, PCManager estimates the price of npc.Item, which must be set. An authentic
		// item is never marked as recognized fake, and a fake one is marked only if CheckFake
		// returns true. For a buyer, both values are copied from the shop entry named by
		// InventoryId. Any other type leaves both fields unchanged.
		if (npc.Type == NPCType.SELLER) {
			pcItemEstimatedPrice = PCManager.Instance.EstimatePriceForItem (npc.Item, 0, isAuction);
			if (npc.Item.Authentic) {
				pcItemFakeRecognized = false;
			} else {
				pcItemFakeRecognized = PCManager.Instance.CheckFake ();
			}
		} else if (npc.Type == NPCType.BUYER) {
			pcItemEstimatedPrice = ShopManager.Instance.GetInventoryItem (npc.InventoryId).EstimatedPrice;
			pcItemFakeRecognized = ShopManager.Instance.GetInventoryItem (npc.InventoryId).IdentifiedAsCounterfeit;
		}
	}
}
