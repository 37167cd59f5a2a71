namespace BrireTo.Controls.Portfolios
{
    /// <summary>PortfolioNameEventHandler</summary>
    public delegate void PortfolioNameEventHandler(object sender, PortfolioNameEventArgs args);
}
