/*
 * Tree list node types. ObjectNode stores its text as the value of the "Text" column. TreeNodeBase
 * keeps its text in a property and answers GetValue itself: the "Text" column, and for group nodes
 * the column named by GroupFieldName, show Text. Other columns ask GetValueByColumn, which
 * subclasses override, and fall back to the base node's stored value when it returns null.
 */
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;


namespace BrireTo.Controls
{
    /// <summary>
    /// Tree node that takes an image index; its text is the value of the tree's "Text" column.
    /// </summary>
    class ObjectNode : TreeListNode
    {
        /// <summary>
        /// The same image index is used whether or not the node is selected.
        /// </summary>
        public ObjectNode(string text, int imageIndex) : this(text)
        {
            ImageIndex = SelectImageIndex = imageIndex;
        }

        public ObjectNode(string text) : base()
        {
            SetValue("Text", text);
        }
    }

    public class TreeNodeBase : TreeListNode
    {
        public string Text { get; set; }
        public bool IsGroup { get; set; }
        public string GroupFieldName { get; set; }

        public TreeNodeBase() : base()
        {
        }

        public TreeNodeBase(string text) : base()
        {
            Text = text;
        }

        public TreeNodeBase(string text, int imageIndex) : this(text, imageIndex, imageIndex)
        {
        }

        public TreeNodeBase(string text, int imageIndex, int selectImageIndex) : this(text)
        {
            this.ImageIndex = imageIndex;
            this.SelectImageIndex = selectImageIndex;
        }

        public override object GetValue(object columnID)
        {
            // A column ID that is not a TreeListColumn, such as an index or a name, goes straight
            // to the base lookup.
            if (columnID is TreeListColumn)
            {
                TreeListColumn c = (TreeListColumn)columnID;

                if ((c.FieldName == "Text") || (IsGroup && (c.FieldName == GroupFieldName)))
                {
                    return Text;
                }
                // A null result means the column is not handled, so a column whose own value is
                // null also reaches the base lookup.
                object value = GetValueByColumn(c.FieldName);
                if (value != null)
                {
                    return value;
                }
            }
            return base.GetValue(columnID);
        }

        /// <summary>
        /// Subclasses override this to supply values for extra columns by field name; null lets the
        /// base node answer.
        /// </summary>
        protected virtual object GetValueByColumn(string columnId)
        {
            return null;
        }
    }
}
