/*
 * Parses a size tick: the base reads ticker id and tick type, then OnReadData reads one integer
 * into Size.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgTickSize
		: MsgTickBase
	{
		public MsgTickSize()
			: base((int)IB.IncomingMessageType.TickSize)
		{
		}


		public int Size
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			base.OnReadData(reader, serverVersion);
			this.Size = reader.ReadInt32();
		}
	}
}
