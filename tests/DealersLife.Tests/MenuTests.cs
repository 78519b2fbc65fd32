/*
 * Boots the game through GameHost, drives the main menu and options by calling their button
 * methods, and checks the active scene, the loaded game and what is kept in the persistent-data
 * folder. Restart tests boot once into a fresh folder and then again with
 * UNITY_PERSISTENT_DATA_PATH set to the first folder, so the settings come back from file and not
 * from memory. Saves are checked by quitting to the menu through the options window and
 * continuing, including a broken savegame that falls back to the backup and a lost game that can
 * no longer be continued.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The start and the main menu: new game, continue, options, language, error log.</summary>
public class MenuTests
{
    [Fact]
    public void NewGameFromTheMenuReachesTheFirstDay()
    {
        GameHost.Boot();
        Assert.Equal("AA_MainMenu", SceneManager.GetActiveScene().name);

        Game game = GameHost.NewGame();

        Assert.Equal("BA_Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, game.Day);
        Assert.Equal(GamePhase.StartDay, game.GamePhase);
        Assert.Equal(DifficultyLevelMethods.getStartingMoney(DifficultyLevel.EASY), game.Cash);
        // An easy new game has no characteristics, a novice level and a shop without fame.
        Assert.Equal(0, game.Pc.SumOfCharacteristics);
        Assert.Equal(PCLevel.NOVICE, game.Level);
        Assert.Equal(0, game.Shop.BaseShop.FamePoints);
        // The shop starts with five items, two common and three uncommon, each priced above zero
        // and with nothing paid for it.
        Assert.Equal(new[] { Rarity.COMMON, Rarity.COMMON, Rarity.UNCOMMON, Rarity.UNCOMMON, Rarity.UNCOMMON },
            game.Shop.InventoryList.Select(i => i.Item.FinalRarity).OrderBy(r => r));
        Assert.All(game.Shop.InventoryList, i => Assert.True(i.Item.FinalPrice > 0 && i.Payed == 0));
    }

    [Fact]
    public void QuittingToTheMenuAndContinuingLoadsTheSavedGame()
    {
        Game played = GameHost.NewGame();

        BackToMenu();
        Assert.Equal("AA_MainMenu", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameHost.Live<OptionsWindow>()); // the menu reopens the options window
        GameHost.Call<MainMenuManager>("ContinueGame", false);
        EngineLoop.Frames(5);

        Game loaded = GameManager.Instance.Game;
        Assert.Equal("BA_Game", SceneManager.GetActiveScene().name);
        // Continue builds a new Game from the save rather than reusing the one in memory, with the
        // same cash and stock.
        Assert.NotSame(played, loaded);
        Assert.Equal(played.Cash, loaded.Cash);
        Assert.Equal(played.Shop.InventoryList.Count, loaded.Shop.InventoryList.Count);
        Assert.Equal(1, loaded.Day);
        Assert.Equal(GamePhase.StartDay, loaded.GamePhase);
    }

    [Fact]
    public void ContinueIsOfferedOnlyForASavedGameNotLostAndFallsBackToTheBackup()
    {
        // No save: Continue is not offered, and calling it does nothing
        GameHost.Boot();
        // With no savegame yet the Continue button is not interactable, and calling its method
        // directly leaves the menu where it is.
        Assert.False(ContinueButton().interactable);
        GameHost.Call<MainMenuManager>("ContinueGame", false);
        EngineLoop.Frames(3);
        Assert.Equal("AA_MainMenu", SceneManager.GetActiveScene().name);

        // A savegame that cannot be read: the backup made at the end of the day is loaded
        Game game = GameHost.NewGame();
        // The day is ended and continued directly, so the backup holds day 1 at its end while the
        // savegame moves on to day 2.
        MainGameDirector.Instance.GoToEndDay();
        EngineLoop.Frames(3);
        GameHost.Call<EndDayManager>("ContinueButton");
        EngineLoop.Frames(10);
        Assert.Equal(2, game.Day);
        // The savegame is overwritten with unreadable text, so Continue must fall back on the
        // backup.
        File.WriteAllText(SaveService.GetPersistentFilePath("savegame.dat"), "broken");
        BackToMenu();
        Assert.True(ContinueButton().interactable);
        GameHost.Call<MainMenuManager>("ContinueGame", false);
        EngineLoop.Frames(5);
        game = GameManager.Instance.Game;
        Assert.Equal("BA_Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, game.Day);
        // The backup restores day 1 in its EndDay phase.
        Assert.Equal(GamePhase.EndDay, game.GamePhase);
        File.Delete(SaveService.GetPersistentFilePath("savegame.dat"));
        Assert.Equal(1, SaveService.CopyBackupAndLoadGame().Day); // with no savegame left, the backup takes its place

        // A lost game cannot be continued
        while (game.PreFailCashAvailable) game.PreFailHelp();
        // With no bail-out left, zero cash at the end of the day reaches the lose scene; back at
        // the menu, Continue is then disabled.
        game.Pay(game.Cash);
        GameHost.Call<EndDayManager>("ContinueButton");
        EngineLoop.Frames(5);
        Assert.Equal("DB_EndGameLose", SceneManager.GetActiveScene().name);
        LevelManager.Instance.LoadMainMenu(false);
        EngineLoop.Frames(3);
        Assert.False(ContinueButton().interactable);
    }

    [Fact]
    public void NewGameOverASaveAsksFirst()
    {
        Game played = GameHost.NewGame();
        BackToMenu();

        GameHost.Call<MainMenuManager>("StartGame", false);
        GenericOkCancelWindowCanvas window = UnityEngine.Object.FindObjectOfType<GenericOkCancelWindowCanvas>(); // the newest
        Assert.Equal("New game", window.transform.Find("GenericWindow/Title").GetComponent<Text>().text);
        Assert.Equal("AA_MainMenu", SceneManager.GetActiveScene().name);
        // Confirming the dialog starts a new game over the save, at day 1.
        window.OkButton();
        EngineLoop.Frames(5);

        Assert.Equal("BA_Game", SceneManager.GetActiveScene().name);
        Assert.NotSame(played, GameManager.Instance.Game);
        Assert.Equal(1, GameManager.Instance.Game.Day);
    }

    [Fact]
    public void ALanguageChangeChangesTheMenuTextsAndIsKeptAcrossARestart()
    {
        GameHost.Boot();
        string data = Application.persistentDataPath;
        Assert.Equal("Sign out", LoginText());

        // The Italian button and then the close button: the menu texts change at once and the
        // options window is gone.
        GameHost.Call<LocalizationCanvas>("ItButton");
        GameHost.Call<LocalizationCanvas>("XButton");
        EngineLoop.Frames(3);

        Assert.Equal("AA_MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("Esci", LoginText());
        Assert.Null(GameHost.Live<OptionsWindow>());

        GameHost.Boot(); // another folder first, so that the restart reads the options back from the file
        Assert.Equal("Sign out", LoginText());
        GameHost.Boot("UNITY_PERSISTENT_DATA_PATH=" + data);
        Assert.Equal("Esci", LoginText());
    }

    [Fact]
    public void OptionsKeepTheVolumesAndTogglesAcrossARestart()
    {
        GameHost.Boot();
        string data = Application.persistentDataPath;
        OptionsWindow window = OpenOptions();
        float music = Slider(window, "MusicVolume").value, fx = Slider(window, "FXVolume").value;
        // Music goes one step up and effects one step down, 0.05 each as the asserts show, and the
        // skip-animation toggle is set to the opposite of the current setting.
        GameHost.Call<OptionsWindow>("ButtonMore", "MUSIC");
        GameHost.Call<OptionsWindow>("ButtonLess", "FX");
        window.transform.Find("SkipAnimation/Toggle").GetComponent<Toggle>().isOn = !OptionsService.SkipQueue;
        GameHost.Call<OptionsWindow>("ChangeAnimationToggle");
        // The music player's volume follows at once.
        Assert.Equal(music + 0.05f, MusicPlayer.Instance.GetComponent<AudioSource>().volume, 3);

        GameHost.Boot(); // another folder first, so that the restart reads the options back from the file
        GameHost.Boot("UNITY_PERSISTENT_DATA_PATH=" + data);
        window = OpenOptions();

        Assert.Equal(music + 0.05f, Slider(window, "MusicVolume").value, 3);
        Assert.Equal(fx - 0.05f, Slider(window, "FXVolume").value, 3);
        Assert.True(window.transform.Find("SkipAnimation/Toggle").GetComponent<Toggle>().isOn);
        Assert.Equal(music + 0.05f, MusicPlayer.Instance.GetComponent<AudioSource>().volume, 3);
    }

    [Fact]
    public void LoggedErrorsFromTheBootOnLandInTheErrorLog()
    {
        // The shipped database cannot be read (Android reads it as a download): the database manager logs it as it opens
        GameHost.Boot(); // DataService fixes its StreamingAssets path at its first use
        // INTERNAL_DB_PATH is pointed at a missing file for the Android boot only and restored in
        // finally, so later boots read the shipped database.
        FieldInfo internalDbPath = typeof(DataService).GetField("INTERNAL_DB_PATH", BindingFlags.NonPublic | BindingFlags.Static);
        object shippedPath = internalDbPath.GetValue(null);
        internalDbPath.SetValue(null, Path.Combine(Path.GetTempPath(), "dl-tests", "missing.db"));
        try
        {
            GameHost.Boot("UNITY_PLATFORM=Android");
        }
        finally
        {
            internalDbPath.SetValue(null, shippedPath);
        }

        // Errors logged after boot are written to the log too; plain log messages are not.
        Debug.LogError("menu test error");
        Debug.Log("menu test info");

        string log;
        // FileShare.ReadWrite keeps the read from failing if the log is still open for writing.
        using (StreamReader reader = new StreamReader(new FileStream(Path.Combine(SaveService.persistentDataPath, "DL_Errors.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            log = reader.ReadToEnd();
        Assert.Contains("Error: Error while reading internal db", log);
        Assert.Contains("Error: menu test error", log);
        Assert.DoesNotContain("menu test info", log);
    }

    // The options window of the game, then its button back to the menu.
    private static void BackToMenu()
    {
        OpenOptions();
        GameHost.Call<OptionsWindow>("GoBackToMenuButton");
        EngineLoop.Frames(3);
    }

    private static OptionsWindow OpenOptions()
    {
        // The options button of the current scene, one frame, then the live window; Live returns
        // null if none opened.
        GameHost.Call<GameOptionsButton>("OpenOptionsWindow");
        EngineLoop.Frame();
        return GameHost.Live<OptionsWindow>();
    }

    private static Button ContinueButton()
    {
        return GameHost.Live<MainMenuManager>().transform.Find("ContinueButton").GetComponent<Button>();
    }

    private static Slider Slider(OptionsWindow window, string name)
    {
        return window.transform.Find(name + "/Slider").GetComponent<Slider>();
    }

    private static string LoginText()
    {
        return GameHost.Live<GPGWindowCanvas>().transform.Find("GenericWindow/GPGLogin").GetComponent<Text>().text;
    }
}
