/*
 * Holds the state of one trade as plain properties with no logic of their own. The state covers
 * the current offer, the PC's offer, an offer count, and flags for a deal, no deal, a last call,
 * an item identified as fake, and WtfAreUKiddingMe. Callers set and read these fields as the trade
 * goes on.
 */
using System;

[Serializable]
public class Trade
{
    /// <summary>
    /// Both offers start at -1 and keep that value until a caller assigns one.
    /// </summary>
    private Int32 offer = -1;
    private Int32 pcOffer = -1;
    private bool deal;
    private bool noDeal;
    private bool identifiedAsFake;
    private bool lastCall;
    private Int32 offerCount;
    private bool wtfAreUKiddingMe;
    public Trade()
    {
    }

    public bool Deal
    {
        get
        {
            return deal;
        }

        set
        {
            deal = value;
        }
    }

    public bool NoDeal
    {
        get
        {
            return noDeal;
        }

        set
        {
            noDeal = value;
        }
    }

    public bool IdentifiedAsFake
    {
        get
        {
            return identifiedAsFake;
        }

        set
        {
            identifiedAsFake = value;
        }
    }

    public bool LastCall
    {
        get
        {
            return lastCall;
        }

        set
        {
            lastCall = value;
        }
    }

    public Int32 Offer
    {
        get
        {
            return offer;
        }

        set
        {
            offer = value;
        }
    }

    public Int32 PcOffer
    {
        get
        {
            return pcOffer;
        }

        set
        {
            pcOffer = value;
        }
    }

    public Int32 OfferCount
    {
        get
        {
            return offerCount;
        }

        set
        {
            offerCount = value;
        }
    }

    public bool WtfAreUKiddingMe { get => wtfAreUKiddingMe; set => wtfAreUKiddingMe = value; }

    /// <summary>
    /// The text leaves out PcOffer, OfferCount, IdentifiedAsFake and WtfAreUKiddingMe.
    /// </summary>
    public override String ToString()
    {
        return "[Trade: Deal=" + deal
                + ", NoDeal=" + noDeal
                + ", LastCall=" + lastCall
                + ", Offer=" + offer
                + "]";
    }
}
