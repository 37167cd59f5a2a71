namespace BrireTo.Controls.StrategyLogs
{
    /// <summary>
    /// The display data source interface definition
    /// </summary>
    internal interface ILogDataSource
    {       
        /// <summary>
        /// return the display row count. Could be vertical or horizontal depending on the DataViewMode
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Returns true if new rows or columns are added. 
        /// Reset = true cause views to reset even if no new rows or columns are added.
        /// </summary> 
        bool HasChanges(bool reset);  
        /// <summary>Adds a new column.</summary>
        void AddColumn(string columnName);
        /// <summary>Adds a new log to the data source.</summary>
        void Add(object key, string columnName, object value);
        /// <summary>Returns the log object.</summary>
        object this[int rowIndex, int columnIndex] { get; }
   }
}
