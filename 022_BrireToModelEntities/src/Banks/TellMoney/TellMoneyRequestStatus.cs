/*
 * Three-state string smart enum for TellMoneyRequest: the constructor sets InProgress, SetError
 * sets Failed, and SetStatus can set any member, Success included.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.TellMoney
{
    public class TellMoneyRequestStatus : SmartEnumBase<TellMoneyRequestStatus, string>
    {
        private TellMoneyRequestStatus(string name, string value)
            : base(name, value)
        {
        }

        public static readonly TellMoneyRequestStatus InProgress =
            new TellMoneyRequestStatus("InProgress", "InProgress");

        public static readonly TellMoneyRequestStatus Success =
            new TellMoneyRequestStatus("Success", "Success");

        public static readonly TellMoneyRequestStatus Failed =
            new TellMoneyRequestStatus("Failed", "Failed");
    }
}
