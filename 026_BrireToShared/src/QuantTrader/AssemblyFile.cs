/*
 * Presents a package file as an assembly. AssemblyName reads the inherited Name, and RawAssembly
 * reads and writes the inherited Data byte array directly.
 */
namespace BrireTo.Shared.QuantTrader
{
    public class AssemblyFile : PackageFile
    {
        #region Properties

        public string AssemblyName
        {
            get { return base.Name; }
        }

        public byte[] RawAssembly
        {
            get { return base.Data; }
            set { base.Data = value; }
        }

        #endregion
    }
}
