/// <summary>
/// Selects the page AuctionCanvasManager opens: buying or selling.
/// </summary>
public enum AuctionType
{
    TO_BUY, TO_SELL
}
