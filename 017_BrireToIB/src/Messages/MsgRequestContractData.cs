/*
 * Serializes a contract details request: after the base header with version 6, it writes the
 * request id and the contract fields, adding each newer field only once the server version reaches
 * its threshold.
 */
namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgRequestContractData : OutgoingMessage
    {
        public MsgRequestContractData()
            : base((int)OutgoingMessageId.ReqContractData, 6)
        {
            Contract = new Contract();
        }

        public int ReqId { get; set; }

        [MessageField(IsGroup = true)]
        public Contract Contract { get; private set; }

        protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
        {
            if (serverVersion >= 40)
            {
                // Servers below 40 get no request id, so for them the body starts with the
                // contract id or the symbol.
                writer.Write(ReqId);
            }
            if (serverVersion >= 37)
            {
                writer.Write(this.Contract.ConId);
            }
            writer.Write(this.Contract.Symbol);
            writer.Write(this.Contract.SecType);
            writer.Write(this.Contract.Expiry);
            writer.Write(this.Contract.Strike);
            writer.Write(this.Contract.Right);
            if (serverVersion >= 15)
            {
                writer.Write(this.Contract.Multiplier);
            }

            writer.Write(this.Contract.Exchange);
            writer.Write(this.Contract.Currency);
            // LocalSymbol is written for every server version here, unlike in MsgPlaceOrder where
            // it starts at version 2.
            writer.Write(this.Contract.LocalSymbol);
            if (serverVersion >= 31)
            {
                writer.Write(this.Contract.IncludeExpired);
            }

            if (serverVersion >= 45)
            {
                writer.Write(this.Contract.SecIdType);
                writer.Write(this.Contract.SecId);
            }
        }
    }
}
