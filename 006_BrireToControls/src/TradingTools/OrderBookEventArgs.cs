/*
 * Identifies an order book by instrument and provider, both fixed at construction. Text and
 * ToString return them as symbol#provider, for example "ES#2".
 */
namespace BrireTo.Controls.TradingTools
{
    public class OrderBookEventArgs : PersistentArgs
    {
        #region Properties
        public Instrument Instrument { get; private set; }
        public int ProviderId { get; private set; }
        #endregion

        #region Read-only properties
        public override string Text => $"{Instrument.Symbol}#{ProviderId}";
        #endregion

        public OrderBookEventArgs(Instrument instrument, int providerId)
        {
            Instrument = instrument;
            ProviderId = providerId;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
