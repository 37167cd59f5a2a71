/*
 * Tracks one order: the order itself, its current ID, cancel and replace IDs, a done flag, and the
 * original price, stop price and quantity.
 */
using BrireTo.FIXBaseProviders.Constants;

namespace BrireTo.FIXBaseProviders.Items
{
	public class OrderData
	{
		public readonly Order Order;
		public string Id;
		public string CancelId;
		public string ReplaceId;
		public bool IsDone;
		public double OrigPrice;
		public double OrigStopPx;
		public decimal OrigQty;

		public OrderData(Order order, string id)
		{
			Order = order;
			Id = id;
		}
	}
}
