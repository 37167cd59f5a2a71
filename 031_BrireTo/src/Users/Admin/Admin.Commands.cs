/*
 * Typed admin commands. Each class fixes its command-type number through a base constructor and
 * exposes properties that read and write the inherited Parameters dictionary. Each property uses a
 * string key equal to its name. Only the number and the parameters are streamed:
 * AdminCommandStreamer reads back a plain AdminCommand, and AdminCommand.To<T> rebuilds one of
 * these classes by running its constructor and then copying every parameter over. So the number
 * alone tells the classes apart on the wire, and a changed key string stops values from reaching
 * the property. Defaults set in constructors are written into Parameters, so those keys travel
 * even when the caller never sets them.
 */
using BrireTo;
using BrireTo.Model;
using System;

namespace BrireTo.Users.Admin
{
    /// <summary>
    /// Base for single-account money movements; TxType is an ordinary property outside Parameters,
    /// so it is never streamed or copied by To&lt;T&gt; and always comes from the subclass
    /// constructor, as CmdDeposit passes TxType.Deposit.
    /// </summary>
    public class AccountTransactionCommand : UserAndAccountAdminCommand
    {
        private protected AccountTransactionCommand(int commandType, TxType txType) : base(commandType)
        {
            this.TxType = txType;
        }
        public TxType TxType { get; }

		public Decimal Amount
		{
			// Reads 0 when no Amount was set, because GetValue returns default for a missing key.
			get => GetValue<Decimal>("Amount");
			set => SetValue("Amount", value);
		}

		public String Text
		{
			get => GetValue<String>("Text");
			set => SetValue("Text", value);
		}

		public Int32? CurrencyId
		{
			// Nullable, so an unset currency reads as null rather than 0.
			get => GetValue<Int32?>("CurrencyId");
			set => SetValue("CurrencyId", value);
		}
    }

    /// <summary>
    /// Same TxType rule as AccountTransactionCommand: CmdGetAllDeposits and CmdGetAllWithdrawals
    /// fix the type in their constructors, and the two optional dates read null when unset.
    /// </summary>
    public class AllAccountTransactionsCommand : UserAdminCommand
    {
        protected AllAccountTransactionsCommand(int commandType, TxType txType) : base(commandType)
        {
            this.TxType = txType;
        }
        public TxType TxType { get; }

		public DateTime? DateTime1
		{
			get => GetValue<DateTime?>("DateTime1");
			set => SetValue("DateTime1", value);
		}

		public DateTime? DateTime2
		{
			get => GetValue<DateTime?>("DateTime2");
			set => SetValue("DateTime2", value);
		}
    }

    /// <summary>
    /// Adds no parameters of its own and is the shared base of CmdGetCardBalance and
    /// CmdCardWithdraw.
    /// </summary>
    public class CardCommand : UserAdminCommand
    {
        private protected CardCommand(int commandType) : base(commandType)
        {
        }
    }

    /// <summary>
    /// Fixes both the command number 1002 and InvestmentLinkAction.Add in the base call, so callers
    /// set neither.
    /// </summary>
    public class CmdAddInvestmentLink : InvestmentLinkCommand
    {
        public CmdAddInvestmentLink() : base(1002, InvestmentLinkAction.Add)
        {
        }
    }

    public class CmdAddInvestmentProgram : UserAndAccountAdminCommand
    {
        public CmdAddInvestmentProgram() : base(1006)
        {
        }

		public Decimal? QtyMultiplier
		{
			// The five program settings are nullable, so any not assigned read as null and have no
			// entry in Parameters.
			get => GetValue<Decimal?>("QtyMultiplier");
			set => SetValue("QtyMultiplier", value);
		}

		public Decimal? ManagementFee
		{
			get => GetValue<Decimal?>("ManagementFee");
			set => SetValue("ManagementFee", value);
		}

