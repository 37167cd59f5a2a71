/*
 * Gives the session settings key that lists message types kept out of message logs.
 */
using QuickFix;
using BrireTo.FIXBaseProviders.Logging;

namespace BrireTo.FIXBaseProviders.Constants
{
    class SessionSettingsEx : SessionSettings
    {
        public const string LOG_MESSAGE_FILTER = "LogMessageFilter";
    }
}
