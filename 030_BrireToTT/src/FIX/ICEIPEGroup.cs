/*
 * Option group for ICE_IPE, registered by ExecutionOptions under NAME, with the widest set of keys
 * among the groups: strings, nullable chars and nullable ints for single values, plus two
 * repeating sub-group arrays. Each property only forwards to the base accessor for its numeric
 * key, so the property's type decides which typed accessor holds the value.
 */
using System.ComponentModel;
using System.Reflection;
using BrireTo.TT.Common;
using BrireTo.TT.Design;

namespace BrireTo.TT.FIX
{
    [Obfuscation(Exclude = true)]
    class ICEIPEGroup : ExecutionOptionsGroup
    {
        public const string NAME = "ICE_IPE";

        public string SenderSubID
        {
            get { return GetStringValue(50); }
            set { SetStringValue(50, value); }
        }

        public string OnBehalfOfSubID
        {
            get { return GetStringValue(116); }
            set { SetStringValue(116, value); }
        }

        public string TTAccountType
        {
            get { return GetStringValue(18205); }
            set { SetStringValue(18205, value); }
        }

        public char? Rule80A
        {
            get { return GetCharValue(47); }
            set { SetCharValue(47, value); }
        }

        /// <summary>
        /// Int-valued keys go through GetIntValue and SetIntValue, so they take whole numbers or
        /// null.
        /// </summary>
        public int? CustomerOrFirm
        {
            get { return GetIntValue(204); }
            set { SetIntValue(204, value); }
        }

        public string ClearingAccount
        {
            get { return GetStringValue(440); }
            set { SetStringValue(440, value); }
        }

        public string FFT2
        {
            get { return GetStringValue(16102); }
            set { SetStringValue(16102, value); }
        }

        public int? OrderOrigination
        {
            get { return GetIntValue(1724); }
            set { SetIntValue(1724, value); }
        }

        public char? OrderCapacity
        {
            get { return GetCharValue(528); }
            set { SetCharValue(528, value); }
        }

        /// <summary>
        /// Uses the same array converter and sub-group keys as the Eurex group, so both groups
        /// expose order attributes and party IDs in the same form.
        /// </summary>
        [TypeConverter(typeof(ExecutionOptionsGroupArrayTypeConverter))]
        public OrderAttributesOptionsGroup[] OrderAttributes
        {
            get { return GetSubGroups<OrderAttributesOptionsGroup>(2593); }
            set { SetSubGroups(2593, value); }
        }

        [TypeConverter(typeof(ExecutionOptionsGroupArrayTypeConverter))]
        public PartyIDsOptionsGroup[] PartyIDs
        {
            get { return GetSubGroups<PartyIDsOptionsGroup>(453); }
            set { SetSubGroups(453, value); }
        }
    }
}
