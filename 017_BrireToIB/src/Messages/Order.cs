/*
 * Collects every setting of one order in a mutable object, grouped by purpose from identification
 * and price through scale, combo and algo settings. The constructor gives the three list
 * properties empty instances and puts the optional numeric fields at their type's MaxValue. Every
 * other field keeps the language default of 0, false or null, and nothing here checks combinations
 * of fields.
 */
using System.Collections.Generic;

namespace BrireTo.IB.Messages
{
    /// <summary>
    /// An order as TWS takes it. Fields sent with WriteMax start at their maximum value, which the
    /// wire carries as an empty (unset) field.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    class Order
    {
        /// <summary>
        /// The MaxValue assignments keep "not given" apart from a real zero: a fresh order has
        /// LmtPrice at double.MaxValue, while 0.0 is an ordinary value.
        /// </summary>
        public Order()
        {
            // These lists are created here and have private setters, so they are never null on a
            // new order and callers add to them rather than replace them.
            this.OrderComboLegs = new List<OrderComboLeg>();
            this.SmartComboRoutingParams = new List<TagValue>();
            this.AlgoParams = new List<TagValue>();

            this.LmtPrice = double.MaxValue;
            this.AuxPrice = double.MaxValue;
            this.MinQty = int.MaxValue;
            this.PercentOffset = double.MaxValue;
            this.NbboPriceCap = double.MaxValue;
            this.AuctionStrategy = int.MaxValue;
            this.StartingPrice = double.MaxValue;
            this.StockRefPrice = double.MaxValue;
            this.Delta = double.MaxValue;
            this.StockRangeLower = double.MaxValue;
            this.StockRangeUpper = double.MaxValue;
            this.Volatility = double.MaxValue;
            this.VolatilityType = int.MaxValue;
            this.DeltaNeutralAuxPrice = double.MaxValue;
            this.ReferencePriceType = int.MaxValue;
            this.TrailStopPrice = double.MaxValue;
            this.TrailingPercent = double.MaxValue;
            this.BasisPoints = double.MaxValue;
            this.BasisPointsType = int.MaxValue;
            this.ScaleInitLevelSize = int.MaxValue;
            this.ScaleSubsLevelSize = int.MaxValue;
            this.ScalePriceIncrement = double.MaxValue;
            this.ScalePriceAdjustValue = double.MaxValue;
            this.ScalePriceAdjustInterval = int.MaxValue;
            this.ScaleProfitOffset = double.MaxValue;
            this.ScaleInitPosition = int.MaxValue;
            this.ScaleInitFillQty = int.MaxValue;
        }

        // Identification.
        public int OrderId { get; set; }
        /// <summary>
        /// All three identification fields start at 0; the constructor does not touch them.
        /// </summary>
        public int ClientId { get; set; }
        public int PermId { get; set; }

        // Main order fields.
        public string Action { get; set; }
        /// <summary>
        /// TotalQuantity starts at 0, not at the MaxValue marker, unlike MinQty below.
        /// </summary>
        public int TotalQuantity { get; set; }
        public string OrderType { get; set; }
        public double LmtPrice { get; set; }
        public double AuxPrice { get; set; }

        // Extended order fields.
        public string Tif { get; set; }
        public string OcaGroup { get; set; }
        /// <summary>
        /// OcaType, ParentId, DisplaySize and TriggerMethod start at 0; the constructor leaves them
        /// out of the MaxValue group.
        /// </summary>
        public int OcaType { get; set; }
        public string OrderRef { get; set; }
        /// <summary>
        /// Transmit, like every bool property here, starts false, and nothing in this class sets
        /// any of them.
        /// </summary>
        public bool Transmit { get; set; }
        public int ParentId { get; set; }
        public bool BlockOrder { get; set; }
        public bool SweepToFill { get; set; }
        public int DisplaySize { get; set; }
        public int TriggerMethod { get; set; }
        public bool OutsideRth { get; set; }
        public bool Hidden { get; set; }
        public string GoodAfterTime { get; set; }
        public string GoodTillDate { get; set; }
        public string Rule80A { get; set; }
        public bool AllOrNone { get; set; }
        public int MinQty { get; set; }
        public double PercentOffset { get; set; }
        public bool OverridePercentageConstraints { get; set; }
        /// <summary>
        /// Both trailing fields start at double.MaxValue, so one can be set while the other stays
        /// unset.
        /// </summary>
        public double TrailStopPrice { get; set; }
        public double TrailingPercent { get; set; }

        // Financial advisor fields.
        public string FaGroup { get; set; }
        public string FaProfile { get; set; }
        public string FaMethod { get; set; }
        /// <summary>
        /// FaPercentage is a string, unlike the numeric percentage fields elsewhere in the class.
        /// </summary>
        public string FaPercentage { get; set; }

        // Institutional (prime broker) fields.
        public string OpenClose { get; set; }
        /// <summary>
        /// Origin, ShortSaleSlot and ExemptCode start at 0.
        /// </summary>
        public int Origin { get; set; }
        public int ShortSaleSlot { get; set; }
        public string DesignatedLocation { get; set; }
        public int ExemptCode { get; set; }

        // SMART routing fields.
        public double DiscretionaryAmt { get; set; }
        public bool ETradeOnly { get; set; }
        public bool FirmQuoteOnly { get; set; }
        public double NbboPriceCap { get; set; }
        public bool OptOutSmartRouting { get; set; }

        // BOX exchange fields.
        public int AuctionStrategy { get; set; }
        public double StartingPrice { get; set; }
        public double StockRefPrice { get; set; }
        public double Delta { get; set; }

        // Pegged to stock and volatility orders.
        public double StockRangeLower { get; set; }
        public double StockRangeUpper { get; set; }
        public double Volatility { get; set; }
        /// <summary>
        /// VolatilityType and ReferencePriceType start at int.MaxValue, while ContinuousUpdate, an
        /// int rather than a bool, starts at 0.
        /// </summary>
        public int VolatilityType { get; set; }
        public int ContinuousUpdate { get; set; }
        public int ReferencePriceType { get; set; }
        public string DeltaNeutralOrderType { get; set; }
        /// <summary>
        /// DeltaNeutralAuxPrice starts at double.MaxValue, but DeltaNeutralConId starts at 0.
        /// </summary>
        public double DeltaNeutralAuxPrice { get; set; }
        public int DeltaNeutralConId { get; set; }
        public string DeltaNeutralSettlingFirm { get; set; }
        public string DeltaNeutralClearingAccount { get; set; }
        public string DeltaNeutralClearingIntent { get; set; }

        // Combo orders.
        public double BasisPoints { get; set; }
        public int BasisPointsType { get; set; }
        public List<OrderComboLeg> OrderComboLegs { get; private set; }
        public List<TagValue> SmartComboRoutingParams { get; private set; }

        // Scale orders.
        public int ScaleInitLevelSize { get; set; }
        public int ScaleSubsLevelSize { get; set; }
        public double ScalePriceIncrement { get; set; }
        public double ScalePriceAdjustValue { get; set; }
        public int ScalePriceAdjustInterval { get; set; }
        public double ScaleProfitOffset { get; set; }
        public bool ScaleAutoReset { get; set; }
        public int ScaleInitPosition { get; set; }
        public int ScaleInitFillQty { get; set; }
        public bool ScaleRandomPercent { get; set; }

        // Hedge orders.
        public string HedgeType { get; set; }
        public string HedgeParam { get; set; }

        // Clearing and account.
        public string Account { get; set; }
        public string SettlingFirm { get; set; }
        public string ClearingAccount { get; set; }
        public string ClearingIntent { get; set; }

        // Algo orders.
        public string AlgoStrategy { get; set; }
        /// <summary>
        /// Algo parameters are TagValue pairs in a list the constructor creates, empty until
        /// filled.
        /// </summary>
        public List<TagValue> AlgoParams { get; private set; }

        public bool WhatIf { get; set; }
        public bool NotHeld { get; set; }
    }
}
