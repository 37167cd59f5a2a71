/*
 * Decodes one real-time bar: OnReadData reads nine fields in one fixed order with no version
 * checks. Each read consumes the next field from the stream, so reordering any line would shift
 * every value after it.
 */
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgRealTimeBars
		: IncomingMessage
	{
		public MsgRealTimeBars()
			: base((int)IB.IncomingMessageType.RealTimeBars)
		{
		}


		public int ReqId { get; private set; }

		public long Time { get; private set; }

		public double Open { get; private set; }

		public double High { get; private set; }

		public double Low { get; private set; }

		public double Close { get; private set; }

		public long Volume { get; private set; }

		public double WAP { get; private set; }

		public int Count { get; private set; }


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.ReqId = reader.ReadInt32();
			// Time and Volume are read as 64-bit integers, unlike ReqId and Count.
			this.Time = reader.ReadInt64();
			this.Open = reader.ReadDouble();
			this.High = reader.ReadDouble();
			this.Low = reader.ReadDouble();
			this.Close = reader.ReadDouble();
			this.Volume = reader.ReadInt64();
			this.WAP = reader.ReadDouble();
			this.Count = reader.ReadInt32();
		}
	}
}
