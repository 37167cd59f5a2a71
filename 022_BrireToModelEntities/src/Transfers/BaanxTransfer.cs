/*
 * Builds a transfer that starts from one account and carries a location in a separate data object.
 * The constructor passes only the order id, source account and two amounts to Transfer. It gives
 * null for the destination, conversion and fees, so those stay null.
 */
using CSharpFunctionalExtensions;
using EnsureThat;
using JetBrains.Annotations;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Users;
using Serilog;

namespace BrireTo.Model.Entities.Transfers
{
    [PublicAPI]
    public class BaanxTransferData
    {
        public string Location { get; set; }
    }
    
    [PublicAPI]
    public class BaanxTransfer : Transfer
    {
        protected BaanxTransfer()
        {
        }
        
        public BaanxTransfer(
            string orderId,
            omUser fromAccount, 
            Money amount, 
            Money amountInBaseCurrency,
            BaanxTransferData data) : base(
                orderId,
                fromAccount, 
                null, 
                amount, 
                amountInBaseCurrency,
                null,
                null,
                null,
                null,
                null)
        {
            Data = data;
        }

        public BaanxTransferData Data { get; private set; }

        /// <summary>
        /// Replaces the whole data object and moves ModifiedAt to now.
        /// </summary>
        public void SetData(BaanxTransferData data)
        {
            Data = data;
            ModifiedAt = System.DateTime.UtcNow;
        }
    }
}
