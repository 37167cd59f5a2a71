using System.Collections.Generic;
using BrireTo.Groups;

namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Список логов стратегии по инструменту.
    /// </summary>
    public class StrategyLogList {
        /// <summary>
        /// Менеджер, который отвечает за список.
        /// </summary>
        private StrategyLogManager manager;

        /// <summary>
        /// Логи, которые принадлежат списку.
        /// </summary>
        private SortedList<string, StrategyLog> logs;

        /// <summary>
        /// Логи, которые принадлежат списку.
        /// </summary>
        private List<StrategyLog> array;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StrategyLogList"/>.
        /// </summary>
        /// <param name="manager">Менеджер, который отвечает за список</param>
        /// <param name="strategyName">Название стратегии</param>
        /// <param name="symbol">Символ</param>
        public StrategyLogList(StrategyLogManager manager, string strategyName, string symbol) {
            this.manager = manager;
            this.StrategyName = strategyName;
            this.Symbol = symbol;
            // Two views of the same logs: one sorted by name for lookup, and a list in creation
            // order for Logs.
            this.logs = new SortedList<string, StrategyLog>();
            this.array = new List<StrategyLog>();
        }

        /// <summary>
        /// Название стратегии.
        /// </summary>
        internal string StrategyName { get; private set; }

        /// <summary>
        /// Инструмент.
        /// </summary>
        internal string Symbol { get; private set; }

        /// <summary>
        /// Записи лога.
        /// </summary>
        internal StrategyLog[] Logs {
            get {
                // Returns a copy, so logs added later do not change an array already handed out.
                return this.array.ToArray();
            }
        }

        /// <summary>
        /// Определяет, принадлежит ли лог с указанким именем этому списку.
        /// </summary>
        /// <param name="name">Имя лога</param>
        public bool Contains(string name) {
            return this.logs.ContainsKey(name);
        }

        /// <summary>
        /// Добавляет лог в список.
        /// </summary>
        /// <param name="group">Группа</param>
        private StrategyLog Add(Group group) {
            lock (this.manager.SyncRoot) {
                // Every group must carry a LogName field. Format is optional, and values stay
                // unformatted when it is absent.
                string name = group.Fields["LogName"].Value.ToString();
                StrategyLog log = new StrategyLog(this.manager, this, name);

                if (group.Fields.ContainsKey("Format")) {
                    log.Format = group.Fields["Format"].Value.ToString();
                }

                // SortedList.Add throws on a duplicate name. This path runs only after a failed
                // lookup under the same lock.
                this.logs.Add(name, log);
                this.array.Add(log);
                // Subscribers are notified while SyncRoot is held.
                this.manager.OnLogAdded(this, log);

                return log;
            }
        }

        /// <summary>
        /// Возвращает данные лога.
        /// </summary>
        /// <param name="group">Группа</param>
        public StrategyLog this[Group group] {
            get {
                // Lookup and creation share one lock, so callers asking for the same name get the
                // same log. Add takes the lock again, which Monitor allows on the same thread.
                lock (this.manager.SyncRoot) {
                    string name = group.Fields["LogName"].Value.ToString();
                    if (!this.logs.TryGetValue(name, out StrategyLog log)) {
                        log = this.Add(group);
                    }

                    return log;
                }
            }
        }
    }
}
