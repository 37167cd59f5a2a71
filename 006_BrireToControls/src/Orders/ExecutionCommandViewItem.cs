/*
 * Turns one ExecutionCommand into a detail row, formatting prices with the order's price format
 * and quantities with grouped decimals.
 */
using System;
using System.Globalization;

namespace BrireTo.Controls.Orders
{
	public class ExecutionCommandViewItem : BaseReportViewItem
	{
		internal ExecutionCommand ExecutionCommand { get; }

		public ExecutionCommandViewItem(ExecutionCommand command, string priceFormat = null)
		{
			ExecutionCommand = command;
			// An explicit priceFormat takes priority; a null value falls back to the instrument's
			// format.
			string format = priceFormat ?? command.Instrument.PriceFormat;
			NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();

			TransactTime = command.DateTime.ToString();
			Command = command.Type.ToString();
			Side = command.Side.ToString();
			SubSide = command.SubSide.ToString();
			Type = command.OrdType.ToString();
			Price = FilterZeros(command.Price, format);
			StopPx = FilterZeros(command.StopPx, format);
			Qty = FilterZeros(command.Qty, "N0");
			Qty = FilterDecimals(command.Qty, "###,###,###,##0.00################", nfi);
			Text = command.Text;
		}
	}
}
