/*
 * Carries an error message, set only by the constructor, as a DataObject.
 */
namespace BrireTo.CX
{
    internal class MDTrackerError : DataObject
    {
        public MDTrackerError(string message)
        {
            this.Message = message;
        }

        public string Message { get; private set; }
    }
}
