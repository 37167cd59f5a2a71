/*
 * Pairs an account with an amount, and keeps such pairs in a plain list in insertion order. Unlike
 * the name-keyed collections, the list accepts the same account more than once. Beyond ICollection
 * it offers only Add, with no lookup or clear.
 */
using System.Collections;
using System.Collections.Generic;

namespace BrireTo.IB
{
	internal class Allocation
	{
		private Account account;
		private double  amount;
		
		public Allocation(Account account, double amount)
		{
			this.account = account;
			this.amount  = amount;
		}
		
		public Account Account
		{
			get
			{
				return this.account;
			}
		}
		
		public double Amount
		{
			get
			{
				return this.amount;
			}
		}
	}

	internal class AllocationList : ICollection
	{
		private List<Allocation>  allocations;
		
		public AllocationList()
		{
			// Starts with zero capacity and grows on the first Add.
			this.allocations = new List<Allocation>(0);
		}

		#region ICollection Members

		public void CopyTo(System.Array array, int index)
		{
			this.allocations.ToArray().CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return this.allocations.Count;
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

		public IEnumerator GetEnumerator()
		{
			return this.allocations.GetEnumerator();
		}
		#endregion

		public void Add(Allocation allocation)
		{
			this.allocations.Add(allocation);
		}
	}
}