		public Int32? ManagementFeePeriod
		{
			get => GetValue<Int32?>("ManagementFeePeriod");
			set => SetValue("ManagementFeePeriod", value);
		}

		public Decimal? PerformanceFee
		{
			get => GetValue<Decimal?>("PerformanceFee");
			set => SetValue("PerformanceFee", value);
		}

		public Int32? PerformanceFeePeriod
		{
			get => GetValue<Int32?>("PerformanceFeePeriod");
			set => SetValue("PerformanceFeePeriod", value);
		}
    }

    /// <summary>
    /// Shares its base with CmdInvalidateOrder; the two differ only in command number, 302 versus
    /// 304.
    /// </summary>
    public class CmdCancelOrder : UserOrderWithTextAdminCommand
    {
        public CmdCancelOrder() : base(302)
        {
       }
    }

    public class CmdCardWithdraw : CardCommand
    {
        public CmdCardWithdraw() : base(702)
        {
        }

		public Double Amount
		{
			// Stored and read as Double, while the other Amount properties here use Decimal;
			// GetValue casts the stored object exactly, so the value under this key must be a
			// boxed Double or the getter throws InvalidCastException.
			get => GetValue<Double>("Amount");
			set => SetValue("Amount", value);
		}

		public Int32 Currency
		{
			get => GetValue<Int32>("Currency");
			set => SetValue("Currency", value);
		}

		public String TransactionId
		{
			get => GetValue<String>("TransactionId");
			set => SetValue("TransactionId", value);
		}
    }

    public class CmdClosePosition : UserAndAccountAdminCommand
    {
        public CmdClosePosition() : base(511)
        {
        }

		public String Symbol
		{
			get => GetValue<String>("Symbol");
			set => SetValue("Symbol", value);
		}
    }

    /// <summary>
    /// Connect and disconnect share one base and differ in the command number and the
    /// ProviderAction passed with it.
    /// </summary>
    public class CmdConnectProvider : ProviderActionAdminCommand
    {
        public CmdConnectProvider() : base(602, ProviderAction.Connect)
        {
       }
    }

    public class CmdDeposit : AccountTransactionCommand
    {
        public CmdDeposit() : base(207, TxType.Deposit)
        {
        }
    }

    public class CmdDisconnectProvider : ProviderActionAdminCommand
    {
        public CmdDisconnectProvider() : base(603, ProviderAction.Disconnect)
        {
       }
    }

    public class CmdExchange : UserAdminCommand
    {
        public CmdExchange() : base(209)
        {
        }

		public String AccountFrom
		{
			get => GetValue<String>("AccountFrom");
			set => SetValue("AccountFrom", value);
		}

		public String AccountTo
		{
			get => GetValue<String>("AccountTo");
			set => SetValue("AccountTo", value);
		}

		public Decimal Amount
		{
			// Reads 0 when unset; the two account fields are plain strings that read null until
			// assigned.
			get => GetValue<Decimal>("Amount");
			set => SetValue("Amount", value);
		}
    }

    public class CmdGetAccountTransactions : UserAndAccountAdminCommand
    {
        public CmdGetAccountTransactions() : base(206)
        {
            // Writes NonExecution true and Execution false at construction; To<T> runs this
            // constructor before copying incoming parameters, so these defaults survive only for
            // keys the incoming command lacks.
            this.NonExecution = true;
            this.Execution = false;
        }

		public Boolean NonExecution
		{
			get => GetValue<Boolean>("NonExecution");
			set => SetValue("NonExecution", value);
		}

		public Boolean Execution
		{
			get => GetValue<Boolean>("Execution");
			set => SetValue("Execution", value);
		}
    }

    public class CmdGetAccountValue : UserAndAccountAdminCommand
    {
        public CmdGetAccountValue() : base(205)
        {
        }
    }

    public class CmdGetAllBalances : AdminCommand
    {
        public CmdGetAllBalances() : base(513)
        {
        }

