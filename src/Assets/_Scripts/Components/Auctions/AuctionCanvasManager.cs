/*
 * Hosts a single auction. Initialize opens the buy or the sell page according to AuctionType and
 * hides the one popup that both pages share. Each popup stores the action its OK button will run,
 * so the next step (selling, moving to the next item, closing) happens only after the player
 * dismisses it. Closing destroys this whole canvas together with its pages.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AuctionCanvasManager : MonoBehaviour
{
    private AuctionSellMainPageManager sellMainPage;
    private AuctionBuyMainPageManager buyMainPage;
    private GameObject popup;
    /// <summary>
    /// There is only one popup, so each ShowPopup replaces any pending action. A null action means
    /// OK just hides the popup.
    /// </summary>
    private Action popupOkAction;

    public void Initialize(AuctionEvent auctionEvent)
    {
        // Must be found before anything else, because every popup method uses it.
        popup = transform.Find("Popup").gameObject;
        popup.SetActive(false);

        switch (auctionEvent.AuctionType)
        {
            case AuctionType.TO_BUY:
                AnalyticsService.AuctionBuyStartSession();
                buyMainPage = transform.Find("BuyMainPage").GetComponent<AuctionBuyMainPageManager>();
                buyMainPage.gameObject.SetActive(true);
                buyMainPage.Initialize(auctionEvent);
                break;
            case AuctionType.TO_SELL:
                AnalyticsService.AuctionSellStartSession();
                sellMainPage = transform.Find("SellMainPage").GetComponent<AuctionSellMainPageManager>();
                sellMainPage.gameObject.SetActive(true);
                sellMainPage.Initialize();
                break;
            default:
                Debug.LogError("AuctionCanvasManager - no auction page for AuctionType " + auctionEvent.AuctionType);
                Destroy(gameObject);
                break;
        }
    }

    public void SellItemPopup()
    {
        // Valid only in a sell auction, since sellMainPage is set only for TO_SELL.
        ShowPopup(TextManager.GetAuctionWantToSellThisItemTitle(), TextManager.GetAuctionWantToSellThisItemDescription(), true, sellMainPage.SellItem);
    }

    public void SellItemOkPopup()
    {
        ShowPopup(TextManager.GetAuctionItemSoldOnAuctionTitle(), TextManager.GetAuctionItemSoldOnAuctionDescription(), false, CloseAuction);
    }

    public void QuitAuctionMainPagePopup()
    {
        ShowPopup(TextManager.GetAuctionWantToQuitTitle(), TextManager.GetAuctionWantToQuitDescription(), true, CloseAuction);
    }

    public void BidRefusedPopup(string description)
    {
        ShowPopup(TextManager.OhNo(), description, false, null);
    }

    // After the last item the auction closes
    public void AuctionEndedPopup(int currentBid, string currentBidder, bool lastItem)
    {
        // The cast gives both branches the type Action. The branch that is not the last needs
        // buyMainPage, which only a buy auction sets.
        ShowPopup(TextManager.AuctionEndedTitle(), TextManager.AuctionEndedDescription(currentBid, currentBidder), false, lastItem ? (Action)CloseAuction : buyMainPage.NextItem);
    }

    public void QuitAuctionBuyPagePopup()
    {
        ShowPopup(TextManager.AuctionSureToExitTitle(), TextManager.AuctionSureToExitDescription(), true, CloseAuction);
    }

    private void ShowPopup(string title, string description, bool cancellable, Action okAction)
    {
        popupOkAction = okAction;
        popup.transform.Find("Title").GetComponent<Text>().text = title;
        popup.transform.Find("Description").GetComponent<Text>().text = description;
        // In a cancellable popup, Cancel hides the popup and drops the stored action.
        popup.transform.Find("CancelButton").gameObject.SetActive(cancellable);
        popup.SetActive(true);
        Utils.PlayEffectAudioSource(GetComponent<AudioSource>());
    }

    public void PopupOkButton()
    {
        popup.SetActive(false);
        // The popup is hidden before the action runs, so an action that opens another popup leaves
        // that one visible.
        popupOkAction?.Invoke();
    }

    public void PopupCancelButton()
    {
        popup.SetActive(false);
    }

    private void CloseAuction()
    {
        Destroy(gameObject);
    }
}
