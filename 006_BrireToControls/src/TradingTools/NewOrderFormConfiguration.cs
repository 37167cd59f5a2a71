/*
 * Carries order-form settings in two shapes. The persisted configuration sends only the provider
 * id and symbol to XML. The event args pass an instrument, a provider and optional order fields to
 * a new-order form.
 */
using System;
using System.Xml.Serialization;

namespace BrireTo.Controls.TradingTools
{
    [Serializable]
    public class NewOrderFormConfiguration : IPersistentConfiguration
    {
        public int ProviderId { get; set; }
        public string Symbol { get; set; }


        /// <summary>
        /// XmlSerializer skips every property from here down, so these values stay in memory only
        /// and are gone after a save and reload.
        /// </summary>
        [XmlIgnore] public Portfolio Portfolio { get; set; }
        [XmlIgnore] public OrderType? Type { get; set; }
        [XmlIgnore] public OrderSide? Side { get; set; }
        [XmlIgnore] public double? Price { get; set; }
        [XmlIgnore] public double? StopPx { get; set; }
        [XmlIgnore] public decimal? Qty { get; set; }
        [XmlIgnore] public TimeInForce? TimeInForce { get; set; }
        [XmlIgnore] public string OCA { get; set; }
        [XmlIgnore] public string OrderText { get; set; }
        [XmlIgnore] public bool IsTPSL { get; set; }
        [XmlIgnore] public PositionSide? PositionSide { get; set; }
    }

    public class NewOrderFormEventArgs : PersistentArgs
    {
        #region Properties
        public Instrument Instrument { get; private set; }
        public int ProviderId { get; private set; }
        public Portfolio Portfolio { get; set; }
        public OrderType? Type { get; set; }
        public OrderSide? Side { get; set; }
        public double? Price { get; set; }
        public double? StopPx { get; set; }
        public decimal? Qty { get; set; }
        public TimeInForce? TimeInForce { get; set; }
        public string OCA { get; set; }
        public string OrderText { get; set; }
        public bool IsTPSL { get; set; }
        public PositionSide? PositionSide { get; set; }
        #endregion

        #region Read-only properties
        /// <summary>
        /// Gives, for example, "ES#2" for symbol ES and provider 2; it dereferences Instrument, so
        /// a null instrument throws here.
        /// </summary>
        public override string Text => string.Format("{0}#{1}", Instrument.Symbol, ProviderId);
        #endregion

        /// <summary>
        /// Instrument and provider id can only be set here; the other fields stay null or false
        /// until a caller assigns them.
        /// </summary>
        public NewOrderFormEventArgs(Instrument instrument, int providerId)
        {
            Instrument = instrument;
            ProviderId = providerId;
        }

        /// <summary>
        /// Returns a new Guid on every call, so two calls on the same instance never return equal
        /// values.
        /// </summary>
        public override Guid GetGUID()
        {
            return Guid.NewGuid();
        }
    }
}
