/*
 * Ad entry for an auction event: Initialize keeps the event and sets the title and button label
 * from its auction type, Start caches the button and X text and hides the latter. AdButton plays
 * the click sound and opens the auction ad window, passing it this component so the window can
 * read the event and both cached objects through the getters.
 */
using UnityEngine;
using UnityEngine.UI;

public class AuctionAdAsset : MonoBehaviour
{
    [SerializeField]
    private GameObject auctionAdWindowPrefab;

    private AuctionEvent auctionEvent;
    private GameObject adButtonObject, xText;
    private AudioSource sfx;

    private bool buttonPressed = false;

    private void Start()
    {
        sfx = GetComponent<AudioSource>();
        adButtonObject = transform.Find("AdButton").gameObject;
        xText = transform.Find("XText").gameObject;
        xText.SetActive(false);
    }

    public void Initialize(AuctionEvent auctionEvent)
    {
        this.auctionEvent = auctionEvent;
        transform.Find("Title").GetComponent<Text>().text = TextManager.GetAuctionAdTitle(auctionEvent.AuctionType);
        // Looks the button up by name, since adButtonObject is only filled in Start.
        transform.Find("AdButton").GetComponentInChildren<Text>().text = TextManager.GetAuctionAdButtonLabel(auctionEvent.AuctionType);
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
            GameObject auctionAdWindow = Instantiate(auctionAdWindowPrefab);
            // The window gets the component, not just the event, so it also reaches the button and
            // X text.
            auctionAdWindow.GetComponent<AuctionAdWindowCanvas>().Initialize(this);
            buttonPressed = false;
        }
    }

    #region Getters
    public AuctionEvent AuctionEvent
    {
        get
        {
            return auctionEvent;
        }
    }

    public GameObject AdButtonObject
    {
        get
        {
            return adButtonObject;
        }
    }

    public GameObject XText
    {
        get
        {
            return xText;
        }
    }
    #endregion
}
