/*
 * Wraps a tracker's error message as a data object returned among its results.
 */
namespace BrireTo.ID
{
    internal class MDTrackerError : DataObject
    {
        public MDTrackerError(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
