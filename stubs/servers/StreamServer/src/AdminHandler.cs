// Part of the stream server stand-in (see Program.cs): the admin client's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrireTo;
using BrireTo.StreamInfo;
using BrireTo.Users.Admin;

namespace StreamServer
{
    /// <summary>
    /// Answers each admin command with the response of its kind, computed from the server's state;
    /// a command that cannot be carried out, or that the stand-in does not know, gets RspReject with
    /// the reason in Errors.
    /// </summary>
    public class AdminHandler
    {
        private readonly Server server;
        private readonly List<string> investmentLinks = new List<string>();
        private readonly List<string> investmentPrograms = new List<string>();
        private readonly Dictionary<string, decimal> financings = new Dictionary<string, decimal>();

        public AdminHandler(Server server)
        {
            this.server = server;
        }

        public void OnEvent(Session session, Event e)
        {
            if (e is OnLogout)
            {
                session.Logout("Logged out");
                return;
            }
            if (!(e is AdminCommand command))
                return;
            AdminResponse response;
            try
            {
                response = Handle(command);
            }
            catch (AdminException exception)
            {
                response = new RspReject { Errors = new[] { exception.Message } };
            }
            response.CommandId = command.CommandId;
            session.Send(response);
        }

        private class AdminException : Exception
        {
            public AdminException(string message) : base(message)
            {
            }
        }

        private User GetUser(string name)
        {
            return server.Users.FirstOrDefault(p => p.Name == name) ?? throw new AdminException("Unknown user " + name);
        }

        /// <summary>
        /// The named account of the user, or the user's first when none is named.
        /// </summary>
        private Account GetAccount(string user, string account)
        {
            var found = string.IsNullOrEmpty(account) ? GetUser(user).Accounts.FirstOrDefault() : GetUser(user).Accounts.FirstOrDefault(p => p.Name == account);
            return found ?? throw new AdminException("Unknown account " + account + " of user " + user);
        }

        private decimal Convert(decimal amount, int from, int to)
        {
            var rate = server.Market.Rate(from, to) ?? throw new AdminException("No rate from " + CurrencyId.GetName(from) + " to " + CurrencyId.GetName(to));
            return Math.Round(amount * rate, 2);
        }

        private AccountTransaction Transaction(Account account, BrireTo.Transactions.AccountTransaction p)
        {
            return new AccountTransaction { DateTime = p.DateTime, TxType = p.TxType, Account = account.Name, CurrencyId = p.CurrencyId, Amount = p.Amount, Text = p.Text };
        }

        /// <summary>
        /// Moves cash in or out of an account and records it; a withdrawal may not exceed the cash.
        /// </summary>
        private void Book(Account account, TxType type, decimal amount, int currencyId, string text)
        {
            if (amount <= 0)
                throw new AdminException("Invalid amount " + amount);
            decimal booked = Convert(amount, currencyId, account.CurrencyId);
            if (type == TxType.Withdraw && booked > account.Cash)
                throw new AdminException("Insufficient funds on " + account.Name);
            account.Cash += type == TxType.Withdraw ? -booked : booked;
            account.Transactions.Add(new BrireTo.Transactions.AccountTransaction { DateTime = DateTime.Now, TxType = type, CurrencyId = account.CurrencyId, Amount = booked, Text = text });
            server.RecordPerformance(account);
            server.PublishAccount(account);
        }

