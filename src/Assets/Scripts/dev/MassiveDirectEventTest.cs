/*
 * Measures how often direct events fire and which events get picked, and logs the results. First,
 * each simulated day draws separately for a window event and a journal event, and the matching
 * days are listed. Then GenerateEvents runs once for each of the four window/journal and
 * positive/negative combinations. Each run draws numberOfIterations random events under a fixed
 * condition list and hands the per-id counts to LogResults.
 */
#pragma warning disable 0219
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class MassiveDirectEventTest : MonoBehaviour
{
    public bool go;
    public int numberOfIterations = 1000;

	// Use this for initialization
	void Start ()
    {
        if (!go)
            return;

        int currentTime = System.Environment.TickCount;

        int windowEventCount = 0;
        int journalEventCount = 0;
        string windowEventDays = "Window events on: ";
        string journalEventDays = "Journal events on: ";
        // Days are numbered from 1, so the day lists read 1 to numberOfIterations. Each list ends
        // with a trailing comma.
        for (int i = 1; i <= numberOfIterations; i++)
        {
            // The window and journal draws are separate calls, so a day can have both events,
            // either one, or neither.
            if (DirectEventService.CheckDirectEventProbability(true))
            {
                windowEventCount++;
                windowEventDays += i + ",";
            }

            if (DirectEventService.CheckDirectEventProbability(false))
            {
                journalEventCount++;
                journalEventDays += i + ",";
            }
        }

        string log = "Generated " + numberOfIterations + " days with " + windowEventCount + " (" + windowEventCount.GetPercentage(numberOfIterations) + ") windowEvent and " + journalEventCount + " (" + journalEventCount.GetPercentage(numberOfIterations) + ") journalEvent!\n" + windowEventDays + "\n" + journalEventDays + "\n\n";
        Debug.Log(log);

        GenerateEvents(true, true);
        GenerateEvents(true, false);
        GenerateEvents(false, true);
        GenerateEvents(false, false);

        Debug.Log("Total time in ms: " + (System.Environment.TickCount - currentTime));
	}

    /// <summary>
    /// Builds a fresh list on each call. Events are drawn only if their condition is in this list,
    /// and the list is shared by all four runs.
    /// </summary>
    private List<EventCondition> GetValidDirectEventConditions()
    {
        List<EventCondition> validCondition = new List<EventCondition>
        {
            EventCondition.NONE,
            EventCondition.RARE_ITEM,
            EventCondition.ITEM,
            EventCondition.INV_FREE,
            EventCondition.CASH,
            EventCondition.EMP,
            EventCondition.EMP_FREE,
            EventCondition.NOT_NOVICE,
            EventCondition.SKILL_AVAILABLE_1,
            EventCondition.ITEM_RESTORABLE,
            EventCondition.ITEM_RUINABLE,
            EventCondition.REP_NOT_AT_MIN,
            EventCondition.REP_NOT_AT_MAX
        };

        return validCondition;
    }

    /// <summary>
    /// isWindowEvent chooses window or journal events, and isPositive chooses positive or negative
    /// ones.
    /// </summary>
    private void GenerateEvents(bool isWindowEvent, bool isPositive)
    {
        int currentIteration = 0;
        Dictionary<int, int> eventOccurrencies = new Dictionary<int, int>();
        while (currentIteration < numberOfIterations)
        {
            // Called once per iteration, so the condition list is rebuilt every draw.
            DirectEvent randomWindowEvent = DatabaseManager.Instance.GetDataService().FindRandomDirectEvent(GetValidDirectEventConditions(), isPositive, isWindowEvent);
            int id = randomWindowEvent.Id;
            // The first sighting of an id sets its count to 1; later ones add 1.
            if (eventOccurrencies.ContainsKey(id))
                eventOccurrencies[id] += 1;
            else
                eventOccurrencies[id] = 1;
            currentIteration++;
        }

        LogResults(eventOccurrencies, isWindowEvent, isPositive);
    }

    private void LogResults(Dictionary<int, int> eventOccurrencies, bool isWindowEvent, bool isPositive)
    {
        string logPrefix = (isPositive ? "positive" : "negative") + " " + (isWindowEvent ? "window" : "journal");

        // Sorts by count, highest first. OrderByDescending is stable, so ids with equal counts
        // keep the dictionary's order.
        IOrderedEnumerable<KeyValuePair<int, int>> orderedOccurrencies = eventOccurrencies.OrderByDescending(entry => entry.Value);
        string simpleLog = "Generated " + numberOfIterations + " " + logPrefix + " events!\n\n";

        // Only ids that were drawn at least once appear. Their percentages use numberOfIterations,
        // so together they sum to about 100%.
        foreach (KeyValuePair<int, int> entry in orderedOccurrencies)
            simpleLog += "Id " + entry.Key + " occurred " + entry.Value + " times (" + entry.Value.GetPercentage(numberOfIterations) + ")\n";

        Debug.Log(simpleLog);
    }

}
