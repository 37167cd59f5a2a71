namespace BrireTo.Model.Entities.Notifications.OneSignal
{
    /// <summary>
    /// One signal channel type
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        /// Unspecified channel type
        /// </summary>
        None = 0,

        /// <summary>
        /// Push notification as mobile channel type
        /// </summary>
        Push = 1,

        /// <summary>
        /// Email as mobile channel type
        /// </summary>
        Email = 2,

        /// <summary>
        /// SMS as mobile channel type
        /// </summary>
        Sms = 3,
    }
}
