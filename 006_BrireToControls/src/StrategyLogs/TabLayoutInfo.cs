namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Структура, описывающая информацию о расположении таблиц для вкладки.
    /// </summary>
    public struct TabLayoutInfo {
        /// <summary>
        /// Имя вкладки.
        /// </summary>
        public string TabName;

        /// <summary>
        /// Расположение колонок для таблицы стратегий.
        /// </summary>
        public ColumnLayoutInfo[] StrategyColumns;

        /// <summary>
        /// Расположение колонок для таблицы инструментов.
        /// </summary>
        public ColumnLayoutInfo[] InstrumentColumns;

        /// <summary>
        /// Возвращает информацию о расположении колонок по умолчанию.
        /// </summary>
        public static TabLayoutInfo Default {
            get {
                TabLayoutInfo info = new TabLayoutInfo();
                // An empty name and zero-length arrays instead of null let callers iterate the
                // column layouts without null checks.
                info.TabName = string.Empty;
                info.StrategyColumns = new ColumnLayoutInfo[0];
                info.InstrumentColumns = new ColumnLayoutInfo[0];
                return info;
            }
        }
    }
}
