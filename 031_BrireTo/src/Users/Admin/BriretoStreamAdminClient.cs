/*
 * Keeps one TCP session to an admin server. Connect opens the socket, starts a long-running task
 * that reads events and sends a login, and Send serializes events onto that same stream. Failures
 * go to the Error event instead of being thrown, and each async variant only calls its synchronous
 * method and returns a completed task. The stream field doubles as the connection flag: a Send
 * failure or the end of the reader loop closes it, nulls it and raises StateChanged.
 */
using System;
using Newtonsoft.Json;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Threading.Tasks;
using BrireTo.Users.Admin;
using BrireTo;

namespace BrireTo.Users.Admin
{
	public class BriretoStreamAdminClient
	{
		/// <summary>
		/// Type id of the received event that the reader treats as a logout.
		/// </summary>
		private const int LogoutEventTypeId = 186;

		private NetworkStream stream;
		private AdminStreamerManager streamer;

		public BriretoStreamAdminClient()
		{
			stream = null;
			streamer = new AdminStreamerManager();
		}

		public bool IsConnected => stream != null;

		// State changed: connected/disconnected
		public event EventHandler StateChanged;
		public event EventHandler<DataEventArgs<Exception>> Error;

		public event EventHandler<DataEventArgs<Event>> Event;

		public void Connect(string host, int port,
			string username, string password)
		{
			if (IsConnected)
			{
				OnError(new NotSupportedException("Client is already connected"));
				return;
			}

			try
			{
				// connect to remote host
				TcpClient client = new TcpClient();
				client.Connect(host, port);
				stream = client.GetStream();

				// start listening for input
				Task.Factory.StartNew(() =>
				{
					ProcessIncomingEvents();
				}, TaskCreationOptions.LongRunning);

				// send login event
				Send(new OnLogin() { UserName = username, Password = password });
			}
			catch (Exception e)
			{
				// Clearing stream keeps IsConnected false after a failed connect.
				stream = null;
				OnError(e);
			}
		}

		public Task ConnectAsync(string host, int port,
			string username, string password)
		{
			Connect(host, port, username, password);
			return Task.CompletedTask;
		}

		public void Disconnect()
		{
			if (!IsConnected)
			{
				OnError(new NotSupportedException("Client is not connected"));
				return;
			}

			Send(new OnLogout());
		}

		public Task DisconnectAsync()
		{
			Disconnect();
			return Task.CompletedTask;
		}

		public void Send(Event @event)
		{
			if (!IsConnected)
			{
				OnError(new NotSupportedException("Client is not connected"));
				return;
			}

			try
			{
				// leaveOpen keeps the network stream usable after this writer is disposed at the
				// end of each send.
				using (BinaryWriter writer = new BinaryWriter(stream,
					Encoding.UTF8, leaveOpen: true))
				{
					streamer.Serialize(writer, @event);
				}
			}
			catch (Exception e)
			{
				// connection was likely closed meanwhile
				stream?.Close();
				stream = null;
				OnError(e);
				OnStateChanged();
			}
		}

		public Task SendAsync(Event @event)
		{
			Send(@event);
			return Task.CompletedTask;
		}

		private void ProcessIncomingEvents()
		{
			try
			{
				BinaryReader reader = new BinaryReader(stream);

				while (true)
				{
					Event receivedEvent = (Event)streamer.Deserialize(reader);
					OnEvent(receivedEvent);

					// StateChanged fires here and again from finally when the loop ends, so
					// handlers may see it twice for one logout.
					if (receivedEvent.TypeId == LogoutEventTypeId)
					{
						OnStateChanged(); // no response expected for logout
					}
				}
			}
			catch (EndOfStreamException)
			{
				// session was closed, nothing to do here
				return;
			}
			catch (Exception e)
			{
				OnError(e);
				return;
			}
			finally
			{
				// Runs on every way out of the reader loop, so each exit leaves the client
				// disconnected.
				stream?.Close();
				stream = null;
				OnStateChanged();
			}
		}

		private void OnStateChanged()
		{
			StateChanged?.Invoke(this, EventArgs.Empty);
		}

		private void OnError(Exception e)
		{
			Error?.Invoke(this, new DataEventArgs<Exception>(e));
		}

		private void OnEvent(Event @event)
		{
			Event?.Invoke(this, new DataEventArgs<Event>(@event));
		}
	}
}
