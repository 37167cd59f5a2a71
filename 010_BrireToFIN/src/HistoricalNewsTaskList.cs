/*
 * Builds news tasks from their types and initializes each one with the parameters given to this
 * list.
 */
using System;
using System.Collections.Generic;

namespace BrireTo.FIN
{
    class HistoricalNewsTaskList : List<HistoricalNewsTask>
    {
        HistoricalDataTaskParameters parameters;

        public HistoricalNewsTaskList(HistoricalDataTaskParameters parameters)
        {
            this.parameters = parameters;
        }

        public void Add(Type taskType, bool enabled)
        {
            if (enabled)
            {
                // The true argument allows a non-public parameterless constructor. A type that is
                // not a HistoricalNewsTask fails the cast, and a disabled type is never created.
                var tsk = (HistoricalNewsTask)Activator.CreateInstance(taskType, true);
                tsk.Init(parameters);

                Add(tsk);
            }
        }
    }
}
