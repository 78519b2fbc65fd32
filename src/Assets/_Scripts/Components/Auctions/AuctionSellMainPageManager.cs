/*
 * Shows the player's sellable inventory four items per page in four fixed slot objects and lets
 * the player pick one to put up for auction. Initialize loads the list once and computes the page
 * count. The page buttons move currentPage and refill the slots, and each slot remembers the
 * inventory id of the item it shows. Picking a slot stores its index and asks the parent canvas
 * manager for a confirmation popup. SellItem then reads that stored index, generates a buyer NPC,
 * prices the auction from the NPC's final price and removes the item from the shop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AuctionSellMainPageManager : MonoBehaviour
{
    /// <summary>
    /// Must match the four slot fields and the cases handled in the three position switches below;
    /// a larger value makes GetItemAssetByPosition return null for the extra positions.
    /// </summary>
    private const int VISIBLE_ITEMS_PER_PAGE = 4;
    private int pageTotal;
    /// <summary>
    /// One-based, so page 1 covers list indices 0 to 3.
    /// </summary>
    private int currentPage = 1;

    private List<InventoryItem> sellableItemsList;

    private int currentMaxItemDisplayed = -1;


    [SerializeField] private GameObject itemAsset0;
    [SerializeField] private GameObject itemAsset1;
    [SerializeField] private GameObject itemAsset2;
    [SerializeField] private GameObject itemAsset3;

    private string invItemId0;
    private string invItemId1;
    private string invItemId2;
    private string invItemId3;

    [SerializeField] private GameObject nextItemsButton;
    [SerializeField] private GameObject prevItemsButton;

    /// <summary>
    /// Slot index chosen by SellItemButton, read later by SellItem once the popup is confirmed.
    /// </summary>
    private int positionToBeSold;

    AuctionCanvasManager auctionManager;

    /// <summary>
    /// Bounds of the random multiplier that GetNpcMaxBid applies to the buyer NPC's final price.
    /// </summary>
    private const float FINAL_PRICE_PERCENTAGE_MIN = 1.05f;
    private const float FINAL_PRICE_PERCENTAGE_MAX = 1.2f;

    public void Initialize()
    {
        auctionManager = GetComponentInParent<AuctionCanvasManager>();
        // The list is fetched once here, and later page changes reuse this same list rather than
        // asking the shop again.
        sellableItemsList = ShopManager.Instance.GetSellableItemsList(true);
        if (sellableItemsList.Count == 0)
        {
            // An empty list would give zero pages, so the page refuses to open with nothing to
            // sell.
            throw new UnityException("Initializing AuctionSell with 0 items!");
        }

        // Example: 9 items give 9 / 4 = 2.25, rounded up to 3 pages, with the last page holding a
        // single item.
        pageTotal = Mathf.CeilToInt((float)sellableItemsList.Count / VISIBLE_ITEMS_PER_PAGE);
        PopulateMainPage();

        // With 1 to 4 items there is one page, so currentPage already equals pageTotal and Next
        // starts disabled.
        nextItemsButton.GetComponent<Button>().interactable = currentPage != pageTotal;
        prevItemsButton.GetComponent<Button>().interactable = false;
    }

    private void PopulateMainPage()
    {
        // Hiding all four slots first keeps the unused slots of a partial last page hidden.
        ClearAllItems();

        // Example: on page 3 with 9 items, it starts at 8 and maxPageIt is min(12, 9) = 9, so only
        // slot 0 is filled, with item 8.
        int it = VISIBLE_ITEMS_PER_PAGE * (currentPage - 1);
        int maxPageIt = Mathf.Min(it + VISIBLE_ITEMS_PER_PAGE, sellableItemsList.Count);
        int itemPosition = 0;

        for (; it < maxPageIt; it++)
        {
            PopulateItemAsset(itemPosition, sellableItemsList.ElementAt(it));
            itemPosition++;
        }
    }

    private bool StillItemsToBeDisplayed(int positionInPage)
    {
        return positionInPage < VISIBLE_ITEMS_PER_PAGE && currentMaxItemDisplayed < (sellableItemsList.Count - 1);
    }

    private void PopulateItemAsset(int position, InventoryItem inventoryItem)
    {
        GameObject itemAsset = GetItemAssetByPosition(position);

        itemAsset.SetActive(true);
        // Each slot object must have children named Image, Text, StampFake and StampExpert,
        // because Find returns null otherwise.
        itemAsset.transform.Find("Image").GetComponent<Image>().sprite = AssetBundleManager.Instance.GetItemSprite(inventoryItem.Item.BaseItem.SpriteName);
        itemAsset.transform.Find("Text").GetComponent<Text>().text = TextManager.ScannedItemDescription(inventoryItem.Item, inventoryItem.EstimatedPrice, inventoryItem.Payed);
        itemAsset.transform.Find("StampFake").gameObject.SetActive(inventoryItem.IdentifiedAsCounterfeit);
        itemAsset.transform.Find("StampExpert").gameObject.SetActive(inventoryItem.EstimatedByExpert);
        
        // Items flagged as counterfeit are still shown, but their sell button is disabled.
        itemAsset.GetComponentInChildren<Button>().interactable = !inventoryItem.IdentifiedAsCounterfeit;
        // The id is kept so SellItem can look the item up again after the popup is confirmed.
        SetInvItemId(position, inventoryItem.Id);
    }

    private void SetInvItemId(int position, string id)
    {
        switch (position)
        {
            case 0:
                invItemId0 = id;
                break;
            case 1:
                invItemId1 = id;
                break;
            case 2:
                invItemId2 = id;
                break;
            case 3:
                invItemId3 = id;
                break;
            default:
                Debug.LogError("SetInvItemId - posizione " + position + " non gestita.");
                break;
        }
    }

    private string GetInvItemId(int position)
    {
        switch (position)
        {
            case 0:
                return invItemId0;
            case 1:
                return invItemId1;
            case 2:
                return invItemId2;
            case 3:
                return invItemId3;
            default:
                Debug.LogError("SetInvItemId - posizione " + position + " non gestita.");
                return string.Empty;
        }
    }

    private void ClearAllItems()
    {
        for(int i = 0; i < VISIBLE_ITEMS_PER_PAGE; i++)
        {
            GameObject itemAsset = GetItemAssetByPosition(i);
            itemAsset.SetActive(false);
        }
    }

    private GameObject GetItemAssetByPosition(int position)
    {
        switch (position)
        {
            case 0:
                return itemAsset0;
            case 1:
                return itemAsset1;
            case 2:
                return itemAsset2;
            case 3:
                return itemAsset3;
            default:
                Debug.LogError("ItemAssetPosition " + position + " non gestita");
                return null;
        }
    }

    public void NextItemsPageButton()
    {
        // There is no upper-bound check here; the interactable state set below is what keeps the
        // player from going past pageTotal.
        currentPage++;
        PopulateMainPage();

        nextItemsButton.GetComponent<Button>().interactable = currentPage != pageTotal;
        prevItemsButton.GetComponent<Button>().interactable = true;
    }

    public void PrevItemsPageButton()
    {
        currentPage--;
        PopulateMainPage();

        nextItemsButton.GetComponent<Button>().interactable = true;
        prevItemsButton.GetComponent<Button>().interactable = currentPage != 1;
    }

    public void SellItemButton(int position)
    {
        // Nothing is sold yet, because the index waits for the popup's answer.
        positionToBeSold = position;

        auctionManager.SellItemPopup();
    }

    public void SellItem()
    {
        // This resolves the id stored for the slot, so it refers to whatever item that slot showed
        // when the page was last filled.
        InventoryItem item = ShopManager.Instance.GetInventoryItem(GetInvItemId(positionToBeSold));
        NPC npc = GenerateNewAuctionNPC(GameManager.Instance.Game.Level, item.Item);

        AuctionSell auctionSell = new AuctionSell();
        auctionSell.ItemOnAuction = item;
        // The selling price is fixed at this point, taken from the generated buyer's final price.
        auctionSell.ItemOnAcutionSellingPrice = GetNpcMaxBid(npc.FinalPrice);

        GameManager.Instance.Game.CurrentAuctionSell = auctionSell;
        
        // The item stays reachable through CurrentAuctionSell after it leaves the shop inventory.
        ShopManager.Instance.RemoveItem(item);
        auctionManager.SellItemOkPopup();
    }


    public static NPC GenerateNewAuctionNPC(PCLevel level, Item item)
    {
        return NPCGeneratorService.generateNewNPC(level, NPCType.BUYER, item);
    }

    /// <summary>
    /// Example: a final price of 200 times a random factor of 1.1 gives 220 after the ceiling, and
    /// that value is passed to Utils.GetPriceRoundedByIncrement.
    /// </summary>
    public static int GetNpcMaxBid(int npcFinalPrice)
    {
        return Utils.GetPriceRoundedByIncrement(Mathf.CeilToInt(npcFinalPrice * Random.Range(FINAL_PRICE_PERCENTAGE_MIN, FINAL_PRICE_PERCENTAGE_MAX)), 0, true);
    }

    public void CloseAuctionMainPage()
    {
        auctionManager.QuitAuctionMainPagePopup();
    }
}
