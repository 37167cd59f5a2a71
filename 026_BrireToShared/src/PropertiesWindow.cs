using System;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;

namespace BrireTo.Shared
{
    /// <summary>
    /// The properties pane: a property grid on the object of the focused window (see
    /// ToolWindowManager), which saves the object when a value changes.
    /// </summary>
    public class PropertiesWindow : DockWindow
    {
        private PropertyGrid propertyGrid;

        /// <summary>
        /// Raised after the user changed a value of the shown object.
        /// </summary>
        public event EventHandler PropertyValueChanged;

        public PropertiesWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The object given, which Mono's grid does not give back when it describes itself.
        /// </summary>
        public object PropertyObject { get; private set; }

        public void SetPropertyObject(object obj)
        {
            // A refresh of the same object re-reads its values.
            if (PropertyObject == obj)
                propertyGrid.Refresh();
            else
                propertyGrid.SelectedObject = PropertyObject = obj;
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            PropertyValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.propertyGrid = new PropertyGrid();
            this.SuspendLayout();
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            this.Controls.Add(this.propertyGrid);
            this.Control = this.propertyGrid;
            this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.dots_horizontal;
            this.InitialDockLocation = DockingStyle.Right;
            this.Size = new System.Drawing.Size(300, 400);
            this.Text = "Properties";
            this.ResumeLayout(false);
        }
    }
}
