namespace BrireTo.IB
{
    using BrireTo.IB.Logging;
    using BrireTo.ProviderStorage;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;

    using BrireTo;
    using BrireTo.IB.Design;
    using BrireTo.IB.Messages;
    using MessageId = BrireTo.IB.IncomingMessageType;
    using OrderStatus = BrireTo.OrderStatus;
    using OrderType = BrireTo.OrderType;

    public class IBTWS : Provider, IDataProvider, IExecutionProvider, IHistoricalDataProvider, IInstrumentProvider
    {
        internal void OnMessage(IncomingMessage message)
        {
            switch (message.Id)
            {
                case MessageId.TickPrice:
                    OnMessage((MsgTickPrice)message);
                    break;

                case MessageId.TickSize:
                    OnMessage((MsgTickSize)message);
                    break;

                case MessageId.OrderStatus:
                    OnMessage((MsgOrderStatus)message);
                    break;

                case MessageId.Error:
                    OnMessage((MsgError)message);
                    break;

                case MessageId.OpenOrderCallback:
                    OnMessage((MsgOpenOrder)message);
                    break;

                case MessageId.AccountValueCallback:
                    OnMessage((MsgAccountValue)message);
                    break;

                case MessageId.PortfolioValueCallback:
                    OnMessage((MsgPortfolioValue)message);
                    break;

                case MessageId.AccountTimeCallback:
                    OnMessage((MsgAccountUpdateTime)message);
                    break;

                case MessageId.NextValidId:
                    nextId = ((MsgNextValidId)message).NextValidId;
                    break;

                case MessageId.ContractDataCallback:
                    OnMessage((MsgContractData)message);
                    break;

                case MessageId.ExecutionDataCallback:
                    OnMessage((MsgExecutionData)message);
                    break;

                case MessageId.MarketDepth:
                    OnMessage((MsgMarketDepth)message);
                    break;

                case MessageId.MarketDepthL2:
                    OnMessage((MsgMarketDepthL2)message);
                    break;

                case MessageId.ManagedAccounts:
                    OnMessage((MsgManagedAccounts)message);
                    break;

                case MessageId.ReceiveFA:
                    OnMessage((MsgReceiveFA)message);
                    break;

                case MessageId.HistoricalDataCallback:
                    OnMessage((MsgHistoricalData)message);
                    break;

                case MessageId.OptionComputation:
                    OnMessage((MsgTickOptionComputation)message);
                    break;

                case MessageId.TickString:
                    OnMessage((MsgTickString)message);
                    break;

                case MessageId.ContractDataEnd:
                    OnMessage((MsgContractDataEnd)message);
                    break;

                case MessageId.OpenOrderEnd:
                    OnMessage((MsgOpenOrderEnd)message);
                    break;

                case MessageId.AccountDownloadEnd:
                    OnMessage((MsgAccountDownloadEnd)message);                    
                    break;

                default:
                    {
                        OnError(string.Format("Callback {0} was not processed.", message.GetType().Name));
                        break;
                    }
            }
        }

        public IBTWS(Framework framework)
            : base(framework)
        {
            ContractExpiryFormat = DEFAULT_EXPIRY_FORMAT;
            LoggerSettingsRaw = new LoggerSettings();

            socket = new Socket(this);

            IProvider_Init();
            IMarketDataProvider_Init();
            IExecutionProvider_Init();
            IHistoricalDataProvider_Init();
            IInstrumentProvider_Init();
        }

        private int GetNextId()
        {
            return Interlocked.Increment(ref nextId);
        }

        private void InitContract(Messages.Contract contract, Instrument instrument, string route = null)
        {
            var ids = instrument.GetSymbol(id).Split('|');

            contract.Symbol = ids[0];
            if (ids.Length == 2 && !string.IsNullOrEmpty(ids[1]))
            {
                contract.ConId = int.Parse(ids[1]);
            }
            contract.Currency = CurrencyId.GetName(instrument.GetCurrencyId(id));
            switch (instrument.Type)
            {
                case InstrumentType.CFD:
                    contract.SecType = "CFD";
                    break;

                case InstrumentType.COMBO:
                    contract.SecType = "BAG";
                    try
                    {
                        for (int n = 1; n < ids.Length; n++)
                        {
                            var legId = ids[n].Split('_');
                            ComboLeg leg = new ComboLeg();
                            leg.ConId = Int32.Parse(legId[0]);
                            leg.Ratio = Int32.Parse(legId[1]);
                            leg.Action = legId[2];
                            leg.Exchange = legId[3];
                            leg.OpenClose = Int32.Parse(legId[4]);
                            leg.ShortSaleSlot = Int32.Parse(legId[5]);
                            leg.DesignatedLocation = legId[6];
                            contract.ComboLegs.Add(leg);
                        }
                    }
                    catch (Exception ex)
                    {
                        EmitError(String.Format("Error parsing ComboLeg string - {0}", ex.ToString()));
                    }
                    break;

                case InstrumentType.Future:
                    contract.SecType = "FUT";
                    contract.Expiry = GetContractExpiry(instrument.Maturity);
                    break;

                case InstrumentType.FutureOption:
                    contract.SecType = "FOP";
                    contract.Expiry = GetContractExpiry(instrument.Maturity);
                    switch (instrument.PutCall)
                    {
                        case PutCall.Put:
                            contract.Right = "P";
                            break;

                        case PutCall.Call:
                            contract.Right = "C";
                            break;
                    }
                    contract.Strike = instrument.Strike;
                    break;

                case InstrumentType.FX:
                    contract.SecType = "CASH";
                    break;

                case InstrumentType.Index:
                    contract.SecType = "IND";
                    break;

                case InstrumentType.Option:
                    contract.SecType = "OPT";
                    contract.Expiry = GetContractExpiry(instrument.Maturity);
                    switch (instrument.PutCall)
                    {
                        case PutCall.Put:
                            contract.Right = "P";
                            break;

                        case PutCall.Call:
                            contract.Right = "C";
                            break;
                    }
                    contract.Strike = instrument.Strike;
                    break;

                case InstrumentType.Stock:
                case InstrumentType.ETF:
                    contract.SecType = "STK";
                    break;
            }
            contract.Multiplier = instrument.GetFactor(id).ToString(CultureInfo.InvariantCulture);
            contract.Exchange = instrument.GetExchange(id);
            if (contract.Exchange.Contains("|"))
            {
                var tokens = contract.Exchange.Split('|');
                contract.Exchange = tokens[0];
                contract.PrimaryExch = tokens[1];
            }
            if (!string.IsNullOrWhiteSpace(route))
            {
                contract.Exchange = route;
            }
        }

        private void CloneContract(Messages.Contract srcContract, Messages.Contract dstContract)
        {
            dstContract.Symbol = srcContract.Symbol;
            dstContract.SecType = srcContract.SecType;
            dstContract.Exchange = srcContract.Exchange;
            dstContract.PrimaryExch = srcContract.PrimaryExch;
            dstContract.Currency = srcContract.Currency;
            dstContract.Expiry = srcContract.Expiry;
            dstContract.Right = srcContract.Right;
            dstContract.Strike = srcContract.Strike;
            dstContract.Multiplier = srcContract.Multiplier;
            dstContract.PrimaryExch = srcContract.PrimaryExch;
            foreach (var srcLeg in srcContract.ComboLegs)
            {
                ComboLeg dstLeg = new ComboLeg();
                dstLeg.ConId = srcLeg.ConId;
                dstLeg.Ratio = srcLeg.Ratio;
                dstLeg.Action = srcLeg.Action;
                dstLeg.Exchange = srcLeg.Exchange;
                dstLeg.OpenClose = srcLeg.OpenClose;
                dstLeg.ShortSaleSlot = srcLeg.ShortSaleSlot;
                dstLeg.DesignatedLocation = srcLeg.DesignatedLocation;
                dstContract.ComboLegs.Add(dstLeg);
            }
        }

