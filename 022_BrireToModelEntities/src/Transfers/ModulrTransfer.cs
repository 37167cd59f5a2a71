/*
 * Defines the two Modulr transfer directions and a single-account transfer that records a type,
 * optional conversion and fees, and a payment-currency data object. Its constructor runs
 * Transfer's checks first, then stores type and data and raises TransferCreated. It is the only
 * shown transfer that raises an event.
 */
using System;
using Ardalis.SmartEnum;
using EnsureThat;
using JetBrains.Annotations;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Transfers.Events;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Transfers
{
    /// <summary>
    /// Each member uses the same string for name and value, e.g. FromBankToAccount has the value
    /// "FromBankToAccount".
    /// </summary>
    public sealed class ModulrTransferType : SmartEnum<ModulrTransferType, string>
	{
		private ModulrTransferType(string name, string value) : base(name, value)
		{
		}

		public static readonly ModulrTransferType FromBankToAccount =
			new ModulrTransferType(nameof(FromBankToAccount), nameof(FromBankToAccount));

		public static readonly ModulrTransferType FromAccountToBank =
			new ModulrTransferType(nameof(FromAccountToBank), nameof(FromAccountToBank));
	}

    [PublicAPI]
    public class ModulrTransferData
    {
        public string BankPaymentCurrency { get; set; }
    }
    
    [PublicAPI]
    public class ModulrTransfer : Transfer
    {
        protected ModulrTransfer()
        {
        }
        
        /// <summary>
        /// The type arrives as a plain string and goes to Type without being matched against
        /// ModulrTransferType.
        /// </summary>
        public ModulrTransfer(
            string orderId,
            string type, 
            omUser account, 
            Money amount,
            Money amountInDefaultCurrency,
            Money convertedAmount,
            decimal? conversionRate,
            Money conversionFee, 
            Money inclusiveFee,
            Money markupFee,
            ModulrTransferData data) : base(
                orderId,
                account, 
                null, 
                amount, 
                amountInDefaultCurrency,
                convertedAmount,
                conversionRate,
                conversionFee, 
                inclusiveFee,
                markupFee)
        {
            Type = type;
            Data = data;

            // Raised after the base constructor has set and checked OrderId, so the event's own
            // non-empty check passes.
            RaiseEvent(new TransferCreated(OrderId, System.DateTime.UtcNow));
        }

        public ModulrTransferData Data { get; private set; }

        public void SetData(ModulrTransferData data)
        {
            Data = data;
            ModifiedAt = System.DateTime.UtcNow;
        }

    }
}
