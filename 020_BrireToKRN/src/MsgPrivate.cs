namespace BrireTo.KRN
{
    /// <summary>
    /// Private channels have no channel ID or pair, so the channel name sits at index 1.
    /// </summary>
    class MsgPrivate : MsgArray // [ data, channelName ]
    {
    }
}
