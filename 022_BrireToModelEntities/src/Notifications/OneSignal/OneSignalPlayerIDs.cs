/*
 * Groups the channel and device player ID maps into one settable object.
 */
namespace BrireTo.Model.Entities.Notifications.OneSignal
{
    public sealed class OneSignalPlayerIDs
    {
        public OneSignalChannelPlayerIDs Channels { get; set; }
        public OneSignalDevicePlayerIDs Devices { get; set; }
    }
}
