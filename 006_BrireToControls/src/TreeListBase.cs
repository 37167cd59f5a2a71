using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace BrireTo.Controls
{
    /// <summary>
    /// A tree list of TreeNodeBase nodes with a default column showing each node's Text (index
    /// 0, before any column the caller adds); SelectedNode is the focused node.
    /// </summary>
    public class TreeListBase : TreeList
    {
        private readonly TreeListColumn defaultColumn;

        public TreeListBase()
        {
            defaultColumn = new TreeListColumn { Name = "colText", FieldName = "Text", Caption = "Text" };
            Columns.Add(defaultColumn);
            defaultColumn.VisibleIndex = 0;
        }

        public TreeListNode SelectedNode
        {
            get { return FocusedNode; }
            set { FocusedNode = value; }
        }

        public bool DefaultColumnVisible
        {
            get { return defaultColumn.Visible; }
            set { defaultColumn.Visible = value; }
        }

        public string DefaultColumnCaption
        {
            get { return defaultColumn.Caption; }
            set { defaultColumn.Caption = value; }
        }
    }
}
