/*
 * Describes one holding of an instrument in an account; Account lists these under positions.
 */
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Items
{
    [DataContract]
    internal class Position
    {
        [DataMember(Name = "accountID")] public string AccountId;
        [DataMember(Name = "accountNo")] public string AccountNo;
        [DataMember(Name = "costBasis")] public double CostBasis;
        /// <summary>
        /// InitQty and OpenQty are double, unlike the decimal quantities in Order.
        /// </summary>
        [DataMember(Name = "initQty")] public double InitQty;
        [DataMember(Name = "instrumentID")] public string InstrumentId;
        [DataMember(Name = "side")] public string Side;
        [DataMember(Name = "openQty")] public double OpenQty;
    }
}
