/*
 * Shows a reusable confirmation window whose title, description and OK action are chosen by one of
 * the Initialize methods. Awake caches the Title and Description Text children, so an Initialize
 * call must come after Awake. The Initialize call records which case applies and fills both texts
 * from TextManager. OkButton then switches on that recorded case to run the matching action and
 * destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is a kind of Command Object
/// </summary>
public class GenericOkCancelWindowCanvas : MonoBehaviour
{
    enum SpecificWindowInitialization
    {
        GPG_DOWNLOAD_OVERRIDE_LOCAL_SAVE,
        MAIN_MENU_OVERRIDE_SAVE
    }

    /// <summary>
    /// Null until an Initialize method runs; in that state OkButton throws before reaching Destroy,
    /// so the window stays open.
    /// </summary>
    private SpecificWindowInitialization? specificWindowInitialization = null;
    private Text titleText;
    private Text descriptionText;

    private void Awake()
    {
        titleText = transform.Find("GenericWindow/Title").GetComponent<Text>();
        descriptionText = transform.Find("GenericWindow/Description").GetComponent<Text>();
    }

    public void InitializeForGPGDownloadOverrideLocalSave()
    {
        specificWindowInitialization = SpecificWindowInitialization.GPG_DOWNLOAD_OVERRIDE_LOCAL_SAVE;
        titleText.text = TextManager.GPGCloudDownloadOverrideSaveTitle();
        descriptionText.text = TextManager.GPGCloudDownloadOverrideSaveDescription();
    }

    public void InitializeForMainMenuOverrideSave()
    {
        specificWindowInitialization = SpecificWindowInitialization.MAIN_MENU_OVERRIDE_SAVE;
        titleText.text = TextManager.MainMenuOverrideSaveTitle();
        descriptionText.text = TextManager.MainMenuOverrideSaveDescription();
    }

    public void OkButton()
    {
        switch (specificWindowInitialization)
        {
            case SpecificWindowInitialization.MAIN_MENU_OVERRIDE_SAVE:
                FindObjectOfType<MainMenuManager>().StartGame(forceNewGame: true);
                break;
            case SpecificWindowInitialization.GPG_DOWNLOAD_OVERRIDE_LOCAL_SAVE:
                FindObjectOfType<GPGWindowCanvas>().DownloadFromCloud(goAnyway: true);
                break;
            default:
                throw new UnityException("SpecificWindowInitialization unknown in GenericOkCancelWindowCanvas!");
        }

        Destroy(gameObject);
    }
}
