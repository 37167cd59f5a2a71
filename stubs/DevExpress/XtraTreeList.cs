// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.XtraTreeList (tree list, nodes,
// columns). Written from the callers in 006, 026 and 035, on plain Windows Forms: a TreeList hosts a
// TreeView; each node shows the values of the visible columns (or its "Text" value when there are none).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum TreeListViewStyle { Default, TreeList, TreeView }

    public enum HitInfoType { None, Empty, Cell, Column, Button, StateImage, SelectImage, Row, RowIndicator, ColumnEdge }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : EventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance)
        {
            Node = node; Column = column; Appearance = appearance;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(TreeListNode node1, TreeListNode node2, object value1, object value2, TreeListColumn column, SortOrder sortOrder)
        {
            Node1 = node1; Node2 = node2; NodeValue1 = value1; NodeValue2 = value2; Column = column; SortOrder = sortOrder;
        }

        public TreeListNode Node1 { get; }
        public TreeListNode Node2 { get; }
        public object NodeValue1 { get; }
        public object NodeValue2 { get; }
        public TreeListColumn Column { get; }
        public SortOrder SortOrder { get; }
        public int Result { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public HitInfoType HitInfoType { get; internal set; }
        public Point MousePoint { get; internal set; }
        public bool InRow => Node != null;
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class TreeListOptionsView
    {
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool SelectNodesOnRightClick { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class TreeListOptionsMenu
    {
        public bool ShowExpandCollapseItems { get; set; } = true;
        public bool EnableNodeMenu { get; set; } = true;
    }

    /// <summary>The selected nodes.</summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        internal readonly List<TreeListNode> nodes = new List<TreeListNode>();

        public int Count => nodes.Count;
        public TreeListNode this[int index] => nodes[index];
        public IEnumerator<TreeListNode> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => nodes.GetEnumerator();
        public bool Contains(TreeListNode node) => nodes.Contains(node);
    }

    /// <summary>A tree of nodes with columns, shown as a TreeView.</summary>
    public class TreeList : UserControl, ISupportInitialize
    {
        internal readonly TreeView tree;
        internal readonly TreeListColumn textColumn = new TreeListColumn { FieldName = "Text", Caption = "Text" };
        readonly TreeListMultiSelection selection = new TreeListMultiSelection();
        TreeListNode focused;
        object selectImageList, stateImageList;
        int updates;
        int nextId;

        public TreeList()
        {
            tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, BorderStyle = BorderStyle.None, FullRowSelect = true };
            Controls.Add(tree);
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);

            tree.AfterSelect += (s, e) => SetFocused(e.Node?.Tag as TreeListNode, Control.ModifierKeys == Keys.Control);
            // the inner tree highlights one node, and that one only while it has the focus: the nodes of the selection are drawn here
            tree.DrawMode = TreeViewDrawMode.OwnerDrawText;
            tree.DrawNode += (s, e) =>
            {
                if (!(e.Node.Tag is TreeListNode n && selection.nodes.Contains(n))) { e.DrawDefault = true; return; }
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? tree.Font, e.Bounds, SystemColors.HighlightText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            };
            tree.AfterExpand += (s, e) => { if (e.Node.Tag is TreeListNode n) AfterExpand?.Invoke(this, new NodeEventArgs(n)); };
            tree.AfterCollapse += (s, e) => { if (e.Node.Tag is TreeListNode n) AfterCollapse?.Invoke(this, new NodeEventArgs(n)); };
            tree.BeforeExpand += (s, e) => { if (e.Node.Tag is TreeListNode n) BeforeExpand?.Invoke(this, new NodeEventArgs(n)); };
            tree.NodeMouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Right && OptionsSelection.SelectNodesOnRightClick) tree.SelectedNode = e.Node;
                else if (e.Button == MouseButtons.Left && e.Node == tree.SelectedNode && OptionsSelection.MultiSelect && Control.ModifierKeys == Keys.Control && e.Node.Tag is TreeListNode n)
                {
                    if (selection.nodes.Remove(n)) ShowSelected(n, false); else { selection.nodes.Add(n); ShowSelected(n, true); }
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            };
            // The inner tree's mouse and key events are this control's.
            tree.MouseDown += (s, e) => OnMouseDown(e);
            tree.MouseUp += (s, e) => OnMouseUp(e);
            tree.MouseClick += (s, e) => OnMouseClick(e);
            tree.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            tree.MouseMove += (s, e) => OnMouseMove(e);
            tree.DoubleClick += (s, e) => OnDoubleClick(e);
            tree.Click += (s, e) => OnClick(e);
            tree.KeyDown += (s, e) => OnKeyDown(e);
            tree.KeyUp += (s, e) => OnKeyUp(e);
            tree.KeyPress += (s, e) => OnKeyPress(e);
        }

        public TreeListNodes Nodes { get; }
        public TreeListColumnCollection Columns { get; }
        public TreeListMultiSelection Selection => selection;
        /// <summary>
        /// This stub stores OptionsBehavior, OptionsView and OptionsMenu but never reads them.
        /// Nodes are not editable in place, and there are no column headers, grid lines or node
        /// menu, unlike DevExpress.
        /// </summary>
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListViewStyle ViewStyle { get; set; }
        public Utils.Menu.IDXMenuManager MenuManager { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        /// <summary>
        /// This stub only stores these and has no data source, so nodes are never built from key
        /// and parent fields as DevExpress does.
        /// </summary>
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }

        /// <summary>Images by node ImageIndex/SelectImageIndex: an ImageList or an SvgImageCollection.</summary>
        public object SelectImageList { get => selectImageList; set { selectImageList = value; tree.ImageList = ToImageList(value); } }

        /// <summary>Images by node StateImageIndex: an ImageList or an SvgImageCollection.</summary>
        public object StateImageList { get => stateImageList; set { stateImageList = value; if (selectImageList == null) tree.ImageList = ToImageList(value); } }

        static ImageList ToImageList(object images) => images is ImageList list ? list : (images as SvgImageCollection)?.ToImageList();

        public event NodeEventHandler AfterFocusNode;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event NodeEventHandler AfterExpand;
        public event NodeEventHandler AfterCollapse;
        public event NodeEventHandler BeforeExpand;
        public event EventHandler SelectionChanged;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event CustomColumnSortEventHandler CustomColumnSort;

        public TreeListNode FocusedNode
        {
            get => focused;
            set => tree.SelectedNode = value?.view;
        }

        void SetFocused(TreeListNode node, bool add)
        {
            var old = focused;
            focused = node;
            if (!(add && OptionsSelection.MultiSelect))
            {
                foreach (var n in selection.nodes) ShowSelected(n, false);
                selection.nodes.Clear();
            }
            if (node != null && !selection.nodes.Contains(node)) { selection.nodes.Add(node); ShowSelected(node, true); }
            if (old != node)
            {
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
                AfterFocusNode?.Invoke(this, new NodeEventArgs(node));
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        void ShowSelected(TreeListNode node, bool selected)
        {
            if (node.view == tree.SelectedNode) return;
            node.view.BackColor = selected ? SystemColors.Highlight : Color.Empty;
            node.view.ForeColor = selected ? SystemColors.HighlightText : Color.Empty;
        }

        internal int NewId() => nextId++;

        /// <summary>The columns shown, in order: the visible ones, or the node's Text.</summary>
        internal IList<TreeListColumn> ShownColumns
        {
            get
            {
                var shown = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
                if (shown.Count == 0) shown.Add(textColumn);
                return shown;
            }
        }

        /// <summary>Shows a node's values, images and style.</summary>
        internal void ShowNode(TreeListNode node)
        {
            if (updates > 0) return;
            var columns = ShownColumns;
            // The shown columns' values are joined into one label per node, so this stub has no
            // separate cells or column headers as DevExpress has.
            node.view.Text = string.Join("    ", columns.Select(c => node.GetDisplayText(c)));
            node.view.ImageIndex = node.ImageIndex;
            node.view.SelectedImageIndex = node.SelectImageIndex >= 0 ? node.SelectImageIndex : node.ImageIndex;
            // This stub raises NodeCellStyle once per node, with the first shown column only, and
            // the returned appearance styles the whole label. DevExpress raises it for each cell.
            if (NodeCellStyle != null)
            {
                var appearance = new AppearanceObject { Font = node.view.NodeFont ?? tree.Font };
                NodeCellStyle(this, new GetCustomNodeCellStyleEventArgs(node, columns[0], appearance));
                node.view.NodeFont = appearance.Font;
                if (!appearance.ForeColor.IsEmpty) node.view.ForeColor = appearance.ForeColor;
                if (!appearance.BackColor.IsEmpty) node.view.BackColor = appearance.BackColor;
            }
        }

        internal void ShowAll(TreeListNodes nodes)
        {
            foreach (var node in nodes) { ShowNode(node); ShowAll(node.Nodes); }
        }

        public void RefreshNode(TreeListNode node) { if (node != null) ShowNode(node); }

        public void RefreshDataSource() => ShowAll(Nodes);

        public void BeginUpdate() { updates++; tree.BeginUpdate(); }

        public void EndUpdate()
        {
            if (updates > 0) updates--;
            tree.EndUpdate();
            if (updates == 0) ShowAll(Nodes);
        }

        public void BeginUnboundLoad() => BeginUpdate();
        public void EndUnboundLoad() => EndUpdate();

        public void BeginSort() => BeginUpdate();

        /// <summary>Sorts every level by CustomColumnSort (or by text), then shows the tree again.</summary>
        public void EndSort()
        {
            var column = Columns.FirstOrDefault(c => c.SortOrder != SortOrder.None) ?? ShownColumns[0];
            var order = column.SortOrder == SortOrder.None ? SortOrder.Ascending : column.SortOrder;
            Sort(Nodes, column, order);
            EndUpdate();
        }

        void Sort(TreeListNodes nodes, TreeListColumn column, SortOrder order)
        {
            if (nodes.Count > 1)
            {
                Comparison<TreeListNode> compare = (a, b) =>
                {
                    object va = a.GetValue(column), vb = b.GetValue(column);
                    if (CustomColumnSort != null)
                    {
                        var e = new CustomColumnSortEventArgs(a, b, va, vb, column, order);
                        e.Result = string.Compare(va?.ToString(), vb?.ToString(), StringComparison.CurrentCulture);
                        CustomColumnSort(this, e);
                        return order == SortOrder.Descending ? -e.Result : e.Result;
                    }
                    int r = va is IComparable ca && va.GetType() == vb?.GetType() ? ca.CompareTo(vb) : string.Compare(va?.ToString(), vb?.ToString(), StringComparison.CurrentCulture);
                    return order == SortOrder.Descending ? -r : r;
                };
                var sorted = nodes.Select((n, i) => (n, i)).OrderBy(x => x.n, Comparer<TreeListNode>.Create(compare)).ThenBy(x => x.i).Select(x => x.n).ToList();
                nodes.Reorder(sorted);
            }
            foreach (var node in nodes) Sort(node.Nodes, column, order);
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode();
            if (nodeData is object[] values)
            {
                for (int i = 0; i < values.Length; i++) node.SetValue(i < Columns.Count ? (object)Columns[i] : i, values[i]);
            }
            else if (nodeData != null) node.SetValue(textColumn, nodeData);
            (parentNode?.Nodes ?? Nodes).Add(node);
            return node;
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var info = new TreeListHitInfo { MousePoint = point };
            var hit = tree.HitTest(point);
            info.Node = hit.Node?.Tag as TreeListNode;
            // This stub always reports the first shown column, not the column under the point as
            // DevExpress does.
            info.Column = info.Node != null ? ShownColumns[0] : null;
            switch (hit.Location)
            {
                case TreeViewHitTestLocations.Image: info.HitInfoType = HitInfoType.SelectImage; break;
                case TreeViewHitTestLocations.StateImage: info.HitInfoType = HitInfoType.StateImage; break;
                case TreeViewHitTestLocations.PlusMinus: info.HitInfoType = HitInfoType.Button; break;
                case TreeViewHitTestLocations.Label: info.HitInfoType = HitInfoType.Cell; break;
                case TreeViewHitTestLocations.Indent:
                case TreeViewHitTestLocations.RightOfLabel: info.HitInfoType = info.Node != null ? HitInfoType.Row : HitInfoType.Empty; break;
                default: info.HitInfoType = info.Node != null ? HitInfoType.Row : HitInfoType.Empty; break;
            }
            return info;
        }

        /// <summary>The node at a point of the control, or null.</summary>
        public TreeListNode GetNodeAt(Point point) => tree.GetNodeAt(point)?.Tag as TreeListNode;

        public TreeListNode GetNodeAt(int x, int y) => GetNodeAt(new Point(x, y));

        public void ExpandAll() => tree.ExpandAll();
        public void CollapseAll() => tree.CollapseAll();

        public void ExpandToLevel(int level)
        {
            void Walk(TreeListNodes nodes)
            {
                foreach (var n in nodes)
                {
                    if (n.Level < level) { n.Expanded = true; Walk(n.Nodes); }
                }
            }
            Walk(Nodes);
        }

        public void ClearNodes() => Nodes.Clear();

        public void SelectNode(TreeListNode node) => FocusedNode = node;

        void ISupportInitialize.BeginInit() => BeginUpdate();
        void ISupportInitialize.EndInit() => EndUpdate();
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    /// <summary>A column of a tree list: the node value it shows.</summary>
    public class TreeListColumn : Component
    {
        bool visible;
        int visibleIndex = -1;

        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        public SortOrder SortOrder { get; set; }
        public XtraGrid.ColumnSortMode SortMode { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public FormatInfo Format { get; } = new FormatInfo();
        public XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
        public XtraTreeList.TreeList TreeList { get; internal set; }
        public int AbsoluteIndex => TreeList?.Columns.IndexOf(this) ?? -1;

        public bool Visible
        {
            get => visible;
            set { visible = value; if (value && visibleIndex < 0) visibleIndex = TreeList?.Columns.Count(c => c.visibleIndex >= 0) ?? 0; if (!value) visibleIndex = -1; }
        }

        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; visible = value >= 0; } }
    }

    public class TreeListColumnCollection : System.Collections.ObjectModel.Collection<TreeListColumn>
    {
        readonly XtraTreeList.TreeList tree;
        internal TreeListColumnCollection(XtraTreeList.TreeList tree) { this.tree = tree; }

        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }

        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName) ?? this.FirstOrDefault(c => c.Name == fieldName);

        public TreeListColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);

        public TreeListColumn AddVisible(string fieldName)
        {
            var column = new TreeListColumn { FieldName = fieldName, Caption = fieldName };
            Add(column);
            column.Visible = true;
            return column;
        }

        protected override void InsertItem(int index, TreeListColumn item) { base.InsertItem(index, item); item.TreeList = tree; }
        protected override void RemoveItem(int index) { this[index].TreeList = null; base.RemoveItem(index); }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    using DevExpress.XtraTreeList;

    /// <summary>A node of a tree list: values by column, images, children.</summary>
    public class TreeListNode
    {
        internal readonly TreeNode view = new TreeNode();
        readonly Dictionary<object, object> values = new Dictionary<object, object>();
        int imageIndex = -1, selectImageIndex = -1, stateImageIndex = -1;
        TreeList treeList;

        public TreeListNode()
        {
            view.Tag = this;
            Nodes = new TreeListNodes(null, this);
        }

        public TreeListNodes Nodes { get; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Owner { get; internal set; }
        public int Id { get; internal set; } = -1;
        public object Tag { get; set; }

        public TreeList TreeList
        {
            get => treeList;
            internal set
            {
                treeList = value;
                if (value != null && Id < 0) Id = value.NewId();
                foreach (var child in Nodes) child.TreeList = value;
                value?.ShowNode(this);
            }
        }

        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool HasChildren => Nodes.Count > 0;
        public TreeListNode FirstNode => Nodes.Count > 0 ? Nodes[0] : null;
        public TreeListNode LastNode => Nodes.Count > 0 ? Nodes[Nodes.Count - 1] : null;
        public TreeListNode NextNode => view.NextNode?.Tag as TreeListNode;
        public TreeListNode PrevNode => view.PrevNode?.Tag as TreeListNode;
        public TreeListNode RootNode => ParentNode == null ? this : ParentNode.RootNode;
        public bool Focused => treeList != null && treeList.FocusedNode == this;
        public bool Selected => treeList != null && treeList.Selection.Contains(this);
        /// <summary>
        /// This stub only stores this value. Setting it to false does not hide the node, unlike
        /// DevExpress.
        /// </summary>
        public bool Visible { get; set; } = true;
        /// <summary>
        /// The inner TreeView shows check boxes only when its CheckBoxes is true, which this stub
        /// never sets. The checked state is kept but not displayed.
        /// </summary>
        public bool Checked { get => view.Checked; set => view.Checked = value; }

        public bool Expanded
        {
            get => view.IsExpanded;
            set { if (value) view.Expand(); else view.Collapse(); }
        }

        public int ImageIndex { get => imageIndex; set { imageIndex = value; treeList?.ShowNode(this); } }
        public int SelectImageIndex { get => selectImageIndex; set { selectImageIndex = value; treeList?.ShowNode(this); } }
        /// <summary>
        /// This stub stores the index without refreshing the node and never shows state images from
        /// it, unlike DevExpress.
        /// </summary>
        public int StateImageIndex { get => stateImageIndex; set { stateImageIndex = value; } }

        static object Key(object columnID)
        {
            if (columnID is TreeListColumn c) return (object)c.FieldName ?? c;
            return columnID;
        }

        /// <summary>The node's value for a column (a TreeListColumn, a field name or a column index).</summary>
        public virtual object GetValue(object columnID)
        {
            if (columnID == null) return null;
            if (values.TryGetValue(Key(columnID), out object value)) return value;
            if (columnID is int index && treeList != null && index >= 0 && index < treeList.Columns.Count
                && values.TryGetValue(Key(treeList.Columns[index]), out value)) return value;
            if (columnID is TreeListColumn column && treeList != null && values.TryGetValue(column.AbsoluteIndex, out value)) return value;
            return null;
        }

        public virtual void SetValue(object columnID, object value)
        {
            if (columnID == null) return;
            values[Key(columnID)] = value;
            treeList?.ShowNode(this);
        }

        public object this[object columnID] { get => GetValue(columnID); set => SetValue(columnID, value); }

        public virtual string GetDisplayText(object columnID)
        {
            object value = GetValue(columnID);
            if (columnID is TreeListColumn c && value != null) return c.Format.Format(value);
            return value?.ToString() ?? "";
        }

        public void Remove() => Owner?.Remove(this);

        public void ExpandAll() => view.ExpandAll();

        public void Collapse() => view.Collapse();

        public void Expand() => view.Expand();
    }

    /// <summary>The children of a tree list or a node.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly List<TreeListNode> list = new List<TreeListNode>();
        readonly TreeList tree;
        readonly TreeListNode parent;

        internal TreeListNodes(TreeList tree, TreeListNode parent) { this.tree = tree; this.parent = parent; }

        TreeList Tree => tree ?? parent?.TreeList;
        TreeNodeCollection Views => tree != null ? tree.tree.Nodes : parent.view.Nodes;

        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];
        public TreeListNode ParentNode => parent;
        public TreeList TreeList => Tree;

        public TreeListNode FirstNode => list.Count > 0 ? list[0] : null;
        public TreeListNode LastNode => list.Count > 0 ? list[list.Count - 1] : null;

        public void Add(TreeListNode node) => Insert(list.Count, node);

        public void Insert(int index, TreeListNode node)
        {
            node.Owner?.Remove(node);
            list.Insert(index, node);
            node.Owner = this;
            node.ParentNode = parent;
            Views.Insert(index, node.view);
            node.TreeList = Tree;
        }

        public void AddRange(IEnumerable<TreeListNode> nodes) { foreach (var n in nodes.ToList()) Add(n); }

        public bool Remove(TreeListNode node)
        {
            if (!list.Remove(node)) return false;
            node.view.Remove();
            node.Owner = null;
            node.ParentNode = null;
            var t = Tree;
            if (t != null && t.FocusedNode == node) t.FocusedNode = null;
            node.TreeList = null;
            return true;
        }

        public void RemoveAt(int index) => Remove(list[index]);

        public void Clear()
        {
            foreach (var node in list.ToList()) { node.Owner = null; node.ParentNode = null; node.TreeList = null; }
            list.Clear();
            Views.Clear();
        }

        public bool Contains(TreeListNode node) => list.Contains(node);
        public int IndexOf(TreeListNode node) => list.IndexOf(node);

        internal void Reorder(List<TreeListNode> order)
        {
            list.Clear();
            list.AddRange(order);
            var views = Views;
            views.Clear();
            foreach (var node in order) views.Add(node.view);
        }

        public IEnumerator<TreeListNode> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
