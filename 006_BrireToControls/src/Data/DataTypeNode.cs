/*
 * A tree node that shows a DataTypeItem's display name and keeps a reference to the item.
 */
namespace BrireTo.Controls.Data
{
	internal class DataTypeNode : TreeNodeBase
	{
		public DataTypeNode(DataTypeItem item) : base(item.ToString(), 0, 0)
		{
			Item = item;
		}

		public DataTypeItem Item { get; private set; }
	}
}
