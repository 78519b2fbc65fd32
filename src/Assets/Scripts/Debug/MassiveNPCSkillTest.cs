/*
 * A debug MonoBehaviour that, when go is set, generates numberOfIterations seller NPCs for every
 * PCLevel and logs how often each Greed value and each Impatient state occurred. Start walks the
 * levels, GenerateNPCs builds a greed histogram and two counters for one level, and LogResults
 * formats them sorted by greed, with percentages of numberOfIterations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveNPCSkillTest : MonoBehaviour
{
    public bool go;

    public int numberOfIterations = 1000;

    // Use this for initialization
    private void Start()
    {
        if (!go)
            return;

        var start = Environment.TickCount;

        var progressionLevels = Enum.GetValues(typeof(PCLevel));
        foreach (PCLevel progressionLevel in progressionLevels)
        {
            GenerateNPCs(progressionLevel);
        }

        Debug.Log("Total time in ms: " + (Environment.TickCount - start));
    }

    private void GenerateNPCs(PCLevel level)
    {
        var countIterations = 0;
        // Maps each Greed value seen to its count; a value never generated has no entry and
        // therefore no log line.
        Dictionary<int, int> npcGreedOccurrancies = new Dictionary<int, int>();
        int impatientCount = 0;
        int patientCount = 0;
        while (countIterations < numberOfIterations)
        {
            var npc = NPCGeneratorService.generateNewNPC(level, NPCType.SELLER);
            var greed = npc.Greed;
            if (npcGreedOccurrancies.ContainsKey(greed))
            {
                npcGreedOccurrancies[greed] = npcGreedOccurrancies[greed] + 1;
            }
            else
            {
                npcGreedOccurrancies[greed] = 1;
            }
            // Every NPC lands in exactly one of the two counters, so together they sum to
            // numberOfIterations.
            if (npc.Impatient)
            {
                impatientCount++;
            }
            else
            {
                patientCount++;
            }
            countIterations++;
        }
        LogResults(level, npcGreedOccurrancies, impatientCount, patientCount);
    }

    private void LogResults(PCLevel progressionLevel, Dictionary<int, int> npcSkillOccurrencies, int impatientCount, int patientCount)
    {
        // Sorting by key lists the greed values in ascending order, because a Dictionary's
        // enumeration order is not defined.
        var sortedNPCs = npcSkillOccurrencies.OrderBy(entry => entry.Key);
        var logMessage = "Generated " + numberOfIterations + " NPCs for level " + progressionLevel.ToString() + "!\n\n";
        foreach (var entry in sortedNPCs)
        {
            logMessage += "NPC Greed " + entry.Key + " occurred " + entry.Value + " times (" + TestUtils.GetPercentage(entry.Value, numberOfIterations) + ")\n";
        }

        logMessage += "NPC Impatient true occurred " + impatientCount + " times (" + TestUtils.GetPercentage(impatientCount, numberOfIterations) + ")\n";
        logMessage += "NPC Impatient false occurred " + patientCount + " times (" + TestUtils.GetPercentage(patientCount, numberOfIterations) + ")\n";

        Debug.Log(logMessage);
    }
}
