/*
 * Defines the provider contracts the framework uses for market data, execution, instrument
 * definitions and historical data, together with a base class that concrete providers extend, a
 * registry that holds them, and a store for per-order provider notes. A derived provider overrides
 * OnConnect/OnDisconnect and sets Status. The Status setter then notifies the event dispatcher and
 * runs OnConnected, which replays the stored order infos and, on the first connection only, links
 * the orders that were already active. Incoming data, errors and reports leave through the Emit
 * methods, which stamp the framework clock's time and the provider id where needed and hand the
 * result to the event manager. ProviderManager keeps its list under a lock, hands out copies, and
 * saves and loads each provider's settings as an XML file named after its id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BrireTo
{
    /// <summary>
    /// Id is the key ProviderManager uses to find, replace and save a provider, so only one
    /// provider per id stays registered.
    /// </summary>
    public interface IProvider
    {
        byte Id { get; set; }
        string Name { get; }
        string Description { get; }
        string Url { get; }
        ProviderStatus Status { get; }
        bool IsConnected { get; }
        bool Enabled { get; set; }
        void Connect();
        /// <summary>
        /// Returns whether the provider is connected once the wait ends, so false means the timeout
        /// ran out first.
        /// </summary>
        bool Connect(int timeout);
        void Disconnect();
    }

    public interface IDataProvider : IProvider
    {
        void Subscribe(Instrument instrument);
        void Unsubscribe(Instrument instrument);
    }

    public interface IExecutionProvider : IProvider
    {
        void Send(ExecutionCommand command);
    }

    /// <summary>
    /// Cancel takes the id of an earlier request; the base Provider treats it as a no-op.
    /// </summary>
    public interface IInstrumentProvider : IProvider
    {
        void Send(InstrumentDefinitionRequest request);
        void Cancel(string requestId);
    }

    public interface IHistoricalDataProvider : IProvider
    {
        void Send(HistoricalDataRequest request);
        void Cancel(string requestId);
    }

    public class ProviderEventArgs : EventArgs
    {
        public ProviderEventArgs(IProvider provider)
        {
            Provider = provider;
        }

        public IProvider Provider { get; private set; }
    }

    public delegate void ProviderEventHandler(object sender, ProviderEventArgs args);

    /// <summary>
    /// Base of the data, execution, instrument and historical data providers. A derived provider
    /// sets id, name, description and url, does its work in OnConnect/OnDisconnect, Subscribe,
    /// Send... and hands what it receives to the framework through the Emit methods.
    /// </summary>
    public class Provider : IProvider
    {
        /// <summary>
        /// A byte, so it has 256 possible values. It goes into every ProviderError, and into
        /// execution reports and instrument definitions that arrive with ProviderId 0.
        /// </summary>
        protected byte id;
        protected string name;
        protected string description;
        protected string url;
        /// <summary>
        /// May be null: every use below is guarded by ?. or a null check. Without a framework,
        /// emitted events are dropped and Now falls back to the machine clock.
        /// </summary>
        protected Framework framework;
        protected bool enabled = true;
        /// <summary>
        /// Copied from the framework once, at construction. With no framework it is null, and
        /// OnConnected then skips the order-info replay.
        /// </summary>
        protected BrireTo.ProviderStorage.IProviderStorage providerStorage;
        protected readonly object sync = new object();

        /// <summary>
        /// Starts as Disconnected, so setting Disconnected first is a no-op and raises no events.
        /// </summary>
        private ProviderStatus status = ProviderStatus.Disconnected;

        protected Provider(Framework framework)
        {
            this.framework = framework;
            this.providerStorage = framework?.ProviderStorage;
        }

        [Category("Information"), ReadOnly(true)]
        public byte Id
        {
            get { return id; }
            set { id = value; }
        }

        [Category("Information"), ReadOnly(true)]
        public string Name => name;

        [Category("Information"), ReadOnly(true)]
        public string Description => description;

        [Category("Information"), ReadOnly(true)]
        public string Url => url;

        [Browsable(false)]
        public Framework Framework => framework;

        [Category("Information")]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Setting a new status raises the framework's ProviderStatusChanged (and
        /// ProviderConnected/ProviderDisconnected), then OnConnected/OnDisconnected.
        /// </summary>
        [Browsable(false)]
        public ProviderStatus Status
        {
            get { return status; }
            set
            {
                // Repeating the current status raises nothing and does not rerun OnConnected, so
                // stored infos are not replayed twice for one connection.
                if (status == value)
                    return;
                // the orders to link are those active before the connection, not one sent through it meanwhile
                if (value == ProviderStatus.Connected && framework != null && !activeOrdersLinked)
                    ordersToLink = framework.OrderManager.Orders.Where(p => !p.IsDone && p.Provider == this).ToArray();
                // The field is set before dispatching, so handlers that read IsConnected or Status
                // already see the new value.
                status = value;
                framework?.EventManager?.Dispatcher?.OnProviderStatusChanged(this);
                // OnConnected runs before ProviderConnected is dispatched, so by the time its
                // listeners hear of the connection the order infos and active orders have already
                // been handed over. Connecting and Disconnecting only raise ProviderStatusChanged.
                if (value == ProviderStatus.Connected)
                {
                    OnConnected();
                    framework?.EventManager?.Dispatcher?.OnProviderConnected(this);
                }
                else if (value == ProviderStatus.Disconnected)
                {
                    // Same order on the way down: the provider's own cleanup hook runs before
                    // ProviderDisconnected is dispatched.
                    OnDisconnected();
                    framework?.EventManager?.Dispatcher?.OnProviderDisconnected(this);
                }
            }
        }

        [Browsable(false)]
        public bool IsConnected => Status == ProviderStatus.Connected;

        [Browsable(false)]
        public bool IsConnecting => Status == ProviderStatus.Connecting;

        [Browsable(false)]
        public bool IsDisconnected => Status == ProviderStatus.Disconnected;

        [Browsable(false)]
        public bool IsDisconnecting => Status == ProviderStatus.Disconnecting;

        public void Connect()
        {
            // Returns as soon as OnConnect does. The base version sets Connected at once, while a
            // derived one may set it later from another thread.
            OnConnect();
        }

        /// <summary>
        /// Connects and waits up to the timeout (milliseconds) for the connected status.
        /// </summary>
        public bool Connect(int timeout)
        {
            Connect();
            // Polls the wall clock about every 10 ms and blocks the calling thread. For example, a
            // timeout of 500 waits at most about half a second. A timeout of 0 or less skips the
            // loop and reports the status as it stands right after Connect.
            var until = DateTime.Now.AddMilliseconds(timeout);
            while (!IsConnected && DateTime.Now < until)
                System.Threading.Thread.Sleep(10);
            return IsConnected;
        }

        public void Disconnect()
        {
            OnDisconnect();
        }

        /// <summary>
        /// The base connects at once; derived providers connect for real and set Status.
        /// </summary>
        protected virtual void OnConnect()
        {
            Status = ProviderStatus.Connected;
        }

        protected virtual void OnDisconnect()
        {
            Status = ProviderStatus.Disconnected;
        }

        /// <summary>
        /// Only ever set to true, in OnConnected, so linking runs at most once for the life of this
        /// provider object.
        /// </summary>
        private bool activeOrdersLinked;
        /// <summary>
        /// Holds the snapshot taken in the Status setter until OnConnected consumes it and sets it
        /// back to null.
        /// </summary>
        private Order[] ordersToLink;

        /// <summary>
        /// Called once the status became Connected: hands the stored order infos to the provider
        /// and, at its first connection, links the orders that are still active (those it sends
        /// later it keeps itself across reconnections; 020 and 021 refuse an order linked twice).
        /// </summary>
        protected virtual void OnConnected()
        {
            // Runs on every transition to Connected, not just the first. Infos are filtered by
            // this provider's id, which is widened from byte to int. An empty result skips the
            // hook.
            if (providerStorage != null)
            {
                var infos = providerStorage.GetOrderInfos(id);
                if (infos.Length > 0)
                    OnGetOrdersInfo(infos);
            }
            if (ordersToLink != null)
            {
                // The flag is set before the loop, and the array is cleared after it. A later
                // reconnection therefore finds no snapshot and links nothing again.
                activeOrdersLinked = true;
                foreach (var order in ordersToLink)
                    OnLinkActiveOrder(order);
                ordersToLink = null;
            }
        }

        protected virtual void OnDisconnected()
        {
        }

        public virtual void Clear()
        {
        }

        public virtual void OnGetOrdersInfo(ProviderOrderInfo[] infos)
        {
        }

        protected virtual void OnLinkActiveOrder(Order order)
        {
        }

        public virtual void Subscribe(Instrument instrument)
        {
        }

        public virtual void Unsubscribe(Instrument instrument)
        {
        }

        /// <summary>
        /// A provider that doesn't execute still answers every command, so the sender is never left
        /// without an execution report.
        /// </summary>
        public virtual void Send(ExecutionCommand command)
        {
            Reject(command, "The provider does not execute orders");
        }

        public virtual void Send(Command_ command)
        {
        }

        /// <summary>
        /// Single-instrument requests go to Send(HistoricalDataSingleInstrumentRequest).
        /// </summary>
        public virtual void Send(HistoricalDataRequest request)
        {
            // The pattern match picks the overload by runtime type, so the protected
            // single-instrument Send is called. Every other request type gets a Rejected end right
            // away, so the requester always receives a HistoricalDataEnd.
            if (request is HistoricalDataSingleInstrumentRequest single)
                Send(single);
            else
                EmitHistoricalDataEnd(request.RequestId, RequestResult.Rejected, "Request type not supported");
        }

        protected virtual void Send(HistoricalDataSingleInstrumentRequest request)
        {
            EmitHistoricalDataEnd(request.RequestId, RequestResult.Rejected, "Historical data not supported");
        }

        public virtual void Send(InstrumentDefinitionRequest request)
        {
            // RequestInstrumentDefinitions is the override point. The request's Id serves as the
            // request id of the end event.
            RequestInstrumentDefinitions(request);
        }

        public virtual void RequestInstrumentDefinitions(InstrumentDefinitionRequest request)
        {
            EmitInstrumentDefinitionEnd(request.Id, RequestResult.Rejected, "Instrument definitions not supported");
        }

        public virtual void Cancel(string requestId)
        {
        }

        #region Emit

        /// <summary>
        /// Every Emit timestamp comes from here. It is the framework clock's time, which in a
        /// simulation follows the data rather than the wall clock.
        /// </summary>
        protected DateTime Now => framework != null ? framework.Clock.DateTime : DateTime.Now;

        /// <summary>
        /// A provider's own (external) data goes to the framework outside a simulated run: a back
        /// test or an optimisation runs on the data simulator's series alone, also after a Stop
        /// until its strategy has stopped.
        /// </summary>
        public void EmitData(DataObject data, bool external = true)
        {
            // Example: during a simulation with the event manager stopped but the strategy still
            // running, external data is dropped; once both are Stopped, it passes. Data emitted
            // with external false always passes, and so does everything outside a simulation.
            if (external && framework != null && framework.StrategyManager.IsSimulation
                && (framework.EventManager.Status != EventManagerStatus.Stopped || framework.StrategyManager.Status != StrategyStatus.Stopped))
                return;
            framework?.EventManager.OnEvent(data);
        }

        public void EmitProviderError(ProviderError error)
        {
            framework?.EventManager.OnEvent(error);
        }

        public void EmitError(string text)
        {
            EmitProviderError(new ProviderError(Now, ProviderErrorType.Error, id, text));
        }

        public void EmitError(Exception exception)
        {
            // Only the message travels on; the exception type and stack trace are not kept.
            EmitError(exception.Message);
        }

        public void EmitError(string format, params object[] args)
        {
            EmitError(string.Format(format, args));
        }

        public void EmitError(int errorId, int code, string text)
        {
            EmitProviderError(new ProviderError(Now, ProviderErrorType.Error, id, errorId, code, text));
        }

        public void EmitWarning(string text)
        {
            EmitProviderError(new ProviderError(Now, ProviderErrorType.Warning, id, text));
        }

        public void EmitMessage(string text)
        {
            EmitProviderError(new ProviderError(Now, ProviderErrorType.Message, id, text));
        }

        public void EmitAccountData(AccountData data)
        {
            framework?.EventManager.OnEvent(data);
        }

        public void EmitExecutionReport(ExecutionReport report, bool queued = true)
        {
            // 0 counts as unset and is replaced with this provider's id. A report that already
            // carries another id keeps it.
            if (report.ProviderId == 0)
                report.ProviderId = id;
            framework?.EventManager.OnEvent(report);
        }

        public void EmitHistoricalData(HistoricalData data)
        {
            framework?.EventManager.OnEvent(data);
        }

        public void EmitHistoricalDataEnd(string requestId, RequestResult result, string text)
        {
            // The end carries the framework time and the request id, which the requester uses to
            // match it to its request.
            framework?.EventManager.OnEvent(new HistoricalDataEnd { DateTime = Now, RequestId = requestId, Result = result, Text = text });
        }

        public void EmitInstrumentDefinition(InstrumentDefinition definition)
        {
            // Same defaulting rule as execution reports, but definitions go through the event
            // manager's dedicated OnInstrumentDefinition rather than OnEvent.
            if (definition.ProviderId == 0)
                definition.ProviderId = id;
            framework?.EventManager.OnInstrumentDefinition(definition);
        }

        public void EmitInstrumentDefinitionEnd(string requestId, RequestResult result, string text)
        {
            framework?.EventManager.OnInstrumentDefinitionEnd(new InstrumentDefinitionEnd { RequestId = requestId, Result = result, Text = text });
        }

        public void EmitInstrumentDefinitionEnd(InstrumentDefinitionEnd end)
        {
            framework?.EventManager.OnInstrumentDefinitionEnd(end);
        }

        /// <summary>
        /// Answers a command the provider cannot carry out with a rejecting execution report.
        /// </summary>
        public void Reject(ExecutionCommand command, string text)
        {
            // The order fields are copied from the command, so the report describes the order
            // exactly as it was sent, even when command.Order is null.
            var report = new ExecutionReport(command.Order)
            {
                DateTime = Now,
                OrderId = command.OrderId,
                ClOrderId = command.ClOrderId,
                ProviderId = id,
                Text = text,
            };
            report.Instrument = command.Instrument;
            report.OrdQty = command.Qty;
            report.OrdType = command.OrdType;
            report.Side = command.Side;
            report.Price = command.Price;
            report.StopPx = command.StopPx;
            report.TimeInForce = command.TimeInForce;
            // A rejected cancel or replace leaves the order alive, so it reports the order's
            // current status (New if there is no order). For example, a cancel for a
            // PartiallyFilled order yields CancelReject with OrdStatus PartiallyFilled. Any other
            // command rejects the order itself, with LeavesQty 0.
            switch (command.Type)
            {
                case ExecutionCommandType.Cancel:
                    report.ExecType = ExecType.CancelReject;
                    report.OrdStatus = command.Order?.Status ?? OrderStatus.New;
                    break;
                case ExecutionCommandType.Replace:
                    report.ExecType = ExecType.ReplaceReject;
                    report.OrdStatus = command.Order?.Status ?? OrderStatus.New;
                    break;
                default:
                    report.ExecType = ExecType.Rejected;
                    report.OrdStatus = OrderStatus.Rejected;
                    report.LeavesQty = 0;
                    break;
            }
            // ProviderId is already set, so EmitExecutionReport only forwards the report.
            EmitExecutionReport(report);
        }

        #endregion

        public override string ToString()
        {
            // Returns whatever name the derived class set, which is null if it set none.
            return name;
        }
    }

    public class ProviderManager
    {
        private readonly Framework framework;
        /// <summary>
        /// Guarded by locking on the list itself. Every reader either copies it or searches it
        /// inside the lock.
        /// </summary>
        private readonly List<IProvider> providers = new List<IProvider>();

        public ProviderManager(Framework framework)
        {
            this.framework = framework;
        }

        public IList<IProvider> Providers
        {
            // Returns a copy on each call. Loops over it, as in DisconnectAll and SaveSettings,
            // cannot be disturbed by concurrent AddProvider or RemoveProvider, and changes to the
            // copy do not reach the registry.
            get { lock (providers) return providers.ToList(); }
        }

        private IDataSimulator dataSimulator;

        /// <summary>
        /// The provider that plays stored data back in a simulated run (made on first use).
        /// </summary>
        public IDataSimulator DataSimulator
        {
            // Created lazily on first read without a lock. Assigning the property replaces the
            // default before it is ever built.
            get { return dataSimulator ?? (dataSimulator = new BrireTo.Data.Simulators.RealtimeDataSimulator(framework)); }
            set { dataSimulator = value; }
        }

        private IExecutionSimulator executionSimulator;

        /// <summary>
        /// The provider that fills orders against the framework's own quotes (made on first use).
        /// </summary>
        public IExecutionSimulator ExecutionSimulator
        {
            get { return executionSimulator ?? (executionSimulator = new BrireTo.ExecutionSimulator(framework)); }
            set { executionSimulator = value; }
        }

        /// <summary>
        /// Adds a provider; one with the same id is replaced.
        /// </summary>
        public void AddProvider(IProvider provider)
        {
            lock (providers)
            {
                // Example: adding a provider with Id 3 while another provider with Id 3 is
                // registered removes the older one first.
                providers.RemoveAll(p => p.Id == provider.Id);
                providers.Add(provider);
            }
            // Raised after the lock is released, and raised for a replacement just as for a new
            // id.
            framework?.EventManager?.Dispatcher?.OnProviderAdded(provider);
        }

        public void RemoveProvider(IProvider provider)
        {
            // Removes by reference, and no event is dispatched.
            lock (providers) providers.Remove(provider);
        }

        public IProvider GetProvider(int id)
        {
            // The byte Id is compared with the int argument, so ids outside 0..255 never match.
            // Names are not unique, so the name lookup returns the earliest registered match.
            lock (providers) return providers.FirstOrDefault(p => p.Id == id);
        }

        public IProvider GetProvider(string name)
        {
            lock (providers) return providers.FirstOrDefault(p => p.Name == name);
        }

        public IDataProvider GetDataProvider(int id)
        {
            // Returns null both when no provider has the id and when the provider found is not a
            // data provider.
            return GetProvider(id) as IDataProvider;
        }

        public IDataProvider GetDataProvider(string name)
        {
            return GetProvider(name) as IDataProvider;
        }

        public IExecutionProvider GetExecutionProvider(int id)
        {
            return GetProvider(id) as IExecutionProvider;
        }

        public IExecutionProvider GetExecutionProvider(string name)
        {
            return GetProvider(name) as IExecutionProvider;
        }

        public void DisconnectAll()
        {
            foreach (var provider in Providers)
            {
                // Only providers that are fully connected are disconnected; those still connecting
                // are left alone.
                if (provider.IsConnected)
                    provider.Disconnect();
            }
        }

        /// <summary>
        /// Writes the providers' settings (public read/write properties with a string
        /// converter) to the configuration folder.
        /// </summary>
        public void SaveSettings()
        {
            foreach (var provider in Providers)
                SaveSettings(provider);
        }

        /// <summary>
        /// Writes one provider's settings (see SaveSettings()).
        /// </summary>
        public void SaveSettings(IProvider provider)
        {
            var folder = BrireTo.Installation.AppDataFolders.Config.FullName;
            // Creates the folder if it is missing. There is one file per id, so providers that
            // share an id share one settings file.
            System.IO.Directory.CreateDirectory(folder);
            var document = new BrireTo.Xml.ProviderSettingsXmlDocument();
            foreach (var property in provider.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                // Indexers and read-only or write-only properties are skipped, because they can't
                // be round-tripped by name.
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                    continue;
                var converter = TypeDescriptor.GetConverter(property.PropertyType);
                // A converter must work in both directions, or LoadSettings couldn't read the
                // value back. Invariant-culture strings keep numbers the same across locales.
                if (converter == null || !converter.CanConvertTo(typeof(string)) || !converter.CanConvertFrom(typeof(string)))
                    continue;
                var value = property.GetValue(provider, null);
                // Null values are not written, so after loading such a property keeps whatever
                // value the provider gives it by default.
                if (value != null)
                    document.Properties.Add(property.Name, property.PropertyType, converter.ConvertToInvariantString(value));
            }
            document.Save(System.IO.Path.Combine(folder, "provider." + provider.Id + ".xml"));
        }

        /// <summary>
        /// Reads back what SaveSettings wrote, for one provider.
        /// </summary>
        public void LoadSettings(IProvider provider)
        {
            var folder = BrireTo.Installation.AppDataFolders.Config.FullName;
            var path = System.IO.Path.Combine(folder, "provider." + provider.Id + ".xml");
            // A provider that has never been saved keeps its current values.
            if (!System.IO.File.Exists(path))
                return;
            var document = new BrireTo.Xml.ProviderSettingsXmlDocument();
            document.Load(path);
            foreach (BrireTo.Xml.PropertyXmlNode node in document.Properties)
            {
                // A saved name that no longer matches a writable property is ignored, so saved
                // files from a changed type still load.
                var property = provider.GetType().GetProperty(node.Name);
                if (property == null || !property.CanWrite)
                    continue;
                try
                {
                    property.SetValue(provider, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(node.Value), null);
                }
                catch (Exception e)
                {
                    // A value that fails to convert is reported on the console, and the remaining
                    // properties are still applied.
                    Console.WriteLine("ProviderManager::LoadSettings " + provider.Name + "." + node.Name + ": " + e.Message);
                }
            }
        }
    }
}

namespace BrireTo.ProviderStorage
{
    public interface IProviderStorage
    {
        void SaveOrderInfo(ProviderOrderInfo info);
        void DeleteOrderInfo(ProviderOrderInfo info);
        ProviderOrderInfo[] GetOrderInfos(int providerId);
    }

    /// <summary>
    /// Keeps the providers' order infos; with a path, they are also kept in a file (one line per
    /// info: provider id, order id, data, tab separated).
    /// </summary>
    public class ProviderOrderInfoStorage : IProviderStorage
    {
        private readonly string path;
        private readonly List<ProviderOrderInfo> infos = new List<ProviderOrderInfo>();

        /// <summary>
        /// Each line is split into at most three parts, so the data may itself contain tabs. For
        /// example, "3\t42\tab\tcd" loads as provider 3, order 42, data "ab\tcd". Lines that don't
        /// parse are skipped.
        /// </summary>
        public ProviderOrderInfoStorage(string path = null)
        {
            this.path = path;
            if (path != null && System.IO.File.Exists(path))
            {
                foreach (var line in System.IO.File.ReadAllLines(path))
                {
                    var items = line.Split(new[] { '\t' }, 3);
                    if (items.Length == 3 && int.TryParse(items[0], out int providerId) && int.TryParse(items[1], out int orderId))
                        infos.Add(new ProviderOrderInfo(providerId, orderId, items[2]));
                }
            }
        }

        public void SaveOrderInfo(ProviderOrderInfo info)
        {
            lock (infos)
            {
                // Provider id plus order id is the key, so saving again for the same order
                // replaces the earlier info.
                infos.RemoveAll(p => p.ProviderId == info.ProviderId && p.OrderId == info.OrderId);
                infos.Add(info);
                // Called inside the lock, so concurrent saves cannot interleave their file writes.
                // Each change rewrites the whole file.
                Flush();
            }
        }

        public void DeleteOrderInfo(ProviderOrderInfo info)
        {
            lock (infos)
            {
                infos.RemoveAll(p => p.ProviderId == info.ProviderId && p.OrderId == info.OrderId);
                Flush();
            }
        }

        public ProviderOrderInfo[] GetOrderInfos(int providerId)
        {
            // Returns a copy, so callers can iterate it while other threads save or delete.
            lock (infos) return infos.Where(p => p.ProviderId == providerId).ToArray();
        }

        private void Flush()
        {
            if (path == null)
                return;
            // Newlines in the data are replaced with spaces, so each info stays on one line, and
            // the data read back has spaces where it had newlines. Null data is written empty and
            // read back as an empty string.
            System.IO.File.WriteAllLines(path, infos.Select(p => p.ProviderId + "\t" + p.OrderId + "\t" + (p.Data ?? string.Empty).Replace('\n', ' ')));
        }
    }
}
