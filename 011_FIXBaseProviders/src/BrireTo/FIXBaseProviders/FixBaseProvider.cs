/*
 * Connects a QuickFIX connector to the framework's Provider model. Settings come from this
 * provider's properties, the DEFAULT section of a config file and each enabled session info, and
 * are merged into one SessionSettings. Connect checks the settings, builds the session map, hands
 * a copy to the application and then starts the connector on a worker task under the shared sync
 * lock; Disconnect stops the sessions and the connector the same way. The application's logon and
 * logout callbacks drive Status for initiators, and a logout nobody asked for causes a reconnect.
 * Sell-side subclasses pass incoming events through a login handshake to client ids, while taker
 * subclasses route them by session type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrireTo.FIXBaseProviders.Applications;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Items;
using BrireTo.FIXBaseProviders.Sessions;
using BrireTo.FIXBaseProviders.Xml;
using QuickFix;
using Dictionary = QuickFix.SettingsDictionary;

namespace BrireTo.FIXBaseProviders
{
    public abstract class FixBaseProvider : Provider
    {
        #region Protected fields

        protected readonly Framework Framework;

        protected readonly FixBaseApplication BaseApplication;

        protected readonly FixConnectionType ConnectionType;

        protected readonly FixConnector Connector;

        #endregion

        #region Fields

        /// <summary>
        /// Enabled sessions keyed by the SessionID built for them. InitSessions rebuilds it on each
        /// connect, and it is read only through SessionsDictionary, which hands out a copy.
        /// </summary>
        private Dictionary<SessionID, IBaseSessionInfo> _sessionsDictionary;

        /// <summary>
        /// Set by Disconnect until the next Connect, so a reconnect under way does not start the
        /// sessions again after the user's stop.
        /// </summary>
        private volatile bool _disconnectRequested;

        #endregion

        #region Settings

        [Category("Config")]
        public string BeginString { get; protected set; } = "FIX.4.4";

        [Category("Config")]
        [Editor("System.Windows.Forms.Design.FileNameEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public string DataDictionary { get; set; } = @"FIX\FIX44.xml";

        [Category("Config")]
        [Editor("System.Windows.Forms.Design.FileNameEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public string ConfigFile { get; set; } = @"FIX\fixconfig.cfg";

        // logging

        [Category("Logging")]
        [DisplayName("Enabled")]
        public bool LoggingEnabled { get; set; } = true;

        [Category("Logging")]
        [Editor("System.Windows.Forms.Design.FolderNameEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public string LogPath { get; set; } = @"logs";

        [Category("Logging")]
        public string LogMessageFilter { get; set; } = "W,X"; // W - warning, X - fatal

        // storage

        [Category("Storage")]
        public bool PersistMessages { get; set; } = true;

        [Category("Storage")]
        [Editor("System.Windows.Forms.Design.FolderNameEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public string StorePath { get; set; } = @"store";

        #endregion

        #region Creation

        /// <summary>
        /// The handlers are attached before Init runs, so any event the application raises during
        /// Init already reaches this provider. NewEvent and NewEventSync share one handler.
        /// </summary>
        protected FixBaseProvider(Framework framework, FixBaseApplication application, FixConnectionType connectionType) : base(framework)
        {
            Framework = framework;
            BaseApplication = application;
            ConnectionType = connectionType;
            Connector = new FixConnector(connectionType);

            BaseApplication.SessionsLoggedOn += Application_OnSessionsLoggedOn;
            BaseApplication.SessionsLoggedOut += Application_OnSessionsLoggedOut;
            BaseApplication.NewEvent += Application_OnNewEvent;
            BaseApplication.NewEventSync += Application_OnNewEvent;
            BaseApplication.Init(framework, this, connectionType);
        }

        /// <summary>
        /// If you want to handle to event(s) inside the connector just override this method
        /// </summary>
        /// <param name="e"></param>
        /// <param name="sessionId"></param>
        protected abstract void EmitEvent(Event e, SessionID sessionId);

        #endregion

        #region Connection

        /// <summary>
        /// Everything up to starting the connector runs on the caller's thread. It clears the stop
        /// flag, checks the settings and reports each error through EmitError, dropping back to
        /// Disconnected if there are any. Otherwise the sessions are built and passed to the
        /// application before the connector starts.
        /// </summary>
        protected override void OnConnect()
        {
            // start ...
            _disconnectRequested = false;
            Status = ProviderStatus.Connecting;

            var errors = VerifySettings();

            if (errors.Length > 0)
            {
                foreach (var error in errors)
                {
                    EmitError(error);
                }
                Status = ProviderStatus.Disconnected;
                return;
            }

            // Must come before AddSessions, because SessionsDictionary returns a copy of the map
            // that InitSessions fills here.
            InitSessions();
            // initialize applications („sessions”) before the connection established
            BaseApplication.AddSessions(SessionsDictionary);

            // The blocking connector start runs off the calling thread. Holding sync keeps it from
            // overlapping DisconnectInternal and the logon and logout handlers.
            Task.Run(() =>
            {
                lock (sync)
                {
                    ConnectInternal();
                }
            });
        }

        protected override void OnDisconnect()
        {
            // Set before anything else, so that a reconnect running in OnSessionsLoggedOut sees
            // the stop request and does not call ConnectInternal again.
            _disconnectRequested = true;
            Status = ProviderStatus.Disconnecting;

            Task.Run(() =>
            {
                lock (sync)
                {
                    DisconnectInternal();
                }
            });
        }

        /// <summary>
        /// Builds SessionSettings and starts the connector. Any exception is written to the console
        /// and answered with Disconnect. An acceptor counts as Connected as soon as the connector
        /// starts, while an initiator stays Connecting until OnSessionsLoggedOn reports a logon.
        /// </summary>
        protected void ConnectInternal()
        {
            try
            {
                var settings = GetSettings();

                Connector.Connect(BaseApplication, settings);
            }
            catch (Exception ex)
            {
                // some error when connecting
                Console.WriteLine($@"{DateTime.Now} {Name}::Start exception::{ex.Message}");

                // "logout"
                Disconnect();
                return;
            }

            if (ConnectionType == FixConnectionType.Acceptor)
            {
                // acceptor - started already
                Status = ProviderStatus.Connected;
            }
        }

        /// <summary>
        /// The application's sessions are stopped before the connector. A connector exception is
        /// only written to the console, so a failed connector stop still ends in Disconnected.
        /// </summary>
        protected void DisconnectInternal()
        {
            // stop your instances if they're running
            BaseApplication.DisconnectSessions();

            try
            {
                Connector.Disconnect();
            }
            catch (Exception ex)
            {
                Console.WriteLine($@"{DateTime.Now} {Name}::Stop exception::{ex.Message}");
            }

            // stopped already
            Status = ProviderStatus.Disconnected;
        }

        /// <summary>
        /// Checks if the provider is connected or not. If not emits Error event
        /// </summary>
        /// <returns>True if the provider is connected</returns>
        protected bool CheckIsConnected()
        {
            if (Status == ProviderStatus.Connected) return true;
            EmitError(@"Provider is not connected.");
            return false;
        }

        /// <summary>
        /// Only an initiator that is still Connecting moves to Connected. A logon that arrives
        /// after a stop has begun changes nothing, and neither does any logon on an acceptor, which
        /// ConnectInternal has already marked Connected.
        /// </summary>
        private void OnSessionsLoggedOn()
        {
            // process only initiator session
            if (ConnectionType != FixConnectionType.Initiator) return;
            if (Status != ProviderStatus.Connecting) return;

            Status = ProviderStatus.Connected;
        }

        /// <summary>
        /// For an initiator, a logout while Disconnecting or Disconnected only settles the status.
        /// Any other logout is treated as a lost link: the connector is torn down and started again
        /// inline, still holding the sync lock taken by the handler.
        /// </summary>
        private void OnSessionsLoggedOut()
        {
            // process only initiator session
            if (ConnectionType != FixConnectionType.Initiator) return;
            if (Status == ProviderStatus.Disconnecting || Status == ProviderStatus.Disconnected)
            {
                // manual stop -> don't continue
                Status = ProviderStatus.Disconnected;
                return;
            }

            // logout without a stop request = reconnect
            DisconnectInternal();
            // DisconnectInternal has left Status at Disconnected. If the user asked to stop during
            // the teardown, it stays that way instead of reconnecting.
            if (_disconnectRequested) return;
            Status = ProviderStatus.Connecting;
            ConnectInternal();
        }

        public override void Clear()
        {
            BaseApplication.Clear();
        }

        #endregion

        #region Application handlers

        private void Application_OnSessionsLoggedOn(object sender, EventArgs eventArgs)
        {
            // Status changes from the application's callbacks are made under sync, so they cannot
            // interleave with ConnectInternal or DisconnectInternal running on worker tasks.
            lock (sync)
            {
                OnSessionsLoggedOn();
            }
        }

        private void Application_OnSessionsLoggedOut(object sender, EventArgs eventArgs)
        {
            lock (sync)
            {
                OnSessionsLoggedOut();
            }
        }

        private void Application_OnNewEvent(object sender, Event e)
        {
            // Events whose sender is not a SessionID are dropped, and so are null events.
            // Everything else goes to the subclass's EmitEvent for routing.
            if (!(sender is SessionID id) || e == null) return;
            EmitEvent(e, id);
        }

        #endregion

        #region Sessions handling

        [Browsable(false)]
        public virtual Type SessionInfoType => typeof(IBaseSessionInfo);

        protected Dictionary<SessionID, IBaseSessionInfo> SessionsDictionary
        {
            get
            {
                // Creates an empty map on first use and returns a new Dictionary with the same
                // entries. Callers can enumerate the copy while InitSessions replaces the field,
                // and adding or removing entries in the copy does not reach the provider.
                lock (sync)
                {
                    if (_sessionsDictionary == null) _sessionsDictionary = new Dictionary<SessionID, IBaseSessionInfo>();

                    return new Dictionary<SessionID, IBaseSessionInfo>(_sessionsDictionary);
                }
            }
        }

        internal void InitSessions()
        {
            // When Sessions is null, the previous map is kept as it is.
            if (Sessions == null) return;

            // A fresh map holds only enabled sessions that GetSessionId can name. Each of them is
            // stamped with its SessionID, which GetSettings later needs. If two sessions yield the
            // same SessionID, the later one replaces the earlier in the map.
            _sessionsDictionary = new Dictionary<SessionID, IBaseSessionInfo>();
            foreach (var session in Sessions)
            {
                if (!session.Enabled) continue;
                var id = GetSessionId(session);
                if (id == null) continue;

                session.SessionId = id;
                _sessionsDictionary[id] = session;
            }
        }

        /// <summary>
        /// Only initiator session infos get an id, built from BeginString plus the sender and
        /// target comp ids; for example FIX.4.4, A and B make one id. Other session types return
        /// null and are left out of the map unless a subclass overrides this.
        /// </summary>
        protected virtual SessionID GetSessionId(IBaseSessionInfo sessionInfo)
        {
            if (!(sessionInfo is IInitiatorSessionInfo info)) return null;

            return new SessionID(BeginString, info.SenderCompID, info.TargetCompID);
        }

        /// <summary>
        /// Per-session settings for an initiator: the host and port to connect to, and the
        /// ResetSeqNumFlag applied to both the logout and the disconnect reset. Other session types
        /// return null, and GetSettings then skips them.
        /// </summary>
        protected virtual Dictionary GetSettingsDictionary(IBaseSessionInfo sessionInfo)
        {
            if (!(sessionInfo is IInitiatorSessionInfo info)) return null;

            var result = new Dictionary();
            result.SetString("SocketConnectHost", info.SocketConnectHost);
            result.SetLong("SocketConnectPort", info.SocketConnectPort);
            result.SetBool("ResetOnLogout", info.ResetSeqNumFlag);
            result.SetBool("ResetOnDisconnect", info.ResetSeqNumFlag);
            return result;
        }

        /// <summary>
        /// Returns the first FIX session match by the given sessionId
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        protected T GetSessionInfo<T>(SessionID sessionId) where T : IBaseSessionInfo
        {
            // The lookup runs against a copy of the map. A missing id or an entry of another type
            // returns default without emitting an error, unlike the SessionType overload.
            if (!SessionsDictionary.TryGetValue(sessionId, out var sessionInfo)) return default;
            if (!(sessionInfo is T info)) return default;
            return info;
        }

        protected T GetSessionInfo<T>(SessionType type) where T : IBaseSessionInfo
        {
            // Takes the first initiator session info with the requested Type, in the copy's
            // enumeration order, so if two sessions share a type only the first one found is used.
            // If none is found or it is not a T, an error is emitted and default is returned.
            var info = SessionsDictionary.Values.OfType<IInitiatorSessionInfo>().FirstOrDefault(sInfo => sInfo.Type == type);
            if (info is T) return (T)info;

            EmitError(string.Format("{0} session is not found.", type));
            return default;
        }

        #endregion

        #region Settings

        /// <summary>
        /// Port and SenderCompId are used only in acceptor mode, where VerifySettings checks them
        /// and GetSettingsDictionary writes them into the acceptor settings.
        /// </summary>
        [Category("Network")]
        [Browsable(false)]
        public virtual int Port { get; set; }

        [Category("Config")]
        [Browsable(false)]
        public virtual string SenderCompId { get; set; }

        /// <summary>
        /// Session infos edited in the UI, read on connect by VerifySettings and InitSessions. They
        /// are hidden here, and FixTakerProvider overrides the property to show them.
        /// </summary>
        [Category("Sessions")]
        [TypeConverter(typeof(Design.SessionsTypeConverter))]
        [Editor("TorleTor.Design.FIXBaseProviders.SessionInfoArrayEditor, TorleTor", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Browsable(false)] // for product only
        public virtual IBaseSessionInfo[] Sessions { get; set; }

        [Browsable(false)]
        public string SessionsXml
        {
            // A null Sessions serialises as an empty list, so the getter never passes null to
            // SessionSerializer.
            get => SessionSerializer.SessionsToXml(Sessions ?? new IBaseSessionInfo[0]);
            set => Sessions = Sessions != null ? SessionSerializer.SessionsFromXml(value) : null;
        }

        /// <summary>
        /// Returns array of validation error(s), or empty array (no validation error exists)
        /// </summary>
        protected virtual string[] VerifySettings()
        {
            var errors = new List<string>();

            // Acceptor mode needs its own comp id, a positive port and a DataDictionary file that
            // exists; a relative path is resolved against the process's current directory.
            if (ConnectionType == FixConnectionType.Acceptor)
            {
                if (string.IsNullOrEmpty(SenderCompId)) errors.Add("SenderCompId is not set");
                if (!System.IO.File.Exists(DataDictionary)) errors.Add("DataDictionary file not found");
                if (Port <= 0) errors.Add("Port is not set");
            }

            // When Sessions is null, no session checks run. Otherwise at least one session must be
            // enabled, and each enabled session's own errors are prefixed with its ToString; a
            // session printing as S1 with error E gives "S1::E".
            if (Sessions != null)
            {
                var enabled = new List<IBaseSessionInfo>();
                foreach (var session in Sessions)
                {
                    if (session.Enabled) enabled.Add(session);
                }
                if (enabled.Count == 0) errors.Add("You have to define at least one enabled session");
                else
                {
                    foreach (var session in enabled)
                    {
                        var sessionErrors = session.VerifySettings();
                        foreach (var sessionError in sessionErrors)
                        {
                            errors.Add($"{session}::{sessionError}");
                        }
                    }
                }
            }

            return errors.ToArray();
        }

        /// <summary>
        /// Starts from the provider-wide dictionary, merges in the config file's DEFAULT section,
        /// and sets the result as the default section. Each enabled session stamped by InitSessions
        /// then adds its own section; sessions without an id or without a settings dictionary get
        /// none.
        /// </summary>
        protected virtual SessionSettings GetSettings()
        {
            var dictionary = GetSettingsDictionary();
            dictionary.Merge(GetFileSettingsDictionary());

            var settings = new SessionSettings();
            settings.Set(dictionary);

            foreach (var sessionInfo in SessionsDictionary.Values)
            {
                if (!sessionInfo.Enabled || sessionInfo.SessionId == null) continue;
                var sessionDictionary = GetSettingsDictionary(sessionInfo);
                if (sessionDictionary == null) continue;
                settings.Set(sessionInfo.SessionId, sessionDictionary);
            }

            return settings;
        }

        /// <summary>
        /// Builds provider-wide settings. It sets the connection type, plus the comp id and
        /// listening port for an acceptor, then the begin string and the data dictionary. The log
        /// path and filter are added only while logging is enabled and each value is non-empty,
        /// followed by message persistence and the store path. Any other connection type gets no
        /// ConnectionType key.
        /// </summary>
        protected virtual Dictionary GetSettingsDictionary()
        {
            var result = new Dictionary();

            switch (ConnectionType)
            {
                // common parameters
                case FixConnectionType.Initiator:
                    {
                        result.SetString("ConnectionType", "initiator");
                    }
                    break;

                // the "acceptor server"
                case FixConnectionType.Acceptor:
                    {
                        result.SetString("ConnectionType", "acceptor");
                        result.SetString("SenderCompID", SenderCompId);
                        result.SetLong("SocketAcceptPort", Port);
                    }
                    break;
            }

            result.SetString("BeginString", BeginString);
            result.SetString("DataDictionary", DataDictionary);
            
            if (LoggingEnabled)
            {
                if (!string.IsNullOrEmpty(LogPath)) result.SetString("FileLogPath", LogPath);
                if (!string.IsNullOrEmpty(LogMessageFilter)) result.SetString("LogMessageFilter", LogMessageFilter);
            }

            result.SetBool("PersistMessages", PersistMessages);
            if (!string.IsNullOrEmpty(StorePath)) result.SetString("FileStorePath", StorePath);

            return result;
        }

        protected virtual Dictionary GetFileSettingsDictionary()
        {
            // A file that is missing or not set yields an empty dictionary, so GetSettings can
            // merge without checking.
            if (string.IsNullOrEmpty(ConfigFile) || !System.IO.File.Exists(ConfigFile)) return new Dictionary();
            using (var fileStream = System.IO.File.OpenRead(ConfigFile))
            using (var reader = new System.IO.StreamReader(fileStream))
            {
                var settings = new Settings(reader);
                // Uses QuickFIX's own config parser and keeps only the first DEFAULT section; a
                // file without one also yields an empty dictionary.
                var dicts = settings.Get("DEFAULT");
                return dicts.Count > 0 ? dicts.First.Value : new Dictionary();
            }
        }

        #endregion
    }

    /// <summary>
    /// Typed version of 'FixBaseProvider', bound to its application and session info types.
    /// </summary>
    /// <typeparam name="TA"></typeparam>
    /// <typeparam name="TS"></typeparam>
    public abstract class FixBaseProvider<TA, TS> : FixBaseProvider where TA : FixBaseApplication
                                                                   where TS : IBaseSessionInfo
    {
        /// <summary>
        /// The typed constructor accepts only a TA, so this cast succeeds for the application the
        /// provider was built with.
        /// </summary>
        protected TA Application => BaseApplication as TA;

        public override Type SessionInfoType => typeof(TS);

        protected FixBaseProvider(Framework framework, TA application, FixConnectionType connectionType) : base(framework, application, connectionType)
        {
        }

        /// <summary>
        /// These are typed shortcuts: lookup by id stays silent when nothing matches, while lookup
        /// by type emits an error.
        /// </summary>
        protected TS GetSessionInfo(SessionID sessionId) => GetSessionInfo<TS>(sessionId);

        protected TS GetSessionInfo(SessionType type) => GetSessionInfo<TS>(type);
    }

    #region Abstract BaseFixProvider specific inherited classes

    /// <summary>
    /// Relationship between the client and our System is Maker/Taker.
    /// </summary>
    /// <typeparam name="TA"></typeparam>
    /// <typeparam name="TS"></typeparam>
    public abstract class FixMakerProvider<TA, TS> : FixSellSideProvider<TA, TS> where TA : FixMakerApplication
                                                                                 where TS : IMakerSessionInfo
    {
        protected FixMakerProvider(Framework framework, TA application, FixConnectionType connectionType) : base(framework, application, connectionType)
        {
        }

        /// <summary>
        /// Adds the application version key and separate transport and application data dictionary
        /// keys on top of the base settings. Both keys point at the one DataDictionary file.
        /// </summary>
        protected override Dictionary GetSettingsDictionary()
        {
            var dict = base.GetSettingsDictionary();
            dict.SetString("DefaultApplVerID", "9"); // FIX.5.0SP2
            dict.SetString("TransportDataDictionary", DataDictionary);
            dict.SetString("AppDataDictionary", DataDictionary);
            return dict;
        }
    }

    /// <summary>
    /// Relationship between the client and our System is Publisher/Taker.
    /// </summary>
    /// <typeparam name="TA"></typeparam>
    /// <typeparam name="TS"></typeparam>
    public abstract class FixPublisherProvider<TA, TS> : FixSellSideProvider<TA, TS> where TA : FixPublisherApplication
                                                                                     where TS : IPublisherSessionInfo
    {
        protected FixPublisherProvider(Framework framework, TA application, FixConnectionType connectionType) : base(framework, application, connectionType)
        {
        }
    }

    /// <summary>
    /// Sell side application(s) has receivers (not initiators) and pass acceptor server(s), before login to their connector(s).
    /// Sell provider has to manage its client(s) as a link between its UI and FIX server(s).
    /// </summary>
    /// <typeparam name="TA"></typeparam>
    /// <typeparam name="TS"></typeparam>
    public abstract class FixSellSideProvider<TA, TS> : FixBaseProvider<TA, TS>, ISellSideProvider where TA : FixSellSideApplication
                                                                                                   where TS : IBaseSessionInfo, ISellSideSessionInfo
    {
        #region Fields

        /// <summary>
        /// The Started, Stopped and NewMessage notifications are put on this queue as actions, and
        /// the NewItem handler attached in the constructor invokes them. NewLoginAttempt is raised
        /// directly instead.
        /// </summary>
        protected readonly SyncQueue<Action> EventsQueue;

        /// <summary>
        /// Stores the actual authenticated client(s). The key is the GUID provided by the UI.
        /// </summary>
        private readonly Dictionary<int, Client> _clients;

        /// <summary>
        /// Mapping GUID (key) with client(s) Id(s) (value). Used so we could clear its client(s)
        /// only.
        /// </summary>
        private readonly Dictionary<string, int> _guids;

        /// <summary>
        /// Client(s) are waiting for authentication. The key is the session, which is attempting to login.
        /// </summary>
        private readonly Dictionary<string, SessionID> _tempClients;

        #endregion

        #region Events

        public event EventHandler Started;

        public event EventHandler Stopped;

        public event EventHandler<OnLogin> NewLoginAttempt;

        public event EventHandler<Tuple<int, Event>> NewMessage;

        #endregion

        #region Event emitters

        protected override void OnConnected()
        {
            // Status hooks from the base provider become the Started and Stopped events, delivered
            // through EventsQueue like NewMessage.
            EventsQueue.Enqueue(() => { Started?.Invoke(this, EventArgs.Empty); });
        }

        protected override void OnDisconnected()
        {
            EventsQueue.Enqueue(() => { Stopped?.Invoke(this, EventArgs.Empty); });
        }

        /// <summary>
        /// Normally there is no type check here because if the type is not LoginEvent we should not processed anyway.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNewLoginAttempt(OnLogin e)
        {
            // EmitEvent calls this while holding sync. A handler that calls AuthSucceed on the
            // same thread takes the lock again, which Monitor allows for the same thread.
            NewLoginAttempt?.Invoke(this, e);
        }

        protected virtual void OnNewMessage(int guid, Event e)
        {
            // The guid is the int client id registered by AuthSucceed, not a session id.
            EventsQueue.Enqueue(() => { NewMessage?.Invoke(this, new Tuple<int, Event>(guid, e)); });
        }

        #endregion

        #region Creation

        protected FixSellSideProvider(Framework framework, TA application, FixConnectionType connectionType) : base(framework, application, connectionType)
        {
            // Sell provider works as a Taker. It accepts connections from the Maker or Publisher and manages
            // multiple connections and Customer instances from UI perspectives.
            EventsQueue = new SyncQueue<Action>();
            // Each action is invoked as soon as the queue reports it as a new item.
            EventsQueue.NewItem += (sender, action) => action.Invoke();
            _clients = new Dictionary<int, Client>();
            _guids = new Dictionary<string, int>();
            _tempClients = new Dictionary<string, SessionID>();
        }

        #endregion

        #region ISellSideProvider

        public void AuthSucceed(OnLogin onLogin)
        {
            lock (sync)
            {
                // _tempClients is keyed by the session id string that EmitEvent saw, so
                // onLogin.GUID has to carry that string or the call is ignored.
                if (!_tempClients.TryGetValue(onLogin.GUID, out var id)) return; // unknown GUID
                _tempClients.Remove(onLogin.GUID); // remove from the waiting list

                // authenticated clients
                _clients[onLogin.Id] = new Client(id);

                // for quick terminating
                _guids[id.ToString()] = onLogin.Id;
                Application.OnAuthSucceeded(id);
            }
        }

        public void AuthFailed(OnLogin onLogin, params Event[] msgEvents)
        {
            // cleanup
            SessionID id;
            // The waiting entry is removed under sync. Any rejection events are then sent straight
            // to the session outside the lock, and an unknown GUID returns before anything is
            // sent.
            lock (sync)
            {
                if (!_tempClients.TryGetValue(onLogin.GUID, out id)) return;
                _tempClients.Remove(onLogin.GUID);
            }

            // reject = want to send some message(s) before disconnecting
            if (msgEvents == null || msgEvents.Length <= 0) return;
            Array.ForEach(msgEvents, msgEvent => SendMessage(msgEvent, id));
        }

        public void SendMessage(int guid, Event msgEvent)
        {
            // Sends only while connected or connecting, and only to authenticated clients. The
            // lookup holds the provider lock, but the send holds only client.Sync, so sends to
            // different clients do not block each other.
            if (!IsConnected && !IsConnecting) return;

            Client client;
            lock (sync)
            {
                if (!_clients.TryGetValue(guid, out client)) return;
            }

            lock (client.Sync)
            {
                SendMessage(msgEvent, client.SessionId);
            }
        }

        public void AddMessage(int guid, Event msgEvent)
        {
            if (!IsConnected && !IsConnecting) return;
            SendMessage(guid, msgEvent);
        }

        public void SendMessages(int guid)
        {
        }

        public void CloseConnection(int guid)
        {
            if (!IsConnected && !IsConnecting) return;

            Client client;
            // The client is removed before the logout goes out, so nothing more is routed to it.
            // Its _guids entry remains, but EmitEvent also checks _clients, so later incoming
            // messages from that session are dropped.
            lock (sync)
            {
                if (!_clients.TryGetValue(guid, out client)) return;

                // user has terminated the session
                _clients.Remove(guid);
            }

            lock (client.Sync)
            {
                SendMessage(new OnLogout(), client.SessionId);
            }
        }

        /// <summary>
        /// Every outgoing path ends here. Subclasses can override it to intercept events before the
        /// application sends them.
        /// </summary>
        protected virtual void SendMessage(Event e, SessionID sessionId)
        {
            Application.SendEvent(e, sessionId);
        }

        #endregion

        #region Emit new incoming event(s)

        protected override void EmitEvent(Event e, SessionID sessionId)
        {
            // A login attempt records the session in _tempClients under its id string and is
            // raised at once. Any other event is forwarded only if its session maps through _guids
            // to a client id still in _clients; for example, session S mapped to id 7 produces
            // NewMessage(7, e).
            lock (sync)
            {
                var sessionIdId = sessionId.ToString();
                if (e.TypeId == 184)
                {
                    // awaiting authentication process
                    _tempClients[sessionIdId] = sessionId;

                    OnNewLoginAttempt((OnLogin)e); // no need for type checking here as this is a must
                }
                else // standard message(s): no need to authenticate
                {
                    // check GUID
                    if (!_guids.TryGetValue(sessionIdId, out var id)) return; // unknown client
                    if (!_clients.ContainsKey(id)) return; // not authenticated yet
                    OnNewMessage(id, e);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Provider instance handle and use an initiator application.
    /// </summary>
    /// <typeparam name="TA"></typeparam>
    /// <typeparam name="TS"></typeparam>
    public abstract class FixTakerProvider<TA, TS> : FixBaseProvider<TA, TS>, IFixTakerProviderSettings where TA : FixTakerApplication
                                                                                                        where TS : ITakerSessionInfo
    {
        private const int DEFAULT_MARKET_DEPTH = 0;
        #region Settings

        [DefaultValue(DEFAULT_MARKET_DEPTH), Category("Market Data")]
        public int MarketDepth { get; set; } = DEFAULT_MARKET_DEPTH;

        /// <summary>
        /// Shown in the editor and starts as an empty array, so VerifySettings on a new taker
        /// reports that no session is enabled until one is added.
        /// </summary>
        [Browsable(true)]
        public override IBaseSessionInfo[] Sessions { get; set; } = new IBaseSessionInfo[0];

        #endregion

        protected FixTakerProvider(Framework framework, TA application, FixConnectionType connectionType = FixConnectionType.Initiator) : base(framework, application, connectionType)
        {
        }

        protected override void EmitEvent(Event e, SessionID sessionId)
        {
            // provider error
            if (e.TypeId == 21)
            {
                EmitProviderError((ProviderError)e);
                return;
            }

            // Other events are routed by the Type of their source session. An unknown session
            // gives a null info and a null Type, so the event is dropped, and so is any type id
            // not listed below.
            var sessionInfo = GetSessionInfo(sessionId);
            switch (sessionInfo?.Type)
            {
                case SessionType.Price:
                    switch (e.TypeId)
                    {
                        case 2:
                        case 3:
                        case 4:
                        case 8:
                        case 9:
                            EmitData((DataObject)e, true);
                            break;
                        case 131:
                            EmitInstrumentDefinition(((OnInstrumentDefinition)e).Definition);
                            break;
                        case 132:
                            EmitInstrumentDefinitionEnd(((OnInstrumentDefinitionEnd)e).End);
                            break;
                    }
                    break;

                case SessionType.Order:
                    if (e.TypeId == 13) EmitExecutionReport((ExecutionReport)e, true);
                    break;
            }
        }

        // abstract method implementation(s)

        public override void Subscribe(Instrument instrument)
        {
            lock (sync)
            {
                // Requires Connected, with CheckIsConnected emitting the error otherwise, and uses
                // the first price session. When no price session exists, GetSessionInfo has
                // already emitted an error.
                if (!CheckIsConnected()) return;
                var info = GetSessionInfo(SessionType.Price);
                if (info == null) return;
                Application.Subscribe(instrument, info.SessionId);
            }
        }

        public override void Unsubscribe(Instrument instrument)
        {
            lock (sync)
            {
                if (!CheckIsConnected()) return;
                var info = GetSessionInfo(SessionType.Price);
                if (info == null) return;
                Application.Unsubscribe(instrument, info.SessionId);
            }
        }

        public override void Send(ExecutionCommand command)
        {
            lock (sync)
            {
                if (!CheckIsConnected()) return;
                var info = GetSessionInfo(SessionType.Order);
                if (info == null) return;

                // Goes through the first order session; command types other than these three are
                // ignored.
                switch (command.Type)
                {
                    case ExecutionCommandType.SendOrder:
                        Application.ExecutionCommandSend(command, info.SessionId);
                        break;

                    case ExecutionCommandType.CancelOrder:
                        Application.ExecutionCommandCancel(command, info.SessionId);
                        break;

                    case ExecutionCommandType.ChangeOrder:
                        Application.ExecutionCommandReplace(command, info.SessionId);
                        break;
                }
            }
        }

        protected override void OnLinkActiveOrder(Order order)
        {
            // Asks the application to attach an order that already exists, and reports its message
            // as an error if that fails.
            if (!Application.TryLinkActiveOrder(order, out var errorMessage)) EmitError(errorMessage);
        }

        public override void Send(InstrumentDefinitionRequest request)
        {
            lock (sync)
            {
                // Unlike Subscribe, every failure here also closes the request with a negative
                // definition end that carries the reason. When the provider is not connected, the
                // requester receives both the error from CheckIsConnected and this negative end.
                if (!CheckIsConnected())
                {
                    EmitInstrumentDefinitionEnd(request.Id, RequestResult.Negative, "Provider is not connected.");
                    return;
                }
                var info = GetSessionInfo(SessionType.Price);
                if (info == null)
                {
                    EmitInstrumentDefinitionEnd(request.Id, RequestResult.Negative, string.Format("{0} session is not found.", SessionType.Price));
                    return;
                }

                Application.SecurityDefinitionRequest(request, info.SessionId);
            }
        }
    }

    #endregion
}
