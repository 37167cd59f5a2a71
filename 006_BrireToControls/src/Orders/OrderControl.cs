using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Layout;

namespace BrireTo.Controls.Orders
{
    /// <summary>
    /// One order shown as a card (a layout view over a one-row grid).
    /// </summary>
    public partial class OrderControl : XtraUserControl
    {
        private GridControl gridControl;
        private LayoutView layoutView;

        public OrderControl()
        {
            gridControl = new GridControl();
            layoutView = new LayoutView();
            InitializeComponent();
        }

        public Order Order { get; private set; }

        public void SetOrder(Order order)
        {
            Order = order;
            gridControl.DataSource = order == null ? new Order[0] : new[] { order };
        }
    }
}
