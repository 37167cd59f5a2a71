/*
 * Keeps a two-way map between local order ids and remote ids taken from a rising counter, with all
 * access serialized on one lock object. On a fresh map, GetNextRemoteId(500) returns 1 and maps 1
 * and 500 to each other; a second call with 500 throws. SetNextRemoteId only ever raises the
 * counter: at 2, a call with 10 gives 10, and a later call with 5 leaves it at 10.
 */
using System;
using System.Collections.Generic;

namespace BrireTo.ST {
    internal class OrderIdMap {
        /// <summary>
        /// Keyed by remote id with the local id as value; remoteIds holds the reverse mapping.
        /// </summary>
        private readonly Dictionary<int, int> localIds;
        private readonly Dictionary<int, int> remoteIds;

        private readonly object sync;
        private volatile int nextRemoteId;

        public OrderIdMap() {
            localIds = new Dictionary<int, int>();
            remoteIds = new Dictionary<int, int>();
            sync = new object();
            nextRemoteId = 1;
        }

        public int NextRemoteId {
            get {
                lock (sync) {
                    return nextRemoteId;
                }
            }
        }

        public int GetNextRemoteId(int localId) {
            lock (sync) {
                // Both checks run before anything is added, so a throw leaves the map and the
                // counter unchanged.
                if (localIds.ContainsKey(nextRemoteId)) {
                    throw new ArgumentException(String.Format("RemoteId (next) {0} is already present in the map", nextRemoteId));
                }

                if (remoteIds.ContainsKey(localId)) {
                    throw new ArgumentException(String.Format("LocalId {0} is already present in the map", localId));
                }

                int remoteId = nextRemoteId++;

                localIds.Add(remoteId, localId);
                remoteIds.Add(localId, remoteId);

                return remoteId;
            }
        }

        public void SetNextRemoteId(int nextRemoteId) {
            lock (sync) {
                this.nextRemoteId = Math.Max(this.nextRemoteId, nextRemoteId);
            }
        }

        public bool TryGetRemoteId(int localId, out int remoteId) {
            lock (sync) {
                return remoteIds.TryGetValue(localId, out remoteId);
            }
        }

        public bool TryGetLocalId(int remoteId, out int localId) {
            lock (sync) {
                return localIds.TryGetValue(remoteId, out localId);
            }
        }
    }
}
