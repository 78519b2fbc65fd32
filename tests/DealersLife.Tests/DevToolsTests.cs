/*
 * Runs the MassiveDirectEventTest command through Program.Add for 500 iterations, capturing every
 * log message, and checks its four summaries against the shipped DirectEvent.csv. For each mix of
 * positive or negative and window or journal, the ids counted in the summary must be exactly the
 * csv rows of that mix, and their counts must add up to 500.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DevToolsTests
{
    [Fact]
    public void MassiveDirectEventTestDrawsEachKindFromTheShippedEvents()
    {
        GameHost.Boot();
        List<string> logs = new List<string>();
        Application.LogCallback capture = (text, stack, type) => logs.Add(type + " " + text);
        Application.logMessageReceived += capture;
        try
        {
            Program.Add("MassiveDirectEventTest", new List<string> { "go=true", "numberOfIterations=500" });
            EngineLoop.Frame();
        }
        finally
        {
            // Removed in finally, so later logging never lands in this list even if the command
            // throws.
            Application.logMessageReceived -= capture;
        }

        // Only plain Log messages are allowed; any warning or error fails.
        Assert.DoesNotContain(logs, l => !l.StartsWith("Log "));
        // DirectEvent.csv: 0 Id, 3 Positive, 5 InWindow (header skipped)
        string[][] rows = File.ReadAllLines(Path.Combine(GameHost.SrcDir, "Assets/Editor Default Resources/db/DirectEvent.csv"))
            .Skip(1).Select(l => l.Split(',')).ToArray();
        foreach (string positive in new[] { "True", "False" })
            foreach (string window in new[] { "True", "False" })
            {
                string title = "Generated 500 " + (positive == "True" ? "positive" : "negative") + " " + (window == "True" ? "window" : "journal") + " events!";
                string log = Assert.Single(logs, l => l.Contains(title));
                // Each "Id n occurred m times" pair becomes id to count; ToDictionary throws on a
                // repeated id.
                Dictionary<int, int> counts = Regex.Matches(log, @"Id (\d+) occurred (\d+) times")
                    .ToDictionary(m => int.Parse(m.Groups[1].Value), m => int.Parse(m.Groups[2].Value));
                int[] expected = rows.Where(r => r[3] == positive && r[5] == window).Select(r => int.Parse(r[0])).ToArray();
                Assert.Equal(expected.OrderBy(id => id), counts.Keys.OrderBy(id => id));
                Assert.Equal(500, counts.Values.Sum());
            }
    }
}
