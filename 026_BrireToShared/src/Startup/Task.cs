/*
 * Pairs the text shown for a splash-screen step with the action that performs it. Both are set
 * once in the constructor.
 */
using System;

namespace BrireTo.Shared.Startup
{
    class Task
    {
        #region Constructors
        
        public Task(string text, Action action)
        {
            Text = text;
            Action = action;
        }
        
        #endregion

        #region Properties

        public string Text { get; private set; }
        public Action Action { get; private set; }

        #endregion
    }
}
