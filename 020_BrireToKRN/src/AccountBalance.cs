/*
 * Maps string keys to decimal amounts by subclassing a generic dictionary.
 */
using System.Collections.Generic;

namespace BrireTo.KRN
{
    class AccountBalance : Dictionary<string, decimal>
    {
        /// <summary>
        /// Starts empty, with the default ordinal, case-sensitive string key comparer.
        /// </summary>
        public AccountBalance()
        {
        }      
    }
}
