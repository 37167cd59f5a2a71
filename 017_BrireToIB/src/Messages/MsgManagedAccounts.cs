/*
 * Parses the managed accounts message: OnReadData reads the whole account list as a single string
 * into AccountList, without splitting it.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgManagedAccounts
		: IncomingMessage
	{
		public MsgManagedAccounts()
			: base((int)IB.IncomingMessageType.ManagedAccounts)
		{
		}


		public string AccountList
		{
			get;
			private set;
		}

		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.AccountList = reader.ReadString();
		}
	}
}
