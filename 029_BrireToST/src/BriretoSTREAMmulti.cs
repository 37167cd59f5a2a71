/*
 * Bundles two separate BriretoStream connections behind one multi provider, one serving market
 * data and one serving orders. SetProvidersSettings copies host, port and credentials from each
 * enabled session onto the provider that matches its session type, so sessions must be set up
 * before connecting. Subscribe and Unsubscribe go through the base class first and then repeat the
 * call on the execution connection, but only when both this provider and the execution side are
 * connected at that moment.
 */
using System;
using System.Collections.Generic;

using BrireTo.Multi;

namespace BrireTo.ST {
    /// <summary>
    /// Pairs two BriretoStream instances: one for market data, one for execution, each with its own
    /// connection.
    /// </summary>
    public class BriretoSTREAMmulti : MultiProvider, IExecutionProvider {
        public BriretoSTREAMmulti(Framework framework)
            : base(framework) {

            this.Id = 49;
            this.name = "Brireto STREAM (multi)";

            this.description = "Brireto STREAM (multi)";
            this.url = "www.stream-vendor.example";

            // These are two distinct instances, so data and execution each hold their own socket,
            // login, subscription counter and order id map.
            this.DataProvider = new BriretoStream(framework);
            this.ExecutionProvider = new BriretoStream(framework);
        }

        /// <summary>
        /// Inside this namespace the name resolves to BrireTo.ST.SessionInfo rather than the
        /// imported BrireTo.Multi type, so sessions created for this provider carry Host, Port and
        /// credentials.
        /// </summary>
        protected override Type SessionInfoType {
            get { return typeof(SessionInfo); }
        }

        protected override List<string> SetProvidersSettings() {
            List<string> errors = base.SetProvidersSettings();

            foreach (BrireTo.Multi.SessionInfo sessionInfo in this.Sessions) {
                if (sessionInfo.Enabled) {
                    // Sessions of another SessionInfo type give null here and are ignored;
                    // disabled sessions never reach this point.
                    SessionInfo session = sessionInfo as SessionInfo;
                    if (session != null) {
                        BriretoStream briretoStreamProvider = null;

                        // Any type other than DATA or EXECUTION leaves the provider null, so
                        // nothing is copied. If two enabled sessions share a type, the later one
                        // in the list wins.
                        switch (session.Type) {
                            case SessionType.DATA:
                                briretoStreamProvider = DataProvider as BriretoStream;
                                break;
                            case SessionType.EXECUTION:
                                briretoStreamProvider = ExecutionProvider as BriretoStream;
                                break;
                        }

                        if (briretoStreamProvider != null) {
                            briretoStreamProvider.Host = session.Host;
                            briretoStreamProvider.Port = session.Port;
                            briretoStreamProvider.Username = session.Username;
                            briretoStreamProvider.Password = session.Password;
                        }
                    }
                }
            }

            // Only the base class's errors are returned; the copying above adds none.
            return errors;
        }

        // Workaround to allow ORDER_ROUTER Provider to still receive OnOrderBook and OnMarketData events
        public override void Subscribe(Instrument instrument) {
            // The execution side is fed only when both sides are already connected. This method
            // does not repeat the call later for an instrument subscribed before the execution
            // connection came up.
            base.Subscribe(instrument);
            if (Status == ProviderStatus.CONNECTED && ExecutionProvider != null && ExecutionProvider.Status == ProviderStatus.CONNECTED) {
                BriretoStream executionBriretoStream = ExecutionProvider as BriretoStream;
                if (executionBriretoStream != null)
                    executionBriretoStream.FakeSubscribe(instrument);
            }
        }

        public override void Unsubscribe(Instrument instrument) {
            // Unlike Subscribe, the execution side gets a regular Unsubscribe, which builds a
            // fresh subscription from the instrument and its routes.
            base.Unsubscribe(instrument);
            if (Status == ProviderStatus.CONNECTED && ExecutionProvider != null && ExecutionProvider.Status == ProviderStatus.CONNECTED) {
                BriretoStream executionBriretoStream = ExecutionProvider as BriretoStream;
                if (executionBriretoStream != null)
                    executionBriretoStream.Unsubscribe(instrument);
            }
        }
    }
}
