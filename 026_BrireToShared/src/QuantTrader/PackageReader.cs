/*
 * The base for package sources. A caller runs Read to build a Package and then Close to release
 * whatever the reader holds. AddEntry lets subclasses place file bytes at a relative path.
 */
namespace BrireTo.Shared.QuantTrader
{
    public abstract class PackageReader
    {
        #region Methods

        public abstract Package Read();
        public abstract void Close();

        protected void AddEntry(PackageFolder folder, string path, byte[] data)
        {
            // Split path
            string[] entryPath = path.Split(new char[] { '\\', '/' });

            // Traverse path
            for (int i = 0; i < entryPath.Length - 1; i++)
                folder = folder.GetEntry<PackageFolder>(entryPath[i]);

            // Create entry
            folder.GetEntry<PackageFile>(entryPath[entryPath.Length - 1]).Data = data;
        }

        #endregion
    }
}
