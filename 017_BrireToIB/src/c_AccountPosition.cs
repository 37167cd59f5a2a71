/*
 * Records an account's holding in one contract, with its market and profit figures, and a
 * collection that keeps one position per contract. AccountPositionKey joins the contract's symbol,
 * security type, expiry, strike, right and currency with '|' into one string. The hash and
 * equality of that string decide the dictionary slot, so Update replaces any earlier position
 * whose six fields match.
 */
using System;
using System.Collections.Generic;
using BrireTo.IB.Messages;

namespace BrireTo.IB
{
	internal class AccountPosition
	{
		public AccountPosition(Contract contract, int position)
		{
			this.Contract      = contract;
			this.Position      = position;
			// The price and profit figures start at zero and are filled in later through their
			// public setters. Contract and size are fixed once the object is built.
			this.MarketPrice   = 0;
			this.MarketValue   = 0;
			this.AverageCost   = 0;
			this.UnrealizedPNL = 0;
			this.RealizedPNL   = 0;
		}
		
		public Contract Contract
		{
			get; private set;
		}
		
		public int     Position
		{
			get; private set;
		}
		
		public double  MarketPrice
		{
			get; set;
		}
		
		public double  MarketValue
		{
			get; set;
		}
		
		public double  AverageCost
		{
			get; set;
		}
		
		public double  RealizedPNL
		{
			get; set;
		}
		
		public double UnrealizedPNL
		{
			get; set;
		}
	}
	
	internal class AccountPositionKey
	{
		string key;
		
		public AccountPositionKey(AccountPosition position)
		{
			Contract c = position.Contract;
			List<String> keys = new List<string>();
			keys.Add(c.Symbol);
			keys.Add(c.SecType);
			keys.Add(c.Expiry);
			keys.Add(c.Strike.ToString());
			keys.Add(c.Right);
			keys.Add(c.Currency);
			// For symbol X, type STK, empty expiry, strike 0, empty right and currency USD, the
			// key is "X|STK||0||USD".
			this.key = String.Join("|", keys.ToArray());
		}
		
		public override int GetHashCode()
		{
			return this.key.GetHashCode();
		}
		
		public override bool Equals(object obj)
		{
			if (obj is AccountPositionKey)
			{
				return ((obj as AccountPositionKey).key == this.key);
			}
			// For objects that are not keys, this falls back to reference equality.
			return base.Equals(obj);
		}
	}
	internal class AccountPositionList : System.Collections.ICollection
	{
		private Dictionary<AccountPositionKey, AccountPosition> positions;
		
		public AccountPositionList()
		{
			this.positions = new Dictionary<AccountPositionKey, AccountPosition>();
		}
		
		#region ICollection Members

		public void CopyTo(System.Array array, int index)
		{
			new List<AccountPosition>(this.positions.Values).ToArray().CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return this.positions.Count;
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
			return this.positions.Values.GetEnumerator();
		}
		
		#endregion
		
		public void Update(AccountPosition position)
		{
			AccountPositionKey key = new AccountPositionKey(position);
			// Adds or replaces. The new key object matches an existing entry by its string, not by
			// reference.
			this.positions[key] = position;
		}
	}
}
