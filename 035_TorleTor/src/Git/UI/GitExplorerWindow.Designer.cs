using DevExpress.XtraBars;
using BrireTo.Controls;

namespace TorleTor.Git.UI
{
    partial class GitExplorerWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.FolderBrowserDialog dlgSelectRepoPath;
        private System.Windows.Forms.ImageList imgEntries;
        private BarManager barManager1;
        private Bar barInit;
        private Bar bar2;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarStaticItem barStaticItem1;
        private BarStaticItem tsiRepoPath;
        private BarButtonItem tsbChangeRepoPath;
        private BarButtonItem tsbCreateRepo;
        private BarButtonItem tsbCloneRepo;
        private Bar barRepo;
        private BarStaticItem barStaticItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private BarSubItem menuMerge;
        private BarSubItem menuRemote;
        private BarButtonItem tsbConfig;
        private BarButtonItem menuMerge_Local;
        private BarSubItem menuRemote_Fetch;
        private BarButtonItem menuRemote_Push;
        private BarButtonItem menuRemote_Add;
        private BarSubItem barSubItem3;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem3;
        private BarSubItem menuRemote_Remove;
        private BarSubItem cbxBranches;
        private DevExpress.XtraBars.Navigation.TabPane tabRepo;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private TreeListBase ltvFilesUnstaged;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private TreeListBase ltvFilesStaged;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.SimpleButton btnCommit;
        private DevExpress.XtraEditors.SimpleButton btnUnstageSelected;
        private DevExpress.XtraEditors.SimpleButton btnStageSelected;
        private DevExpress.XtraEditors.SimpleButton btnRescan;
        private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage2;
        private TreeListBase ltvCommits;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GitExplorerWindow));
            this.components = new System.ComponentModel.Container();
            this.dlgSelectRepoPath = new System.Windows.Forms.FolderBrowserDialog();
            this.imgEntries = new System.Windows.Forms.ImageList(this.components);
            this.barManager1 = new BarManager(this.components);
            this.barInit = new Bar();
            this.tsbCreateRepo = new BarButtonItem();
            this.tsbCloneRepo = new BarButtonItem();
            this.bar2 = new Bar();
            this.barStaticItem1 = new BarStaticItem();
            this.tsiRepoPath = new BarStaticItem();
            this.tsbChangeRepoPath = new BarButtonItem();
            this.barRepo = new Bar();
            this.barStaticItem2 = new BarStaticItem();
            this.cbxBranches = new BarSubItem();
            this.menuMerge = new BarSubItem();
            this.menuMerge_Local = new BarButtonItem();
            this.menuRemote = new BarSubItem();
            this.menuRemote_Fetch = new BarSubItem();
            this.menuRemote_Push = new BarButtonItem();
            this.menuRemote_Add = new BarButtonItem();
            this.menuRemote_Remove = new BarSubItem();
            this.tsbConfig = new BarButtonItem();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.barButtonItem1 = new BarButtonItem();
            this.barButtonItem3 = new BarButtonItem();
            this.barSubItem3 = new BarSubItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tabRepo = new DevExpress.XtraBars.Navigation.TabPane();
            this.tabNavigationPage1 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.ltvFilesUnstaged = new TreeListBase();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.ltvFilesStaged = new TreeListBase();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.btnCommit = new DevExpress.XtraEditors.SimpleButton();
            this.btnUnstageSelected = new DevExpress.XtraEditors.SimpleButton();
            this.btnStageSelected = new DevExpress.XtraEditors.SimpleButton();
            this.btnRescan = new DevExpress.XtraEditors.SimpleButton();
            this.tabNavigationPage2 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.ltvCommits = new TreeListBase();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabRepo)).BeginInit();
            this.tabRepo.SuspendLayout();
            this.tabNavigationPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).BeginInit();
            this.splitContainerControl1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).BeginInit();
            this.splitContainerControl1.Panel2.SuspendLayout();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ltvFilesUnstaged)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ltvFilesStaged)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.tabNavigationPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ltvCommits)).BeginInit();
            this.SuspendLayout();
            // 
            // dlgSelectRepoPath
            // 
            this.dlgSelectRepoPath.Description = "Select repository path";
            // 
            // imgEntries
            // 
            this.imgEntries.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgEntries.ImageStream")));
            this.imgEntries.TransparentColor = System.Drawing.Color.Empty;
            this.imgEntries.Images.SetKeyName(0, "entry_new.png");
            this.imgEntries.Images.SetKeyName(1, "entry_modified.png");
            this.imgEntries.Images.SetKeyName(2, "entry_deleted.png");
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new Bar[] {
            this.barInit,
            this.bar2,
            this.barRepo});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] {
            this.barStaticItem1,
            this.tsiRepoPath,
            this.tsbChangeRepoPath,
            this.tsbCreateRepo,
            this.tsbCloneRepo,
            this.barStaticItem2,
            this.menuMerge,
            this.menuRemote,
            this.tsbConfig,
            this.menuMerge_Local,
            this.barButtonItem1,
            this.menuRemote_Push,
            this.barButtonItem3,
            this.menuRemote_Fetch,
            this.menuRemote_Add,
            this.barSubItem3,
            this.menuRemote_Remove,
            this.cbxBranches});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 20;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
            // 
            // barInit
            // 
            this.barInit.BarName = "Init";
            this.barInit.DockCol = 0;
            this.barInit.DockRow = 1;
            this.barInit.DockStyle = BarDockStyle.Top;
            this.barInit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.tsbCreateRepo),
            new DevExpress.XtraBars.LinkPersistInfo(this.tsbCloneRepo)});
            this.barInit.OptionsBar.AllowQuickCustomization = false;
            this.barInit.OptionsBar.DrawSizeGrip = false;
            this.barInit.Text = "Init";
            // 
            // tsbCreateRepo
            // 
            this.tsbCreateRepo.Caption = "Create";
            this.tsbCreateRepo.Id = 3;
            this.tsbCreateRepo.Name = "tsbCreateRepo";
            this.tsbCreateRepo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsbCreateRepo_ItemClick);
            // 
            // tsbCloneRepo
            // 
            this.tsbCloneRepo.Caption = "Clone";
            this.tsbCloneRepo.Id = 4;
            this.tsbCloneRepo.Name = "tsbCloneRepo";
            this.tsbCloneRepo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsbCloneRepo_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.tsiRepoPath),
            new DevExpress.XtraBars.LinkPersistInfo(this.tsbChangeRepoPath)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Caption = "Repository path:";
            this.barStaticItem1.Id = 0;
            this.barStaticItem1.Name = "barStaticItem1";
            // 
            // tsiRepoPath
            // 
            this.tsiRepoPath.Caption = "RepoPath";
            this.tsiRepoPath.Id = 1;
            this.tsiRepoPath.Name = "tsiRepoPath";
            // 
            // tsbChangeRepoPath
            // 
            this.tsbChangeRepoPath.Caption = "...";
            this.tsbChangeRepoPath.Id = 2;
            this.tsbChangeRepoPath.Name = "tsbChangeRepoPath";
            this.tsbChangeRepoPath.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsbChangeRepoPath_ItemClick);
            // 
            // barRepo
            // 
            this.barRepo.BarName = "Repo";
            this.barRepo.DockCol = 0;
            this.barRepo.DockRow = 2;
            this.barRepo.DockStyle = BarDockStyle.Top;
            this.barRepo.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.cbxBranches),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMerge),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemote),
            new DevExpress.XtraBars.LinkPersistInfo(this.tsbConfig)});
            this.barRepo.Text = "Repo";
            // 
            // barStaticItem2
            // 
            this.barStaticItem2.Caption = "Branch";
            this.barStaticItem2.Id = 5;
            this.barStaticItem2.Name = "barStaticItem2";
            // 
            // cbxBranches
            // 
            this.cbxBranches.Id = 19;
            this.cbxBranches.Name = "cbxBranches";
            // 
            // menuMerge
            // 
            this.menuMerge.Caption = "Merge";
            this.menuMerge.Id = 7;
            this.menuMerge.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuMerge_Local)});
            this.menuMerge.Name = "menuMerge";
            // 
            // menuMerge_Local
            // 
            this.menuMerge_Local.Caption = "Local Merge...";
            this.menuMerge_Local.Id = 10;
            this.menuMerge_Local.Name = "menuMerge_Local";
            this.menuMerge_Local.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuMerge_Local_ItemClick);
            // 
            // menuRemote
            // 
            this.menuRemote.Caption = "Remote";
            this.menuRemote.Id = 8;
            this.menuRemote.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemote_Fetch),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemote_Push),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemote_Add),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuRemote_Remove)});
            this.menuRemote.Name = "menuRemote";
            this.menuRemote.Popup += new System.EventHandler(this.menuRemote_Popup);
            // 
            // menuRemote_Fetch
            // 
            this.menuRemote_Fetch.Caption = "Fetch From";
            this.menuRemote_Fetch.Id = 15;
            this.menuRemote_Fetch.Name = "menuRemote_Fetch";
            // 
            // menuRemote_Push
            // 
            this.menuRemote_Push.Caption = "Push...";
            this.menuRemote_Push.Id = 12;
            this.menuRemote_Push.Name = "menuRemote_Push";
            this.menuRemote_Push.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRemote_Push_ItemClick);
            // 
            // menuRemote_Add
            // 
            this.menuRemote_Add.Caption = "Add...";
            this.menuRemote_Add.Id = 16;
            this.menuRemote_Add.Name = "menuRemote_Add";
            this.menuRemote_Add.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuRemote_Add_ItemClick);
            // 
            // menuRemote_Remove
            // 
            this.menuRemote_Remove.Caption = "Remove";
            this.menuRemote_Remove.Id = 18;
            this.menuRemote_Remove.Name = "menuRemote_Remove";
            // 
            // tsbConfig
            // 
            this.tsbConfig.Caption = "Config";
            this.tsbConfig.Id = 9;
            this.tsbConfig.Name = "tsbConfig";
            this.tsbConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.tsbConfig_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(666, 77);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 484);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(666, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 77);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 407);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(666, 77);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 407);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 11;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "barButtonItem3";
            this.barButtonItem3.Id = 13;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barSubItem3
            // 
            this.barSubItem3.Caption = "Remove";
            this.barSubItem3.Id = 17;
            this.barSubItem3.Name = "barSubItem3";
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // tabRepo
            // 
            this.tabRepo.Controls.Add(this.tabNavigationPage1);
            this.tabRepo.Controls.Add(this.tabNavigationPage2);
            this.tabRepo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRepo.Location = new System.Drawing.Point(0, 77);
            this.tabRepo.Name = "tabRepo";
            this.tabRepo.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.tabNavigationPage1,
            this.tabNavigationPage2});
            this.tabRepo.RegularSize = new System.Drawing.Size(666, 407);
            this.tabRepo.SelectedPage = this.tabNavigationPage1;
            this.tabRepo.Size = new System.Drawing.Size(666, 407);
            this.tabRepo.TabIndex = 1;
            this.tabRepo.Text = "tabPane1";
            // 
            // tabNavigationPage1
            // 
            this.tabNavigationPage1.Caption = "Working Directory";
            this.tabNavigationPage1.Controls.Add(this.splitContainerControl1);
            this.tabNavigationPage1.Controls.Add(this.groupControl1);
            this.tabNavigationPage1.Name = "tabNavigationPage1";
            this.tabNavigationPage1.Size = new System.Drawing.Size(666, 366);
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.groupControl2);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.groupControl3);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(524, 366);
            this.splitContainerControl1.SplitterPosition = 135;
            this.splitContainerControl1.TabIndex = 1;
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.ltvFilesUnstaged);
            this.groupControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl2.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.groupControl2.Location = new System.Drawing.Point(0, 0);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(524, 135);
            this.groupControl2.TabIndex = 0;
            this.groupControl2.Text = "Unstaged changes";
            // 
            // ltvFilesUnstaged
            // 
            this.ltvFilesUnstaged.DefaultColumnCaption = "Text";
            this.ltvFilesUnstaged.DefaultColumnVisible = true;
            this.ltvFilesUnstaged.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ltvFilesUnstaged.Location = new System.Drawing.Point(2, 28);
            this.ltvFilesUnstaged.MenuManager = this.barManager1;
            this.ltvFilesUnstaged.Name = "ltvFilesUnstaged";
            this.ltvFilesUnstaged.OptionsMenu.ShowExpandCollapseItems = false;
            this.ltvFilesUnstaged.OptionsSelection.SelectNodesOnRightClick = true;
            this.ltvFilesUnstaged.OptionsSelection.MultiSelect = true;
            this.ltvFilesUnstaged.OptionsView.ShowColumns = false;
            this.ltvFilesUnstaged.OptionsView.ShowRoot = false;
            this.ltvFilesUnstaged.OptionsView.ShowIndicator = false;
            this.ltvFilesUnstaged.OptionsBehavior.Editable = false;
            this.ltvFilesUnstaged.SelectedNode = null;
            this.ltvFilesUnstaged.Size = new System.Drawing.Size(520, 105);
            this.ltvFilesUnstaged.TabIndex = 0;
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(this.ltvFilesStaged);
            this.groupControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl3.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.groupControl3.Location = new System.Drawing.Point(0, 0);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(524, 219);
            this.groupControl3.TabIndex = 1;
            this.groupControl3.Text = "Staged changes";
            // 
            // ltvFilesStaged
            // 
            this.ltvFilesStaged.DefaultColumnCaption = "Text";
            this.ltvFilesStaged.DefaultColumnVisible = true;
            this.ltvFilesStaged.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ltvFilesStaged.Location = new System.Drawing.Point(2, 28);
            this.ltvFilesStaged.MenuManager = this.barManager1;
            this.ltvFilesStaged.Name = "ltvFilesStaged";
            this.ltvFilesStaged.OptionsMenu.ShowExpandCollapseItems = false;
            this.ltvFilesStaged.OptionsSelection.SelectNodesOnRightClick = true;
            this.ltvFilesStaged.OptionsSelection.MultiSelect = true;
            this.ltvFilesStaged.OptionsView.ShowColumns = false;
            this.ltvFilesStaged.OptionsView.ShowRoot = false;
            this.ltvFilesStaged.OptionsView.ShowIndicator = false;
            this.ltvFilesStaged.OptionsBehavior.Editable = false;
            this.ltvFilesStaged.SelectedNode = null;
            this.ltvFilesStaged.Size = new System.Drawing.Size(520, 189);
            this.ltvFilesStaged.TabIndex = 1;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.btnCommit);
            this.groupControl1.Controls.Add(this.btnUnstageSelected);
            this.groupControl1.Controls.Add(this.btnStageSelected);
            this.groupControl1.Controls.Add(this.btnRescan);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupControl1.Location = new System.Drawing.Point(524, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.ShowCaption = false;
            this.groupControl1.Size = new System.Drawing.Size(142, 366);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "groupControl1";
            // 
            // btnCommit
            // 
            this.btnCommit.Location = new System.Drawing.Point(14, 156);
            this.btnCommit.Name = "btnCommit";
            this.btnCommit.Size = new System.Drawing.Size(112, 28);
            this.btnCommit.TabIndex = 3;
            this.btnCommit.Text = "Commit";
            this.btnCommit.Click += new System.EventHandler(this.btnCommit1_Click);
            // 
            // btnUnstageSelected
            // 
            this.btnUnstageSelected.Location = new System.Drawing.Point(14, 108);
            this.btnUnstageSelected.Name = "btnUnstageSelected";
            this.btnUnstageSelected.Size = new System.Drawing.Size(112, 28);
            this.btnUnstageSelected.TabIndex = 2;
            this.btnUnstageSelected.Text = "Unstage Selected";
            this.btnUnstageSelected.Click += new System.EventHandler(this.btnUnstageSelected_Click);
            // 
            // btnStageSelected
            // 
            this.btnStageSelected.Location = new System.Drawing.Point(14, 64);
            this.btnStageSelected.Name = "btnStageSelected";
            this.btnStageSelected.Size = new System.Drawing.Size(112, 28);
            this.btnStageSelected.TabIndex = 1;
            this.btnStageSelected.Text = "Stage Selected";
            this.btnStageSelected.Click += new System.EventHandler(this.btnStageSelected_Click);
            // 
            // btnRescan
            // 
            this.btnRescan.Location = new System.Drawing.Point(14, 20);
            this.btnRescan.Name = "btnRescan";
            this.btnRescan.Size = new System.Drawing.Size(112, 28);
            this.btnRescan.TabIndex = 0;
            this.btnRescan.Text = "Rescan";
            this.btnRescan.Click += new System.EventHandler(this.btnRescan1_Click);
            // 
            // tabNavigationPage2
            // 
            this.tabNavigationPage2.Caption = "Commits";
            this.tabNavigationPage2.Controls.Add(this.ltvCommits);
            this.tabNavigationPage2.Name = "tabNavigationPage2";
            this.tabNavigationPage2.Size = new System.Drawing.Size(666, 346);
            // 
            // ltvCommits
            // 
            this.ltvCommits.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2,
            this.treeListColumn3});
            this.ltvCommits.DefaultColumnCaption = "Text";
            this.ltvCommits.DefaultColumnVisible = false;
            this.ltvCommits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ltvCommits.Location = new System.Drawing.Point(0, 0);
            this.ltvCommits.MenuManager = this.barManager1;
            this.ltvCommits.Name = "ltvCommits";
            this.ltvCommits.OptionsMenu.ShowExpandCollapseItems = false;
            this.ltvCommits.OptionsSelection.SelectNodesOnRightClick = true;
            this.ltvCommits.OptionsView.ShowRoot = false;
            this.ltvCommits.OptionsView.ShowIndicator = false;
            this.ltvCommits.OptionsBehavior.Editable = false;
            this.ltvCommits.SelectedNode = null;
            this.ltvCommits.Size = new System.Drawing.Size(666, 346);
            this.ltvCommits.TabIndex = 0;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "DateTime";
            this.treeListColumn1.FieldName = "DateTime";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "Author";
            this.treeListColumn2.FieldName = "Author";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 1;
            // 
            // treeListColumn3
            // 
            this.treeListColumn3.Caption = "Message";
            this.treeListColumn3.FieldName = "Message";
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.Visible = true;
            this.treeListColumn3.VisibleIndex = 2;
            // 
            // GitExplorerWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabRepo);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.Size = new System.Drawing.Size(666, 484);
            this.Text = "Git";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabRepo)).EndInit();
            this.tabRepo.ResumeLayout(false);
            this.tabNavigationPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).EndInit();
            this.splitContainerControl1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).EndInit();
            this.splitContainerControl1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ltvFilesUnstaged)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ltvFilesStaged)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.tabNavigationPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ltvCommits)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
