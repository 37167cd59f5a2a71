// Stand-in for License.dll, the licence checking library that the framework (BrireTo.dll) calls
// through BrireTo.LicenseManager. The real library is not available; this one holds no keys and
// no way to unlock anything: every check answers "unlicensed" with no evaluation time left.
using System;

namespace License
{
    /// <summary>
    /// The state of one product's licence as the check reports it.
    /// </summary>
    public sealed class LicenseState
    {
        internal LicenseState(string product)
        {
            Product = product;
        }

        public string Product { get; private set; }

        public bool Licensed
        {
            get { return false; }
        }

        public bool ExpirationDateLockEnabled
        {
            get { return false; }
        }

        public DateTime ExpirationDate
        {
            get { return DateTime.MinValue; }
        }

        public int EvaluationTime
        {
            get { return 0; }
        }

        public int EvaluationTimeCurrent
        {
            get { return 0; }
        }
    }

    public static class LicenseCheck
    {
        /// <summary>
        /// Always answers unlicensed.
        /// </summary>
        public static LicenseState Check(string product)
        {
            return new LicenseState(product);
        }
    }
}
