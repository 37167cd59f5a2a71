/*
 * Base for one market data row that forwards bid, ask, trade and last price updates to virtual
 * hooks which subclasses override to redraw their cells. Once Disconnect is called, every later
 * update is ignored.
 */
namespace BrireTo.Controls.TradingTools
{
    class MarketDataViewRow
    {
        /// <summary>
        /// Volatile so that a Disconnect made on one thread is seen by Update running on another.
        /// </summary>
        private volatile bool enabled;

        public int RowHandle { get; set; }

        protected MarketDataViewRow(Instrument instrument)
        {
            // -1 marks a row that has not been given a handle yet.
            RowHandle = -1;
            Instrument = instrument;
            enabled = true;
        }

        public Instrument Instrument { get; }

        public void Disconnect()
        {
            enabled = false;
        }

        public void Update(Bid bid, Ask ask, Trade trade)
        {
            if (enabled)
            {
                // Each part is optional; only the parts that are not null reach their hooks,
                // always in the order bid, ask, trade.
                if (bid != null) OnUpdateBid(bid);
                if (ask != null) OnUpdateAsk(ask);
                if (trade != null) OnUpdateTrade(trade);
            }
        }

        public void Update(LastPrices.LastPrice lastPrice)
        {
            if (enabled)
            {
                OnLastPrice(lastPrice);
            }
        }

        protected virtual void OnUpdateBid(Bid bid) { }

        protected virtual void OnUpdateAsk(Ask ask) { }

        protected virtual void OnUpdateTrade(Trade trade) { }

        protected virtual void OnLastPrice(LastPrices.LastPrice lastPrice) { }
    }
}
