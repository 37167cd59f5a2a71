/*
 * Abstract grid control that keeps stream orders in an insertion-ordered dictionary keyed by order
 * id and feeds them to an unbound grid source, with the order inserted last shown at row 0.
 * Callers bind it with Init, then push changes through UpdateOrder and RemoveOrder. Between
 * StopRefresh and ResumeRefresh those changes only touch the dictionary, and the grid is resized
 * and redrawn once on resume. Each row expands to a detail list built from the order's execution
 * reports and commands. Subclasses supply the cancel, modify and invalidate actions that the row
 * context menu calls.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid;
using BrireTo;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Specialized;
using DevExpress.XtraPrinting;
using System.Drawing;
using DevExpress.Printing.Core;
using System.Drawing.Printing;
using DevExpress.XtraPrinting.Drawing;
using System.Globalization;

namespace BrireTo.Controls.Orders
{
	public abstract partial class BaseOrderList : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Set by Init and left for subclasses to use.
		/// </summary>
		protected Framework framework;
		/// <summary>
		/// When false, the row context menu is cleared and left with no items.
		/// </summary>
		bool orderActionsEnabled;
		/// <summary>
		/// Key is OrderId and value the StreamOrder; position is first-insertion order, which the
		/// grid shows reversed.
		/// </summary>
		private OrderedDictionary orders;
		/// <summary>
		/// True between StopRefresh and ResumeRefresh; while set, dictionary changes are not pushed
		/// to the grid.
		/// </summary>
		private bool isFreeze;
		private NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();

		public BaseOrderList()
		{
			InitializeComponent();
			orders = new OrderedDictionary();
		}

		/// <summary>
		/// Rebuilds the row menu each time it opens. Items are cleared first, so with actions
		/// disabled or nothing selected the menu is empty; Modify is offered only when exactly one
		/// order is selected.
		/// </summary>
		private void grvOrders_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			grvOrders = sender as GridView;
			if (e.MenuType == GridMenuType.Row)
			{
				int rowHandle = e.HitInfo.RowHandle;
				(e.Menu as DXSubMenuItem).Items.Clear();
				if (orderActionsEnabled == true)
				{
					int selectedRowsCount = GetSelectedOrders().Length;
					if (selectedRowsCount == 0)
					{
						return;
					}
					else if (selectedRowsCount == 1)
					{
						e.Menu.Items.Add(new DXMenuItem("Cancel", ctxOrders_Cancel_Click));
						e.Menu.Items.Add(new DXMenuItem("Modify", ctxOrders_Modify_Click));

						if (IsInvalidateEnabled)
						{
							e.Menu.Items.Add(new DXMenuItem("Invalidate", ctxOrders_Invalidate_Click));
						}
					}
					else
					{
						e.Menu.Items.Add(new DXMenuItem("Cancel", ctxOrders_Cancel_Click));
						if (IsInvalidateEnabled)
						{
							e.Menu.Items.Add(new DXMenuItem("Invalidate", ctxOrders_Invalidate_Click));
						}
					}
				}
			}
		}

		public void Init(Framework framework,  bool orderActionsEnabled)
		{
			this.framework = framework;
			this.orderActionsEnabled = orderActionsEnabled;
		}

		protected abstract bool IsInvalidateEnabled
		{
			get;
		}

		private void ctxOrders_Cancel_Click(object sender, EventArgs e)
		{
			CancelOrders();
		}

		protected abstract void CancelOrders();

		private void ctxOrders_Modify_Click(object sender, EventArgs e)
		{
			ModifyOrder();
		}

		protected abstract void ModifyOrder();

		private void ctxOrders_Invalidate_Click(object sender, EventArgs e)
		{
			InvalidateOrders();
		}

		protected abstract void InvalidateOrders();

		public void UpdateOrder(StreamOrder order)
		{
			// Assigning through the indexer replaces an existing order in place, keeping its row.
			// A new id is appended at the end, which puts it at row 0 on screen.
			orders[(object)order.OrderId] = order;
			if (isFreeze == false)
			{
				// The unbound source learns the new row count here, then the grid re-reads cell
				// values through dsOrders_ValueNeeded.
				dsOrders.SetRowCount(orders.Count);
				grcOrders.RefreshDataSource();
			}
		}

		public void RemoveOrder(StreamOrder order)
		{
			// Removing an id that is not present leaves the dictionary unchanged.
			orders.Remove(order.OrderId);
			if (isFreeze == false)
			{
				dsOrders.SetRowCount(orders.Count);
				grcOrders.RefreshDataSource();
			}
		}

		public void RemoveAllOrders()
		{
			// The loading panel shown here stays until StopRefresh hides it.
			grvOrders.LoadingPanelVisible = true;
			grvOrders.ShowLoadingPanel();
			orders.Clear();
			dsOrders.Clear();
		}

		public void StopRefresh()
		{
			this.isFreeze = true;
			grvOrders.LoadingPanelVisible = false;
			grvOrders.HideLoadingPanel();
		}

		public void ResumeRefresh()
		{
			// Marshals the call to the UI thread so the grid is only touched there.
			if (base.InvokeRequired == true)
			{
				Invoke(new MethodInvoker(ResumeRefresh));
				return;
			}
			this.isFreeze = false;
			dsOrders.SetRowCount(orders.Count);
			grcOrders.RefreshDataSource();
		}

		protected StreamOrder[] GetSelectedOrders()
        {
			int[] selectedRowHandles = grvOrders.GetSelectedRows();
			// Walks data-source indexes 0..Count-1, keeps those whose row handle is selected, and
			// reverses each index as ValueNeeded does. For example, with 5 orders, selected data
			// row 1 yields orders[3].
			return Enumerable.Range(0, orders.Count).
				Where(p => selectedRowHandles.Contains(grvOrders.GetRowHandle(p))).
				Select(p => (StreamOrder)orders[orders.Count - p - 1]).ToArray();
        }

		private void dsOrders_ValueNeeded(object sender, DevExpress.Data.UnboundSourceValueNeededEventArgs e)
		{
		
			// Rows past the dictionary size are given no value.
			if (e.RowIndex < orders.Count)
			{
				// Rows are reversed: with 3 orders, RowIndex 0 reads orders[2], the id inserted
				// last.
				int index = orders.Count - e.RowIndex - 1;
				StreamOrder order = (StreamOrder)orders[index];
				string priceFormat = order.PriceFormat;
				// Cases follow the order in which properties were added to dsOrders. A new
				// property there needs a matching case here, otherwise this throws.
				switch (e.PropertyIndex)
				{
					case 0: // order Id
						e.Value = order.OrderId;
						break;
					case 1:
						e.Value = order.ClientId;
						break;
					case 2:
						e.Value = order.ClientName;
						break;
					case 3: //TransactTime
						e.Value = order.DateTime;
						break;
					case 4://Instrument
						e.Value = order.Symbol;
						break;
					case 5://Side
						e.Value = order.OrderSide;
						break;
					case 6://Type
						e.Value = order.OrderType;
						break;
					case 7: //Price
						// A zero price shows as "-"; other prices use the order's own format.
						e.Value = FilterZeros(order.OrderPrice, priceFormat);
						break;
					case 8://AvgPx
						e.Value = FilterZeros(order.AvgPx, priceFormat);
						break;
					case 9://StopPrice
						e.Value = FilterZeros(order.OrderStopPrice, priceFormat);
						break;
					case 10://Qty
						// Quantities and commission show at least two and up to eighteen decimals
						// with comma grouping, so 1234.5 gives "1,234.50".
						e.Value = FilterDecimals(order.OrderQty, nfi);
						break;
					case 11://CumQty
						e.Value = FilterDecimals(order.OrderCumQty, nfi);
						break;
					case 12://LeavesQty
						e.Value = FilterDecimals(order.OrderLeavesQty, nfi);
						break;
					case 13://Status
						e.Value = order.OrderStatus;
						break;
					case 14://Text
						e.Value = order.Text;
						break;
					case 15://Commission
						e.Value = FilterDecimals(order.Commission, nfi);
						break;
					default:
						throw new IndexOutOfRangeException();
				}
			}
		}


		private void gridView1_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
		{
			GridView view = sender as GridView;
			int index = view.GetDataSourceRowIndex(e.RowHandle);
			// Uses the same reversal as ValueNeeded. A negative result means the row maps to no
			// order, so an empty detail list is returned.
			int index1 = orders.Count - index - 1;
			if (index1 < 0)
			{
				e.ChildList = new System.Collections.ObjectModel.ObservableCollection<BaseReportViewItem>();
				return;
			}
			StreamOrder order = (StreamOrder)orders[index1];
		
			var list = new System.Collections.ObjectModel.ObservableCollection<BaseReportViewItem>();
			// Only ExecutionReport and ExecutionCommand messages become detail rows; other values
			// are skipped.
			foreach (System.Collections.DictionaryEntry item in order.Messages)
			{
				if (item.Value is ExecutionReport report)
				{
					list.Add(new ExecutionReportViewItem(report, order.PriceFormat));
				}
				else if (item.Value is ExecutionCommand command)
				{
					list.Add(new ExecutionCommandViewItem(command, order.PriceFormat));
				}
			}
			e.ChildList = list;
		}

		private void gridView1_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
		{
			GridView view = sender as GridView;
			int index = view.GetDataSourceRowIndex(e.RowHandle);
			int index1 = orders.Count - index - 1;
			if (index1 < 0)
			{
				e.IsEmpty = true;
				return;
			}
			StreamOrder order = (StreamOrder)orders[index1];
			// A row is expandable only when its order has at least one message.
			e.IsEmpty = order.Messages.Count == 0; ;
		}

		private void gridView1_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
		{
			e.RelationName = "Reports";
		}

		private void gridView1_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
		{
			// Each order row has exactly one detail relation, named "Reports" by the handler
			// above.
			e.RelationCount = 1;
		}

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

		protected string FilterDecimals(decimal value, IFormatProvider provider)
        {
		
			string format = "###,###,###,##0.00################";
			nfi.NumberGroupSeparator = ",";

			if (value == 0)
			{
				return "-";
			}
			// Formatting uses the provider argument, and every caller here passes nfi.
			return value.ToString(format, provider);
		}

		public void Export()
		{
			// These print options are set on the live view, so they stay set after the export.
			grvOrders.OptionsPrint.PrintFooter = true;
			grvOrders.OptionsPrint.UsePrintStyles = true;
			grvOrders.OptionsPrint.PrintDetails = true;
			grvOrders.OptionsPrint.PrintFilterInfo = true;
			grvOrders.AppearancePrint.Preview.Font = new System.Drawing.Font("Arial", 8F);
			grvOrders.AppearancePrint.Row.Font = new System.Drawing.Font("Arial", 8F);
			grvOrders.AppearancePrint.HeaderPanel.Font = new System.Drawing.Font("Arial", 8F); 
			grvOrders.AppearancePrint.FooterPanel.Font = new System.Drawing.Font("Arial", 8F);
			grvOrders.AppearancePrint.HeaderPanel.Options.UseFont = true;
			grvOrders.AppearancePrint.HeaderPanel.Options.UseTextOptions = true;
			// A new printing system is built on each call. The link prints grcOrders as currently
			// filtered, including details, on landscape A4 with margins in hundredths of an inch.
			PrintableComponentLink link = new PrintableComponentLink();
			var system = new PrintingSystem();
			system.Links.AddRange(new object[] { link });
			link.Landscape = true;
			link.Component = grcOrders;
			link.Landscape = true;
			link.PaperKind = PaperKind.A4;
			link.Margins = new Margins(20, 20, 48, 48);
			Watermark watermark = new Watermark();
			watermark.Text = "BRIRETO";
			watermark.TextTransparency = 200;
			watermark.Font = new System.Drawing.Font("Arial", 16F, FontStyle.Bold);
			watermark.ForeColor = Color.Gray;
			watermark.ShowBehind = false;
			system.Watermark.CopyFrom(watermark);
	
			var header = link.PageHeaderFooter as PageHeaderFooter;
			header.Header.Content.Add("Orders");

			// The footer timestamp is taken in UTC, matching the document name below.
			string footerString = "Exported on " + System.DateTime.UtcNow.ToString() + " UTC";
			header.Footer.Content.AddRange(new string[] { footerString, "", "Brireto Ltd" });
			link.CreateDocument();

			// Scales the content so that all columns fit within one page width.
			system.Document.AutoFitToPagesWidth = 1;
			// The name follows the pattern orders_yyyyMMdd_HHmmss, built from UTC clock parts.
			system.Document.Name =
				"orders_" +
				System.DateTime.UtcNow.Year.ToString("d4") +
				System.DateTime.UtcNow.Month.ToString("d2") +
				System.DateTime.UtcNow.Day.ToString("d2") +
				"_" + System.DateTime.UtcNow.Hour.ToString("d2") +
				System.DateTime.UtcNow.Minute.ToString("d2") +
				System.DateTime.UtcNow.Second.ToString("d2");
			// Opens the ribbon preview window, styled like the grid, from which the user prints or
			// exports.
			link.ShowRibbonPreview(this.grcOrders.LookAndFeel);
		}
	}
}
