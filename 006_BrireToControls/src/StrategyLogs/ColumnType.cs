namespace BrireTo.Controls.StrategyLogs
{
    /// <summary>
    /// Represent the column type in the grid
    /// </summary>
    internal enum ColumnType
    { 
        /// <summary>
        /// Column is used for displaying strategy instance name
        /// </summary>
        Strategy,
        /// <summary>
        /// Column is used for displaying instruments names
        /// </summary>
        Instrument,
        /// <summary>
        /// Column is used for displaying parameters and log data
        /// </summary>
        Data
    }
}
