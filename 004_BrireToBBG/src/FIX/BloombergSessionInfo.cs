/*
 * Extends the taker session settings with a required SenderSubID, which the application writes
 * into every outgoing header.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.BBG.FIX
{
    public class BloombergSessionInfo : TakerSessionInfo
    {
        [Category("Session ID")]
        public string SenderSubID { get; set; } = string.Empty;

        public override string[] VerifySettings()
        {
            var result = new List<string>(base.VerifySettings());

            // Because the default is empty, this check fails until a value is configured.
            if (string.IsNullOrEmpty(SenderSubID)) result.Add("SenderSubID is not set");

            return result.ToArray();
        }
    }
}
