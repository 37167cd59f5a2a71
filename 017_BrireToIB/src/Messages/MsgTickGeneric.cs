/*
 * Parses a generic tick: the base reads ticker id and tick type, then OnReadData reads one double
 * into Value.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgTickGeneric
		: MsgTickBase
	{
		public MsgTickGeneric()
			: base((int)IB.IncomingMessageType.TickGeneric)
		{
		}



		public double Value
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			base.OnReadData(reader, serverVersion);
			this.Value = reader.ReadDouble();
		}
	}
}
