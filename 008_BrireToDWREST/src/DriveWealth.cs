/*
 * Connects the trading framework to a brokerage REST API for instrument lookup, quotes and order
 * execution, handing every call to one client object created in the constructor. Settings the user
 * sets on this object are checked when a connection starts, and the client opens a session against
 * Host only when all of them pass. Results come back only through OnNewEvent, which turns client
 * events into status changes and emitted definitions, data, errors and execution reports. After a
 * connect passes its checks, status moves to Connected only on a login event and to Disconnected
 * only on a logout event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BrireTo.DW.REST
{
    public class DriveWealth : Provider, IDataProvider, IProvider, IExecutionProvider, IInstrumentProvider
    {

        /// <summary>
        /// Owns the HTTP session and all order, subscription and request tracking; this class only
        /// forwards calls to it and relays what it reports.
        /// </summary>
        private readonly DriveWealthClient _client;

        private const string CategoryConnection = "Settings - Connection";
        private const string CategoryLogin = "Settings - Login";
        private const string CategorySettings = "Settings";

        private const int UpdateIntervalDefault = 500;

        public DriveWealth(Framework framework)
            : base(framework)
        {
            id = 81;
            name = "DriveWealth_REST";
            description = "Drive Wealth REST Adapter";
            url = "https://drivewealth.com/";

            _client = new DriveWealthClient(this);

            // Defaults are set after the client exists and match the DefaultValue attributes
            // declared on the properties.
            InitSettings();
        }

        protected override void OnConnect()
        {
            Status = ProviderStatus.Connecting;

            // VerifySettings must run before Connect: it may append a trailing '/' to Host, and
            // Connect reads Host afterwards.
            string[] errors = VerifySettings();
            if (errors.Length > 0)
            {
                foreach (string error in errors)
                {
                    EmitError(error);
                }
                // With bad settings the client is never touched, so no HTTP client or session is
                // created and status goes straight back to Disconnected.
                Status = ProviderStatus.Disconnected;
                return;
            }

            // Status stays Connecting here; it becomes Connected only when the client later
            // reports the login through OnNewEvent.
            _client.Connect(new Uri(Host));
        }

        protected override void OnDisconnect()
        {
            // Disconnected is set later, when the logged-out event follows the session cancel; if
            // the client has no open HTTP client it returns at once and status stays
            // Disconnecting.
            Status = ProviderStatus.Disconnecting;

            _client.Disconnect();
        }

        public override void RequestInstrumentDefinitions(InstrumentDefinitionRequest request)
        {
            // The client chooses a one-symbol search or a full listing depending on whether the
            // request has a filter symbol.
            Send(request);
        }

        public override void Send(InstrumentDefinitionRequest request)
        {
            _client.InstrumentsRequest(request);
        }

        public override void Cancel(string requestId)
        {
            _client.InstrumentRequestCancel(requestId);
        }

        public override void Subscribe(Instrument instrument)
        {
            // Instruments defined by this provider carry the symbol "symbol|instrument id"; the
            // client keeps only the part before the bar for quotes.
            string symbol = instrument.GetSymbol(Id);
            _client.Subscribe(symbol);
        }

        public override void Unsubscribe(Instrument instrument)
        {
            string symbol = instrument.GetSymbol(Id);
            _client.Unsubscribe(symbol);
        }

        public override void Send(ExecutionCommand command)
        {
            _client.ExecutionCommand(command);
        }

        /// <summary>
        /// The only route by which the client reports back; events whose type is not listed below
        /// are ignored.
        /// </summary>
        internal void OnNewEvent(Event e)
        {
            switch (e.TypeId)
            {
                case Event.ProviderErrorTypeId:
                    EmitProviderError((ProviderError)e);
                    break;

                case Event.ProviderLoggedInTypeId:
                    // Together with the logged-out case below, these are the only places status
                    // reaches Connected or Disconnected once a connect attempt has passed its
                    // checks.
                    Status = ProviderStatus.Connected;
                    break;

                case Event.ProviderLoggedOutTypeId:
                    Status = ProviderStatus.Disconnected;
                    break;

                case Event.OnInstrumentDefinitionTypeId:
                    EmitInstrumentDefinition(((OnInstrumentDefinition)e).Definition);
                    break;

                case Event.OnInstrumentDefinitionEndTypeId:
                    EmitInstrumentDefinitionEnd(((OnInstrumentDefinitionEnd)e).End);
                    break;

                case Event.BidTypeId:
                    EmitData(((Bid)e), true);
                    break;

                case Event.AskTypeId:
                    EmitData(((Ask)e), true);
                    break;

                case Event.QuoteTypeId:
                    EmitData(((Quote)e), true);
                    break;

                case Event.ExecutionReportTypeId:
                    EmitExecutionReport((ExecutionReport)e, true);
                    break;
            }
        }

        /// <summary>
        /// Base address for every request; it must be an absolute URI, and a missing trailing '/'
        /// is added at connect so relative request paths resolve beneath its last segment instead
        /// of replacing it.
        /// </summary>
        [Category(CategoryConnection)]
        public string Host
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the login asks public lookup services for this machine's address; without them
        /// it reports the fallback address.
        /// </summary>
        [Category(CategoryConnection)]
        [DefaultValue(true)]
        public bool LookupIpAddress
        {
            get;
            set;
        }

        [Category(CategoryLogin)]
        public string Username
        {
            get;
            set;
        }

        [Category(CategoryLogin)]
        [PasswordPropertyText(true)]
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// Must match one of the accounts returned at login, otherwise the client reports an error
        /// and cancels the session; orders are placed on this account.
        /// </summary>
        [Category(CategorySettings)]
        public string AccountNo
        {
            get;
            set;
        }

        /// <summary>
        /// Period in milliseconds of the client's polling timer for order status and quotes; it
        /// must be above zero, and the default of 500 gives two polls a second.
        /// </summary>
        [Category(CategorySettings)]
        [DefaultValue(UpdateIntervalDefault)]
        public int UpdateInterval
        {
            get;
            set;
        }

        private void InitSettings()
        {
            Host = string.Empty;
            LookupIpAddress = true;
            Username = string.Empty;
            Password = string.Empty;
            AccountNo = string.Empty;
            UpdateInterval = UpdateIntervalDefault;
        }

        private string[] VerifySettings()
        {
            List<string> errors = new List<string>();

            // A Host ending in "/api" becomes ".../api/"; a Host that is empty or relative fails
            // TryCreate and only the error is added.
            if (!Uri.TryCreate(Host, UriKind.Absolute, out _))
            {
                errors.Add("Host does not contain valid URI");
            }
            else if (!Host.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
            {
                Host += System.IO.Path.AltDirectorySeparatorChar;
            }

            if (string.IsNullOrWhiteSpace(Username))
            {
                errors.Add("Username is not set");
            }

            if (string.IsNullOrWhiteSpace(Password))
            {
                errors.Add("Password is not set");
            }

            if (UpdateInterval <= 0)
            {
                errors.Add("UpdateInterval wrong value");
            }

            // All problems are collected instead of stopping at the first, so OnConnect can report
            // each of them.
            return errors.ToArray();
        }
    }
}
