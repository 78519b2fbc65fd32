using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using SQLite;
using UnityEngine;
using Xunit;

/// <summary>The game's data (issue 4): the database built from the CSVs, its copy on the player's device, its rows and texts.</summary>
public class DataTests
{
    private const string DB = "dealersLife.db";

    /// <summary>The player starts the game again: same settings and persistent folder.</summary>
    public static void Restart(string srcDir)
    {
        EngineLoop.Reset();
        Scenes.Boot(srcDir);
        EngineLoop.Frames(2);
    }

    [Fact]
    public void BuildingTheDatabaseFromTheCsvsGivesTheShippedRows()
    {
        // The editor path copies what it builds into StreamingAssets: it runs in a copy of the assets.
        string copy = Path.Combine(Path.GetTempPath(), "dl-tests", Guid.NewGuid().ToString("N"));
        string shipped = Path.Combine(GameHost.SrcDir, "Assets", "StreamingAssets", DB);
        CopyDir(Path.Combine(GameHost.SrcDir, "Assets"), Path.Combine(copy, "Assets"));
        // CSVs saved with a last line break, read on a device whose decimal separator is a comma
        foreach (string csv in Directory.GetFiles(Path.Combine(copy, "Assets", "Editor Default Resources", "db"), "*.csv"))
            File.AppendAllText(csv, "\n");
        // The culture is saved so the finally block can restore it; it-IT, whose decimal separator
        // is a comma, is in force only while the game boots and builds.
        CultureInfo culture = CultureInfo.CurrentCulture;
        string built = Path.Combine(copy, "Assets", "StreamingAssets", DB);
        // Deleting the copied database first means the comparison below can only pass on a file
        // this build wrote; File.Delete does nothing when the file is absent.
        File.Delete(built);
        GameHost.Boot("UNITY_EDITOR=1");
        // DataService fixes the StreamingAssets path once per process, from the folder of its first use.
        FieldInfo internalDbPath = typeof(DataService).GetField("INTERNAL_DB_PATH", BindingFlags.NonPublic | BindingFlags.Static);
        // The original value is kept for the finally block, because the path is static: without
        // the restore, later tests in the same process would keep using the temp copy.
        object shippedPath = internalDbPath.GetValue(null);
        // Pointing the path at the copy makes the build write into the temp folder instead of the
        // shipped file.
        internalDbPath.SetValue(null, built);
        try
        {
            // The inspector value is set before Restart so that the DatabaseManager booted there
            // sees it.
            Scenes.InspectorValues["DatabaseManager.generateDatabase"] = "true";
            CultureInfo.CurrentCulture = new CultureInfo("it-IT");
            Restart(copy);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            internalDbPath.SetValue(null, shippedPath);
        }

        // Empty YearMax cells stand for "until now": the shipped database holds the year it was built in.
        int shippedYear;
        // The shipped file is opened read-only, so reading its year can't change it.
        using (SQLiteConnection db = new SQLiteConnection(shipped, SQLiteOpenFlags.ReadOnly))
            shippedYear = db.ExecuteScalar<int>("SELECT MAX(YearMax) FROM BaseItem");
        // A build stamps the current year where a YearMax cell is empty, so every current-year
        // value in the three tables is rewritten to the shipped year. For example, if the shipped
        // file holds year Y, a build in a later year only matches after its current-year cells
        // become Y.
        using (SQLiteConnection db = new SQLiteConnection(built))
            foreach (string table in new[] { "BaseItem", "ItemContext", "ItemPersonality" })
                db.Execute("UPDATE " + table + " SET YearMax = ? WHERE YearMax = ?", shippedYear, DateTime.Now.Year);
        List<string> rows = Rows(built);
        // Assert.Equal on two lists compares them element by element. Any changed cell, extra or
        // missing row, or different row order fails the test.
        Assert.Equal(Rows(shipped), rows);
        // Substring(6) drops the 6 characters of "table " from the marker lines Rows writes.
        string[] tables = rows.Where(r => r.StartsWith("table ")).Select(r => r.Substring(6)).ToArray();
        // The count covers every entry of type table in sqlite_master, so an added or missing
        // table fails here.
        Assert.Equal(11, tables.Length);
        Assert.All(tables, table => Assert.Contains(rows, r => r.StartsWith(table + ": "))); // the template's tables, all filled
    }

