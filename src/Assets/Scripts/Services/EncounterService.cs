/*
 * Picks which scripted encounter, if any, happens on the current game day, checks the conditions
 * on dialogue choices, and applies the effects of a chosen dialogue answer to the game, shop and
 * customer queue. GenerateEncounter tries a priority encounter first, then the day schedule in
 * CheckEncounterProbability, then a weighted pick among every encounter whose condition map
 * passes. CheckEncounterProbability writes NextEncounterDay back into the shared game state, so
 * its result depends on earlier calls. ResolveDialogueEffect is the single entry for effects, and
 * its Resolve* helpers call back into it with simpler keys, so composite effects reuse the same
 * logging and outcome analytics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EncounterService{
	/// <summary>
	/// Days up to and including this value never pass the schedule check, though priority
	/// encounters and the editor flags still apply on those days.
	/// </summary>
	public const int DAYS_WITHOUT_ENCOUNTERS = 1;
	/// <summary>
	/// Lower and upper bounds of the normal-distribution draw, at 95% confidence, for the gap to
	/// the next scheduled encounter; the drawn value is rounded up before use.
	/// </summary>
	public const int MIN_DAYS_TO_NEW_ENCOUNTER = 5;
	public const int MAX_DAYS_TO_NEW_ENCOUNTER = 13;
	public const int RESET_NEXT_ENCOUNTER_DAY = -1;

	/// <summary>
	/// Only consulted when this encounter is the single valid candidate, in which case
	/// GenerateEncounter returns nothing instead.
	/// </summary>
	private const int DA_BOSS_REVENGE_ID = 17;
	/// <summary>
	/// Id given to every queue-modifier event created by MOD_QUEUE_2_WEEKS.
	/// </summary>
	private const int MOD_QUEUE_WEEK_EVENT_ID = -1;

	/// <summary>
	/// Returns true only on the stored NextEncounterDay and false before it; once that day has
	/// passed, it draws a new day and returns false, so the day a schedule is set never yields an
	/// encounter itself.
	/// </summary>
	public static Boolean CheckEncounterProbability(int currentDay) {
		// Editor test switch forcing an encounter every day without touching NextEncounterDay.
		if (Application.isEditor && NPCQueue.Instance != null && NPCQueue.Instance.EncountersEveryDay) {
			return true;
		}

		if (currentDay <= DAYS_WITHOUT_ENCOUNTERS) {
			return false;
		}

		if (GameManager.Instance.Game.NextEncounterDay == currentDay) {
			return true;
		} else if(GameManager.Instance.Game.NextEncounterDay > currentDay) {
			return false;
		}

		// Example: on day 4 with NextEncounterDay 0, a draw of 8.3 rounds up to 9,
		// NextEncounterDay becomes 13, and day 13 then returns true; on day 14 the stored day is
		// behind and a new one is drawn.
		var nextEncounterDayIncrement = Mathf.CeilToInt(RandomFromDistribution.RandomRangeNormalDistribution(MIN_DAYS_TO_NEW_ENCOUNTER, MAX_DAYS_TO_NEW_ENCOUNTER, RandomFromDistribution.ConfidenceLevel_e._95));
		GameManager.Instance.Game.NextEncounterDay = currentDay + nextEncounterDayIncrement;
		Debug.Log("Setting NextEncounterDay to " + GameManager.Instance.Game.NextEncounterDay);
		return false;
	}

	/// <summary>
	/// Returns the encounter for today or null, checking in order: editor test id, priority
	/// encounters, the day schedule, then a frequency-weighted pick among valid encounters.
	/// </summary>
	public static Encounter GenerateEncounter() {
		// DEBUG
		if (Application.isEditor && NPCQueue.Instance != null && NPCQueue.Instance.EncounterIdToTest != -1) {
			return DatabaseManager.Instance.GetDataService().FindEncounter(NPCQueue.Instance.EncounterIdToTest);
		}
		// END DEBUG

		var encounter = FindHasPriorityEncounter();
		if (encounter != null) {
			Debug.Log("Returning priority encounter id " + encounter.Id);
			return encounter;
		}

		if (!CheckEncounterProbability(GameManager.Instance.Game.Day)) {
			return null;
		}

		// Keeps every encounter not yet completed whose conditions hold against the current game
		// and shop state.
		var validEncounterList = new List<Encounter>();
		var allEncounters = DatabaseManager.Instance.GetDataService().FindAllEncounter();
		foreach (var currentEncounter in allEncounters) {
			if (IsValidEncounter(currentEncounter)) {
				validEncounterList.Add(currentEncounter);
			}
		}
		if (validEncounterList.Count == 0) {
			Debug.Log("No valid encounter with current conditions");
			AnalyticsService.NoAvailableEncounters (GameManager.Instance.Game.Day);
			return null;
		}
		// When exactly one encounter qualifies and it is DA_BOSS_REVENGE_ID, nothing is returned;
		// any other single encounter still goes through the weighted pick below.
		if (validEncounterList.Count == 1) {
			var encounterId = validEncounterList.ElementAt (0).Id;
			Debug.Log("Only one valid encounter with current conditions: " + encounterId);
			AnalyticsService.OnlyOneAvailableEncounter (GameManager.Instance.Game.Day, encounterId);
			if (encounterId == DA_BOSS_REVENGE_ID) {
				Debug.LogWarning("Only da boss revenge is a valid encounter, returning null");
				return null;
			}
		} else {
			AnalyticsService.AvailableEncounters (validEncounterList.Count);
		}

		// Weights are built in the same order as validEncounterList because the index returned by
		// the pick is applied back to that list.
		var frequencyList = new List<float>();
		foreach(var validEncounter in validEncounterList) {
			frequencyList.Add(validEncounter.Frequency);
		}

		var selectedEncounterIndex = RandomFromDistribution.RandomChoiceFollowingDistribution(frequencyList);
		return validEncounterList.ElementAt(selectedEncounterIndex);
	}

	/// <summary>
	/// Same filtering as GenerateEncounter, restricted to encounters flagged HasPriority, followed
	/// by the same frequency-weighted pick; returns null when none qualifies.
	/// </summary>
	private static Encounter FindHasPriorityEncounter() {
		var availableEncounterList = new List<Encounter>();
		var allEncounters = DatabaseManager.Instance.GetDataService().FindAllEncounter();
		foreach (var encounter in allEncounters) {
			if (encounter.HasPriority && IsValidEncounter(encounter)) {
				availableEncounterList.Add(encounter);
			}
		}

		if (availableEncounterList == null || availableEncounterList.Count == 0) {
			return null;
		}

		var frequencyList = new List<float>();
		foreach(var encounter in availableEncounterList) {
			frequencyList.Add(encounter.Frequency);
		}

		var selectedEncounterIndex = RandomFromDistribution.RandomChoiceFollowingDistribution(frequencyList);
		return availableEncounterList.ElementAt(selectedEncounterIndex);
	}

	/// <summary>
	/// An encounter already recorded as completed is rejected before any of its conditions are
	/// read.
	/// </summary>
	private static Boolean IsValidEncounter(Encounter encounter) {
		if (GameManager.Instance.Game.HasCompletedEncounter(encounter.Id)) {
			return false;
		}

		if (encounter.ConditionMap.Count == 0) {
			return true; // Encounter without condition always valid
		}
		return CheckEncounterConditions(encounter.ConditionMap);
	}

	/// <summary>
	/// All conditions must hold; the loop returns false at the first one that fails. Because the
	/// map is a dictionary, each condition key can appear at most once per encounter. Numeric
	/// values go through Int32.Parse, which throws on text that is not an integer.
	/// </summary>
	private static Boolean CheckEncounterConditions(Dictionary<EncounterConditionKey, string> conditionMap) {
		foreach (var conditionKey in conditionMap.Keys) {
			var conditionValue = conditionMap [conditionKey];

			switch (conditionKey) {
			case EncounterConditionKey.OUTCOME:
				if (!GameManager.Instance.Game.HasEncounterOutcome (EncounterOutcomeMethods.GetEncounterOutcome (conditionValue))) {
					return false;
				}
				break;
			case EncounterConditionKey.NOT_OUTCOME:
				if (GameManager.Instance.Game.HasEncounterOutcome (EncounterOutcomeMethods.GetEncounterOutcome (conditionValue))) {
					return false;
				}
				break;
			case EncounterConditionKey.ENCOUNTER:
				if (!GameManager.Instance.Game.HasCompletedEncounter (Int32.Parse(conditionValue))) {
					return false;
				}
				break;
            // Inclusive: with value 10, day 9 fails and day 10 passes.
            case EncounterConditionKey.DAY_PASSED:
                if (GameManager.Instance.Game.Day < Int32.Parse(conditionValue)) {
                    return false;
                }
                break;
			// Passes when current cash is at least the stated amount.
			case EncounterConditionKey.CASH:
				if (GameManager.Instance.Game.Cash < Int32.Parse (conditionValue)) {
					return false;
				}
				break;
			// Exact match against the name of the current reputation level, compared as
			// case-sensitive text.
			case EncounterConditionKey.REPUTATION:
				if (PCReputationMethods.GetReputationLevel(GameManager.Instance.Game.Reputation).ToString() != conditionValue) {
					return false;
				}
				break;
			// The MIN and MAX cases compare reputation levels by their enum order, both bounds
			// inclusive.
			case EncounterConditionKey.REPUTATION_MIN:
				if (PCReputationMethods.GetReputationLevel(GameManager.Instance.Game.Reputation) < PCReputationMethods.GetPCReputationFromText (conditionValue)) {
					return false;
				}
				break;
			case EncounterConditionKey.REPUTATION_MAX:
				if (PCReputationMethods.GetReputationLevel(GameManager.Instance.Game.Reputation) > PCReputationMethods.GetPCReputationFromText (conditionValue)) {
					return false;
				}
				break;
			// Passes when the inventory holds at least the stated number of items.
			case EncounterConditionKey.ITEM:
				if (ShopManager.Instance.GetNumberOfItemsInInventory () < Int32.Parse (conditionValue)) {
					return false;
				}
				break;
			case EncounterConditionKey.HAS_FAKES:
				if (!ShopManager.Instance.HasKnownFakesInInventory ()) {
					return false;
				}
				break;
			case EncounterConditionKey.HAS_NO_FAKES:
				if (ShopManager.Instance.HasKnownFakesInInventory ()) {
					return false;
				}
				break;
			// The value is a minimum total employee count, of any type.
			case EncounterConditionKey.HAS_EMP:
				if (ShopManager.Instance.TotalEmployeeCount () < Int32.Parse (conditionValue)) {
					return false;
				}
				break;
			case EncounterConditionKey.HAS_EPIC_ITEM:
				if (!ShopManager.Instance.HasItemInInventoryWithRarity (Rarity.EPIC)) {
					return false;
				}
				break;
			case EncounterConditionKey.HAS_NO_EPIC_ITEMS:
				if (ShopManager.Instance.HasItemInInventoryWithRarity (Rarity.EPIC)) {
					return false;
				}
				break;
			case EncounterConditionKey.HAS_LEGENDARY_ITEM:
				if (!ShopManager.Instance.HasItemInInventoryWithRarity (Rarity.LEGENDARY)) {
					return false;
				}
				break;
			case EncounterConditionKey.HAS_NO_LEGENDARY_ITEMS:
				if (ShopManager.Instance.HasItemInInventoryWithRarity (Rarity.LEGENDARY)) {
					return false;
				}
				break;
			case EncounterConditionKey.HAS_MYTHIC_ITEM:
				if (!ShopManager.Instance.HasItemInInventoryWithRarity (Rarity.MYTHIC)) {
					return false;
				}
				break;
			case EncounterConditionKey.HAS_NO_MYTHIC_ITEMS:
				if (ShopManager.Instance.HasItemInInventoryWithRarity (Rarity.MYTHIC)) {
					return false;
				}
				break;
			// Needs at least one employee of the brainwasher type.
			case EncounterConditionKey.HAS_A_BRAINWASHER:
				if (!ShopManager.Instance.HasEmployee (EmployeeType.BRAINWASHER)) {
					return false;
				}
				break;
			// The level is cast to int and both level bounds are inclusive.
			case EncounterConditionKey.MIN_LEVEL:
				if ((int) GameManager.Instance.Game.Level < Int32.Parse (conditionValue)) {
					return false;
				}
				break;
			case EncounterConditionKey.MAX_LEVEL:
				if ((int) GameManager.Instance.Game.Level > Int32.Parse (conditionValue)) {
					return false;
				}
				break;
			// Any key without a case here throws, so a new EncounterConditionKey needs its own
			// case before it appears in data.
			default:
				throw new UnityException ("IsValidEncounter: Unhandled EncounterConditionKey " + conditionKey.ToString());
			}
		}
		return true;
	}

	/// <summary>
	/// Evaluates one condition of a dialogue choice against the current game, shop and player
	/// state; numeric values are parsed with Int32.Parse on each call.
	/// </summary>
	public static Boolean IsDialogueChoiceConditionVerified(DialogueChoiceConditionKey conditionKey, string value) {
		switch (conditionKey) {
		case DialogueChoiceConditionKey.NONE:
			return true;
		case DialogueChoiceConditionKey.HAS_BRAINWASHER_POWER:
			return GameManager.Instance.Game.BrainwashAvailable > 0;
		// Inclusive: value 500 passes with exactly 500 cash.
		case DialogueChoiceConditionKey.HAS_CASH:
			return GameManager.Instance.Game.Cash >= Int32.Parse(value);
		case DialogueChoiceConditionKey.HAS_FAKES:
			return ShopManager.Instance.HasKnownFakesInInventory();
		case DialogueChoiceConditionKey.HAS_NO_FAKES:
			return ! ShopManager.Instance.HasKnownFakesInInventory();
		case DialogueChoiceConditionKey.MIN_LEVEL:
			return (int) GameManager.Instance.Game.Level >= Int32.Parse(value);
		case DialogueChoiceConditionKey.MAX_LEVEL:
			return (int) GameManager.Instance.Game.Level <= Int32.Parse(value);
		case DialogueChoiceConditionKey.HAS_EPIC_ITEMS:
			return ShopManager.Instance.HasItemInInventoryWithRarity(Rarity.EPIC);
		case DialogueChoiceConditionKey.HAS_NO_EPIC_ITEMS:
			return ! ShopManager.Instance.HasItemInInventoryWithRarity(Rarity.EPIC);
		case DialogueChoiceConditionKey.HAS_LEGENDARY_ITEMS:
			return ShopManager.Instance.HasItemInInventoryWithRarity(Rarity.LEGENDARY);
		case DialogueChoiceConditionKey.HAS_NO_LEGENDARY_ITEMS:
			return ! ShopManager.Instance.HasItemInInventoryWithRarity(Rarity.LEGENDARY);
		case DialogueChoiceConditionKey.HAS_MYTHIC_ITEMS:
			return ShopManager.Instance.HasItemInInventoryWithRarity(Rarity.MYTHIC);
		case DialogueChoiceConditionKey.HAS_NO_MYTHIC_ITEMS:
			return ! ShopManager.Instance.HasItemInInventoryWithRarity(Rarity.MYTHIC);
		// The four skill cases compare the player's current skill value against an inclusive
		// minimum.
		case DialogueChoiceConditionKey.HAS_CHARISMA:
			return PCManager.Instance.GetCurrentSkill(PCSkill.CHARISMA) >= Int32.Parse(value);
		case DialogueChoiceConditionKey.HAS_COMPETENCE:
			return PCManager.Instance.GetCurrentSkill(PCSkill.COMPETENCE) >= Int32.Parse(value);
		case DialogueChoiceConditionKey.HAS_INSIGHT:
			return PCManager.Instance.GetCurrentSkill(PCSkill.INSIGHT) >= Int32.Parse(value);
		case DialogueChoiceConditionKey.HAS_LUCK:
			return PCManager.Instance.GetCurrentSkill(PCSkill.LUCK) >= Int32.Parse(value);
		case DialogueChoiceConditionKey.OUTCOME:
			return GameManager.Instance.Game.HasEncounterOutcome(EncounterOutcomeMethods.GetEncounterOutcome(value));
		case DialogueChoiceConditionKey.NOT_OUTCOME:
			return ! GameManager.Instance.Game.HasEncounterOutcome(EncounterOutcomeMethods.GetEncounterOutcome(value));
		case DialogueChoiceConditionKey.REPUTATION_MIN:
			return PCReputationMethods.GetReputationLevel(GameManager.Instance.Game.Reputation) >= PCReputationMethods.GetPCReputationFromText(value);
		case DialogueChoiceConditionKey.REPUTATION_MAX:
			return PCReputationMethods.GetReputationLevel(GameManager.Instance.Game.Reputation) <= PCReputationMethods.GetPCReputationFromText(value);
		// Both premium keys return fixed answers without reading any state.
		case DialogueChoiceConditionKey.IS_PREMIUM:
			return false;
		case DialogueChoiceConditionKey.IS_NOT_PREMIUM:
			return true;
		// HAS_ITEM and HAS_NOT_ITEM are exact complements for the same value: at least N items, or
		// fewer than N.
		case DialogueChoiceConditionKey.HAS_ITEM:
			return ShopManager.Instance.GetNumberOfItemsInInventory() >= Int32.Parse(value);
		case DialogueChoiceConditionKey.HAS_NOT_ITEM:
			return ShopManager.Instance.GetNumberOfItemsInInventory() < Int32.Parse(value);
		// An unknown key throws instead of returning false, so a new key must be handled before
		// data uses it.
		default:
			throw new UnityException ("DialogueChoiceConditionKey " + conditionKey.ToString() + " not handled in DialogueChoiceConditionVerified");
		}
	}

	/// <summary>
	/// Applies one effect of a chosen dialogue answer; composite keys call this method again with
	/// simpler keys, and an unknown key throws.
	/// </summary>
	public static void ResolveDialogueEffect(DialogueChoiceEffectKey effectKey, string effectValue) {
		Debug.Log("ResolveDialogueEffect - " + effectKey.ToString() + " - " + effectValue);
		switch (effectKey) {
		case DialogueChoiceEffectKey.NONE:
			break;
		// The value is a base amount that ChangeCashByLevel scales to the current level before
		// paying or earning.
		case DialogueChoiceEffectKey.LOSE_LEVEL_CASH:
			ChangeCashByLevel(Int32.Parse(effectValue), false);
			break;
		case DialogueChoiceEffectKey.GAIN_LEVEL_CASH:
			ChangeCashByLevel(Int32.Parse(effectValue), true);
			break;
		// Unlike the LEVEL_CASH keys, this amount is earned as given, without level scaling.
		case DialogueChoiceEffectKey.GAIN_CASH:
			GameManager.Instance.Game.Earn (Int32.Parse(effectValue));
			break;
		// Analytics is reported before the outcome is added, with the day, cash and item count at
		// that moment.
		case DialogueChoiceEffectKey.OUTCOME:
			AnalyticsService.Outcome (effectValue, GameManager.Instance.Game.Day, GameManager.Instance.Game.Cash, ShopManager.Instance.GetNumberOfItemsInInventory ());
			GameManager.Instance.Game.AddEncounterOuctome(EncounterOutcomeMethods.GetEncounterOutcome(effectValue));
			break;
		// Each resolution appends a new event, so choosing this effect again adds another event to
		// the list.
		case DialogueChoiceEffectKey.MOD_QUEUE_2_WEEKS:
			var modEvent = new DirectEvent ();
			modEvent.Id = MOD_QUEUE_WEEK_EVENT_ID;
			modEvent.Effect = EventEffect.QUEUE_MOD;
			modEvent.ValueMax = Int32.Parse(effectValue);
			// Lifetime counted in days, fourteen for the two weeks in the key name.
			modEvent.Life = 14; // In days
			GameManager.Instance.Game.DirectEventList.Add(modEvent);
			break;
		case DialogueChoiceEffectKey.LOSE_ITEM:
			ShopManager.Instance.RemoveRandomItem(Int32.Parse(effectValue));
			break;
		case DialogueChoiceEffectKey.LOSE_MOST_VALUABLE_ITEM:
			ShopManager.Instance.RemoveMostValuableItem();
			break;
		case DialogueChoiceEffectKey.CONSUME_BRAINWASH:
			GameManager.Instance.ConsumeBrainwash();
			break;
		// The value is a single encounter id; ResetPolicePatrol feeds this key one id at a time.
		case DialogueChoiceEffectKey.RESET_ENCOUNTER:
			GameManager.Instance.ResetEncounter (Int32.Parse (effectValue));
			break;
		case DialogueChoiceEffectKey.LOSE_ALL_ITEMS:
			ShopManager.Instance.RemoveAllItems();
			break;
		case DialogueChoiceEffectKey.LOSE_FAKES_FOR_CASH:
			ShopManager.Instance.SellAllFakesToPolice ();
			break;
		case DialogueChoiceEffectKey.CHANGE_REPUTATION:
			GameManager.Instance.ChangeReputation(Int32.Parse(effectValue));
			break;
		case DialogueChoiceEffectKey.RESOLVE_MAFIA1_KO:
			ResolveMafia1KO ();
			break;
		case DialogueChoiceEffectKey.RESOLVE_MAFIA_BOSS_DENIAL:
			ResolveMafiaBossDenial (effectValue);
			break;
		case DialogueChoiceEffectKey.RESOLVE_BOSS_IN_JAIL:
			ResolveBossInJail (effectValue);
			break;
		case DialogueChoiceEffectKey.REMOVE_OUTCOME:
			GameManager.Instance.Game.RemoveEncounterOuctome(EncounterOutcomeMethods.GetEncounterOutcome(effectValue));
			break;
		case DialogueChoiceEffectKey.CREATE_MAFIA_FAKE:
			CreateFakeForMafia ();
			break;
		case DialogueChoiceEffectKey.PAY_MAFIA_FOR_FAKE:
			// Uses the first customer in the visible queue, so the queue must not be empty; the
			// item and estimated price come from that customer's info, which CREATE_MAFIA_FAKE
			// fills in.
			var npcInfo = NPCQueue.Instance.VisibleCustomerQueue.ElementAt (0).Info;
			ShopManager.Instance.BuyFakeFromMafia (npcInfo.Npc.Item, npcInfo.PcItemEstimatedPrice);
			break;
		case DialogueChoiceEffectKey.THROW_FAKES_AWAY:
			ShopManager.Instance.RemoveAllFakes ();
			break;
		case DialogueChoiceEffectKey.RESOLVE_MAFIA_NO_MORE_PROTECTION:
			ResolveMafiaNoMoreProtection ();
			break;
		// WIN_ITEM gives items with a selling price of 0; the priced keys split a level-scaled
		// total across the items. Example: value 2 and a scaled 1000 of 1500 give each item 750,
		// and integer division drops remainders. The value is the divisor, so it must be positive
		// for the priced keys.
		case DialogueChoiceEffectKey.WIN_ITEM:
		case DialogueChoiceEffectKey.WIN_ITEM_FOR_1K_LC:
		case DialogueChoiceEffectKey.WIN_ITEM_FOR_3K_LC:
			var sellingPrice = 0;
			switch (effectKey) {
				case DialogueChoiceEffectKey.WIN_ITEM_FOR_1K_LC:
					sellingPrice = Utils.GetCashByLevel(1000, GameManager.Instance.Game.Level) / Int32.Parse (effectValue);
					break;
				case DialogueChoiceEffectKey.WIN_ITEM_FOR_3K_LC:
					sellingPrice = Utils.GetCashByLevel(3000, GameManager.Instance.Game.Level) / Int32.Parse (effectValue);
					break;
			}
			// Every generated item is capped at RARE rarity and stored with the player's estimated
			// price.
			for (int i = 0; i < Int32.Parse (effectValue); i++) {
				var newItem = ItemGeneratorService.generateNewItemOfMaxRarity (GameManager.Instance.Game.Level, Rarity.RARE);
				ShopManager.Instance.AddItem (newItem, sellingPrice, PCManager.Instance.EstimatePriceForItem (newItem), false);
			}
			break;
		// Items range from RARE to EPIC and carry a selling price of 0.
		case DialogueChoiceEffectKey.WIN_RARE_ITEM:
			for (int i = 0; i < Int32.Parse (effectValue); i++) {
				var newItem = ItemGeneratorService.generateNewItemOfMinAndMaxRarity(GameManager.Instance.Game.Level, Rarity.RARE, Rarity.EPIC);
				ShopManager.Instance.AddItem (newItem, 0, PCManager.Instance.EstimatePriceForItem (newItem), false);
			}
			break;
		case DialogueChoiceEffectKey.LOSE_ALL_EMP:
			ShopManager.Instance.LoseAllEmployees ();
			break;
		case DialogueChoiceEffectKey.RESOLVE_MAFIA_BOSS3_PAID:
			ResolveMafiaBoss3Paid ();
			break;
		case DialogueChoiceEffectKey.RESOLVE_TURRETS_INSTALLED:
			ResolveTurretsInstalled ();
			break;
		case DialogueChoiceEffectKey.LOSE_BRAINWASHERS:
			ShopManager.Instance.LoseAllEmployeesOfType (EmployeeType.BRAINWASHER);
			break;
		// The value is a '|'-separated list of encounter ids.
		case DialogueChoiceEffectKey.RESET_POLICE_PATROL:
			ResetPolicePatrol (effectValue);
			break;
		case DialogueChoiceEffectKey.RESOLVE_POLICE_PATROL_OK:
			ResolvePolicePatrolOk();
			break;
		case DialogueChoiceEffectKey.RESOLVE_POLICE_PATROL_REMOVED:
			ResolvePolicePatrolRemoved();
			break;
		default:
			throw new UnityException ("DialogueChoiceEffectKey " + effectKey.ToString() + " not handled in ResolveDialogueEffect");
		}
	}

	/// <summary>
	/// Scales the base value to the current level through Utils.GetCashByLevel, then earns or pays
	/// that amount.
	/// </summary>
	private static void ChangeCashByLevel(int value, bool gain) {
		var levelCash = Utils.GetCashByLevel (value, GameManager.Instance.Game.Level);
		if (gain) {
			GameManager.Instance.Game.Earn (levelCash);
		} else {
			GameManager.Instance.Game.Pay (levelCash);
		}
	}

	/// <summary>
	/// Clears MAFIA1_OK, then grants the first of MAFIA_BOSS1, MAFIA_BOSS2 and MAFIA_BOSS3 not yet
	/// held, so each call advances one step. Example: holding only MAFIA_BOSS1, the call adds
	/// MAFIA_BOSS2.
	/// </summary>
	private static void ResolveMafia1KO() {
		ResolveDialogueEffect (DialogueChoiceEffectKey.REMOVE_OUTCOME, EncounterOutcome.MAFIA1_OK.ToString ());
		if (!GameManager.Instance.Game.HasEncounterOutcome (EncounterOutcome.MAFIA_BOSS1)) {
			ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.MAFIA_BOSS1.ToString ());
			return;
		}
		if (!GameManager.Instance.Game.HasEncounterOutcome (EncounterOutcome.MAFIA_BOSS2)) {
			ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.MAFIA_BOSS2.ToString ());
			return;
		}
		if (!GameManager.Instance.Game.HasEncounterOutcome (EncounterOutcome.MAFIA_BOSS3)) {
			ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.MAFIA_BOSS3.ToString ());
			return;
		}
		// If we are here, it means that both boss1, boss2 and boss3 have been resolved. Nothing to do...
	}

	/// <summary>
	/// The value is passed through as the reputation change, followed by two outcomes.
	/// </summary>
	private static void ResolveMafiaBossDenial(string value) {
		ResolveDialogueEffect (DialogueChoiceEffectKey.CHANGE_REPUTATION, value);
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.MAFIA1_OK.ToString ());
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.FIGHT_DA_BOSS.ToString ());
	}

	/// <summary>
	/// Records both jail outcomes, with the general BOSS_IN_JAIL outcome first.
	/// </summary>
	private static void ResolveBossInJail(string value) {
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.BOSS_IN_JAIL.ToString ());
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.BOSS_IN_JAIL_DESCRIPTION.ToString ());
	}

	/// <summary>
	/// Records MAFIA1_OK together with BOSS3_PAID.
	/// </summary>
	private static void ResolveMafiaBoss3Paid() {
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.MAFIA1_OK.ToString ());
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.BOSS3_PAID.ToString ());
	}

	/// <summary>
	/// Replaces the first visible customer's item with a generated VERY_GOOD item ranging from
	/// UNCOMMON to EPIC and marks it as recognized as fake. The same estimate goes to the customer
	/// info and TradeManager so the trade and the later PAY_MAFIA_FOR_FAKE payment use it. It then
	/// shows the scan on the NPCBaloon found in the scene, so one must exist.
	/// </summary>
	private static void CreateFakeForMafia() {
		var item = ItemGeneratorService.generateNewItemOfMinAndMaxRarity (GameManager.Instance.Game.Level, Rarity.UNCOMMON, Rarity.EPIC, Quality.VERY_GOOD, false);
		var estimatedPrice = PCManager.Instance.EstimatePriceForItem(item);
		var npc = NPCQueue.Instance.VisibleCustomerQueue.ElementAt (0);
		npc.Info.Npc.Item = item;
		npc.Info.PcItemFakeRecognized = true;
		npc.Info.PcItemEstimatedPrice = estimatedPrice;
		TradeManager.Instance.EstimatedPrice = estimatedPrice;
		UnityEngine.Object.FindObjectOfType<NPCBaloon>().ShowScanItem(npc);
	}

	/// <summary>
	/// Swaps MAFIA1_OK for NO_MORE_MAFIA_PROTECTION.
	/// </summary>
	private static void ResolveMafiaNoMoreProtection() {
		ResolveDialogueEffect (DialogueChoiceEffectKey.REMOVE_OUTCOME, EncounterOutcome.MAFIA1_OK.ToString ());
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.NO_MORE_MAFIA_PROTECTION.ToString ());
	}

	/// <summary>
	/// Adds BOSS_IN_JAIL along with RANDAL_TURRETS_INSTALLED.
	/// </summary>
	private static void ResolveTurretsInstalled() {
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.BOSS_IN_JAIL.ToString ());
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.RANDAL_TURRETS_INSTALLED.ToString ());
	}

	/// <summary>
	/// Example: "3|7" resets encounters 3 and 7. Each piece is parsed as an integer, so an empty
	/// piece such as a trailing '|' throws. Afterwards both police patrol outcomes are removed.
	/// </summary>
	private static void ResetPolicePatrol(string encounterIdList) {
		var ids = encounterIdList.Split ('|').ToList ();
		foreach (var encounterId in ids) {
			ResolveDialogueEffect (DialogueChoiceEffectKey.RESET_ENCOUNTER, encounterId);
		}
		ResolveDialogueEffect (DialogueChoiceEffectKey.REMOVE_OUTCOME, EncounterOutcome.NO_MORE_POLICE_PATROL.ToString ());
		ResolveDialogueEffect (DialogueChoiceEffectKey.REMOVE_OUTCOME, EncounterOutcome.POLICE_PATROL_NOT_REMOVED.ToString ());
	}

	/// <summary>
	/// Adds BOSS_IN_JAIL along with POLICE_PATROL_OK.
	/// </summary>
	private static void ResolvePolicePatrolOk() {
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.BOSS_IN_JAIL.ToString ());
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.POLICE_PATROL_OK.ToString ());
	}

	/// <summary>
	/// Unlike ResolvePolicePatrolOk, this removes BOSS_IN_JAIL before adding POLICE_PATROL_REMOVED.
	/// </summary>
	private static void ResolvePolicePatrolRemoved() {
		ResolveDialogueEffect (DialogueChoiceEffectKey.REMOVE_OUTCOME, EncounterOutcome.BOSS_IN_JAIL.ToString ());
		ResolveDialogueEffect (DialogueChoiceEffectKey.OUTCOME, EncounterOutcome.POLICE_PATROL_REMOVED.ToString ());
	}
}
