/*
 * Ad entry for a direct event: Initialize keeps the event and shows its title, and AdButton plays
 * the click sound and opens the event ad window with the event itself rather than this asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventAdAsset : MonoBehaviour
{
    [SerializeField]
    private GameObject eventAdWindowPrefab;

    private DirectEvent directEvent;
    private AudioSource sfx;

    private bool buttonPressed = false;

    private void Start()
    {
        // The click sound comes from an AudioSource on this object, cached once.
        sfx = GetComponent<AudioSource>();
    }

    public void Initialize(DirectEvent directEvent)
    {
        this.directEvent = directEvent;
        transform.Find("Title").GetComponent<Text>().text = TextManager.DirectEventTitle(directEvent);
    }

    /// <summary>
    /// Pops up ad window
    /// </summary>
    public void AdButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            Utils.PlayEffectAudioSource(sfx);
            GameObject eventAdWindow = Instantiate(eventAdWindowPrefab);
            eventAdWindow.GetComponent<EventAdWindowCanvas>().Initialize(directEvent);
            buttonPressed = false;
        }
    }
}
