/*
 * Defines the four NPC skills and extension helpers for them: a lowercase name, a fixed display
 * colour per skill, and parsing from the upper-case enum name.
 */
using UnityEngine;
using SQLite;

public static class NPCSkillMethods {
	public static string getDescription(this NPCSkill npcSkill) {
		return npcSkill.ToString().ToLower();
	}

	public static Color getColor(this NPCSkill npcSkill) {
		switch (npcSkill) {
			case NPCSkill.GREED:
				return new Color32 (255, 121, 0, 255);
			case NPCSkill.COMPETENCE:
				return new Color32 (70, 159, 63, 255);
			case NPCSkill.IMPATIENCE:
				return new Color32 (42, 112, 154, 255);
			case NPCSkill.COLLECTOR:
				return new Color32 (188, 32, 170, 255);
		}
		return Color.black;
	}

	/// <summary>
	/// Matching is exact and case-sensitive. Any other string, including null, falls back to GREED.
	/// </summary>
	public static NPCSkill getNPCSkill(string skill) {
		switch(skill) {
		case "GREED":
			return NPCSkill.GREED;
		case "COMPETENCE":
			return NPCSkill.COMPETENCE;
		case "IMPATIENCE":
			return NPCSkill.IMPATIENCE;
		case "COLLECTOR":
			return NPCSkill.COLLECTOR;
		default:
			return NPCSkill.GREED;
		}
	}
}

/// <summary>
/// NPCAssetInfo keeps a serialized List of these values, so reordering or inserting members changes
/// what saved lists mean.
/// </summary>
public enum NPCSkill {
	COLLECTOR, COMPETENCE, GREED, IMPATIENCE
}
