/*
 * Holds a lock object with three dictionaries, all empty at construction: market data request
 * records and order data, both keyed by int, and a map from string order IDs to ints.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace BrireTo.FIXBaseProviders.Items
{
	public class ClientData
	{
		public readonly object Sync;
		public readonly Dictionary<int, MakerMdRecord> MdRequests;
		public readonly Dictionary<int, OrderData> OrdersData;
		public readonly Dictionary<string, int> OrdersIds;

		public ClientData()
		{
			Sync = new object();
			MdRequests = new Dictionary<int, MakerMdRecord>();
			OrdersData = new Dictionary<int, OrderData>();
			OrdersIds = new Dictionary<string, int>();
		}
	}
}
