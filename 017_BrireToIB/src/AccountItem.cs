/*
 * Wraps an Account for display: its ToString puts the name first and the alias after it in
 * brackets, or shows the name alone when the alias is null or empty.
 */
namespace BrireTo.IB
{
	internal class AccountItem
	{
		private Account account;
		
		public AccountItem(Account account)
		{
			this.account = account;
		}
		
		public Account Account
		{
			get
			{
				return this.account;
			}
		}

		public override string ToString()
		{
			if (this.account.Alias == null || this.account.Alias == "")
			{
				return this.account.Name;
			}
			else
			{
				return this.account.Name + " (" + this.account.Alias + ")";
			}
		}
	}
}