        private void InitOrder(Messages.Order order, ExecutionCommand command)
        {
            switch (command.Side)
            {
                case OrderSide.Buy:
                    order.Action = "BUY";
                    break;

                case OrderSide.Sell:
                    order.Action = "SELL";
                    break;
            }

            switch (command.OrdType)
            {
                case OrderType.Market:
                    order.OrderType = "MKT";
                    break;

                case OrderType.Close:
                    order.OrderType = "MKTCLS";
                    break;

                case OrderType.Limit:
                    if (command.Order.TimeInForce == TimeInForce.AtTheClose)
                        order.OrderType = "MTL";
                    else
                        order.OrderType = "LMT";
                    order.LmtPrice = command.Price;
                    break;

                case OrderType.Stop:
                    order.OrderType = "STP";
                    order.AuxPrice = command.StopPx;
                    break;

                case OrderType.StopLimit:
                    order.OrderType = "STPLMT";
                    order.LmtPrice = command.Price;
                    order.AuxPrice = command.StopPx;
                    break;

                case OrderType.Pegged:
                    try
                    {
                        if ((int)command[8] == 1)
                            order.OrderType = "PEGMKT";
                        else
                            order.OrderType = "REL";
                        order.LmtPrice = command.Price;
                        order.AuxPrice = (double)command[9];
                    }
                    catch (Exception ex)
                    {
                        string message = string.Format("Wrong Pegged parameters for orderId:{0}, error:{1}", command.OrderId, ex.Message);                        
#if !DEBUG
                        Console.WriteLine(message);
#endif
                        EmitError(message);
                    }
                    break;

                default:
                    break;
            }

            switch (command.Order.TimeInForce)
            {
                case TimeInForce.Day:
                    order.Tif = "DAY";
                    break;

                case TimeInForce.GoodTillCancel:
                    order.Tif = "GTC";
                    break;

                case TimeInForce.ImmediateOrCancel:
                    order.Tif = "IOC";
                    break;

                case TimeInForce.GoodTillDate:
                    order.Tif = "GTD";
                    order.GoodTillDate = command.Order.ExpireTime.ToString("yyyyMMdd HH:mm:ss");
                    break;

                case TimeInForce.AtTheOpening:
                    order.Tif = "OPG";
                    break;

                case TimeInForce.FillOrKill:
                    order.Tif = "FOK";
                    break;

                case TimeInForce.AtTheClose:
                    order.Tif = "AUC";
                    break;

                default:
                    break;
            }
            order.TotalQuantity = (int)command.Qty;

            order.OcaGroup = command.OCA;

            if (command.Fields[10] != null)
            {
                order.DisplaySize = (int)command.Fields[10];
            }

            order.OrderRef = command.ClientID;

            if (command.Fields[11] != null && !(bool)command.Fields[11])
            {
                order.Transmit = false;
            }
            else
            {
                order.Transmit = true;
            }

            if (OutsideRTH == true)
            {
                order.OutsideRth = true;
            }

            if (command.Fields[12] != null)
            {
                order.AllOrNone = (bool)command.Fields[12];
            }

            if (command.Fields[13] != null)
            {
                order.Hidden = (bool)command.Fields[13];
            }

            if (command.Fields[14] != null)
            {
                order.OpenClose = (string)command.Fields[14];
            }

            if (command.Fields[15] != null)
            {
                order.SweepToFill = (bool)command.Fields[15];
            }

            if (command.Fields[16] != null)
            {
                order.TriggerMethod = (int)command.Fields[16];
            }

            if (!String.IsNullOrEmpty(command.Account))
            {
                order.Account = command.Account;
            }
            else if (!string.IsNullOrWhiteSpace(defaultAccount))
            {
                order.Account = defaultAccount.Trim();
            }

            if (command[17] != null)
            {
                try
                {
                    order.AlgoStrategy = (string)command[17];
                    foreach (TagValue item in (List<TagValue>)command[18])
                        order.AlgoParams.Add(item);                        
                }
                catch (Exception ex)
                {
                    string message = string.Format("Wrong IBalgoStrategy parameters for orderId:{0}, error:{1}", command.OrderId, ex.Message);
                    EmitError(message);
                }                
            }
        }

        [Category("Settings - Common"), Description("The format of expiration date."), DefaultValue(DEFAULT_EXPIRY_FORMAT)]
        public string ContractExpiryFormat { get; set; }

        [Category("Logging"), DisplayName("Settings"), TypeConverter(typeof(LoggerSettingsTypeConverter))]
        public object LoggerSettings
        {
            get { return null; }
            set { }
        }

        [Browsable(false)]
        public string LoggerSettingsStr
        {
            get { return LoggerSettingsRaw.ToString(); }
            set { LoggerSettingsRaw.FromString(value); }
        }

        internal LoggerSettings LoggerSettingsRaw { get; private set; }

        private string GetContractExpiry(DateTime datetime)
        {
            return datetime.ToString(ContractExpiryFormat);
        }

        private const string CATEGORY_SETTINGS_COMMON = "Settings - Common";
        private const string DEFAULT_EXPIRY_FORMAT = "yyyyMM";
        Socket socket;
        int nextId;

        private void IProvider_Init()
        {
            id = 4;
            name = "IB";
            description = "Interactive Brokers TWS API";
            url = "www.interactivebrokers.com";

            Host = DEFAULT_HOST;
            Port = DEFAULT_PORT;
            ClientId = DEFAULT_CLIENT_ID;
        }

        [Category("Settings - Network"), DefaultValue(DEFAULT_HOST)]
        public string Host { get; set; }

        [Category("Settings - Network"), DefaultValue(DEFAULT_PORT)]
        public int Port { get; set; }

        [Category("Settings - Network"), DefaultValue(DEFAULT_CLIENT_ID)]
        public int ClientId { get; set; }

        protected override void OnConnect()
        {
            if (!enabled)
                return;
            socket.Connect();
        }

        protected override void OnDisconnect()
        {
            socket.Disconnect();
        }

        public void Shutdown()
        {
            Disconnect();
        }

        private const string CATEGORY_NETWORK = "Settings - Network";
        private const string DEFAULT_HOST = "localhost";
        private const int DEFAULT_PORT = 7496;
        private const int DEFAULT_CLIENT_ID = 1;

        public override void Clear()
        {
            orderRecords.Clear();
            orderIds.Clear();
        }

        internal void OnConnected()
        {
            IMarketDataProvider_Connected();
            IExecutionProvider_Connected();
            IHistoricalDataProvider_Connected();
            IInstrumentProvider_Connected();

            base.OnConnect();
        }

        internal void OnDisconnected()
        {
            IMarketDataProvider_Disconnected();
            IExecutionProvider_Disconnected();
            IHistoricalDataProvider_Disconnected();
            IInstrumentProvider_Disconnected();

            nextId = 0;

            base.OnDisconnect();
        }

