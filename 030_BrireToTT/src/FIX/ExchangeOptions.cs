/*
 * Defines the option groups for CBOE, CBOT, CME and Eurex, each of which ExecutionOptions
 * registers under its NAME constant. Every property is a thin wrapper over the base group's typed
 * accessors, reading and writing the value stored under the numeric key it passes, so two
 * properties using the same key in one group would share a value. CBOT and CME expose the same
 * three keys, while CBOE has only key 50.
 */
using System.ComponentModel;
using System.Reflection;
using BrireTo.TT.Common;
using BrireTo.TT.Design;

namespace BrireTo.TT.FIX
{
    [Obfuscation(Exclude = true)]
    class CBOEGroup : ExecutionOptionsGroup
    {
        public const string NAME = "CBOE";

        public string SenderSubID
        {
            get { return GetStringValue(50); }
            set { SetStringValue(50, value); }
        }
    }

    [Obfuscation(Exclude = true)]
    class CBOTGroup : ExecutionOptionsGroup
    {
        public const string NAME = "CBOT";

        public string SenderSubID
        {
            get { return GetStringValue(50); }
            set { SetStringValue(50, value); }
        }

        public char? ManualOrderIndicator
        {
            get { return GetCharValue(11028); }
            set { SetCharValue(11028, value); }
        }

        public string OrderOriginationID
        {
            get { return GetStringValue(16142); }
            set { SetStringValue(16142, value); }
        }
    }

    [Obfuscation(Exclude = true)]
    class CMEGroup : ExecutionOptionsGroup
    {
        public const string NAME = "CME";

        public string SenderSubID
        {
            get { return GetStringValue(50); }
            set { SetStringValue(50, value); }
        }

        public char? ManualOrderIndicator
        {
            get { return GetCharValue(11028); }
            set { SetCharValue(11028, value); }
        }

        public string OrderOriginationID
        {
            get { return GetStringValue(16142); }
            set { SetStringValue(16142, value); }
        }
    }

    [Obfuscation(Exclude = true)]
    class EurexGroup : ExecutionOptionsGroup
    {
        public const string NAME = "Eurex";

        public string FFT3
        {
            get { return GetStringValue(16103); }
            set { SetStringValue(16103, value); }
        }

        public char? OrderCapacity
        {
            get { return GetCharValue(528); }
            set { SetCharValue(528, value); }
        }

        /// <summary>
        /// The TypeConverter attribute tells ComponentModel-based editors, such as a property grid,
        /// to handle this array through ExecutionOptionsGroupArrayTypeConverter.
        /// </summary>
        [TypeConverter(typeof(ExecutionOptionsGroupArrayTypeConverter))]
        public OrderAttributesOptionsGroup[] OrderAttributes
        {
            // Repeating entries are kept as sub-groups under key 2593, and each element is an
            // OrderAttributesOptionsGroup.
            get { return GetSubGroups<OrderAttributesOptionsGroup>(2593); }
            set { SetSubGroups(2593, value); }
        }

        [TypeConverter(typeof(ExecutionOptionsGroupArrayTypeConverter))]
        public PartyIDsOptionsGroup[] PartyIDs
        {
            // Party entries are stored the same way, as PartyIDsOptionsGroup sub-groups under key
            // 453.
            get { return GetSubGroups<PartyIDsOptionsGroup>(453); }
            set { SetSubGroups(453, value); }
        }
    }
}
