namespace BrireTo.IB.Messages
{
    /// <summary>
    /// Tick string message announce.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    class MsgTickString : MsgTickBase
    {
        public MsgTickString() : base((int)IB.IncomingMessageType.TickString) { }

        /// <summary>
        /// Gets the string value of the tick.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// The base reads the common tick fields first, so the string value must be read after them
        /// to keep the stream aligned.
        /// </summary>
        protected override void OnReadData(SocketStreamReader reader, int serverVersion)
        {
            base.OnReadData(reader, serverVersion);
            this.Value = reader.ReadString();
        }
    }
}
