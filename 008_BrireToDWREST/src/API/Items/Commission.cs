/*
 * Holds the rates and rounding rule of a commission schedule as a data contract, reached through
 * Account.CommissionSchedule.
 */
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Items
{
    [DataContract]
    internal class Commission
    {
        [DataMember(Name = "baseRate")] public double BaseRate;
        [DataMember(Name = "baseShares")] public int BaseShares;
        [DataMember(Name = "excessRate")] public double ExcessRate;
        [DataMember(Name = "fractionalRate")] public double FractionalRate;
        /// <summary>
        /// The rounding mode is kept as a plain string, not an enum.
        /// </summary>
        [DataMember(Name = "shareAmountRounding")] public string ShareAmountRounding;
        [DataMember(Name = "subscription")] public bool Subscription;
    }
}
