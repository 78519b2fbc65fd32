/*
 * Shows a connection-problem window for one of four ad-related game phases, then resumes that
 * phase's flow. Initialize must run first: it stores the phase, sets the buy-full button and
 * message, and starts the close button with a wait of 30 or 0 seconds. RetryButton locks both
 * buttons and asks ConnectivityCheckerManager for a test. After three real-time seconds it either
 * continues the game or restores the buttons and message. CloseButton and a successful retry both
 * end in ContinueGameFlow, which removes the window and calls the handler for the phase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ConnectionProblemWindowCanvas : MonoBehaviour {
    /// <summary>
    /// Wait in seconds handed to the close button for RENT_SHOP_AD and END_DAY_AD; every other
    /// phase gets 0.
    /// </summary>
    private const int DEFAULT_SECONDS_TO_WAIT = 30;
    private GameObject retryButton;
    private GameObject closeButton;
    private Text description; 
    private ConnectionGamePhase gamePhase;
    /// <summary>
    /// Set while a retry check is pending and cleared when it fails; a successful retry leaves it
    /// set because the window is destroyed anyway.
    /// </summary>
    private bool inRetry = false;

    //------------------------------------------

    private void Awake() {
        // Awake runs during instantiation, so these widgets are cached before any Initialize call.
        retryButton = transform.Find("GenericWindow/RetryButton").gameObject;
        closeButton = transform.Find("GenericWindow/CloseButton").gameObject;
        description = transform.Find("GenericWindow/Description").GetComponent<Text>();
    }

    private void OnDestroy() {
        StopCoroutine(IEConnectionCheck());
    }

    public void Initialize(ConnectionGamePhase phase) {
        gamePhase = phase;
        var buyFullButton = transform.Find("GenericWindow/BuyFullButton").gameObject;
        buyFullButton.GetComponent<GetPaidVersionButton>().GamePhase = gamePhase.ToString();
        // The buy-full button is hidden only in the REWARD_AD phase.
        buyFullButton.SetActive(gamePhase == ConnectionGamePhase.REWARD_AD ? false : true);
        description.text = gamePhase == ConnectionGamePhase.REWARD_AD ? 
            TextManager.AdRewardFailed() : 
            TextManager.ConnectionProblemDescription();

        // ConnectionWindowCloseButton's IsActive state later decides whether a failed retry
        // re-enables the close button.
        closeButton.GetComponent<ConnectionWindowCloseButton>().Initialize(GetSecondsToWait());

        Utils.PlayEffectAudioSource(GetComponent<AudioSource>());
    }

    private int GetSecondsToWait() {
        return GamePhaseHasSecondsToWait() ? DEFAULT_SECONDS_TO_WAIT : 0;
    }

    /// <summary>
    /// Unknown phases log an error and are treated as having no wait.
    /// </summary>
    private bool GamePhaseHasSecondsToWait() {
        switch (gamePhase) {
            case ConnectionGamePhase.RENT_SHOP_AD:
            case ConnectionGamePhase.END_DAY_AD:
                return true;
            case ConnectionGamePhase.REWARD_AD:
            case ConnectionGamePhase.AUCTION_BUY_AD:
                return false;
            default:
                Debug.LogError("ConnectionProblem - GamePhaseHasSecondsToWait: no data for " + gamePhase.ToString());
                return false;
        }
    }

    public void RetryButton() {
        inRetry = true;
        retryButton.GetComponent<Button>().interactable = false;
        closeButton.GetComponent<Button>().interactable = false;
        description.text = TextManager.ConnectionChecking();
        ConnectivityCheckerManager.Instance.TestConnection();
        StartCoroutine(IEConnectionCheck());
    }

    private IEnumerator IEConnectionCheck() {
        // WaitForSecondsRealtime ignores Time.timeScale, so the check still fires while the game
        // is paused.
        yield return new WaitForSecondsRealtime(3);
        if (ConnectivityCheckerManager.Instance.InternetIsAvailable) {
            ContinueGameFlow(false);
        }
        else {
            retryButton.GetComponent<Button>().interactable = true;
            // The close button is re-enabled only when its ConnectionWindowCloseButton reports
            // IsActive; the retry button always is.
            closeButton.GetComponent<Button>().interactable = closeButton.GetComponent<ConnectionWindowCloseButton>().IsActive ? true : false;
            description.text = gamePhase == ConnectionGamePhase.REWARD_AD ?
                TextManager.AdRewardFailed() :
                TextManager.ConnectionProblemDescription();
            inRetry = false;
        }
    }

    public void CloseButton() {
        ContinueGameFlow(true);
    }

    /// <summary>
    /// byCloseButton only matters for REWARD_AD and AUCTION_BUY_AD: true calls RewardEventAdIsOK or
    /// AuctionEventAdIsOK with true, while false calls the target window's OkButton, as after a
    /// successful retry.
    /// </summary>
    public void ContinueGameFlow(bool byCloseButton = false) {
        // Destroy is deferred to the end of the frame, so gamePhase is still readable in the
        // switch below.
        Destroy(gameObject);
        switch (gamePhase) {
            case ConnectionGamePhase.END_DAY_AD:
                GameObject.FindObjectOfType<EndDayManager>().ExecuteContinueEndDay(true);
                break;
            case ConnectionGamePhase.RENT_SHOP_AD:
                GameObject.FindObjectOfType<ShopRentWindowCanvas>().RentShop();
                break;
            case ConnectionGamePhase.REWARD_AD:
                if (byCloseButton) {
                    GameObject.FindObjectOfType<RewardAdWindowCanvas>().RewardEventAdIsOK(byCloseButton);
                } else {
                    GameObject.FindObjectOfType<RewardAdWindowCanvas>().OkButton();
                }                
                break;
            case ConnectionGamePhase.AUCTION_BUY_AD:
                if (byCloseButton) {
                    GameObject.FindObjectOfType<AuctionAdWindowCanvas>().AuctionEventAdIsOK(byCloseButton);
                } else {
                    GameObject.FindObjectOfType<AuctionAdWindowCanvas>().OkButton();
                }
                break;
            default:
                Debug.LogError("ConnectionProblem - ContinueGameFlow: no actions for " + gamePhase.ToString());
                break;
        }
    }

    public bool InRetry {
        get { return inRetry; }
        set { inRetry = value; }
    }
}
