/*
 * Draws the rented shop's sprite and the unlocked inventory items on its display slots. SetSprite
 * rebuilds the list from the game's inventory and runs on Start. AddSprite and RemoveSprite keep
 * the list in step with single changes. All three redraw through ShowItems, passing how many slots
 * may hold a stale sprite so those get cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopAsset : MonoBehaviour
{
    // Items on display in the shop (inventory items that are not locked), one slot each
    private List<Item> displayedItems = new List<Item>();

    private void Start()
    {
        SetSprite();
    }

    public void SetSprite()
    {
        Shop shop = GameManager.Instance.Game.Shop;
        GetComponent<SpriteRenderer>().sprite = AssetBundleManager.Instance.GetShopSprite(shop.BaseShop.SpriteName);

        // Remembers how many slots were filled before. If the list shrinks, for example from 5 to
        // 3 items, ShowItems still visits slots 3 and 4 and clears them.
        int previousCount = displayedItems.Count;
        displayedItems.Clear();
        foreach (InventoryItem inventoryItem in shop.InventoryList)
        {
            if (!inventoryItem.Locked)
            {
                displayedItems.Add(inventoryItem.Item);
            }
        }
        ShowItems(previousCount);
    }

    public void AddSprite(Item item)
    {
        // Items already on display are ignored, so the same item never takes two slots.
        if (!displayedItems.Contains(item))
        {
            displayedItems.Add(item);
            // The new item is last, so redrawing up to the new count fills its slot.
            ShowItems(displayedItems.Count);
        }
    }

    public void RemoveSprite(Item item)
    {
        // Remove shifts later items down one slot, and count + 1 also clears the slot that was
        // last. For example, removing the 2nd of 4 items redraws slots 0 to 2 and empties slot 3.
        if (displayedItems.Remove(item))
        {
            ShowItems(displayedItems.Count + 1);
        }
    }

    // Fills the first slots with the displayed items and empties the others up to slotCount
    private void ShowItems(int slotCount)
    {
        // Goes up to whichever is larger, the slots to clear or the items, so items are always
        // drawn even when slotCount is smaller.
        for (int i = 0; i < Mathf.Max(slotCount, displayedItems.Count); i++)
        {
            Sprite sprite = i < displayedItems.Count ? AssetBundleManager.Instance.GetItemSprite(displayedItems[i].BaseItem.SpriteName) : null;
            // Every index reached needs a child named Items/Item<i>. An index with no such child
            // makes Find return null and the call fails.
            transform.Find("Items/Item" + i).GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }

    // Background of the OPEN sign
    public void ShowCartelloBackgroud()
    {
        // Needs a child named CartelloBackground.
        transform.Find("CartelloBackground").gameObject.SetActive(true);
    }

    public void HideCartelloBackgroud()
    {
        transform.Find("CartelloBackground").gameObject.SetActive(false);
    }
}
