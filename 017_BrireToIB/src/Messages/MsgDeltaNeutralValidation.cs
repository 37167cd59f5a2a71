/*
 * Parses a delta-neutral validation reply into a request id and an UnderComp holding a contract
 * id, a delta and a price, read in that order.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgDeltaNeutralValidation
		: IncomingMessage
	{
		public MsgDeltaNeutralValidation()
			: base((int)IB.IncomingMessageType.DeltaNeutralValidation)
		{
			// UnderComp is created once here so OnReadData can fill its fields in place, because
			// the property setter is private.
			this.UnderComp = new UnderComp();
		}


		public int ReqId
		{
			get;
			private set;
		}

		public UnderComp UnderComp
		{
			get;
			private set;
		}

		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.ReqId = reader.ReadInt32();
			this.UnderComp.ConId = reader.ReadInt32();
			this.UnderComp.Delta = reader.ReadDouble();
			this.UnderComp.Price = reader.ReadDouble();
		}
	}
}
