/*
 * Exports each selected series to a CSV file in a folder the user types, running one ExportTask
 * per series in turn on the click. It then lists each series' final state and message. Init fills
 * the list with series names, and an export replaces them with the results.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireTo.Shared.Data.Export.CSV
{
    /// <summary>
    /// Export to CSV (data manager, instrument data): writes each selected series to a CSV file
    /// named after it in the chosen folder (ExportTask) and lists how each went.
    /// </summary>
    public class DataSeriesExportForm : XtraForm
    {
        private DataSeries[] seriesList = new DataSeries[0];
        private TextBox tbxFolder;
        private ListBox lbxTasks;
        private Button btnExport;
        private Button btnClose;

        public DataSeriesExportForm()
        {
            InitializeComponent();
            // Falls back to the current directory when Global.Setup is null.
            tbxFolder.Text = Global.Setup?.Folders.Documents.FullName ?? Environment.CurrentDirectory;
        }

        public void Init(DataSeries[] seriesList)
        {
            this.seriesList = seriesList ?? new DataSeries[0];
            lbxTasks.Items.Clear();
            foreach (DataSeries series in this.seriesList)
                lbxTasks.Items.Add(series.Name);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Creates the folder if it is missing; an existing folder is left as it is.
            Directory.CreateDirectory(tbxFolder.Text);
            lbxTasks.Items.Clear();
            foreach (DataSeries series in seriesList)
            {
                // Splitting on invalid file-name characters and joining with underscores replaces
                // each such character, so a name like A/B becomes A_B.
                string name = string.Join("_", series.Name.Split(Path.GetInvalidFileNameChars()));
                var task = new ExportTask(series, Path.Combine(tbxFolder.Text, name + ".csv"));
                task.Run();
                lbxTasks.Items.Add(string.Format("{0}: {1} {2}", series.Name, task.State, task.Text));
            }
        }

        private void InitializeComponent()
        {
            this.tbxFolder = new TextBox { Name = "tbxFolder", Location = new Point(70, 12), Size = new Size(382, 22) };
            this.lbxTasks = new ListBox { Name = "lbxTasks", Location = new Point(12, 44), Size = new Size(440, 160) };
            this.btnExport = new Button { Name = "btnExport", Text = "Export", Location = new Point(296, 214), Size = new Size(75, 25) };
            this.btnClose = new Button { Name = "btnClose", Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(377, 214), Size = new Size(75, 25) };
            this.SuspendLayout();
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            this.Controls.Add(new Label { Text = "Folder", Location = new Point(12, 15), Size = new Size(55, 20) });
            this.Controls.AddRange(new Control[] { this.tbxFolder, this.lbxTasks, this.btnExport, this.btnClose });
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(464, 251);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Export to CSV";
            this.ResumeLayout(false);
        }
    }
}