		public DateTime DateTime
		{
			// Non-nullable, so an unset value reads as default(DateTime), which is
			// DateTime.MinValue, not null.
			get => GetValue<DateTime>("DateTime");
			set => SetValue("DateTime", value);
		}
    }

    public class CmdGetAllClients : UserAdminCommand
    {
        public CmdGetAllClients() : base(501)
        {
        }

		public Boolean ForceUpdate
		{
			// Reads false unless set.
			get => GetValue<Boolean>("ForceUpdate");
			set => SetValue("ForceUpdate", value);
		}
    }

    public class CmdGetAllDeposits : AllAccountTransactionsCommand
    {
        public CmdGetAllDeposits() : base(210, TxType.Deposit)
        {
        }
    }

    public class CmdGetAllOrders : UserAdminCommand
    {
        public CmdGetAllOrders() : base(502)
        {
            // ActiveOnly starts true; the two non-nullable dates read DateTime.MinValue when never
            // set, unlike the nullable date pairs of AllAccountTransactionsCommand and
            // CmdGetFinancings.
            this.ActiveOnly = true;
        }

		public Boolean ActiveOnly
		{
			get => GetValue<Boolean>("ActiveOnly");
			set => SetValue("ActiveOnly", value);
		}

		public DateTime DateTime1
		{
			get => GetValue<DateTime>("DateTime1");
			set => SetValue("DateTime1", value);
		}

		public DateTime DateTime2
		{
			get => GetValue<DateTime>("DateTime2");
			set => SetValue("DateTime2", value);
		}
    }

    public class CmdGetAllWithdrawals : AllAccountTransactionsCommand
    {
        public CmdGetAllWithdrawals() : base(211, TxType.Withdrawal)
        {
        }
    }

    public class CmdGetCardBalance : CardCommand
    {
        public CmdGetCardBalance() : base(701)
        {
        }
    }

    public class CmdGetFills : UserAndAccountAdminCommand
    {
        public CmdGetFills() : base(202)
        {
        }
    }

    public class CmdGetFinancings : AdminCommand
    {
        public CmdGetFinancings() : base(901)
        {
        }

		public String Instrument
		{
			// All three filters read null when unset.
			get => GetValue<String>("Instrument");
			set => SetValue("Instrument", value);
		}

		public DateTime? DateTime1
		{
			get => GetValue<DateTime?>("DateTime1");
			set => SetValue("DateTime1", value);
		}

		public DateTime? DateTime2
		{
			get => GetValue<DateTime?>("DateTime2");
			set => SetValue("DateTime2", value);
		}
    }

    public class CmdGetFXValuation : AdminCommand
    {
        public CmdGetFXValuation() : base(801)
        {
        }

		public Decimal Amount
		{
			get => GetValue<Decimal>("Amount");
			set => SetValue("Amount", value);
		}

		public Int32 CurrencyIdFrom
		{
			// Both currency ids are non-nullable and read 0 when unset.
			get => GetValue<Int32>("CurrencyIdFrom");
			set => SetValue("CurrencyIdFrom", value);
		}

		public Int32 CurrencyIdTo
		{
			get => GetValue<Int32>("CurrencyIdTo");
			set => SetValue("CurrencyIdTo", value);
		}
    }

    public class CmdGetInvestmentLinks : AdminCommand
    {
        public CmdGetInvestmentLinks() : base(1001)
        {
        }

		public DateTime? DateTime
		{
			get => GetValue<DateTime?>("DateTime");
			set => SetValue("DateTime", value);
		}
    }

    public class CmdGetInvestmentPrograms : UserAndAccountAdminCommand
    {
        public CmdGetInvestmentPrograms() : base(1005)
        {
        }
    }

    public class CmdGetLoggedInUsers : AdminCommand
    {
        public CmdGetLoggedInUsers() : base(104)
        {
        }
    }

    public class CmdGetOrderMessages : UserOrderAdminCommand
    {
        public CmdGetOrderMessages() : base(305)
        {
        }
    }

