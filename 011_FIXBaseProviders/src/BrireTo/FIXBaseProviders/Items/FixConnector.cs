/*
 * Starts and stops either a QuickFIX initiator or an acceptor, chosen once by the connection type
 * given at construction. Connect first tears down any running engine. It then reads the default
 * settings section: a file store is used when FileStorePath is set and a memory store otherwise,
 * and the extended file log factory is used when FileLogPath is set. Without FileLogPath the
 * engine is built with a null log factory and no message factory argument. Disconnect clears both
 * fields before stopping, so a second call finds nothing to stop.
 */
using System.Linq;
using BrireTo.FIXBaseProviders.Constants;
using QuickFix;
using QuickFix.Transport;

using QuickFix.Logger;
using QuickFix.Store;
using FileLogFactory = QuickFix.Logger.FileLogFactory;
using ILog = QuickFix.Logger.ILog;
using ILogFactory = QuickFix.Logger.ILogFactory;
using ScreenLogFactory = QuickFix.Logger.ScreenLogFactory;

namespace BrireTo.FIXBaseProviders.Items
{
	public class FixConnector
	{
		private readonly FixConnectionType _type;
		private IInitiator _initiator;
		private IAcceptor _acceptor;

		public FixConnector(FixConnectionType type)
		{
			_type = type;
		}

		public void Connect(IApplication application, SessionSettings settings)
		{
			Disconnect();
			var session = settings.Get();
			IMessageStoreFactory storeFactory = !session.Has("FileStorePath") ? (IMessageStoreFactory) new MemoryStoreFactory() : new FileStoreFactory(settings);
			ILogFactory logFactory = !session.Has("FileLogPath") ? (ILogFactory) new ScreenLogFactory(false, false, false) : new Logging.FileLogFactoryEx(settings);
			var messageFactory = new DefaultMessageFactory("9");
			// A connection type other than Initiator or Acceptor starts nothing.
			switch (_type)
			{
				case FixConnectionType.Initiator:
					_initiator = settings.Get().Has("FileLogPath")
						? new SocketInitiator(application, storeFactory, settings, logFactory, messageFactory)
						: new SocketInitiator(application, storeFactory, settings, (ILogFactory)null);
					_initiator.Start();
					break;
				case FixConnectionType.Acceptor:
					_acceptor = settings.Get().Has("FileLogPath")
						? new ThreadedSocketAcceptor(application, storeFactory, settings, logFactory, messageFactory)
						: new ThreadedSocketAcceptor(application, storeFactory, settings, (ILogFactory)null);
					_acceptor.Start();
					break;
			}
		}

		public void Disconnect()
		{
			var initiatorTemp = _initiator;
			var acceptorTemp = _acceptor;
			_initiator = null;
			_acceptor = null;

			// QuickFIX's stop leaves a session that connected while it stopped with its connection
			// open and its thread reading (a logon not yet sent is never sent): they are closed after it.
			var sessions = initiatorTemp?.GetSessionIDs().Select(Session.LookupSession).ToList();
			initiatorTemp?.Stop();
			sessions?.ForEach(p => p?.Disconnect("Stopped"));
			acceptorTemp?.Stop();
			initiatorTemp?.Dispose();
			acceptorTemp?.Dispose();
		}
	}
}
