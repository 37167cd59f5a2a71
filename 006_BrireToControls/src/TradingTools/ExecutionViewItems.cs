/*
 * Turns execution messages into 15-column list view rows, with column 0 holding the message time.
 * Commands fill columns 1 and 4 to 8, and reports fill columns 2 to 13; both use the same columns
 * 4 to 8 for side, order type, quantity, price and stop price, and column 14 for text, so mixed
 * rows line up under shared headers. Columns one kind does not use are left unset.
 */
using System;
using System.Windows.Forms;

namespace BrireTo.Controls.TradingTools
{
    class ExecutionMessageViewItem : ListViewItem
    {
        /// <summary>
        /// Protected, so a row is only made through the command or report subclasses.
        /// </summary>
        protected ExecutionMessageViewItem(ExecutionMessage message)
            : base(new string[15])
        {
            Message = message;

            SubItems[0].Text = message.DateTime.ToString();
        }

        public ExecutionMessage Message { get; private set; }
    }

    class ExecutionCommandViewItem : ExecutionMessageViewItem
    {
        public ExecutionCommandViewItem(ExecutionCommand command)
            : base(command)
        {
            // Column 1 holds the command type, which reports leave unset.
            SubItems[1].Text = command.Type.ToString();
            SubItems[4].Text = command.Side.ToString();
            SubItems[5].Text = command.OrdType.ToString();
            SubItems[6].Text = command.Qty.ToString();
            SubItems[7].Text = command.Price.ToString();
            SubItems[8].Text = command.StopPx.ToString();
            SubItems[14].Text = command.Text;
        }
    }

    class ExecutionReportViewItem : ExecutionMessageViewItem
    {
        public ExecutionReportViewItem(ExecutionReport report)
            : base(report)
        {
            // Columns 2 and 3 are used only by reports, for execution type and order status.
            SubItems[2].Text = report.ExecType.ToString();
            SubItems[3].Text = report.OrdStatus.ToString();
            SubItems[4].Text = report.Side.ToString();
            SubItems[5].Text = report.OrdType.ToString();
            SubItems[6].Text = report.OrdQty.ToString();
            SubItems[7].Text = report.Price.ToString();
            SubItems[8].Text = report.StopPx.ToString();
            SubItems[9].Text = report.CumQty.ToString();
            SubItems[10].Text = report.LeavesQty.ToString();
            SubItems[11].Text = report.LastQty.ToString();
            SubItems[12].Text = report.LastPx.ToString();
            SubItems[13].Text = report.AvgPx.ToString();
            SubItems[14].Text = report.Text;
        }
    }
}
