/*
 * A package entry holding raw bytes. Data starts as an empty array rather than null.
 */
namespace BrireTo.Shared.QuantTrader
{
    public class PackageFile : PackageEntry
    {
        #region Constructors

        public PackageFile() : base()
        {
            Data = new byte[0];
        }

        #endregion

        #region Properties

        public byte[] Data { get; set; }

        #endregion

        #region Methods

        internal override void InitFrom(PackageEntry entry)
        {
            base.InitFrom(entry);
            // The cast throws if the source entry is not a PackageFile. The same array reference
            // is assigned, so both entries share one byte array.
            this.Data = ((PackageFile)entry).Data;
        }

        #endregion
    }
}