        private AdminResponse Handle(AdminCommand command)
        {
            switch (command.CommandType)
            {
                case AdminCommandType.InitUser:
                    {
                        var c = command.To<CmdInitUser>();
                        var account = GetAccount(c.Username, c.Account);
                        return new RspInitUser { Text = "User " + c.Username + " initialized on " + account.Name + " (" + account.CurrencyName + ")" };
                    }
                case AdminCommandType.GetLoggedInUsers:
                    return new RspLoggedInUsers { ResultArray = server.StreamSessions.Select(p => p.User.Name).Distinct().OrderBy(p => p).ToArray() };
                case AdminCommandType.LogoutUser:
                    {
                        var c = command.To<CmdLogoutUser>();
                        var sessions = server.StreamSessions.Where(p => p.User.Name == c.Username && (string.IsNullOrEmpty(c.Account) || p.Account.Name == c.Account)).ToList();
                        if (sessions.Count == 0)
                            throw new AdminException("User " + c.Username + " is not logged in");
                        sessions.ForEach(p => p.Logout(c.Text ?? "Logged out by administrator"));
                        return new RspLogoutUser();
                    }
                case AdminCommandType.GetPortfolioInfoAR:
                    {
                        var c = command.To<CmdGetPortfolioInfoAR>();
                        var account = GetAccount(c.Username, c.Account);
                        decimal equity = server.Market.Equity(account);
                        return new RspPortfolioInfo
                        {
                            Result = new PortfolioInfo { Id = account.GetHashCode(), Name = c.Username, Account = account.Name, CurrencyId = account.CurrencyId, Balance = account.Cash, Equity = equity, Margin = equity - account.Cash },
                        };
                    }
                case AdminCommandType.GetPortfolioPerformanceAR:
                    {
                        var c = command.To<CmdGetPortfolioPerformanceAR>();
                        var account = GetAccount(c.Username, c.Account);
                        return new RspPortfolioPerformance
                        {
                            ResultArray = account.Performance.Where(p => p.DateTime >= (c.DateTime1 ?? DateTime.MinValue) && p.DateTime <= (c.DateTime2 ?? DateTime.MaxValue))
                                .Select(p => new PortfolioPerformanceRecord { DateTime = p.DateTime, Equity = p.Equity, Drawdown = p.Drawdown }).ToArray(),
                        };
                    }
                case AdminCommandType.GetAccountValue:
                    {
                        var c = command.To<CmdGetAccountValue>();
                        return AccountValue(GetAccount(c.Username, c.Account));
                    }
                case AdminCommandType.GetAccountTransactions:
                    {
                        // Non-execution items are the cash movements; execution items are the fills,
                        // as the cash they moved.
                        var c = command.To<CmdGetAccountTransactions>();
                        var account = GetAccount(c.Username, c.Account);
                        var items = new List<AccountTransaction>();
                        if (c.NonExecution)
                            items.AddRange(account.Transactions.Select(p => Transaction(account, p)));
                        if (c.Execution)
                            items.AddRange(account.Fills.Select(p => new AccountTransaction
                            {
                                DateTime = p.DateTime, TxType = TxType.Transfer, Account = account.Name, CurrencyId = account.CurrencyId,
                                Amount = (p.Side == OrderSide.Buy ? -1 : 1) * p.Qty * (decimal)p.Price, Text = p.Side + " " + p.Qty + " " + p.Symbol + " @ " + p.Price.ToString(CultureInfo.InvariantCulture),
                            }));
                        return new RspAccountTransactions { ResultArray = items.OrderBy(p => p.DateTime).ToArray() };
                    }
                case AdminCommandType.Deposit:
                case AdminCommandType.Withdraw:
                    {
                        var c = command.CommandType == AdminCommandType.Deposit ? command.To<CmdDeposit>() : (AccountTransactionCommand)command.To<CmdWithdraw>();
                        var account = GetAccount(c.Username, c.Account);
                        Book(account, c.TxType, c.Amount, c.CurrencyId ?? account.CurrencyId, c.Text);
                        return AccountValue(account);
                    }
                case AdminCommandType.Exchange:
                    return Exchange(command.To<CmdExchange>());
                case AdminCommandType.GetAllDeposits:
                case AdminCommandType.GetAllWithdrawals:
                    {
                        // The sum over every account, in USD.
                        var c = command.CommandType == AdminCommandType.GetAllDeposits ? command.To<CmdGetAllDeposits>() : (AllAccountTransactionsCommand)command.To<CmdGetAllWithdrawals>();
                        var accounts = server.Users.Where(p => string.IsNullOrEmpty(c.Username) || p.Name == c.Username).SelectMany(p => p.Accounts);
                        decimal amount = accounts.SelectMany(a => a.Transactions.Where(p => p.TxType == c.TxType
                                && p.DateTime >= (c.DateTime1 ?? DateTime.MinValue) && p.DateTime <= (c.DateTime2 ?? DateTime.MaxValue))
                            .Select(p => Convert(p.Amount, p.CurrencyId, CurrencyId.USD))).Sum();
                        return new RspAllAccountTransactions { CurrencyName = "USD", Amount = amount };
                    }
                case AdminCommandType.GetPortfolioInfoTotals:
                    {
                        var c = command.To<CmdGetPortfolioInfoTotals>();
                        var users = server.Users.Where(p => string.IsNullOrEmpty(c.Username) || p.Name == c.Username);
                        return new RspPortfolioInfoTotals
                        {
                            ResultArray = users.SelectMany(u => u.Accounts.Select(a => new PortfolioInfoTotal
                            {
                                UserId = server.Users.IndexOf(u) + 1,
                                UserType = UserType.Standard,
                                CurrencyId = a.CurrencyId,
                                CurrencyName = a.CurrencyName,
                                Equity = server.Market.Equity(a),
                                Balance = a.Cash,
                                EquityBaseCCY = Convert(server.Market.Equity(a), a.CurrencyId, CurrencyId.USD),
                                BalanceBaseCCY = Convert(a.Cash, a.CurrencyId, CurrencyId.USD),
                            })).ToArray(),
                        };
                    }
                case AdminCommandType.GetPortfolioTransactionsAR:
                    {
                        var c = command.To<CmdGetPortfolioTransactionsAR>();
                        var account = GetAccount(c.Username, c.Account);
                        return new RspPortfolioTransactions
                        {
                            Result = new PortfolioTransactionsResult
                            {
                                Transactions = account.Fills.Where(p => p.DateTime >= (c.DateTime1 ?? DateTime.MinValue) && p.DateTime <= (c.DateTime2 ?? DateTime.MaxValue))
                                    .Select(p => new BrireTo.PersistentPortfolio.PortfolioTransaction { DateTime = p.DateTime, OrderId = p.OrderId, Symbol = p.Symbol, Side = p.Side, Qty = p.Qty, Price = p.Price, Commission = p.Commission, Text = p.Text }).ToArray(),
                            },
                        };
                    }
                case AdminCommandType.GetPortfolioAccountTransactionsAR:
                    {
                        var c = command.To<CmdGetPortfolioAccountTransactionsAR>();
                        var account = GetAccount(c.Username, c.Account);
                        return new RspPortfolioAccountTransactions
                        {
                            Result = new PortfolioAccountTransactionsResult
                            {
                                Transactions = account.Transactions.Where(p => p.DateTime >= (c.DateTime1 ?? DateTime.MinValue) && p.DateTime <= (c.DateTime2 ?? DateTime.MaxValue))
                                    .Select(p => new BrireTo.PersistentPortfolio.PortfolioAccountTransaction { DateTime = p.DateTime, TxType = p.TxType, CurrencyId = p.CurrencyId, Amount = p.Amount, Text = p.Text }).ToArray(),
                            },
                        };
                    }
                case AdminCommandType.GetPortfolioBalance:
                    {
                        var c = command.To<CmdGetPortfolioBalance>();
                        return new RspPortfolioBalance { Balance = GetAccount(c.Username, c.Account).Cash };
                    }
                case AdminCommandType.GetRunningRiskParameters:
                    {
                        // Every instrument may be traded, without leverage, while the market is open.
                        var c = command.To<CmdGetRunningRiskParameters>();
                        GetAccount(c.Username, c.Account);
                        return new RspRiskParameters
                        {
                            IsEnabled = server.IsMarketOpen,
                            AllowedToTrade = server.Market.Instruments.Select(p => p.Symbol).ToArray(),
                            RestrictedToTrade = new string[0],
                            Leverage = 1,
                        };
                    }
                case AdminCommandType.GetAllBalances:
                    {
                        var sessions = server.StreamSessions.ToArray();
                        return new RspAllBalances
                        {
                            Clients = sessions.Select(p => new StreamClientInfo { Id = p.Id, UserName = p.User.Name, Account = p.Account.Name, ProductName = p.ProductName, Address = p.Address, LoginTime = p.LoginTime }).ToArray(),
                            Balances = sessions.Select(p => server.Market.Equity(p.Account)).ToArray(),
                        };
                    }
                case AdminCommandType.GetProviderList:
                    return new RspProviderList { ResultArray = new[] { MarketProvider() } };
                case AdminCommandType.ConnectProvider:
                case AdminCommandType.DisconnectProvider:
                    {
                        // The one provider is the server's market; disconnecting it stops quotes and
                        // closes it to new orders.
                        var c = command.CommandType == AdminCommandType.ConnectProvider ? command.To<CmdConnectProvider>() : (ProviderActionAdminCommand)command.To<CmdDisconnectProvider>();
                        if (c.ProviderId.HasValue && c.ProviderId.Value != MarketProvider().Id)
                            throw new AdminException("Unknown provider " + c.ProviderId);
                        server.IsMarketOpen = c.Action == ProviderAction.Connect;
                        return new RspProviderAction { Text = MarketProvider().Name + (server.IsMarketOpen ? " connected" : " disconnected") };
                    }
                case AdminCommandType.GetFXValuation:
                    {
                        var c = command.To<CmdGetFXValuation>();
                        return new RspFXValuation { ConvertedAmount = Convert(c.Amount, c.CurrencyIdFrom, c.CurrencyIdTo) };
                    }
                case AdminCommandType.ImportFinancings:
                    return ImportFinancings(command.To<CmdImportFinancings>());
                case AdminCommandType.GetInvestmentLinks:
                    return new RspInvestmentLinks { ResultArray = investmentLinks.ToArray() };
                case AdminCommandType.AddInvestmentLink:
                case AdminCommandType.RemoveInvestmentLink:
                    {
                        var c = command.CommandType == AdminCommandType.AddInvestmentLink ? command.To<CmdAddInvestmentLink>() : (InvestmentLinkCommand)command.To<CmdRemoveInvestmentLink>();
                        GetAccount(c.IMUser, c.IMAccount);
                        GetAccount(c.InvestmentUser, c.InvestmentAccount);
                        string link = c.IMUser + "/" + c.IMAccount + " -> " + c.InvestmentUser + "/" + c.InvestmentAccount;
                        if (c.LinkAction == InvestmentLinkAction.Add ? investmentLinks.Contains(link) : !investmentLinks.Remove(link))
                            throw new AdminException(c.LinkAction == InvestmentLinkAction.Add ? "Link exists: " + link : "No link " + link);
                        if (c.LinkAction == InvestmentLinkAction.Add)
                            investmentLinks.Add(link);
                        return new RspInvestmentLink();
                    }
                case AdminCommandType.GetInvestmentPrograms:
                    return new RspInvestmentPrograms { ResultArray = investmentPrograms.ToArray() };
                case AdminCommandType.AddInvestmentProgram:
                    {
                        var c = command.To<CmdAddInvestmentProgram>();
                        var account = GetAccount(c.Username, c.Account);
                        investmentPrograms.Add(string.Format(CultureInfo.InvariantCulture, "{0}/{1} x{2} management {3}% performance {4}%",
                            c.Username, account.Name, c.QtyMultiplier ?? 1, c.ManagementFee ?? 0, c.PerformanceFee ?? 0));
                        return new RspInvestmentProgram();
                    }
                case AdminCommandType.GetStreamRunningSettings:
                    return new RspStreamRunningSettings
                    {
                        Xml = string.Format(CultureInfo.InvariantCulture,
                            "<settings><port>{0}</port><quoteIntervalMs>{1}</quoteIntervalMs><marketOpen>{2}</marketOpen><sessions>{3}</sessions><instruments>{4}</instruments><workingOrders>{5}</workingOrders></settings>",
                            server.Port, server.Settings.QuoteIntervalMs, server.IsMarketOpen ? "true" : "false", server.StreamSessions.Count(), server.Market.Instruments.Count, server.Orders.Count(p => !p.IsDone)),
                    };
                default:
                    throw new AdminException("Command " + command.CommandType + " is not supported");
            }
        }

