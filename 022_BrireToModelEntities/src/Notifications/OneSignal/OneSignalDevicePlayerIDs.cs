/*
 * Maps string keys to player ID strings, one value per key.
 */
namespace BrireTo.Model.Entities.Notifications.OneSignal
{
    using System.Collections.Generic;

    public sealed class OneSignalDevicePlayerIDs
    {
        public Dictionary<string, string> PlayerIDs { get; set; }
    }
}
