using System;

namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Класс, содержащий информацию о логе.
    /// </summary>
    internal class StrategyLogEventArgs : EventArgs {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StrategyLogEventArgs"/>
        /// </summary>
        /// <param name="log">Лог</param>
        public StrategyLogEventArgs(StrategyLog log) {
            // Holds the log the event concerns. It is set once and is read-only afterwards.
            this.Log = log;
        }

        /// <summary>
        /// Лог
        /// </summary>
        public StrategyLog Log { get; private set; }
    }
}
