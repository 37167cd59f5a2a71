/*
 * Named data file entry. The public constructor rejects a null or whitespace name and leaves Id
 * unset.
 */
using EnsureThat;

namespace BrireTo.Model.Entities.Data
{
    public class omDataFile
    {
        protected omDataFile()
        {
        }

        public omDataFile(string name) : this()
        {
            EnsureArg.IsNotNullOrWhiteSpace(name, nameof(name));

            Name = name;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
    }
}
