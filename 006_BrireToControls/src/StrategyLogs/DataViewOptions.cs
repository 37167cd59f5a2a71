namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Класс, описывающий параметры режима просмотра.
    /// </summary>
    internal class DataViewOptions {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="DataViewOptions"/>.
        /// </summary>
        public DataViewOptions() {
            // A fresh instance has no mode. The null filters mean strategy, instrument and column
            // are all unrestricted until they are set.
            this.Mode = DataViewMode.Undefined;
            this.StrategyName = null;
            this.Symbol = null;
            this.ColumnItem = null;
        }

        /// <summary>
        /// Режим просмотра данных
        /// </summary>
        public DataViewMode Mode { get; set; }

        /// <summary>
        /// Имя стратегии, которая просматриваются. Null - если просматриваются все стратегии.
        /// </summary>
        public string StrategyName { get; set; }

        /// <summary>
        /// Инструмент, по которому просматриваются данные. Null - если по всем инструментам.
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Колонка, по которой просматриваются данные. Null - если по всем колонкам.
        /// </summary>
        public ColumnItem ColumnItem { get; set; }
    }
}
