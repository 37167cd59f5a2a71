/*
 * Turns one execution report into display strings for a grid row: enum fields via ToString, prices
 * through FilterZeros with the caller's format or else the instrument's, and quantities through
 * FilterDecimals with a private copy of the invariant number format. Response time is measured
 * from the order's first command.
 */
using System.Globalization;

namespace BrireTo.Controls.Orders
{
    public class ExecutionReportViewItem : BaseReportViewItem
    {
        internal ExecutionReport ExecutionReport { get; }

        public ExecutionReportViewItem(ExecutionReport report, string priceFormat = null)
        {
            ExecutionReport = report;

            string format = priceFormat ?? report.Instrument.PriceFormat;
            // The format always shows two decimals and allows up to eighteen, with thousands
            // grouping, so 1234.5 would format as "1,234.50".
            const string qtyFormat = "###,###,###,##0.00################";

            NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();

            TransactTime = report.DateTime.ToString();
            ExecType = report.ExecType.ToString();
            Status = report.OrdStatus.ToString();
            Side = report.Side.ToString();
            SubSide = report.SubSide.ToString();
            Type = report.OrdType.ToString();
            Price = FilterZeros(report.Price, format);
            StopPx = FilterZeros(report.StopPx, format);
            LastPx = FilterZeros(report.LastPx, format);
            Qty = FilterDecimals(report.OrdQty, qtyFormat, nfi);
            CumQty = FilterDecimals(report.CumQty, qtyFormat, nfi);
            LeavesQty = FilterDecimals(report.LeavesQty, qtyFormat, nfi);
            LastQty = FilterDecimals(report.LastQty, qtyFormat, nfi);
            Text = report.Text;
            // If Order is null the comparison is false, so ResponseTime stays unset; a report 250
            // ms after the first command yields "250".
            if (report.Order?.Commands.Count > 0)
                ResponseTime = (report.DateTime - report.Order.Commands[0].DateTime).TotalMilliseconds.ToString("N0");
        }
    }
}
