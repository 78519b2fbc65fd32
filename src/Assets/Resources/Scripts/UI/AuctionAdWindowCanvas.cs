/*
 * Shows a window that offers a rewarded ad to unlock an auction. Initialize stores the
 * AuctionAdAsset and fills the title and description from its auction event and the game's level.
 * OkButton asks AdsManager to show the ad for that auction type. The outcome is handled by
 * AuctionEventAdIsOK, which closes the window and, unless the close button was used, opens the
 * auction, or by AuctionEventAdIsNotOK, which stacks a connection-problem window on top.
 */
using UnityEngine;
using UnityEngine.UI;

public class AuctionAdWindowCanvas : MonoBehaviour
{
    /// <summary>
    /// Guards against double presses. OkButton clears it as soon as the ad call returns, so the ad
    /// can be asked for again. CancelButton leaves it set because the window is being destroyed.
    /// </summary>
    private bool buttonPressed;

    [SerializeField]
    private GameObject auctionNotOkWindowPrefab;
    [SerializeField]
    private GameObject auctionCanvasPrefab;

    private AuctionAdAsset auctionAd;

    public void Initialize(AuctionAdAsset auctionAd)
    {
        this.auctionAd = auctionAd;
        transform.Find("GenericWindow/Title").GetComponent<Text>().text = TextManager.GetAuctionAdTitle(auctionAd.AuctionEvent.AuctionType);
        transform.Find("GenericWindow/Description").GetComponent<Text>().text = TextManager.GetAuctionAdDescription(auctionAd.AuctionEvent, false, GameManager.Instance.Game.Level);
    }

    public void OkButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            AdsManager.Instance.ShowRewardedAdForAuction(auctionAd.AuctionEvent.AuctionType);
            buttonPressed = false;
        }
    }

    public void AuctionEventAdIsOK(bool byCloseButton = false)
    {
        // Destroy takes effect only at the end of the frame, so the steps below still run on this
        // object's fields.
        Destroy(gameObject);

        // With byCloseButton true the window only closes: the ad button stays and no auction
        // opens.
        if (!byCloseButton)
        {
            // The ad is used: the auction opens once
            auctionAd.XText.SetActive(true);
            auctionAd.AdButtonObject.SetActive(false);
            Instantiate(auctionCanvasPrefab).GetComponent<AuctionCanvasManager>().Initialize(auctionAd.AuctionEvent);
        }
    }

    public void AuctionEventAdIsNotOK()
    {
        // This window stays open under the connection window, tagged AUCTION_BUY_AD.
        GameObject connectionWindow = Instantiate(auctionNotOkWindowPrefab);
        connectionWindow.GetComponent<ConnectionProblemWindowCanvas>().Initialize(ConnectionGamePhase.AUCTION_BUY_AD);
    }

    public void CancelButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            Destroy(gameObject);
        }
    }
}
