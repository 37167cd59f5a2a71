/*
 * Historical tasks that each fetch one per-symbol document, such as a profile, key executives, or
 * ETF holders and weightings. Each task builds its URN from the symbol and adds no query
 * parameters. ResponseType and GetTimestamp throw, so callers must not use those members on these
 * tasks. HistoricalSnapshotTaskList creates, initializes and keeps only the task types the caller
 * enables, all sharing one parameter set.
 */
using BrireTo.Providers;
using System;
using System.Collections.Generic;

namespace BrireTo.FIN
{
    internal abstract class HistoricalSnapshotTask : HistoricalDataTask
    {
        protected override void OnAddRequestParameters(System.Collections.Specialized.NameValueCollection parameters)
        {
            /* empty */
        }

        public override Type ResponseType => throw new NotSupportedException();
        /// <summary>
        /// Numeric kind of the snapshot; the subclasses here use the distinct values 21 to 25.
        /// </summary>
        public abstract byte SnapshotType { get; }
        public override DateTime? GetTimestamp(object obj)
        {
            throw new NotSupportedException();
        }
    }

    internal class HistoricalSnapshotTaskList : List<HistoricalSnapshotTask>
    {
        HistoricalDataTaskParameters parameters;

        public HistoricalSnapshotTaskList(HistoricalDataTaskParameters parameters)
        {
            this.parameters = parameters;
        }

        /// <summary>
        /// Disabled types are skipped, so the list holds only requested tasks.
        /// </summary>
        public void Add(Type taskType, bool enabled)
        {
            if (enabled)
            {
                // The true argument allows non-public parameterless constructors. A type that does
                // not derive from HistoricalSnapshotTask fails this cast with
                // InvalidCastException.
                var task = (HistoricalSnapshotTask)Activator.CreateInstance(taskType, true);
                // Init runs before the task is added, because RequestUrn reads Parameters.Symbol.
                task.Init(parameters);
                base.Add(task);
            }
        }
    }

    internal class TaskETFCountryWeightings : HistoricalSnapshotTask
    {
        public override byte SnapshotType => 25;
        public override string Title => "ETFCountryWeightings";
        public override string APIVersion => "v3";
        /// <summary>
        /// Example: symbol "ABC" gives "etf-country-weightings/ABC".
        /// </summary>
        public override string RequestUrn => "etf-country-weightings/" + Parameters.Symbol;
    }

    internal class TaskETFHolders : HistoricalSnapshotTask
    {
        public override byte SnapshotType => 23;
        public override string Title => "ETFHolders";
        public override string APIVersion => "v3";
        public override string RequestUrn => "etf-holder/" + Parameters.Symbol;
    }

    internal class TaskETFSectorWeightings : HistoricalSnapshotTask
    {
        public override byte SnapshotType => 24;
        public override string Title => "ETFSectorWeightings";
        public override string APIVersion => "v3";
        public override string RequestUrn => "etf-sector-weightings/" + Parameters.Symbol;
    }

    internal class TaskKeyExecutives : HistoricalSnapshotTask
    {
        public override byte SnapshotType => 22;
        public override string Title => "KeyExecutives";
        public override string APIVersion => "v3";
        public override string RequestUrn => "key-executives/" + Parameters.Symbol;
    }

    internal class TaskProfile : HistoricalSnapshotTask
    {
        public override byte SnapshotType => 21;
        public override string Title => "Profile";
        public override string APIVersion => "v3";
        public override string RequestUrn => "profile/" + Parameters.Symbol;
    }
}
