using BrireTo;

namespace $safeprojectname$
{
    public class MyScenario : Scenario
    {
        public MyScenario(Framework framework)
            : base(framework)
        {
        }

        public override void Run()
        {
            strategy = new MyStrategy(Framework, "MyStrategy");
        }
    }
}
