/*
 * Abstract base record for a stored Cybavo callback. It keeps the raw payload text, the owning
 * wallet's id and a UTC creation time.
 */
using System;
using BrireTo.Exceptions;
using EnsureThat;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    public abstract class CybavoCallback
    {
        protected CybavoCallback(CybavoWallet wallet, string payload) 
        {
            EnsureArg.IsNotNull(wallet, nameof(wallet));
            EnsureArg.IsNotNullOrEmpty(payload, nameof(payload));

            CreatedAt = DateTime.UtcNow;
            // Only the wallet's id is stored, not the wallet object.
            WalletId = wallet.Id;
            Payload = payload;
        }

        /// <summary>
        /// Sets nothing, so Payload stays null and CreatedAt stays at its default.
        /// </summary>
        protected CybavoCallback()
        {
        }

        public int Id { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public int WalletId { get; private set; }

        public string Payload { get; private set; }
    }
}
