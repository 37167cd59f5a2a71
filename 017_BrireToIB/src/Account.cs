/*
 * Holds one account's name, an editable alias and three lists for values, positions and orders.
 * The constructor calls Reset so the lists exist before any getter is read.
 */
using BrireTo.IB.Messages;

namespace BrireTo.IB
{
	internal class Account
	{
		private string         name;
		private string         alias;
		private AccountValueList     values;
		private AccountPositionList  positions;
		private AccountOrderList     orders;

		public Account(string name, string alias)
		{
			this.name     = name;
			this.alias    = alias;
			this.Reset();
		}

		public Account(string name) : this(name, "") { }

		public string  Name
		{
			get
			{
				return this.name;
			}
		}

		public string  Alias
		{
			get
			{
				return this.alias;
			}
			set
			{
				this.alias = value;
			}
		}

		public AccountValueList Values
		{
			get
			{
				return this.values;
			}
		}

		public AccountPositionList Positions
		{
			get
			{
				return this.positions;
			}
		}

		public AccountOrderList Orders
		{
			get
			{
				return this.orders;
			}
		}

		/// <summary>
		/// Assigns new lists rather than clearing the old ones, so a caller still holding an
		/// earlier list keeps its old contents.
		/// </summary>
		public void Reset()
		{
			this.values    = new AccountValueList();
			this.positions = new AccountPositionList();
			this.orders    = new AccountOrderList();
		}

		/// <summary>
		/// With alias "Main" and name "U1" this gives "Main(U1)". A null or empty alias gives just
		/// "U1".
		/// </summary>
		public override string ToString()
		{
			if (this.alias != null && this.alias != "")
			{
				return this.alias + "(" + this.name + ")";
			}
			else
			{
				return this.name;
			}
		}
	}
}
