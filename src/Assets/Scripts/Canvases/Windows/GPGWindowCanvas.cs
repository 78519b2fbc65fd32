/*
 * Shows a cloud-services window for the signed-in player's account and forwards each button press
 * to GPGManager.Instance. Start resolves the child widgets by path and then starts a coroutine
 * that keeps the title, the login label and the interactable flags in step with the authentication
 * state. Upload and download each open a wait window (a completedWindow copy with its OK button
 * disabled) and store it in processingWindow. GPGOperationSuccesful later uses that stored window
 * and opens a result window, so a cloud operation must have started before it is called. A
 * download over an existing local save first asks for confirmation unless goAnyway is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GPGWindowCanvas : MonoBehaviour
{
    private Text title;
    private Text loginLogoutLabel;
    private Button uploadToCloudButton;
    private Button downloadFromCloudButton;
    private Button achievementsButton;
    private Button leaderboardsButton;
    private GameObject loginLogoutButtonObject;
    private AudioSource sfx;
    public AudioClip warningSound;
    public GenericOkCancelWindowCanvas overrideGameWindow;
    public GenericWindow completedWindow;
    /// <summary>
    /// Set only by UploadToCloud or by the non-confirming branch of DownloadFromCloud, and read by
    /// GPGOperationSuccesful.
    /// </summary>
    GenericWindow processingWindow;

    // Use this for initialization
    void Start()
    {
        sfx = GetComponent<AudioSource>();
        title = transform.Find("GenericWindow/Title").GetComponent<Text>();
        loginLogoutButtonObject = transform.Find("GenericWindow/GPGLogin").gameObject;
        loginLogoutLabel = loginLogoutButtonObject.transform.GetComponentInChildren<Text>();
        uploadToCloudButton = transform.Find("GenericWindow/GPGUploadToCloud").GetComponent<Button>();
        downloadFromCloudButton = transform.Find("GenericWindow/GPGDownloadFromCloud").GetComponent<Button>();
        achievementsButton = transform.Find("GenericWindow/GPGAchievements").GetComponent<Button>();
        leaderboardsButton = transform.Find("GenericWindow/GPGLeaderboards").GetComponent<Button>();
        StartCoroutine(UpdateLabelsAndButtons());
    }

    void OnDestroy()
    {
        StopCoroutine(UpdateLabelsAndButtons());
    }

    /// <summary>
    /// The loop never ends. Each pass redraws every label and button, then sleeps until the
    /// authentication flag differs from the value read in that pass. The upload and download flags
    /// are therefore refreshed only when the player logs in or out, not when the cloud state
    /// changes on its own.
    /// </summary>
    IEnumerator UpdateLabelsAndButtons()
    {
        while (true)
        {
            bool loggedIn = GPGManager.Instance.Authenticated;
            title.text = loggedIn ? GPGManager.Instance.UserName : TextManager.GPGWindowNotLoggedIn();
            loginLogoutLabel.text = TextManager.GPGLogin(loggedIn);
            loginLogoutButtonObject.GetComponent<Button>().interactable = IsLoginLogoutButtonInteractable(loggedIn);
            achievementsButton.interactable = loggedIn;
            leaderboardsButton.interactable = loggedIn;
            uploadToCloudButton.interactable = GPGManager.Instance.UploadCloudButtonIsOk();
            downloadFromCloudButton.interactable = GPGManager.Instance.DownloadCloudButtonIsOk();
            // The lambda captures this pass's loggedIn, so the wait ends on the first frame where
            // GPGManager reports the opposite state.
            yield return new WaitWhile(() => loggedIn == GPGManager.Instance.Authenticated);
        }
    }

    /// <summary>
    /// The button is disabled only on iOS while logged in, so a player there can log in but never
    /// log out from this window. Every other case returns true.
    /// </summary>
    private bool IsLoginLogoutButtonInteractable(bool isLoggedIn)
    {
        if (isLoggedIn && Utils.IsIOSPlatformOrTarget())
        {
            return false;
        }
        return true;
    }

    public void GPGLoginButton()
    {
        GPGManager.Instance.LoginButton();
    }

    public void GPGAchievementsButton()
    {
        if (!GPGManager.Instance.Authenticated)
        {
            return;
        }
        GPGManager.Instance.ShowAchievements();
    }

    public void GPGLeaderboardsButton()
    {
        if (!GPGManager.Instance.Authenticated)
        {
            return;
        }
        GPGManager.Instance.ShowLeaderboards();
    }

    /// <summary>
    /// With goAnyway false and a local save present, the method only plays the warning sound and
    /// opens the override dialog; nothing is downloaded. A caller passing true skips that check and
    /// starts the download at once.
    /// </summary>
    public void DownloadFromCloud(bool goAnyway)
    {
        if (!GPGManager.Instance.DownloadCloudButtonIsOk())
        {
            return;
        }

        if (SaveService.SavegameExists() && !goAnyway)
        {
            sfx.clip = warningSound;
            Utils.PlayEffectAudioSource(sfx);
            GenericOkCancelWindowCanvas dialog = Instantiate(overrideGameWindow);
            dialog.InitializeForGPGDownloadOverrideLocalSave();
        }
        else
        {
            processingWindow = Instantiate(completedWindow);
            processingWindow.PrintOnWindow(TextManager.Wait(), TextManager.OperationInProgress(), false, false);
            processingWindow.DisableOkButton();
            GPGManager.Instance.DownloadFromCloud();
        }
    }

    public void UploadToCloud()
    {
        if (!GPGManager.Instance.UploadCloudButtonIsOk())
        {
            return;
        }
        processingWindow = Instantiate(completedWindow);
        processingWindow.PrintOnWindow(TextManager.Wait(), TextManager.OperationInProgress(), false, false);
        processingWindow.DisableOkButton();
        GPGManager.Instance.UploadToCloud();
    }

    /// <summary>
    /// Relies on processingWindow from the last upload or download. It triggers that window's own
    /// OK action, because its button was disabled when it opened, and then opens a separate window
    /// reporting success or failure.
    /// </summary>
    public void GPGOperationSuccesful(bool isOk)
    {
        processingWindow.OkButton();
        if (isOk)
        {
            GenericWindow resultWindow = Instantiate(completedWindow);
            resultWindow.PrintOnWindow(TextManager.Ok(), TextManager.OperationCompleted(), false, false);
        }
        else
        {
            GenericWindow resultWindow = Instantiate(completedWindow);
            resultWindow.PrintOnWindow(TextManager.Warning(), TextManager.OperationFailed(), false, false);
        }
    }
}
