/*
 * Parses a historical data reply into a request id, an optional date range and a list of bars.
 * OnReadData reads a count and then that many fixed-layout records, appending each to Elements,
 * which the constructor creates empty.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgHistoricalData
		: IncomingMessage
	{
		public MsgHistoricalData()
			: base((int)IB.IncomingMessageType.HistoricalData)
		{
			this.Elements = new List<HistoricalDataElement>();
		}


		public int ReqId
		{
			get;
			private set;
		}

		public string StartDateStr
		{
			get;
			private set;
		}

		public string EndDateStr
		{
			get;
			private set;
		}

		public string CompletedIndicator
		{
			get;
			private set;
		}

		public List<HistoricalDataElement> Elements
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.ReqId = reader.ReadInt32();
			// CompletedIndicator always starts as "finished"; from version 2 the start and end
			// strings are appended, so start A and end B give "finished-A-B".
			this.CompletedIndicator = "finished";

			if (this.Version >= 2)
			{
				this.StartDateStr = reader.ReadString();
				this.EndDateStr = reader.ReadString();
				this.CompletedIndicator = this.CompletedIndicator + "-" + this.StartDateStr + "-" + this.EndDateStr;
			}

			var itemCount = reader.ReadInt32();
			// A count of zero or less adds no elements.
			for (var ix = 0; ix < itemCount; ++ix)
			{
				var tickData = new HistoricalDataElement();

				tickData.Date = reader.ReadString();
				tickData.Open = reader.ReadDouble();
				tickData.High = reader.ReadDouble();
				tickData.Low = reader.ReadDouble();
				tickData.Close = reader.ReadDouble();
				tickData.Volume = reader.ReadInt32();
				tickData.WAP = reader.ReadDouble();
				tickData.HasGaps = reader.ReadString();

				// BarCount is -1 when the record carries none, which happens below version 3.
				tickData.BarCount = -1;
				if (this.Version >= 3)
				{
					tickData.BarCount = reader.ReadInt32();
				}

				this.Elements.Add(tickData);
			}
		}



	}
}
