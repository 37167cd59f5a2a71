/*
 * A DataTable whose rows are created as T: GetRowType reports T, the constructor looks up T's
 * constructor taking a DataRowBuilder once, and NewRowFromBuilder invokes it, so NewRow and the
 * indexer can cast rows to T. PopulateColumns adds one column per grid column, using its field
 * name and type.
 */
using System;
using System.Data;
using System.Reflection;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;


namespace BrireTo.Controls
{
    public class BaseDataTable<T> : DataTable where T : DataRow
    {
        ConstructorInfo ctr;

        protected override Type GetRowType()
        {
            return typeof(T);
        }

        public BaseDataTable() : base()
        {
            // T must have a public constructor taking a DataRowBuilder, otherwise ctr is null and
            // creating the first row throws.
            ctr = GetRowType().GetConstructor(new Type[] { typeof(DataRowBuilder) });
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return (T)ctr.Invoke(new object[] { builder });
        }

        public T this[int index]
        {
            get {
                return (T)Rows[index];
            }
        }

        public new T NewRow()
        {
            return (T)base.NewRow();
        }

        public void PopulateColumns(GridView gridView)
        {
            foreach (GridColumn v in gridView.Columns)
            {
                Columns.Add(v.FieldName, v.ColumnType);
            }
        }
    }
}
