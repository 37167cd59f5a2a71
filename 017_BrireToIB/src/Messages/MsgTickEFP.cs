/*
 * Decodes an EFP tick: MsgTickBase reads its share of the message first, then seven EFP fields
 * follow in wire order into properties only this class can set.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgTickEFP
		: MsgTickBase
	{
		public MsgTickEFP()
			: base((int)IB.IncomingMessageType.TickEFP)
		{
		}


		public double BasisPoints { get; private set; }

		public string FormattedBasisPoints { get; private set; }

		public double ImpliedFuturesPrice { get; private set; }

		public int HoldDays { get; private set; }

		public string FutureExpiry { get; private set; }

		public double DividendImpact { get; private set; }

		public double DividendsToExpiry { get; private set; }


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			// This call must stay first, because it consumes fields from the same reader; moving
			// it would misalign every read below.
			base.OnReadData(reader, serverVersion);
			this.BasisPoints = reader.ReadDouble();
			this.FormattedBasisPoints = reader.ReadString();
			this.ImpliedFuturesPrice = reader.ReadDouble();
			this.HoldDays = reader.ReadInt32();
			this.FutureExpiry = reader.ReadString();
			this.DividendImpact = reader.ReadDouble();
			this.DividendsToExpiry = reader.ReadDouble();
		}
	}
}
