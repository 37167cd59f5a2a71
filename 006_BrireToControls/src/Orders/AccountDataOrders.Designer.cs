namespace BrireTo.Controls.Orders
{
    partial class AccountDataOrders
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraTab.XtraTabControl tabControl1 = new DevExpress.XtraTab.XtraTabControl();
            DevExpress.XtraTab.XtraTabPage tabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.ctrOrdersActive = new OrderList();
            DevExpress.XtraTab.XtraTabPage tabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.ctrOrdersHistory = new OrderList();
            this.barManagerActive = new DevExpress.XtraBars.BarManager(this.components);
            this.barManagerHistory = new DevExpress.XtraBars.BarManager(this.components);
            this.barActiveOrders = new DevExpress.XtraBars.Bar();
            this.barHistoryOrders = new DevExpress.XtraBars.Bar();
            this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
            this.beiFrom = new DevExpress.XtraBars.BarEditItem();
            this.dtpFrom = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.barStaticItem3 = new DevExpress.XtraBars.BarStaticItem();
            this.beiTo = new DevExpress.XtraBars.BarEditItem();
            this.dtpTo = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonExportActive = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonExportHistory = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlActiveOrders = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlHistoryOrders = new DevExpress.XtraBars.BarDockControl();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.cmbChooseStatistics = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(tabControl1)).BeginInit();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerActive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpFrom.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpTo.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbChooseStatistics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(0, 0);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedTabPage = tabPage1;
            tabControl1.Size = new System.Drawing.Size(678, 433);
            tabControl1.TabIndex = 0;
            tabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            tabPage1,
            tabPage2});
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(this.ctrOrdersActive);
            tabPage1.Controls.Add(this.barDockControlActiveOrders);
            tabPage1.Name = "xtraTabPage1";
            tabPage1.Size = new System.Drawing.Size(676, 403);
            tabPage1.Text = "Active Orders";
            // 
            // ctrOrdersActive
            // 
            this.ctrOrdersActive.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrOrdersActive.Location = new System.Drawing.Point(0, 0);
            this.ctrOrdersActive.Name = "ctrOrdersActive";
            this.ctrOrdersActive.Size = new System.Drawing.Size(676, 403);
            this.ctrOrdersActive.TabIndex = 1;
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(this.ctrOrdersHistory);
            tabPage2.Controls.Add(this.barDockControlHistoryOrders);
            tabPage2.Name = "xtraTabPage2";
            tabPage2.Size = new System.Drawing.Size(676, 403);
            tabPage2.Text = "Order History";
            // 
            // ctrOrdersHistory
            // 
            this.ctrOrdersHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrOrdersHistory.Location = new System.Drawing.Point(0, 25);
            this.ctrOrdersHistory.Name = "ctrOrdersHistory";
            this.ctrOrdersHistory.Size = new System.Drawing.Size(676, 378);
            this.ctrOrdersHistory.TabIndex = 2;
            // 
            // barManagerActive
            // 
            this.barManagerActive.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barActiveOrders});
            this.barManagerActive.DockControls.Add(this.barDockControlActiveOrders);
            this.barManagerActive.Form = this;
            this.barManagerActive.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonExportActive});
            this.barManagerActive.MainMenu = this.barActiveOrders;
            this.barManagerActive.MaxItemId = 6;
            this.barManagerActive.AllowShowToolbarsPopup = false;
            this.barManagerActive.AllowCustomization = false;
            this.barManagerActive.AllowQuickCustomization = false;
            // 
            // barManagerHistory
            // 
            this.barManagerHistory.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barHistoryOrders});
            this.barManagerHistory.DockControls.Add(this.barDockControlHistoryOrders);
            this.barManagerHistory.Form = this;
            this.barManagerHistory.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barStaticItem2,
            this.beiFrom,
            this.barStaticItem3,
            this.beiTo,
            this.barButtonItem1,
            this.barButtonExportHistory});
            this.barManagerHistory.MainMenu = this.barHistoryOrders;
            this.barManagerHistory.MaxItemId = 6;
            this.barManagerHistory.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.dtpFrom,
            this.dtpTo});
            this.barManagerHistory.AllowShowToolbarsPopup = false;
            this.barManagerHistory.AllowCustomization = false;
            this.barManagerHistory.AllowQuickCustomization = false;
            // 
            // barActiveOrders
            // 
            this.barActiveOrders.BarName = "Main menu";
            this.barActiveOrders.DockCol = 0;
            this.barActiveOrders.DockRow = 0;
            this.barActiveOrders.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barActiveOrders.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonExportActive)});
            this.barActiveOrders.OptionsBar.MultiLine = true;
            this.barActiveOrders.OptionsBar.UseWholeRow = true;
            this.barActiveOrders.Text = "Main menu";
            // 
            // barHistoryOrders
            // 
            this.barHistoryOrders.BarName = "Main menu";
            this.barHistoryOrders.DockCol = 0;
            this.barHistoryOrders.DockRow = 0;
            this.barHistoryOrders.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barHistoryOrders.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.beiFrom),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.beiTo),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonExportHistory)});
            this.barHistoryOrders.OptionsBar.MultiLine = true;
            this.barHistoryOrders.OptionsBar.UseWholeRow = true;
            this.barHistoryOrders.Text = "Main menu";
            // 
            // barStaticItem2
            // 
            this.barStaticItem2.Caption = "From:";
            this.barStaticItem2.Id = 0;
            this.barStaticItem2.Name = "barStaticItem2";
            // 
            // beiFrom
            // 
            this.beiFrom.Caption = "beiFrom";
            this.beiFrom.Edit = this.dtpFrom;
            this.beiFrom.Id = 2;
            this.beiFrom.Name = "beiFrom";
            this.beiFrom.EditWidth = 100;
            // 
            // dtpFrom
            // 
            this.dtpFrom.AutoHeight = false;
            this.dtpFrom.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtpFrom.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtpFrom.Name = "dtpFrom";
            // 
            // barStaticItem3
            // 
            this.barStaticItem3.Caption = "To:";
            this.barStaticItem3.Id = 3;
            this.barStaticItem3.Name = "barStaticItem3";
            // 
            // beiTo
            // 
            this.beiTo.Caption = "beiTo";
            this.beiTo.Edit = this.dtpTo;
            this.beiTo.Id = 4;
            this.beiTo.Name = "beiTo";
            this.beiTo.EditWidth = 100;
            // 
            // dtpTo
            // 
            this.dtpTo.AutoHeight = false;
            this.dtpTo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtpTo.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtpTo.Name = "dtpTo";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Request";
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsbRequest_Click);
            // 
            // barButtonExportActive
            // 
            this.barButtonExportActive.Caption = "Export";
            this.barButtonExportActive.Id = 5;
            this.barButtonExportActive.Name = "barButtonExportActive";
            this.barButtonExportActive.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsbExportActive_Click);
            // 
            // barButtonExportHistory
            // 
            this.barButtonExportHistory.Caption = "Export";
            this.barButtonExportHistory.Id = 5;
            this.barButtonExportHistory.Name = "barButtonExportHistory";
            this.barButtonExportHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsbExportHistory_Click);
            // 
            // barDockControlActiveOrders
            // 
            this.barDockControlActiveOrders.CausesValidation = false;
            this.barDockControlActiveOrders.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlActiveOrders.Location = new System.Drawing.Point(0, 0);
            this.barDockControlActiveOrders.Manager = this.barManagerActive;
            this.barDockControlActiveOrders.Size = new System.Drawing.Size(676, 25);
            // 
            // barDockControlHistoryOrders
            // 
            this.barDockControlHistoryOrders.CausesValidation = false;
            this.barDockControlHistoryOrders.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlHistoryOrders.Location = new System.Drawing.Point(0, 0);
            this.barDockControlHistoryOrders.Manager = this.barManagerHistory;
            this.barDockControlHistoryOrders.Size = new System.Drawing.Size(676, 25);
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Caption = "Choose statistics:";
            this.barStaticItem1.Id = 0;
            this.barStaticItem1.Name = "barStaticItem1";
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "barEditItem1";
            this.barEditItem1.Edit = this.cmbChooseStatistics;
            this.barEditItem1.Id = 1;
            this.barEditItem1.Name = "barEditItem1";
            this.barEditItem1.Size = new System.Drawing.Size(250, 28);
            // 
            // cmbChooseStatistics
            // 
            this.cmbChooseStatistics.AutoHeight = false;
            this.cmbChooseStatistics.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbChooseStatistics.Name = "cmbChooseStatistics";
            this.cmbChooseStatistics.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // AccountDataOrders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tabControl1);
            this.Name = "AccountDataOrders";
            this.Size = new System.Drawing.Size(678, 433);
            ((System.ComponentModel.ISupportInitialize)(tabControl1)).EndInit();
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerActive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpFrom.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpTo.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtpTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbChooseStatistics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbChooseStatistics;
        private DevExpress.XtraBars.BarManager barManagerActive;
        private DevExpress.XtraBars.BarManager barManagerHistory;
        private DevExpress.XtraBars.Bar barActiveOrders;
        private DevExpress.XtraBars.Bar barHistoryOrders;
        private DevExpress.XtraBars.BarStaticItem barStaticItem2;
        private DevExpress.XtraBars.BarEditItem beiFrom;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit dtpFrom;
        private DevExpress.XtraBars.BarStaticItem barStaticItem3;
        private DevExpress.XtraBars.BarEditItem beiTo;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit dtpTo;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonExportActive;
        private DevExpress.XtraBars.BarButtonItem barButtonExportHistory;
        private DevExpress.XtraBars.BarDockControl barDockControlActiveOrders;
        private DevExpress.XtraBars.BarDockControl barDockControlHistoryOrders;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private OrderList ctrOrdersActive;
        private OrderList ctrOrdersHistory;
    }
}
