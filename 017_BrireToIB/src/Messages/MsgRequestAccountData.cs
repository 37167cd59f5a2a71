namespace BrireTo.IB.Messages
{
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgRequestAccountData : OutgoingMessage
    {
        public MsgRequestAccountData()
            : base((int)OutgoingMessageId.ReqAccountData, 2)
        { }

        /// <summary>
        /// True starts the account's value and portfolio updates, false stops them.
        /// </summary>
        public bool Subscribe { get; set; }

        /// <summary>
        /// The account to follow; null lets TWS pick the only (or first) account.
        /// </summary>
        public string AcctCode { get; set; }

        protected override void OnWriteData(SocketStreamWriter writer, int serverVersion)
        {
            writer.Write(this.Subscribe);
            if (serverVersion >= 9)
            {
                writer.Write(this.AcctCode);
            }
        }
    }
}
