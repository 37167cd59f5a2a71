/*
 * Lists the series' financing records in Date, Long and Short columns. It has no editor, so
 * GetEditor returns null.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BrireTo.Controls.Data
{
	class FinancingViewer : DataObjectViewer
	{
		public override DataObjectEditor GetEditor()
		{
			return null;
		}

		protected override ColumnHeader[] GetCustomColumnHeaders()
		{
			return new ColumnHeader[]
			{
				CreateColumnHeader("Date", 100, HorizontalAlignment.Left),
				CreateColumnHeader("Long", 100, HorizontalAlignment.Right),
				CreateColumnHeader("Short", 100, HorizontalAlignment.Right)
			};
		}

		protected override string[] GetCustomSubItems(int index)
		{
			// The as cast gives null both for a missing entry and for an object that is not a
			// Financing, and both cases show dashes.
			Financing financing = dataSeries[index] as Financing;

			if (financing != null)
			{
				// The date uses the current culture's short date pattern, while Long and Short use
				// their default formatting.
				return new string[]
				{
					string.Format("{0:d}", financing.DateTime),
					string.Format("{0}", financing.Long),
					string.Format("{0}", financing.Short)
				};
			}
			else
			{
				Debug.Fail("Invalid index");

				return new string[] { "-", "-", "-" };
			}
		}
	}
}
