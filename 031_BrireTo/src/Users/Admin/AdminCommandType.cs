using System;

namespace BrireTo.Users.Admin {
    /// <summary>
    /// Admin command types.
    /// </summary>
    public static class AdminCommandType {

        //--- Main ---
        /// <summary>
        /// General - Gets user info and preferences.
        /// </summary>
        public const Int32 GetUserInfo = 101;
        /// <summary>
        /// General - Initializes the logged in user.
        /// </summary>
        public const Int32 InitUser = 102;
        /// <summary>
        /// Gets admin settings of the logged in user.
        /// </summary>
        public const Int32 GetUserAdminSettings = 103;
        /// <summary>
        /// Get a list of logged on users.
        /// This is only implemented for platform's so that it can be used for licencing purposes.
        /// </summary>
        public const Int32 GetLoggedInUsers = 104;
        /// <summary>
        /// Forces the logout of a user.
        /// This is only implemented for platform's so that it can be used for licencing purposes.
        /// </summary>
        public const Int32 LogoutUser = 105;

        //--- Account / Portfolio ---
        /// <summary>
        /// Get position info for the account.
        /// </summary>
        public const Int32 GetPositions = 201;
        /// <summary>
        /// Get executions (filled) for the account.
        /// </summary>
        public const Int32 GetFills = 202;
        /// <summary>
        /// [Account/Portfolio/Risk] - Gets the info for the account.
        /// </summary>
        public const Int32 GetPortfolioInfoAR = 203;
        /// <summary>
        /// [Account/Portfolio/Risk] - Gets the performance by month for a specific account.
        /// </summary>
        public const Int32 GetPortfolioPerformanceAR = 204;
        /// <summary>
        /// These are const, so each value is copied into every assembly that uses it at compile
        /// time. Changing a number breaks peers built against the old one until they are rebuilt.
        /// </summary>
        public const Int32 GetAccountValue = 205;
        public const Int32 GetAccountTransactions = 206;
        /// <summary>
        /// The hundreds part of a value names its group (2xx is account and portfolio) and the rest
        /// counts within it. A new command takes the next free number in its group, and no value
        /// may be reused anywhere in this class.
        /// </summary>
        public const Int32 Deposit = 207;
        public const Int32 Withdraw = 208;
        /// <summary>
        /// Exchange has a reply kind of the same number (209) and its own event id, ExchangeResult.
        /// </summary>
        public const Int32 Exchange = 209;
        public const Int32 GetAllDeposits = 210;
        public const Int32 GetAllWithdrawals = 211;
        /// <summary>
        /// [Account/Portfolio/Risk] - Gets the total info for all accounts.
        /// </summary>
        public const Int32 GetPortfolioInfoTotals = 212;
        /// <summary>
        /// Gets all portfolios/sub-account.
        /// </summary>
        public const Int32 GetPortfolios = 213;
        /// <summary>
        /// Replies to 214 and 215 use reply kinds of the same number. Their results also have their
        /// own event ids (246 and 247).
        /// </summary>
        public const Int32 GetPortfolioTransactionsAR = 214;
        public const Int32 GetPortfolioAccountTransactionsAR = 215;
        /// <summary>
        /// [Portfolios/Risk] - Get the balance for a portfolio/sub-account.
        /// </summary>
        public const Int32 GetPortfolioBalance = 216;

        //--- Orders ---
        /// <summary>
        /// Get orders
        /// </summary>
        public const Int32 GetOrders = 301;
        /// <summary>
        /// Canceles an order
        /// </summary>
        public const Int32 CancelOrder = 302;
        /// <summary>
        /// Order Modify
        /// </summary>
        public const Int32 ModifyOrder = 303;
        /// <summary>
        /// 304 and 305 continue the 3xx order group, so the next order command takes 306.
        /// </summary>
        public const Int32 InvalidateOrder = 304;
        public const Int32 GetOrderMessages = 305;

