using System;

namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Запись лога.
    /// </summary>
    internal class StrategyLogItem {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StrategyLogItem"/>.
        /// </summary>
        /// <param name="log">Лог, которому принадлежит запись</param>
        /// <param name="datetime">Время записи</param>
        /// <param name="value">Значение записи</param>
        public StrategyLogItem(StrategyLog log, DateTime datetime, object value) {
            // A snapshot of one record. StrategyLog builds a new instance on each read, so two
            // reads of the same record give separate objects with equal contents.
            this.Log = log;
            this.DateTime = datetime;
            this.Value = value;
        }

        /// <summary>
        /// Лог, которому принадлежит запись.
        /// </summary>
        public StrategyLog Log { get; private set; }

        /// <summary>
        /// Время записи.
        /// </summary>
        public DateTime DateTime { get; private set; }

        /// <summary>
        /// Значение записи.
        /// </summary>
        public object Value { get; private set; }
    }
}
