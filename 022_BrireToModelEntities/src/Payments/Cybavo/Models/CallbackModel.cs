/*
 * Maps a JSON callback payload onto properties by its snake_case names and turns its
 * integer-string amounts into decimals. CalculateAmount scales Amount by the top-level Decimal
 * count, while CalculateFees scales Fees by the fee decimal count in the nested Addon, so the two
 * can use different precisions.
 */
namespace BrireTo.Model.Entities.Payments.Cybavo.Models
{
    using Newtonsoft.Json;
    using System;

    public class CallbackModel
    {
        [JsonProperty("type")]
        public CallbackType Type { get; set; }

        [JsonProperty("serial")]
        public long Serial { get; set; }

        [JsonProperty("order_id")]
        public string OrderId { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("txid")]
        public string Txid { get; set; }

        [JsonProperty("block_height")]
        public long BlockHeight { get; set; }

        [JsonProperty("tindex")]
        public long Tindex { get; set; }

        [JsonProperty("vout_index")]
        public long VoutIndex { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("fees")]
        public string Fees { get; set; }

        [JsonProperty("memo")]
        public string Memo { get; set; }

        [JsonProperty("broadcast_at")]
        public long BroadcastAt { get; set; }

        [JsonProperty("chain_at")]
        public long ChainAt { get; set; }

        [JsonProperty("from_address")]
        public string FromAddress { get; set; }

        [JsonProperty("to_address")]
        public string ToAddress { get; set; }

        [JsonProperty("wallet_id")]
        public long WalletId { get; set; }

        [JsonProperty("state")]
        public CallbackState State { get; set; }

        [JsonProperty("confirm_blocks")]
        public int ConfirmBlocks { get; set; }

        [JsonProperty("processing_state")]
        public ProcessingState ProcessingState { get; set; }

        [JsonProperty("addon")]
        public Addon Addon { get; set; }

        [JsonProperty("decimal")]
        public int Decimal { get; set; }

        [JsonProperty("currency_bip44")]
        public long CurrencyBip44 { get; set; }

        [JsonProperty("token_address")]
        public string TokenAddress { get; set; }

        /// <summary>
        /// Joins the transaction id and output index with an underscore, so two outputs of one
        /// transaction get distinct ids; for example, Txid abc with VoutIndex 1 gives abc_1.
        /// </summary>
        public string GetDepositUniqueId()
        {
            return $"{Txid}_{VoutIndex}";
        }

        /// <summary>
        /// Divides the parsed string by 10 raised to Decimal; for example, Amount "1500000" with
        /// Decimal 6 gives 1500000 / 10^6 = 1.5.
        /// </summary>
        public decimal CalculateAmount()
        {
            var inDecimal = decimal.Parse(Amount);
            var divider = Convert.ToDecimal(Math.Pow(10, Decimal));
            return inDecimal / divider;
        }

        /// <summary>
        /// Uses the same scaling but with Addon.FeeDecimal, so Addon must be present; for example,
        /// Fees "2100" with FeeDecimal 8 gives 0.000021.
        /// </summary>
        public decimal CalculateFees()
        {
            var inDecimal = decimal.Parse(Fees);
            var divider = Convert.ToDecimal(Math.Pow(10, Addon.FeeDecimal));
            return inDecimal / divider;
        }
    }

    /// <summary>
    /// Holds the extra fields nested under the callback's addon key, including the fee precision
    /// that CalculateFees uses.
    /// </summary>
    public class Addon
    {
        [JsonProperty("address_label")]
        public string AddressLabel { get; set; }

        [JsonProperty("aml_screen_pass")]
        public bool AmlScreenPass { get; set; }

        [JsonProperty("fee_decimal")]
        public int FeeDecimal { get; set; }
    }
}
