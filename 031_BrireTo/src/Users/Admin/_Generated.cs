/*
 * Defines admin command classes; each passes a fixed numeric command type to its base constructor
 * and exposes keyed values through GetValue/SetValue. The hierarchy adds fields step by step:
 * UserAdminCommand holds Username, UserAndAccountAdminCommand adds Account, UserOrderAdminCommand
 * adds OrderId and UserOrderWithTextAdminCommand adds Text. CmdModifyOrder therefore carries all
 * four plus its own price and quantity values. Provider and investment-link commands keep an
 * action enum as a plain property that their constructor sets once.
 */
using System;
using BrireTo;
using BrireTo.Users.Admin;

namespace BrireTo.Users.Admin
{
	/// <summary>
	/// Derives from the account base, not the order-with-text base, so it declares its own Text
	/// under the same key name.
	/// </summary>
	public class CmdLogoutUser : UserAndAccountAdminCommand
	{
		public CmdLogoutUser() : base(105) {}
		
		public string Text
		{
			get { return this.GetValue<string>("Text"); }
			set {  SetValue("Text", value); }
		}
		
	}
}

namespace BrireTo.Users.Admin
{
	public class CmdModifyOrder : UserOrderWithTextAdminCommand
	{
		/// <summary>
		/// Price, StopPx and Qty are nullable, so any of them can be left null when building a
		/// modification.
		/// </summary>
		public CmdModifyOrder() : base(303) {}
		
