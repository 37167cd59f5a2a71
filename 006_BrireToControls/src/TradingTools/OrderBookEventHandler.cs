namespace BrireTo.Controls.TradingTools
{
    /// <summary>The OrderBookEventHandler</summary>
    public delegate void OrderBookEventHandler(object sender, OrderBookEventArgs args);
}
