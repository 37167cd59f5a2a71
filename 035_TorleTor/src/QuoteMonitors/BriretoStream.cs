using TorleTor.QuoteMonitors;
using BrireTo;
using BrireTo.Docking.WinForms;
using System.Windows;

namespace TorleTor.QuoteMonitors
{
    /// <summary>
    /// Quote monitor for the stream provider; 47 must match the id in BriretoStreamAccountSwitch.
    /// </summary>
    class BriretoStream : BrireTo.Shared.PersistentQuoteMonitorWindow
    {
        protected override string WindowTitle => "Stream";

        protected override IDataProvider GetDataProvider()
        {
            // The same provider id serves both data and execution, so quotes and orders go through
            // one connection.
            return BrireTo.Shared.Global.Framework.ProviderManager.GetDataProvider(47);
        }

        protected override IExecutionProvider GetExecutionProvider()
        {
            return BrireTo.Shared.Global.Framework.ProviderManager.GetExecutionProvider(47);
        }
    }
}
