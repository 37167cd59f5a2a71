/*
 * Defines a named allocation profile with a type and its list of account allocations, and a
 * collection of profiles keyed by name. AccountManager.LoadProfiles builds each profile from XML,
 * fills in its allocations, then adds it here. The collection offers Add and Clear but no lookup
 * by name.
 */
using System.Collections;
using System.Collections.Generic;

namespace BrireTo.IB
{
	internal class AllocationProfile
	{
		private string              name;
		private AllocationProfileType type;
		private AllocationList      allocations;
		
		public AllocationProfile(string name, AllocationProfileType type)
		{
			this.name        = name;
			this.type        = type;
			this.allocations = new AllocationList();
		}
		
		public string  Name
		{
			get
			{
				return this.name;
			}
		}
		
		public AllocationProfileType Type
		{
			get
			{
				return this.type;
			}
		}
		
		public AllocationList Allocations
		{
			get
			{
				return this.allocations;
			}
		}
	}
	
	internal class AllocationProfileList : ICollection
	{
		private Dictionary<string, AllocationProfile> profiles;
		
		public AllocationProfileList()
		{
			this.profiles = new Dictionary<string, AllocationProfile>();
		}

		#region ICollection Members

		public void CopyTo(System.Array array, int index)
		{
		    // Copies a snapshot of the profiles, in the dictionary's enumeration order.
		    new List<AllocationProfile>(this.profiles.Values).ToArray().CopyTo(array, index);
		}
		
		public int Count
		{
			get
			{
				return this.profiles.Count;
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
			return this.profiles.Values.GetEnumerator();
		}
		#endregion
		
		public void Add(AllocationProfile profile)
		{
			// A repeated profile name throws and leaves the collection unchanged.
			this.profiles.Add(profile.Name, profile);
		}
		
		public void Clear()
		{
			this.profiles.Clear();
		}
	}
}