    [Fact]
    public void ThePlayerPathCopiesTheShippedDatabaseAndFindsEveryKindOfRow()
    {
        string shipped = Path.Combine(GameHost.SrcDir, "Assets", "StreamingAssets", DB);
        GameHost.Boot();
        string local = SaveService.GetPersistentFilePath(DB);
        // Equal MD5 hashes show that the persistent copy is byte for byte the shipped file.
        Assert.Equal(Md5(shipped), Md5(local));

        EngineLoop.Reset();
        // The local copy is overwritten with text that is not a database. After the restart its
        // hash must match the shipped file again, so the player path has to replace the bad copy.
        File.WriteAllText(local, "corrupt");
        Restart(GameHost.SrcDir);
        Assert.Equal(Md5(shipped), Md5(local));

        DataService data = DatabaseManager.Instance.GetDataService();
        // Each Rarity value must return an item of exactly that rarity, so every rarity needs at
        // least one row that these calls can find.
        foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
            Assert.Equal(rarity, data.FindRandomBaseItemOfRarity(rarity, false, false, false, false).Rarity);
        Assert.NotNull(data.FindBaseShop(1));
        // The shipped shops must include at least one premium-only shop.
        Assert.Contains(data.GetAllBaseShop(), shop => shop.PremiumOnly);
        foreach (Sex sex in Enum.GetValues(typeof(Sex)))
        {
            Generality generality = data.FindRandomGenerality(sex);
            Assert.Equal(sex, generality.Sex);
            Assert.False(string.IsNullOrEmpty(generality.Name));
        }
        Assert.NotNull(data.FindRandomArticle());
        // Passing every EventCondition value means no event is excluded for its condition. The
        // four positive/inWindow pairs then each need a matching event.
        List<EventCondition> conditions = Enum.GetValues(typeof(EventCondition)).Cast<EventCondition>().ToList();
        foreach (bool positive in new[] { true, false })
            foreach (bool inWindow in new[] { true, false })
            {
                DirectEvent directEvent = data.FindRandomDirectEvent(conditions, positive, inWindow);
                Assert.Equal(positive, directEvent.Positive);
                Assert.Equal(inWindow, directEvent.InWindow);
            }
        // First throws on an empty encounter table. The encounter is looked up again by its Id, so
        // the by-id path is tested as well.
        Encounter encounter = data.FindEncounter(data.FindAllEncounter().First().Id);
        Assert.NotEmpty(encounter.ConditionMap);
        Assert.NotEmpty(encounter.GetStartingDialogue().ChoiceList);
    }

    [Fact]
    public void TheGamesEncounterDatabaseTestFindsNoFault()
    {
        GameHost.Boot();
        List<string> errors = new List<string>();
        bool ran = false;
        // Errors and exceptions are collected by message. ran turns true once any message starting
        // with "Total time in ms" arrives, which the test takes as the sign the check ran.
        Application.LogCallback listener = (message, stackTrace, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception) errors.Add(message);
            // The |= keeps ran true when later messages arrive.
            ran |= message.StartsWith("Total time in ms");
        };
        Application.logMessageReceived += listener;
        try
        {
            // The component is added with its "go" inspector value set, and a single frame is run
            // for it.
            Scenes.Add(typeof(EncounterDatabaseTest), new Dictionary<string, string> { { "go", "true" } });
            EngineLoop.Frame();
        }
        finally
        {
            // Removing the listener in finally keeps other tests' log messages out of this list
            // even when the frame throws.
            Application.logMessageReceived -= listener;
        }

        Assert.True(ran);
        Assert.Empty(errors);
        Assert.NotEmpty(DatabaseManager.Instance.GetDataService().FindAllEncounter());
    }

    /// <summary>
    /// Dumps a database in a fixed order: a "table name" line for each table in name order, then
    /// one "name: v1|v2|…" line per row in rowid order. Two files with the same rows, inserted in
    /// the same order, give equal lists.
    /// </summary>
    private static List<string> Rows(string dbPath)
    {
        List<string> rows = new List<string>();
        using (SQLiteConnection db = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadOnly))
        {
            foreach (string table in db.QueryScalars<string>("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name"))
            {
                rows.Add("table " + table);
                SQLitePCL.sqlite3_stmt stmt = SQLite3.Prepare2(db.Handle, "SELECT * FROM \"" + table + "\" ORDER BY rowid");
                while (SQLite3.Step(stmt) == SQLite3.Result.Row)
                    rows.Add(table + ": " + string.Join("|", Enumerable.Range(0, SQLite3.ColumnCount(stmt)).Select(i => SQLite3.ColumnString(stmt, i))));
                // Each statement is finalized before the next table is read, so none stays open
                // when the connection is disposed.
                SQLite3.Finalize(stmt);
            }
        }
        return rows;
    }

    private static string Md5(string path)
    {
        // Gives the uppercase hex MD5 of the whole file; the tests only compare such values for
        // equality.
        using (MD5 md5 = MD5.Create())
            return Convert.ToHexString(md5.ComputeHash(File.ReadAllBytes(path)));
    }

    private static void CopyDir(string from, string to)
    {
        // Directories are created before files are copied, so File.Copy finds every target folder.
        // Replace swaps every occurrence of the source path in a path for the target path.
        foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(from, to));
        // This creates the root itself, which matters when the source has no subfolders.
        Directory.CreateDirectory(to);
        // File.Copy without overwrite throws if a target exists; the fresh GUID folder avoids
        // that.
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(from, to));
    }
}
