/*
 * Closed set of nineteen payment type codes, each with identical name and value strings,
 * serialized by Json.NET as that string. Most members come in PI_ and PO_ forms over shared
 * suffixes, plus INT_INTERC and ADHOC. None of ModulrOutboundPayment's properties uses this type.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Payments
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrPaymentType, string>))]
    public class ModulrPaymentType : SmartEnumBase<ModulrPaymentType, string>
    {
        /// <summary>
        /// The private constructor keeps the static fields as the only instances; a value read from
        /// JSON resolves to one of them or fails.
        /// </summary>
        private ModulrPaymentType(string name, string value) : base(name, value)
        {
        }
        
        public static readonly ModulrPaymentType
            PI_FAST = new ModulrPaymentType("PI_FAST", "PI_FAST");

        /// <summary>
        /// Of the PI_ codes only BACS lacks a matching PO_ code, so code that pairs the two
        /// prefixes by suffix must allow for that.
        /// </summary>
        public static readonly ModulrPaymentType
            PI_BACS = new ModulrPaymentType("PI_BACS", "PI_BACS");

        public static readonly ModulrPaymentType
            PI_CHAPS = new ModulrPaymentType("PI_CHAPS", "PI_CHAPS");

        public static readonly ModulrPaymentType
            PI_DD = new ModulrPaymentType("PI_DD", "PI_DD");

        public static readonly ModulrPaymentType
            PI_SECT = new ModulrPaymentType("PI_SECT", "PI_SECT");

        public static readonly ModulrPaymentType
            PI_SEPA_INST = new ModulrPaymentType("PI_SEPA_INST", "PI_SEPA_INST");

        public static readonly ModulrPaymentType
            PI_MASTER = new ModulrPaymentType("PI_MASTER", "PI_MASTER");

        public static readonly ModulrPaymentType
            PI_VISA = new ModulrPaymentType("PI_VISA", "PI_VISA");

        public static readonly ModulrPaymentType
            PO_FAST = new ModulrPaymentType("PO_FAST", "PO_FAST");

        public static readonly ModulrPaymentType
            PO_CHAPS = new ModulrPaymentType("PO_CHAPS", "PO_CHAPS");

        public static readonly ModulrPaymentType
            PO_DD = new ModulrPaymentType("PO_DD", "PO_DD");

        public static readonly ModulrPaymentType
            PO_SECT = new ModulrPaymentType("PO_SECT", "PO_SECT");

        public static readonly ModulrPaymentType
            PO_SEPA_INST = new ModulrPaymentType("PO_SEPA_INST", "PO_SEPA_INST");

        public static readonly ModulrPaymentType
            PO_MASTER = new ModulrPaymentType("PO_MASTER", "PO_MASTER");

        public static readonly ModulrPaymentType
            PO_VISA = new ModulrPaymentType("PO_VISA", "PO_VISA");

        public static readonly ModulrPaymentType
            INT_INTERC = new ModulrPaymentType("INT_INTERC", "INT_INTERC");

        /// <summary>
        /// ADHOC and INT_INTERC carry no PI_ or PO_ prefix, so a check on the prefix alone places
        /// them in neither group.
        /// </summary>
        public static readonly ModulrPaymentType
            ADHOC = new ModulrPaymentType("ADHOC", "ADHOC");

        public static readonly ModulrPaymentType
            PI_REV = new ModulrPaymentType("PI_REV", "PI_REV");

        public static readonly ModulrPaymentType
            PO_REV = new ModulrPaymentType("PO_REV", "PO_REV");
    }
}
