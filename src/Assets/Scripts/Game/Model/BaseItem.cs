/*
 * Holds the catalogue data of one kind of item: its price, rarity, range of years and sprite name,
 * keyed by Id as the SQLite primary key. Fields are serialized by Unity, and each property reads
 * or writes its field directly with no checks.
 */
using UnityEngine;
using SQLite;

[System.Serializable]
public class BaseItem
{
    [SerializeField] private int id;
    [SerializeField] private int price;
    [SerializeField] private Rarity rarity;
    [SerializeField] private int yearMin;
    [SerializeField] private int yearMax;
    /// <summary>
    /// The key that AssetBundleManager.GetItemSprite looks up; ItemAsset and ShopAsset pass it to
    /// draw the item.
    /// </summary>
    [SerializeField] private string spriteName;

    public BaseItem()
    {
    }

    [PrimaryKey]
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int Price
    {
        get { return price; }
        set { price = value; }
    }

    public Rarity Rarity
    {
        get { return rarity; }
        set { rarity = value; }
    }

    public int YearMin
    {
        get { return yearMin; }
        set { yearMin = value; }
    }

    public int YearMax
    {
        get { return yearMax; }
        set { yearMax = value; }
    }

    public string SpriteName
    {
        get { return spriteName; }
        set { spriteName = value; }
    }

    public override string ToString()
    {
        // Lists all six fields in declaration order.
        return string.Format("[BaseItem: Id={0}, Price={1}, Rarity={2}, YearMin={3}, YearMax={4}, SpriteName={5}]", id, price, rarity, yearMin, yearMax, spriteName);
    }
}
