/*
 * Session info type for this provider; it adds nothing to the inherited taker session info.
 */
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.BSN
{
    public class BosonicSessionInfo : TakerSessionInfo
    {
        #region Constructors

        public BosonicSessionInfo()
        {
        }

        #endregion
    }
}
