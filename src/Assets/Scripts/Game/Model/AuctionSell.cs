using UnityEngine;

/// <summary>
/// SerializeField keeps both private fields in Unity serialization while the properties give access
/// to them.
/// </summary>
[System.Serializable]
public class AuctionSell
{
    [SerializeField] private InventoryItem itemOnAuction;
    [SerializeField] private int itemOnAcutionSellingPrice;

    public AuctionSell()
    {
    }

    public InventoryItem ItemOnAuction
    {
        get { return itemOnAuction; }
        set { itemOnAuction = value; }
    }

    public int ItemOnAcutionSellingPrice
    {
        get { return itemOnAcutionSellingPrice; }
        set { itemOnAcutionSellingPrice = value; }
    }
}
