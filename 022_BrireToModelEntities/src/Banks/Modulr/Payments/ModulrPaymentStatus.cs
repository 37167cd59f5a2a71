/*
 * Lists the states an outbound payment can hold and classifies which of them end processing.
 * IsFinal is true only for PROCESSED, counted as completed, or for one of six failure states:
 * CANCELLED, ER_INVALID, ER_EXTSYS, ER_EXPIRED, ER_GENERAL and ER_BATCH. Every other member,
 * including ER_EXTCONN, RETURNED, VOID and RECONCILED, counts as not final. ModulrOutboundPayment
 * stores one of these and replaces it through ChangePaymentStatusByEvent.
 */
using Ardalis.SmartEnum.JsonNet;
using Newtonsoft.Json;
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Banks.Modulr.Payments
{
    [JsonConverter(typeof(SmartEnumValueConverter<ModulrPaymentStatus, string>))]
    public class ModulrPaymentStatus : SmartEnumBase<ModulrPaymentStatus, string>
    {
        /// <summary>
        /// Example: PROCESSED gives IsFinalCompleted true, so the result is true; ER_BATCH gives
        /// false then true, so true; SUBMITTED is false in both, so false.
        /// </summary>
        public bool IsFinal()
        {
            return IsFinalCompleted() || IsFinalFailed();
        }

        /// <summary>
        /// Only PROCESSED counts; RECONCILED and CLEARING return false here.
        /// </summary>
        public bool IsFinalCompleted()
        {
            return this == PROCESSED;
        }

        /// <summary>
        /// Tested with == against the static instances. ER_EXTCONN is left out, so it reads as not
        /// final even though it shares the ER_ prefix.
        /// </summary>
        public bool IsFinalFailed()
        {
            return this == CANCELLED ||
                   this == ER_INVALID ||
                   this == ER_EXTSYS ||
                   this == ER_EXPIRED ||
                   this == ER_GENERAL ||
                   this == ER_BATCH;
        }
        
        /// <summary>
        /// Private, so no code outside this class can create an instance, and a new state can be
        /// added only by declaring another field here.
        /// </summary>
        private ModulrPaymentStatus(string name, string value) : base(name, value)
        {
        }

        public static readonly ModulrPaymentStatus
            SUBMITTED = new ModulrPaymentStatus("SUBMITTED", "SUBMITTED");
        
        public static readonly ModulrPaymentStatus
            VALIDATED = new ModulrPaymentStatus("VALIDATED", "VALIDATED");
        
        public static readonly ModulrPaymentStatus
            PENDING_FOR_DATE = new ModulrPaymentStatus("PENDING_FOR_DATE", "PENDING_FOR_DATE");
        
        public static readonly ModulrPaymentStatus
            PENDING_FOR_FUNDS = new ModulrPaymentStatus("PENDING_FOR_FUNDS", "PENDING_FOR_FUNDS");
        
        public static readonly ModulrPaymentStatus
            PROCESSED = new ModulrPaymentStatus("PROCESSED", "PROCESSED");
        
        /// <summary>
        /// Static readonly fields are built once on first use, so the == checks in IsFinalFailed
        /// compare against these same objects.
        /// </summary>
        public static readonly ModulrPaymentStatus
            CANCELLED = new ModulrPaymentStatus("CANCELLED", "CANCELLED");
        
        public static readonly ModulrPaymentStatus
            ER_INVALID = new ModulrPaymentStatus("ER_INVALID", "ER_INVALID");
        
        public static readonly ModulrPaymentStatus
            ER_EXTCONN = new ModulrPaymentStatus("ER_EXTCONN", "ER_EXTCONN");
        
        public static readonly ModulrPaymentStatus
            ER_EXTSYS = new ModulrPaymentStatus("ER_EXTSYS", "ER_EXTSYS");
        
        public static readonly ModulrPaymentStatus
            ER_EXPIRED = new ModulrPaymentStatus("ER_EXPIRED", "ER_EXPIRED");

        public static readonly ModulrPaymentStatus
            ER_GENERAL = new ModulrPaymentStatus("ER_GENERAL", "ER_GENERAL");

        public static readonly ModulrPaymentStatus
            ER_BATCH = new ModulrPaymentStatus("ER_BATCH", "ER_BATCH");

        public static readonly ModulrPaymentStatus
            SCREENING_REQ = new ModulrPaymentStatus("SCREENING_REQ", "SCREENING_REQ");

        public static readonly ModulrPaymentStatus
            EXT_PROC = new ModulrPaymentStatus("EXT_PROC", "EXT_PROC");

        public static readonly ModulrPaymentStatus
            RECONCILED = new ModulrPaymentStatus("RECONCILED", "RECONCILED");

        public static readonly ModulrPaymentStatus
            EXT_SENT = new ModulrPaymentStatus("EXT_SENT", "EXT_SENT");

        public static readonly ModulrPaymentStatus
            UNALLOCATED = new ModulrPaymentStatus("UNALLOCATED", "UNALLOCATED");

        public static readonly ModulrPaymentStatus
            HELD = new ModulrPaymentStatus("HELD", "HELD");

        public static readonly ModulrPaymentStatus
            RETURNED = new ModulrPaymentStatus("RETURNED", "RETURNED");

        public static readonly ModulrPaymentStatus
            REPROCESSING = new ModulrPaymentStatus("REPROCESSING", "REPROCESSING");

        public static readonly ModulrPaymentStatus
            VOID = new ModulrPaymentStatus("VOID", "VOID");

        /// <summary>
        /// A newly added state counts as not final until it is listed in IsFinalCompleted or
        /// IsFinalFailed.
        /// </summary>
        public static readonly ModulrPaymentStatus
            CLEARING = new ModulrPaymentStatus("CLEARING", "CLEARING");
    }
}
