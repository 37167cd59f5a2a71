/*
 * A starter strategy with no behaviour; it only passes the framework and name to Strategy.
 */
using BrireTo;

namespace $safeprojectname$
{
    public class MyStrategy : Strategy
    {
        public MyStrategy(Framework framework, string name)
            : base(framework, name)
        {
        }
    }
}
