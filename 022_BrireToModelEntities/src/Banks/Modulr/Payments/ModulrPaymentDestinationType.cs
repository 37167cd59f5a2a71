/*
 * Closed set of four destination kinds for an outbound payment, serialized as the string value.
 * ModulrOutboundPayment requires one at construction, alongside a DestinationId string that is not
 * validated. SCAN and IBAN share names with ModulrAccountIdentifierType members but are separate
 * types, so converting between them needs an explicit mapping.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Payments
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrPaymentDestinationType, string>))]
    public class ModulrPaymentDestinationType : SmartEnumBase<ModulrPaymentDestinationType, string>
    {
        private ModulrPaymentDestinationType(string name, string value) : base(name, value)
        {
        }
        
        public static readonly ModulrPaymentDestinationType
            BENEFICIARY = new ModulrPaymentDestinationType("BENEFICIARY", "BENEFICIARY");
        
        public static readonly ModulrPaymentDestinationType
            ACCOUNT = new ModulrPaymentDestinationType("ACCOUNT", "ACCOUNT");
        
        public static readonly ModulrPaymentDestinationType
            SCAN = new ModulrPaymentDestinationType("SCAN", "SCAN");

        public static readonly ModulrPaymentDestinationType
            IBAN = new ModulrPaymentDestinationType("IBAN", "IBAN");
    }
}
