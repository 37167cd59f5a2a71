// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.Data, DevExpress.Export,
// DevExpress.Printing.Core. Written from the callers in 006, 026 and 035, on plain Windows Forms and
// System.ComponentModel; only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }

    /// <summary>One column of an UnboundSource.</summary>
    public class UnboundSourceProperty
    {
        public UnboundSourceProperty() { }
        public UnboundSourceProperty(string name) { Name = name; }
        public UnboundSourceProperty(string name, Type propertyType) { Name = name; PropertyType = propertyType; }

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public Type PropertyType { get; set; } = typeof(object);
    }

    public class UnboundSourceValueNeededEventArgs : EventArgs
    {
        public UnboundSourceValueNeededEventArgs(int rowIndex, int propertyIndex, UnboundSourceProperty property)
        {
            RowIndex = rowIndex;
            PropertyIndex = propertyIndex;
            Property = property;
        }

        public int RowIndex { get; }
        public int PropertyIndex { get; }
        public UnboundSourceProperty Property { get; }
        public string PropertyName => Property?.Name;
        public object Value { get; set; }
    }

    /// <summary>
    /// A data source with a row count and named columns whose values are asked for through
    /// ValueNeeded. It is a list of rows with a typed property per column, so a grid can bind it.
    /// </summary>
    public class UnboundSource : Component, IListSource, ISupportInitialize
    {
        readonly RowList rows;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public UnboundSource() { rows = new RowList(this); }
        public UnboundSource(IContainer container) : this() { container?.Add(this); }

        public PropertyCollection Properties { get; } = new PropertyCollection();

        public event EventHandler<UnboundSourceValueNeededEventArgs> ValueNeeded;

        public int Count => rows.Count;

        /// <summary>Sets the number of rows and tells bound controls to read them again.</summary>
        public void SetRowCount(int count)
        {
            rows.SetCount(count);
        }

        /// <summary>Removes all rows.</summary>
        public void Clear()
        {
            rows.SetCount(0);
        }

        bool IListSource.ContainsListCollection => false;
        IList IListSource.GetList() => rows;

        internal object GetValue(int row, int property)
        {
            var e = new UnboundSourceValueNeededEventArgs(row, property, Properties[property]);
            ValueNeeded?.Invoke(this, e);
            return e.Value;
        }

        public class PropertyCollection : List<UnboundSourceProperty> { }

        internal sealed class Row
        {
            public readonly UnboundSource Source;
            public readonly int Index;
            public Row(UnboundSource source, int index) { Source = source; Index = index; }
        }

        sealed class RowDescriptor : PropertyDescriptor
        {
            readonly UnboundSource source;
            readonly int index;

            public RowDescriptor(UnboundSource source, int index)
                : base(source.Properties[index].Name ?? ("Column" + index), null)
            {
                this.source = source;
                this.index = index;
            }

            public override string DisplayName => source.Properties[index].DisplayName ?? Name;
            public override Type ComponentType => typeof(Row);
            public override bool IsReadOnly => true;
            public override Type PropertyType => source.Properties[index].PropertyType ?? typeof(object);
            public override bool CanResetValue(object component) => false;
            public override object GetValue(object component) => component is Row r ? source.GetValue(r.Index, index) : null;
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) => false;
        }

        sealed class RowList : IBindingList, ITypedList
        {
            readonly UnboundSource source;
            int count;

            public RowList(UnboundSource source) { this.source = source; }

            public void SetCount(int value)
            {
                count = Math.Max(0, value);
                ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            }

            public object this[int index] { get => new Row(source, index); set => throw new NotSupportedException(); }
            public int Count => count;
            public bool IsReadOnly => true;
            public bool IsFixedSize => true;
            public bool IsSynchronized => false;
            public object SyncRoot => this;
            public int Add(object value) => throw new NotSupportedException();
            public void Clear() => SetCount(0);
            public bool Contains(object value) => value is Row r && r.Source == source && r.Index < count;
            public int IndexOf(object value) => value is Row r && r.Source == source ? r.Index : -1;
            public void Insert(int index, object value) => throw new NotSupportedException();
            public void Remove(object value) => throw new NotSupportedException();
            public void RemoveAt(int index) => throw new NotSupportedException();
            public void CopyTo(Array array, int index) { for (int i = 0; i < count; i++) array.SetValue(this[i], index + i); }
            public IEnumerator GetEnumerator() { for (int i = 0; i < count; i++) yield return this[i]; }

            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                var list = new PropertyDescriptor[source.Properties.Count];
                for (int i = 0; i < list.Length; i++) list[i] = new RowDescriptor(source, i);
                return new PropertyDescriptorCollection(list);
            }

            public string GetListName(PropertyDescriptor[] listAccessors) => "";

            public event ListChangedEventHandler ListChanged;
            public bool AllowNew => false;
            public bool AllowEdit => false;
            public bool AllowRemove => false;
            public bool SupportsChangeNotification => true;
            public bool SupportsSearching => false;
            public bool SupportsSorting => false;
            public bool IsSorted => false;
            public PropertyDescriptor SortProperty => null;
            public ListSortDirection SortDirection => ListSortDirection.Ascending;
            public void AddIndex(PropertyDescriptor property) { }
            public object AddNew() => throw new NotSupportedException();
            public void ApplySort(PropertyDescriptor property, ListSortDirection direction) { }
            public int Find(PropertyDescriptor property, object key) => -1;
            public void RemoveIndex(PropertyDescriptor property) { }
            public void RemoveSort() { }
        }
    }
}

namespace DevExpress.Export
{
    public enum ClipboardMode { Default, PlainText, Formatted }

    public enum PasteMode { Default, None, Append, Update }
}

namespace DevExpress.Printing.Core
{
    // The callers import this namespace; the paper sizes they use are System.Drawing.Printing's.
    internal static class PrintingCoreNamespace { }
}
