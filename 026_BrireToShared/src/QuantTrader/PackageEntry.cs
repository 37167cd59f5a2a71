/*
 * The common base for package folders and files. It holds the entry's name, which is internal and
 * starts as null until a reader, writer or subclass sets it.
 */
namespace BrireTo.Shared.QuantTrader
{
    public class PackageEntry
    {
        #region Constructors

        internal PackageEntry()
        {
            this.Name = null;
        }

        #endregion

        #region Properties

        internal string Name { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Copies only the name. Subclasses override this to copy their own state after calling the
        /// base.
        /// </summary>
        internal virtual void InitFrom(PackageEntry entry)
        {
            this.Name = entry.Name;
        }

        #endregion
    }
}
