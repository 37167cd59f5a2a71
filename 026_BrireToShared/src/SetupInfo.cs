namespace BrireTo.Shared
{
	/// <summary>
	/// The class represents information on the application setup.
	/// </summary>
  public class SetupInfo
  {
    public SetupInfo(ProductInfo product, SetupFolders folders)
    {
      this.Product = product;
      this.Folders = folders;

      // Hands the product to the folders so their per-product paths resolve; a null folders
      // argument throws here.
      this.Folders.Product = product;
    }

    public SetupInfo(SetupFolders folders) : this(new ProductInfo(true), folders)
    {
    }

    /// <summary>
    /// The product information.
    /// </summary>
    public ProductInfo Product { get; private set; }

    /// <summary>
    /// The folder information.
    /// </summary>
    public SetupFolders Folders { get; private set; }

  }
}
