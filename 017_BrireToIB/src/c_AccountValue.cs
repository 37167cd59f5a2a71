/*
 * Stores account values as key, value and currency strings in a two-level sorted map from key to
 * currency to value. Update keeps one entry per key and currency pair and replaces any earlier
 * one. Every read flattens the map into a new list ordered by key and then by currency.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BrireTo.IB
{
	internal class AccountValue
	{
		private string key;
		private string value;
	    private string currency;
		
		public AccountValue(string key, string value, string currency)
		{
			this.key      = key;
			this.value    = value;
		    this.currency = currency;
		}
		
		public string Key
		{
			get
			{
				return this.key;
			}
		}
		
		public string Value
		{
			get
			{
				return this.value;
			}
		}

	    public string Currency
	    {
	        get
	        {
	            return this.currency;
	        }
	    }
	}

	internal class AccountValueList : ICollection
	{
	    /// <summary>
	    /// The outer list is keyed by value key and the inner lists by currency. Both keep their
	    /// entries sorted by those strings.
	    /// </summary>
	    private SortedList<string, SortedList<string, AccountValue>> values;

		public AccountValueList()
		{
		    this.values = new SortedList<string, SortedList<string, AccountValue>>();
		}

		public void CopyTo(System.Array array, int index)
		{
		    this.GetList().ToArray().CopyTo(array, index);
		}

		public int Count
		{
			get
			{
			    // Builds the whole flattened list on each call, so it costs time linear in the
			    // number of stored values.
			    return this.GetList().Count;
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
			return this.GetList().GetEnumerator();
		}
		
		public void Update(AccountValue value)
		{
		    SortedList<string, AccountValue> theValues;

		    // The inner list is created on the first value for a key. For example, updating (K,
		    // 100, USD) and then (K, 90, USD) leaves one entry holding 90.
		    if (!this.values.TryGetValue(value.Key, out theValues))
            {
                theValues = new SortedList<string, AccountValue>();
                this.values.Add(value.Key, theValues);
		    }
		    theValues[value.Currency] = value;
		}

        private List<AccountValue> GetList()
        {
            List<AccountValue> list = new List<AccountValue>();
            foreach (SortedList<string, AccountValue> theValues in this.values.Values)
            {
                foreach (AccountValue value in theValues.Values)
                {
                    list.Add(value);
                }
            }
            return list;
        }
	}
}
