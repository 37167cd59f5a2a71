/*
 * Shows a fixed-size dialog with three spin editors, laid out by AddRow 30 pixels apart, and OK
 * and Cancel buttons set as accept and cancel buttons so Enter and Esc close it with the matching
 * DialogResult. Init must be called before showing: it copies the order's price, stop price and
 * quantity into the editors, enables only the price editors the order type uses and sets their
 * step to the tick size. LimitPrice, StopPrice and Qty read the editors back, with prices
 * converted from decimal to double.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireTo.Controls.Orders
{
    /// <summary>
    /// Asks for an order's new limit price, stop price and quantity; only the prices the order's
    /// type uses can be changed. After OK the caller reads LimitPrice, StopPrice and Qty.
    /// </summary>
    public class ModifyOrderForm : XtraForm
    {
        private readonly SpinEdit nudLimitPrice = new SpinEdit();
        private readonly SpinEdit nudStopPrice = new SpinEdit();
        private readonly SpinEdit nudQty = new SpinEdit();
        /// <summary>
        /// A DialogResult on the button makes a click close the modal form with that result.
        /// </summary>
        private readonly SimpleButton btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public ModifyOrderForm()
        {
            Text = "Modify Order";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(260, 150);
            AddRow("Limit Price", nudLimitPrice, 12);
            AddRow("Stop Price", nudStopPrice, 42);
            AddRow("Qty", nudQty, 72);
            btnOk.Location = new Point(92, 112);
            btnCancel.Location = new Point(174, 112);
            btnOk.Size = btnCancel.Size = new Size(75, 25);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            foreach (var edit in new[] { nudLimitPrice, nudStopPrice, nudQty })
            {
                // Every editor accepts 0 up to decimal.MaxValue, so negative prices and quantities
                // cannot be entered.
                edit.Properties.MinValue = 0;
                edit.Properties.MaxValue = decimal.MaxValue;
            }
        }

        public double LimitPrice => (double)nudLimitPrice.Value;
        public double StopPrice => (double)nudStopPrice.Value;
        public decimal Qty => nudQty.Value;

        private void AddRow(string label, SpinEdit edit, int top)
        {
            // The label sits 3 pixels below the editor's top so its text lines up with the
            // editor's box.
            Controls.Add(new LabelControl { Text = label, Location = new Point(12, top + 3) });
            edit.Location = new Point(92, top);
            edit.Size = new Size(157, 20);
            Controls.Add(edit);
        }

        /// <summary>
        /// Fills the boxes from the order; the price step follows the instrument's tick size.
        /// </summary>
        public void Init(Order order)
        {
            Text = string.Format("Modify Order {0} {1}", order.Id, order.Instrument?.Symbol);
            // Casting double to decimal throws OverflowException for NaN, infinity or values
            // beyond decimal's range.
            nudLimitPrice.Value = (decimal)order.Price;
            nudStopPrice.Value = (decimal)order.StopPx;
            nudQty.Value = order.Qty;
            // A Limit order gets only the limit price, a Stop or TrailingStop only the stop price,
            // a StopLimit both, and any other type neither, leaving just Qty. A disabled editor
            // still returns the order's value, so the caller reads back the original price.
            nudLimitPrice.Enabled = order.Type == OrderType.Limit || order.Type == OrderType.StopLimit;
            nudStopPrice.Enabled = order.Type == OrderType.Stop || order.Type == OrderType.StopLimit || order.Type == OrderType.TrailingStop;
            // With TickSize 0.25 each spin step moves a price by 0.25; a missing instrument or a
            // tick size of zero or less keeps the editors' default increment.
            if (order.Instrument != null && order.Instrument.TickSize > 0)
                nudLimitPrice.Properties.Increment = nudStopPrice.Properties.Increment = (decimal)order.Instrument.TickSize;
        }
    }
}