    public class CmdGetOrders : UserAndAccountAdminCommand
    {
        public CmdGetOrders() : base(301)
        {
            // ActiveOnly starts true, as in CmdGetAllOrders, and is the only parameter this class
            // adds.
            this.ActiveOnly = true;
        }

		public Boolean ActiveOnly
		{
			get => GetValue<Boolean>("ActiveOnly");
			set => SetValue("ActiveOnly", value);
		}
    }

    public class CmdGetPortfolioAccountTransactions : UserAndAccountAdminCommand
    {
        public CmdGetPortfolioAccountTransactions() : base(505)
        {
        }

		public Boolean RequestAllAccounts
		{
			// Non-nullable bool, so an unset flag reads false.
			get => GetValue<Boolean>("RequestAllAccounts");
			set => SetValue("RequestAllAccounts", value);
		}

		public DateTime DateTime1
		{
			get => GetValue<DateTime>("DateTime1");
			set => SetValue("DateTime1", value);
		}

		public DateTime DateTime2
		{
			get => GetValue<DateTime>("DateTime2");
			set => SetValue("DateTime2", value);
		}
    }

    /// <summary>
    /// The AR and non-AR variants are separate classes with unrelated numbers, for example 215 here
    /// and 505 for CmdGetPortfolioAccountTransactions, and that number is all that marks the
    /// difference once streamed.
    /// </summary>
    public class CmdGetPortfolioAccountTransactionsAR : UserAndAccountWithDatesAdminCommand
    {
        public CmdGetPortfolioAccountTransactionsAR() : base(215)
        {
        }
    }

    public class CmdGetPortfolioBalance : UserAndAccountAdminCommand
    {
        public CmdGetPortfolioBalance() : base(216)
        {
        }

		public DateTime DateTime
		{
			get => GetValue<DateTime>("DateTime");
			set => SetValue("DateTime", value);
		}
    }

    public class CmdGetPortfolioInfo : UserAndAccountAdminCommand
    {
        public CmdGetPortfolioInfo() : base(503)
        {
        }
    }

    public class CmdGetPortfolioInfoAR : UserAndAccountAdminCommand
    {
        public CmdGetPortfolioInfoAR() : base(203)
        {
        }
    }

    public class CmdGetPortfolioInfoTotals : UserAdminCommand
    {
        public CmdGetPortfolioInfoTotals() : base(212)
        {
            // Setting All at construction means the Accounts key is always present.
            this.Accounts = AccountTypeFilter.All;
        }

		public AccountTypeFilter Accounts
		{
			// Stored as Int32 rather than as the enum, so the streamed value is a plain integer;
			// the getter casts it back, and any integer round-trips, even one that matches no
			// AccountTypeFilter member.
			get => (AccountTypeFilter)GetValue<Int32>("Accounts");
			set => SetValue("Accounts", (Int32)value);
		}
    }

    public class CmdGetPortfolioPerformance : UserAndAccountAdminCommand
    {
        public CmdGetPortfolioPerformance() : base(506)
        {
        }

		public DateTime DateTime1
		{
			get => GetValue<DateTime>("DateTime1");
			set => SetValue("DateTime1", value);
		}

		public DateTime DateTime2
		{
			get => GetValue<DateTime>("DateTime2");
			set => SetValue("DateTime2", value);
		}
    }

    public class CmdGetPortfolioPerformanceAR : UserAndAccountAdminCommand
    {
        public CmdGetPortfolioPerformanceAR() : base(204)
        {
        }

		public DateTime? DateTime1
		{
			get => GetValue<DateTime?>("DateTime1");
			set => SetValue("DateTime1", value);
		}

		public DateTime? DateTime2
		{
			get => GetValue<DateTime?>("DateTime2");
			set => SetValue("DateTime2", value);
		}
    }

    public class CmdGetPortfolios : AdminCommand
    {
        public CmdGetPortfolios() : base(213)
        {
        }

