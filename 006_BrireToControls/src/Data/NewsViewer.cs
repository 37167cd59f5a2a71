/*
 * Lists News items in three columns and opens a NewsEditor to edit them.
 */
using System;
using System.Windows.Forms;
using Terminal.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;

namespace BrireTo.Controls.Data;

internal class NewsViewer : DataObjectViewer
{
	public override DataObjectEditor GetEditor()
	{
		return new NewsEditor();
	}

	protected override ColumnHeader[] GetCustomColumnHeaders()
	{
		return new ColumnHeader[]
		{
			CreateColumnHeader("DateTime", 144, HorizontalAlignment.Left),
			CreateColumnHeader("Headline", 200, HorizontalAlignment.Left),
			CreateColumnHeader("Text", 480, HorizontalAlignment.Left)
		};
	}

	protected override string[] GetCustomSubItems(int index)
	{
		// Each row must be a News or the cast throws; the date is formatted with the current
		// culture's default format.
		News news = (News)dataSeries[index];
		return new string[] { $"{news.DateTime}", news.Headline, news.Text };
	}
}
