/*
 * Confirmable request to withdraw an amount from a user's wallet account to a destination address.
 * The constructor validates the inputs, checks that the account belongs to the user, and freezes
 * the account id, name, currency, address, amount and memo into the JSON payload. GetEmailData
 * later builds the confirmation email from that payload. CreateCommand passes the same payload to
 * an ExecuteWithdrawalFromWallet command.
 */
using System;
using System.Globalization;
using System.Net;
using EnsureThat;
using BrireTo.Model.Entities.Confirmation.Commands;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Confirmation
{
    public class WithdrawFromWallet : ActionToConfirm, IConfirmableByEmail
    {
        public WithdrawFromWallet(User user, omUser account, string toAddress, decimal amount, string memo)
            : base(user)
        {
            EnsureArg.IsNotNull(account, nameof(account));
            EnsureArg.IsNotNullOrWhiteSpace(toAddress, nameof(toAddress));
            // The amount must be strictly positive, so 0 or a negative value throws.
            EnsureArg.IsGt(amount, decimal.Zero, nameof(amount));

            // Ownership is checked by comparing the account's AspNetUserId with the user id. A
            // mismatch throws before any payload is stored.
            if (account.AspNetUserId != user.Id)
            {
                throw new BrireTo.Exceptions.BrireToException("Account does not belong to user.");
            }

            // Account fields are copied now, so the email and the command use the values from
            // request time rather than re-reading the account. The memo is not validated and may
            // be null.
            Payload payload = new Payload(
                account.Id,
                account.Account,
                account.GetCurrency().Value,
                toAddress,
                amount,
                memo
            );
            SetPayloadJson(payload);
        }

        protected WithdrawFromWallet()
        {
            // For EF
        }

        public (string subject, string title, string content) GetEmailData()
        {
            var payload = GetPayload<Payload>();
            // Every inserted value goes through WebUtility.HtmlEncode. The amount uses invariant
            // culture, so 1234.5 renders as 1234.5 on any server locale, and a null memo renders
            // as nothing.
            var htmlContent =
                "<h1>Hi,</h1> " +
                $"<p>You have requested a withdrawal from Wallet:</p>" +
                $"<p style=\"margin-bottom:32px\";><strong>{WebUtility.HtmlEncode(payload.AccountName)} #{WebUtility.HtmlEncode(payload.AccountId.ToString())}</strong></p>" +
                $"<p>To address:</p>" +
                $"<p style=\"margin-bottom:32px\";><strong>{WebUtility.HtmlEncode(payload.ToAddress)} {WebUtility.HtmlEncode(payload.Memo)}</strong></p>" +
                $"<p>Amount:</p>" +
                $"<p class=\"last-child\" style=\"margin-bottom:32px\";><strong>{WebUtility.HtmlEncode(payload.WithdrawalAmount.ToString(CultureInfo.InvariantCulture))} {WebUtility.HtmlEncode(payload.AccountCurrency)}</strong></p>";

            return (
                "Approve withdrawal from Wallet",
                "Withdraw from Wallet",
                htmlContent
            );
        }

        public override int TypeId => 100;

        /// <summary>
        /// Deserializes the stored payload each time, so it throws BrireToException if no payload
        /// was ever set.
        /// </summary>
        public override ExecuteConfirmedAction CreateCommand()
        {
            return new ExecuteWithdrawalFromWallet(Id, GetPayload<Payload>());
        }

        /// <summary>
        /// Plain data carrier that is serialized to PayloadJson and read back by GetPayload.
        /// </summary>
        [Serializable]
        public sealed class Payload
        {
            public Payload(
                int accountId,
                string accountName,
                string accountCurrency,
                string toAddress,
                decimal withdrawalAmount,
                string memo
            )
            {
                AccountId = accountId;
                AccountName = accountName;
                AccountCurrency = accountCurrency;
                ToAddress = toAddress;
                WithdrawalAmount = withdrawalAmount;
                Memo = memo;
            }

            public int AccountId { get; private set; }
            public string AccountName { get; private set; }
            public string AccountCurrency { get; private set; }
            public string ToAddress { get; private set; }
            public decimal WithdrawalAmount { get; private set; }
            /// <summary>
            /// Memo has only a getter. Json.NET fills it on deserialization through the
            /// constructor's memo parameter, which it matches by name.
            /// </summary>
            public string Memo { get; }
        }
    }
}
