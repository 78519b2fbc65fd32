/*
 * Runs two Monte Carlo checks of the encounter system when the go flag is set. First it walks day
 * by day through daysToTest, using CheckEncounterProbability to schedule encounter days, and logs
 * how often they fell. Then it builds a condition map once from the public fields describing the
 * run state. It draws numberOfIterations weighted picks from the encounters that IsValidEncounter
 * accepts against that map and logs how often each id was chosen. nextEncounterDay,
 * validConditionMap and completedEncounterIdList are fields shared by these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tallies are written to the Unity log, not returned, so the inspector fields are the only input.
/// </summary>
public class MassiveEncounterTest : MonoBehaviour
{
    /// <summary>
    /// Number of simulated days for the scheduling check in Start.
    /// </summary>
    public int daysToTest = 1000;
    /// <summary>
    /// Number of weighted picks in GenerateEncounter; the loop stops earlier if no encounter is
    /// valid.
    /// </summary>
    public int numberOfIterations=1000;
    // dati da impostare per simulare lo stato della run prima dell'encounter
    public int level = 1;
    /// <summary>
    /// Stored as a string in validConditionMap and parsed back for the CASH comparison.
    /// </summary>
    public int cash = 10000;
    public int itemsOwned = 5;
	/// <summary>
	/// Stored through ToString, so the REPUTATION condition matches against the enum name text.
	/// </summary>
	public PCReputation reputation = PCReputation.HONEST;
	/// <summary>
	/// Start returns at once unless this is set.
	/// </summary>
	public bool go = false;
	/// <summary>
	/// -1 keeps HAS_FAKES out of the condition map; any value of 0 or more adds the key.
	/// </summary>
	public int fakesOwned = -1;
	/// <summary>
	/// -1 keeps HAS_EMP out of the condition map; otherwise the count is compared against the
	/// requested minimum.
	/// </summary>
	public int empOwned = -1;
	public bool epicItemOwned = false;
	public bool legendaryItemOwned = false;
	public bool mythicItemOwned = false;
	public bool hasABrainwasher = false;


	// lista di encounter effettuati nella run (stati = "Success", "Failed", "Exploration"?)
	[SerializeField]
	private List<EncounterOutcome> validEncounterOutcomeList = new List<EncounterOutcome>();
	/// <summary>
	/// Filled once by SetValidEncounterConditionAndOutcomeMap and read by IsValidEncounter and
	/// LogResults.
	/// </summary>
	[SerializeField]
	private Dictionary<EncounterConditionKey, string> validConditionMap = new Dictionary<EncounterConditionKey, string>();
	/// <summary>
	/// Read by HasCompletedEncounter, by the ENCOUNTER condition and by LogResults.
	/// </summary>
	[SerializeField]
	private List<int> completedEncounterIdList = new List<int>();

	/// <summary>
	/// Starts at -1, below any day, so the first eligible day always draws a new schedule.
	/// </summary>
	private int nextEncounterDay = -1;

	void Start()
	{
		if (!go)
			return;

		// TickCount is in milliseconds, so the final log gives the elapsed time for both checks.
		int startTime = System.Environment.TickCount;

		// simulo la quantità di encounter generati nel numero di giorni passati
		var encountersGenerated = 0;
		string encouterGeneratedDay = "Encounter on: ";

		// Days run from 1 to daysToTest inclusive, each checked once, in order, because
		// CheckEncounterProbability carries state between calls.
		for (var day = 1; day <= daysToTest; day++){

		if (CheckEncounterProbability(day))
			{
				encountersGenerated++;
				encouterGeneratedDay += day + ",";
			}
		}

		// Percentages and the average use only the eligible days after DAYS_WITHOUT_ENCOUNTERS;
		// for example, 990 eligible days with 90 encounters give an average of 11 days per
		// encounter.
		string finalMessage = "Generated " + daysToTest + " days with " + encountersGenerated + " ("+ TestUtils.GetPercentage(encountersGenerated, daysToTest - EncounterService.DAYS_WITHOUT_ENCOUNTERS) + ") encounters and " +
		"average " + ((float)(daysToTest - EncounterService.DAYS_WITHOUT_ENCOUNTERS) / encountersGenerated) + " days per encounter. **IGNORING first " + EncounterService.DAYS_WITHOUT_ENCOUNTERS + " day(s) for data!**\n" + encouterGeneratedDay+"\n\n";

		Debug.Log(finalMessage);		

		// Runs only after the day loop, and only once, because the condition map is built with
		// Add.
		GenerateEncounter();        

		Debug.Log("Total time in ms: " + (System.Environment.TickCount - startTime));
	}

	/// <summary>
	/// Returns true only on the scheduled day and does not reschedule then. The next call finds
	/// nextEncounterDay in the past and draws a new gap, so the day after an encounter always
	/// returns false. For example, if day 4 draws a gap of 3, days 5 and 6 return false, day 7
	/// returns true, and day 8 schedules again.
	/// </summary>
	private bool CheckEncounterProbability(int currentDay)
	{
		// Skip first day
		if (currentDay <= EncounterService.DAYS_WITHOUT_ENCOUNTERS)
			return false;

		// Check proper day
		if (nextEncounterDay == currentDay) {
			// Hit on the scheduled day.
			return true;
		} else if (nextEncounterDay > currentDay) {
			// Still waiting for the scheduled day.
			return false;
		}
		
		// Calculate next random encounter day
		var daysDelta = Mathf.CeilToInt(RandomFromDistribution.RandomRangeNormalDistribution(
			EncounterService.MIN_DAYS_TO_NEW_ENCOUNTER, EncounterService.MAX_DAYS_TO_NEW_ENCOUNTER, RandomFromDistribution.ConfidenceLevel_e._95));
		// The drawn value is rounded up by CeilToInt, so a draw of 3.2 schedules the encounter 4
		// days ahead.
		nextEncounterDay = currentDay + daysDelta;
		// A scheduling day never produces an encounter itself.
		return false;
	}

	/// <summary>
	/// Turns the public fields into the key/value form used by encounter conditions. CASH, ITEM and
	/// REPUTATION are always present, so IsValidEncounter can index REPUTATION directly.
	/// Dictionary.Add throws if a key already exists, so a second call on the same instance fails.
	/// </summary>
	private void SetValidEncounterConditionAndOutcomeMap(){

		validConditionMap.Add(EncounterConditionKey.CASH, cash.ToString());
		validConditionMap.Add(EncounterConditionKey.ITEM, itemsOwned.ToString());
		validConditionMap.Add(EncounterConditionKey.REPUTATION, reputation.ToString());

		// Keys are added only for counts of 0 or more.
		if(fakesOwned > -1)
			validConditionMap.Add(EncounterConditionKey.HAS_FAKES, fakesOwned.ToString());


		if(empOwned > -1)
			validConditionMap.Add(EncounterConditionKey.HAS_EMP, empOwned.ToString());

		// Exactly one key of each HAS_X / HAS_NO_X pair is set, so conditions asking for both can
		// never pass together.
		if(epicItemOwned)
			validConditionMap.Add(EncounterConditionKey.HAS_EPIC_ITEM, "TRUE");
			else validConditionMap.Add(EncounterConditionKey.HAS_NO_EPIC_ITEMS, "TRUE");
		if(legendaryItemOwned)
			validConditionMap.Add(EncounterConditionKey.HAS_LEGENDARY_ITEM, "TRUE");
			else validConditionMap.Add(EncounterConditionKey.HAS_NO_LEGENDARY_ITEMS, "TRUE");
		if(mythicItemOwned)
			validConditionMap.Add(EncounterConditionKey.HAS_MYTHIC_ITEM, "TRUE");
			else validConditionMap.Add(EncounterConditionKey.HAS_NO_MYTHIC_ITEMS, "TRUE");

		// With no brainwasher no key is added; no negative key exists for it.
		if(hasABrainwasher)
			validConditionMap.Add(EncounterConditionKey.HAS_A_BRAINWASHER, "TRUE");    
	}

	/// <summary>
	/// Leaves completedEncounterIdList as it is, so the list set in the inspector is used.
	/// </summary>
	private void SetCompletedEncounterList()
	{
	}	

	/// <summary>
	/// Loads all encounters once, then on each iteration filters them against the fixed conditions
	/// and draws one by frequency. It counts picks per id. A valid list that is empty stops the
	/// loop, so fewer than numberOfIterations picks may be logged.
	/// </summary>
	private void GenerateEncounter(){

		// Estraggo dal DB la lista degli encounter validi in base alla lista derivate del run corrente
		SetValidEncounterConditionAndOutcomeMap();
		// Must run before the loop, because HasCompletedEncounter and the ENCOUNTER condition read
		// the list.
		SetCompletedEncounterList();

		//start generating encounters - loop for n, count each id

		var counter = 0;
		// Maps encounter id to the number of times it was picked.
		var encountersGenerated = new Dictionary<int, int>();
		var allEncounters = DatabaseManager.Instance.GetDataService().FindAllEncounter();

		while(counter < numberOfIterations){

			//select valid encounters for this set of conditions

			var validEncounterList = new List<Encounter>();

			// Priority encounters are kept apart because, when any are valid, they replace the
			// normal list.
			var validPriorityEncounterList = new List<Encounter>();

			// The filter is rebuilt on every iteration from the same unchanged state, so each
			// iteration sees the same candidate lists.
			foreach (var encounter in allEncounters)
			{

				// Se l'encounter è già stato effettuato → skip
				if (HasCompletedEncounter(encounter.Id))
					continue;

				// Se la lista entrate è vuota l'encounter è valido
				bool valid = false;
				// An encounter with no conditions is valid for any run state.
				if (encounter.ConditionMap.Count == 0)
				{
					valid = true;
				}
				else
				{
					valid = IsValidEncounter(encounter.ConditionMap);
				}

				if (!valid)
					continue;

				if(encounter.HasPriority)
					validPriorityEncounterList.Add(encounter);
				else validEncounterList.Add(encounter);


			}

			// Normal encounters are dropped whenever at least one priority encounter is valid.
			if(validPriorityEncounterList.Count > 0) validEncounterList = validPriorityEncounterList;

            // Nessun encounter valido → exploration
			if (validEncounterList.Count == 0)
			{
				// Hit on the first iteration if at all, since the conditions do not change between
				// iterations.
				Debug.Log("No valid encounter with current conditions");
				break;
			}

			// instead of probability 100%, respect frequencies
			var frequencies = new List<float>();
			// frequencies is filled in the same order as validEncounterList, so the index returned
			// below refers to the matching encounter.
			foreach (var encounter in validEncounterList)
			{

				frequencies.Add(encounter.Frequency);
			}


			// The returned index goes straight into ElementAt, so it must lie between 0 and
			// Count-1.
			var random = RandomFromDistribution.RandomChoiceFollowingDistribution(frequencies);
			
			var encounterPicked = validEncounterList.ElementAt(random).Id;

			
			// register!
			if (encountersGenerated.ContainsKey(encounterPicked))
			{
				// Counts for each id add up to the number of completed iterations.
				encountersGenerated[encounterPicked] = encountersGenerated[encounterPicked] + 1;
			}
			else{
				
				// first time - add it
				encountersGenerated[encounterPicked] = 1;

			}

			counter++;

		}//end while

		//log result
		LogResults(encountersGenerated, allEncounters);


	}


	/// <summary>
	/// Every key of the encounter's conditions must pass, and the first failing key returns false.
	/// A key with no case throws a UnityException instead of being ignored. Int32.Parse throws on a
	/// requested value that is not numeric, for the keys that parse it.
	/// </summary>
	private bool IsValidEncounter(Dictionary<EncounterConditionKey, string> conditionMap)
	{
		foreach (var conditionKey in conditionMap.Keys)
		{
			var requestedValue = conditionMap[conditionKey];

			switch (conditionKey)
			{

                // Requires the requested outcome to be in validEncounterOutcomeList.
                case EncounterConditionKey.OUTCOME:
					
                    if (!this.validEncounterOutcomeList.Contains(EncounterOutcomeMethods.GetEncounterOutcome(requestedValue)))
						return false;
                    break;

				// The inverse of OUTCOME: fails if the outcome is present.
				case EncounterConditionKey.NOT_OUTCOME:
					
                    if (this.validEncounterOutcomeList.Contains(EncounterOutcomeMethods.GetEncounterOutcome(requestedValue)))
						return false;
                    break;
                
                // Requires the given encounter id to be in completedEncounterIdList.
                case EncounterConditionKey.ENCOUNTER:
					
                    if (!this.completedEncounterIdList.Contains(Int32.Parse(requestedValue)))
						return false;
                    break;

                // Accepted without any check.
                case EncounterConditionKey.DAY_PASSED:
                    
					break;
                
                // Passes when the stored cash is at least the requested amount; for example, cash
                // 10000 fails a request of 12000 and passes one of 10000.
                case EncounterConditionKey.CASH:
					if (!this.validConditionMap.ContainsKey(EncounterConditionKey.CASH))
						return false;
					if (Int32.Parse(this.validConditionMap[EncounterConditionKey.CASH]) < Int32.Parse(requestedValue))
						return false;
					break;

				// Exact text match with the stored reputation name.
				case EncounterConditionKey.REPUTATION:
					if (!this.validConditionMap.ContainsKey(EncounterConditionKey.REPUTATION))
						return false;
					if ((this.validConditionMap[EncounterConditionKey.REPUTATION] != requestedValue))
						return false;
					break;

                // Compares reputations through GetPCReputationFromText ordering. It reads the
                // REPUTATION key without ContainsKey, which works because that key is always
                // added.
                case EncounterConditionKey.REPUTATION_MIN:
					if (PCReputationMethods.GetPCReputationFromText(this.validConditionMap[EncounterConditionKey.REPUTATION]) < PCReputationMethods.GetPCReputationFromText(requestedValue))
						return false;
					break;

                // Mirror of REPUTATION_MIN: fails when the stored reputation is above the
                // requested one.
                case EncounterConditionKey.REPUTATION_MAX:
					
					if (PCReputationMethods.GetPCReputationFromText(this.validConditionMap[EncounterConditionKey.REPUTATION]) > PCReputationMethods.GetPCReputationFromText(requestedValue))
						return false;
					break;

				// Passes when itemsOwned is at least the requested number.
				case EncounterConditionKey.ITEM:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.ITEM))
						return false;
					if (Int32.Parse(this.validConditionMap[EncounterConditionKey.ITEM]) < Int32.Parse(requestedValue))
						return false;
					break;

				// Only the presence of the key is checked, not the stored count.
				case EncounterConditionKey.HAS_FAKES:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_FAKES))
						return false;
					break;
				
				// Fails whenever fakesOwned was 0 or more when the map was built.
				case EncounterConditionKey.HAS_NO_FAKES:
					
                    if (this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_FAKES))
						return false;
					break;

				// Needs the key and a stored count of at least the requested one; a failure is
				// also logged.
				case EncounterConditionKey.HAS_EMP:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_EMP))
						return false;
					if (Int32.Parse(this.validConditionMap[EncounterConditionKey.HAS_EMP]) < Int32.Parse(requestedValue))
					{
						Debug.Log("CONDIZIONE HAS_EMP NON SODDISFATTA - " + this.validConditionMap[EncounterConditionKey.HAS_EMP] + " < " + requestedValue);
						return false;
					}
					break;
				
				// Passes only when epicItemOwned was set.
				case EncounterConditionKey.HAS_EPIC_ITEM:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_EPIC_ITEM))
						return false;
					break;

				// Passes only when epicItemOwned was false.
				case EncounterConditionKey.HAS_NO_EPIC_ITEMS:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_NO_EPIC_ITEMS))
						return false;
					break;

				case EncounterConditionKey.HAS_LEGENDARY_ITEM:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_LEGENDARY_ITEM))
						return false;
					break;

				case EncounterConditionKey.HAS_NO_LEGENDARY_ITEMS:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_NO_LEGENDARY_ITEMS))
						return false;
					break;

				case EncounterConditionKey.HAS_MYTHIC_ITEM:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_MYTHIC_ITEM))
						return false;
					break;
				
				case EncounterConditionKey.HAS_NO_MYTHIC_ITEMS:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_NO_MYTHIC_ITEMS))
						return false;
					break;

				case EncounterConditionKey.HAS_A_BRAINWASHER:
					
                    if (!this.validConditionMap.ContainsKey(EncounterConditionKey.HAS_A_BRAINWASHER))
						return false;
					break;

                // Reads the level field directly rather than the condition map.
                case EncounterConditionKey.MIN_LEVEL:
					
                    var minLevelValue = int.Parse(requestedValue);
					if (level < minLevelValue)
						return false;
					break;

				// Fails when level is above the requested maximum; both level bounds are
				// inclusive.
				case EncounterConditionKey.MAX_LEVEL:
					
                    var maxLevelValue = int.Parse(requestedValue);
					if (level > maxLevelValue)
						return false;
					break;

				// Every key used in the data must have a case here.
				default:
                    throw new UnityException("IsValidEncounter: Unhandled EncounterConditionKey " + conditionKey.ToString());
            }

        }

        // Reached only when no key failed, including when the map is empty.
        return true;
    }

    /// <summary>
    /// Returns false for a null or empty list, otherwise whether the id is listed.
    /// </summary>
    public bool HasCompletedEncounter(int encounterId){
        if (this.completedEncounterIdList == null || this.completedEncounterIdList.Count == 0) {
			return false;
		}
		return this.completedEncounterIdList.Contains(encounterId);
    }

	/// <summary>
	/// Sorts ids by pick count, most first, and prints each with its description and its share of
	/// all picks. The run's condition map and completed id list go first, so a log can be matched
	/// to its inputs.
	/// </summary>
	private void LogResults(Dictionary<int, int> encounterOccurrencies, List<Encounter> allEncounterList){
		
		//sort
		var myList = encounterOccurrencies.OrderByDescending(entry => entry.Value);

		//print sort result
		int generated = encounterOccurrencies.Values.Sum();
		// generated is the sum of all counts, so the percentages below add up to about 100.
		string debugString = "Generated " + generated + " encounters!\n\n";
        debugString += "--- CONDITIONS SET ---\n";
        debugString += "ValidConditionMap: ";        
		foreach (var condition in validConditionMap.Keys)
		{		
			debugString += condition+"="+ validConditionMap[condition] + ",";		
		}
        debugString += "\n";
        debugString += "CompletedEncounterIdList: ";
        foreach (var id in completedEncounterIdList)
		{		
			debugString += id + ",";		
		}
        debugString += "\n";
        debugString += "--- RESULTS ---\n";
		// OrderByDescending is evaluated lazily here, when the loop enumerates it.
		foreach (KeyValuePair<int, int> entry in myList)
		{
			var id = entry.Key;
            var occurrencies = entry.Value;
            // Looks up the description by id in the full list loaded in GenerateEncounter.
            var enc = allEncounterList.Find(x => x.Id == id);
            var description = enc.Description;
			debugString += "Id " + id + " (" + description + ") occurred " + occurrencies + " times (" + TestUtils.GetPercentage(occurrencies, generated) + ")\n";
		}
		
		Debug.Log(debugString);
		
	}


}
