/*
 * System status message exposing the status and version strings.
 */
using System;

namespace BrireTo.KRN
{
    class MsgSystemStatus : MsgGeneral
    {
        public string Status => container.Value<string>("status");
        public string Version => container.Value<string>("version");
    }
}
