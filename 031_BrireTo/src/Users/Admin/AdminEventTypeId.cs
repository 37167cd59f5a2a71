/*
 * Holds the byte identifiers that tag admin event messages: the command and response first, then
 * each result kind. All values sit between 230 and 247, inside Byte's 0 to 255 range.
 */
using System;

namespace BrireTo.Users.Admin {
    /// <summary>
    /// Format: 2XX
    /// </summary>
    public static class AdminEventTypeId {
        public const Byte AdminCommand = 230;
        public const Byte AdminResponse = 232;
        public const Byte ExchangeResult = 240;
        public const Byte CardBalance = 241;
        public const Byte CardWithdrawResult = 242;
        public const Byte PortfolioValues = 243;
        public const Byte ImportFinancingsResult = 244;
        public const Byte PortfolioInfoTotal = 245;
        public const Byte PortfolioTransactionsResult = 246;
        public const Byte PortfolioAccountTransactionsResult = 247;
    }
}