		public double? Price
		{
			get { return this.GetValue<double?>("Price"); }
			set {  SetValue("Price", value); }
		}
		public double? StopPx
		{
			get { return this.GetValue<double?>("StopPx"); }
			set {  SetValue("StopPx", value); }
		}
		public decimal? Qty
		{
			get { return this.GetValue<decimal?>("Qty"); }
			set {  SetValue("Qty", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class CmdReloadAlgoUserItems : UserAndAccountAdminCommand
	{
		public CmdReloadAlgoUserItems() : base(403) {}
		
		public int AlgoId
		{
			get { return this.GetValue<int>("AlgoId"); }
			set {  SetValue("AlgoId", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class CmdReloadRiskParameters : UserAndAccountAdminCommand
	{
		public CmdReloadRiskParameters() : base(402) {}
	}
}

namespace BrireTo.Users.Admin
{
	public class CmdRemoveInvestmentLink : InvestmentLinkCommand
	{
		/// <summary>
		/// Passes type 1003 and the Remove action; the action is held outside the keyed values.
		/// </summary>
		public CmdRemoveInvestmentLink() : base(1003,InvestmentLinkAction.Remove) {}
	}
}

namespace BrireTo.Users.Admin
{
	public class CmdSetAccountCurrency : UserAdminCommand
	{
		/// <summary>
		/// Derives from UserAdminCommand rather than the account base and declares its own Account
		/// key next to CurrencyId, PortfolioName and IsRootPortfolio.
		/// </summary>
		public CmdSetAccountCurrency() : base(512) {}
		
		public int CurrencyId
		{
			get { return this.GetValue<int>("CurrencyId"); }
			set {  SetValue("CurrencyId", value); }
		}
		public string PortfolioName
		{
			get { return this.GetValue<string>("PortfolioName"); }
			set {  SetValue("PortfolioName", value); }
		}
		public string Account
		{
			get { return this.GetValue<string>("Account"); }
			set {  SetValue("Account", value); }
		}
		public bool IsRootPortfolio
		{
			get { return this.GetValue<bool>("IsRootPortfolio"); }
			set {  SetValue("IsRootPortfolio", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	/// <summary>
	/// The same IsUnsubscribe flag appears on the subscribe commands 508, 509 and 510; only 509
	/// also carries an Account.
	/// </summary>
	public class CmdSubscribeAllClients : UserAdminCommand
	{
		public CmdSubscribeAllClients() : base(508) {}
		
		public bool IsUnsubscribe
		{
			get { return this.GetValue<bool>("IsUnsubscribe"); }
			set {  SetValue("IsUnsubscribe", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class CmdSubscribePortfolioInfo : UserAdminCommand
	{
		public CmdSubscribePortfolioInfo() : base(509) {}
		
		public string Account
		{
			get { return this.GetValue<string>("Account"); }
			set {  SetValue("Account", value); }
		}
		public bool IsUnsubscribe
		{
			get { return this.GetValue<bool>("IsUnsubscribe"); }
			set {  SetValue("IsUnsubscribe", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class CmdSubscribeStreamOrderInfo : UserAdminCommand
	{
		public CmdSubscribeStreamOrderInfo() : base(510) {}
		
		public bool IsUnsubscribe
		{
			get { return this.GetValue<bool>("IsUnsubscribe"); }
			set {  SetValue("IsUnsubscribe", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class CmdWithdraw : AccountTransactionCommand
	{
		/// <summary>
		/// Fixes type 208 and TxType.Withdraw through AccountTransactionCommand.
		/// </summary>
		public CmdWithdraw() : base(208,TxType.Withdraw) {}
	}
}

namespace BrireTo.Users.Admin
{
	public class ProviderActionAdminCommand : ProviderAdminCommand
	{
		/// <summary>
		/// private protected allows construction only from derived classes in this assembly, and
		/// the private setter keeps Action as the subclass constructor set it.
		/// </summary>
		private protected ProviderActionAdminCommand(int commandType, ProviderAction action) : base(commandType)
		{
			Action = action;
		}
		public ProviderAction Action { get; private set; }
		
	}
}

namespace BrireTo.Users.Admin
{
	public class ProviderAdminCommand : AdminCommand
	{
		/// <summary>
		/// The same private protected rule applies, so only derived classes in this assembly create
		/// provider commands.
		/// </summary>
		private protected ProviderAdminCommand(int commandType) : base(commandType) {}
		
		public int? ProviderId
		{
			get { return this.GetValue<int?>("ProviderId"); }
			set {  SetValue("ProviderId", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class UserAdminCommand : AdminCommand
	{
		/// <summary>
		/// Root of the user command chain; Username is the first keyed value each derived command
		/// inherits.
		/// </summary>
		protected UserAdminCommand(int commandType) : base(commandType) {}
		
		public string Username
		{
			get { return this.GetValue<string>("Username"); }
			set {  SetValue("Username", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class UserAndAccountAdminCommand : UserAdminCommand
	{
		protected UserAndAccountAdminCommand(int commandType) : base(commandType) {}
		
		public string Account
		{
			get { return this.GetValue<string>("Account"); }
			set {  SetValue("Account", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class UserAndAccountWithDatesAdminCommand : UserAndAccountAdminCommand
	{
		protected UserAndAccountWithDatesAdminCommand(int commandType) : base(commandType) {}
		
		/// <summary>
		/// Both dates are nullable and stored under the keys DateTime1 and DateTime2.
		/// </summary>
		public DateTime? DateTime1
		{
			get { return this.GetValue<DateTime?>("DateTime1"); }
			set {  SetValue("DateTime1", value); }
		}
		public DateTime? DateTime2
		{
			get { return this.GetValue<DateTime?>("DateTime2"); }
			set {  SetValue("DateTime2", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class UserOrderAdminCommand : UserAndAccountAdminCommand
	{
		protected UserOrderAdminCommand(int commandType) : base(commandType) {}
		
		public int OrderId
		{
			get { return this.GetValue<int>("OrderId"); }
			set {  SetValue("OrderId", value); }
		}
	}
}

namespace BrireTo.Users.Admin
{
	public class UserOrderWithTextAdminCommand : UserOrderAdminCommand
	{
		protected UserOrderWithTextAdminCommand(int commandType) : base(commandType) {}
		
		public string Text
		{
			get { return this.GetValue<string>("Text"); }
			set {  SetValue("Text", value); }
		}
	}
}
