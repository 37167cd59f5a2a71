/*
 * Wraps one Order as a grid row. The indexer looks up a column position in the shared column-type
 * list and returns that column's display text or value. Price-type and quantity columns show "-"
 * instead of zero. Prices are formatted with the instrument's PriceFormat.
 */
using System.Collections.Generic;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout;

using BrireTo.ExcelLib;

namespace BrireTo.Controls.Orders
{
    class OrderViewItem
    {
        /// <summary>
        /// Holds the column order; index i of the indexer reads entry i.
        /// </summary>
        List<OrderColumnType> orderColumnTypeList;

        public OrderViewItem(Order order, List<OrderColumnType> orderColumnTypeList)
        {
            this.Order = order;
            this.orderColumnTypeList = orderColumnTypeList;
            this.Update();
        }

        public Order Order { get; }
        /// <summary>
        /// Stays -1 until a caller assigns a row.
        /// </summary>
        public int RowIndex { get; set; } = -1;

        public void Update()
        {
        }

        public object this[int index]
        {
            get
            {
                object value = null;

                // A column type with no case below returns null.
                switch (orderColumnTypeList[index])
                {
                    case OrderColumnType.DateTime: value = Order.DateTime.ToString(); break;
                    case OrderColumnType.Provider: value = Order.Provider.Name; break;
                    case OrderColumnType.Symbol: value = Order.Instrument.Symbol; break;
                    case OrderColumnType.Side: value = Order.Side.ToString(); break;
                    case OrderColumnType.SubSide: value = Order.SubSide.ToString(); break;
                    case OrderColumnType.Type: value = Order.Type.ToString(); break;
                    // A null format means the default numeric formatting.
                    case OrderColumnType.Qty: value = FilterZeros(Order.Qty, null); break;
                    case OrderColumnType.AvgPrice: value = FilterZeros(Order.AvgPx, Order.Instrument.PriceFormat); break;
                    case OrderColumnType.Price: value = FilterZeros(Order.Price, Order.Instrument.PriceFormat); break;
                    case OrderColumnType.StopPrice: value = FilterZeros(Order.StopPx, Order.Instrument.PriceFormat); break;
                    case OrderColumnType.Status: value = Order.Status.ToString(); break;
                    // Gives the filled fraction, for example 50 filled of 200 gives 0.25.
                    case OrderColumnType.FillRate: value = Order.CumQty / Order.Qty; break;
                    case OrderColumnType.Text: value = Order.Text; break;
                }

                return value;
            }
        }

        /// <summary>
        /// A zero value shows as "-", so empty prices and quantities stay blank. Other values use
        /// the format given.
        /// </summary>
        string FilterZeros(double value, string format)
        {
            if (value == 0)
            {
                return "-";
            }

            return value.ToString(format);
        }

        string FilterZeros(decimal value, string format)
        {
            if (value == 0)
            {
                return "-";
            }

            return value.ToString(format);
        }
    }
}
