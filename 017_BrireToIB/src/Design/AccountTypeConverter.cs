/*
 * Gives the property grid a drop-down of account names read from the edited IBTWS instance's
 * AccountManager; any other context yields an empty list.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo.IB.Design
{
    /// <summary>
    /// Offers the accounts TWS manages for the IBTWS instance being edited.
    /// </summary>
    class AccountTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> names = new List<string>();
            if(context != null && context.Instance is IBTWS)
            {
                AccountManager manager = ((IBTWS) context.Instance).AccountManager;
                // Account names are copied while holding the manager's lock. Exclusivity keeps the
                // base default, so typed names are not limited to these.
                lock (manager)
                {
                    foreach (Account account in manager.Accounts)
                    {
                        names.Add(account.Name);
                    }
                }
            }
            return new StandardValuesCollection(names);
        }
    }
}
