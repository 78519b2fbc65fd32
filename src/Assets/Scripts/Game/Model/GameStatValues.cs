/*
 * Keeps three running integer counters for one statistic (daily, weekly and whole-game), and Unity
 * serializes them through the private fields. Increase adds the same amount to all three and caps
 * each at int.MaxValue. CheckAndIncrementMaximumValue instead treats them as high-water marks.
 * ResetDaily and ResetWeekly clear the shorter windows and leave the game total alone.
 */
using UnityEngine;

[System.Serializable]
public class GameStatValues {
	[SerializeField] private int dailyTotal;
	[SerializeField] private int weeklyTotal;
	[SerializeField] private int gameTotal;

	public GameStatValues () {
	}

	public int DailyTotal {
		get {
			return dailyTotal;
		}
		set {
			dailyTotal = value;
		}
	}

	public int WeeklyTotal {
		get {
			return weeklyTotal;
		}
		set {
			weeklyTotal = value;
		}
	}

	public int GameTotal {
		get {
			return gameTotal;
		}
		set {
			gameTotal = value;
		}
	}

	public void ResetDaily () {
		dailyTotal = 0;
	}

	public void ResetWeekly () {
		weeklyTotal = 0;
	}


	public void Increase (int value) {
		// The sum is taken as a long so it cannot wrap. For example, 2,147,483,000 + 1,000 =
		// 2,147,484,000 takes the else branch, which logs an error and stores int.MaxValue. A sum
		// exactly equal to int.MaxValue also takes that branch.
		if (((long)dailyTotal + value) < int.MaxValue) {
			dailyTotal += value;
		} else {
			Debug.LogError("Capping dailyTotal stat to int.MaxValue!");
			dailyTotal = int.MaxValue;
		}
		if (((long)weeklyTotal + value) < int.MaxValue) {
			weeklyTotal += value;
		} else {
			Debug.LogError("Capping weeklyTotal stat to int.MaxValue!");
			weeklyTotal = int.MaxValue;
		}
		if (((long)gameTotal + value) < int.MaxValue) {
			gameTotal += value;
		} else {
			Debug.LogError("Capping gameTotal stat to int.MaxValue!");
			gameTotal = int.MaxValue;
		}
	}

	/// <summary>
	/// Each counter changes only when newValue is larger, so the three hold the largest value seen
	/// in their window.
	/// </summary>
	public void CheckAndIncrementMaximumValue (int newValue) {
		if (newValue > dailyTotal) {
			dailyTotal = newValue;
		}
		if (newValue > weeklyTotal) {
			weeklyTotal = newValue;
		}
		if (newValue > gameTotal) {
			gameTotal = newValue;
		}
	}

	public override string ToString () {
		return string.Format ("[GameStatValues: DailyTotal={0}, WeeklyTotal={1}, GameTotal={2}]", dailyTotal, weeklyTotal, gameTotal);
	}
}