        internal void OnError(int id, int code, string message)
        {
            IMarketDataProvider_Error(id, code, message);
            IExecutionProvider_Error(id, code, message);
            IHistoricalDataProvider_Error(id, code, message);
            IInstrumentProvider_Error(id, code, message);

            EmitError(id, code, message);
        }

        internal void OnError(SocketError error, Exception e)
        {
            string message = (e == null) ? error.Message : string.Format("{0}. {1}", error.Message, e.ToString());
            OnError(error.Id, error.Code, message);
        }

        internal void OnError(string message)
        {
            OnError(-1, -1, message);
        }

        private void OnMessage(MsgError message)
        {
            OnError(message.Id, message.Code, message.Message);
        }
        AccountManager accountManager;
        ConcurrentDictionary<Int32, OrderRecord> pendingNewRecords;
        Dictionary<Int32, OrderReplaceRecord> pendingReplaceRecords;
        Dictionary<Int32, OrderRecord> orderRecords;
        Dictionary<Int32, Int32> orderIds;

        private const string CATEGORY_ACCOUNT = "Account";

        string monitoredAccount;
        string defaultAccount;

        [Category(CATEGORY_ACCOUNT), DefaultValue(true), Description("If set to false, it will disable subscription for MonitoredAccount.")]
        public bool UseMonitoredAccount
        {
            get { return useMonitoredAccount; }
            set
            {
                if (useMonitoredAccount != value)
                {
                    useMonitoredAccount = value;
                    if (IsConnected)
                    {
                        string acctCode = AccountToSubscribe();
                        if (acctCode != null)
                            RequestAccountData(acctCode, value);
                    }
                }
            }
        }
        bool useMonitoredAccount = true;
        volatile bool ordersDownloaded;

        [Category(CATEGORY_ACCOUNT), DefaultValue(false), Description("Wait Account data on connect. Only used with enabled UseMonitoredAccount")]
        public bool WaitAccountData { get; set; }

        [Category(CATEGORY_ACCOUNT), Description("Click ellipse(...) to view account data.")]
        public object Account
        {
            get { return null; }
        }

        [Category(CATEGORY_ACCOUNT), TypeConverter(typeof(DefaultAllocationTypeConverter)), Description("Click ellipse(...) to edit default allocation.")]
        public object DefaultAllocation
        {
            get { return null; }
        }

        [Browsable(false)]
        public string DefaultAllocationStr
        {
            get { return accountManager.DefaultAllocation.ToDataStr(); }
            set { accountManager.DefaultAllocation.LoadFromDataStr(value); }
        }

        [Category(CATEGORY_ACCOUNT), TypeConverter(typeof(AccountTypeConverter))]
        public string MonitoredAccount
        {
            get { return monitoredAccount; }
            set
            {
                if (monitoredAccount != value)
                {
                    monitoredAccount = value;
                    if (IsConnected && accountManager.IsFA)
                    {
                        Account monitoredAcct = null;
                        lock (accountManager)
                        {
                            if (accountManager.Accounts.Contains(monitoredAccount))
                            {
                                monitoredAcct = accountManager.Accounts[monitoredAccount];
                                monitoredAcct.Reset();
                            }
                        }
                        if (monitoredAcct != null && UseMonitoredAccount)
                            RequestAccountData(monitoredAcct.Name);
                    }
                }
            }
        }

        [Category(CATEGORY_ACCOUNT)]
        public string DefaultAccount
        {
            get { return defaultAccount; }
            set
            {
                defaultAccount = value;
            }
        }

        internal AccountManager AccountManager
        {
            get { return accountManager; }
        }

        private const string CATEGORY_EXECUTION = "Settings - Execution";
        private const bool DEFAULT_TREAT_SELLSHORT_AS_SELL = true;
        private const bool DEFAULT_OUTSIDE_RTH = false;

        [Category(CATEGORY_EXECUTION), DefaultValue(DEFAULT_TREAT_SELLSHORT_AS_SELL)]
        public bool TreatSellShortAsSell { get; set; }

        [Category(CATEGORY_EXECUTION), DefaultValue(DEFAULT_OUTSIDE_RTH), Description("If set to true, allows orders to also trigger or fill outside of regular trading hours.")]
        public bool OutsideRTH { get; set; }

        public override void OnGetOrdersInfo(ProviderOrderInfo[] infos)
        {
            foreach (var info in infos)
            {
                var order = framework.OrderManager.Get(info.OrderId);
                if (order != null && !order.IsDone)
                {
                    var command = new ExecutionCommand(ExecutionCommandType.NewOrder, order);
                    var msg = new MsgPlaceOrder();
                    msg.Id = int.Parse(info.Data);
                    InitContract(msg.Contract, command.Instrument, command[19] as string);
                    InitOrder(msg.Order, command);
                    pendingNewRecords.TryAdd(msg.Id, new OrderRecord(msg.Id, msg.Contract, command.Order));
                }
            }
        }

        private void IExecutionProvider_Init()
        {
            accountManager = new AccountManager();

            monitoredAccount = string.Empty;
            defaultAccount = string.Empty;

            pendingNewRecords = new ConcurrentDictionary<Int32, OrderRecord>();
            pendingReplaceRecords = new Dictionary<Int32, OrderReplaceRecord>();
            orderRecords = new Dictionary<Int32, OrderRecord>();
            orderIds = new Dictionary<Int32, Int32>();

            TreatSellShortAsSell = DEFAULT_TREAT_SELLSHORT_AS_SELL;
            OutsideRTH = DEFAULT_OUTSIDE_RTH;
        }

        private void IExecutionProvider_Connected()
        {
            ordersDownloaded = false;
        }

        private void IExecutionProvider_Disconnected()
        {
            lock (accountManager)
            {
                accountManager.Reset();
            }
        }

        private void IExecutionProvider_Error(int id, int code, string message)
        {
            if (pendingNewRecords.ContainsKey(id))
            {
                switch (code)
                {
                    case 103:// "Duplicate order id."
                    case 105:// "Order being modified does not match an existing order."
                    case 106:// "Cannot transmit order for %1."
                    case 107:// "Cannot transmit incomplete order."
                    case 109:// "The price does not conform to the minimum price variation for this contract."
                    case 110:// "The price does not conform to the minimum price variation for this contract. %1"
                    case 200:// "No security definition has been found for the request."
                    case 201:// "Order rejected"
                    case 203:// "The security is not available or allowed for this account."
                    case 321:// "Server error when validating an API client request."
                    case 383:// "The text in the message field has been discarded. Please note that the order's quantity has been modified according to the parameters specified in the Order Defaults menu."
                    case 403:// "The underlying is not available for short selling at this time."
                    case 434:// "The order size cannot be zero."
                    case 436:
                    case 442:
                    case 10068:

                        ProcessRejected(id, message);
                        break;

                }
            }

            if (pendingReplaceRecords.ContainsKey(id))
            {
                if (code == 201 || code == 321 || code == 329)
                {
                    ProcessReplaceReject(id, message);
                }
            }

            if (orderRecords.ContainsKey(id))
            {
                if (code == 202)
                {
                    ProcessCancelled(id);
                }
            }
        }

