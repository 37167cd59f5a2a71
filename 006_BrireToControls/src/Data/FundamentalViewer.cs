/*
 * Lists fundamental records with their time, type and field text, and edits them with a
 * FundamentalEditor. The lookup table of type names is loaded once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;


namespace BrireTo.Controls.Data
{
	internal class FundamentalViewer : DataObjectViewer
	{
		private IDictionary<byte, string> typeNames;

		public FundamentalViewer()
		{
			typeNames = FundamentalType.GetTypeNames();
		}

		protected override ColumnHeader[] GetCustomColumnHeaders() => new ColumnHeader[] { CreateColumnHeader("DateTime", 172, HorizontalAlignment.Left), CreateColumnHeader("FundamentalType", 120, HorizontalAlignment.Left), CreateColumnHeader("Fields", 500, HorizontalAlignment.Left) };

		protected override string[] GetCustomSubItems(int index)
		{
			Fundamental fd = dataSeries[index] as Fundamental;

			// A type code with no entry in typeNames is shown as its number, and a null name
			// becomes an empty string. The Fields column is the record's own ToString text.
			if(fd != null)
				return new string[] { string.Format("{0}", fd.DateTime), (typeNames.TryGetValue(fd.FundamentalType, out string name) ? name : string.Format("{0}", fd.FundamentalType)) ?? "", string.Format("{0}", fd) };
			else
			{
				// A missing or non-Fundamental entry fails a debug assertion and shows three
				// dashes.
				Debug.Fail("Invalid index");

				return new string[] { "-", "-", "-" };
			}
		}

		public override DataObjectEditor GetEditor()
		{
			return new FundamentalEditor();
		}
	}
}
