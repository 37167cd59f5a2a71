namespace BrireTo.Controls.TradingTools
{
    /// <summary><c>NewOrderFormEventHandler</c> is a delegate which is triggered when new orders are send from the <c>NewOrderForm</c>.</summary>
    public delegate void NewOrderFormEventHandler(object sender, NewOrderFormEventArgs args);
}