        public override void Send(ExecutionCommand command)
        {
            switch (command.Type)
            {
                case ExecutionCommandType.NewOrder:
                    {
                        var msg = new MsgPlaceOrder();
                        msg.Id = GetNextId();
                        InitContract(msg.Contract, command.Instrument, command[19] as string);
                        InitOrder(msg.Order, command);

                        var newRecord = new OrderRecord(msg.Id, msg.Contract, command.Order);

                        pendingNewRecords.TryAdd(msg.Id, newRecord);
                        providerStorage.SaveOrderInfo(new ProviderOrderInfo() { ProviderId = this.Id, OrderId = newRecord.Order.Id, Data = msg.Id.ToString() });

                        if (IsConnected)
                        {
                            socket.SendMessage(msg);
                        }
                        else
                        {
                            ProcessRejected(msg.Id, "Provider is not connected");
                        }
                    }
                    break;

                case ExecutionCommandType.CancelOrder:
                    {
                        var orderId = 0;
                        OrderRecord record;
                        if (!orderIds.TryGetValue(command.OrderId, out orderId))
                        {
                            foreach (var item in pendingNewRecords)
                            {
                                if (item.Value.Order.Id == command.OrderId)
                                {
                                    orderId = item.Key;
                                    ProcessNew(orderId);
                                    break;
                                }
                            }
                        }

                        if (orderRecords.TryGetValue(orderId, out record))
                        {
                            var msg = new MsgCancelOrder();
                            msg.Id = orderId;

                            if (IsConnected)
                            {
                                socket.SendMessage(msg);
                            }
                            else
                            {
                                var report = MakeExecutionReport(record, ExecType.CancelReject, command.Order.Status);
                                report.Text = "Provider is not connected.";
                                EmitExecutionReport(report);
                            }
                        }
                    }
                    break;

                case ExecutionCommandType.ReplaceOrder:
                    {
                        var orderId = 0;
                        OrderRecord record;
                        if (orderIds.TryGetValue(command.OrderId, out orderId))
                        {
                            if (orderRecords.TryGetValue(orderId, out record))
                            {
                                var msg = new MsgPlaceOrder();
                                msg.Id = record.OrderId;

                                CloneContract(record.Contract, msg.Contract);
                                InitOrder(msg.Order, command);

                                if (pendingReplaceRecords.ContainsKey(msg.Id))
                                {
                                    ProcessReplaceReject(msg.Id, "Already pending.");
                                    break;
                                }

                                pendingReplaceRecords.Add(msg.Id, new OrderReplaceRecord(record, command));

                                if (IsConnected)
                                {
                                    socket.SendMessage(msg);
                                }
                                else
                                {
                                    ProcessReplaceReject(msg.Id, "Provider is not connected");
                                }
                            }
                        }
                    }
                    break;
            }
        }

        private void OnMessage(MsgAccountValue message)
        {
            var currencyName = message.Currency == null ? string.Empty : message.Currency;

            lock (accountManager)
            {
                if (!accountManager.Accounts.Contains(message.AccountName))
                {
                    accountManager.Accounts.Add(new Account(message.AccountName));
                }
                accountManager.Accounts[message.AccountName].Values.Update(new AccountValue(message.Key, message.Value, currencyName));
            }

            // Emit.

            var accountData = new AccountData(
                framework.Clock.DateTime,
                AccountDataType.AccountValue,
                message.AccountName,
                id,
                id);
            accountData.Fields.Add(message.Key, currencyName, message.Value);
            EmitAccountData(accountData);
        }

        private void OnMessage(MsgPortfolioValue message)
        {
            var p = new AccountPosition(message.Contract, message.Position);
            lock (accountManager)
            {
                p.MarketPrice = message.MarketPrice;
                p.MarketValue = message.MarketValue;
                p.AverageCost = message.AverageCost;
                p.RealizedPNL = message.RealizedPNL;
                p.UnrealizedPNL = message.UnrealizedPNL;

                if (!accountManager.Accounts.Contains(message.AccountName))
                {
                    accountManager.Accounts.Add(new Account(message.AccountName));
                }
                accountManager.Accounts[message.AccountName].Positions.Update(p);
            }

            // Emit.

            var accountData = new AccountData(
                framework.Clock.DateTime,
                AccountDataType.AccountPosition,
                message.AccountName,
                id,
                id);
            accountData.Fields.Add("Symbol", p.Contract.Symbol);
            accountData.Fields.Add("Exchange", p.Contract.Exchange);
            accountData.Fields.Add("SecurityType", p.Contract.SecType);
            accountData.Fields.Add("Currency", p.Contract.Currency);
            accountData.Fields.Add("Maturity", p.Contract.Expiry);
            accountData.Fields.Add("PutOrCall", p.Contract.Right);
            accountData.Fields.Add("Strike", p.Contract.Strike);
            accountData.Fields.Add("Position.Qty", p.Position);
            accountData.Fields.Add("AverageCost", p.AverageCost);
            accountData.Fields.Add("MarketPrice", p.MarketPrice);
            accountData.Fields.Add("MarketValue", p.MarketValue);
            accountData.Fields.Add("RealizedPNL", p.RealizedPNL);
            accountData.Fields.Add("UnrealizedPNL", p.UnrealizedPNL);
            EmitAccountData(accountData);
        }

        private void OnMessage(MsgAccountUpdateTime message)
        {
            lock (accountManager)
            {
                accountManager.AccountTime = message.TimeStamp;
            }
        }

        private void OnMessage(MsgManagedAccounts message)
        {
            string monitoredAcctName = null;
            lock (accountManager)
            {
                accountManager.Init(message.AccountList);
                monitoredAcctName = AccountToSubscribe();
            }

            RequestFA(Messages.FaDataType.Groups);
            RequestFA(Messages.FaDataType.Profiles);
            RequestFA(Messages.FaDataType.Aliases);

            if (monitoredAcctName != null && UseMonitoredAccount)
                RequestAccountData(monitoredAcctName);
        }

        private void OnMessage(MsgReceiveFA message)
        {
            switch (message.FaDataType)
            {
                case Messages.FaDataType.Groups:
                    lock (accountManager)
                    {
                        accountManager.LoadGroups(message.Xml);
                    }
                    break;

                case Messages.FaDataType.Profiles:
                    lock (accountManager)
                    {
                        accountManager.LoadProfiles(message.Xml);
                    }
                    break;

                case Messages.FaDataType.Aliases:
                    lock (accountManager)
                    {
                        accountManager.LoadAliases(message.Xml);
                    }
                    break;

                default:
                    OnError(string.Format("OnReceiveFA: Unknown FaDataType - {0}", message.FaDataType));
                    break;
            }
        }

        private void OnMessage(MsgOpenOrder message)
        {
            var account = message.Order.Account;
            if (account == null)
                account = string.Empty;

            AccountOrder order = new AccountOrder(message.Contract, message.Order, message.OrderState);
            lock (accountManager)
            {
                if (!accountManager.Accounts.Contains(account))
                {
                    accountManager.Accounts.Add(new Account(account));
                }
                var status = message.OrderState.Status;
                if ((status == "Cancelled") || (status == "ApiCancelled") || (status == "Filled") || (status == "Inactive"))
                {
                    accountManager.Accounts[account].Orders.Remove(message.Order.OrderId);
                }
                else
                {
                    accountManager.Accounts[account].Orders.Update(order);
                }
            }

            if (!ordersDownloaded)
            {
                var accountData = new AccountData(framework.Clock.DateTime, AccountDataType.AccountOrder, account, id, id);
                accountData.Fields.Add("Order.ID", order.Order.OrderId);
                accountData.Fields.Add("Symbol", order.Contract.Symbol);
                accountData.Fields.Add("Order.Side", order.Order.Action);
                accountData.Fields.Add("Order.Type", order.Order.OrderType);
                accountData.Fields.Add("Position.Qty", order.Order.TotalQuantity);
                accountData.Fields.Add("Order.Price", order.Order.LmtPrice);
                accountData.Fields.Add("Order.StopPx", order.Order.AuxPrice);
                accountData.Fields.Add("Order.Status", order.State.Status);
                EmitAccountData(accountData);
            }
        }

