/*
 * Holds the display text and colours for one instrument's row in a quote view, updated from bid,
 * ask and trade ticks and from a stored daily bar. Each tick handler formats price and size,
 * stamps the time with the culture's long time pattern, and colours the field by comparing the
 * price with the previous one of the same kind. Bid and ask ticks also update the stored LastPrice
 * bar in place and recolour the day change. Open, High, Low, Close and ChangeDay are worked out
 * from that bar each time they are read. A zero value displays as "-".
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils.Svg;
using BrireTo.LastPrices;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace BrireTo.Controls.TradingTools
{
    internal class QuoteViewRow : MarketDataViewRow
    {
        /// <summary>
        /// Last price seen of each kind, with 0 meaning none yet, so the first tick of each kind
        /// reports a change of 0.
        /// </summary>
        private double prevPrice;
        private double prevBid;
        private double prevAsk;
        /// <summary>
        /// Set by OnLastPrice; until then the bar properties show "-" and UpdateBar does nothing.
        /// </summary>
        private LastPrice lastPrice;
        /// <summary>
        /// Captured once here, so a later culture change does not alter the time format.
        /// </summary>
        private String timePattern;

        public String Symbol
        {
            get { return Instrument.Symbol; }
        }

        public String DateTime { get; private set; }
        public String BidSize { get; private set; }
        public String BidPrice { get; private set; }
        public Color BidColor { get; private set; }
        public String AskSize { get; private set; }
        public String AskPrice { get; private set; }
        public Color AskColor { get; private set; }
        public String TradeSize { get; private set; }
        public String TradePrice { get; private set; }
        public Color TradeColor { get; private set; }
        public String Change { get; private set; }
        public Color ChangeDayColor { get; private set; }

        public String Open
        {
            // A missing bar or missing Open counts as 0 and so shows "-".
            get { return FilterZeros(lastPrice?.Open ?? 0d, Instrument.PriceFormat); }
        }

        public String High
        {
            get { return FilterZeros(lastPrice?.High ?? 0d, Instrument.PriceFormat); }
        }

        public String Low
        {
            get { return FilterZeros(lastPrice?.Low ?? 0d, Instrument.PriceFormat); }
        }

        public String Close
        {
            get { return FilterZeros(lastPrice?.Close ?? 0d, Instrument.PriceFormat); }
        }

        public String ChangeDay
        {
            // Day change in percent with two decimals, e.g. 2.5 shows as "2.50".
            get { return FilterZeros(GetChangeDay(), "F2"); }
        }

        public Skin skin;
        public SvgPalette svgPalette;
        private Color red;
        private Color green;
        private Color blue;
        private Color yellow;

        public QuoteViewRow(Instrument instrument) : base(instrument)
        {
            prevPrice = 0d;
            prevBid = 0;
            prevAsk = 0;
            timePattern = DateTimeFormatInfo.CurrentInfo.LongTimePattern;


            // Colours come from the default palette of the skin active when the row is built and
            // are not refreshed later.
            skin = CommonSkins.GetSkin(UserLookAndFeel.Default.ActiveLookAndFeel);
            svgPalette = skin.SvgPalettes[Skin.DefaultSkinPaletteName];

            red = svgPalette.GetSvgColor("Red", Color.Red.ToString()).Value;
            green = svgPalette.GetSvgColor("Green", Color.Green.ToString()).Value;
            blue = svgPalette.GetSvgColor("Blue", Color.Green.ToString()).Value;
            yellow = svgPalette.GetSvgColor("Yellow", Color.Green.ToString()).Value;
            // Starting colours match the ones the handlers use for "no change".
            BidColor = blue;
            AskColor = green;
            TradeColor = yellow;
            ChangeDayColor = yellow;
        }

        protected override void OnUpdateBid(Bid bid)
        {
            double change = GetChangeBid(bid.Price);
            DateTime = bid.DateTime.ToString(timePattern);

            // Digital and crypto sizes keep two to ten decimals, so 0.00012345 shows as
            // "0.00012345"; others use "n", the culture's number format.
            BidSize = Instrument.Type == InstrumentType.Digital || Instrument.Type == InstrumentType.CryptoCurrency
                ? FilterZeros(bid.Size, "###,###,###,##0.00########")
                : FilterZeros(bid.Size, "n");

            BidPrice = FilterZeros(bid.Price, Instrument.PriceFormat);

            // Rising bids are green, falling red, unchanged blue, which includes the first bid.
            if (change > 0)
                BidColor = green;
            else if (change < 0)
                BidColor = red;
            else
                BidColor = blue;

            UpdateBar(bid);
        }

        protected override void OnUpdateAsk(Ask ask)
        {
            double change = GetChangeAsk(ask.Price);
            DateTime = ask.DateTime.ToString(timePattern);

            AskPrice = FilterZeros(ask.Price, Instrument.PriceFormat);

            AskSize = Instrument.Type == InstrumentType.Digital || Instrument.Type == InstrumentType.CryptoCurrency
                ? FilterZeros(ask.Size, "###,###,###,##0.00########")
                : FilterZeros(ask.Size, "n");

            // An unchanged ask stays green, so only a falling ask gets a different colour.
            if (change > 0)
                AskColor = green;
            else if (change < 0)
                AskColor = red;
            else
                AskColor = green;

            UpdateBar(ask);
        }

        protected override void OnUpdateTrade(Trade trade)
        {
            double change = GetChange(trade.Price);
            DateTime = trade.DateTime.ToString(timePattern);

            TradePrice = FilterZeros(trade.Price, Instrument.PriceFormat);
            // Change is the move from the previous trade price; the first trade and a repeat price
            // both show "-".
            Change = FilterZeros(change, Instrument.PriceFormat);
            TradeSize = Instrument.Type == InstrumentType.Digital || Instrument.Type == InstrumentType.CryptoCurrency
                ? FilterZeros(trade.Size, "###,###,###,##0.00########")
                : FilterZeros(trade.Size, "n");

            if (change > 0)
                TradeColor = green;
            else if (change < 0)
                TradeColor = red;
            else
                TradeColor = yellow;
        }

        protected override void OnLastPrice(LastPrice lastPrice)
        {
            // The same object is kept and later changed in place by UpdateBar.
            this.lastPrice = lastPrice;
        }

        private double GetChange(double price)
        {
            // Example: with prevPrice 10.5 and price 10.7 the change is 0.2 and prevPrice becomes
            // 10.7.
            double change = prevPrice == 0 ? 0 : price - prevPrice;
            prevPrice = price;
            return change;
        }

        private double GetChangeBid(double price)
        {
            double change = prevBid == 0 ? 0 : price - prevBid;
            prevBid = price;
            return change;
        }

        private double GetChangeAsk(double price)
        {
            double change = prevAsk == 0 ? 0 : price - prevAsk;
            prevAsk = price;
            return change;
        }

        /// <summary>
        /// Computed in decimal; example: open 100 and close 102.5 give (102.5 - 100) / 100 * 100 =
        /// 2.5.
        /// </summary>
        private Double GetChangeDay()
        {
            // With no stored bar, no open or close yet, or a zero open, the day change is zero,
            // which ChangeDay shows as "-".
            if (lastPrice == null || !lastPrice.Open.HasValue || !lastPrice.Close.HasValue || lastPrice.Open.Value == 0)
                return 0d;
            else
                return (Double)(((decimal)lastPrice.Close.Value - (decimal)lastPrice.Open.Value) / (decimal)lastPrice.Open.Value * 100);
        }

        /// <summary>
        /// Only bid and ask handlers call this, so trades do not move the bar.
        /// </summary>
        private void UpdateBar(Tick tick)
        {
            if (lastPrice == null)
                return;

            // The first tick after a bar without an Open sets the open price.
            if (!lastPrice.Open.HasValue)
                lastPrice.Open = tick.Price;

            // High follows asks only and Low follows bids only; a missing value starts at the
            // extreme so the first tick sets it.
            if (tick is Ask)
                lastPrice.High = Math.Max(lastPrice.High ?? Double.MinValue, tick.Price);

            if (tick is Bid)
                lastPrice.Low = Math.Min(lastPrice.Low ?? Double.MaxValue, tick.Price);

            // Close and timestamp follow the latest bid or ask.
            lastPrice.Close = tick.Price;
            lastPrice.BarTimestamp = tick.DateTime;

            var change = GetChangeDay();

            // Day change colour: above the open is green, below red, otherwise yellow.
            if (change > 0)
                ChangeDayColor = green;
            else if (change < 0)
                ChangeDayColor = red;
            else
                ChangeDayColor = yellow;
        }

        /// <summary>
        /// Sizes arrive as decimal and are converted to double before formatting.
        /// </summary>
        private string FilterZeros(decimal value, string format) => FilterZeros((double)value, format);

        private string FilterZeros(double value, string format)
        {
            // An exact zero prints "-", so a real zero cannot be told apart from no data.
            if (value == 0)
                return "-";

            return value.ToString(format);
        }
    }
}
