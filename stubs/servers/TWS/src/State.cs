using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace TwsServer
{
    /// <summary>
    /// A contract the stand-in knows, with its quote, which moves on a random walk.
    /// </summary>
    public class Contract
    {
        public int ConId;
        public string Symbol, SecType, Exchange, PrimaryExch, Currency, Multiplier, Expiry, LongName;
        public double MinTick;
        public double Bid, Ask, Last;
        public int BidSize, AskSize, LastSize;

        public double Factor => double.TryParse(Multiplier, NumberStyles.Float, CultureInfo.InvariantCulture, out double m) && m > 0 ? m : 1;

        public double Round(double price) => Math.Round(Math.Round(price / MinTick) * MinTick, 8);

        public bool OnTick(double price) => Math.Abs(price / MinTick - Math.Round(price / MinTick)) < 1e-6;

        /// <summary>
        /// Sets the last price and puts the bid and ask one tick either side of it.
        /// </summary>
        public void Quote(double last, Random random)
        {
            Last = Round(Math.Max(last, MinTick * 2));
            Bid = Round(Last - MinTick);
            Ask = Round(Last + MinTick);
            BidSize = random.Next(1, 10) * 100;
            AskSize = random.Next(1, 10) * 100;
            LastSize = random.Next(1, 5) * 100;
        }

        /// <summary>
        /// "conId|symbol|secType|exchange|primaryExch|currency|multiplier|expiry|price|minTick|longName"
        /// </summary>
        public static Contract Parse(string line, Random random)
        {
            var f = line.Split('|');
            var contract = new Contract
            {
                ConId = int.Parse(f[0], CultureInfo.InvariantCulture),
                Symbol = f[1], SecType = f[2], Exchange = f[3], PrimaryExch = Empty(f[4]), Currency = f[5],
                Multiplier = Empty(f[6]), Expiry = Empty(f[7]),
                MinTick = double.Parse(f[9], CultureInfo.InvariantCulture), LongName = f[10],
            };
            contract.Quote(double.Parse(f[8], CultureInfo.InvariantCulture), random);
            return contract;
        }

        private static string Empty(string value) => value.Length == 0 ? null : value;
    }

    /// <summary>
    /// An order a client placed, as the stand-in works it.
    /// </summary>
    public class Order
    {
        public int ClientId, OrderId, PermId;
        public Contract Contract;
        public string Account, Action, OrderType, Tif, OrderRef;
        public int Quantity, Filled;
        public double LmtPrice, AuxPrice, AvgFillPrice, LastFillPrice;
        public bool Triggered;
        public string Status = "Submitted";

        public bool Buy => Action == "BUY";
        public bool Working => Status == "Submitted";
        public int Remaining => Quantity - Filled;

        /// <summary>
        /// The price it fills at against the current quote, or null when it does not fill now. A stop
        /// is triggered by the last price crossing it, and then works as a market (STP) or limit
        /// (STPLMT) order.
        /// </summary>
        public double? FillPrice()
        {
            double price = Buy ? Contract.Ask : Contract.Bid;
            if (OrderType == "STP" || OrderType == "STPLMT")
            {
                Triggered |= Buy ? Contract.Last >= AuxPrice : Contract.Last <= AuxPrice;
                if (!Triggered)
                    return null;
                if (OrderType == "STP")
                    return price;
            }
            if (OrderType == "MKT")
                return price;
            return (Buy ? price <= LmtPrice : price >= LmtPrice) ? price : (double?)null;
        }
    }

    public class Execution
    {
        public Order Order;
        public string ExecId;
        public DateTime Time;
        public int Shares, CumQty;
        public double Price, AvgPrice;
    }

    public class Position
    {
        public Contract Contract;
        public int Quantity;
        public double AverageCost, RealizedPnL;

        public double MarketValue => Quantity * Contract.Last * Contract.Factor;
        public double UnrealizedPnL => MarketValue - Quantity * AverageCost;

        /// <summary>
        /// Adds a fill of signed quantity: the average cost (per contract, multiplier included)
        /// moves when the position grows, profit is realized when it shrinks.
        /// </summary>
        public void Add(int quantity, double price)
        {
            double cost = price * Contract.Factor;
            if (Quantity == 0 || Math.Sign(Quantity) == Math.Sign(quantity))
            {
                AverageCost = (AverageCost * Math.Abs(Quantity) + cost * Math.Abs(quantity)) / (Math.Abs(Quantity) + Math.Abs(quantity));
                Quantity += quantity;
                return;
            }
            int closed = Math.Min(Math.Abs(quantity), Math.Abs(Quantity));
            RealizedPnL += closed * (cost - AverageCost) * Math.Sign(Quantity);
            Quantity += quantity;
            if (Quantity == 0)
                AverageCost = 0;
            else if (Math.Sign(Quantity) == Math.Sign(quantity))
                AverageCost = cost;
        }
    }

    public class Account
    {
        public const double StartingCash = 1000000;

        public string Name;
        public double Cash = StartingCash;
        public readonly Dictionary<int, Position> Positions = new Dictionary<int, Position>();

        public Position Fill(Contract contract, int quantity, double price)
        {
            if (!Positions.TryGetValue(contract.ConId, out Position position))
                Positions.Add(contract.ConId, position = new Position { Contract = contract });
            position.Add(quantity, price);
            Cash -= quantity * price * contract.Factor;
            return position;
        }

        /// <summary>
        /// The account values sent to a client that follows the account.
        /// </summary>
        public IEnumerable<KeyValuePair<string, double>> Values()
        {
            double positions = Positions.Values.Sum(p => p.MarketValue);
            yield return new KeyValuePair<string, double>("NetLiquidation", Cash + positions);
            yield return new KeyValuePair<string, double>("TotalCashValue", Cash);
            yield return new KeyValuePair<string, double>("GrossPositionValue", Positions.Values.Sum(p => Math.Abs(p.MarketValue)));
            yield return new KeyValuePair<string, double>("UnrealizedPnL", Positions.Values.Sum(p => p.UnrealizedPnL));
            yield return new KeyValuePair<string, double>("RealizedPnL", Positions.Values.Sum(p => p.RealizedPnL));
        }
    }

    /// <summary>
    /// What the stand-in keeps across connections: contracts and their quotes, accounts, orders
    /// by client and order id, executions. Callers lock it.
    /// </summary>
    public class State
    {
        public readonly Random Random = new Random();
        public readonly List<Contract> Contracts = new List<Contract>();
        public readonly List<Account> Accounts = new List<Account>();
        public readonly Dictionary<Tuple<int, int>, Order> Orders = new Dictionary<Tuple<int, int>, Order>();
        public readonly List<Execution> Executions = new List<Execution>();
        private int permId = 1000, execId;

        public State(Settings settings)
        {
            foreach (var line in File.ReadAllLines(Settings.Resolve(settings.ContractsFile)))
            {
                if (line.Trim().Length > 0 && !line.StartsWith("#"))
                    Contracts.Add(Contract.Parse(line.Trim(), Random));
            }
            foreach (var name in settings.Accounts.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                Accounts.Add(new Account { Name = name.Trim() });
        }

        /// <summary>
        /// The contract a request names: by its id when it has one, else by symbol, and by
        /// security type and currency where given.
        /// </summary>
        public Contract Find(int conId, string symbol, string secType, string currency)
        {
            if (conId != 0)
                return Contracts.FirstOrDefault(p => p.ConId == conId);
            return Contracts.FirstOrDefault(p => string.Equals(p.Symbol, symbol, StringComparison.OrdinalIgnoreCase)
                && (secType == null || p.SecType == secType) && (currency == null || p.Currency == currency));
        }

        public Account FindAccount(string name)
        {
            return string.IsNullOrEmpty(name) ? Accounts[0] : Accounts.FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// The lowest order id the client has not used yet.
        /// </summary>
        public int NextOrderId(int clientId)
        {
            return Orders.Keys.Where(p => p.Item1 == clientId).Select(p => p.Item2 + 1).DefaultIfEmpty(1).Max();
        }

        public int NewPermId() => ++permId;

        /// <summary>
        /// Fills the rest of the order at a price and books it on its account.
        /// </summary>
        public Execution Fill(Order order, double price, DateTime time, out Position position)
        {
            int shares = order.Remaining;
            order.AvgFillPrice = (order.AvgFillPrice * order.Filled + price * shares) / (order.Filled + shares);
            order.Filled += shares;
            order.LastFillPrice = price;
            order.Status = "Filled";
            position = FindAccount(order.Account).Fill(order.Contract, order.Buy ? shares : -shares, price);
            var execution = new Execution
            {
                Order = order, ExecId = string.Format("{0:D8}.{1:D4}.01", order.PermId, ++execId), Time = time,
                Shares = shares, Price = price, CumQty = order.Filled, AvgPrice = order.AvgFillPrice,
            };
            Executions.Add(execution);
            return execution;
        }
    }
}
