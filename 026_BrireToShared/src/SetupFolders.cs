/*
 * Builds the application folder paths anew on each property read, returning new DirectoryInfo
 * objects without creating the directories themselves. Install folders sit under the executable's
 * base directory. AppData, Config and Temp use the roaming application-data folder plus the
 * product's company and name, and Documents uses the user's documents folder plus the product
 * name.
 */
using System;
using System.IO;

namespace BrireTo.Shared
{
	/// <summary>
	/// The class represents information on the application setup.
	/// </summary>
  public class SetupFolders
  {
    /// <summary>
    /// SetupInfo's constructor sets this; it must be set before AppData, Documents, Config or Temp
    /// are read, since those dereference it.
    /// </summary>
    protected internal ProductInfo Product 
    { 
      get; 
      internal set; 
    }
          
    public virtual DirectoryInfo Base
    {
      get
      {
        return new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
      }
    }

    public virtual DirectoryInfo AppData
    {
      get
      {
        // SpecialFolderOption.Create only creates the system application-data folder if it is
        // missing; the company and product subfolders are not created.
        return new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), Product.Company, Product.Name));
      }
    }

    public virtual DirectoryInfo Documents
    {
      get
      {
        return new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), Product.Name));
      }
    }

    public virtual DirectoryInfo AppDataSetup
    {
      get
      {
        return new DirectoryInfo(Path.Combine(Base.FullName, "Setup", "AppData"));
      }
    }

    public virtual DirectoryInfo DocumentsSetup
    {
      get
      {
        return new DirectoryInfo(Path.Combine(Base.FullName, "Setup", "Documents"));
      }
    }

    public virtual DirectoryInfo Help
    {
      get
      {
        return new DirectoryInfo(Path.Combine(Base.FullName, "Help"));
      }
    }

    public virtual DirectoryInfo Config
    {
      get
      {
        // Config and Temp are built from AppData, so they follow any override of the virtual
        // AppData property.
        return new DirectoryInfo(Path.Combine(AppData.FullName, "config"));
      }
    }

    public virtual DirectoryInfo Temp
    {
      get
      {
        return new DirectoryInfo(Path.Combine(AppData.FullName, "temp"));
      }
    }
  }
}
