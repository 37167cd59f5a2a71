namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Запись режима отображения данных.
    /// </summary>
    internal class DataViewModeRecord {
        /// <summary>
        /// Имя режима отображения данных.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Тип режима отображения данных.
        /// </summary>
        public DataViewMode Mode { get; private set; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="DataViewModeRecord"/>.
        /// </summary>
        /// <param name="name">Имя режима отображения данных</param>
        /// <param name="mode">Тип режима отображения данных</param>
        public DataViewModeRecord(string name, DataViewMode mode) {
            // Pairs a display name with a mode for use in selection lists.
            this.Name = name;
            this.Mode = mode;
        }

        /// <summary>
        /// Возвращает строковое представление пары.
        /// </summary>
        public override string ToString() {
            // List controls that show items through ToString display the name rather than the type
            // name.
            return this.Name;
        }
    }
}
