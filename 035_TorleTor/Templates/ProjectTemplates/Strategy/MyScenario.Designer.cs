using System;
using BrireTo;

namespace $safeprojectname$
{
    // The scenario's instruments, bars and simulator settings, written by Open in Designer.
    public partial class MyScenario
    {
        private void Initialize()
        {
        }
    }
}
