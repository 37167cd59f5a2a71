using BrireTo.Controls.TradingTools;
using BrireTo.Strategy_;

namespace BrireTo.Shared
{
	public partial class QuoteMonitorWindow : DockWindow
	{
		public QuoteMonitorWindow()
		{
		  InitializeComponent();
		  quoteMonitor.ViewChart += new OrderBookEventHandler(QuoteMonitor_ViewChart);
		  quoteMonitor.ViewOrderBook += new OrderBookEventHandler(QuoteMonitor_ViewOrderBook);
		  quoteMonitor.ViewNewOrderForm += new NewOrderFormEventHandler(QuoteMonitor_ViewNewOrderForm);
		}

		protected override void OnInit()
		{
		  base.OnInit();

		  // Key sets up the monitor: a Strategy or Strategy_ supplies its own portfolio and
		  // instruments with the last flag true; any other Key must be an IProvider, or the cast
		  // throws.
		  if (Key is Strategy)
		  {
			Strategy strategy = Key as Strategy;

			quoteMonitor.Init(strategy.DataProvider, strategy.ExecutionProvider, strategy.Portfolio, strategy.Instruments, true);
			Text = string.Format("QuoteMonitor [{0}]", strategy.Name);
		  }
		  else if (Key is BrireTo.Strategy_.Strategy_)
		  {
			BrireTo.Strategy_.Strategy_ strategy_ = Key as BrireTo.Strategy_.Strategy_;

			quoteMonitor.Init(strategy_.DataProvider, strategy_.ExecutionProvider, strategy_.Portfolio, GetInstruments(strategy_), true);
			Text = string.Format("QuoteMonitor [{0}]", strategy_.Name);      
		  }
		  else
		  {
			IProvider provider = (IProvider)Key;

			// A provider lacking data or execution support passes null for that side.
			quoteMonitor.Init(provider as IDataProvider, provider as IExecutionProvider, null, null, false);
			Text = quoteMonitor.Name;
		  }
		}

    /// <summary>
    /// Collects each subscribed instrument once, in first-seen order. For an InstrumentStrategy_
    /// only its child strategies' subscriptions are read, not its own.
    /// </summary>
    private InstrumentList GetInstruments(BrireTo.Strategy_.Strategy_ strategy)
    {
      InstrumentList instruments = new InstrumentList();

      if (strategy is InstrumentStrategy_)
      {
        foreach (BrireTo.Strategy_.Strategy_ current in strategy.Strategies)
        {
          foreach (Subscription subscription in current.Subscriptions)
          {
            if (!instruments.Contains(subscription.Instrument))
            {
              instruments.Add(subscription.Instrument);
            }
          }
        }
      }
      else
      {
        foreach (Subscription subscription in strategy.Subscriptions)
        {
          if (!instruments.Contains(subscription.Instrument))
          {
            instruments.Add(subscription.Instrument);
          }
        }
      }

      return instruments;
    }

		private void QuoteMonitor_ViewOrderBook(object sender, OrderBookEventArgs args)
		{
		  Global.DockManager.Open(typeof(OrderBookWindow), args);
		}

		private void QuoteMonitor_ViewChart(object sender, OrderBookEventArgs args)
		{
		  // The chart window is opened with the GUID string as its key, and the args are handed
		  // over only after opening.
		  PersistentChartWindow chartWindow = (PersistentChartWindow)Global.DockManager.Open(typeof(PersistentChartWindow), args.GetGUIDstring());
		  chartWindow.SetArgs(args);
		}

		private void QuoteMonitor_ViewNewOrderForm(object sender, NewOrderFormEventArgs args)
		{
		  ((PersistentWindow)Global.DockManager.Open(typeof(NewOrderWindow), args.GetGUIDstring())).SetArgs(args);
		}
	}
}
