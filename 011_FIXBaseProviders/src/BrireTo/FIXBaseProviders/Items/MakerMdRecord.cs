/*
 * Extends a market data record with a last level-2 snapshot, null until set, and an initially
 * empty list of data type bytes.
 */
using System.Collections.Generic;

namespace BrireTo.FIXBaseProviders.Items
{
	public class MakerMdRecord: MdRecord
	{
		public Level2Snapshot LastSnapshot;
		public readonly List<byte> DataTypes;

		public MakerMdRecord(string id, Instrument instrument) : base(id, instrument)
		{
			DataTypes = new List<byte>();
		}
	}
}
