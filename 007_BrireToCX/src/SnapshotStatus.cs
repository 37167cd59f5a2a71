/*
 * Marks whether a record's snapshot has been processed; MDRecord starts at NotProcessed.
 */
namespace BrireTo.CX
{
    internal enum SnapshotStatus
    {
        NotProcessed,
        Processed
    }
}