        private void OnMessage(MsgOpenOrderEnd message)
        {
            ordersDownloaded = true;
        }

        private void OnMessage(MsgOrderStatus message)
        {
            var orderId = message.OrderId;

            lock (accountManager)
            {
                foreach (Account account in accountManager.Accounts)
                {
                    bool b = false;
                    foreach (AccountOrder accOrder in account.Orders)
                    {
                        if (accOrder.Order.OrderId == orderId)
                        {
                            var status = message.Status;
                            if ((status == "Cancelled") || (status == "ApiCancelled") || (status == "Filled") || (status == "Inactive"))
                            {
                                account.Orders.Remove(orderId);
                                b = true;
                            }
                        }
                        if (b)
                            break;
                    }
                    if (b)
                        break;
                }
            }

            switch (message.Status)
            {
                case "PendingSubmit":
                case "PreSubmitted":
                case "Submitted":
                    if (pendingNewRecords.ContainsKey(orderId))
                    {
                        ProcessNew(orderId);
                    }
                    if (pendingReplaceRecords.ContainsKey(orderId))
                    {
                        ProcessReplaced(orderId);
                    }
                    break;

                case "PendingCancel":
                    if (pendingNewRecords.ContainsKey(orderId))
                    {
                        ProcessNew(orderId);
                    }
                    if (orderRecords.ContainsKey(orderId))
                    {
                        ProcessPendingCancel(orderId);
                    }
                    break;

                case "Cancelled":
                case "ApiCancelled":
                    if (pendingNewRecords.ContainsKey(orderId))
                    {
                        ProcessNew(orderId);
                    }
                    if (orderRecords.ContainsKey(orderId))
                    {
                        ProcessCancelled(orderId);
                    }
                    break;
            }
        }

        private void OnMessage(MsgExecutionData message)
        {
            var orderId = message.OrderId;

            if (pendingNewRecords.ContainsKey(orderId))
            {
                ProcessNew(orderId);
            }

            if (pendingReplaceRecords.ContainsKey(orderId))
            {
                ProcessReplaced(orderId);
            }

            OrderRecord record;
            if (orderRecords.TryGetValue(orderId, out record))
            {
                if ((accountManager.IsFA) && (message.Execution.ExecId.StartsWith("u", StringComparison.InvariantCultureIgnoreCase) || message.Execution.ExecId.StartsWith("f", StringComparison.InvariantCultureIgnoreCase)))
                {
                    // do nothing
                }
                else
                {
                    if ((record.Contract.SecType != "BAG") || ("BAG".Equals(message.Contract.SecType)))
                    {
                        record.AddFill(message.Execution.Price, (decimal)message.Execution.Shares);

                        ExecutionReport report;

                        if (record.LeavesQty > 0)
                        {
                            report = MakeExecutionReport(record, ExecType.Trade, OrderStatus.PartiallyFilled);
                        }
                        else
                        {
                            report = MakeExecutionReport(record, ExecType.Trade, OrderStatus.Filled);
                            RemoveOrder(orderId, record);
                        }

                        report.ExecId = message.Execution.ExecId;
                        report.LastPx = message.Execution.Price;
                        report.LastQty = (decimal)message.Execution.Shares;

                        EmitExecutionReport(report);
                    }
                }
            }
        }
        private void OnMessage(MsgAccountDownloadEnd message)
        {
            if (WaitAccountData && UseMonitoredAccount) 
                OnConnected();
        }

        void RequestFA(int faDataType)
        {
            MsgRequestFA msg = new MsgRequestFA();
            msg.FaDataType = faDataType;
            socket.SendMessage(msg);
        }

        void RequestAccountData(string acctCode, bool subscribe = true)
        {
            MsgRequestAccountData msg = new MsgRequestAccountData();
            msg.AcctCode = acctCode;
            msg.Subscribe = subscribe;
            socket.SendMessage(msg);
        }

        string AccountToSubscribe()
        {
            string acctCode = null;
            AccountList accs = accountManager.Accounts;
            if (accs.Contains(monitoredAccount))
            {
                acctCode = monitoredAccount;
            }
            else if (accs.Count > 0)
            {
                monitoredAccount = acctCode = accs[0].Name;
            }
            return acctCode;
        }

        private ExecutionReport MakeExecutionReport(OrderRecord record, ExecType execType, OrderStatus orderStatus)
        {
            var report = new ExecutionReport(record.Order);
            report.DateTime = framework.Clock.DateTime;
            report.ProviderOrderId = record.OrderId.ToString();
            report.AvgPx = record.AvgPx;
            report.CumQty = record.CumQty;
            report.LeavesQty = record.LeavesQty;
            report.ExecType = execType;
            report.OrdStatus = orderStatus;
            return report;
        }

        private void EmitExecutionReport(OrderRecord record, ExecType execType, OrderStatus orderStatus)
        {
            var report = MakeExecutionReport(record, execType, orderStatus);
            EmitExecutionReport(report);
        }

        private void RemoveOrder(int orderId, OrderRecord record)
        {
            orderRecords.Remove(orderId);
            orderIds.Remove(record.Order.Id);
            providerStorage.DeleteOrderInfo(new ProviderOrderInfo() { ProviderId = this.Id, OrderId = record.Order.Id });
        }

        private void ProcessNew(int orderId)
        {
            OrderRecord record;
            if (pendingNewRecords.TryRemove(orderId, out record))
            {
                orderRecords.Add(orderId, record);
                orderIds.Add(record.Order.Id, orderId);

                EmitExecutionReport(record, ExecType.New, OrderStatus.New);
            }
        }

        private void ProcessPendingCancel(int orderId)
        {
            var record = orderRecords[orderId];
            EmitExecutionReport(record, ExecType.PendingCancel, OrderStatus.PendingCancel);
        }

        private void ProcessCancelled(int orderId)
        {
            var record = orderRecords[orderId];
            RemoveOrder(orderId, record);

            EmitExecutionReport(record, ExecType.Cancelled, OrderStatus.Cancelled);
        }

        private void ProcessRejected(int orderId, string text)
        {
            OrderRecord record;
            if (pendingNewRecords.TryRemove(orderId, out record))
            {
                providerStorage.DeleteOrderInfo(new ProviderOrderInfo() { ProviderId = this.Id, OrderId = record.Order.Id });

                var report = MakeExecutionReport(record, ExecType.Rejected, OrderStatus.Rejected);
                report.Text = text;
                EmitExecutionReport(report);
            }
        }

        private void ProcessRejected(int orderId)
        {
            ProcessRejected(orderId, string.Empty);
        }