        private RspAccountValue AccountValue(Account account)
        {
            return new RspAccountValue { AccountValue = server.Market.Equity(account), CurrencyId = account.CurrencyId, CurrencyName = account.CurrencyName };
        }

        private ProviderInfo MarketProvider()
        {
            return new ProviderInfo
            {
                Id = 1, Name = "Market", Description = "The stream server's market", IsDataProvider = true, IsExecutionProvider = true,
                Status = server.IsMarketOpen ? ProviderStatus.Connected : ProviderStatus.Disconnected,
            };
        }

        /// <summary>
        /// Takes Amount (in the currency of AccountFrom) from AccountFrom and pays it, converted,
        /// into AccountTo; both must belong to the user. A refused exchange is reported in the
        /// result's Errors.
        /// </summary>
        private RspExchange Exchange(CmdExchange c)
        {
            var from = GetAccount(c.Username, c.AccountFrom);
            var to = GetAccount(c.Username, c.AccountTo);
            var result = new ExchangeResult { Errors = new string[0], Reports = new ExchangeReport[0] };
            try
            {
                decimal deposit = Convert(c.Amount, from.CurrencyId, to.CurrencyId);
                Book(from, TxType.Withdraw, c.Amount, from.CurrencyId, "Exchange to " + to.Name);
                Book(to, TxType.Deposit, deposit, to.CurrencyId, "Exchange from " + from.Name);
                result.IsFilled = true;
                result.Reports = new[] { new ExchangeReport { DateTime = DateTime.Now, Withdraw = c.Amount, Deposit = deposit, Text = from.CurrencyName + " -> " + to.CurrencyName } };
            }
            catch (AdminException e)
            {
                result.Errors = new[] { e.Message };
            }
            return new RspExchange { Result = result };
        }

        /// <summary>
        /// Lines "symbol separator rate"; a symbol seen before is updated only when UpdateData is
        /// set.
        /// </summary>
        private RspImportFinancings ImportFinancings(CmdImportFinancings c)
        {
            var result = new ImportFinancingsResult();
            foreach (var line in (c.Content ?? new string[0]).Skip(c.HasHeader ? 1 : 0).Where(p => !string.IsNullOrWhiteSpace(p)))
            {
                var items = line.Split(c.Separator);
                if (items.Length < 2 || server.Market.Get(items[0].Trim()) == null || !decimal.TryParse(items[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal rate))
                    throw new AdminException("Invalid financing line: " + line);
                result.NumTotal++;
                string symbol = items[0].Trim();
                if (!financings.ContainsKey(symbol))
                    result.NumAdded++;
                else if (c.UpdateData)
                    result.NumUpdated++;
                else
                {
                    result.NumNotUpdated++;
                    continue;
                }
                financings[symbol] = rate;
            }
            return new RspImportFinancings { Result = result };
        }
    }
}
