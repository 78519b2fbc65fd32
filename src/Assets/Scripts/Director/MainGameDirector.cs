/*
 * Drives the game's phases through bool parameters on the Animator of the same object, whose state
 * behaviours then run each phase's setup. Each GoTo method clears every bool and, for the day
 * phases, hides all phase canvases. It then raises one phase bool, shows that phase's canvases and
 * records the phase in the current game. The Load methods do the same and then raise Load so the
 * entered state knows it is resuming. Other scripts reach the director through the static
 * Instance.
 */
using UnityEngine;

public class MainGameDirector : MonoBehaviour
{
    private static MainGameDirector instance;
    [SerializeField] private GameObject startDayCanvas;
    [SerializeField] private GameObject endDayCanvas;
    [SerializeField] private GameObject openHiglightCanvas;

    private void Awake()
    {
        // Set on each Awake, so Instance refers to the most recently awakened director and is null
        // before any has awoken.
        instance = this;
    }

    public static MainGameDirector Instance { get { return instance; } }

    public void GoToMainGame()
    {
        ResetAllBools();
        ResetAllObjects();

        this.gameObject.GetComponent<Animator>().SetBool("MainGame", true);

        GameManager.Instance.Game.GamePhase = GamePhase.MainGame;
    }

    public void GoToEndDay()
    {
        ResetAllBools();
        ResetAllObjects();

        endDayCanvas.SetActive(true);

        this.gameObject.GetComponent<Animator>().SetBool("EndDay", true);

        GameManager.Instance.Game.GamePhase = GamePhase.EndDay;
    }

    public void GoToStartDay()
    {
        ResetAllBools();
        ResetAllObjects();

        startDayCanvas.SetActive(true);
        openHiglightCanvas.SetActive(true);

        this.gameObject.GetComponent<Animator>().SetBool("StartDay", true);

        GameManager.Instance.Game.GamePhase = GamePhase.StartDay;
    }

    public void GoToEndGameWin()
    {
        // End-game transitions reset the bools but leave the canvases and the stored game phase
        // unchanged.
        ResetAllBools();
 
        this.gameObject.GetComponent<Animator>().SetBool("EndGameWin", true);
    }

    public void GoToEndGameLose()
    {
        ResetAllBools();

        this.gameObject.GetComponent<Animator>().SetBool("EndGameLose", true);
    }

    public void LoadMainGame()
    {
        GoToMainGame();
        // Must follow GoToMainGame, because its ResetAllBools would otherwise clear Load back to
        // false.
        this.gameObject.GetComponent<Animator>().SetBool("Load", true);
    }

    public void LoadStartDay()
    {
        GoToStartDay();
        this.gameObject.GetComponent<Animator>().SetBool("Load", true);
    }

    public void LoadEndDay()
    {
        GoToEndDay();
        this.gameObject.GetComponent<Animator>().SetBool("Load", true);
    }

    /// <summary>
    /// Clearing Load here means a plain GoTo call always reaches its state with Load false.
    /// </summary>
    private void ResetAllBools()
    {
        this.gameObject.GetComponent<Animator>().SetBool("StartDay", false);
        this.gameObject.GetComponent<Animator>().SetBool("MainGame", false);
        this.gameObject.GetComponent<Animator>().SetBool("EndDay", false);
        this.gameObject.GetComponent<Animator>().SetBool("EndGameWin", false);
        this.gameObject.GetComponent<Animator>().SetBool("EndGameLose", false);
        this.gameObject.GetComponent<Animator>().SetBool("Load", false);
    }

    private void ResetAllObjects()
    {
        startDayCanvas.SetActive(false);
        endDayCanvas.SetActive(false);
        openHiglightCanvas.SetActive(false);
    }

    public GameObject OpenHighlightCanvas
    {
        get
        {
            return openHiglightCanvas;
        }
        set
        {
            openHiglightCanvas = value;
        }
    }

    /// <summary>
    /// Stays true from GoToStartDay or LoadStartDay until the next GoTo call resets the bools.
    /// </summary>
    public bool IsStartDay()
    {
        return this.gameObject.GetComponent<Animator>().GetBool("StartDay");
    }

    public bool IsMainGame()
    {
        return this.gameObject.GetComponent<Animator>().GetBool("MainGame");
    }
}
