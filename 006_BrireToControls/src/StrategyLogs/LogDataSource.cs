using System.Collections.Generic;

namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Rows are keyed by T and kept sorted by key, and column 0 of each row holds the key itself. A
    /// change flag lets a reader poll for updates.
    /// </summary>
    internal class LogDataSource<T> : ILogDataSource {
        /// <summary>
        /// Таблица данных.
        /// </summary>
        private SortedList<T, object[]> data;

        /// <summary>
        /// Колонки таблицы данных.
        /// </summary>
        private Dictionary<string, int> columnIndices;

        /// <summary>
        /// Объект для синхронизации потоков при работе с таблицей данных.
        /// </summary>
        private object lockObject;

        /// <summary>
        /// Признак наличия изменений.
        /// </summary>
        private bool hasChanges;

        /// <summary>
        /// Признак необходимости очистки данных.
        /// </summary>
        private bool isClearData;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="LogDataSource{T}"/>.
        /// </summary>
        /// <param name="isClearData">Признак необходимости очистки данных</param>
        public LogDataSource(bool isClearData) {
            this.data = new SortedList<T, object[]>();
            this.columnIndices = new Dictionary<string, int>();
            this.lockObject = new object();
            this.hasChanges = false;
            this.isClearData = isClearData;
        }

        /// <summary>
        /// Количество строк в таблице данных.
        /// </summary>
        public int Count {
            get {
                lock (this.lockObject) {
                    return this.data.Count;
                }
            }
        }

        /// <summary>
        /// Определяет наличие изменений в таблице данных.
        /// </summary>
        /// <param name="reset">Флаг, указывающий необходимо ли сбрасывать состояние наличия изменений в таблице данных</param>
        /// <returns>Признак наличия изменений</returns>
        public bool HasChanges(bool reset) {
            lock (this.lockObject) {
                // The flag is read and reset under one lock, so a change made in between is not
                // lost.
                bool hasChanges = this.hasChanges;
                if (reset) {
                    this.hasChanges = false;
                }

                return hasChanges;
            }
        }

        /// <summary>
        /// Добавляет заголовок колонки.
        /// </summary>
        /// <param name="columnName">Заголовок колонки.</param>
        public void AddColumn(string columnName) {
            // This runs without the lock. A column's index is its order of addition, so the key
            // column must be added first. All columns must also be added before any Add, because
            // each row is sized to the column count when it is created. A duplicate name throws.
            this.columnIndices.Add(columnName, this.columnIndices.Count);
        }

        /// <summary>
        /// Добавляет значение в таблицу данных.
        /// </summary>
        /// <param name="key">Ключ, значение которого должно принадлежать столбцу #0.</param>
        /// <param name="columnName">Заголовок столбца, куда нужно добавить значение.</param>
        /// <param name="value">Добавляемое значение.</param>
        public void Add(object key, string columnName, object value) {
            lock (this.lockObject) {
                // Если необходимо очищать данные, то нет смысла добавлять данные.
                if (this.isClearData) {
                    return;
                }

                int columnIndex;
                // Values for unknown column names are dropped silently.
                if (this.columnIndices.TryGetValue(columnName, out columnIndex)) {
                    // The key must be of type T, otherwise the cast throws InvalidCastException.
                    T rowKey = (T)key;
                    if (!this.data.TryGetValue(rowKey, out var row)) {
                        this.data.Add(rowKey, row = new object[this.columnIndices.Count]);
                        row[0] = rowKey;
                    }

                    row[columnIndex] = value;
                    this.hasChanges = true;
                }
            }
        }

        /// <summary>
        /// Возвращает значение ячейки с указанными координатами.
        /// </summary>
        /// <param name="rowIndex">Индекс строки</param>
        /// <param name="columnIndex">Индекс колонки</param>
        public object this[int rowIndex, int columnIndex] {
            get {
                lock (this.lockObject) {
                    // The row index follows key sort order, not insertion order.
                    return this.data.Values[rowIndex][columnIndex];
                }
            }
        }
    }
}
