/*
 * Owns the TCP connection to the trading server. Connect performs the version handshake, queues a
 * background loop that parses incoming messages and passes each to IBTWS.OnMessage, then sends the
 * initial requests; SendMessage writes outgoing messages, and Disconnect closes the stream. The
 * stream field is the shared state: non-null means connected, and Connect, Disconnect and
 * SendMessage each lock the instance while using it. The read loop calls Disconnect when it ends,
 * and the disconnecting flag keeps a deliberate close from being reported as an error. SocketError
 * holds the fixed error descriptors passed to IBTWS.OnError.
 */
using System;
using System.Net.Sockets;
using System.Threading;

using BrireTo.IB.Logging;
using BrireTo.IB.Messages;

namespace BrireTo.IB
{
    internal class Socket
    {
        /// <summary>
        /// Sent to the server as the first field of the handshake.
        /// </summary>
        private const int CLIENT_VERSION = 59;
        /// <summary>
        /// The lowest server version accepted; Connect drops the connection with UPDATE_TWS when
        /// the server reports anything lower.
        /// </summary>
        private const int SERVER_VERSION = 38;

        private IBTWS ibtws;

        private NetworkStream stream;
        /// <summary>
        /// The version the server reports during the handshake. It is passed to every message read
        /// and write so their layouts can depend on it.
        /// </summary>
        private int serverVersion;

        private Logger logger;
        /// <summary>
        /// Set by Disconnect so the read loop, whose blocked read fails once the stream is closed,
        /// swallows that exception instead of reporting it; the loop clears the flag again.
        /// </summary>
        private bool disconnecting;

        public Socket(IBTWS ibtws)
        {
            this.ibtws = ibtws;

            this.stream = null;
            this.serverVersion = 0;

            this.logger = new Logger(ibtws.LoggerSettingsRaw);
            this.disconnecting = false;
        }

        #region Properties

