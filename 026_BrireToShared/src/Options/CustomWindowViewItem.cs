using BrireTo.Controls;

namespace BrireTo.Shared.Options
{
    /// <summary>
    /// A custom window in the options page's list, shown by its type name.
    /// </summary>
    internal class CustomWindowViewItem : TreeNodeBase
    {
        public CustomWindowViewItem(CustomWindow customWindow) : base(customWindow.TypeName)
        {
            CustomWindow = customWindow;
        }

        public CustomWindow CustomWindow { get; private set; }
    }
}
