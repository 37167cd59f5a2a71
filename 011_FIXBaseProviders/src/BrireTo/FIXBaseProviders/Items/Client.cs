/*
 * Pairs a FIX session ID with a lock object; copies of the struct share that lock.
 */
using QuickFix;

namespace BrireTo.FIXBaseProviders.Items
{
	internal struct Client
	{
		public readonly SessionID SessionId;
		public readonly object Sync;

		public Client(SessionID sessionId)
		{
			SessionId = sessionId;
			Sync = new object();
		}
	}
}