        private void ProcessReplaced(int orderId)
        {
            var replaceRecord = pendingReplaceRecords[orderId];

            pendingReplaceRecords.Remove(orderId);

            var record = orderRecords[orderId];
            record.LeavesQty += replaceRecord.Command.Qty - record.Order.Qty;

            var report = MakeExecutionReport(record, ExecType.Replaced, OrderStatus.Replaced);
            report.OrdType = replaceRecord.Command.OrdType;
            report.TimeInForce = replaceRecord.Command.Order.TimeInForce;
            report.Price = replaceRecord.Command.Price;
            report.StopPx = replaceRecord.Command.StopPx;
            report.OrdQty = replaceRecord.Command.Qty;

            EmitExecutionReport(report);
        }

        private void ProcessReplaceReject(int orderId, string text)
        {
            var record = orderRecords[orderId];

            pendingReplaceRecords.Remove(orderId);

            var report = MakeExecutionReport(record, ExecType.ReplaceRejected, record.Order.Status);
            report.Text = text;
            EmitExecutionReport(report);
        }

        private const string CATEGORY_HISTORICAL = "Settings - Historical Data";
        private const string DEFAULT_WHAT_TO_SHOW = "TRADES";
        private const bool DEFAULT_USE_RTH = true;
        private const bool DEFAULT_INCLUDE_EXPIRED = false;

        [Category(CATEGORY_HISTORICAL), DefaultValue(DEFAULT_WHAT_TO_SHOW), Description("Determines the nature of data being extracted.")]
        public string WhatToShow { get; set; }

        [Category(CATEGORY_HISTORICAL), DefaultValue(DEFAULT_USE_RTH), Description("Determines whether to return all data available during the requested time span, or only data that falls within regular trading hours.")]
        public bool UseRTH { get; set; }

        [Category(CATEGORY_HISTORICAL), DefaultValue(DEFAULT_INCLUDE_EXPIRED), Description("If set to true, contract details requests and historical data queries can be performed pertaining to expired contracts.")]
        public bool IncludeExpired { get; set; }

        private Dictionary<int, HistoricalDataRecord> historicalDataRecords;
        private Dictionary<string, int> historicalDataIds;

        private object sync;

        private void IHistoricalDataProvider_Init()
        {
            WhatToShow = DEFAULT_WHAT_TO_SHOW;
            UseRTH = DEFAULT_USE_RTH;
            IncludeExpired = DEFAULT_INCLUDE_EXPIRED;
            historicalDataRecords = new Dictionary<Int32, HistoricalDataRecord>();
            historicalDataIds = new Dictionary<string, Int32>();
            sync = new object();
        }

        private void IHistoricalDataProvider_Connected()
        {
        }

        private void IHistoricalDataProvider_Disconnected()
        {
            lock (sync)
            {
                foreach (var item in historicalDataRecords.Values)
                {
                    EmitHistoricalDataEnd(item.Request.RequestId, RequestResult.Rejected, "Interrupted by disconnect.");
                }
                historicalDataRecords.Clear();
                historicalDataIds.Clear();
            }
        }

        private void IHistoricalDataProvider_Error(int id, int code, string message)
        {
            HistoricalDataRecord record;
            if (historicalDataRecords.TryGetValue(id, out record))
            {
                switch (code)
                {
                    case 162:// "HMDS Query Returned no data"    
                    case 200:// "No security definition has been found for the request.",
                    case 321:// "Server error when validating an API client request.",
                        {
                            lock (sync)
                            {
                                historicalDataRecords.Remove(id);
                                historicalDataIds.Remove(record.Request.RequestId);
                            }
                            EmitHistoricalDataEnd(record.Request.RequestId, RequestResult.Rejected, message);
                        }
                        break;
                }
            }
        }

        protected override void Send(HistoricalDataSingleInstrumentRequest request)
        {
            if (this.Status != ProviderStatus.Connected)
            {
                EmitHistoricalDataEnd(request.RequestId, RequestResult.Rejected, "Provider is not connected.");
            }
            else
            {
                var msg = new MsgRequestHistoricalData();
                msg.TickerId = GetNextId();
                InitContract(msg.Contract, request.Instrument);
                msg.FormatDate = 1;                                     // 1 - yyyyMMMdd HH:mm:ss ; 2 - timestamp since epoch.
                // Note: special case for daily and weekly bars - "Specify the date in yyyyMMDD format. Time zone is allowed optionally." http://interactivebrokers.github.io/tws-api/historical_bars.html#hd_request
                if (this.WhatToShow != "ADJUSTED_LAST")
                {
                    msg.EndDateTime = request.DateTime2.ToString("yyyyMMdd HH:mm:ss");  // yyyyMMdd HH:mm:ss [TimeZone]
                }
                TimeSpan span = request.DateTime2 - request.DateTime1;
                if (span < TimeSpan.FromDays(1))
                {
                    msg.DurationStr = string.Format("{0} S", (int)span.TotalSeconds);   // S, D, W, M, Y
                }
                else if (span < TimeSpan.FromDays(365))
                {
                    msg.DurationStr = string.Format("{0} D", (int)span.TotalDays);      // S, D, W, M, Y
                }
                else
                {
                    msg.DurationStr = string.Format("{0} Y", (int)span.TotalDays/365);      // S, D, W, M, Y
                }

                if (request.DataType == HistoricalDataType.Bar)
                {
                    if (request.BarType.Value == BarType.Time)
                    {
                        switch (request.BarSize)
                        {
                            case 1:  msg.BarSize = "1 SECS"; break;     // Valid values: '1 secs', '5 secs', '10 secs', '15 secs', '30 secs', '1 min', '2 mins', '3 mins', '5 mins', '10 mins', '15 mins', '20 mins', '30 mins', '1 hour', '2 hours', '3 hours', '4 hours', '8 hours', '1 day', '1W', '1M'
                            case 5:  msg.BarSize = "5 SECS"; break;
                            case 10: msg.BarSize = "10 SECS"; break;
                            case 15: msg.BarSize = "15 SECS"; break;
                            case 30: msg.BarSize = "30 SECS"; break;
                            case 60: msg.BarSize = "1 MIN"; break;
                            case 120: msg.BarSize = "2 MINS"; break;
                            case 180: msg.BarSize = "3 MINS"; break;
                            case 300: msg.BarSize = "5 MINS"; break;
                            case 600: msg.BarSize = "10 MINS"; break;
                            case 900: msg.BarSize = "15 MINS"; break;
                            case 1800: msg.BarSize = "30 MINS"; break;
                            case 3600: msg.BarSize = "1 HOUR"; break;
                            case 7200: msg.BarSize = "2 HOURS"; break;
                            case 10800: msg.BarSize = "3 HOURS"; break;
                            case 14400: msg.BarSize = "4 HOURS"; break;
                            case 28800: msg.BarSize = "8 HOURS"; break;
                            case 86400: msg.BarSize = "1 DAY"; break;
                            default:
                                {
                                    EmitHistoricalDataEnd(request.RequestId, RequestResult.Rejected, string.Format("Unsupported bar size - {0}", request.BarSize));
                                    return;
                                }
                        }
                    }
                    else
                    {
                        EmitHistoricalDataEnd(request.RequestId, RequestResult.Rejected, string.Format("Unsupported data type - {0}", request.DataType));
                        return;
                    }
                }
                else
                {
                    EmitHistoricalDataEnd(request.RequestId, RequestResult.Rejected, string.Format("Unsupported data type - {0}", request.DataType));
                    return;
                }
                msg.WhatToShow = this.WhatToShow;
                msg.UseRTH = UseRTH;
                msg.Contract.IncludeExpired = IncludeExpired;   // Note: no dedicated setting in request.

                lock (sync)
                {
                    historicalDataRecords.Add(msg.TickerId, new HistoricalDataRecord(request));
                    historicalDataIds.Add(request.RequestId, msg.TickerId);
                }
                socket.SendMessage(msg);
            }
        }

