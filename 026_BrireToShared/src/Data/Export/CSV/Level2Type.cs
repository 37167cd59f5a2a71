/*
 * Names the record type written to the Type column of level 2 CSV rows, including end markers for
 * update and snapshot batches.
 */
namespace BrireTo.Shared.Data.Export.CSV
{
    class Level2Type
    {
        public const string Level2 = "Level2";
        public const string Level2Update = "Level2Update";
	public const string Level2UpdateEnd = "Level2UpdateEnd";
        public const string Level2Snapshot = "Level2Snapshot";
	public const string Level2SnapshotEnd = "Level2SnapshotEnd";
    }
}
