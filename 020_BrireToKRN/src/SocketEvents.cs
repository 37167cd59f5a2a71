/*
 * Event argument types for socket notifications. Most carry the KrakenWebSocket that raised them,
 * plus text, an exception or a JSON string. The set-state argument carries only the state of the
 * whole socket set.
 */
using System;

namespace BrireTo.KRN
{
    /// <summary>
    /// Base for the per-socket arguments; the socket is set once and can only be read from outside.
    /// </summary>
    class SocketEventArgs : EventArgs
    {
        public SocketEventArgs(KrakenWebSocket socket)
        {
            Socket = socket;
        }

        public KrakenWebSocket Socket { get; private set; }
    }

    /// <summary>
    /// Does not derive from SocketEventArgs and holds no socket, only the set-level state.
    /// </summary>
    class SocketSetStateEventArgs : EventArgs
    {
        public SocketSetStateEventArgs(SocketSetState state)
        {
            State = state;
        }

        public SocketSetState State { get; private set; }
    }

    class SocketInformationEventArgs : SocketEventArgs
    {
        public SocketInformationEventArgs(KrakenWebSocket socket, string text)
            : base(socket)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    class SocketErrorEventArgs : SocketEventArgs
    {
        public SocketErrorEventArgs(KrakenWebSocket socket, Exception exception)
            : base(socket)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    class SocketMessageEventArgs : SocketEventArgs
    {
        public SocketMessageEventArgs(KrakenWebSocket socket, string json)
            : base(socket)
        {
            Json = json;
        }

        public string Json { get; private set; }
    }
}
