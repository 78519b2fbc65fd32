/*
 * Maps fame points to a PCLevel through fixed minimum thresholds and gives each level a display
 * name. GetLevel checks the thresholds from GRANDMASTER downward and returns the first one fame
 * reaches, so the thresholds must rise with the level. Both the GRANDMASTER threshold and
 * MAXIMUM_FAME_POINTS equal skill points plus lite shop points: 36 + 11 = 47.
 */
using UnityEngine;

public static class PCLevelMethods {

	private static int MAXIMUM_SKILL_POINTS = 36;
	public static int MAXIMUM_SHOP_POINTS_LITE = 11;
	private static int MAXIMUM_SHOP_POINTS_PREMIUM = 15;
	public static int MAXIMUM_FAME_POINTS = MAXIMUM_SKILL_POINTS + MAXIMUM_SHOP_POINTS_LITE;

	public static int GetMinimumPointsForLevel (this PCLevel pcLevel) {
		switch (pcLevel) {
		case PCLevel.NOVICE:
			return 0;

		case PCLevel.BEGINNER:
			return 8;

		case PCLevel.APPRENTICE:
			return 11;

		case PCLevel.TALENTED:
			return 15;

		case PCLevel.REGULAR:
			return 19;

		case PCLevel.EXPERIENCED:
			return 24;

		case PCLevel.EXPERT:
			return 30;

		case PCLevel.MASTER:
			return 38;

		case PCLevel.GRANDMASTER:
			return MAXIMUM_SKILL_POINTS + MAXIMUM_SHOP_POINTS_LITE;

		default:
			// A value outside the declared members, such as one cast from an int, throws instead
			// of getting a threshold.
			throw new UnityException ("PcLevel " + pcLevel.ToString () + " unknown!");
		}
	}

	/// <summary>
	/// For example, fame 20 fails 47, 38, 30 and 24, then meets 19, so the result is REGULAR. Fame
	/// 8 gives BEGINNER. Negative fame reaches no threshold and throws.
	/// </summary>
	public static PCLevel GetLevel (int fame) {
		if (fame >= GetMinimumPointsForLevel (PCLevel.GRANDMASTER)) {
			return PCLevel.GRANDMASTER;
		} else if (fame >= GetMinimumPointsForLevel (PCLevel.MASTER)) {
			return PCLevel.MASTER;
		} else if (fame >= GetMinimumPointsForLevel (PCLevel.EXPERT)) {
			return PCLevel.EXPERT;
		} else if (fame >= GetMinimumPointsForLevel (PCLevel.EXPERIENCED)) {
			return PCLevel.EXPERIENCED;
		} else if (fame >= GetMinimumPointsForLevel (PCLevel.REGULAR)) {
			return PCLevel.REGULAR;
		} else if (fame >= GetMinimumPointsForLevel (PCLevel.TALENTED)) {
			return PCLevel.TALENTED;
		} else if (fame >= GetMinimumPointsForLevel (PCLevel.APPRENTICE)) {
			return PCLevel.APPRENTICE;
		} else if (fame >= GetMinimumPointsForLevel (PCLevel.BEGINNER)) {
			return PCLevel.BEGINNER;
		} else if (fame >= GetMinimumPointsForLevel (PCLevel.NOVICE)) {
			return PCLevel.NOVICE;
		}
		throw new UnityException ("Fame " + fame + " has an unknown level!");
	}

	public static string GetLocalizedDescription (this PCLevel level) {
		return TextManager.GetLevelName (level);
	}

	public static string GetDescription (this PCLevel level) {
		// This uses the enum name, not GetLevelName. The name is lowercased and then passed to
		// TextManager.ToUpperCaseFirstLetter, so it is not localized.
		string nameLevel = level.ToString ().ToLower ();
		return TextManager.ToUpperCaseFirstLetter (nameLevel);
	}
}

// Numbered from 1: callers index per-level tables with (int)level - 1 and compare (int)level with level numbers.
public enum PCLevel {
	NOVICE = 1, BEGINNER, APPRENTICE, TALENTED, REGULAR, EXPERIENCED, EXPERT, MASTER, GRANDMASTER
}
