/*
 * A docked Solutions page listing recent solutions in a grid, where each name is a single-click
 * link that opens that solution. OnInit fills the list from the solution manager and subscribes to
 * its update event, which refills it; OnClosing removes that subscription. Rows whose file no
 * longer exists get a gray link editor. Opening is refused with a message while the solution
 * runner is not stopped.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using TorleTor.Projects;
using BrireTo.Docking.WinForms;
using BrireTo.Shared;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorleTor
{
    class StartPageWindow : DockControl
    {
        /// <summary>
        /// An observable collection, so the grid shows each clear and add without being rebound.
        /// </summary>
        ObservableCollection<RecentSolution> dataSource;

        /// <summary>
        /// No OpenLink handler is attached to this editor, so names of missing files open nothing
        /// through this page.
        /// </summary>
        RepositoryItemHyperLinkEdit emptyLinkEdit;

        /// <summary>
        /// True only while InitTable refills the list; link clicks arriving then are ignored.
        /// </summary>
        bool isInitializing;

        public StartPageWindow()
        {
            InitializeComponent();

            this.dataSource = new ObservableCollection<RecentSolution>();
            this.gridControl1.DataSource = dataSource;

            this.emptyLinkEdit = new RepositoryItemHyperLinkEdit();
            this.emptyLinkEdit.LinkColor = Color.Gray;
        }


        #region DockControl Overrides

        protected override void OnInit()
        {
            InitTable();
            Global.SolutionManager.RecentSolutionsUpdated += SolutionManager_RecentSolutionsUpdated;
        }

        protected override void OnClosing()
        {
            Global.SolutionManager.RecentSolutionsUpdated -= SolutionManager_RecentSolutionsUpdated;
        }
        #endregion


        void InitTable()
        {
            isInitializing = true;

            // Clearing first makes each update replace the rows rather than append to them.
            dataSource.Clear();
            var recentSolutionList = Global.SolutionManager.GetRecentSolutions();
            for (int i = 0; i < recentSolutionList.Count; i++)
            {
                var rs = recentSolutionList[i];
                dataSource.Add(rs);
            }

            isInitializing = false;
        }

        #region Events

        private void SolutionManager_RecentSolutionsUpdated(object sender, EventArgs e)
        {
            InitTable();
        }

        private void gridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            var view = sender as GridView;
            // Only the Name column swaps editors; the other columns keep their own settings.
            if (e.Column == gridColumn1)
            {
                // Rows are assumed to be RecentSolution; a missing file switches that single cell
                // to the gray editor.
                if (((RecentSolution)view.GetRow(e.RowHandle)).IsFileExist == false)
                {
                    e.RepositoryItem = emptyLinkEdit;
                }
            }
        }

        private void repositoryItemHyperLinkEdit1_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (isInitializing)
            {
                return;
            }

            // Any runner state other than Stopped blocks opening, so two solutions are never
            // switched mid-run.
            if (Global.SolutionRunner.State != SolutionRunnerState.Stopped)
            {
                MessageBox.Show(BrireTo.Shared.Global.MainForm, "Another solution is currently running.", "Open Solution", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                e.Handled = true;
                return;
            }
            // The solution is taken from the focused row, not from the link's text.
            var recentSolution = (RecentSolution)gridView1.GetFocusedRow();
            Global.SolutionManager.OpenSolution(recentSolution);
            // Marks the event handled so the editor does not also try to open the cell text as a
            // link itself.
            e.Handled = true;
        }
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).BeginInit();
            this.SuspendLayout();

            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.repositoryItemHyperLinkEdit1});
            this.gridControl1.Size = new System.Drawing.Size(200, 100);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gridView1});

            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.gridColumn1,
                this.gridColumn2,
                this.gridColumn3});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = true;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
            this.gridView1.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.True;
            this.gridView1.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.None;
            this.gridView1.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
            this.gridView1.OptionsClipboard.AllowHtmlFormat = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsSelection.EnableAppearanceHotTrackedRow = DevExpress.Utils.DefaultBoolean.True;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = true;
            this.gridView1.OptionsBehavior.AlignGroupSummaryInGroupRow = DevExpress.Utils.DefaultBoolean.True;
            this.gridView1.OptionsView.ShowFooter = false;
            this.gridView1.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEdit);

            this.gridColumn1.Caption = "Name";
            this.gridColumn1.ColumnEdit = this.repositoryItemHyperLinkEdit1;
            this.gridColumn1.FieldName = "Name";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            this.gridColumn1.Width = 66;

            this.repositoryItemHyperLinkEdit1.AutoHeight = false;
            this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            this.repositoryItemHyperLinkEdit1.SingleClick = true;
            this.repositoryItemHyperLinkEdit1.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.repositoryItemHyperLinkEdit1_OpenLink);

            this.gridColumn2.Caption = "Date Modified";
            this.gridColumn2.FieldName = "DateModified";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            this.gridColumn2.Width = 50;

            this.gridColumn3.Caption = "Path";
            this.gridColumn3.FieldName = "Path";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 2;
            this.gridColumn3.Width = 82;

            this.Appearance.BackColor = System.Drawing.Color.Empty;
            this.Appearance.Options.UseBackColor = true;
            this.Controls.Add(this.gridControl1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.ImageOptions.SvgImage = BrireTo.Shared.Properties.Resources.file_code;
            this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.PersistState = false;
            this.Size = new System.Drawing.Size(340, 464);
            this.Text = "Solutions";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
