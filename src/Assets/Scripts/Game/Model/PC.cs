/*
 * Holds the player character's nickname and four skill scores, and answers which skills can be
 * raised or lowered. The random-skill helpers enumerate every PCSkill value and keep those with
 * room for the requested change, judged against PCManager.SKILL_MAXIMUM_POINTS or against zero.
 * They then pick one at random. All three helpers read the scores from
 * GameManager.Instance.Game.Pc, not from this instance, so the answer is for the current game's
 * player whichever PC they are called on.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class PC {
	[SerializeField] private string nickname;
	[SerializeField] private int competence;
	[SerializeField] private int charisma;
	[SerializeField] private int insight;
	[SerializeField] private int luck;

	public PC () {
		this.Nickname = string.Empty;
		this.Competence = 0;
		this.Charisma = 0;
		this.Insight = 0;
		this.Luck = 0;
	}

	public string Nickname {
		get {
			return nickname;
		}
		set {
			nickname = value;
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

	public int Charisma {
		get {
			return charisma;
		}
		set {
			charisma = value;
		}
	}

	public int Insight {
		get {
			return insight;
		}
		set {
			insight = value;
		}
	}

	public int Luck {
		get {
			return luck;
		}
		set {
			luck = value;
		}
	}

	public int SumOfCharacteristics {
		get {
			// The sum of all four scores. PCLevelMethods' MAXIMUM_SKILL_POINTS counts this same
			// kind of total.
			return competence + charisma + insight + luck;
		}
	}

	public override string ToString () {
		return string.Format ("[PC: Nick={0}, Competence={1}, Charisma={2}, Insight={3}, Luck={4}, SumOfChars={5}]", nickname, competence, charisma, insight, luck, SumOfCharacteristics);
	}

	public int GetPCSkillValue (PCSkill pcSkill) {
		switch (pcSkill) {
		case PCSkill.COMPETENCE:
			return Competence;

		case PCSkill.CHARISMA:
			return Charisma;

		case PCSkill.INSIGHT:
			return Insight;

		case PCSkill.LUCK:
			return Luck;
		}
		// Any PCSkill value not listed above returns -1.
		return -1;
	}

	public bool IsRandomSkillIncreasable (int increment) {
		PCSkill[] skills = (PCSkill[])System.Enum.GetValues (typeof(PCSkill));
		for (int i = 0; i < skills.Length; i++) {
			// A skill qualifies when adding increment keeps it at or under the maximum. For
			// example, with a maximum of 9 and an increment of 2, a score of 7 qualifies and 8
			// does not.
			if (GameManager.Instance.Game.Pc.GetPCSkillValue (skills [i]) <= PCManager.SKILL_MAXIMUM_POINTS - increment) {
				return true;
			}
		}
		return false;
	}

	public PCSkill GetRandomIncreasablePCSKill (int increment) {
		PCSkill[] skills = (PCSkill[])System.Enum.GetValues (typeof(PCSkill));
		List<PCSkill> skillList = new List<PCSkill> ();
		for (int i = 0; i < skills.Length; i++) {
			if (GameManager.Instance.Game.Pc.GetPCSkillValue (skills [i]) <= PCManager.SKILL_MAXIMUM_POINTS - increment) {
				skillList.Add (skills [i]);
			}
		}
		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Count-1. Check IsRandomSkillIncreasable first, because an empty list makes ElementAt
		// throw.
		return skillList.ElementAt (Random.Range (0, skillList.Count));
	}

	public PCSkill GetRandomDecreasablePCSKill (int decrement) {
		PCSkill[] skills = (PCSkill[])System.Enum.GetValues (typeof(PCSkill));
		List<PCSkill> skillList = new List<PCSkill> ();
		for (int i = 0; i < skills.Length; i++) {
			// A skill qualifies when it can drop by decrement without going below 0. An empty list
			// throws here the same way.
			if (GameManager.Instance.Game.Pc.GetPCSkillValue (skills [i]) >= decrement) {
				skillList.Add (skills [i]);
			}
		}
		return skillList.ElementAt (Random.Range (0, skillList.Count));
	}
}
