/*
 * Builds a transfer from one account that carries wallet, address, fee and transaction details in
 * a separate data object. Like the other single-account transfers, it gives Transfer no
 * destination, conversion or fee values, so those fields stay null.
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
    public class CybavoTransferData
    {
        /// <summary>
        /// Every member is nullable or a string, so any subset may be filled; nothing here checks
        /// them.
        /// </summary>
        public int? WalletId { get; set; }
        public string WalletTokenAddress { get; set; }
        public string WalletPoolAddress { get; set; }
        public string AddressSender { get; set; }
        public string AddressReceiver { get; set; }
        public string Memo { get; set; }
        public decimal? Fees { get; set; }
        public string TxId { get; set; }
        public string TokenAddress { get; set; }
    }
    
    [PublicAPI]
    public class CybavoTransfer : Transfer
    {
        protected CybavoTransfer()
        {
        }
        
        public CybavoTransfer(
            string orderId,
            omUser fromAccount, 
            Money amount, 
            Money amountInBaseCurrency,
            CybavoTransferData data) : base(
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

        public CybavoTransferData Data { get; private set; }

        /// <summary>
        /// Swaps in a new data object as a whole, not field by field, and updates ModifiedAt.
        /// </summary>
        public void SetData(CybavoTransferData data)
        {
            Data = data;
            ModifiedAt = System.DateTime.UtcNow;
        }
    }
}