        public bool Connected
        {
            get { return stream != null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when already connected. The handshake order is fixed: send the client
        /// version, read the server version, read the server time when the version is at least 20,
        /// reject old servers, then send the client id.
        /// </summary>
        public void Connect()
        {
            lock (this)
            {
                if (stream == null)
                {
                    try
                    {
                        TcpClient tcpClient = new TcpClient();
                        // Disables Nagle batching on the socket so small request messages are sent
                        // immediately.
                        tcpClient.NoDelay = true;
                        tcpClient.Connect(this.ibtws.Host, this.ibtws.Port);

                        stream = tcpClient.GetStream();

                        SocketStreamReader reader = new SocketStreamReader(stream);
                        SocketStreamWriter writer = new SocketStreamWriter(stream);

                        writer.Write(CLIENT_VERSION);

                        this.serverVersion = reader.ReadInt32();

                        if (this.serverVersion >= 20)
                        {
                            // The time string has to be consumed even though it is not used, or it
                            // would be read as the next field.
                            string serverTime = reader.ReadString();
                        }

                        // Example: a server reporting 37 is below 38, so the stream is closed and
                        // reset to null, which makes Connected false, and OnError receives
                        // UPDATE_TWS.
                        if (this.serverVersion < SERVER_VERSION)
                        {
                            stream.Close();
                            stream = null;

                            ibtws.OnError(SocketError.UPDATE_TWS, null);
                            return;
                        }

                        if (this.serverVersion >= 3)
                        {
                            writer.Write(ibtws.ClientId);
                        }

                        // OnConnected is raised here only when WaitAccountData is false, or when
                        // it is true but UseMonitoredAccount is false; when both are true, this
                        // method does not raise it.
                        if (!ibtws.WaitAccountData)
                        {
                            ibtws.OnConnected();
                        }
                        if (ibtws.WaitAccountData && !ibtws.UseMonitoredAccount)
                        {
                            Console.WriteLine("Warning, WaitAccountData skipped, because UseMonitoredAccount is false");
                            ibtws.OnConnected();
                        }

                        logger.OpenSession(CLIENT_VERSION, serverVersion, ibtws.ClientId);

                        // The read loop runs on a thread-pool thread and is queued before the
                        // requests below are sent, using the stream assigned above.
                        ThreadPool.QueueUserWorkItem(delegate(object state)
                            {
                                ProcessIncomingMessages();
                            });

                        /*
                         * Turn on automatic notification to the TWS.
                         */
                        MsgRequestAccountData accRequest = new MsgRequestAccountData();
                        accRequest.Subscribe = true;
                        accRequest.AcctCode = null;

                        // The account subscription is sent only when UseMonitoredAccount is set;
                        // open orders and executions are requested on every connect.
                        if (ibtws.UseMonitoredAccount)
                        {
                            // SendMessage takes the same lock, and Monitor locks are reentrant, so
                            // calling it while this method holds the lock does not deadlock.
                            this.SendMessage(accRequest);
                        }

                        /*
                         * Call to bring up to date.
                         */
                        MsgRequestOpenOrders openOrdersRequest = new MsgRequestOpenOrders();
                        this.SendMessage(openOrdersRequest);

                        /*
                         * Call to bring up to date.
                         */
                        MsgRequestExecutions execRequest = new MsgRequestExecutions();
                        // The executions request carries this connection's client id.
                        execRequest.ClientId = ibtws.ClientId;
                        this.SendMessage(execRequest);
                    }
                    catch (Exception e)
                    {
                        // Any exception during the handshake leaves stream null, so Connected
                        // reports false, and the failure is reported as CONNECT_FAIL.
                        stream = null;
                        ibtws.OnError(SocketError.CONNECT_FAIL, e);
                    }
                }
            }
        }

        /// <summary>
        /// A second call finds stream null and does nothing. This is why the read loop's final
        /// Disconnect after a user-requested one has no further effect.
        /// </summary>
        public void Disconnect()
        {
            lock (this)
            {
                if (stream != null)
                {
                    // Set before closing, so the read loop, unblocked by the close, already sees
                    // it when its exception arrives.
                    this.disconnecting = true;
                    try
                    {
                        stream.Close();
                    }
                    finally
                    {
                        // The finally block clears stream even if Close throws, so Connected turns
                        // false either way.
                        stream = null;
                    }

                    ibtws.OnDisconnected();
                    logger.CloseSession();
                }
            }
        }

        /// <summary>
        /// When not connected, this reports NOT_CONNECTED and returns without throwing. A write
        /// failure is reported as text and ends the connection through Disconnect.
        /// </summary>
        public void SendMessage(OutgoingMessage message)
        {
            lock (this)
            {
                if (!Connected)
                {
                    ibtws.OnError(SocketError.NOT_CONNECTED, null);
                    return;
                }

                try
                {
                    // The message is logged before it is written, so it appears in the log even
                    // when the write fails.
                    logger.WriteMessage(message);

                    message.WriteData(stream, serverVersion);
                }
                catch (Exception e)
                {
                    ibtws.OnError(e.ToString());
                    Disconnect();
                }
            }
        }

        #endregion

        #region Details

        /// <summary>
        /// Reads message ids in a loop until the stream ends or fails, then parses each message and
        /// passes it to IBTWS. Every exit path ends in Disconnect.
        /// </summary>
        private void ProcessIncomingMessages()
        {
            try
            {
                SocketStreamReader reader = new SocketStreamReader(stream);

                while (true)
                {
                    int messageId = reader.ReadInt32();
                    // -1 ends the loop quietly. The end of the stream makes ReadString return
                    // null, which ReadInt32 turns into 0, so a closed socket arrives at the next
                    // check as 0.
                    if (messageId == -1)
                        break;
                    if (messageId == 0)
                    {
                        ibtws.OnError(SocketError.NO_VALID_ID, 0, "TWS has closed communication stream");
                        break;
                    }

                    IncomingMessage message = IncomingMessage.CreateInstance(messageId);
                    // An unknown id throws. The exception is caught below, reported, and the
                    // finally block disconnects, so one unsupported message ends the session.
                    if (message == null)
                        throw new ArgumentException(string.Format("Unsupported message id - {0}", messageId));

                    // Passing the raw stream works because readers keep no buffer; this parse
                    // continues exactly where the id read stopped.
                    message.ReadData(stream, serverVersion);

                    logger.WriteMessage(message);

                    ibtws.OnMessage(message);
                }
            }
            catch (Exception e)
            {
                // An exception that follows a deliberate Disconnect is expected; clearing the flag
                // lets a later connection report its errors normally.
                if (disconnecting)
                {
                    disconnecting = false;
                }
                else
                {
                    ibtws.OnError(e.ToString());
                }
            }
            finally
            {
                // Also reached after the -1 and 0 breaks, so OnDisconnected is raised whenever the
                // loop stops while still connected.
                Disconnect();
            }
        }

        #endregion
    }

    /// <summary>
    /// An error descriptor of id, code and text. All predefined instances use Id -1, with codes
    /// from 501 to 540.
    /// </summary>
    internal class SocketError
    {
        /// <summary>
        /// Both sentinels share the value -1.
        /// </summary>
        public const int NO_VALID_ID = -1;
        public const int NO_VALID_CODE = -1;

        public SocketError(int id, int code, string message)
        {
            this.Id = id;
            this.Code = code;
            this.Message = message;
        }

        public int Id { get; private set; }
        public int Code { get; private set; }
        public string Message { get; private set; }

        /*
         * Predefined codes.
         */
        public static readonly SocketError ALREADY_CONNECTED = new SocketError(-1, 501, "Already connected.");
        public static readonly SocketError CONNECT_FAIL = new SocketError(-1, 502, "Couldn't connect to TWS. Confirm that \"Enable ActiveX and Socket Clients\" is enabled on the TWS \"Configure->API\" menu.");
        public static readonly SocketError UPDATE_TWS = new SocketError(-1, 503, "The TWS is out of date and must be upgraded.");
        public static readonly SocketError NOT_CONNECTED = new SocketError(-1, 504, "Not connected.");
        public static readonly SocketError UNKNOWN_ID = new SocketError(-1, 505, "Fatal Error: Unknown message id.");

        public static readonly SocketError FAIL_SEND_REQMKT = new SocketError(-1, 510, "Request Market Data Sending Error.");
        public static readonly SocketError FAIL_SEND_CANMKT = new SocketError(-1, 511, "Cancel Market Data Sending Error.");
        public static readonly SocketError FAIL_SEND_ORDER = new SocketError(-1, 512, "Order Sending Error.");
        public static readonly SocketError FAIL_SEND_ACCT = new SocketError(-1, 513, "Account Update Request Sending Error.");
        public static readonly SocketError FAIL_SEND_EXEC = new SocketError(-1, 514, "Request For Executions Sending Error.");
        public static readonly SocketError FAIL_SEND_CORDER = new SocketError(-1, 515, "Cancel Order Sending Error.");
        public static readonly SocketError FAIL_SEND_OORDER = new SocketError(-1, 516, "Request Open Order Sending Error.");
        public static readonly SocketError UNKNOWN_CONTRACT = new SocketError(-1, 517, "Unknown contract. Verify the contract details supplied.");
        public static readonly SocketError FAIL_SEND_REQCONTRACT = new SocketError(-1, 518, "Request Contract Data Sending Error.");
        public static readonly SocketError FAIL_SEND_REQMKTDEPTH = new SocketError(-1, 519, "Request Market Depth Sending Error.");
        public static readonly SocketError FAIL_SEND_CANMKTDEPTH = new SocketError(-1, 520, "Cancel Market Depth Sending Error.");
        public static readonly SocketError FAIL_SEND_SERVER_LOG_LEVEL = new SocketError(-1, 521, "Set Server Log Level Sending Error.");
        public static readonly SocketError FAIL_SEND_FA_REQUEST = new SocketError(-1, 522, "FA Information Request Sending Error.");
        public static readonly SocketError FAIL_SEND_FA_REPLACE = new SocketError(-1, 523, "FA Information Replace Sending Error.");

        public static readonly SocketError FAIL_SEND_REQHST = new SocketError(-1, 530, "Request Historical Data Sending Error.");
        public static readonly SocketError FAIL_SEND_CANHST = new SocketError(-1, 540, "Cancel Historical Data Sending Error.");
    }
}
