/*
 * Maps each channel type to a single player ID string; the map can be freely replaced.
 */
namespace BrireTo.Model.Entities.Notifications.OneSignal
{
    using System.Collections.Generic;

    public sealed class OneSignalChannelPlayerIDs
    {
        public Dictionary<ChannelType, string> PlayerIDs { get; set; }
    }
}
