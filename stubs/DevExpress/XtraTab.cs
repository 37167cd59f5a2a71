// Stand-in for DevExpress WinForms (not served by NuGet): DevExpress.XtraTab. Written from the
// callers in 006, on plain Windows Forms: a tab control and its pages.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        public XtraTabPage() { }
        public XtraTabPage(string text) : base(text) { }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set => SelectedTab = value;
        }

        public int SelectedTabPageIndex { get => SelectedIndex; set => SelectedIndex = value; }
    }
}
