/*
 * Displays a popup with a title and description, optionally plays its AudioSource, and can open a
 * second "next level reached" popup when OK is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericWindow : MonoBehaviour
{
    [SerializeField]
    private AudioClip specialBlip;

    /// <summary>
    /// Set by PrintOnWindow; when true, OkButton opens the follow-up popup.
    /// </summary>
    private bool doNextLevelMessage;

    public void PrintOnWindow(string title, string description, bool makeSound = false, bool nextLvlMessage = false)
    {
        doNextLevelMessage = nextLvlMessage;
        if (makeSound)
            Utils.PlayEffectAudioSource(gameObject.GetComponent<AudioSource>());
        SetTitle(title);
        SetDescription(description);
    }

    private void SetTitle(string text)
    {
        transform.Find("GenericWindow/Title").GetComponent<Text>().text = text;
    }

    private void SetDescription(string text)
    {
        transform.Find("GenericWindow/Description").GetComponent<Text>().text = text;
    }

    public void DisableOkButton()
    {
        transform.Find("GenericWindow/XButton").GetComponent<Button>().interactable = false;
    }

    public void OkButton()
    {
        // Destroy takes effect at the end of the frame, so the code below still runs on this
        // component.
        Destroy(gameObject);

        if (doNextLevelMessage)
        {
            GameObject popup = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
            popup.GetComponent<AudioSource>().clip = specialBlip;
            // The follow-up is printed without the next-level flag, so the chain stops after one
            // extra window.
            popup.GetComponent<GenericWindow>().PrintOnWindow(TextManager.NextLevelReachedTitle(), TextManager.NextLevelReachedDescription(), true);
        }
    }
}
