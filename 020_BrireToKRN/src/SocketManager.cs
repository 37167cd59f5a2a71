/*
 * Coordinates a fixed set of sockets as one unit. It records a state for each socket, subscribes
 * to each socket's events, and relays error, information and message events unchanged. It raises a
 * set-level event when all sockets have opened or all have closed. OpenAll and CloseAll act only
 * on sockets in suitable states, and a socket that closes unexpectedly makes the manager close the
 * rest.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace BrireTo.KRN
{
    class SocketManager
    {
        enum SocketState
        {
            Initial,
            Opening,
            Open,
            Closing,
            Closed,
        }
        /// <summary>
        /// Shared with socket callbacks and guarded by locking on the dictionary itself; every
        /// state read or write happens inside that lock.
        /// </summary>
        Dictionary<KrakenWebSocket, SocketState> states;

        public SocketManager(KrakenWebSocket[] sockets)
        {
            states = new Dictionary<KrakenWebSocket, SocketState>();
            // A duplicate socket in the array makes Dictionary.Add throw.
            Array.ForEach(sockets, socket =>
            {
                states.Add(socket, SocketState.Initial);
                socket.StateChanged += Socket_StateChanged;
                socket.Error += Socket_Error;
                socket.Information += Socket_Information;
                socket.Message += Socket_Message;
            });
        }

        public event EventHandler<SocketSetStateEventArgs> SocketSetStateChanged;

        void OnSocketSetStateChanged(SocketSetState state)
        {
            SocketSetStateChanged?.Invoke(this, new SocketSetStateEventArgs(state));
        }

        public event EventHandler<SocketErrorEventArgs> SocketError;
        public event EventHandler<SocketInformationEventArgs> SocketInformation;
        public event EventHandler<SocketMessageEventArgs> SocketMessage;

        public void OpenAll()
        {
            lock (states)
            {
                // Only Initial sockets are opened, so a second call, or a call after closing, does
                // nothing; they are marked Opening before any Open call, so a state change raised
                // while opening finds the expected state.
                var items = states.Where(p => p.Value == SocketState.Initial).Select(p => p.Key).ToArray();
                Array.ForEach(items, socket => states[socket] = SocketState.Opening);
                Array.ForEach(items, socket => socket.Open());
            }
        }

        public void CloseAll()
        {
            lock (states)
            {
                // Opening and Open sockets move to Closing before Close is called; Initial and
                // Closed sockets are left alone.
                var items = states.Where(p => p.Value == SocketState.Opening || p.Value == SocketState.Open).Select(p => p.Key).ToArray();
                Array.ForEach(items, socket => states[socket] = SocketState.Closing);
                Array.ForEach(items, socket => socket.Close());
            }
        }

        void Socket_StateChanged(object sender, SocketEventArgs e)
        {
            lock (states)
            {
                var socket = e.Socket;
                var oldState = states[socket];
                // IsOpen decides the new state, because the event itself does not say which
                // transition happened.
                if (socket.IsOpen)
                {
                    states[socket] = SocketState.Open;
                    // AllOpen fires only on the transition from Opening, and only once every
                    // socket is Open; handlers run while the lock is still held.
                    if (oldState == SocketState.Opening && states.Values.All(p => p == SocketState.Open))
                        OnSocketSetStateChanged(SocketSetState.AllOpen);
                }
                else
                {
                    states[socket] = SocketState.Closed;
                    switch (oldState)
                    {
                        // An Opening or Open socket closed on its own: if it was the last one
                        // open, AllClosed fires; otherwise the others are closed through CloseAll,
                        // which re-enters the lock on the same thread.
                        case SocketState.Opening:
                        case SocketState.Open:
                            if (states.Values.All(p => p == SocketState.Closed))
                                OnSocketSetStateChanged(SocketSetState.AllClosed);
                            else
                                CloseAll();
                            break;
                        // An expected close after CloseAll; AllClosed fires when the last socket
                        // reports closed.
                        case SocketState.Closing:
                            if (states.Values.All(p => p == SocketState.Closed))
                                OnSocketSetStateChanged(SocketSetState.AllClosed);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Relayed unchanged, so e.Socket still names the originating socket while the sender is
        /// the manager.
        /// </summary>
        void Socket_Error(object sender, SocketErrorEventArgs e)
        {
            SocketError?.Invoke(this, e);
        }

        void Socket_Information(object sender, SocketInformationEventArgs e)
        {
            SocketInformation?.Invoke(this, e);
        }

        void Socket_Message(object sender, SocketMessageEventArgs e)
        {
            SocketMessage?.Invoke(this, e);
        }
    }
}
