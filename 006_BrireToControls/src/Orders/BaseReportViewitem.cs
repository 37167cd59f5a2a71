/*
 * Holds one detail row of an order as display-ready strings, which subclasses fill from an
 * execution report or command. It also provides helpers that turn zero into "-" and format any
 * other value.
 */
using BrireTo;
using System;
using System.Globalization;
using System.Drawing;

namespace BrireTo.Controls.Orders
{
	public class BaseReportViewItem
	{
		/// <summary>
		/// Default colours made available to subclasses; this class never reads them.
		/// </summary>
		protected Color BackColor { get; set; } = Color.Black;
		protected Color ForeColor { get; set; } = Color.White;

		public string TransactTime { get; set; }

		public string Command { get; set; }
		public string ExecType { get; set; }

		public string Status { get; set; }

		public string Side { get; set; }

		public string SubSide { get; set; }



		public string Type { get; set; }
		public string Price { get; set; }

		public string StopPx { get; set; }
		public string Qty { get; set; }

		public string CumQty { get; set; }

		public string LeavesQty { get; set; }

		public string LastQty { get; set; }

		public string LastPx { get; set; }

		public string ResponseTime { get; set; }
		public string Text { get; set; }

		private NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
		/// <summary>
		/// Zero becomes "-"; any other value uses the given format string with the current culture.
		/// </summary>
		protected string FilterZeros(double value, string format)
		{
			if (value == 0)
			{
				return "-";
			}
			return value.ToString(format);
		}

		protected string FilterZeros(decimal value, string format)
		{
			if (value == 0)
			{
				return "-";
			}
			return value.ToString(format);
		}

		/// <summary>
		/// Zero becomes "-"; other values use the format with the provider argument, so 1234.5 with
		/// the grouped format under the invariant culture gives "1,234.50".
		/// </summary>
		protected string FilterDecimals(double value, string format, IFormatProvider provider)
		{
			nfi.NumberGroupSeparator = ",";
			if (value == 0)
			{
				return "-";
			}
			return value.ToString(format, provider);
		}

		protected string FilterDecimals(decimal value, string format, IFormatProvider provider)
		{
			nfi.NumberGroupSeparator = ",";
			if (value == 0)
			{
				return "-";
			}
			return value.ToString(format, provider);
		}
	}
}
