using System;
using System.Collections.Generic;
using BrireTo.Groups;

namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Keeps the strategies' logs. A group with a LogName field is a log of the strategy named by
    /// its StrategyName field on the instrument named by its Symbol field; each event sent to the
    /// group adds a record at the time of the event's object.
    /// </summary>
    public class StrategyLogManager : IGroupListener {
        /// <summary>
        /// Lists of logs by strategy name and symbol.
        /// </summary>
        private Dictionary<string, StrategyLogList> lists;

        /// <summary>
        /// Lists of logs in creation order.
        /// </summary>
        private List<StrategyLogList> array;

        /// <summary>
        /// Logs by group id.
        /// </summary>
        private Dictionary<int, StrategyLog> logsByGroup;

        public StrategyLogManager() {
            this.SyncRoot = new object();
            this.lists = new Dictionary<string, StrategyLogList>();
            this.array = new List<StrategyLogList>();
            this.logsByGroup = new Dictionary<int, StrategyLog>();
        }

        /// <summary>
        /// Lock shared by the manager, its lists and logs.
        /// </summary>
        public object SyncRoot { get; private set; }

        /// <summary>
        /// When set, logs made afterwards keep only their latest record.
        /// </summary>
        public bool IsClearData { get; set; }

        /// <summary>
        /// Events are taken at once, not queued.
        /// </summary>
        public PermanentQueue<Event> Queue {
            get {
                return null;
            }
        }

        internal StrategyLogList[] Lists {
            get {
                lock (this.SyncRoot) {
                    return this.array.ToArray();
                }
            }
        }

        internal event EventHandler<StrategyLogEventArgs> LogAdded;

        internal event EventHandler<StrategyLogItemEventArgs> LogItemAdded;

        public bool OnNewGroup(Group group) {
            if (!group.Fields.ContainsKey("LogName")) {
                return false;
            }

            string strategyName = group.Fields.TryGetValue("StrategyName", out GroupField strategy) ? Convert.ToString(strategy.Value) : string.Empty;
            string symbol = group.Fields.TryGetValue("Symbol", out GroupField instrument) ? Convert.ToString(instrument.Value) : string.Empty;
            lock (this.SyncRoot) {
                string key = strategyName + "\t" + symbol;
                if (!this.lists.TryGetValue(key, out StrategyLogList list)) {
                    list = new StrategyLogList(this, strategyName, symbol);
                    this.lists.Add(key, list);
                    this.array.Add(list);
                }

                this.logsByGroup[group.Id] = list[group];
            }

            return true;
        }

        public void OnNewGroupUpdate(GroupUpdate groupUpdate) {
            lock (this.SyncRoot) {
                if (groupUpdate.FieldName == "Format" && this.logsByGroup.TryGetValue(groupUpdate.GroupId, out StrategyLog log)) {
                    log.Format = Convert.ToString(groupUpdate.Value);
                }
            }
        }

        public void OnNewGroupEvent(GroupEvent groupEvent) {
            StrategyLog log;
            lock (this.SyncRoot) {
                if (!this.logsByGroup.TryGetValue(groupEvent.Group.Id, out log)) {
                    return;
                }
            }

            switch (groupEvent.Obj) {
                case TimeSeriesItem item:
                    log.Add(item.DateTime, item.Value);
                    break;
                case Fill fill:
                    log.Add(fill.DateTime, fill);
                    break;
                case DataObject data:
                    log.Add(data.DateTime, data);
                    break;
            }
        }

        internal void OnLogAdded(StrategyLogList list, StrategyLog log) {
            this.LogAdded?.Invoke(list, new StrategyLogEventArgs(log));
        }

        internal void OnLogItemAdded(StrategyLog log, StrategyLogItem item) {
            this.LogItemAdded?.Invoke(log, new StrategyLogItemEventArgs(item));
        }
    }
}
