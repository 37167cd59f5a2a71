/*
 * Describes one order as a data contract; OrderStatusResponse uses it as its object type and
 * Account lists these under orders, with each field bound to the JSON key in its DataMember
 * attribute.
 */
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Items
{
    using BrireTo.DW.REST.API.Enums;

    [DataContract]
    internal class Order
    {
        [DataMember(Name = "orderID")] public string OrderId;
        [DataMember(Name = "accountID")] public string AccountId;
        [DataMember(Name = "userID")] public string UserId;
        /// <summary>
        /// CumQty, LastQty, LeavesQty and OrderQty are decimal, while AllocatedQty further down is
        /// double.
        /// </summary>
        [DataMember(Name = "cumQty")] public decimal CumQty;
        [DataMember(Name = "accountNo")] public string AccountNo;
        /// <summary>
        /// Commission here is a single double amount, not the Commission schedule class used by
        /// Account.
        /// </summary>
        [DataMember(Name = "commission")] public double Commission;
        /// <summary>
        /// ClosedWhen, CreatedWhen, ExecutedWhen and IsoTimeRestingOrderExpires are kept as
        /// unparsed strings.
        /// </summary>
        [DataMember(Name = "closedWhen")] public string ClosedWhen;
        [DataMember(Name = "createdByID")] public string CreatedById;
        [DataMember(Name = "createdWhen")] public string CreatedWhen;
        [DataMember(Name = "executedWhen")] public string ExecutedWhen;
        [DataMember(Name = "execType")] public OrderExecutionType ExecType;
        [DataMember(Name = "grossTradeAmt")] public double GrossTradeAmt;
        [DataMember(Name = "instrumentID")] public string InstrumentId;
        [DataMember(Name = "lastPx")] public double LastPx;
        [DataMember(Name = "lastQty")] public decimal LastQty;
        [DataMember(Name = "leavesQty")] public decimal LeavesQty;
        [DataMember(Name = "effectivePrice")] public double EffectivePrice;
        [DataMember(Name = "orderNo")] public string OrderNo;
        [DataMember(Name = "orderQty")] public decimal OrderQty;
        /// <summary>
        /// The rejection reason arrives as free text.
        /// </summary>
        [DataMember(Name = "ordRejReason")] public string OrdRejReason;
        [DataMember(Name = "ordStatus")] public OrderStatus OrdStatus;
        [DataMember(Name = "ordType")] public OrderType OrdType;
        [DataMember(Name = "stopPrice")] public double StopPrice;
        [DataMember(Name = "rateAsk")] public double RateAsk;
        [DataMember(Name = "rateBid")] public double RateBid;
        /// <summary>
        /// Side is a string, so no enum restricts its values.
        /// </summary>
        [DataMember(Name = "side")] public string Side;
        [DataMember(Name = "accountType")] public AccountType AccountType;
        /// <summary>
        /// AutoStop is an int, matching the field CreateOrderRequest sends.
        /// </summary>
        [DataMember(Name = "autoStop")] public int AutoStop;
        [DataMember(Name = "limitPrice")] public double LimitPrice;
        [DataMember(Name = "timeInForce")] public OrderTimeInForce TimeInForce;
        [DataMember(Name = "isoTimeRestingOrderExpires")] public string IsoTimeRestingOrderExpires;
        [DataMember(Name = "internalMemo")] public string InternalMemo;
        [DataMember(Name = "amountCash")] public double AmountCash;
        [DataMember(Name = "pnl")] public double Pnl;
        /// <summary>
        /// Typed double although the other quantities in this class are decimal.
        /// </summary>
        [DataMember(Name = "allocatedQty")] public double AllocatedQty;
    }
}
