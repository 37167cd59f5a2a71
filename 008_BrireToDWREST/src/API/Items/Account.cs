/*
 * Describes one account as a data contract, with each public field bound to the JSON key named in
 * its DataMember attribute; nested arrays carry the account's goals, orders and positions as Goal,
 * Order and Position items, and CommissionSchedule holds a Commission item.
 */
using BrireTo.DW.REST.API.Enums;
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Items
{
    /// <summary>
    /// Only the DataMember names tie a field to its key, so a C# field can be renamed freely while
    /// changing a Name string changes which key it is bound to.
    /// </summary>
    [DataContract]
    internal class Account
    {
        [DataMember(Name = "accountID")] public string AccountId;
        [DataMember(Name = "accountNo")] public string AccountNo;
        [DataMember(Name = "userID")] public string UserId;
        /// <summary>
        /// AccountType, Status and AccountMgmtType use enums from the Enums namespace rather than
        /// strings.
        /// </summary>
        [DataMember(Name = "accountType")] public AccountType AccountType;
        /// <summary>
        /// Money amounts in this class are double, not decimal.
        /// </summary>
        [DataMember(Name = "cash")] public double Cash;
        [DataMember(Name = "commissionID")] public string CommissionId;
        [DataMember(Name = "currencyID")] public string CurrencyId;
        [DataMember(Name = "defaultGoalID")] public string DefaultGoalId;
        [DataMember(Name = "freeTradeBalance")] public double FreeTradeBalance;
        [DataMember(Name = "goodFaithViolations")] public int GoodFaithViolations;
        [DataMember(Name = "ibID")] public string IbId;
        [DataMember(Name = "interestFree")] public bool InterestFree;
        [DataMember(Name = "margin")] public double Margin;
        [DataMember(Name = "nickname")] public string Nickname;
        /// <summary>
        /// OpenedWhen, UpdatedWhen, CreatedWhen and BodUpdatedWhen stay strings; nothing here
        /// parses them.
        /// </summary>
        [DataMember(Name = "openedWhen")] public string OpenedWhen;
        /// <summary>
        /// Goal declares no members, so each entry in this array keeps no data of its own.
        /// </summary>
        [DataMember(Name = "goals")] public Goal[] Goals;
        [DataMember(Name = "orders")] public Order[] Orders;
        [DataMember(Name = "patternDayTrades")] public int PatternDayTrades;
        [DataMember(Name = "positions")] public Position[] Positions;
        [DataMember(Name = "status")] public AccountStatus Status;
        [DataMember(Name = "sweepInd")] public bool SweepInd;
        [DataMember(Name = "tradingType")] public string TradingType;
        [DataMember(Name = "updatedWhen")] public string UpdatedWhen;
        [DataMember(Name = "createdWhen")] public string CreatedWhen;
        [DataMember(Name = "bodMoneyMarket")] public double BodMoneyMarket;
        [DataMember(Name = "bodEquityValue")] public double BodEquityValue;
        [DataMember(Name = "bodCashAvailForWith")] public double BodCashAvailForWith;
        [DataMember(Name = "bodCashAvailForTrading")] public double BodCashAvailForTrading;
        [DataMember(Name = "bodCash")] public double BodCash;
        [DataMember(Name = "bodUpdatedWhen")] public string BodUpdatedWhen;
        [DataMember(Name = "rtCashAvailForTrading")] public double RtCashAvailForTrading;
        [DataMember(Name = "rtCashAvailForWith")] public double RtCashAvailForWith;
        [DataMember(Name = "commissionSchedule")] public Commission CommissionSchedule;
        [DataMember(Name = "accountMgmtType")] public AccountMgmtType AccountMgmtType;
        [DataMember(Name = "restricted")] public bool Restricted;
        [DataMember(Name = "specialOrderEnabled")] public bool SpecialOrderEnabled;
        [DataMember(Name = "longOnly")] public bool LongOnly;
    }
}
