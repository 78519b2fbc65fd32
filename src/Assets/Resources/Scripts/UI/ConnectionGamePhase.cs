/// <summary>
/// Names where a connection-problem window was raised from; the auction ad window passes
/// AUCTION_BUY_AD.
/// </summary>
public enum ConnectionGamePhase
{
    AUCTION_BUY_AD, END_DAY_AD, RENT_SHOP_AD, REWARD_AD
}
