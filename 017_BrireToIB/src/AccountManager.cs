/*
 * Builds and holds the account, group and allocation profile lists from a comma-separated name
 * string and three XML documents. Init must run first. It resets everything and creates one
 * Account per name. LoadGroups, LoadProfiles and LoadAliases then only link to accounts already
 * present. Each Load method marks its list type in listInitialized, and IsFA turns true once all
 * three have run.
 */
using System;
using System.Collections.Generic;

namespace BrireTo.IB
{
	internal class AccountManager
	{
		private AccountList                        accounts;
		private AccountGroupList                   groups;
		private AllocationProfileList              profiles;
		private DefaultAllocation                  defaultAllocation;
		/// <summary>
		/// Records which lists have been loaded, keyed by list type. Repeat loads set the same key,
		/// so the count never exceeds three.
		/// </summary>
		private Dictionary<System.Type, bool>      listInitialized;
		private string                             accountTime;
		
		public AccountManager()
		{
			this.accounts          = new AccountList();
			this.groups            = new AccountGroupList();
			this.profiles          = new AllocationProfileList();
			this.defaultAllocation = new DefaultAllocation();
			this.listInitialized   = new Dictionary<System.Type,bool>();
			// Starts as the local time at construction, formatted as a string. The setter lets
			// callers replace it.
			this.accountTime       = System.DateTime.Now.ToString();
		}

		public AccountList Accounts
		{
			get
			{
				return this.accounts;
			}
		}
		
		public AccountGroupList Groups
		{
			get
			{
				return this.groups;
			}
		}
		
		public AllocationProfileList Profiles
		{
			get
			{
				return this.profiles;
			}
		}
		
		public DefaultAllocation DefaultAllocation
		{
			get
			{
				return this.defaultAllocation;
			}
		}
		
		public string  AccountTime
		{
			get
			{
				return this.accountTime;
			}
			set
			{
				this.accountTime = value;
			}
		}

		public bool IsFA
		{
			get
			{
				// True only after LoadGroups, LoadProfiles and LoadAliases have each run since the
				// last Reset or Init.
				return this.listInitialized.Count == 3;
			}
		}
		
		public void Init(string accountList)
		{
			this.Reset();
			// Empty entries are dropped, so "A,,B," yields two accounts. Names are not trimmed,
			// and a repeated name makes AccountList.Add throw after the earlier names were added.
			string[] names = accountList.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
			foreach (string name in names)
			{
				this.accounts.Add(new Account(name));
			}
		}
		
		public void Reset()
		{
			this.accounts.Clear();
			this.groups.Clear();
			this.profiles.Clear();
			this.listInitialized.Clear();
		}
		
		public void LoadGroups(string xml)
		{
			ListOfGroups listOfGroups = new ListOfGroups();
			((System.Xml.XmlDocument)listOfGroups).LoadXml(xml);
			foreach (AccountGroupXmlNode node in listOfGroups)
			{
				AccountGroup group = new AccountGroup(node.Name.Value, node.DefaultMethod.Value);
				foreach (StringXmlNode account in node.Accounts)
				{
					// Names not already in the account list are skipped silently, so a group can
					// end up with fewer members than its XML lists.
					if (this.accounts.Contains(account.Value))
					{
						group.Accounts.Add(this.accounts[account.Value]);
					}
				}
				// A repeated group name makes AccountGroupList.Add throw. Groups added before it
				// remain, and the loaded flag stays unset.
				this.groups.Add(group);
			}
			this.listInitialized[typeof(AccountGroupList)] = true;
		}
		
		public void LoadProfiles(string xml)
		{
			ListOfAllocationProfiles listOfProfiles = new ListOfAllocationProfiles();
			((System.Xml.XmlDocument)listOfProfiles).LoadXml(xml);
			foreach (AllocationProfileXmlNode node in listOfProfiles)
			{
				AllocationProfile profile = new AllocationProfile(node.Name.Value, new AllocationProfileType(node.Type.Value));
				foreach (AllocationXmlNode allocation in node.Allocations)
				{
					string accountName = allocation.Account.Value;
					// As with groups, allocations naming an unknown account are dropped, so a
					// profile's allocations can be fewer than its XML lists.
					if (this.accounts.Contains(accountName))
					{
						profile.Allocations.Add(new Allocation(this.accounts[accountName], allocation.Amount.Value));
					}
				}
				this.profiles.Add(profile);
			}
			this.listInitialized[typeof(AllocationProfileList)] = true;
		}
		
		public void LoadAliases(string xml)
		{
			ListOfAccountAliases listOfAliases = new ListOfAccountAliases();
			((System.Xml.XmlDocument)listOfAliases).LoadXml(xml);
			foreach (AccountAliasXmlNode node in listOfAliases)
			{
				// Unlike groups and profiles, an unknown account is not skipped here: the indexer
				// throws for a name that is not in the list.
				this.accounts[node.Account.Value].Alias = node.Alias.Value;
			}
			this.listInitialized[typeof(AccountList)] = true;
		}
	}
}
