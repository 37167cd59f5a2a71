using System.Collections.Generic;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.FIXApplication
{
    /// <summary>
    /// Settings errors of a session, one message each.
    /// </summary>
    public class SettingErrorList : List<string>
    {
    }

    /// <summary>
    /// One initiator session of a provider on the old base: the taker session settings of 011
    /// (type, CompIDs, host, port, sequence reset), checked into a SettingErrorList.
    /// </summary>
    public class SessionInfo : TakerSessionInfo
    {
        public virtual void VerifySettings(SettingErrorList errors)
        {
            errors.AddRange(base.VerifySettings());
        }

        public override string[] VerifySettings()
        {
            var errors = new SettingErrorList();
            VerifySettings(errors);
            return errors.ToArray();
        }

        protected void AddError(SettingErrorList errors, string format, params object[] args)
        {
            errors.Add(args.Length > 0 ? string.Format(format, args) : format);
        }
    }
}
