namespace BrireTo.Controls.StrategyLogs
{
    /// <summary>
    /// Persistance information about columns layout
    /// </summary>
    public struct ColumnLayoutInfo
    {         
        /// <summary>
        /// Stores one column's saved name, width and visibility.
        /// </summary>
        public string ColumnName;
        public int Width;
        public bool Visible;             
    }
}
