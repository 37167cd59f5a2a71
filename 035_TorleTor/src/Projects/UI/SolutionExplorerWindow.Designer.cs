namespace TorleTor.Projects.UI
{
    partial class SolutionExplorerWindow
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private BrireTo.Controls.TreeListBase trvSolution;
        private DevExpress.Utils.SvgImageCollection imgSolution;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem ctxSolution_Add_NewProject;
        private DevExpress.XtraBars.BarButtonItem ctxSolution_Add_ExistingProject;
        private DevExpress.XtraBars.BarSubItem ctxSolution_Add;
        private DevExpress.XtraBars.BarButtonItem ctxProject_Add_NewFolder;
        private DevExpress.XtraBars.BarButtonItem ctxProject_Add_Instruments;
        private DevExpress.XtraBars.BarButtonItem ctxProject_Add_Class;
        private DevExpress.XtraBars.BarSubItem ctxProject_Add;
        private DevExpress.XtraBars.BarButtonItem ctxProject_SetAsStartUp;
        private DevExpress.XtraBars.BarButtonItem ctxProject_ExportSellSide;
        private DevExpress.XtraBars.BarButtonItem ctxProject_Remove;
        private DevExpress.XtraBars.BarButtonItem ctxProject_Properties;
        private DevExpress.XtraBars.BarButtonItem ctxReferences_Add_Gac;
        private DevExpress.XtraBars.BarButtonItem ctxReferences_Add_Browse;
        private DevExpress.XtraBars.BarButtonItem ctxReferences_Add_Solution;
        private DevExpress.XtraBars.BarSubItem ctxReferences_Add;
        private DevExpress.XtraBars.BarButtonItem ctxReference_Remove;
        private DevExpress.XtraBars.BarButtonItem ctxReference_Properties;
        private DevExpress.XtraBars.BarButtonItem ctxProjectFolder_Add_NewFolder;
        private DevExpress.XtraBars.BarButtonItem ctxProjectFolder_Add_Class;
        private DevExpress.XtraBars.BarSubItem ctxProjectFolder_Add;
        private DevExpress.XtraBars.BarButtonItem ctxProjectFolder_Delete;
        private DevExpress.XtraBars.BarButtonItem ctxCompile_Open;
        private DevExpress.XtraBars.BarButtonItem ctxCompile_OpenInDesigner;
        private DevExpress.XtraBars.BarButtonItem ctxCompile_Delete;
        private DevExpress.XtraBars.BarButtonItem ctxCompile_Properties;
        private DevExpress.XtraBars.BarButtonItem ctxInstruments_Open;
        private DevExpress.XtraBars.BarButtonItem ctxInstruments_AddRemove;
        private DevExpress.XtraBars.BarButtonItem ctxInstruments_Clear;
        private DevExpress.XtraBars.BarButtonItem ctxInstruments_Delete;

        private DevExpress.XtraBars.PopupMenu ctxSolution;
        private DevExpress.XtraBars.PopupMenu ctxProject;
        private DevExpress.XtraBars.PopupMenu ctxReferences;
        private DevExpress.XtraBars.PopupMenu ctxReference;
        private DevExpress.XtraBars.PopupMenu ctxProjectFolder;
        private DevExpress.XtraBars.PopupMenu ctxCompile;
        private DevExpress.XtraBars.PopupMenu ctxInstruments;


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
            this.trvSolution = new BrireTo.Controls.TreeListBase();
            this.imgSolution = new DevExpress.Utils.SvgImageCollection(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ctxSolution_Add_NewProject = new DevExpress.XtraBars.BarButtonItem();
            this.ctxSolution_Add_ExistingProject = new DevExpress.XtraBars.BarButtonItem();
            this.ctxSolution_Add = new DevExpress.XtraBars.BarSubItem();
            this.ctxProject_Add_NewFolder = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProject_Add_Instruments = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProject_Add_Class = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProject_Add = new DevExpress.XtraBars.BarSubItem();
            this.ctxProject_SetAsStartUp = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProject_ExportSellSide = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProject_Remove = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProject_Properties = new DevExpress.XtraBars.BarButtonItem();
            this.ctxReferences_Add_Gac = new DevExpress.XtraBars.BarButtonItem();
            this.ctxReferences_Add_Browse = new DevExpress.XtraBars.BarButtonItem();
            this.ctxReferences_Add_Solution = new DevExpress.XtraBars.BarButtonItem();
            this.ctxReferences_Add = new DevExpress.XtraBars.BarSubItem();
            this.ctxReference_Remove = new DevExpress.XtraBars.BarButtonItem();
            this.ctxReference_Properties = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProjectFolder_Add_NewFolder = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProjectFolder_Add_Class = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProjectFolder_Add = new DevExpress.XtraBars.BarSubItem();
            this.ctxProjectFolder_Delete = new DevExpress.XtraBars.BarButtonItem();
            this.ctxCompile_Open = new DevExpress.XtraBars.BarButtonItem();
            this.ctxCompile_OpenInDesigner = new DevExpress.XtraBars.BarButtonItem();
            this.ctxCompile_Delete = new DevExpress.XtraBars.BarButtonItem();
            this.ctxCompile_Properties = new DevExpress.XtraBars.BarButtonItem();
            this.ctxInstruments_Open = new DevExpress.XtraBars.BarButtonItem();
            this.ctxInstruments_AddRemove = new DevExpress.XtraBars.BarButtonItem();
            this.ctxInstruments_Clear = new DevExpress.XtraBars.BarButtonItem();
            this.ctxInstruments_Delete = new DevExpress.XtraBars.BarButtonItem();
            this.ctxSolution = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ctxProject = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ctxReferences = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ctxReference = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ctxProjectFolder = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ctxCompile = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ctxInstruments = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.trvSolution)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxSolution)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxProject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxReferences)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxReference)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxProjectFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxCompile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxInstruments)).BeginInit();
            this.SuspendLayout();
            // 
            // trvSolution
            // 
            this.trvSolution.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvSolution.Location = new System.Drawing.Point(0, 0);
            this.trvSolution.Name = "trvSolution";
            this.trvSolution.OptionsBehavior.Editable = false;
            this.trvSolution.SelectedNode = null;
            this.trvSolution.SelectImageList = this.imgSolution;
            this.trvSolution.Size = new System.Drawing.Size(200, 100);
            this.trvSolution.TabIndex = 0;
            this.trvSolution.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeList;
            this.trvSolution.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.trvSolution_NodeCellStyle);
            this.trvSolution.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.trvSolution_AfterExpand);
            this.trvSolution.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this.trvSolution_AfterCollapse);
            this.trvSolution.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.trvSolution_AfterFocusNode);
            this.trvSolution.CustomColumnSort += new DevExpress.XtraTreeList.CustomColumnSortEventHandler(this.trvSolution_CustomColumnSort);
            this.trvSolution.MouseClick += new System.Windows.Forms.MouseEventHandler(this.trvSolution_MouseClick);
            this.trvSolution.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trvSolution_MouseDoubleClick);
            this.trvSolution.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvSolution_MouseDown);
            // 
            // imgSolution
            // 
            this.imgSolution.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ctxSolution_Add_NewProject,
            this.ctxSolution_Add_ExistingProject,
            this.ctxSolution_Add,
            this.ctxProject_Add_NewFolder,
            this.ctxProject_Add_Instruments,
            this.ctxProject_Add_Class,
            this.ctxProject_Add,
            this.ctxProject_SetAsStartUp,
            this.ctxProject_ExportSellSide,
            this.ctxProject_Remove,
            this.ctxProject_Properties,
            this.ctxReferences_Add_Gac,
            this.ctxReferences_Add_Browse,
            this.ctxReferences_Add_Solution,
            this.ctxReferences_Add,
            this.ctxReference_Remove,
            this.ctxReference_Properties,
            this.ctxProjectFolder_Add_NewFolder,
            this.ctxProjectFolder_Add_Class,
            this.ctxProjectFolder_Add,
            this.ctxProjectFolder_Delete,
            this.ctxCompile_Open,
            this.ctxCompile_OpenInDesigner,
            this.ctxCompile_Delete,
            this.ctxCompile_Properties,
            this.ctxInstruments_Open,
            this.ctxInstruments_AddRemove,
            this.ctxInstruments_Clear,
            this.ctxInstruments_Delete});
            this.barManager1.MaxItemId = 30;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(200, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 100);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(200, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 100);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(200, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 100);
            // 
            // ctxSolution_Add_NewProject
            // 
            this.ctxSolution_Add_NewProject.AccessibleName = "ctxSolution_Add_NewProject";
            this.ctxSolution_Add_NewProject.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxSolution_Add_NewProject.Caption = "New Project...";
            this.ctxSolution_Add_NewProject.Hint = null;
            this.ctxSolution_Add_NewProject.Id = 0;
            this.ctxSolution_Add_NewProject.Name = "ctxSolution_Add_NewProject";
            this.ctxSolution_Add_NewProject.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxSolution_Add_NewProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxSolution_Add_NewProject_ItemClick);
            // 
            // ctxSolution_Add_ExistingProject
            // 
            this.ctxSolution_Add_ExistingProject.AccessibleName = "ctxSolution_Add_ExistingProject";
            this.ctxSolution_Add_ExistingProject.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxSolution_Add_ExistingProject.Caption = "Existing Project...";
            this.ctxSolution_Add_ExistingProject.Hint = null;
            this.ctxSolution_Add_ExistingProject.Id = 1;
            this.ctxSolution_Add_ExistingProject.Name = "ctxSolution_Add_ExistingProject";
            this.ctxSolution_Add_ExistingProject.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxSolution_Add_ExistingProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxSolution_Add_ExistingProject_ItemClick);
            // 
            // ctxSolution_Add
            // 
            this.ctxSolution_Add.AccessibleName = "ctxSolution_Add";
            this.ctxSolution_Add.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxSolution_Add.Caption = "Add";
            this.ctxSolution_Add.Hint = null;
            this.ctxSolution_Add.Id = 2;
            this.ctxSolution_Add.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxSolution_Add_NewProject),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxSolution_Add_ExistingProject)});
            this.ctxSolution_Add.Name = "ctxSolution_Add";
            this.ctxSolution_Add.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // ctxProject_Add_NewFolder
            // 
            this.ctxProject_Add_NewFolder.AccessibleName = "ctxProject_Add_NewFolder";
            this.ctxProject_Add_NewFolder.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProject_Add_NewFolder.Caption = "New Folder";
            this.ctxProject_Add_NewFolder.Hint = null;
            this.ctxProject_Add_NewFolder.Id = 4;
            this.ctxProject_Add_NewFolder.Name = "ctxProject_Add_NewFolder";
            this.ctxProject_Add_NewFolder.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProject_Add_NewFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProject_Add_NewFolder_ItemClick);
            // 
            // ctxProject_Add_Instruments
            // 
            this.ctxProject_Add_Instruments.AccessibleName = "ctxProject_Add_Instruments";
            this.ctxProject_Add_Instruments.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProject_Add_Instruments.Caption = "Instruments";
            this.ctxProject_Add_Instruments.Hint = null;
            this.ctxProject_Add_Instruments.Id = 5;
            this.ctxProject_Add_Instruments.Name = "ctxProject_Add_Instruments";
            this.ctxProject_Add_Instruments.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProject_Add_Instruments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProject_Add_Instruments_ItemClick);
            // 
            // ctxProject_Add_Class
            // 
            this.ctxProject_Add_Class.AccessibleName = "ctxProject_Add_Class";
            this.ctxProject_Add_Class.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProject_Add_Class.Caption = "Class...";
            this.ctxProject_Add_Class.Hint = null;
            this.ctxProject_Add_Class.Id = 6;
            this.ctxProject_Add_Class.Name = "ctxProject_Add_Class";
            this.ctxProject_Add_Class.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProject_Add_Class.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProject_Add_Class_ItemClick);
            // 
            // ctxProject_Add
            // 
            this.ctxProject_Add.AccessibleName = "ctxProject_Add";
            this.ctxProject_Add.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProject_Add.Caption = "Add";
            this.ctxProject_Add.Hint = null;
            this.ctxProject_Add.Id = 7;
            this.ctxProject_Add.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProject_Add_NewFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProject_Add_Instruments, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProject_Add_Class, true)});
            this.ctxProject_Add.Name = "ctxProject_Add";
            this.ctxProject_Add.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProject_Add.Popup += new System.EventHandler(this.ctxProject_Add_Popup);
            // 
            // ctxProject_SetAsStartUp
            // 
            this.ctxProject_SetAsStartUp.AccessibleName = "ctxProject_SetAsStartUp";
            this.ctxProject_SetAsStartUp.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProject_SetAsStartUp.Caption = "Set as StartUp Project";
            this.ctxProject_SetAsStartUp.Hint = null;
            this.ctxProject_SetAsStartUp.Id = 8;
            this.ctxProject_SetAsStartUp.Name = "ctxProject_SetAsStartUp";
            this.ctxProject_SetAsStartUp.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProject_SetAsStartUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProject_SetAsStartUp_ItemClick);
            // 
            // ctxProject_ExportSellSide
            // 
            this.ctxProject_ExportSellSide.AccessibleName = "ctxProject_ExportSellSide";
            this.ctxProject_ExportSellSide.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProject_ExportSellSide.Caption = "Export SellSide";
            this.ctxProject_ExportSellSide.Hint = null;
            this.ctxProject_ExportSellSide.Id = 9;
            this.ctxProject_ExportSellSide.Name = "ctxProject_ExportSellSide";
            this.ctxProject_ExportSellSide.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProject_ExportSellSide.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProject_ExportSellSide_ItemClick);
            // 
            // ctxProject_Remove
            // 
            this.ctxProject_Remove.AccessibleName = "ctxProject_Remove";
            this.ctxProject_Remove.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProject_Remove.Caption = "Remove";
            this.ctxProject_Remove.Hint = null;
            this.ctxProject_Remove.Id = 10;
            this.ctxProject_Remove.Name = "ctxProject_Remove";
            this.ctxProject_Remove.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProject_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProject_Remove_ItemClick);
            // 
            // ctxProject_Properties
            // 
            this.ctxProject_Properties.AccessibleName = "ctxProject_Properties";
            this.ctxProject_Properties.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProject_Properties.Caption = "Properties";
            this.ctxProject_Properties.Hint = null;
            this.ctxProject_Properties.Id = 11;
            this.ctxProject_Properties.Name = "ctxProject_Properties";
            this.ctxProject_Properties.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProject_Properties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProject_Properties_ItemClick);
            // 
            // ctxReferences_Add_Gac
            // 
            this.ctxReferences_Add_Gac.AccessibleName = "ctxReferences_Add_Gac";
            this.ctxReferences_Add_Gac.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxReferences_Add_Gac.Caption = "Global Assembly Cache...";
            this.ctxReferences_Add_Gac.Hint = null;
            this.ctxReferences_Add_Gac.Id = 12;
            this.ctxReferences_Add_Gac.Name = "ctxReferences_Add_Gac";
            this.ctxReferences_Add_Gac.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxReferences_Add_Gac.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxReferences_Add_Gac_ItemClick);
            // 
            // ctxReferences_Add_Browse
            // 
            this.ctxReferences_Add_Browse.AccessibleName = "ctxReferences_Add_Browse";
            this.ctxReferences_Add_Browse.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxReferences_Add_Browse.Caption = "Browse...";
            this.ctxReferences_Add_Browse.Hint = null;
            this.ctxReferences_Add_Browse.Id = 13;
            this.ctxReferences_Add_Browse.Name = "ctxReferences_Add_Browse";
            this.ctxReferences_Add_Browse.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxReferences_Add_Browse.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxReferences_Add_Browse_ItemClick);
            // 
            // ctxReferences_Add_Solution
            // 
            this.ctxReferences_Add_Solution.AccessibleName = "ctxReferences_Add_Solution";
            this.ctxReferences_Add_Solution.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxReferences_Add_Solution.Caption = "Solution...";
            this.ctxReferences_Add_Solution.Hint = null;
            this.ctxReferences_Add_Solution.Id = 14;
            this.ctxReferences_Add_Solution.Name = "ctxReferences_Add_Solution";
            this.ctxReferences_Add_Solution.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxReferences_Add_Solution.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxReferences_Add_Solution_ItemClick);
            // 
            // ctxReferences_Add
            // 
            this.ctxReferences_Add.AccessibleName = "ctxReferences_Add";
            this.ctxReferences_Add.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxReferences_Add.Caption = "Add";
            this.ctxReferences_Add.Hint = null;
            this.ctxReferences_Add.Id = 15;
            this.ctxReferences_Add.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxReferences_Add_Gac),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxReferences_Add_Browse),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxReferences_Add_Solution)});
            this.ctxReferences_Add.Name = "ctxReferences_Add";
            this.ctxReferences_Add.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // ctxReference_Remove
            // 
            this.ctxReference_Remove.AccessibleName = "ctxReference_Remove";
            this.ctxReference_Remove.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxReference_Remove.Caption = "Remove";
            this.ctxReference_Remove.Hint = null;
            this.ctxReference_Remove.Id = 16;
            this.ctxReference_Remove.Name = "ctxReference_Remove";
            this.ctxReference_Remove.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxReference_Remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxReference_Remove_ItemClick);
            // 
            // ctxReference_Properties
            // 
            this.ctxReference_Properties.AccessibleName = "ctxReference_Properties";
            this.ctxReference_Properties.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxReference_Properties.Caption = "Properties";
            this.ctxReference_Properties.Hint = null;
            this.ctxReference_Properties.Id = 17;
            this.ctxReference_Properties.Name = "ctxReference_Properties";
            this.ctxReference_Properties.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxReference_Properties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxReference_Properties_ItemClick);
            // 
            // ctxProjectFolder_Add_NewFolder
            // 
            this.ctxProjectFolder_Add_NewFolder.AccessibleName = "ctxProjectFolder_Add_NewFolder";
            this.ctxProjectFolder_Add_NewFolder.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProjectFolder_Add_NewFolder.Caption = "New Folder";
            this.ctxProjectFolder_Add_NewFolder.Hint = null;
            this.ctxProjectFolder_Add_NewFolder.Id = 18;
            this.ctxProjectFolder_Add_NewFolder.Name = "ctxProjectFolder_Add_NewFolder";
            this.ctxProjectFolder_Add_NewFolder.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProjectFolder_Add_NewFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProjectFolder_Add_NewFolder_ItemClick);
            // 
            // ctxProjectFolder_Add_Class
            // 
            this.ctxProjectFolder_Add_Class.AccessibleName = "ctxProjectFolder_Add_Class";
            this.ctxProjectFolder_Add_Class.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProjectFolder_Add_Class.Caption = "Class...";
            this.ctxProjectFolder_Add_Class.Hint = null;
            this.ctxProjectFolder_Add_Class.Id = 19;
            this.ctxProjectFolder_Add_Class.Name = "ctxProjectFolder_Add_Class";
            this.ctxProjectFolder_Add_Class.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProjectFolder_Add_Class.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProjectFolder_Add_Class_ItemClick);
            // 
            // ctxProjectFolder_Add
            // 
            this.ctxProjectFolder_Add.AccessibleName = "ctxProjectFolder_Add";
            this.ctxProjectFolder_Add.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProjectFolder_Add.Caption = "Add";
            this.ctxProjectFolder_Add.Hint = null;
            this.ctxProjectFolder_Add.Id = 20;
            this.ctxProjectFolder_Add.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProjectFolder_Add_NewFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProjectFolder_Add_Class, true)});
            this.ctxProjectFolder_Add.Name = "ctxProjectFolder_Add";
            this.ctxProjectFolder_Add.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // ctxProjectFolder_Delete
            // 
            this.ctxProjectFolder_Delete.AccessibleName = "ctxProjectFolder_Delete";
            this.ctxProjectFolder_Delete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProjectFolder_Delete.Caption = "Delete";
            this.ctxProjectFolder_Delete.Hint = null;
            this.ctxProjectFolder_Delete.Id = 21;
            this.ctxProjectFolder_Delete.Name = "ctxProjectFolder_Delete";
            this.ctxProjectFolder_Delete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProjectFolder_Delete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProjectFolder_Delete_ItemClick);
            // 
            // ctxCompile_Open
            // 
            this.ctxCompile_Open.AccessibleName = "ctxCompile_Open";
            this.ctxCompile_Open.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxCompile_Open.Caption = "Open";
            this.ctxCompile_Open.Hint = null;
            this.ctxCompile_Open.Id = 22;
            this.ctxCompile_Open.Name = "ctxCompile_Open";
            this.ctxCompile_Open.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxCompile_Open.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxCompile_Open_ItemClick);
            // 
            // ctxCompile_OpenInDesigner
            // 
            this.ctxCompile_OpenInDesigner.AccessibleName = "ctxCompile_OpenInDesigner";
            this.ctxCompile_OpenInDesigner.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxCompile_OpenInDesigner.Caption = "Open in Designer";
            this.ctxCompile_OpenInDesigner.Hint = null;
            this.ctxCompile_OpenInDesigner.Id = 23;
            this.ctxCompile_OpenInDesigner.Name = "ctxCompile_OpenInDesigner";
            this.ctxCompile_OpenInDesigner.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxCompile_OpenInDesigner.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxCompile_OpenInDesigner_ItemClick);
            // 
            // ctxCompile_Delete
            // 
            this.ctxCompile_Delete.AccessibleName = "ctxCompile_Delete";
            this.ctxCompile_Delete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxCompile_Delete.Caption = "Delete";
            this.ctxCompile_Delete.Hint = null;
            this.ctxCompile_Delete.Id = 24;
            this.ctxCompile_Delete.Name = "ctxCompile_Delete";
            this.ctxCompile_Delete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxCompile_Delete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxCompile_Delete_ItemClick);
            // 
            // ctxCompile_Properties
            // 
            this.ctxCompile_Properties.AccessibleName = "ctxCompile_Properties";
            this.ctxCompile_Properties.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxCompile_Properties.Caption = "Properties";
            this.ctxCompile_Properties.Hint = null;
            this.ctxCompile_Properties.Id = 25;
            this.ctxCompile_Properties.Name = "ctxCompile_Properties";
            this.ctxCompile_Properties.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxCompile_Properties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxCompile_Properties_ItemClick);
            // 
            // ctxInstruments_Open
            // 
            this.ctxInstruments_Open.AccessibleName = "ctxInstruments_Open";
            this.ctxInstruments_Open.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxInstruments_Open.Caption = "Open";
            this.ctxInstruments_Open.Hint = null;
            this.ctxInstruments_Open.Id = 26;
            this.ctxInstruments_Open.ImageOptions.SvgImage = Properties.Resources.file_find_outline;
            this.ctxInstruments_Open.Name = "ctxInstruments_Open";
            this.ctxInstruments_Open.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxInstruments_Open.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxInstruments_Open_ItemClick);
            // 
            // ctxInstruments_AddRemove
            // 
            this.ctxInstruments_AddRemove.AccessibleName = "ctxInstruments_AddRemove";
            this.ctxInstruments_AddRemove.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxInstruments_AddRemove.Caption = "Add or Remove Instruments...";
            this.ctxInstruments_AddRemove.Hint = null;
            this.ctxInstruments_AddRemove.Id = 27;
            this.ctxInstruments_AddRemove.ImageOptions.SvgImage = Properties.Resources.dots_horizontal;
            this.ctxInstruments_AddRemove.Name = "ctxInstruments_AddRemove";
            this.ctxInstruments_AddRemove.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxInstruments_AddRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxInstruments_AddRemove_ItemClick);
            // 
            // ctxInstruments_Clear
            // 
            this.ctxInstruments_Clear.AccessibleName = "ctxInstruments_Clear";
            this.ctxInstruments_Clear.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxInstruments_Clear.Caption = "Clear";
            this.ctxInstruments_Clear.Hint = null;
            this.ctxInstruments_Clear.Id = 28;
            this.ctxInstruments_Clear.ImageOptions.SvgImage = Properties.Resources.delete_outline;
            this.ctxInstruments_Clear.Name = "ctxInstruments_Clear";
            this.ctxInstruments_Clear.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxInstruments_Clear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxInstruments_Clear_ItemClick);
            // 
            // ctxInstruments_Delete
            // 
            this.ctxInstruments_Delete.AccessibleName = "ctxInstruments_Delete";
            this.ctxInstruments_Delete.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxInstruments_Delete.Caption = "Delete";
            this.ctxInstruments_Delete.Hint = null;
            this.ctxInstruments_Delete.Id = 29;
            this.ctxInstruments_Delete.ImageOptions.SvgImage = Properties.Resources.delete_outline;
            this.ctxInstruments_Delete.Name = "ctxInstruments_Delete";
            this.ctxInstruments_Delete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxInstruments_Delete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxInstruments_Delete_ItemClick);
            // 
            // ctxSolution
            // 
            this.ctxSolution.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxSolution_Add)});
            this.ctxSolution.Manager = this.barManager1;
            this.ctxSolution.Name = "ctxSolution";
            // 
            // ctxProject
            // 
            this.ctxProject.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProject_Add),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProject_SetAsStartUp, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProject_ExportSellSide, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProject_Remove, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProject_Properties, true)});
            this.ctxProject.Manager = this.barManager1;
            this.ctxProject.Name = "ctxProject";
            this.ctxProject.Popup += new System.EventHandler(this.ctxProject_Popup);
            // 
            // ctxReferences
            // 
            this.ctxReferences.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxReferences_Add)});
            this.ctxReferences.Manager = this.barManager1;
            this.ctxReferences.Name = "ctxReferences";
            // 
            // ctxReference
            // 
            this.ctxReference.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxReference_Remove),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxReference_Properties, true)});
            this.ctxReference.Manager = this.barManager1;
            this.ctxReference.Name = "ctxReference";
            // 
            // ctxProjectFolder
            // 
            this.ctxProjectFolder.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProjectFolder_Add),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProjectFolder_Delete, true)});
            this.ctxProjectFolder.Manager = this.barManager1;
            this.ctxProjectFolder.Name = "ctxProjectFolder";
            // 
            // ctxCompile
            // 
            this.ctxCompile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxCompile_Open),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxCompile_OpenInDesigner),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxCompile_Delete, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxCompile_Properties, true)});
            this.ctxCompile.Manager = this.barManager1;
            this.ctxCompile.Name = "ctxCompile";
            this.ctxCompile.Popup += new System.EventHandler(this.ctxCompile_Popup);
            // 
            // ctxInstruments
            // 
            this.ctxInstruments.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxInstruments_Open),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxInstruments_AddRemove),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxInstruments_Clear, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxInstruments_Delete, true)});
            this.ctxInstruments.Manager = this.barManager1;
            this.ctxInstruments.Name = "ctxInstruments";
            // 
            // SolutionExplorerWindow
            // 
            this.Appearance.BackColor = System.Drawing.Color.Empty;
            this.Appearance.Options.UseBackColor = true;
            this.Controls.Add(this.trvSolution);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.code_tags;
            this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.Text = "Solution Explorer";
            ((System.ComponentModel.ISupportInitialize)(this.trvSolution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxSolution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxProject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxReferences)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxReference)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxProjectFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxCompile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxInstruments)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
