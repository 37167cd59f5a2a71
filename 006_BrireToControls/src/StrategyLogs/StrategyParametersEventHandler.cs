namespace BrireTo.Controls.StrategyLogs
{
    /// <summary>The StrategyParametersEventHandler</summary>
    public delegate void StrategyParametersEventHandler(object sender, StrategyParametersEventArgs args);
}
