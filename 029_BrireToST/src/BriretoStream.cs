/*
 * Talks to a stream server over a single TCP connection. OnConnect opens the socket, starts
 * ThreadRun on a background thread and sends a login. Each message sent by the methods here goes
 * through SendEvent, which serializes it into a reusable memory buffer under a lock and copies the
 * bytes to the socket. Market data subscriptions take request ids from an atomic counter, are
 * recorded in subscriptionById and take their routes from a DA token in the instrument formula.
 * Order commands have their ids translated through orderIdMap before they go out.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace BrireTo.ST {
    public partial class BriretoStream : Provider, IDataProvider, IExecutionProvider, IInstrumentProvider {
        #region Variables
        // Table Settings
        internal String host = "localhost";
        internal String username = "BrireTo";
        internal String password = "BrireTo";
        internal String account = string.Empty;
        internal String productName = "Brireto Stream";
        internal Int32 port = 2001;

        // Internal Connection Properties
        internal TcpClient client;
        internal Stream stream;
        internal BinaryReader reader;
        internal BinaryWriter writer;
        internal MemoryStream stream_;
        internal BinaryWriter writer_;

        /// <summary>
        /// The counter is incremented before use, so the first request id handed out is 2.
        /// </summary>
        private int subscriptionId = 1;
        /// <summary>
        /// Holds each subscription created by GetSubscription, indexed by its request id.
        /// Unsubscribe builds its own subscription and does not touch this table.
        /// </summary>
        private IdArray<Subscription> subscriptionById = new IdArray<Subscription>(1000);

        /// <summary>
        /// Only the most recent instrument definition request is kept; sending another one replaces
        /// it.
        /// </summary>
        private InstrumentDefinitionRequest latestRequest;

        /// <summary>
        /// Translates framework order ids into the ids used on this connection for outgoing
        /// execution commands.
        /// </summary>
        private OrderIdMap orderIdMap = new OrderIdMap();

        [Browsable(false)]
        public String[] Accounts { get; private set; } = new string[0];
        #endregion

        #region Provider Properties
        [Category("Settings - Network")]
        public String Host {
            get { return host; }
            set { host = value; }
        }

        [Category("Settings - Network")]
        public Int32 Port {
            get { return port; }
            set { port = value; }
        }

        [Category("Settings - Login")]
        public String Username {
            get { return username; }
            set { username = value; }
        }

        [Category("Settings - Login")]
        [PasswordPropertyText(true)]
        public String Password {
            get { return password; }
            set { password = value; }
        }

        [Category("Settings - Login")]
        [Editor("TorleTor.Design.BriretoStreamAccountEditor, TorleTor",
            "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public String Account {
            get { return account; }
            set { account = value; }
        }
        #endregion

        public BriretoStream(Framework framework)
            : base(framework) {
            // provider properties
            id = 47;
            name = "Brireto Stream";
            description = "Brireto Stream";
            url = "https://www.stream-vendor.example/stream/";

            CheckProductName();
        }

        protected override void OnConnect() {
            // A disabled provider ignores connect requests, and a call made while the provider is
            // not disconnected does nothing.
            if (!enabled) return;
            if (IsDisconnected) {
                Thread Thread = null;
                try {
                    Status = ProviderStatus.CONNECTING;

                    // The constructor connects synchronously, so an unreachable host throws here
                    // before any thread exists, and control goes straight to the catch block.
                    client = new TcpClient(host, port);
                    // NoDelay turns off Nagle batching, so small messages are sent immediately.
                    client.NoDelay = true;
                    stream = client.GetStream();
                    reader = new BinaryReader(stream);
                    writer = new BinaryWriter(stream);
                    // This is the scratch buffer that SendEvent serializes into. It must exist
                    // before the first SendEvent call, which is the login below.
                    stream_ = new MemoryStream();
                    writer_ = new BinaryWriter(stream_);

                    Thread = new Thread(ThreadRun);
                    // As a background thread, ThreadRun does not keep the process alive on exit.
                    Thread.IsBackground = true;
                    Thread.Start();

                    // Status stays CONNECTING after the login is sent; this method does not set
                    // CONNECTED.
                    OnLogin login = new OnLogin(DateTime.Now);

                    login.ProductName = productName;
                    login.UserName = username;
                    login.Password = password;
                    login.Account = account;
                    SendEvent(login);
                }
                catch (Exception e) {
                    EmitError(e.Message);
                    // Waits at most one second for the background thread and only logs if it is
                    // still running. Status becomes CONNECTING_FAILED either way.
                    if (Thread != null && !Thread.Join(TimeSpan.FromSeconds(1)))
                        Console.WriteLine(DateTime.Now.ToString() + " BriretoStream thread is not stopped");
                    Status = ProviderStatus.CONNECTING_FAILED;
                }
            }
        }

        protected override void OnDisconnect() {
            // Only a connected provider sends the logout. The socket is not closed here, and
            // Status is left at DISCONNECTING.
            if (IsConnected) {
                Status = ProviderStatus.DISCONNECTING;
                OnLogout OnLogout = new OnLogout(DateTime.Now);
                OnLogout.ProductName = "BrireTo";
                OnLogout.UserName = username;
                OnLogout.Reason = "Disconnect by user";
                SendEvent(OnLogout);
            }
        }

        public override void Subscribe(Instrument instrument) {
            // When not connected, the call is only logged: no request id is used and nothing is
            // queued for later.
            if (!IsConnected) {
                Console.WriteLine("BriretoStream::Subscribe error. Provider is not connected. Can not subscribe to market data for instrument " + instrument);
                return;
            }
            Subscription subscription = GetSubscription(instrument);
            SendEvent(new OnSubscribe(subscription));
        }

        /// <summary>
        /// Builds and records the subscription the same way Subscribe does, then clears its Symbol
        /// before sending. The cleared object is the one stored in subscriptionById, so the table
        /// also holds an empty symbol for this request id.
        /// </summary>
        public void FakeSubscribe(Instrument instrument) {
            if (!IsConnected) {
                Console.WriteLine("BriretoStream::Subscribe error. Provider is not connected. Can not subscribe to market data for instrument " + instrument);
                return;
            }
            Subscription subscription = GetSubscription(instrument);
            OnSubscribe onSubscribe = new OnSubscribe(subscription);
            // Workaround to allow ORDER_ROUTER Provider to still receive OnOrderBook and OnMarketData events
            subscription.Symbol = string.Empty;
            SendEvent(onSubscribe);
        }

        private Subscription GetSubscription(Instrument instrument) {
            int providerId = -1;
            int routeId = -1;
            // Interlocked keeps request ids unique when subscriptions come from several threads at
            // once.
            int requestId = Interlocked.Increment(ref subscriptionId);

            // If the formula has no DA token, both ids stay -1.
            ParseRoutes(instrument, ref providerId, ref routeId);

            Subscription subscription = new Subscription();
            subscription.RequestId = requestId;
            subscription.Symbol = instrument.Symbol;
            subscription.Instrument = instrument;
            subscription.ProviderId = providerId;
            subscription.RouteId = routeId;

            // The stored object is the same one returned to the caller, so later changes such as
            // FakeSubscribe clearing the symbol show up in the table.
            subscriptionById[requestId] = subscription;

            return subscription;
        }

        public override void Unsubscribe(Instrument instrument) {
            if (!IsConnected) {
                Console.WriteLine("BriretoStream::Unsubscribe error. Provider is not connected. Can not unsubscribe to market data for instrument " + instrument);
                return;
            }
            // No request id is assigned and the stored subscription is neither looked up nor
            // removed; the server gets only the symbol, instrument and routes.
            int providerId = -1;
            int routeId = -1;
            ParseRoutes(instrument, ref providerId, ref routeId);

            Subscription subscription = new Subscription();
            subscription.Symbol = instrument.Symbol;
            subscription.Instrument = instrument;
            subscription.ProviderId = providerId;
            subscription.RouteId = routeId;
            SendEvent(new OnUnsubscribe(subscription));
        }

        public override void Send(Command_ command) {
            SendEvent(command);
        }

        public override void Send(ExecutionCommand command) {
            // Only three command types are handled. Any other ExecutionCommand type falls through
            // the switch, so nothing is sent and nothing is rejected.
            switch (command.Type) {
                case ExecutionCommandType.NewOrderSingle: {
                        // The outgoing copy carries the remote id while the caller's command keeps
                        // its local id. GetNextRemoteId throws if the local id is already mapped,
                        // for example on a second NewOrderSingle for the same order.
                        ExecutionCommand remoteCommand = new ExecutionCommand(command);
                        remoteCommand.OrderId = orderIdMap.GetNextRemoteId(command.OrderId);
                        SendEvent(remoteCommand);
                        break;
                    }
                case ExecutionCommandType.CancelOrder:
                case ExecutionCommandType.ReplaceOrder: {
                        int remoteOrderId;

                        // Cancel and replace only work for orders first sent through this
                        // provider. Any other order is rejected locally, with its id in the
                        // message.
                        if (orderIdMap.TryGetRemoteId(command.OrderId, out remoteOrderId)) {
                            ExecutionCommand remoteCommand = new ExecutionCommand(command);
                            remoteCommand.OrderId = remoteOrderId;
                            SendEvent(remoteCommand);
                        } else {
                            Reject(command, String.Format("Unknown OrderId={0}", command.OrderId));
                        }

                        break;
                    }
            }
        }

        private void SendEvent(Event e) {
            // The lock keeps concurrent senders from mixing bytes in the shared buffer and on the
            // socket.
            lock (this) {
                Console.WriteLine(DateTime.Now.ToString() + " BriretoStream Sending event : " + e);
                framework.StreamerManager.Serialize(writer_, e);
                // Only this event's bytes are written. If it serializes to 37 bytes, Position is
                // 37 and 37 bytes go out. Resetting Position to 0 lets the next event overwrite
                // the buffer from the start. The buffer can hold leftover bytes from a larger
                // earlier event, so Position is used rather than the buffer size.
                stream.Write(stream_.GetBuffer(), 0, (int)stream_.Position);
                stream_.Position = 0;
            }
        }

        private void ParseRoutes(Instrument instrument, ref int DataAlgorithmId, ref int RouteId) {
            // Example: for a formula containing DA(3, 7), da_index points just after the opening
            // parenthesis and to_index at the closing one. The text "3, 7" splits into "3" and "
            // 7", and after trimming DataAlgorithmId is 3 and RouteId is 7.
            if (instrument.Formula.Contains("DA(")) {
                int da_index = instrument.Formula.IndexOf("DA(") + 3;
                int to_index = instrument.Formula.IndexOf(")", da_index);

                String[] routeIds = instrument.Formula.Substring(da_index, to_index - da_index).Split(',');
                routeIds[0] = routeIds[0].Trim();
                routeIds[1] = routeIds[1].Trim();

                DataAlgorithmId = int.Parse(routeIds[0]);
                RouteId = int.Parse(routeIds[1]);
            }
        }

        private void CheckProductName() {
            String productName = AssemblyHelper.ProductName();
            // The product name is replaced only when the host assembly reports exactly
            // "BriretoGUI".
            if (productName != null && productName == "BriretoGUI")
                this.productName = productName;
        }

        public override void Send(InstrumentDefinitionRequest request) {
            // When not connected, the request ends at once as FAILED and is not retried.
            if (!IsConnected)
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.FAILED, "Provider Not Connected");
            else {
                latestRequest = request;
                // A generic command is sent instead of the request itself; the request is only
                // kept in latestRequest.
                Command_ cmd = new Command_(1);
                SendEvent(cmd);
            }
        }

        public override void Cancel(string requestId) {
            // Cancel only logs a message; latestRequest is left unchanged.
            Console.WriteLine("BriretoStream::Cancel InstrumentDefinitionRequest not implemented");
        }
    }
}
