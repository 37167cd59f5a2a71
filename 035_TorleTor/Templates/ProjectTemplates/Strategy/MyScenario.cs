/*
 * A starter scenario: Run assigns the inherited strategy field a new MyStrategy and then calls
 * Initialize.
 */
using BrireTo;

namespace $safeprojectname$
{
    public partial class MyScenario : Scenario
    {
        public MyScenario(Framework framework)
            : base(framework)
        {
        }

        public override void Run()
        {
            strategy = new MyStrategy(Framework, "MyStrategy");

            Initialize();
        }
    }
}
