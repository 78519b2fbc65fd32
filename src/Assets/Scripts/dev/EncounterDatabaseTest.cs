/*
 * Scans every encounter from the data service, logs a Unity error for each data problem it finds,
 * then checks the outcome texts and logs how long the scan took. All work happens once, in Start,
 * and only when go is set. A broken translation is spotted when the text lookup returns a string
 * starting with the error prefix. Each problem is logged and the scan carries on, so one run
 * reports every fault.
 */
#pragma warning disable 0219
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Localization;

public class EncounterDatabaseTest : MonoBehaviour
{
    public bool go;
    /// <summary>
    /// Prefix checked against the text returned by LocalizationService and TextManager; any text
    /// starting with it counts as a missing or broken key.
    /// </summary>
    private const string STARTING_STRING_FOR_LOCALIZATION_ERROR = "[ERROR KEY";

	// Use this for initialization
	void Start ()
    {
        // With go unchecked the component does nothing, so it can stay in a scene without running
        // the scan.
        if (!go)
            return;

        int startTime = System.Environment.TickCount;

        List<Encounter> encounters = DatabaseManager.Instance.GetDataService().FindAllEncounter();
        foreach (Encounter encounter in encounters)
        {
            // Ids of dialogues flagged as start. They are counted only after every dialogue of
            // this encounter has been seen, and exactly one is required.
            List<int> startingDialogueIdList = new List<int>();
            foreach (Dialogue dialogue in encounter.DialogueMap.Values)
            {
                // controllo dialogue
                if (LocalizationService.Instance.GetTextByKey(dialogue.BaloonTextKey).StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR))
                    Debug.LogError("Localization key " + dialogue.BaloonTextKey + " error in Dialogue id " + dialogue.Id);

                if (dialogue.IsStart)
                    startingDialogueIdList.Add(dialogue.Id);

                // Distinct ButtonOrder values of this dialogue's choices. Duplicates are folded,
                // so only which slots are used matters.
                List<int> buttonList = new List<int>();
                foreach (DialogueChoice choice in dialogue.ChoiceList)
                {
                    // controllo dialogue/choice
                    if (string.IsNullOrEmpty(choice.TextKey))
                    {
                        // An empty text key is allowed only on choices gated by
                        // HAS_BRAINWASHER_POWER; any other empty key is logged.
                        if (choice.ConditionKey != DialogueChoiceConditionKey.HAS_BRAINWASHER_POWER)
                            Debug.LogError("Localization key empty in Dialogue id " + dialogue.Id + " and choice id " + choice.Id);
                    }
                    else if (LocalizationService.Instance.GetTextByKey(choice.TextKey).StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR))
                        Debug.LogError("Localization key " + choice.TextKey + " error in Dialogue id " + dialogue.Id + " and choice id " + choice.Id);

                    // check nextDialogueId
                    if (choice.NextDialogueId != -1 && encounter.GetDialogue(choice.NextDialogueId) == null)
                        Debug.LogError("DialogueChoice has nexDialogueId " + choice.NextDialogueId + " not present in encounter id " + encounter.Id);

                    if (!buttonList.Contains(choice.ButtonOrder))
                        buttonList.Add(choice.ButtonOrder);
                }

                // check button order
                if (!buttonList.Contains(0))
                    Debug.LogError("Dialogue " + dialogue.Id + " has choices without buttonOrder 0");

                // Slots must fill from 0 upward: choices on 0 and 2 without 1 are reported here. A
                // dialogue with no choices has an empty list, so the check above reports it for
                // lacking 0.
                if (!buttonList.Contains(1) && buttonList.Contains(2))
                    Debug.LogError("Dialogue " + dialogue.Id + " has choices with buttonOrder 2 but not 1");
            }

            // check start dialogue
            if (startingDialogueIdList.Count == 0)
                Debug.LogError("No starting dialogue in encounter id " + encounter.Id);
            else if (startingDialogueIdList.Count > 1)
                Debug.LogError("More than one starting dialogue in encounter id " + encounter.Id);
        }

        // check outcomes
        foreach (EncounterOutcome outcome in Enum.GetValues(typeof(EncounterOutcome)))
        {
            // Only outcomes visible to the player need a title and description; hidden ones skip
            // both checks.
            if (outcome.IsVisibleToPlayer() && TextManager.OutcomeTitle(outcome).StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR))
                Debug.LogError("Localization key title error for EncounterOutcome " + outcome);

            if (outcome.IsVisibleToPlayer() && TextManager.OutcomeDescription(outcome).StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR))
                Debug.LogError("Localization key desc error for EncounterOutcome " + outcome);
        }

        // TickCount counts milliseconds, so this difference is the scan's elapsed time.
        Debug.Log("Total time in ms: " + (System.Environment.TickCount - startTime));
    }

}