		public String PortfolioName
		{
			get => GetValue<String>("PortfolioName");
			set => SetValue("PortfolioName", value);
		}
    }

    public class CmdGetPortfolioStatistics : UserAndAccountAdminCommand
    {
        public CmdGetPortfolioStatistics() : base(507)
        {
        }

		public Boolean RequestAllAccounts
		{
			get => GetValue<Boolean>("RequestAllAccounts");
			set => SetValue("RequestAllAccounts", value);
		}
    }

    public class CmdGetPortfolioTransactions : UserAndAccountAdminCommand
    {
        public CmdGetPortfolioTransactions() : base(504)
        {
        }

		public Boolean RequestAllAccounts
		{
			get => GetValue<Boolean>("RequestAllAccounts");
			set => SetValue("RequestAllAccounts", value);
		}

		public DateTime DateTime1
		{
			get => GetValue<DateTime>("DateTime1");
			set => SetValue("DateTime1", value);
		}

		public DateTime DateTime2
		{
			get => GetValue<DateTime>("DateTime2");
			set => SetValue("DateTime2", value);
		}
    }

    public class CmdGetPortfolioTransactionsAR : UserAndAccountWithDatesAdminCommand
    {
        public CmdGetPortfolioTransactionsAR() : base(214)
        {
        }
    }

    public class CmdGetPositions : UserAndAccountAdminCommand
    {
        public CmdGetPositions() : base(201)
        {
        }
    }

    public class CmdGetProviderList : AdminCommand
    {
        public CmdGetProviderList() : base(601)
        {
        }
    }

    public class CmdGetProviderRunningSettings : ProviderAdminCommand
    {
        public CmdGetProviderRunningSettings() : base(604)
        {
        }
    }

    public class CmdGetRunningRiskParameters : UserAndAccountAdminCommand
    {
        public CmdGetRunningRiskParameters() : base(401)
        {
        }
    }

    public class CmdGetStreamRunningSettings : AdminCommand
    {
        public CmdGetStreamRunningSettings() : base(1101)
        {
        }
    }

    public class CmdGetUserAdminSettings : AdminCommand
    {
        public CmdGetUserAdminSettings() : base(103)
        {
        }
    }

    public class CmdGetUserInfo : UserAdminCommand
    {
        public CmdGetUserInfo() : base(101)
        {
        }
    }

    public class CmdImportFinancings : AdminCommand
    {
        public CmdImportFinancings() : base(902)
        {
            // Defaults are HasHeader true, a comma Separator and UpdateData false; FinancingDate
            // and Content stay unset and read null.
            this.HasHeader = true;
            this.Separator = ',';
            this.UpdateData = false;
        }

		public String[] Content
		{
			// Kept as a count under "Content" plus one entry per line under "Content:0",
			// "Content:1" and so on; assigning two lines stores Content=2, Content:0 and
			// Content:1, and assigning null removes them all so the getter returns null.
			get => GetValues<String>("Content");
			set => SetValues("Content", value);
		}

		public Boolean HasHeader
		{
			get => GetValue<Boolean>("HasHeader");
			set => SetValue("HasHeader", value);
		}

		public Char Separator
		{
			get => GetValue<Char>("Separator");
			set => SetValue("Separator", value);
		}

		public DateTime? FinancingDate
		{
			get => GetValue<DateTime?>("FinancingDate");
			set => SetValue("FinancingDate", value);
		}

		public Boolean UpdateData
		{
			get => GetValue<Boolean>("UpdateData");
			set => SetValue("UpdateData", value);
		}
    }

    public class CmdInitUser : UserAndAccountAdminCommand
    {
        public CmdInitUser() : base(102)
        {
        }
    }

    public class CmdInvalidateOrder : UserOrderWithTextAdminCommand
    {
        public CmdInvalidateOrder() : base(304)
        {
       }
    }

}
