/*
 * Callback record tied to a withdrawal, storing the payment's OrderId alongside the base payload
 * and wallet id.
 */
using BrireTo.Exceptions;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    public class WithdrawalCallback : CybavoCallback
    {
        public WithdrawalCallback(CybavoWallet wallet, Payment payment, string payload) : base(wallet, payload) 
        {
            EnsureArg.IsNotNull(payment, nameof(payment));

            // The base constructor has already rejected a null wallet, so this line can safely
            // read wallet.IsWithdrawal; a wallet that is not for withdrawals throws.
            if (!wallet.IsWithdrawal)
            {
                throw new BrireToException($"Wallet {wallet.Id} is not withdrawal.");
            }
            
            OrderId = payment.OrderId;
        }
        
        protected WithdrawalCallback()
        {
        }

        public string OrderId { get; private set; }
    }
}
