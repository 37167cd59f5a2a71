/*
 * Keeps accounts both in a dictionary keyed by name, for lookup, and in a list, for lookup by
 * insertion position. Add and Clear update both, so they stay in step.
 */
using System.Collections;
using System.Collections.Generic;

namespace BrireTo.IB
{
	internal class AccountList : ICollection
	{
		private Dictionary<string, Account> accounts;
		private List<Account> list;
		
		public AccountList()
		{
			this.accounts = new Dictionary<string, Account>();
			this.list     = new List<Account>();
		}

		#region ICollection Members

		public void CopyTo(System.Array array, int index)
		{
			this.list.ToArray().CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return this.accounts.Count;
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
			// Enumerates the dictionary's values, whose order is not guaranteed to match the list
			// used by CopyTo and the int indexer.
			return this.accounts.Values.GetEnumerator();
		}
		#endregion
		
		public Account this[string name]
		{
			get
			{
				// Throws KeyNotFoundException for an unknown name, so call Contains first.
				return this.accounts[name];
			}
		}
		
		public Account this[int index]
		{
			get
			{
				return this.list[index];
			}
		}
		
		public bool Contains(string name)
		{
			return this.accounts.ContainsKey(name);
		}
		
		public void Add(Account account)
		{
			// The dictionary is updated first, so a duplicate name throws before the list changes
			// and the two stay the same size.
			this.accounts.Add(account.Name, account);
			this.list.Add(account);
		}
		
		public void Clear()
		{
			this.accounts.Clear();
			this.list.Clear();
		}
	}
}
