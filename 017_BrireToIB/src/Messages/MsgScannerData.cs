/*
 * Parses a scanner result into a ticker id and a list of ranked elements. OnReadData reads an
 * element count, then for each element its rank, contract summary, market name, trading class and
 * three more strings, appending it to Elements, which the constructor creates empty.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BrireTo.IB.Messages
{
	[Obfuscation(Exclude = true)]
	class MsgScannerData
		: IncomingMessage
	{
		public MsgScannerData()
			: base((int)IB.IncomingMessageType.ScannerData)
		{
			this.Elements = new List<ScannerDataElement>();
		}


		public int TickerId
		{
			get;
			private set;
		}

		public List<ScannerDataElement> Elements
		{
			get;
			private set;
		}


		protected override void OnReadData(SocketStreamReader reader, int serverVersion)
		{
			this.TickerId = reader.ReadInt32();

			var elemCount = reader.ReadInt32();
			// A count of zero or less leaves Elements empty.
			for (var ix = 0; ix < elemCount; ++ix)
			{
				var elem = new ScannerDataElement();
				elem.Rank = reader.ReadInt32();

				// The contract id leads the summary only from version 3.
				if (this.Version >= 3)
				{
					elem.Contract.Summary.ConId = reader.ReadInt32();
				}

				elem.Contract.Summary.Symbol = reader.ReadString();
				elem.Contract.Summary.SecType = reader.ReadString();
				elem.Contract.Summary.Expiry = reader.ReadString();
				elem.Contract.Summary.Strike = reader.ReadDouble();
				elem.Contract.Summary.Right = reader.ReadString();
				elem.Contract.Summary.Exchange = reader.ReadString();
				elem.Contract.Summary.Currency = reader.ReadString();
				elem.Contract.Summary.LocalSymbol = reader.ReadString();
				elem.Contract.MarketName = reader.ReadString();
				elem.Contract.TradingClass = reader.ReadString();
				elem.Distance = reader.ReadString();
				elem.Benchmark = reader.ReadString();
				elem.Projection = reader.ReadString();

				// LegsStr is the last field of each element and exists only from version 2; below
				// that, the next element's rank follows Projection directly.
				if (this.Version >= 2)
				{
					elem.LegsStr = reader.ReadString();
				}

				// add ticker to end
				this.Elements.Add(elem);
			}
		}
	}
}
