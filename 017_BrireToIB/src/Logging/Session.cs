/*
 * Holds one logged connection session, identified by a new GUID string, together with the client
 * and server versions and the client id, which cannot change after construction.
 */
using System;

namespace BrireTo.IB.Logging
{
    class Session
    {
        /// <summary>
        /// Logged on close when no session is open; its id is empty and its numbers are -1.
        /// </summary>
        public readonly static Session Empty = new Session(String.Empty, -1, -1, -1);

        public Session(int clientVersion, int serverVersion, int clientId) : this(Guid.NewGuid().ToString(), clientVersion, serverVersion, clientId) {}
        
        Session(string id, int clientVersion, int serverVersion, int clientId)
        {
            this.Id = id;
            this.ClientVersion = clientVersion;
            this.ServerVersion = serverVersion;
            this.ClientId = clientId;
        }

        public string Id { get; private set; }
        
        public int ClientVersion { get; private set; }

        public int ServerVersion { get; private set; }
        
        public int ClientId { get; private set; }        
    }
}
