/*
 * Dialog that puts a RealtimeDataSimulator in a property grid. Edits are written to the simulator
 * object itself as they are made, so Close has nothing left to apply.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireTo.Data.Simulators;
using DevExpress.XtraEditors;

namespace BrireTo.Shared
{
    /// <summary>
    /// Opened by RandomDataEditor: shows the data simulator's settings (the dates it plays the
    /// stored data between) and sets them on the simulator itself.
    /// </summary>
    public class RandomDataForm : XtraForm
    {
        private PropertyGrid propertyGrid;
        private SimpleButton btnClose;

        public RandomDataForm()
        {
            InitializeComponent();
        }

        public void Init(RealtimeDataSimulator simulator)
        {
            propertyGrid.SelectedObject = simulator;
        }

        private void InitializeComponent()
        {
            this.propertyGrid = new PropertyGrid();
            this.btnClose = new SimpleButton();
            this.SuspendLayout();
            this.propertyGrid.Dock = DockStyle.Top;
            this.propertyGrid.Size = new Size(360, 260);
            this.btnClose.Text = "Close";
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(275, 270);
            this.btnClose.Size = new Size(75, 23);
            this.AcceptButton = this.btnClose;
            this.ClientSize = new Size(360, 302);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.propertyGrid);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Data Simulator";
            this.ResumeLayout(false);
        }
    }
}
