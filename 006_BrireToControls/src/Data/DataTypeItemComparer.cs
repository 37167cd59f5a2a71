/*
 * Orders DataTypeItem values by data type code, and orders bars among themselves by bar type and
 * then by bar size.
 */
using System;
using System.Collections.Generic;


namespace BrireTo.Controls.Data
{
	internal class DataTypeItemComparer : IComparer<DataTypeItem>
	{
		private Dictionary<byte, int> sortOrders;

		public DataTypeItemComparer()
		{
			// Each byte maps to itself, so the order is plain numeric code order.
			sortOrders = new Dictionary<byte, int>();

			for (int i = byte.MinValue; i <= byte.MaxValue; i++)
				sortOrders.Add((byte)i, i);
		}

		public int Compare(DataTypeItem x, DataTypeItem y)
		{
			// Bar type and size are used only when both items are bars. A bar compared with any
			// other type falls back to code order.
			if( x.DataType == 6 && y.DataType == 6)
			{
				// Bars of the same type are sorted by bar size
				if (x.BarType.Value == y.BarType.Value)
					return x.BarSize.Value.CompareTo(y.BarSize.Value);
				else
					return sortOrders[(byte)x.BarType.Value].CompareTo(sortOrders[(byte)y.BarType.Value]);
			}
			else
				return sortOrders[x.DataType].CompareTo(sortOrders[y.DataType]);
		}
	}
}
