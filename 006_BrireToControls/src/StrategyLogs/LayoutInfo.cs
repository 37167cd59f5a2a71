namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Структура, описывающая информацию о расположении таблиц.
    /// </summary>
    public struct LayoutInfo {
        /// <summary>
        /// Информация о расположении колонок для вкладок.
        /// </summary>
        public TabLayoutInfo[] Tabs;

        /// <summary>
        /// Возвращает информацию о расположении колонок по умолчанию.
        /// </summary>
        public static LayoutInfo Default {
            get {
                LayoutInfo info = new LayoutInfo();
                // The default holds one tab with empty column layouts, so consumers get at least
                // one tab.
                info.Tabs = new TabLayoutInfo[] { TabLayoutInfo.Default };
                return info;
            }
        }
    }
}
