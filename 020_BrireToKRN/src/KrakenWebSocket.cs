using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BrireTo.KRN
{
    class KrakenWebSocket
    {
        private ClientWebSocket socket;
        private string scheme;
        private string endPoint;
        private SocketOutletValve outletValve;
        /// <summary>
        /// Read and written from separate pool tasks; volatile makes each task see the latest
        /// value.
        /// </summary>
        private volatile bool disposed;

        public KrakenWebSocket(SocketType socketType, string scheme, string endPoint, SocketOutletValve outletValve)
        {
            SocketType = socketType;
            this.scheme = scheme;
            this.endPoint = endPoint;
            this.outletValve = outletValve;
            this.disposed = false;
        }

        public SocketType SocketType { get; private set; }

        /// <summary>
        /// False both before any connect and after a failure or the receive loop has set the socket
        /// back to null.
        /// </summary>
        public bool IsOpen { get { return socket?.State == WebSocketState.Open; } }

        public event EventHandler<SocketEventArgs> StateChanged;
        private void OnStateChanged()
        {
            this.StateChanged?.Invoke(this, new SocketEventArgs(this));
        }

        public event EventHandler<SocketErrorEventArgs> Error;
        private void OnError(Exception exception)
        {
            this.Error?.Invoke(this, new SocketErrorEventArgs(this, exception));
        }

        public event EventHandler<SocketInformationEventArgs> Information;
        private void OnInformation(string text)
        {
            this.Information?.Invoke(this, new SocketInformationEventArgs(this, text));
        }

        public event EventHandler<SocketMessageEventArgs> Message;
        private void OnMessage(string json)
        {
            this.Message?.Invoke(this, new SocketMessageEventArgs(this, json));
        }

        public void Open()
        {
            // Failures are reported through Error and then rethrown so the task faults, which
            // keeps the NotOnFaulted continuation from starting the receive loop.
            Task.Run(async () =>
            {
                try
                {
                    if (disposed)
                    {
                        throw new InvalidOperationException("Socket is disposed");
                    }

                    if (IsOpen)
                    {
                        throw new InvalidOperationException("Socket is already open");
                    }

                    this.socket = new ClientWebSocket();
                    var uri = new Uri(this.scheme + "://" + this.endPoint);
                    OnInformation($"Connecting to {uri}");
                    await socket.ConnectAsync(uri, CancellationToken.None);

                    // Close may have run during the handshake, so the fresh connection is closed
                    // again and the failure path is taken.
                    if (disposed)
                    {
                        await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                        throw new InvalidOperationException("Socket was disposed while establishing the connection");
                    }

                    OnInformation("Connected");
                    OnStateChanged();
                }
                catch (Exception exception)
                {
                    // Any failure, the already-open check included, drops the socket and marks the
                    // instance disposed before listeners are notified.
                    this.socket = null;
                    this.disposed = true;
                    OnError(exception);
                    OnStateChanged();
                    throw exception;
                }
            })
            .ContinueWith((Task _) =>
            {
                // Socket is open, we process incoming messages so that the task returns immediately.
                ProcessIncomingMessages();

            }, TaskContinuationOptions.LongRunning | TaskContinuationOptions.NotOnFaulted | TaskContinuationOptions.NotOnCanceled);
        }

        public void Close()
        {
            Task.Run(async () =>
            {
                try
                {
                    // Set first so that an Open still connecting sees it and closes its own
                    // connection.
                    disposed = true;

                    // If nothing is open, only the flag changes.
                    if (IsOpen)
                    {
                        await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                    }
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            });
        }

        public void SendMessage(string json)
        {
            Task.Run(() =>
            {
                try
                {
                    // Without a valve the frame is sent at once; otherwise Emit receives the send
                    // delegate and decides when it runs.
                    if (outletValve == null)
                    {
                        sendMessage();
                    }
                    else
                    {
                        outletValve.Emit(sendMessage);
                    }
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }

                // Blocks on SendAsync so that, when called directly, its exceptions reach the
                // catch above.
                void sendMessage()
                {
                    socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(json)), WebSocketMessageType.Text, true, CancellationToken.None)
                    .ConfigureAwait(continueOnCapturedContext:false).GetAwaiter().GetResult();
                }
            });
        }


        /// <summary>
        /// Being async void, it must not let exceptions escape, so every failure is caught here and
        /// reported through Error.
        /// </summary>
        private async void ProcessIncomingMessages()
        {
            OnInformation("ProcessIncomingMessages started");

            // Messages larger than one buffer arrive in several results that are appended in
            // order; for example, 2500 bytes could come as 1024, 1024 and 452.
            const UInt16 bufferSize = 1024;
            
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                    {
                        bool endOfMessage;

                        do
                        {
                            var buffer = new ArraySegment<byte>(new byte[bufferSize]);
                            WebSocketReceiveResult result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                            stream.Write(buffer.Array, buffer.Offset, result.Count);
                            endOfMessage = result.EndOfMessage;
                        } while (endOfMessage == false);

                        // Empty payloads, such as the zero-count result of a close frame, are not
                        // raised as Message.
                        if ( stream.Length > 0 )
                        {
                            string json = Encoding.UTF8.GetString(stream.ToArray());
                            OnMessage(json);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                OnError(exception);
            }
            finally
            {
                // Runs however the loop ends, so the instance is left disposed and listeners get a
                // final StateChanged.
                this.socket = null;
                this.disposed = true;
                OnStateChanged();
            }

            OnInformation("ProcessIncomingMessages stopped");
        }


    }
}
