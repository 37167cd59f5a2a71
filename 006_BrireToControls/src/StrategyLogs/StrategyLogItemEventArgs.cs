using System;

namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Класс, содержащий информацию о записи лога.
    /// </summary>
    internal class StrategyLogItemEventArgs : EventArgs {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StrategyLogItemEventArgs"/>.
        /// </summary>
        /// <param name="item">Запись</param>
        public StrategyLogItemEventArgs(StrategyLogItem item) {
            // Holds one record whose time and value cannot be changed after creation, so handlers
            // may keep it.
            this.Item = item;
        }

        /// <summary>
        /// Запись лога.
        /// </summary>
        public StrategyLogItem Item { get; private set; }
    }
}
