// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.XtraGrid and its views.
// Written from the callers in 006, 026 and 035, on plain Windows Forms: a GridControl wraps a
// DataGridView that shows its data source's rows; its GridView gives the columns, options, row
// handles and events (focused row, cell style, context menu, link cells, detail rows).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A GridControl hosts a DataGridView that reads its DataSource through a BindingSource and
    /// refreshes itself when a source that raises CollectionChanged changes, marshalling to the UI
    /// thread when needed. Its MainView, a GridView, turns its GridColumn list and options into the
    /// DataGridView's columns and settings on each bind. Rebinding waits while the counters from
    /// BeginUpdate, BeginInit or the view's own BeginInit are above zero, and it happens when they
    /// drop back to zero. The GridView raises its events from DataGridView events: current cell
    /// change, cell formatting, content click, right mouse-up and cell double-click.
    /// </summary>
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class ViewCollection : System.Collections.ObjectModel.Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) if (!Contains(v)) Add(v); }
    }

    /// <summary>A grid: a DataGridView showing the rows of DataSource as MainView lays them out.</summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView grid;
        internal readonly BindingSource binding = new BindingSource();
        object dataSource;
        BaseView mainView;
        int updates;

        public GridControl()
        {
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                RowHeadersVisible = false,
                BorderStyle = BorderStyle.None,
                AutoGenerateColumns = true,
                BackgroundColor = SystemColors.Window,
            };
            grid.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(grid);
        }

        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();

        public BaseView MainView
        {
            get => mainView;
            set
            {
                mainView = value;
                if (value != null)
                {
                    if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                    if (value.GridControl != this) value.GridControl = this;
                }
                Bind();
            }
        }

        public BaseView DefaultView => mainView;

        public object DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource is INotifyCollectionChanged oldList) oldList.CollectionChanged -= OnCollectionChanged;
                dataSource = value;
                if (dataSource is INotifyCollectionChanged newList) newList.CollectionChanged += OnCollectionChanged;
                Bind();
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDisposed) return;
            if (InvokeRequired) { if (IsHandleCreated) BeginInvoke((Action)RefreshDataSource); }
            else RefreshDataSource();
        }

        /// <summary>Binds the data source and lays out the columns.</summary>
        void Bind()
        {
            if (updates > 0) return;
            (mainView as GridView)?.ApplyColumns();
            binding.DataSource = dataSource;
            if (grid.DataSource != binding) grid.DataSource = dataSource == null ? null : binding;
            (mainView as GridView)?.ApplyOptions();
        }

        /// <summary>Reads the data source again.</summary>
        public void RefreshDataSource()
        {
            if (updates > 0) return;
            if (binding.DataSource != dataSource || grid.DataSource == null) { Bind(); return; }
            binding.ResetBindings(false);
            (mainView as GridView)?.ApplyOptions();
        }

        public void BeginUpdate() => updates++;

        public void EndUpdate()
        {
            if (--updates > 0) return;
            updates = 0;
            Bind();
        }

        public void ForceInitialize() => Bind();

        void ISupportInitialize.BeginInit() => updates++;
        void ISupportInitialize.EndInit() => EndUpdate();

        internal int DataCount => binding.Count;

        internal object GetRow(int rowHandle)
        {
            if (rowHandle < 0 || rowHandle >= grid.Rows.Count) return null;
            return grid.Rows[rowHandle].DataBoundItem;
        }

        internal object GetValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            if (row == null || fieldName == null) return null;
            PropertyDescriptor property = binding.GetItemProperties(null).Find(fieldName, true)
                ?? TypeDescriptor.GetProperties(row).Find(fieldName, true);
            return property?.GetValue(row);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    /// <summary>A column of a grid view: the field it shows, its caption, width, format and editor.</summary>
    public class GridColumn : Component
    {
        string caption, fieldName;
        bool visible;
        int visibleIndex = -1, width = 75;

        public GridColumn() { }

        public string Name { get; set; }
        public string Caption { get => caption; set { caption = value; Changed(); } }
        public string FieldName { get => fieldName; set { fieldName = value; Changed(); } }
        public bool Visible { get => visible; set { visible = value; if (value && visibleIndex < 0) visibleIndex = View?.Columns.Count(c => c.visibleIndex >= 0) ?? 0; if (!value) visibleIndex = -1; Changed(); } }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; visible = value >= 0; Changed(); } }
        public int Width { get => width; set { width = value; Changed(); } }
        public int MinWidth { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public ColumnSortMode SortMode { get; set; }
        public Data.ColumnSortOrder SortOrder { get; set; }
        public Type UnboundType { get; set; }
        public object Tag { get; set; }
        public ColumnView View { get; internal set; }

        /// <summary>The type of the field's values in the bound data source.</summary>
        public Type ColumnType =>
            UnboundType ?? View?.GridControl?.binding.GetItemProperties(null)?.Find(FieldName ?? "", true)?.PropertyType ?? typeof(object);
        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;

        void Changed() => (View as GridView)?.ColumnsChanged();
    }

    public class GridColumnCollection : System.Collections.ObjectModel.Collection<GridColumn>
    {
        readonly ColumnView view;
        internal GridColumnCollection(ColumnView view) { this.view = view; }

        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }

        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName) ?? this.FirstOrDefault(c => c.Name == fieldName);

        public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);

        public GridColumn AddVisible(string fieldName) => AddVisible(fieldName, fieldName);

        public GridColumn AddVisible(string fieldName, string caption)
        {
            var column = new GridColumn { FieldName = fieldName, Caption = caption };
            Add(column);
            column.Visible = true;
            return column;
        }

        protected override void InsertItem(int index, GridColumn item) { base.InsertItem(index, item); item.View = view; (view as GridView)?.ColumnsChanged(); }
        protected override void RemoveItem(int index) { this[index].View = null; base.RemoveItem(index); (view as GridView)?.ColumnsChanged(); }
        protected override void ClearItems() { foreach (var c in this) c.View = null; base.ClearItems(); (view as GridView)?.ColumnsChanged(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>A way of showing a grid's data.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get => gridControl;
            set
            {
                gridControl = value;
                if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
                OnGridControlChanged();
            }
        }

        internal virtual void OnGridControlChanged() { }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    /// <summary>A view with columns.</summary>
    public abstract class ColumnView : BaseView
    {
        protected ColumnView() { Columns = new GridColumnCollection(this); }

        public GridColumnCollection Columns { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public enum GridMultiSelectMode { RowSelect, CellSelect }

    public enum DetailMode { Default, Classic, Embedded }

    public enum GridMenuType { User, Column, Group, Summary, Row, AutoFilter }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public DefaultBoolean AlignGroupSummaryInGroupRow { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowIndicator { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public DefaultBoolean EnableAppearanceHotTrackedRow { get; set; }
    }

    public class GridOptionsClipboard
    {
        public DefaultBoolean AllowHtmlFormat { get; set; }
        public DefaultBoolean CopyColumnHeaders { get; set; }
        public Export.ClipboardMode ClipboardMode { get; set; }
        public Export.PasteMode PasteMode { get; set; }
    }

    public class GridOptionsPrint
    {
        public bool PrintDetails { get; set; }
        public bool PrintFilterInfo { get; set; }
        public bool PrintFooter { get; set; } = true;
        public bool UsePrintStyles { get; set; } = true;
        public bool PrintHeader { get; set; } = true;
    }

    public class GridOptionsDetail
    {
        public DetailMode DetailMode { get; set; }
        public bool ShowDetailTabs { get; set; } = true;
        public DefaultBoolean ShowEmbeddedDetailIndent { get; set; }
        public bool EnableMasterViewMode { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle; Column = column; Appearance = appearance;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
        public object CellValue { get; internal set; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item)
        {
            RowHandle = rowHandle; Column = column; RepositoryItem = item;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
        public object CellValue { get; internal set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class GridHitInfo
    {
        public int RowHandle { get; internal set; } = int.MinValue;
        public GridColumn Column { get; internal set; }
        public bool InRow => RowHandle >= 0;
        public bool InRowCell => RowHandle >= 0 && Column != null;
        public Point HitPoint { get; internal set; }
    }

    /// <summary>The context menu of a grid view.</summary>
    public class GridViewMenu : Utils.Menu.DXPopupMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, GridViewMenu menu, GridHitInfo hitInfo, Point point)
        {
            MenuType = menuType; Menu = menu; HitInfo = hitInfo; Point = point;
        }

        public GridMenuType MenuType { get; }
        public GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class MasterRowEventArgs : EventArgs
    {
        public MasterRowEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
    }

    public class MasterRowEmptyEventArgs : MasterRowEventArgs
    {
        public MasterRowEmptyEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
        public bool IsEmpty { get; set; }
    }

    public class MasterRowGetChildListEventArgs : MasterRowEventArgs
    {
        public MasterRowGetChildListEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
        public IList ChildList { get; set; }
    }

    public class MasterRowGetRelationNameEventArgs : MasterRowEventArgs
    {
        public MasterRowGetRelationNameEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
        public string RelationName { get; set; }
    }

    public class MasterRowGetRelationCountEventArgs : EventArgs
    {
        public MasterRowGetRelationCountEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public int RelationCount { get; set; }
    }

    public delegate void MasterRowEmptyEventHandler(object sender, MasterRowEmptyEventArgs e);
    public delegate void MasterRowGetChildListEventHandler(object sender, MasterRowGetChildListEventArgs e);
    public delegate void MasterRowGetRelationNameEventHandler(object sender, MasterRowGetRelationNameEventArgs e);
    public delegate void MasterRowGetRelationCountEventHandler(object sender, MasterRowGetRelationCountEventArgs e);

    /// <summary>
    /// Rows and columns: lays out its grid control's DataGridView (one column per visible
    /// GridColumn, or one per field when it has none) and raises the view's events. A row handle is
    /// the row's position in the grid.
    /// </summary>
    public class GridView : ColumnView
    {
        public const int InvalidRowHandle = int.MinValue;

        GridControl attached;
        int focusedRowHandle = InvalidRowHandle;
        int initializing;

        public GridView() { }
        public GridView(GridControl gridControl) { GridControl = gridControl; }

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsClipboard OptionsClipboard { get; } = new GridOptionsClipboard();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridViewAppearances AppearancePrint { get; } = new GridViewAppearances();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public bool LoadingPanelVisible { get; set; }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event RowCellStyleEventHandler RowCellStyle;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event MasterRowEmptyEventHandler MasterRowEmpty;
        public event MasterRowGetChildListEventHandler MasterRowGetChildList;
        public event MasterRowGetRelationNameEventHandler MasterRowGetRelationName;
        public event MasterRowGetRelationCountEventHandler MasterRowGetRelationCount;
        public event EventHandler DoubleClick;

        DataGridView Grid => GridControl?.grid;

        /// <summary>Columns anew from the fields of the data source (the grid's own, generated ones).</summary>
        public void PopulateColumns()
        {
            // The Columns collection is left empty and the DataGridView generates its own columns.
            // In DevExpress, PopulateColumns instead fills Columns with one GridColumn per field.
            Columns.Clear();
            if (Grid != null) Grid.DataSource = null;
            GridControl?.ForceInitialize();
        }

        internal override void OnGridControlChanged()
        {
            var control = GridControl;
            if (attached == control || control == null) return;
            attached = control;
            var grid = control.grid;
            grid.CurrentCellChanged += (s, e) => OnCurrentCellChanged();
            grid.CellFormatting += OnCellFormatting;
            grid.CellContentClick += OnCellContentClick;
            grid.MouseUp += OnMouseUp;
            grid.CellDoubleClick += OnCellDoubleClick;
            if (control.MainView == null) control.MainView = this;
        }

        public override void BeginInit() => initializing++;

        public override void EndInit()
        {
            if (--initializing > 0) return;
            initializing = 0;
            if (GridControl?.MainView == this) { ApplyColumns(); ApplyOptions(); }
        }

        internal void ColumnsChanged()
        {
            if (initializing == 0 && GridControl?.MainView == this) ApplyColumns();
        }

        /// <summary>One grid column per visible GridColumn, in VisibleIndex order.</summary>
        internal void ApplyColumns()
        {
            var grid = Grid;
            if (grid == null) return;
            if (Columns.Count == 0)
            {
                grid.AutoGenerateColumns = true;
                return;
            }
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();
            foreach (var column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                // Only a hyperlink ColumnEdit changes the cell here; any other repository item is
                // ignored and the cell stays plain text, whereas DevExpress uses ColumnEdit as the
                // column's in-place editor.
                DataGridViewColumn gc = column.ColumnEdit is RepositoryItemHyperLinkEdit
                    // set on the cell template: Mono's column setter needs a grid the column is in
                    ? new DataGridViewLinkColumn { CellTemplate = new DataGridViewLinkCell { TrackVisitedState = false } }
                    : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                gc.Name = column.Name ?? column.FieldName;
                gc.DataPropertyName = column.FieldName;
                gc.HeaderText = string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption;
                gc.Width = Math.Max(column.Width, Math.Max(column.MinWidth, 20));
                gc.MinimumWidth = Math.Max(column.MinWidth, 2);
                gc.ReadOnly = !OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit;
                // Columns never sort here, whatever SortMode, SortOrder or OptionsColumn.AllowSort
                // say, while a DevExpress grid sorts on a header click by default.
                gc.SortMode = DataGridViewColumnSortMode.NotSortable;
                gc.Tag = column;
                grid.Columns.Add(gc);
            }
        }

        internal void ApplyOptions()
        {
            var grid = Grid;
            if (grid == null) return;
            grid.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
            bool allowAdd = OptionsBehavior.Editable && OptionsBehavior.AllowAddRows == DefaultBoolean.True;
            try { GridControl.binding.AllowNew = allowAdd; } catch (InvalidOperationException) { }
            grid.AllowUserToAddRows = allowAdd;
            grid.AllowUserToDeleteRows = OptionsBehavior.Editable && OptionsBehavior.AllowDeleteRows == DefaultBoolean.True;
            // ShowGroupPanel, ShowFooter, ShowAutoFilterRow, OptionsClipboard, OptionsPrint and
            // OptionsDetail are never read, so no group panel, footer or filter row is drawn,
            // though DevExpress shows the group panel by default and the others when set.
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            bool h = OptionsView.ShowHorizontalLines != DefaultBoolean.False, v = OptionsView.ShowVerticalLines != DefaultBoolean.False;
            grid.CellBorderStyle = h && v ? DataGridViewCellBorderStyle.Single
                : h ? DataGridViewCellBorderStyle.SingleHorizontal
                : v ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.SelectionMode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect && OptionsSelection.MultiSelect
                ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            // Appearance.EvenRow is ignored in favour of a fixed system colour, and of
            // Appearance.Row only the font is used, while DevExpress applies the colours of these
            // appearances too.
            if (OptionsView.EnableAppearanceEvenRow) grid.AlternatingRowsDefaultCellStyle.BackColor = SystemColors.ControlLight;
            if (Appearance.Row.Font != null) grid.DefaultCellStyle.Font = Appearance.Row.Font;
            grid.UseWaitCursor = LoadingPanelVisible;
        }

        void OnCurrentCellChanged()
        {
            int handle = Grid.CurrentCell?.RowIndex ?? InvalidRowHandle;
            if (handle == focusedRowHandle) return;
            int previous = focusedRowHandle;
            focusedRowHandle = handle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
        }

        GridColumn ColumnAt(int columnIndex) =>
            columnIndex >= 0 && columnIndex < Grid.Columns.Count ? Grid.Columns[columnIndex].Tag as GridColumn : null;

        void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0) return;
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (column != null)
            {
                if (column.DisplayFormat.FormatType != FormatType.None && !string.IsNullOrEmpty(column.DisplayFormat.FormatString) && e.Value != null && !(e.Value is DBNull))
                {
                    e.Value = column.DisplayFormat.Format(e.Value);
                    e.FormattingApplied = true;
                }
                if (!column.AppearanceCell.ForeColor.IsEmpty) e.CellStyle.ForeColor = column.AppearanceCell.ForeColor;
                if (!column.AppearanceCell.BackColor.IsEmpty) e.CellStyle.BackColor = Blend(column.AppearanceCell.BackColor, e.CellStyle.BackColor);
                if (column.AppearanceCell.Font != null) e.CellStyle.Font = column.AppearanceCell.Font;
            }
            if (RowCellStyle != null)
            {
                var appearance = new AppearanceObject { Font = e.CellStyle.Font ?? Grid.Font, ForeColor = e.CellStyle.ForeColor, BackColor = e.CellStyle.BackColor };
                var args = new RowCellStyleEventArgs(e.RowIndex, column, appearance) { CellValue = e.Value };
                RowCellStyle(this, args);
                if (appearance.Font != null) e.CellStyle.Font = appearance.Font;
                if (!appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
                if (!appearance.BackColor.IsEmpty) e.CellStyle.BackColor = Blend(appearance.BackColor, e.CellStyle.BackColor);
            }
        }

        /// <summary>A translucent colour over the cell's own background (DataGridView paints colours opaque).</summary>
        static Color Blend(Color top, Color bottom)
        {
            if (top.A == 255 || bottom.IsEmpty) return Color.FromArgb(255, top);
            double a = top.A / 255.0;
            return Color.FromArgb(255,
                (int)(top.R * a + bottom.R * (1 - a)),
                (int)(top.G * a + bottom.G * (1 - a)),
                (int)(top.B * a + bottom.B * (1 - a)));
        }

        void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (column == null) return;
            // CustomRowCellEdit is raised only when a cell's content is clicked, while DevExpress
            // raises it whenever it picks an editor for a cell.
            var args = new CustomRowCellEditEventArgs(e.RowIndex, column, column.ColumnEdit) { CellValue = GetRowCellValue(e.RowIndex, column) };
            CustomRowCellEdit?.Invoke(this, args);
            if (args.RepositoryItem is RepositoryItemHyperLinkEdit link)
                link.RaiseOpenLink(this, args.CellValue);
        }

        void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || PopupMenuShowing == null) return;
            var grid = Grid;
            var hit = grid.HitTest(e.X, e.Y);
            var info = new GridHitInfo { HitPoint = e.Location, RowHandle = hit.RowIndex >= 0 ? hit.RowIndex : InvalidRowHandle, Column = ColumnAt(hit.ColumnIndex) };
            GridMenuType type = hit.Type == DataGridViewHitTestType.ColumnHeader ? GridMenuType.Column
                : hit.RowIndex >= 0 ? GridMenuType.Row : GridMenuType.User;
            if (type == GridMenuType.Row && !grid.Rows[hit.RowIndex].Selected)
            {
                grid.ClearSelection();
                grid.CurrentCell = grid.Rows[hit.RowIndex].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                grid.Rows[hit.RowIndex].Selected = true;
            }
            var args = new PopupMenuShowingEventArgs(type, new GridViewMenu(this), info, e.Location);
            PopupMenuShowing(this, args);
            if (args.Allow && args.Menu != null && args.Menu.Items.Count > 0)
            {
                var menu = args.Menu.ToContextMenuStrip();
                menu.Closed += (s, a) => grid.BeginInvoke((Action)menu.Dispose);
                menu.Show(grid, e.Location);
            }
        }

        /// <summary>A double-click on a row raises DoubleClick; on a master row it shows its detail rows in a window.</summary>
        void OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // DoubleClick fires only for double-clicks on data-row cells, not on headers or empty
            // space as it does in DevExpress.
            if (e.RowIndex >= 0) DoubleClick?.Invoke(this, EventArgs.Empty);
            // The relation events are raised only on a double-click, and each relation with a
            // child list opens its own window, where DevExpress expands detail rows inline beneath
            // the master row.
            if (e.RowIndex < 0 || MasterRowGetChildList == null) return;
            var count = new MasterRowGetRelationCountEventArgs(e.RowIndex);
            MasterRowGetRelationCount?.Invoke(this, count);
            for (int relation = 0; relation < count.RelationCount; relation++)
            {
                var empty = new MasterRowEmptyEventArgs(e.RowIndex, relation);
                MasterRowEmpty?.Invoke(this, empty);
                if (empty.IsEmpty) continue;
                var name = new MasterRowGetRelationNameEventArgs(e.RowIndex, relation);
                MasterRowGetRelationName?.Invoke(this, name);
                var list = new MasterRowGetChildListEventArgs(e.RowIndex, relation);
                MasterRowGetChildList(this, list);
                if (list.ChildList == null) continue;
                var form = new Form { Text = name.RelationName ?? "Details", Size = new Size(700, 300), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false };
                var detail = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, DataSource = list.ChildList };
                form.Controls.Add(detail);
                form.Show(Grid.FindForm());
            }
        }

        public int RowCount => Grid?.Rows.Count ?? 0;

        public int FocusedRowHandle
        {
            get => Grid?.CurrentCell?.RowIndex ?? InvalidRowHandle;
            set
            {
                var grid = Grid;
                if (grid == null || value < 0 || value >= grid.Rows.Count) return;
                grid.CurrentCell = grid.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            }
        }

        public object GetFocusedRow() => GridControl?.GetRow(FocusedRowHandle);

        public object GetRow(int rowHandle) => GridControl?.GetRow(rowHandle);

        public int[] GetSelectedRows()
        {
            var grid = Grid;
            if (grid == null) return new int[0];
            var rows = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)
                .Concat(grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex))
                .Distinct().OrderBy(i => i).ToArray();
            if (rows.Length == 0 && grid.CurrentCell != null) rows = new[] { grid.CurrentCell.RowIndex };
            return rows;
        }

        /// <summary>The row handle of a data source row: rows show in data source order.</summary>
        public int GetRowHandle(int dataSourceIndex) => dataSourceIndex;

        /// <summary>
        /// Handles equal data source indices because this stub never sorts, filters or groups; in
        /// DevExpress they differ as soon as it does.
        /// </summary>
        public int GetDataSourceRowIndex(int rowHandle) => rowHandle;

        public object GetRowCellValue(int rowHandle, GridColumn column) => GridControl?.GetValue(rowHandle, column?.FieldName);

        public object GetRowCellValue(int rowHandle, string fieldName) => GridControl?.GetValue(rowHandle, fieldName);

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            object value = GetRowCellValue(rowHandle, column);
            return column != null ? column.DisplayFormat.Format(value) : value?.ToString() ?? "";
        }

        /// <summary>
        /// A wait cursor takes the place of the loading panel that DevExpress draws over the view.
        /// </summary>
        public void ShowLoadingPanel() { LoadingPanelVisible = true; if (Grid != null) Grid.UseWaitCursor = true; }

        public void HideLoadingPanel() { LoadingPanelVisible = false; if (Grid != null) Grid.UseWaitCursor = false; }

        public void RefreshData() => GridControl?.RefreshDataSource();

        public void BestFitColumns() => Grid?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);

        public void SelectAll() => Grid?.SelectAll();

        public void ClearSelection() => Grid?.ClearSelection();
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    /// <summary>A view showing each row as a card; here laid out like a grid view.</summary>
    public class LayoutView : GridView { }
}
