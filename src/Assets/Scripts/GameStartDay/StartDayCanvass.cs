/*
 * Drives the start-of-day screen. Initialize plays the journal sound, fills the calendar day and
 * week from the game's day counter, and resets the animator's exit flag and the open button.
 * OpenButton then locks the button, hides the highlight canvas, sets the exit flag, enables the
 * table's inventory button and may show the main-game tutorial. OpenShop clears the journal,
 * reports the day's starting figures to analytics and hands control to the main game director.
 * Awake must run first, because the other methods use the components it caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartDayCanvass : MonoBehaviour
{
    private AudioSource sfx;

    [SerializeField]
    private AudioClip journalSound;

    [SerializeField]
    private AudioClip taccuinoSound;

    [SerializeField]
    private AudioClip employeeFireSound;

    /// <summary>
    /// Static, so every instance shares one Animator: whichever instance ran Awake last owns it,
    /// and Initialize and OpenButton drive that one.
    /// </summary>
    private static Animator thisAnimator;

    private Button openButton;
    private ShopAsset shopAsset;
    private Text dayString;
    private Text weekString;

    // Use this for initialization
    private void Awake()
    {
        sfx = GetComponent<AudioSource>();
        thisAnimator = GetComponent<Animator>();
        // Children are found by path, so renaming or moving Cartello/OpenButton or the
        // DailyJournal labels makes Find return null and Awake throw.
        openButton = transform.Find("Cartello/OpenButton").GetComponent<Button>();
        // Looked up by object name in the whole scene, so exactly this name must exist when Awake
        // runs.
        shopAsset = GameObject.Find("ShopAsset").GetComponent<ShopAsset>();
        dayString = transform.Find("DailyJournal/CalendarDayValue").GetComponent<Text>();
        weekString = transform.Find("DailyJournal/CalendarWeekValue").GetComponent<Text>();
    }

    public void Initialize()
    {
        sfx.clip = journalSound;
        Utils.PlayEffectAudioSource(sfx);

        // Both labels come from the same day counter: Utils splits it into a day within the week
        // and a week number.
        dayString.text = Utils.GetDayOfWeekNumber(GameManager.Instance.Game.Day).ToString();
        weekString.text = Utils.GetWeekNumber(GameManager.Instance.Game.Day).ToString();

        // Clearing exit lets the screen be shown again after an earlier OpenButton set it to true.
        thisAnimator.SetBool("exit", false);
        openButton.interactable = true;
    }

    public void OpenButton()
    {
        // Disabled first so a second tap during the exit animation cannot run this again; only
        // Initialize turns it back on.
        openButton.interactable = false;
        sfx.clip = taccuinoSound;
        Utils.PlayEffectAudioSource(sfx);

        MainGameDirector.Instance.OpenHighlightCanvas.SetActive(false);

        thisAnimator.SetBool("exit", true);

        FindObjectOfType<TableGameInfo>().SetInventoryButton(true);

        // The main-game tip appears only while the player has not hidden it; the tutorial window
        // saves that choice itself.
        if (!OptionsService.IsTutorialTipHidden(TutorialTip.MAIN_GAME))
        {
            GameObject tutorialWindow = Instantiate(AssetBundleManager.Instance.GetTutorialWindow());
            tutorialWindow.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.MAIN_GAME);
        }
    }

    // Start to play, main loop
    private void OpenShop()
    {
        shopAsset.ShowCartelloBackgroud();
        StartDayManager.Instance.ClearJournal();

        // The day's starting cash, inventory size and sold/bought totals are sent before
        // GoToMainGame, so they show the state before any trading that day.
        AnalyticsService.DayStarted(GameManager.Instance.Game.Day, GameManager.Instance.Game.InfiniteMode, GameManager.Instance.Game.Cash, ShopManager.Instance.GetNumberOfItemsInInventory(), GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_SOLD).GameTotal, GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_BOUGHT).GameTotal);
        MainGameDirector.Instance.GoToMainGame();
    }

    // Delete Open Sign
    private void ClearCartello()
    {
        // ClearCartello and WriteCartello blank and restore the label of the same child Text under
        // the open button.
        Text buttonText = openButton.transform.Find("Text").GetComponent<Text>();
        buttonText.text = string.Empty;
    }

    // Rewrite Open Sign
    public void WriteCartello()
    {
        Text buttonText = openButton.transform.Find("Text").GetComponent<Text>();
        buttonText.text = "OPEN";
    }

    public void PlayFireSound()
    {
        sfx.clip = employeeFireSound;
        Utils.PlayEffectAudioSource(sfx);
    }

    public void PlayTaccuinoSound()
    {
        sfx.clip = taccuinoSound;
        Utils.PlayEffectAudioSource(sfx);
    }

    private void PrintOnPopupWindow(string title, string description)
    {
        GameObject genWinObj = Instantiate(AssetBundleManager.Instance.GetGenericBigWindow());
        GenericWindow genericWindowC = genWinObj.GetComponent<GenericWindow>();
        genericWindowC.PrintOnWindow(title, description, false, false);
    }

}
