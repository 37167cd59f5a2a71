/*
 * Closed set of eighteen reasons a payment can be returned, each with identical name and value
 * strings. The Json.NET converter writes an instance as its value and reads it back by matching
 * that value, so reading fails for a string that matches no member. None of
 * ModulrOutboundPayment's properties uses this type; its Status can be RETURNED but carries no
 * reason.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Payments
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrPaymentReturnReason, string>))]
    public class ModulrPaymentReturnReason : SmartEnumBase<ModulrPaymentReturnReason, string>
    {
        private ModulrPaymentReturnReason(string name, string value) : base(name, value)
        {
        }
        
        /// <summary>
        /// Each static readonly field is created once when the type is first used and shared from
        /// then on, so members can be compared by reference; adding a reason means adding one more
        /// field with a distinct value string.
        /// </summary>
        public static readonly ModulrPaymentReturnReason
            ACCADDRESSINVALID = new ModulrPaymentReturnReason("ACCADDRESSINVALID", "ACCADDRESSINVALID");

        public static readonly ModulrPaymentReturnReason
            ACCNOCURRENCY = new ModulrPaymentReturnReason("ACCNOCURRENCY", "ACCNOCURRENCY");

        public static readonly ModulrPaymentReturnReason
            ACCNOREFINFO = new ModulrPaymentReturnReason("ACCNOREFINFO", "ACCNOREFINFO");

        public static readonly ModulrPaymentReturnReason
            ACCTRANSFERRED = new ModulrPaymentReturnReason("ACCTRANSFERRED", "ACCTRANSFERRED");

        public static readonly ModulrPaymentReturnReason
            BENSCANUNKNOWN = new ModulrPaymentReturnReason("BENSCANUNKNOWN", "BENSCANUNKNOWN");

        public static readonly ModulrPaymentReturnReason
            BENACCCLOSED = new ModulrPaymentReturnReason("BENACCCLOSED", "BENACCCLOSED");

        public static readonly ModulrPaymentReturnReason
            BENACCNAMEBENACCNR = new ModulrPaymentReturnReason("BENACCNAMEBENACCNR", "BENACCNAMEBENACCNR");

        public static readonly ModulrPaymentReturnReason
            BENACCSTOPPED = new ModulrPaymentReturnReason("BENACCSTOPPED", "BENACCSTOPPED");

        public static readonly ModulrPaymentReturnReason
            BENDECEASED = new ModulrPaymentReturnReason("BENDECEASED", "BENDECEASED");

        public static readonly ModulrPaymentReturnReason
            BENREQ = new ModulrPaymentReturnReason("BENREQ", "BENREQ");

        public static readonly ModulrPaymentReturnReason
            BICINVALID = new ModulrPaymentReturnReason("BICINVALID", "BICINVALID");

        public static readonly ModulrPaymentReturnReason
            DUPLICATE = new ModulrPaymentReturnReason("DUPLICATE", "DUPLICATE");

        public static readonly ModulrPaymentReturnReason
            RECALL = new ModulrPaymentReturnReason("RECALL", "RECALL");

        public static readonly ModulrPaymentReturnReason
            REGULATION = new ModulrPaymentReturnReason("REGULATION", "REGULATION");

        public static readonly ModulrPaymentReturnReason
            SENDERREQ = new ModulrPaymentReturnReason("SENDERREQ", "SENDERREQ");

        public static readonly ModulrPaymentReturnReason
            SENSITIVITIES = new ModulrPaymentReturnReason("SENSITIVITIES", "SENSITIVITIES");

        public static readonly ModulrPaymentReturnReason
            TANDC = new ModulrPaymentReturnReason("TANDC", "TANDC");

        /// <summary>
        /// OTHER is an ordinary member with no fallback role: a string that matches no value is not
        /// mapped to it during JSON reading.
        /// </summary>
        public static readonly ModulrPaymentReturnReason
            OTHER = new ModulrPaymentReturnReason("OTHER", "OTHER");
    }
}
