namespace BrireTo.KRN
{
    class MsgPublic : MsgArray //    // [ channelID, data, channelName, pair ]
    {
        /// <summary>
        /// The pair is read by fixed index, so this depends on the four-element public layout.
        /// </summary>
        public string Pair => container.Value<string>(3);
    }
}