        //--- Risk ---
        /// <summary>
        /// [Risk] - Gets the currently running risk parameters.
        /// </summary>
        public const Int32 GetRunningRiskParameters = 401;
        /// <summary>
        /// [Risk] - Tells the system to reloaded their risk parameters and algo user items.
        /// </summary>
        public const Int32 ReloadRiskParameters = 402;
        /// <summary>
        /// [Risk] - Tells the system to reloaded their algo user items.
        /// </summary>
        public const Int32 ReloadAlgoUserItems = 403;

        //--- Top ---
        /// <summary>
        /// [Account/Portfolio/Risk/Admin] - Gets all clients.
        /// </summary>
        public const Int32 GetAllClients = 501;
        /// <summary>
        /// [Account/Portfolio/Risk/Admin] - Gets all orders.
        /// </summary>
        public const Int32 GetAllOrders = 502;
        /// <summary>
        /// [Account/Portfolio/Risk/Admin] - Gets the info for a portfolio/sub-account.
        /// </summary>
        public const Int32 GetPortfolioInfo = 503;
        /// <summary>
        /// These 5xx entries mirror the AR transaction commands 214 and 215 in the Top group, under
        /// different numbers. The two ranges must not be mixed up when matching replies.
        /// </summary>
        public const Int32 GetPortfolioTransactions = 504;
        public const Int32 GetPortfolioAccountTransactions = 505;
        /// <summary>
        /// [Account/Portfolio/Risk/Admin] - Gets the performance by month for a specific portfolio/sub-account.
        /// </summary>
        public const Int32 GetPortfolioPerformance = 506;
        public const Int32 GetPortfolioStatistics = 507;
        /// <summary>
        /// 508 to 510 sit between the reads and ClosePosition. Inserting here would shift nothing
        /// only if new values go after 513.
        /// </summary>
        public const Int32 SubscribeAllClients = 508;
        public const Int32 SubscribePortfolioInfo = 509;
        public const Int32 SubscribeStreamOrderInfo = 510;
        public const Int32 ClosePosition = 511;
        public const Int32 SetAccountCurrency = 512;
        /// <summary>
        /// Gets all balances.
        /// </summary>
        public const Int32 GetAllBalances = 513;

        //--- Other ---
        /// <summary>
        /// Gets a list of all comunication providers.
        /// </summary>
        public const Int32 GetProviderList = 601;
        /// <summary>
        /// Connects a provider.
        /// </summary>
        public const Int32 ConnectProvider = 602;
        /// <summary>
        /// Disconnects a provider.
        /// </summary>
        public const Int32 DisconnectProvider = 603;
        /// <summary>
        /// Gets running settings for one or all providers.
        /// </summary>
        public const Int32 GetProviderRunningSettings = 604;

        //--- Card ---
        public const Int32 GetCardBalance = 701;
        /// <summary>
        /// The reply kind for this is 702, and the result also has the event id CardWithdrawResult
        /// (242).
        /// </summary>
        public const Int32 CardWithdraw = 702;

        //--- AFX ---
        public const Int32 GetFXValuation = 801;

        //--- Financing ---
        public const Int32 GetFinancings = 901;
        /// <summary>
        /// The reply kind for this is 902, and the result also has the event id
        /// ImportFinancingsResult (244).
        /// </summary>
        public const Int32 ImportFinancings = 902;

        //--- Investment ---
        /// <summary>
        /// When the manager/admin wants to get all investment links that the manager/admin can use.
        /// </summary>
        public const Int32 GetInvestmentLinks = 1001;
        /// <summary>
        /// When the manager/admin wants to add an investment link.
        /// </summary>
        public const Int32 AddInvestmentLink = 1002;
        /// <summary>
        /// When the manager/admin wants to remove an investment link.
        /// </summary>
        public const Int32 RemoveInvestmentLink = 1003;
        /// <summary>
        /// When the manager/admin wants to get all investment programs that the manager/admin can use.
        /// </summary>
        public const Int32 GetInvestmentPrograms = 1005;
        /// <summary>
        /// When the manager/admin wants to create/add an investment program.
        /// </summary>
        public const Int32 AddInvestmentProgram = 1006;

        //--- Stream ---
        public const Int32 GetStreamRunningSettings = 1101;

    }
}
