/*
 * The type of an auction and how many items it has, kept in serialized fields so Unity can store
 * them. ToString prints both in one bracketed line, as "[AuctionEvent: AuctionType=…,
 * ItemsNumber=3]".
 */
using UnityEngine;

[System.Serializable]
public class AuctionEvent
{
    [SerializeField] private AuctionType auctionType;
    [SerializeField] private int itemsNumber;

    public AuctionEvent()
    {
    }

    public AuctionType AuctionType
    {
        get { return auctionType; }
        set { auctionType = value; }
    }

    public int ItemsNumber
    {
        get { return itemsNumber; }
        set { itemsNumber = value; }
    }

    public override string ToString()
    {
        return string.Format("[AuctionEvent: AuctionType={0}, ItemsNumber={1}]", auctionType, itemsNumber);
    }
}
