using System;
using System.Collections.Generic;
using System.Globalization;

namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Лог стратегии.
    /// </summary>
    public class StrategyLog {
        /// <summary>
        /// Менеджер, который отвечает за лог.
        /// </summary>
        private StrategyLogManager manager;

        /// <summary>
        /// Список записей лога.
        /// </summary>
        private SortedList<DateTime, object> items;

        /// <summary>
        /// Признак необходимости очистки данных.
        /// </summary>
        private bool isClearData;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StrategyLog"/>.
        /// </summary>
        /// <param name="manager">Менеджер, который отвечает за лог</param>
        /// <param name="list">Список логов, который отвечает за текущий лог</param>
        /// <param name="name">Название лога</param>
        public StrategyLog(StrategyLogManager manager, StrategyLogList list, string name) {
            this.manager = manager;
            this.List = list;
            this.Name = name;
            this.items = new SortedList<DateTime, object>();
            // The setting is copied once. A later change of the manager's setting does not affect
            // an existing log.
            this.isClearData = manager.IsClearData;
        }

        /// <summary>
        /// Список логов, который отвечает за текущий лог.
        /// </summary>
        internal StrategyLogList List { get; private set; }

        /// <summary>
        /// Название лога.
        /// </summary>
        internal string Name { get; private set; }

        /// <summary>
        /// Формат данных.
        /// </summary>
        internal string Format { get; set; }

        /// <summary>
        /// Записи лога.
        /// </summary>
        internal IEnumerable<StrategyLogItem> Items {
            get {
                // Each entry yields a newly built item object.
                foreach (var record in this.items) {
                    yield return new StrategyLogItem(this, record.Key, record.Value);
                }
            }
        }

        /// <summary>
        /// Количество записей в логе.
        /// </summary>
        internal int Count {
            get {
                return this.items.Count;
            }
        }

        /// <summary>
        /// Последняя запись лога.
        /// </summary>
        internal StrategyLogItem Last {
            get {
                // An empty log gives index -1, and the list access throws
                // ArgumentOutOfRangeException.
                int index = this.items.Count - 1;
                return new StrategyLogItem(this, this.items.Keys[index], this.items.Values[index]);
            }
        }

        /// <summary>
        /// Проверяет наличие записи в логе с указанным временем.
        /// </summary>
        /// <param name="datetime">Время записи</param>
        internal bool Contains(DateTime datetime) {
            return this.items.ContainsKey(datetime);
        }

        /// <summary>
        /// Возвращает значение записи с указанным временем.
        /// </summary>
        /// <param name="datetime">Время записи</param>
        internal object this[DateTime datetime] {
            get {
                return this.items[datetime];
            }
        }

        /// <summary>
        /// Добавляет запись в лог.
        /// </summary>
        /// <param name="datetime">Время записи</param>
        /// <param name="value">Значение записи</param>
        public void Add(DateTime datetime, object value) {
            lock (this.manager.SyncRoot) {
                // In clearing mode each new record replaces all earlier ones, leaving only the
                // latest.
                if (this.isClearData) {
                    this.items.Clear();
                }

                object formattedValue = value;

                // Format is applied only when the value reads as a number in invariant culture,
                // and the result uses the current culture. Example: 1234.5 with format F2 gives
                // 1234.50 under a period decimal separator and 1234,50 under a comma one. Other
                // values are stored unchanged.
                if (this.Format != null && double.TryParse(
                    Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out double floatValue)) {
                    formattedValue = floatValue.ToString(this.Format);
                }

                // The indexer overwrites a record with the same time instead of throwing.
                this.items[datetime] = formattedValue;

                // The notification carries the formatted value and runs while SyncRoot is held.
                this.manager.OnLogItemAdded(this, new StrategyLogItem(this, datetime, formattedValue));
            }
        }

        /// <summary>
        /// Добавляет запись в лог на текущее время часов фреймворка.
        /// </summary>
        /// <param name="value">Значение записи</param>
        public void Add(object value) {
            this.Add(Framework.Current.Clock.DateTime, value);
        }
    }
}
