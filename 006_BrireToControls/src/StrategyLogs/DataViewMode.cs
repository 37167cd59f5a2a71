namespace BrireTo.Controls.StrategyLogs
{
    /// <summary>The DataViewMode enum. Determines grid different behaviors.</summary>
    internal enum DataViewMode
    {
        /// <summary>Undefined</summary>
        Undefined,
        /// <summary>Used to display a list of items according to a reference key specification</summary>
        RowHistory,   
        /// <summary>Used to display references keys according to list of items vertically </summary>
        ColumnHistory,
        /// <summary>Used to display a list of items according to a reference key specification</summary>
        CrossMonitor
    }
}
