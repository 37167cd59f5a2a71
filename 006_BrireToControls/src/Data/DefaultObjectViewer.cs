/*
 * A generic viewer that lists each data object in the series as its time and its ToString text,
 * and offers no editor.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BrireTo.Controls.Data
{
	internal class DefaultObjectViewer : DataObjectViewer
	{
		private string dateTimeFormat;

		public DefaultObjectViewer()
		{
		}

		protected override ColumnHeader[] GetCustomColumnHeaders() => new ColumnHeader[] { CreateColumnHeader("DateTime", 144, HorizontalAlignment.Left), CreateColumnHeader("ToString", 400, HorizontalAlignment.Left) };

		protected override string[] GetCustomSubItems(int index)
		{
			DataObject o = dataSeries[index];

			// An empty entry at the index fails a debug assertion and shows dashes instead of
			// throwing.
			if (o == null)
			{
				Debug.Fail("Invalid index");

				return new string[] {"-",  "-"};
			}
			else
				return new string[] { o.DateTime.ToString(dateTimeFormat), o.ToString() };
		}

		public override DataObjectEditor GetEditor()
		{
			return null;
		}
	}
}
