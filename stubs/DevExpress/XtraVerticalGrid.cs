// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.XtraVerticalGrid. Written from
// the callers in 006 (which import the namespace), on plain Windows Forms: a property grid.
using System.Windows.Forms;

namespace DevExpress.XtraVerticalGrid
{
    /// <summary>Edits the properties of SelectedObject: Windows Forms' PropertyGrid.</summary>
    public class PropertyGridControl : PropertyGrid
    {
    }
}
