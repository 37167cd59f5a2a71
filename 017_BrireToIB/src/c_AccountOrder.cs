/*
 * Keeps an order's contract, order and state together as one record whose properties are set only
 * by the constructor. It also defines a collection of these records keyed by the order's OrderId.
 * Update inserts or replaces by that id, so a later state for the same order overwrites the
 * earlier one, and Remove drops it.
 */
using System.Collections.Generic;
using BrireTo.IB.Messages;

namespace BrireTo.IB
{
	using Order = BrireTo.IB.Messages.Order;

	internal class AccountOrder
	{
		public AccountOrder(Contract contract, Order order, OrderState state)
		{
			this.Contract = contract;
			this.Order    = order;
			this.State    = state;
		}
		
		public Contract	 Contract
		{
			get; private set;
		}
		
		public Order	 Order
		{
			get; private set;
		}
		
		public OrderState State
		{
			get; private set;
		}
	}
	
	internal class AccountOrderList : System.Collections.ICollection
	{
		private Dictionary<int, AccountOrder> orders;
		
		public AccountOrderList()
		{
			this.orders = new Dictionary<int, AccountOrder>();
		}
		
		#region ICollection Members

		public void CopyTo(System.Array array, int index)
		{
			new System.Collections.ArrayList(this.orders.Values).CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return this.orders.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public object SyncRoot
		{
			get
			{
				return null;
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return this.orders.Values.GetEnumerator();
		}
		#endregion
		
		public void Update(AccountOrder order)
		{
			// The indexer set adds or overwrites, so repeated updates for one id never throw. A
			// null Order would throw here.
			this.orders[order.Order.OrderId] = order;
		}
		
		public void Remove(int orderId)
		{
			// Removing an id that is not present does nothing.
			this.orders.Remove(orderId);
		}
	}
}
