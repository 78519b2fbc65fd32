/*
 * Holds the catalogue data of one rentable shop: fame points, inventory size, working locations,
 * queue size, position, prices and sprite, keyed by Id as the SQLite primary key. Every stored
 * property reads or writes its field with no checks. PremiumOnly is computed from famePoints and
 * marked Ignore, so SQLite reads and writes no column for it.
 */
using UnityEngine;
using SQLite;

[System.Serializable]
public class BaseShop
{
    [SerializeField] private int id;
    [SerializeField] private int famePoints;
    [SerializeField] private int inventorySize;
    [SerializeField] private int workingLocations;
    [SerializeField] private int maximumQueueSize;
    [SerializeField] private Position position;
    /// <summary>
    /// Price and weeklyPrice are separate values; nothing in this class derives one from the other.
    /// </summary>
    [SerializeField] private int price;
    [SerializeField] private int weeklyPrice;
    /// <summary>
    /// Passed by ShopAsset.SetSprite to AssetBundleManager.GetShopSprite.
    /// </summary>
    [SerializeField] private string spriteName;

    public BaseShop()
    {
    }

    [PrimaryKey]
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int FamePoints
    {
        get { return famePoints; }
        set { famePoints = value; }
    }

    public int InventorySize
    {
        get { return inventorySize; }
        set { inventorySize = value; }
    }

    public int WorkingLocations
    {
        get { return workingLocations; }
        set { workingLocations = value; }
    }

    public int MaximumQueueSize
    {
        get { return maximumQueueSize; }
        set { maximumQueueSize = value; }
    }

    public Position Position
    {
        get { return position; }
        set { position = value; }
    }

    public int Price
    {
        get { return price; }
        set { price = value; }
    }

    public int WeeklyPrice
    {
        get { return weeklyPrice; }
        set { weeklyPrice = value; }
    }

    public string SpriteName
    {
        get { return spriteName; }
        set { spriteName = value; }
    }

    // Shops above the lite fame limit can be rented only in the premium version
    [Ignore]
    public bool PremiumOnly
    {
        // The comparison is strict: a shop whose fame points equal MAXIMUM_SHOP_POINTS_LITE can
        // still be rented in the lite version.
        get { return famePoints > PCLevelMethods.MAXIMUM_SHOP_POINTS_LITE; }
    }

    public override string ToString()
    {
        // Prints every stored field except SpriteName.
        return string.Format("[BaseShop: Id={0}, FamePoints={1}, InventorySize={2}, WorkingLocations={3}, MaximumQueueSize={4}, Position={5}, Price={6}, WeeklyPrice={7}]",
            id, famePoints, inventorySize, workingLocations, maximumQueueSize, position, price, weeklyPrice);
    }
}
