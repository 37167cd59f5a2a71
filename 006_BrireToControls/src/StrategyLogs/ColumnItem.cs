using System;

namespace BrireTo.Controls.StrategyLogs {
    /// <summary>
    /// Определяет колонку, которая является объединением типа и имени колонки. Используется для однозначной идентификации колонки.
    /// </summary>
    internal class ColumnItem : IComparable<ColumnItem> {
        /// <summary>
        /// Ключ уникальности. Строится на типе и имени колонки.
        /// </summary>
        private string key;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ColumnItem"/>.
        /// </summary>
        /// <param name="type">Тип колонки</param>
        /// <param name="name">Имя колонки</param>
        public ColumnItem(ColumnType type, string name) {
            this.Type = type;
            this.Name = name;
            // The control character separates type and name, so pairs such as (A, BC) and (AB, C)
            // cannot produce the same key. Equality and hashing rely only on this key.
            this.key = $"{type}\x0001{name}";
        }

        /// <summary>
        /// Тип колонки.
        /// </summary>
        public ColumnType Type { get; private set; }

        /// <summary>
        /// Имя колонки.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Возвращает хэш-код текущего объекта.
        /// </summary>
        public override int GetHashCode() {
            return this.key.GetHashCode();
        }

        /// <summary>
        /// Определяет, равен ли указанный объект текущему.
        /// </summary>
        /// <param name="obj">Объект, с которым производится сравнения</param>
        public override bool Equals(object obj) {
            if (obj is ColumnItem) {
                return this.key.Equals(((ColumnItem)obj).key);
            }

            // Any other object falls back to reference equality, so it is never equal.
            return base.Equals(obj);
        }

        /// <summary>
        /// Возвращает строковое представление текущего объекта.
        /// </summary>
        public override string ToString() {
            return $"{this.Type}: {this.Name}";
        }

        /// <summary>
        /// Метод для сравнения двух объектов.
        /// </summary>
        /// <param name="other">Другой объект, с которым сравнивается текущий.</param>
        /// <returns>
        /// Число со знаком, указыающее, находится ли текущий объект в порядке сортировки перед, после или на одной позиции c <paramref name="other" />.
        /// </returns>
        public int CompareTo(ColumnItem other) {
            // Strategy columns sort before every other type. Within a type, names compare by the
            // current culture. Example: (Strategy, Zeta) precedes (Instrument, Alpha).
            if (this.Type == other.Type) {
                return this.Name.CompareTo(other.Name);
            }

            return this.Type == ColumnType.Strategy ? -1 : 1;
        }
    }
}
