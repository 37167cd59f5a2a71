/*
 * Describes one tradable instrument as a data contract; ListAllInstrumentsResponse and
 * SearchInstrumentsResponse both use arrays of it as their object type, and each field is bound to
 * the JSON key in its DataMember attribute, so renaming a C# field leaves the binding alone while
 * changing a Name string does not.
 */
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Items
{
    using BrireTo.DW.REST.API.Enums;

    [DataContract]
    internal class Instrument
    {
        [DataMember(Name = "instrumentID")] public string InstrumentId;
        [DataMember(Name = "name")] public string Name;
        [DataMember(Name = "category")] public string Category;
        [DataMember(Name = "currencyID")] public string CurrencyId;
        [DataMember(Name = "description")] public string Description;
        [DataMember(Name = "exchangeID")] public string ExchangeId;
        [DataMember(Name = "limitStatus")] public int LimitStatus;
        /// <summary>
        /// Despite the Id suffix this field holds an InstrumentType enum value, not a string
        /// identifier.
        /// </summary>
        [DataMember(Name = "instrumentTypeID")] public InstrumentType InstrumentTypeId;
        /// <summary>
        /// IsLongOnly and LongOnly are bound to two separate keys, isLongOnly and longOnly, and
        /// each is filled on its own.
        /// </summary>
        [DataMember(Name = "isLongOnly")] public bool IsLongOnly;
        [DataMember(Name = "marginCurrencyID")] public string MarginCurrencyId;
        /// <summary>
        /// Size limits and step are double, unlike the decimal order quantities in Order.
        /// </summary>
        [DataMember(Name = "orderSizeMax")] public double OrderSizeMax;
        [DataMember(Name = "orderSizeMin")] public double OrderSizeMin;
        [DataMember(Name = "orderSizeStep")] public double OrderSizeStep;
        [DataMember(Name = "rateAsk")] public double RateAsk;
        [DataMember(Name = "rateBid")] public double RateBid;
        [DataMember(Name = "ratePrecision")] public double RatePrecision;
        [DataMember(Name = "symbol")] public string Symbol;
        /// <summary>
        /// Tags arrive as a string array.
        /// </summary>
        [DataMember(Name = "tags")] public string[] Tags;
        /// <summary>
        /// Same enum type that ListAllInstrumentsRequest sends as its tradeStatus filter.
        /// </summary>
        [DataMember(Name = "tradeStatus")] public InstrumentTradeStatus TradeStatus;
        /// <summary>
        /// Trading hours stay one unparsed string.
        /// </summary>
        [DataMember(Name = "tradingHours")] public string TradingHours;
        [DataMember(Name = "tPlus")] public int TPlus;
        [DataMember(Name = "uom")] public string Uom;
        [DataMember(Name = "urlImage")] public string UrlImage;
        [DataMember(Name = "urlInvestor")] public string UrlInvestor;
        [DataMember(Name = "chaikinPgr")] public string ChaikinPgr;
        [DataMember(Name = "sector")] public string Sector;
        [DataMember(Name = "priorClose")] public double PriorClose;
        [DataMember(Name = "close")] public double Close;
        [DataMember(Name = "lastTrade")] public double LastTrade;
        [DataMember(Name = "nameLower")] public string NameLower;
        [DataMember(Name = "underlyingID")] public string UnderlyingId;
        /// <summary>
        /// LimitStatus and MarketState are plain ints with no enum behind them.
        /// </summary>
        [DataMember(Name = "marketState")] public int MarketState;
        [DataMember(Name = "minTic")] public double MinTic;
        [DataMember(Name = "pipMultiplier")] public double PipMultiplier;
        [DataMember(Name = "tickerSymbol")] public string TickerSymbol;
        [DataMember(Name = "rebateSpread")] public double RebateSpread;
        /// <summary>
        /// The Overide spelling appears in both field and key names; only the Name strings have to
        /// match the wire form.
        /// </summary>
        [DataMember(Name = "regTLongOveride")] public double RegTLongOveride;
        [DataMember(Name = "regTShortOveride")] public double RegTShortOveride;
        [DataMember(Name = "houseLongOveride")] public double HouseLongOveride;
        [DataMember(Name = "basketPricingEligible")] public bool BasketPricingEligible;
        [DataMember(Name = "frkPreferedInventory")] public int FrkPreferedInventory;
        [DataMember(Name = "exchangeNickelSpread")] public bool ExchangeNickelSpread;
        [DataMember(Name = "reutersPrimaryRic")] public string ReutersPrimaryRic;
        [DataMember(Name = "issueIsin")] public string IssueIsin;
        [DataMember(Name = "longOnly")] public bool LongOnly;
    }
}
