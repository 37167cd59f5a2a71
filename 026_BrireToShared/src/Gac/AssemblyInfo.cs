using System;
using System.Windows.Forms;
using BrireTo.Shared.Gac.Fusion;

namespace BrireTo.Shared.Gac
{
    /// <summary>
    /// Represents an assembly in the GAC
    /// </summary>
    public class AssemblyInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="displayName">Assembly display name</param>
        public AssemblyInfo(string displayName)
        {
            DisplayName = displayName;
            Name = String.Empty;
            Version = new Version(0, 0, 0, 0);
            ProcessorArchitecture = String.Empty;

            // Parse display name
            ParseProperties();
        }

        /// <summary>
        /// Gets the display name of the assembly
        /// </summary>
        public string DisplayName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the assembly
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the version of the assembly
        /// </summary>
        public Version Version
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the processor architecture of the assembly
        /// </summary>
        public string ProcessorArchitecture
        {
            get;
            private set;
        }

        #region Private Members

        /// <summary>
        /// Parses the display name and sets values for the properties in this class
        /// </summary>
        private void ParseProperties()
        {
            // Parse
            string[] properties = DisplayName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // Set name
            Name = properties[0].Trim();

            // Set properties
            for (int i = 1; i < properties.Length; i++)
            {
                // Parse
                string[] values = properties[i].Split('=');
                if (values.Length == 2)
                {
                    // Get name and value
                    string name = values[0].Trim();
                    string value = values[1].Trim();

                    // Set properties
                    switch (name.ToUpper())
                    {
                        case "VERSION":
                            Version version;
                            if (Version.TryParse(value, out version))
                            {
                                Version = version;
                            }
                            break;
                        case "PROCESSORARCHITECTURE":
                            ProcessorArchitecture = value;
                            break;
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents an assembly info view item
    /// </summary>
    class AssemblyInfoViewItem : ListViewItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="assembly">Assembly</param>
        public AssemblyInfoViewItem(AssemblyInfo assembly) :
            base(new string[3], 0)
        {
            // Assign
            this.assembly = assembly;

            // Configure
            SubItems[0].Text = assembly.Name;
            SubItems[1].Text = assembly.Version.ToString(4);
            SubItems[2].Text = assembly.ProcessorArchitecture.ToString();
        }

        /// <summary>
        /// Gets the assembly
        /// </summary>
        public AssemblyInfo Assembly
        {
            get
            {
                return assembly;
            }
        }

        /// <summary>
        /// The represented assembly
        /// </summary>
        private AssemblyInfo assembly;
    }

    /// <summary>
    /// Sorts assembly view items
    /// </summary>
    class AssemblyInfoViewItemSorter : System.Collections.IComparer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AssemblyInfoViewItemSorter()
        {
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is 
        /// less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare</param>
        public int Compare(object x, object y)
        {
            // Get assemblies
            AssemblyInfo assemblyX = ((AssemblyInfoViewItem)x).Assembly;
            AssemblyInfo assemblyY = ((AssemblyInfoViewItem)y).Assembly;

            // Compare by name
            int value = string.Compare(assemblyX.Name, assemblyY.Name);
            if (value == 0)
            {
                // Compare by version if name is the same
                value = assemblyX.Version.CompareTo(assemblyY.Version);
            }

            // Done
            return value;
        }
    }
}
