/*
 * Named series belonging to an omDataFile through FileId. The constructor requires a FileId of at
 * least 1 and a non-blank name.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.Data
{
    public class omDataSeries
    {
        protected omDataSeries()
        {
        }

        public omDataSeries(int fileId, string name) : this()
        {
            EnsureArg.IsGte(fileId, 1);
            EnsureArg.IsNotNullOrWhiteSpace(name, nameof(name));

            FileId = fileId;
            Name = name;
        }

        public int Id { get; private set; }
        public int FileId { get; private set; }
        public string Name { get; private set; }

        public virtual omDataFile File { get; private set; }
    }
}