        void IHistoricalDataProvider.Cancel(string requestId)
        {
            int tickerId;
            if (historicalDataIds.TryGetValue(requestId, out tickerId))
            {
                var record = historicalDataRecords[tickerId];
                lock (sync)
                {
                    historicalDataRecords.Remove(tickerId);
                    historicalDataIds.Remove(requestId);
                }

                var msg = new MsgCancelHistoricalData();
                msg.TickerId = tickerId;
                socket.SendMessage(msg);
                EmitHistoricalDataEnd(record.Request.RequestId, RequestResult.Cancelled, "Cancelled by request.");
            }
        }

        private void OnMessage(MsgHistoricalData message)
        {
            HistoricalDataRecord record;
            if (historicalDataRecords.TryGetValue(message.ReqId, out record))
            {
                lock (sync)
                {
                    historicalDataRecords.Remove(message.ReqId);
                    historicalDataIds.Remove(record.Request.RequestId);
                }

                string timeFormat;
                switch (record.Request.BarSize)
                {
                    case 86400: timeFormat = "yyyyMMdd"; break;     // 1 day
                    default: timeFormat = "yyyyMMdd  HH:mm:ss"; break;
                }

                var objects = new List<DataObject>();
                foreach (var item in message.Elements)
                {
                    DateTime dt = DateTime.ParseExact(item.Date, timeFormat, CultureInfo.InvariantCulture);
                    var bar = new Bar(dt, dt.AddSeconds(record.Request.BarSize.Value), record.Request.Instrument.Id, BarType.Time, record.Request.BarSize.Value,
                        item.Open, item.High, item.Low, item.Close, item.Volume, 0);
                    objects.Add(bar);
                }
                var data = new HistoricalData()
                {
                    RequestId = record.Request.RequestId,
                    Instrument = record.Request.Instrument,
                    Objects = objects.ToArray(),
                    TotalNum = objects.Count
                };
                EmitHistoricalData(data);
                EmitHistoricalDataEnd(record.Request.RequestId, RequestResult.Completed, (string)message.CompletedIndicator);
            }
        }
        private Dictionary<int, InstrumentDefinitionRecord> instrumentDefinitionRecords;

        private void IInstrumentProvider_Init()
        {
            instrumentDefinitionRecords = new Dictionary<int, InstrumentDefinitionRecord>();
        }

        private void IInstrumentProvider_Connected()
        {
            instrumentDefinitionRecords.Clear();
        }

        private void IInstrumentProvider_Disconnected()
        {
        }

        private void IInstrumentProvider_Error(int id, int code, string message)
        {
            InstrumentDefinitionRecord record;
            if (instrumentDefinitionRecords.TryGetValue(id, out record))
            {
                instrumentDefinitionRecords.Remove(id);
                EmitInstrumentDefinitionEnd(record.Request.Id, RequestResult.Rejected, message);
            }
        }

        public override void Send(InstrumentDefinitionRequest request)
        {
            if (this.Status != ProviderStatus.Connected)
            {
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.Rejected, "Provider is not connected.");
                return;
            }

            var msg = new MsgRequestContractData();
            msg.ReqId = GetNextId();
            msg.Contract.Symbol = request.FilterSymbol;
            msg.Contract.Exchange = request.FilterExchange;
            if (request.FilterType != null)
            {
                switch (request.FilterType.Value)
                {
                    case InstrumentType.Stock:
                    case InstrumentType.ETF:
                        msg.Contract.SecType = "STK";
                        break;
                    case InstrumentType.Future:
                        msg.Contract.SecType = "FUT";
                        break;
                    case InstrumentType.FutureOption:
                        msg.Contract.SecType = "FOP";
                        break;
                    case InstrumentType.Option:
                        msg.Contract.SecType = "OPT";
                        break;
                    case InstrumentType.Index:
                        msg.Contract.SecType = "IND";
                        break;
                    case InstrumentType.FX:
                        msg.Contract.SecType = "CASH";
                        break;
                    case InstrumentType.COMBO:
                        msg.Contract.SecType = "BAG";
                        break;
                    case InstrumentType.CFD:
                        msg.Contract.SecType = "CFD";
                        break;
                }
            }
            instrumentDefinitionRecords.Add(msg.ReqId, new InstrumentDefinitionRecord(request));

            socket.SendMessage(msg);
        }

        void IInstrumentProvider.Cancel(string requestId)
        {
        }

        private void OnMessage(MsgContractData message)
        {
            InstrumentDefinitionRecord record;
            if (instrumentDefinitionRecords.TryGetValue(message.ReqId, out record))
            {
                record.Responses.Add(message.ContractDetails);
            }
        }

        private void OnMessage(MsgContractDataEnd message)
        {
            InstrumentDefinitionRecord record;
            if (instrumentDefinitionRecords.TryGetValue(message.ReqId, out record))
            {
                instrumentDefinitionRecords.Remove(message.ReqId);

                var instrumentList = new List<Instrument>();
                foreach (var item in record.Responses)
                {
                    InstrumentType? type = null;
                    switch (item.Summary.SecType)
                    {
                        case "STK": type = InstrumentType.Stock; break;
                        case "FUT": type = InstrumentType.Future; break;
                        case "FOP": type = InstrumentType.FutureOption; break;
                        case "OPT": type = InstrumentType.Option; break;
                        case "IND": type = InstrumentType.Index; break;
                        case "CASH": type = InstrumentType.FX; break;
                        case "BAG": type = InstrumentType.COMBO; break;
                        case "CFD": type = InstrumentType.CFD; break;
                    }
                    if (type != null)
                    {
                        var instrument = new Instrument(type.Value, item.Summary.Symbol, "", CurrencyId.USD);
                        instrument.Exchange = item.Summary.Exchange;
                        instrument.CurrencyId = CurrencyId.GetId(item.Summary.Currency);
                        var altId = new AltId(id, string.Format("{0}|{1}", item.Summary.Symbol, item.Summary.ConId), item.Summary.Exchange, instrument.CurrencyId);
                        instrument.AltId.Add(altId);
                        double factor;
                        if (double.TryParse(item.Summary.Multiplier, NumberStyles.None, CultureInfo.InvariantCulture, out factor))
                        {
                            instrument.Factor = factor;
                        }
                        if (!string.IsNullOrEmpty(item.LongName))
                        {
                            instrument.Description = item.LongName;
                        }
                        DateTime expiry;
                        if (DateTime.TryParseExact(item.Summary.Expiry, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiry))
                        {
                            instrument.Maturity = expiry;
                        }
                        switch (item.Summary.Right)
                        {
                            case "P":
                                instrument.PutCall = PutCall.Put;
                                break;
                            case "C":
                                instrument.PutCall = PutCall.Call;
                                break;
                        }
                        if ((item.Summary.Strike != 0) && (item.Summary.Strike != Double.MaxValue))
                        {
                            instrument.Strike = item.Summary.Strike;
                        }
                        if (instrument.Type == InstrumentType.FX)
                        {
                            instrument.CCY1 = CurrencyId.GetId(item.Summary.Symbol);
                            instrument.CCY2 = instrument.CurrencyId;
                        }
                        instrumentList.Add(instrument);
                    }
                }
                var data = new InstrumentDefinition()
                {
                    RequestId = record.Request.Id,
                    ProviderId = id,
                    Instruments = instrumentList.ToArray(),
                    TotalNum = instrumentList.Count
                };
                EmitInstrumentDefinition(data);
                EmitInstrumentDefinitionEnd(record.Request.Id, RequestResult.Completed, string.Format("{0} instrument(s) found.", instrumentList.Count));
            }
        }

