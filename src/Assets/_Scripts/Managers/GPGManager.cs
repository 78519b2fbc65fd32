/*
 * Wraps Google Play Games in one persistent instance. It activates the platform, signs in at start
 * when the stored option allows, and offers sign-in and sign-out, achievements, leaderboards and
 * cloud save. OptionsService.LoginWithSocialPlatform keeps the outcome of each sign-in or
 * sign-out, so the next launch repeats the player's choice. Cloud upload and download both report
 * through CloudOperationCompleted, which passes the result to the window in the current scene.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GPGManager : MonoBehaviour
{
    private static GPGManager instance;

    public static GPGManager Instance { get { return instance; } }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;
        // Only the surviving instance activates the platform, because duplicates return earlier.
        PlayGamesPlatform.Activate();
    }

    private void Start()
    {
        // Signs in by itself unless the player signed out last time
        if (OptionsService.LoginWithSocialPlatform)
        {
            Login();
        }
    }

    public bool Authenticated
    {
        get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
    }

    public string UserName
    {
        get { return PlayGamesPlatform.Instance.GetUserDisplayName(); }
    }

    private void Login()
    {
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            // A failed sign-in also clears the option, so automatic sign-in stops until the player
            // signs in successfully.
            OptionsService.LoginWithSocialPlatform = success;
            Debug.Log(success ? "GPG signed in as " + UserName : "GPG sign in failed");
        });
    }

    // Login / logout button of GPGWindowCanvas
    public void LoginButton()
    {
        if (Authenticated)
        {
            PlayGamesPlatform.Instance.SignOut();
            OptionsService.LoginWithSocialPlatform = false;
        }
        else
        {
            Login();
        }
    }

    public void ShowAchievements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    public void ShowLeaderboards()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public bool UploadCloudButtonIsOk()
    {
        return Authenticated && SaveService.SavegameExists();
    }

    public bool DownloadCloudButtonIsOk()
    {
        return Authenticated;
    }

    // The local saved game goes to the cloud slot
    public void UploadToCloud()
    {
        Game game = SaveService.LoadGame();
        // A missing or unloadable local save reports failure without calling the platform.
        byte[] data = game != null ? game.ToJsonBytes() : null;
        if (data == null)
        {
            CloudOperationCompleted(false);
            return;
        }
        PlayGamesPlatform.Instance.SaveToCloud(data, CloudOperationCompleted);
    }

    // The cloud slot becomes the local saved game
    public void DownloadFromCloud()
    {
        PlayGamesPlatform.Instance.LoadFromCloud((bool success, byte[] data) =>
        {
            bool isOk = false;
            try
            {
                // Short-circuiting means SaveFromCloud runs only on a successful, non-empty
                // download, and a null result from it counts as failure.
                isOk = success && data != null && data.Length > 0 && SaveService.SaveFromCloud(data) != null;
            }
            catch (UnityException e)
            {
                // Only UnityException is caught here; after it, failure is still reported.
                Debug.LogError("GPG download from cloud failed: " + e.Message);
            }
            CloudOperationCompleted(isOk);
        });
    }

    // The window that started the operation waits for its result
    private void CloudOperationCompleted(bool isOk)
    {
        // Any scene other than the main menu sends the result to EndDayManager.
        if (SceneManager.GetActiveScene().name == LevelManager.SceneNames.AA_MainMenu.ToString())
        {
            FindObjectOfType<GPGWindowCanvas>().GPGOperationSuccesful(isOk);
        }
        else
        {
            FindObjectOfType<EndDayManager>().GPGOperationSuccesful(isOk);
        }
    }
}
