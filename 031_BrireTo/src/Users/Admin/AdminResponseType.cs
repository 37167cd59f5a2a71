/*
 * Lists the type codes an admin response can carry. Each code except Reject reuses the number of
 * an AdminCommandType constant, so a response can be paired with its command by value.
 */
using System;

namespace BrireTo.Users.Admin {
    public static class AdminResponseType {
        /// <summary>
        /// Reject uses 1, which is below every command group (those start at 101), so it cannot
        /// share a number with any command.
        /// </summary>
        public const Int32 Reject = 1;
        public const Int32 InitUser = 102;
        public const Int32 LoggedInUsers = 104;
        public const Int32 LogoutUser = 105;
        /// <summary>
        /// For example, 203 equals GetPortfolioInfoAR, not GetPortfolioInfo at 503.
        /// </summary>
        public const Int32 PortfolioInfo = 203;
        public const Int32 PortfolioPerformace = 204;
        public const Int32 AccountValue = 205;
        public const Int32 AccountTransactions = 206;
        public const Int32 Exchange = 209;
        public const Int32 AllAccountTransactions = 210;
        public const Int32 PortfolioInfoTotals = 212;
        public const Int32 PortfolioTransactions = 214;
        public const Int32 PortfolioAccountTransactions = 215;
        public const Int32 PortfolioBalance = 216;
        public const Int32 RiskParameters = 401;
        public const Int32 ReloadRiskParameters = 402;
        public const Int32 ReloadAlgoUserItems = 403;
        public const Int32 AllBalances = 513;
        public const Int32 ProviderList = 601;
        /// <summary>
        /// ProviderAction takes ConnectProvider's 602; no code here holds DisconnectProvider's 603.
        /// </summary>
        public const Int32 ProviderAction = 602;
        public const Int32 CardBalance = 701;
        public const Int32 CardWithdraw = 702;
        public const Int32 FXValuation = 801;
        public const Int32 ImportFinancings = 902;
        public const Int32 InvestmentLinks = 1001;
        public const Int32 InvestmentLink = 1002;
        public const Int32 InvestmentPrograms = 1005;
        public const Int32 InvestmentProgram = 1006;
        public const Int32 StreamRunningSettings = 1101;
    }
}