        private Dictionary<int, MarketDataRecord> marketDataRecords;
        private Dictionary<Instrument, int> marketDataIds;
        private Dictionary<int, MarketDepthRecord> marketDepthRecords;
        private Dictionary<Instrument, int> marketDepthIds;

        public override void Subscribe(Instrument instrument)
        {
            if (!marketDataIds.ContainsKey(instrument))
            {
                int tickerId = GetNextId();
                MarketDataRecord record = new MarketDataRecord(instrument);
                marketDataRecords.Add(tickerId, record);
                marketDataIds.Add(instrument, tickerId);
                var msg = new MsgRequestMarketData();
                msg.TickerId = tickerId;
                InitContract(msg.Contract, instrument);
                socket.SendMessage(msg);
            }
            if (!marketDepthIds.ContainsKey(instrument))
            {
                int tickerId = GetNextId();
                MarketDepthRecord record = new MarketDepthRecord(instrument);
                marketDepthRecords.Add(tickerId, record);
                marketDepthIds.Add(instrument, tickerId);
                var msg = new MsgRequestMarketDepth();
                msg.TickerId = tickerId;
                InitContract(msg.Contract, instrument);
                msg.NumRows = Int32.MaxValue;
                socket.SendMessage(msg);
            }
        }

        public override void Unsubscribe(Instrument instrument)
        {
            int tickerId;
            if (marketDataIds.TryGetValue(instrument, out tickerId))
            {
                marketDataRecords.Remove(tickerId);
                marketDataIds.Remove(instrument);
                var msg = new MsgCancelMarketData();
                msg.TickerId = tickerId;
                socket.SendMessage(msg);
            }
            if (marketDepthIds.TryGetValue(instrument, out tickerId))
            {
                marketDepthRecords.Remove(tickerId);
                marketDepthIds.Remove(instrument);
                var msg = new MsgCancelMarketDepth();
                msg.TickerId = tickerId;
                socket.SendMessage(msg);
            }
        }

        private void IMarketDataProvider_Init()
        {
            marketDataRecords = new Dictionary<int, MarketDataRecord>();
            marketDepthRecords = new Dictionary<int, MarketDepthRecord>();
            marketDataIds = new Dictionary<Instrument, int>();
            marketDepthIds = new Dictionary<Instrument, int>();
        }

        private void IMarketDataProvider_Connected()
        {
        }

        private void IMarketDataProvider_Disconnected()
        {
            marketDataRecords.Clear();
            marketDepthRecords.Clear();
            marketDataIds.Clear();
            marketDepthIds.Clear();
        }

        private void IMarketDataProvider_Error(int id, int code, string message)
        {
            if (code == 2121)
                return;
            MarketDataRecord record;
            if (marketDataRecords.TryGetValue(id, out record))
            {
                marketDataRecords.Remove(id);
                marketDataIds.Remove(record.Instrument);
            }
            MarketDepthRecord record2;
            if (marketDepthRecords.TryGetValue(id, out record2))
            {
                if (code == 317)
                {
                    OnMarketDepth(id, -1, 4/*removeLast*/, 1/*ask*/, 0, 0);
                    OnMarketDepth(id, -1, 4/*removeLast*/, 0/*bid*/, 0, 0);
                }
                else
                {
                    marketDepthRecords.Remove(id);
                    marketDepthIds.Remove(record2.Instrument);
                }
            }
        }

        private void OnMessage(MsgTickPrice message)
        {
            MarketDataRecord record;
            if (marketDataRecords.TryGetValue(message.TickerId, out record))
            {
                switch (message.TickType)
                {
                    case 1: record.Bid = message.Price; record.BidSize = message.Size; break; // BID
                    case 2: record.Ask = message.Price; record.AskSize = message.Size; break; // ASK
                    case 4: record.Last = message.Price; record.LastSize = message.Size; break; // LAST
                }
                OnMarketData(record, message.TickType);
            }
        }

        private void OnMessage(MsgTickSize message)
        {
            MarketDataRecord record;
            if (marketDataRecords.TryGetValue(message.TickerId, out record))
            {
                switch (message.TickType)
                {
                    case 0: record.BidSize = message.Size; break; // BID_SIZE
                    case 3: record.AskSize = message.Size; break; // ASK_SIZE
                    case 5: record.LastSize = message.Size; break; // LAST_SIZE
                }
                OnMarketData(record, message.TickType);
            }
        }

        private void OnMessage(MsgTickOptionComputation message)
        {
        }

        private void OnMessage(MsgTickString message)
        {
        }

        private void OnMessage(MsgMarketDepth message)
        {
        }

        private void OnMessage(Messages.MsgMarketDepthL2 message)
        {
        }

        private void OnMarketDepth(Int32 tickerId, Int32 position, Int32 operation, Int32 side, double price, Int32 size)
        {
            MarketDepthRecord record;
            if (!marketDepthRecords.TryGetValue(tickerId, out record))
                return;

            Level2Side adaptedSide;
            switch (side)
            {
                case 0:
                    adaptedSide = Level2Side.Ask;
                    break;

                case 1:
                    adaptedSide = Level2Side.Bid;
                    break;

                default:
                    OnError(string.Format("Unknown market depth side - {0}", side));
                    return;
            }

            Level2UpdateAction adaptedAction;
            switch (operation)
            {
                case 0:
                    adaptedAction = Level2UpdateAction.New;
                    break;

                case 1:
                    adaptedAction = Level2UpdateAction.Update;
                    break;

                case 2:
                    adaptedAction = Level2UpdateAction.Delete;
                    break;

                case 4:
                    adaptedAction = Level2UpdateAction.DeleteFrom;
                    break;

                default:
                    OnError(string.Format("Unknown market depth operation - {0}", operation));
                    return;
            }

            var level2Data = new Level2(framework.Clock.DateTime, id, record.Instrument.Id, price, size, adaptedSide, adaptedAction, position);
            var level2Update = new Level2Update(framework.Clock.DateTime, id, record.Instrument.Id, new Level2[] { level2Data });
            EmitData(level2Update);
        }

        private void OnMarketData(MarketDataRecord record, int tickType)
        {
            switch (tickType)
            {
                case 0:
                case 1: // BID - #1
                    var bid = new Bid(framework.Clock.DateTime, id, record.Instrument.Id, record.Bid, record.BidSize);
                    EmitData(bid);
                    break;

                case 2:
                case 3: // ASK - #2
                    var ask = new Ask(framework.Clock.DateTime, id, record.Instrument.Id, record.Ask, record.AskSize);
                    EmitData(ask);
                    break;

                case 4:
                case 5: // LAST - #4
                    var last = new Trade(framework.Clock.DateTime, id, record.Instrument.Id, record.Last, record.LastSize);
                    EmitData(last);
                    break;

                default:
                    break;
            }
        }
    }
}
