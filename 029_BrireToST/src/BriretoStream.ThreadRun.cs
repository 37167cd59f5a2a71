using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace BrireTo.ST {
    public partial class BriretoStream {
        /// <summary>
        /// Reader thread of one connection: each frame is an Int32 count followed by that many
        /// events. It ends on the server's logout, a closed socket or a read error, then closes the
        /// socket and sets DISCONNECTED, which is what OnDisconnect waits for.
        /// </summary>
        private void ThreadRun() {
            // The fields are replaced by the next OnConnect, so this thread keeps its own.
            TcpClient client = this.client;
            BinaryReader reader = this.reader;
            bool running = true;
            try {
                while (running) {
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count && running; i++)
                        running = OnServerEvent((Event)framework.StreamerManager.Deserialize(reader));
                }
            }
            catch (Exception e) {
                // A socket the server closed after a logout reply ends the read too; only an
                // unexpected end is reported.
                if (!IsDisconnecting)
                    EmitError("Connection lost: " + e.Message);
            }
            finally {
                client.Close();
                Status = ProviderStatus.DISCONNECTED;
            }
        }

        /// <summary>
        /// Handles one event from the server; false ends the reader thread.
        /// </summary>
        private bool OnServerEvent(Event e) {
            switch (e.TypeId) {
                case EventTypeId.OnLoggedIn: {
                        OnLoggedIn loggedIn = (OnLoggedIn)e;
                        // Slot 10 is the server's next order id for this user, slot 11 the account
                        // logged in and slot 12 every account of the user.
                        if (loggedIn[10] is int)
                            orderIdMap.SetNextRemoteId((int)loggedIn[10]);
                        account = loggedIn[11] as string ?? account;
                        object[] accounts = loggedIn[12] as object[];
                        Accounts = accounts != null ? accounts.OfType<string>().ToArray() : new string[0];
                        Status = ProviderStatus.CONNECTED;
                        break;
                    }
                case EventTypeId.OnLoggedOut: {
                        // The reply to our own logout is expected; any other logout (a refused login
                        // or a forced logout) is reported with the server's reason.
                        if (!IsDisconnecting)
                            EmitError("Logged out by server: " + ((OnLoggedOut)e).Reason);
                        return false;
                    }
                case EventTypeId.OnHeartbeat:
                    break;
                case EventTypeId.Bid:
                case EventTypeId.Ask:
                case EventTypeId.Trade: {
                        // On the wire InstrumentId holds the subscription request id.
                        Tick tick = (Tick)e;
                        Subscription subscription = subscriptionById[tick.InstrumentId];
                        if (subscription != null && subscription.Instrument != null) {
                            tick.InstrumentId = subscription.Instrument.Id;
                            tick.ProviderId = id;
                            EmitData(tick);
                        }
                        break;
                    }
                case EventTypeId.LastPrice: {
                        BrireTo.LastPrices.LastPrice lastPrice = (BrireTo.LastPrices.LastPrice)e;
                        Subscription subscription = subscriptionById[lastPrice.InstrumentId];
                        if (subscription != null && subscription.Instrument != null) {
                            lastPrice.InstrumentId = subscription.Instrument.Id;
                            framework.EventManager.OnEvent(lastPrice);
                        }
                        break;
                    }
                case EventTypeId.ExecutionReport: {
                        // Reports carry the remote order id and the server's instrument id; reports on
                        // orders not sent through this provider are dropped.
                        ExecutionReport report = (ExecutionReport)e;
                        int localId;
                        if (orderIdMap.TryGetLocalId(report.OrderId, out localId)) {
                            report.OrderId = localId;
                            report.Instrument = framework.OrderManager.Get(localId)?.Instrument;
                            report.ProviderId = id;
                            EmitExecutionReport(report);
                        }
                        break;
                    }
                case RecordTypeId.AccountsAccountData: {
                        BrireTo.Accounts.AccountData values = (BrireTo.Accounts.AccountData)e;
                        AccountData data = new AccountData(values.DateTime, AccountDataType.AccountValue, values.Account, id, 0);
                        foreach (KeyValuePair<string, object> value in values.Values)
                            data.Fields.Add(value.Key, value.Value);
                        EmitAccountData(data);
                        break;
                    }
                case EventTypeId.ProviderError: {
                        ProviderError error = (ProviderError)e;
                        error.ProviderId = id;
                        EmitProviderError(error);
                        break;
                    }
                case EventTypeId.Response_: {
                        Response_ response = (Response_)e;
                        if (response.Type == 1)
                            OnInstrumentList(response);
                        else if (response.Type == 20 || response.Type == 21)
                            OnOrderInfo(response);
                        else
                            framework.EventManager.OnEvent(response);
                        break;
                    }
                default:
                    Console.WriteLine(DateTime.Now.ToString() + " BriretoStream unknown event : " + e);
                    break;
            }
            return true;
        }

        /// <summary>
        /// The account's orders (20, the reply to command 48) or one order's change (21, after
        /// command 49), items in slots 1..count.
        /// </summary>
        private void OnOrderInfo(Response_ response) {
            var infos = Enumerable.Range(1, (int)response[0]).Select(i => (BrireTo.StreamInfo.StreamOrderInfo)response[i]);
            if (response.Type == 20)
                framework.EventManager.Dispatcher.OnStreamOrderInfoList(new BrireTo.StreamInfo.StreamOrderInfoList(infos));
            else
                foreach (var info in infos)
                    framework.EventManager.Dispatcher.OnStreamOrderInfo(info);
        }

        /// <summary>
        /// Answers the latest instrument definition request: the server sends every instrument
        /// (count in slot 0, instruments in slots 1..count), the request's filters are applied here.
        /// </summary>
        private void OnInstrumentList(Response_ response) {
            InstrumentDefinitionRequest request = latestRequest;
            if (request == null)
                return;

            List<Instrument> instruments = new List<Instrument>();
            int count = (int)response[0];
            for (int i = 1; i <= count; i++) {
                Instrument instrument = response[i] as Instrument;
                if (instrument == null)
                    continue;
                if (request.FilterType.HasValue && instrument.Type != request.FilterType.Value)
                    continue;
                if (!String.IsNullOrEmpty(request.FilterSymbol) && !instrument.Symbol.StartsWith(request.FilterSymbol, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (!String.IsNullOrEmpty(request.FilterExchange) && !String.Equals(instrument.Exchange, request.FilterExchange, StringComparison.OrdinalIgnoreCase))
                    continue;
                instruments.Add(instrument);
            }

            InstrumentDefinition definition = new InstrumentDefinition();
            definition.RequestId = request.Id;
            definition.ProviderId = id;
            definition.TotalNum = instruments.Count;
            definition.Instruments = instruments.ToArray();
            EmitInstrumentDefinition(definition);
            EmitInstrumentDefinitionEnd(request.Id, RequestResult.Completed, String.Empty);
        }
    }
}
