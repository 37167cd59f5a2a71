/*
 * The base for package destinations. Write stores a whole Package, and Close releases the
 * destination afterwards.
 */
namespace BrireTo.Shared.QuantTrader
{
    public abstract class PackageWriter
    {
        #region Methods

        public abstract void Write(Package package);
        public abstract void Close();

        #endregion
    }
}
