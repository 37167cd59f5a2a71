/*
 * Defines a named group of accounts with a default FaMethod, and a collection of groups keyed by
 * name. A group's members live in its own AccountList, so adding a member follows the same
 * name-keyed rules as the manager's list. Beyond ICollection, the group collection offers only
 * Add, a name lookup, Contains and Clear.
 */
using System.Collections;
using System.Collections.Generic;

namespace BrireTo.IB
{
	internal class AccountGroup
	{
		private string       name;
		private FaMethod     defaultMethod;
		private AccountList  accounts;

		public AccountGroup(string name, FaMethod defaultMethod)
		{
			this.name          = name;
			this.defaultMethod = defaultMethod;
			this.accounts      = new AccountList();
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public FaMethod DefaultMethod
		{
			get
			{
				return this.defaultMethod;
			}
		}

		public AccountList Accounts
		{
			get
			{
				return this.accounts;
			}
		}
	}

	internal class AccountGroupList : ICollection
	{
		private Dictionary<string, AccountGroup> groups;
		
		public AccountGroupList()
		{
			this.groups = new Dictionary<string, AccountGroup>();
		}
		
		#region ICollection Members

		public void CopyTo(System.Array array, int index)
		{
			// Copies a snapshot of the groups, in the dictionary's enumeration order.
			new List<AccountGroup>(this.groups.Values).ToArray().CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return this.groups.Count;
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
			return this.groups.Values.GetEnumerator();
		}
		#endregion
		
		public bool Contains(string name)
		{
			return this.groups.ContainsKey(name);
		}
		
		public AccountGroup this[string name]
		{
			get
			{
				// Throws KeyNotFoundException for an unknown name, so check Contains first.
				return this.groups[name];
			}
		}
		
		public void Add(AccountGroup group)
		{
			// Throws for a group name that is already present.
			this.groups.Add(group.Name, group);
		}
		
		public void Clear()
		{
			this.groups.Clear();
		}
	}
}
