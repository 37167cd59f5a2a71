/*
 * Describes a user's Cybavo crypto wallet: its currency, whether it serves withdrawals, and
 * optional token contract data. The constructor validates the inputs and sets the fee defaults.
 * MinValue derives the smallest transferable amount from TokenDecimals and throws if that is not
 * set.
 */
using System;
using BrireTo.Exceptions;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    public class CybavoWallet
    {
        public CybavoWallet(int id, string userId, Currency currency, 
            bool isWithdrawal, string tokenAddress, 
            int? tokenDecimals)
        {
            EnsureArg.IsGt(id, 0, nameof(id));
            EnsureArg.IsNotNullOrEmpty(userId, nameof(userId));
            EnsureArg.IsNotNull(currency, nameof(currency));

            // Null decimals are allowed; a given value must be at least 1.
            if (tokenDecimals.HasValue) EnsureArg.IsGt(tokenDecimals.Value, 0, nameof(tokenDecimals));

            // Only crypto currencies are accepted; a fiat Currency throws even after the argument
            // checks pass.
            if (!currency.IsCrypto)
            {
                throw new BrireToException($"{currency} should be a cryptocurrency.");
            }
            
            Id= id;
            CreatedAt = DateTime.UtcNow;
            UserId = userId;
            Currency = currency;
            IsWithdrawal = isWithdrawal;
            TokenAddress = tokenAddress;
            TokenDecimals = tokenDecimals;
            // Starting fee settings: one block for the average fee and a fee of zero.
            TxAvgFeeBlockNum = 1;
            TxFee = 0;
        }

        protected CybavoWallet()
        {
        }

        public int Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public string UserId { get; private set; }

        public Currency Currency { get; private set; }

        public bool IsWithdrawal { get; private set; }

        public string OrderIdPrefix { get; private set; }

        public string PoolAddress { get; private set; }

        /// <summary>
        /// Unlike the other properties, this setter is public, so the token address can be changed
        /// after construction.
        /// </summary>
        public string TokenAddress { get; set; }

        public int? TokenDecimals { get; private set; }

        public int TxAvgFeeBlockNum { get; private set; }

        public decimal TxFee { get; private set; }

        public decimal MinValue()
        {
            if (!TokenDecimals.HasValue)
            {
                throw new BrireToException($"Cybavo Wallet {Id} decimals not configured to calc min value.");
            }

            // The smallest unit is 10 to the power of minus the decimals. For example,
            // TokenDecimals 6 gives 1 / 1,000,000 = 0.000001. The power is computed as a double
            // and then converted to decimal.
            return 1 / Convert.ToDecimal(Math.Pow(10, TokenDecimals.Value ));
        }
    }
}
