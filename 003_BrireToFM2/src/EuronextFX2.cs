/*
 * Subclasses OFM.EuronextFX, reusing its constructor but setting id 89 and its own name.
 */
using OFM = BrireTo.FM;

namespace BrireTo.FM2
{
    public class EuronextFX2 : OFM.EuronextFX
    {
        public EuronextFX2(Framework framework) : base(framework)
        {
            id = 89;
            name = "Euronext FX 2";
        }
    }
}
