/*
 * Runs a provider's FIX sessions through one initiator connector and one QuickFIXApplication.
 * OnConnect checks the enabled sessions, builds their SessionIDs and settings, and starts the
 * connector on a background task. Status stays Connecting until the application reports every
 * session logged on. Subscriptions and execution commands pass to the application only while
 * connected; otherwise instrument definition requests are answered with Failure. Connect and
 * disconnect both run under sync, so they cannot overlap.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrireTo.FIXBaseProviders.Constants;
using BrireTo.FIXBaseProviders.Items;
using BrireTo.FIXBaseProviders.Sessions;
using BrireTo.FIXBaseProviders.Xml;
using QuickFix;

namespace BrireTo.FIXApplication
{
    /// <summary>
    /// Old base of the FIX providers: one QuickFIXApplication on the initiator sessions of
    /// Sessions. Connected once every enabled session has logged on; a session that logs out while
    /// connected leaves the provider Connecting until QuickFIX/n has logged it on again.
    /// </summary>
    public abstract class QuickFIXProvider : Provider
    {
        protected readonly QuickFIXApplication Application;

        private readonly FixConnector connector = new FixConnector(FixConnectionType.Initiator);

        protected QuickFIXProvider(Framework framework, QuickFIXApplication application) : base(framework)
        {
            Application = application;
            // Wires the application to the framework and to this provider before anything can
            // reach it.
            Application.Init(framework, this);
        }

        [Browsable(false)]
        protected virtual Type SessionInfoType => typeof(SessionInfo);

        [Category("Config")]
        public string BeginString { get; set; } = "FIX.4.4";

        [Category("Config")]
        public string DataDictionary { get; set; } = "FIX44.xml";

        [Category("Config")]
        public TimeSpan HeartBtInt { get; set; } = TimeSpan.FromSeconds(30);

        [Browsable(false)]
        public SessionInfo[] Sessions { get; set; } = new SessionInfo[0];

        [Browsable(false)]
        public string SessionsXml
        {
            get => SessionSerializer.SessionsToXml(Sessions);
            // Entries read back from XML that are not SessionInfo are dropped.
            set => Sessions = SessionSerializer.SessionsFromXml(value).OfType<SessionInfo>().ToArray();
        }

        #region Connection

        protected override void OnConnect()
        {
            // Connecting is set before the checks, so a failed check shows the provider moving
            // from Connecting to Disconnected.
            Status = ProviderStatus.Connecting;
            var enabled = Sessions.Where(s => s.Enabled).ToArray();
            // Each problem is prefixed with the session's text and "::". All problems are emitted
            // before giving up, not only the first.
            var errors = enabled.SelectMany(s => s.VerifySettings().Select(e => $"{s}::{e}")).ToList();
            if (enabled.Length == 0)
                errors.Add("You have to define at least one enabled session");
            if (errors.Count > 0)
            {
                errors.ForEach(EmitError);
                Status = ProviderStatus.Disconnected;
                return;
            }
            foreach (var session in enabled)
                session.SessionId = new SessionID(BeginString, session.SenderCompID, session.TargetCompID);
            Application.SetSessions(enabled);
            var settings = GetSettings(enabled);
            // The connector starts off the caller's thread; on success the status stays Connecting
            // until OnSessionsLoggedOn.
            Task.Run(() =>
            {
                lock (sync)
                {
                    try
                    {
                        connector.Connect(Application, settings);
                    }
                    catch (Exception ex)
                    {
                        // A failed start emits the exception message and falls back to
                        // Disconnected.
                        EmitError(ex.Message);
                        Status = ProviderStatus.Disconnected;
                    }
                }
            });
        }

        protected virtual SessionSettings GetSettings(SessionInfo[] sessions)
        {
            var settings = new SessionSettings();
            var defaults = new SettingsDictionary();
            // These defaults are shared by every session; each session then adds only its host,
            // port and reset flags.
            defaults.SetString("ConnectionType", "initiator");
            defaults.SetString("BeginString", BeginString);
            defaults.SetString("UseDataDictionary", "Y");
            defaults.SetString("DataDictionary", DataDictionary);
            defaults.SetString("ValidateUserDefinedFields", "N");
            defaults.SetString("AllowUnknownMsgFields", "Y");
            defaults.SetString("StartTime", "00:00:00");
            defaults.SetString("EndTime", "00:00:00");
            // Only whole seconds are used: 30.9 seconds becomes 30.
            defaults.SetLong("HeartBtInt", (long)HeartBtInt.TotalSeconds);
            // QuickFIX/n retries a dropped connection every 5 seconds.
            defaults.SetLong("ReconnectInterval", 5);
            settings.Set(defaults);
            foreach (var session in sessions)
            {
                var dictionary = new SettingsDictionary();
                dictionary.SetString("SocketConnectHost", session.SocketConnectHost);
                dictionary.SetLong("SocketConnectPort", session.SocketConnectPort);
                // One flag drives all three sequence resets: on logon, on logout and on
                // disconnect.
                dictionary.SetBool("ResetOnLogon", session.ResetSeqNumFlag);
                dictionary.SetBool("ResetOnLogout", session.ResetSeqNumFlag);
                dictionary.SetBool("ResetOnDisconnect", session.ResetSeqNumFlag);
                settings.Set(session.SessionId, dictionary);
            }
            return settings;
        }

        protected override void OnDisconnect()
        {
            Status = ProviderStatus.Disconnecting;
            Task.Run(() =>
            {
                lock (sync)
                {
                    connector.Disconnect();
                    // Disconnected is set only after the connector has stopped.
                    Status = ProviderStatus.Disconnected;
                }
            });
        }

        internal void OnSessionsLoggedOn()
        {
            // Changes status only from Connecting, so a logon that arrives while disconnecting
            // does not mark the provider Connected.
            if (Status == ProviderStatus.Connecting)
                Status = ProviderStatus.Connected;
        }

        internal void OnSessionLoggedOut()
        {
            // Changes status only from Connected, so a logout during Disconnecting or after
            // Disconnected leaves that status alone.
            if (Status == ProviderStatus.Connected)
                Status = ProviderStatus.Connecting;
        }

        /// <summary>
        /// Emits an error and answers false unless connected.
        /// </summary>
        protected bool CheckIsConnected()
        {
            if (IsConnected)
                return true;
            EmitError("Provider is not connected.");
            return false;
        }

        #endregion

        public override void Subscribe(Instrument instrument)
        {
            if (CheckIsConnected())
                Application.Subscribe(instrument);
        }

        public override void Unsubscribe(Instrument instrument)
        {
            if (CheckIsConnected())
                Application.Unsubscribe(instrument);
        }

        public override void Send(ExecutionCommand command)
        {
            if (!CheckIsConnected())
                return;
            // Command types other than Send, Cancel and Replace are ignored.
            switch (command.Type)
            {
                case ExecutionCommandType.Send:
                    Application.ExecutionCommandSend(command);
                    break;
                case ExecutionCommandType.Cancel:
                    Application.ExecutionCommandCancel(command);
                    break;
                case ExecutionCommandType.Replace:
                    Application.ExecutionCommandReplace(command);
                    break;
            }
        }

        public override void Send(InstrumentDefinitionRequest request)
        {
            // No error is emitted here; instead the request is ended with Failure, so its
            // requester still gets an answer.
            if (IsConnected)
                Application.Send(request);
            else
                EmitInstrumentDefinitionEnd(request.Id, RequestResult.Failure, "Provider is not connected.");
        }

        protected override void OnLinkActiveOrder(Order order)
        {
            // Order linking and Clear reach the application whatever the connection status.
            Application.LinkActiveOrder(order);
        }

        public override void Clear()
        {
            Application.Clear();
        }
    }
}
