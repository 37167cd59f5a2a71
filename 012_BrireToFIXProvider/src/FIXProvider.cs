/*
 * Abstract QuickFIX-based provider that passes its framework and application straight to the base
 * constructor and reports FIXSessionInfo as its session info type.
 */
using BrireTo.FIXApplication;
using QuickFix;
using System;

namespace BrireTo.FIXProvider
{
    public abstract class FIXProvider : QuickFIXProvider
    {
        protected FIXProvider(Framework framework, FIXApplication application) : base(framework, application)
        {
        }

        /// <summary>
        /// Subclasses inherit FIXSessionInfo here unless they override this property again.
        /// </summary>
        protected override Type SessionInfoType
        {
            get
            {
                return typeof(FIXSessionInfo);
            }
        }
    }
}
