/*
 * Base FIX subclass that only sets its own id, name and url.
 */
namespace BrireTo.VTI
{
    public class XFFIX2 : XF.XFFIX
    {
        public XFFIX2(BrireTo.Framework framework) 
        : base(framework)
        {
            // Set after the base constructor runs, overriding any values it assigned.
            id = 87;
            name = "Velocity Trade";
            url = "http://www.velocitytrade.com";
        }
    }
}
