/*
 * Describes the result reported for a created order; CreateOrderResponse uses it as its object
 * type, and each field is bound to the key in its DataMember attribute.
 */
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Items
{
    using BrireTo.DW.REST.API.Enums;

    [DataContract]
    internal class ExecutionReport
    {
        [DataMember(Name = "execID")] public string ExecId;
        [DataMember(Name = "orderID")] public string OrderId;
        /// <summary>
        /// CumQty and LeavesQty are decimal, while GrossTradeAmt and LimitPrice are double.
        /// </summary>
        [DataMember(Name = "cumQty")] public decimal CumQty;
        [DataMember(Name = "instrumentID")] public string InstrumentId;
        [DataMember(Name = "execType")] public OrderExecutionType ExecType;
        [DataMember(Name = "grossTradeAmt")] public double GrossTradeAmt;
        [DataMember(Name = "leavesQty")] public decimal LeavesQty;
        [DataMember(Name = "orderNo")] public string OrderNo;
        [DataMember(Name = "ordType")] public OrderType OrdType;
        /// <summary>
        /// Side stays a plain string, unlike the enum-typed order fields around it.
        /// </summary>
        [DataMember(Name = "side")] public string Side;
        [DataMember(Name = "ordStatus")] public OrderStatus OrdStatus;
        [DataMember(Name = "limitPrice")] public double LimitPrice;
        [DataMember(Name = "timeInForce")] public OrderTimeInForce TimeInForce;
        /// <summary>
        /// ExpireTimestamp is kept as raw text; nothing here parses it.
        /// </summary>
        [DataMember(Name = "expireTimestamp")] public string ExpireTimestamp;
        [DataMember(Name = "commissionDesc")] public string CommissionDesc;
        [DataMember(Name = "statusPath")] public string StatusPath;
    }
}
