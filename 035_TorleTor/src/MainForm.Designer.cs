namespace TorleTor
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.rootControl = new System.Windows.Forms.ContainerControl();
			this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
			this.tsiText = new DevExpress.XtraBars.BarStaticItem();
			this.tsiProgress = new DevExpress.XtraBars.BarEditItem();
			this.tsiMode = new DevExpress.XtraBars.BarStaticItem();
			this.tsiDateTime = new DevExpress.XtraBars.BarStaticItem();
			this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
			this.menuWindow_SelectWindow = new DevExpress.XtraBars.BarSubItem();
			this.menuCustomWindow_SelectWindow = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem9 = new DevExpress.XtraBars.BarButtonItem();
			this.menuSolution_Event = new DevExpress.XtraBars.BarEditItem();
			this.menuSolution_Event_ComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.menu_SolutionMode = new DevExpress.XtraBars.BarEditItem();
			this.menu_SolutionMode_ComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.menuAccountSwitch = new DevExpress.XtraBars.BarEditItem();
			this.menuAccountSwitch_ComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.menuSolution_DtpPause = new DevExpress.XtraBars.BarEditItem();
			this.menuSolution_DtpPause_DateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.menuTools_Palette = new DevExpress.XtraBars.SkinPaletteDropDownButtonItem();
			this.menuTools_Options = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_LivePortfolio = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_Portfolios = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_Account = new DevExpress.XtraBars.BarButtonItem();
			this.menuEdit_Undo = new DevExpress.XtraBars.BarButtonItem();
			this.menuEdit_Redo = new DevExpress.XtraBars.BarButtonItem();
			this.menuEdit_Cut = new DevExpress.XtraBars.BarButtonItem();
			this.menuEdit_Copy = new DevExpress.XtraBars.BarButtonItem();
			this.menuEdit_Paste = new DevExpress.XtraBars.BarButtonItem();
			this.menuEdit_Find = new DevExpress.XtraBars.BarButtonItem();
			this.menuEdit_Replace = new DevExpress.XtraBars.BarButtonItem();
			this.menuEdit_Goto = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_BarChart = new DevExpress.XtraBars.BarButtonItem();
			this.menuSolution_Build = new DevExpress.XtraBars.BarButtonItem();
			this.menuSolution_DebugInfo = new DevExpress.XtraBars.BarCheckItem();
			this.menuFile = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup7 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuView_Stream_MarketData = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_OrderManager = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_Orders = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_QuoteMonitor = new DevExpress.XtraBars.BarSubItem();
			this.ribbonPageGroup9 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuFile_Group1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuView_StartPage = new DevExpress.XtraBars.BarButtonItem();
			this.menuFile_New = new DevExpress.XtraBars.BarSubItem();
			this.menuFile_New_Solution = new DevExpress.XtraBars.BarButtonItem();
			this.menuFile_Open = new DevExpress.XtraBars.BarSubItem();
			this.menuFile_Open_Solution = new DevExpress.XtraBars.BarButtonItem();
			this.menuFile_Save = new DevExpress.XtraBars.BarButtonItem();
			this.menuFile_CloseSolution = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuFile_RecentSolutions = new DevExpress.XtraBars.BarSubItem();
			this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuFile_Exit = new DevExpress.XtraBars.BarButtonItem();
			this.menuView = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup6 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuView_SolutionExplorer = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_GitExplorer = new DevExpress.XtraBars.BarButtonItem();
			this.menuTools_QuantController = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup8 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuView_Instruments = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_Providers = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_ProviderErrors = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup10 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuView_StrategyMonitor = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_StrategyManager = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup11 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuView_OptimizationManager = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_OptimizationResult = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup12 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuView_Output = new DevExpress.XtraBars.BarButtonItem();
			this.menuView_Properties = new DevExpress.XtraBars.BarButtonItem();
			this.menuSolution = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup4 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup5 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup14 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuSolution_Start = new DevExpress.XtraBars.BarButtonItem();
			this.menuSolution_Pause = new DevExpress.XtraBars.BarButtonItem();
			this.menuSolution_Stop = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup13 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup15 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuSolution_Step = new DevExpress.XtraBars.BarButtonItem();
			this.menuSolution_SuspendUIUpdates = new DevExpress.XtraBars.BarCheckItem();
			this.menuTools = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup16 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuTools_DataManager = new DevExpress.XtraBars.BarButtonItem();
			this.menuTools_Import = new DevExpress.XtraBars.BarSubItem();
			this.menuTools_Import_Instruments = new DevExpress.XtraBars.BarSubItem();
			this.menuTools_Import_Historical = new DevExpress.XtraBars.BarSubItem();
			this.menuTools_Import_CSV = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuWindow = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup18 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuWindow_CloseAll = new DevExpress.XtraBars.BarButtonItem();
			this.menuWindow_RestoreLayout = new DevExpress.XtraBars.BarButtonItem();
			this.ribbonPageGroup19 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuHelp = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup20 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonPageGroup21 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuHelp_APIReferences = new DevExpress.XtraBars.BarButtonItem();
			this.menuHelp_LicenseInfo = new DevExpress.XtraBars.BarButtonItem();
			this.menuHelp_CheckForUpdates = new DevExpress.XtraBars.BarButtonItem();
			this.menuHelp_ReleaseNotes = new DevExpress.XtraBars.BarButtonItem();
			this.menuHelp_About = new DevExpress.XtraBars.BarButtonItem();
			this.menuCustomWindow = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.menuCustomWindow_Group = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.menuEdit = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.ribbonPageGroup17 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
			this.rootControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.menuSolution_Event_ComboBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.menu_SolutionMode_ComboBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.menuAccountSwitch_ComboBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.menuSolution_DtpPause_DateEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.menuSolution_DtpPause_DateEdit.CalendarTimeProperties)).BeginInit();
			this.SuspendLayout();
			// 
			// repositoryItemProgressBar1
			// 
			this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
			// 
			// rootControl
			// 
			this.rootControl.Controls.Add(this.ribbonStatusBar1);
			this.rootControl.Controls.Add(this.ribbonControl1);
			this.rootControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rootControl.Location = new System.Drawing.Point(0, 0);
			this.rootControl.Name = "rootControl";
			this.rootControl.Size = new System.Drawing.Size(1298, 708);
			this.rootControl.TabIndex = 0;
			// 
			// ribbonStatusBar1
			// 
			this.ribbonStatusBar1.ItemLinks.Add(this.tsiText);
			this.ribbonStatusBar1.ItemLinks.Add(this.tsiProgress);
			this.ribbonStatusBar1.ItemLinks.Add(this.tsiMode);
			this.ribbonStatusBar1.ItemLinks.Add(this.tsiDateTime);
			this.ribbonStatusBar1.Location = new System.Drawing.Point(0, 681);
			this.ribbonStatusBar1.Name = "ribbonStatusBar1";
			this.ribbonStatusBar1.Ribbon = this.ribbonControl1;
			this.ribbonStatusBar1.Size = new System.Drawing.Size(1298, 27);
			// 
			// tsiText
			// 
			this.tsiText.AccessibleName = "tsiText";
			this.tsiText.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.tsiText.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.tsiText.Caption = "TempText";
			this.tsiText.Hint = null;
			this.tsiText.Id = 0;
			this.tsiText.Name = "tsiText";
			this.tsiText.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// tsiProgress
			// 
			this.tsiProgress.AccessibleName = "tsiProgress";
			this.tsiProgress.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.tsiProgress.Edit = this.repositoryItemProgressBar1;
			this.tsiProgress.EditValue = 0;
			this.tsiProgress.Hint = null;
			this.tsiProgress.Id = 1;
			this.tsiProgress.Name = "tsiProgress";
			this.tsiProgress.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.tsiProgress.Size = new System.Drawing.Size(145, 0);
			// 
			// tsiMode
			// 
			this.tsiMode.AccessibleName = "tsiMode";
			this.tsiMode.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.tsiMode.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.tsiMode.Caption = "Mode";
			this.tsiMode.Hint = null;
			this.tsiMode.Id = 2;
			this.tsiMode.Name = "tsiMode";
			this.tsiMode.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.tsiMode.Size = new System.Drawing.Size(70, 0);
			// 
			// tsiDateTime
			// 
			this.tsiDateTime.AccessibleName = "tsiDateTime";
			this.tsiDateTime.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.tsiDateTime.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.tsiDateTime.Caption = "DateTime";
			this.tsiDateTime.Hint = null;
			this.tsiDateTime.Id = 3;
			this.tsiDateTime.Name = "tsiDateTime";
			this.tsiDateTime.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.tsiDateTime.Size = new System.Drawing.Size(125, 0);
			// 
			// ribbonControl1
			// 
			this.ribbonControl1.AllowMinimizeRibbon = false;
			this.ribbonControl1.CommandLayout = DevExpress.XtraBars.Ribbon.CommandLayout.Simplified;
			this.ribbonControl1.ExpandCollapseItem.Id = 0;
			this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
				this.ribbonControl1.ExpandCollapseItem,
				this.ribbonControl1.SearchEditItem,
				this.barButtonItem1,
				this.barButtonItem2,
				this.barButtonItem3,
				this.barSubItem1,
				this.barButtonItem4,
				this.barButtonItem5,
				this.barButtonItem6,
				this.barButtonItem7,
				this.barButtonItem8,
				this.menuWindow_SelectWindow,
				this.menuCustomWindow_SelectWindow,
				this.barButtonItem9,
				this.menuSolution_Event,
				this.menu_SolutionMode,
				this.menuAccountSwitch,
				this.menuSolution_DtpPause,
				this.menuTools_Palette,
				this.menuTools_Options,
				this.menuView_LivePortfolio,
				this.menuView_Portfolios,
				this.menuView_Account,
				this.menuEdit_Undo,
				this.menuEdit_Redo,
				this.menuEdit_Cut,
				this.menuEdit_Copy,
				this.menuEdit_Paste,
				this.menuEdit_Find,
				this.menuEdit_Replace,
				this.menuEdit_Goto,
				this.menuView_BarChart,
				this.menuSolution_Build,
				this.menuSolution_DebugInfo,
				this.menuView_StartPage,
				this.menuFile_New,
				this.menuFile_Open,
				this.menuFile_Save,
				this.menuFile_CloseSolution,
				this.menuFile_RecentSolutions,
				this.menuSolution_Start,
				this.menuSolution_Pause,
				this.menuSolution_Stop,
				this.menuSolution_Step,
				this.menuSolution_SuspendUIUpdates,
				this.menuView_GitExplorer,
				this.menuTools_QuantController,
				this.menuView_StrategyMonitor,
				this.menuView_StrategyManager,
				this.menuView_OptimizationManager,
				this.menuView_OptimizationResult,
				this.menuView_SolutionExplorer,
				this.menuView_Instruments,
				this.menuView_Providers,
				this.menuView_ProviderErrors,
				this.menuView_Output,
				this.menuView_Properties});
			this.ribbonControl1.Location = new System.Drawing.Point(0, 0);
			this.ribbonControl1.MaxItemId = 23;
			this.ribbonControl1.Name = "ribbonControl1";
			this.ribbonControl1.PageHeaderItemLinks.Add(this.menu_SolutionMode);
			this.ribbonControl1.PageHeaderItemLinks.Add(this.menuAccountSwitch);
			this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
				this.menuFile,
				this.menuSolution,
				this.menuTools,
				this.menuView,
				this.menuWindow,
				this.menuHelp,
				this.menuCustomWindow});
			this.ribbonControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.menuSolution_Event_ComboBox,
				this.menu_SolutionMode_ComboBox,
				this.menuAccountSwitch_ComboBox,
				this.menuSolution_DtpPause_DateEdit});
			this.ribbonControl1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office365;
			this.ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
			this.ribbonControl1.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
			this.ribbonControl1.Size = new System.Drawing.Size(1298, 57);
			this.ribbonControl1.StatusBar = this.ribbonStatusBar1;
			this.ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
			// 
			// barButtonItem1
			// 
			this.barButtonItem1.Caption = "New";
			this.barButtonItem1.Id = 1;
			this.barButtonItem1.Name = "barButtonItem1";
			// 
			// barButtonItem2
			// 
			this.barButtonItem2.Caption = "Open";
			this.barButtonItem2.Id = 2;
			this.barButtonItem2.Name = "barButtonItem2";
			// 
			// barButtonItem3
			// 
			this.barButtonItem3.Caption = "Save";
			this.barButtonItem3.Id = 3;
			this.barButtonItem3.Name = "barButtonItem3";
			// 
			// barSubItem1
			// 
			this.barSubItem1.Caption = "Recent Solutions";
			this.barSubItem1.Id = 5;
			this.barSubItem1.Name = "barSubItem1";
			// 
			// barButtonItem4
			// 
			this.barButtonItem4.Caption = "Close Solution";
			this.barButtonItem4.Id = 6;
			this.barButtonItem4.Name = "barButtonItem4";
			// 
			// barButtonItem5
			// 
			this.barButtonItem5.Caption = "Exit";
			this.barButtonItem5.Id = 7;
			this.barButtonItem5.Name = "barButtonItem5";
			// 
			// barButtonItem6
			// 
			this.barButtonItem6.Caption = "barButtonItem6";
			this.barButtonItem6.Id = 8;
			this.barButtonItem6.Name = "barButtonItem6";
			// 
			// barButtonItem7
			// 
			this.barButtonItem7.Caption = "barButtonItem7";
			this.barButtonItem7.Id = 9;
			this.barButtonItem7.Name = "barButtonItem7";
			// 
			// barButtonItem8
			// 
			this.barButtonItem8.Caption = "barButtonItem8";
			this.barButtonItem8.Id = 10;
			this.barButtonItem8.Name = "barButtonItem8";
			// 
			// menuWindow_SelectWindow
			// 
			this.menuWindow_SelectWindow.Caption = "Select Window";
			this.menuWindow_SelectWindow.Id = 11;
			this.menuWindow_SelectWindow.Name = "menuWindow_SelectWindow";
			this.menuWindow_SelectWindow.GetItemData += new System.EventHandler(this.menuWindow_SelectWindow_GetItemData);
			// 
			// menuCustomWindow_SelectWindow
			// 
			this.menuCustomWindow_SelectWindow.Caption = "Select Window";
			this.menuCustomWindow_SelectWindow.Id = 12;
			this.menuCustomWindow_SelectWindow.Name = "menuCustomWindow_SelectWindow";
			// 
			// barButtonItem9
			// 
			this.barButtonItem9.Caption = "barButtonItem9";
			this.barButtonItem9.Id = 13;
			this.barButtonItem9.Name = "barButtonItem9";
			// 
			// menuSolution_Event
			// 
			this.menuSolution_Event.Edit = this.menuSolution_Event_ComboBox;
			this.menuSolution_Event.EditWidth = 120;
			this.menuSolution_Event.Id = 14;
			this.menuSolution_Event.Name = "menuSolution_Event";
			// 
			// menuSolution_Event_ComboBox
			// 
			this.menuSolution_Event_ComboBox.AutoHeight = false;
			this.menuSolution_Event_ComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.menuSolution_Event_ComboBox.Name = "menuSolution_Event_ComboBox";
			this.menuSolution_Event_ComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// menu_SolutionMode
			// 
			this.menu_SolutionMode.Edit = this.menu_SolutionMode_ComboBox;
			this.menu_SolutionMode.EditWidth = 100;
			this.menu_SolutionMode.Id = 15;
			this.menu_SolutionMode.Name = "menu_SolutionMode";
			// 
			// menu_SolutionMode_ComboBox
			// 
			this.menu_SolutionMode_ComboBox.AutoHeight = false;
			this.menu_SolutionMode_ComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.menu_SolutionMode_ComboBox.Name = "menu_SolutionMode_ComboBox";
			this.menu_SolutionMode_ComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.menu_SolutionMode_ComboBox.SelectedIndexChanged += new System.EventHandler(this.menu_SolutionMode_ComboBox_SelectedIndexChanged);
			// 
			// menuAccountSwitch
			// 
			this.menuAccountSwitch.Edit = this.menuAccountSwitch_ComboBox;
			this.menuAccountSwitch.EditWidth = 100;
			this.menuAccountSwitch.Id = 150;
			this.menuAccountSwitch.Name = "menuAccountSwitch";
			// 
			// menuAccountSwitch_ComboBox
			// 
			this.menuAccountSwitch_ComboBox.AutoHeight = false;
			this.menuAccountSwitch_ComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.menuAccountSwitch_ComboBox.Name = "menuAccountSwitch_ComboBox";
			this.menuAccountSwitch_ComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// menuSolution_DtpPause
			// 
			this.menuSolution_DtpPause.Edit = this.menuSolution_DtpPause_DateEdit;
			this.menuSolution_DtpPause.EditWidth = 180;
			this.menuSolution_DtpPause.Id = 16;
			this.menuSolution_DtpPause.Name = "menuSolution_DtpPause";
			// 
			// menuSolution_DtpPause_DateEdit
			// 
			this.menuSolution_DtpPause_DateEdit.AutoHeight = false;
			editorButtonImageOptions1.Image = global::TorleTor.Properties.Resources.instrument_delete;
			this.menuSolution_DtpPause_DateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.menuSolution_DtpPause_DateEdit.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.menuSolution_DtpPause_DateEdit.Name = "menuSolution_DtpPause_DateEdit";
			this.menuSolution_DtpPause_DateEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.menuSolution_DtpPause_DateEdit_ButtonClick);
			// 
			// menuTools_Palette
			// 
			this.menuTools_Palette.Id = 20;
			this.menuTools_Palette.Name = "menuTools_Palette";
			this.menuTools_Palette.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			this.menuTools_Palette.SmallWithoutTextWidth = 32;
			// 
			// menuTools_Options
			// 
			this.menuTools_Options.Caption = "Options";
			this.menuTools_Options.Id = 21;
			this.menuTools_Options.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.application_cog;
			this.menuTools_Options.Name = "menuTools_Options";
			this.menuTools_Options.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			this.menuTools_Options.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuTools_Options_ItemClick);
			// 
			// menuView_LivePortfolio
			// 
			this.menuView_LivePortfolio.Caption = "Account";
			this.menuView_LivePortfolio.Id = 22;
			this.menuView_LivePortfolio.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.briefcase_outline;
			this.menuView_LivePortfolio.Name = "menuView_LivePortfolio";
			this.menuView_LivePortfolio.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_LivePortfolio_ItemClick);
			// 
			// menuView_Portfolios
			// 
			this.menuView_Portfolios.AccessibleName = "menuView_Portfolios";
			this.menuView_Portfolios.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_Portfolios.Caption = "Portfolios";
			this.menuView_Portfolios.Hint = null;
			this.menuView_Portfolios.Id = 31;
			this.menuView_Portfolios.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.briefcase_outline;
			this.menuView_Portfolios.Name = "menuView_Portfolios";
			this.menuView_Portfolios.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_Portfolios.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_Portfolios_ItemClick);
			// 
			// menuView_Account
			// 
			this.menuView_Account.AccessibleName = "menuView_Account";
			this.menuView_Account.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_Account.Caption = "Profile";
			this.menuView_Account.Hint = null;
			this.menuView_Account.Id = 32;
			this.menuView_Account.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.account_outline;
			this.menuView_Account.Name = "menuView_Account";
			this.menuView_Account.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_Account.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_Account_ItemClick);
			// 
			// menuEdit_Undo
			// 
			this.menuEdit_Undo.AccessibleName = "menuEdit_Undo";
			this.menuEdit_Undo.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuEdit_Undo.Caption = "Undo";
			this.menuEdit_Undo.Hint = null;
			this.menuEdit_Undo.Id = 13;
			this.menuEdit_Undo.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.undo_variant;
			this.menuEdit_Undo.Name = "menuEdit_Undo";
			this.menuEdit_Undo.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuEdit_Undo.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuEdit_Redo
			// 
			this.menuEdit_Redo.AccessibleName = "menuEdit_Redo";
			this.menuEdit_Redo.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuEdit_Redo.Caption = "Redo";
			this.menuEdit_Redo.Hint = null;
			this.menuEdit_Redo.Id = 14;
			this.menuEdit_Redo.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.redo_variant;
			this.menuEdit_Redo.Name = "menuEdit_Redo";
			this.menuEdit_Redo.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuEdit_Redo.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuEdit_Cut
			// 
			this.menuEdit_Cut.AccessibleName = "menuEdit_Cut";
			this.menuEdit_Cut.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuEdit_Cut.Caption = "Cut";
			this.menuEdit_Cut.Hint = null;
			this.menuEdit_Cut.Id = 15;
			this.menuEdit_Cut.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.content_cut;
			this.menuEdit_Cut.Name = "menuEdit_Cut";
			this.menuEdit_Cut.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuEdit_Cut.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuEdit_Copy
			// 
			this.menuEdit_Copy.AccessibleName = "menuEdit_Copy";
			this.menuEdit_Copy.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuEdit_Copy.Caption = "Copy";
			this.menuEdit_Copy.Hint = null;
			this.menuEdit_Copy.Id = 16;
			this.menuEdit_Copy.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.content_copy;
			this.menuEdit_Copy.Name = "menuEdit_Copy";
			this.menuEdit_Copy.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuEdit_Copy.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuEdit_Paste
			// 
			this.menuEdit_Paste.AccessibleName = "menuEdit_Paste";
			this.menuEdit_Paste.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuEdit_Paste.Caption = "Paste";
			this.menuEdit_Paste.Hint = null;
			this.menuEdit_Paste.Id = 17;
			this.menuEdit_Paste.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.content_paste;
			this.menuEdit_Paste.Name = "menuEdit_Paste";
			this.menuEdit_Paste.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuEdit_Paste.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuEdit_Find
			// 
			this.menuEdit_Find.AccessibleName = "menuEdit_Find";
			this.menuEdit_Find.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuEdit_Find.Caption = "Find...";
			this.menuEdit_Find.Hint = null;
			this.menuEdit_Find.Id = 18;
			this.menuEdit_Find.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.file_search_outline;
			this.menuEdit_Find.Name = "menuEdit_Find";
			this.menuEdit_Find.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuEdit_Find.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuEdit_Replace
			// 
			this.menuEdit_Replace.AccessibleName = "menuEdit_Replace";
			this.menuEdit_Replace.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuEdit_Replace.Caption = "Replace...";
			this.menuEdit_Replace.Hint = null;
			this.menuEdit_Replace.Id = 19;
			this.menuEdit_Replace.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.find_replace;
			this.menuEdit_Replace.Name = "menuEdit_Replace";
			this.menuEdit_Replace.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuEdit_Replace.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuEdit_Goto
			// 
			this.menuEdit_Goto.AccessibleName = "menuEdit_Goto";
			this.menuEdit_Goto.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuEdit_Goto.Caption = "Go To...";
			this.menuEdit_Goto.Hint = null;
			this.menuEdit_Goto.Id = 20;
			this.menuEdit_Goto.Name = "menuEdit_Goto";
			this.menuEdit_Goto.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// menuView_BarChart
			// 
			this.menuView_BarChart.AccessibleName = "menuView_BarChart";
			this.menuView_BarChart.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_BarChart.Caption = "Strategy Charts";
			this.menuView_BarChart.Hint = null;
			this.menuView_BarChart.Id = 33;
			this.menuView_BarChart.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.chart_line;
			this.menuView_BarChart.Name = "menuView_BarChart";
			this.menuView_BarChart.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_BarChart.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			this.menuView_BarChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_BarChart_ItemClick);
			// 
			// menuSolution_Build
			// 
			this.menuSolution_Build.AccessibleName = "menuSolution_Build";
			this.menuSolution_Build.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuSolution_Build.Caption = "Build";
			this.menuSolution_Build.Hint = null;
			this.menuSolution_Build.Id = 41;
			this.menuSolution_Build.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.cube;
			this.menuSolution_Build.Name = "menuSolution_Build";
			this.menuSolution_Build.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSolution_Build_ItemClick);
			// 
			// menuSolution_DebugInfo
			// 
			this.menuSolution_DebugInfo.AccessibleName = "menuSolution_DebugInfo";
			this.menuSolution_DebugInfo.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuSolution_DebugInfo.BindableChecked = true;
			this.menuSolution_DebugInfo.Caption = "Include Debug Information";
			this.menuSolution_DebugInfo.Checked = true;
			this.menuSolution_DebugInfo.Hint = null;
			this.menuSolution_DebugInfo.Id = 42;
			this.menuSolution_DebugInfo.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.xml;
			this.menuSolution_DebugInfo.Name = "menuSolution_DebugInfo";
			this.menuSolution_DebugInfo.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuSolution_DebugInfo.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.menuSolution_DebugInfo.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSolution_DebugInfo_CheckedChanged);
			// 
			// menuFile
			// 
			this.menuFile.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
				this.ribbonPageGroup7,
				this.ribbonPageGroup3});
			this.menuFile.Name = "menuFile";
			this.menuFile.Text = "Home";
			// 
			// ribbonPageGroup7
			// 
			this.ribbonPageGroup7.ItemLinks.Add(this.menuView_Stream_MarketData);
			this.ribbonPageGroup7.ItemLinks.Add(this.menuView_LivePortfolio);
			this.ribbonPageGroup7.ItemLinks.Add(this.menuView_OrderManager);
			this.ribbonPageGroup7.ItemLinks.Add(this.menuView_Orders);
			this.ribbonPageGroup7.ItemLinks.Add(this.menuView_QuoteMonitor);
			this.ribbonPageGroup7.Name = "ribbonPageGroup7";
			this.ribbonPageGroup7.Text = "Brireto";
			// 
			// menuView_Stream_MarketData
			// 
			this.menuView_Stream_MarketData.AccessibleName = "menuView_Stream_MarketData";
			this.menuView_Stream_MarketData.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_Stream_MarketData.Caption = "Market Data";
			this.menuView_Stream_MarketData.Hint = null;
			this.menuView_Stream_MarketData.Id = 27;
			this.menuView_Stream_MarketData.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("menuView_Stream_MarketData.ImageOptions.SvgImage")));
			this.menuView_Stream_MarketData.Name = "menuView_Stream_MarketData";
			this.menuView_Stream_MarketData.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_Stream_MarketData.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			this.menuView_Stream_MarketData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_Stream_MarketData_ItemClick);
			// 
			// menuView_OrderManager
			// 
			this.menuView_OrderManager.AccessibleName = "menuView_OrderManager";
			this.menuView_OrderManager.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_OrderManager.Caption = "Order Manager";
			this.menuView_OrderManager.Hint = null;
			this.menuView_OrderManager.Id = 30;
			this.menuView_OrderManager.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.file_tree_outline;
			this.menuView_OrderManager.Name = "menuView_OrderManager";
			this.menuView_OrderManager.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_OrderManager.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			this.menuView_OrderManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_OrderManager_ItemClick);
			// 
			// menuView_Orders
			// 
			this.menuView_Orders.AccessibleName = "menuView_Orders";
			this.menuView_Orders.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_Orders.Caption = "Orders";
			this.menuView_Orders.Hint = null;
			this.menuView_Orders.Id = 100;
			this.menuView_Orders.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.file_tree_outline;
			this.menuView_Orders.Name = "menuView_Orders";
			this.menuView_Orders.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_Orders.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			this.menuView_Orders.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_Orders_ItemClick);
			// 
			// menuView_QuoteMonitor
			// 
			this.menuView_QuoteMonitor.AccessibleName = "menuView_QuoteMonitor";
			this.menuView_QuoteMonitor.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_QuoteMonitor.Caption = "Quote Monitor";
			this.menuView_QuoteMonitor.Hint = null;
			this.menuView_QuoteMonitor.Id = 26;
			this.menuView_QuoteMonitor.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.web;
			this.menuView_QuoteMonitor.Name = "menuView_QuoteMonitor";
			this.menuView_QuoteMonitor.GetItemData += new System.EventHandler(this.menuView_QuoteMonitor_GetItemData);
			// 
			// ribbonPageGroup9
			// 
			this.ribbonPageGroup9.ItemLinks.Add(this.menuView_Account);
			this.ribbonPageGroup9.Name = "ribbonPageGroup9";
			this.ribbonPageGroup9.Text = "ribbonPageGroup9";
			// 
			// menuFile_Group1
			// 
			this.menuFile_Group1.ItemLinks.Add(this.menuView_StartPage);
			this.menuFile_Group1.ItemLinks.Add(this.menuFile_New);
			this.menuFile_Group1.ItemLinks.Add(this.menuFile_Open);
			this.menuFile_Group1.ItemLinks.Add(this.menuFile_Save);
			this.menuFile_Group1.ItemLinks.Add(this.menuFile_CloseSolution);
			this.menuFile_Group1.Name = "menuFile_Group1";
			this.menuFile_Group1.Text = "File";
			// 
			// menuView_StartPage
			// 
			this.menuView_StartPage.AccessibleName = "menuView_StartPage";
			this.menuView_StartPage.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_StartPage.Caption = "My Solutions";
			this.menuView_StartPage.Hint = null;
			this.menuView_StartPage.Id = 22;
			this.menuView_StartPage.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.code_tags;
			this.menuView_StartPage.Name = "menuView_StartPage";
			this.menuView_StartPage.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_StartPage.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
			this.menuView_StartPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_StartPage_ItemClick);
			// 
			// menuFile_New
			// 
			this.menuFile_New.AccessibleName = "menuFile_New";
			this.menuFile_New.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuFile_New.Caption = "New...";
			this.menuFile_New.Hint = null;
			this.menuFile_New.Id = 4;
			this.menuFile_New.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.file_code_outline_green;
			this.menuFile_New.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.menuFile_New_Solution)});
			this.menuFile_New.Name = "menuFile_New";
			this.menuFile_New.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuFile_New.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuFile_New_Solution
			// 
			this.menuFile_New_Solution.AccessibleName = "menuFile_New_Solution";
			this.menuFile_New_Solution.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuFile_New_Solution.Caption = "New Solution";
			this.menuFile_New_Solution.Hint = null;
			this.menuFile_New_Solution.Id = 5;
			this.menuFile_New_Solution.Name = "menuFile_New_Solution";
			this.menuFile_New_Solution.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuFile_New_Solution.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFile_New_Solution_ItemClick);
			// 
			// menuFile_Open
			// 
			this.menuFile_Open.AccessibleName = "menuFile_Open";
			this.menuFile_Open.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuFile_Open.Caption = "Open...";
			this.menuFile_Open.Hint = null;
			this.menuFile_Open.Id = 6;
			this.menuFile_Open.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.file_find_outline;
			this.menuFile_Open.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.menuFile_Open_Solution)});
			this.menuFile_Open.Name = "menuFile_Open";
			this.menuFile_Open.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuFile_Open.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuFile_Open_Solution
			// 
			this.menuFile_Open_Solution.AccessibleName = "menuFile_Open_Solution";
			this.menuFile_Open_Solution.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuFile_Open_Solution.Caption = "Open Solution";
			this.menuFile_Open_Solution.Hint = null;
			this.menuFile_Open_Solution.Id = 7;
			this.menuFile_Open_Solution.Name = "menuFile_Open_Solution";
			this.menuFile_Open_Solution.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuFile_Open_Solution.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFile_Open_Solution_ItemClick);
			// 
			// menuFile_Save
			// 
			this.menuFile_Save.AccessibleName = "menuFile_Save";
			this.menuFile_Save.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuFile_Save.Caption = "Save";
			this.menuFile_Save.Id = 9;
			this.menuFile_Save.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.file_check_outline;
			this.menuFile_Save.Name = "menuFile_Save";
			this.menuFile_Save.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuFile_Save.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			// 
			// menuFile_CloseSolution
			// 
			this.menuFile_CloseSolution.AccessibleName = "menuFile_CloseSolution";
			this.menuFile_CloseSolution.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuFile_CloseSolution.Caption = "Close Solution";
			this.menuFile_CloseSolution.Hint = null;
			this.menuFile_CloseSolution.Id = 8;
			this.menuFile_CloseSolution.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.close_box_multiple_outline;
			this.menuFile_CloseSolution.Name = "menuFile_CloseSolution";
			this.menuFile_CloseSolution.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuFile_CloseSolution.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			this.menuFile_CloseSolution.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFile_CloseSolution_ItemClick);
			// 
			// ribbonPageGroup2
			// 
			this.ribbonPageGroup2.ItemLinks.Add(this.menuFile_RecentSolutions);
			this.ribbonPageGroup2.Name = "ribbonPageGroup2";
			this.ribbonPageGroup2.Text = "Solutions";
			// 
			// menuFile_RecentSolutions
			// 
			this.menuFile_RecentSolutions.AccessibleName = "menuFile_RecentSolutions";
			this.menuFile_RecentSolutions.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuFile_RecentSolutions.Caption = "Recent Solutions";
			this.menuFile_RecentSolutions.Hint = null;
			this.menuFile_RecentSolutions.Id = 10;
			this.menuFile_RecentSolutions.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.file_code_outline_yellow;
			this.menuFile_RecentSolutions.Name = "menuFile_RecentSolutions";
			this.menuFile_RecentSolutions.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuFile_RecentSolutions.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			this.menuFile_RecentSolutions.GetItemData += new System.EventHandler(this.MenuFile_RecentSolutions_GetItemData);
			// 
			// ribbonPageGroup3
			// 
			this.ribbonPageGroup3.ItemLinks.Add(this.menuFile_Exit);
			this.ribbonPageGroup3.Name = "ribbonPageGroup3";
			this.ribbonPageGroup3.Text = "Exit";
			// 
			// menuFile_Exit
			// 
			this.menuFile_Exit.AccessibleName = "menuFile_Exit";
			this.menuFile_Exit.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuFile_Exit.Caption = "Exit";
			this.menuFile_Exit.Hint = null;
			this.menuFile_Exit.Id = 11;
			this.menuFile_Exit.Name = "menuFile_Exit";
			this.menuFile_Exit.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
			this.menuFile_Exit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFile_Exit_ItemClick);
			// 
			// menuView
			// 
			this.menuView.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
				this.ribbonPageGroup6,
				this.ribbonPageGroup8,
				this.ribbonPageGroup12,
				this.ribbonPageGroup9});
			this.menuView.Name = "menuView";
			this.menuView.Text = "View";
			// 
			// ribbonPageGroup6
			// 
			this.ribbonPageGroup6.ItemLinks.Add(this.menuView_SolutionExplorer);
			this.ribbonPageGroup6.Name = "ribbonPageGroup6";
			this.ribbonPageGroup6.Text = "ribbonPageGroup6";
			// 
			// menuView_SolutionExplorer
			// 
			this.menuView_SolutionExplorer.AccessibleName = "menuView_SolutionExplorer";
			this.menuView_SolutionExplorer.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_SolutionExplorer.Caption = "Solution Explorer";
			this.menuView_SolutionExplorer.Hint = null;
			this.menuView_SolutionExplorer.Id = 23;
			this.menuView_SolutionExplorer.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.file_code;
			this.menuView_SolutionExplorer.Name = "menuView_SolutionExplorer";
			this.menuView_SolutionExplorer.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_SolutionExplorer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_SolutionExplorer_ItemClick);
			// 
			// menuView_GitExplorer
			// 
			this.menuView_GitExplorer.AccessibleName = "menuView_GitExplorer";
			this.menuView_GitExplorer.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_GitExplorer.Caption = "Git Explorer";
			this.menuView_GitExplorer.Hint = null;
			this.menuView_GitExplorer.Id = 24;
			this.menuView_GitExplorer.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.source_repository;
			this.menuView_GitExplorer.Name = "menuView_GitExplorer";
			this.menuView_GitExplorer.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_GitExplorer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_GitExplorer_ItemClick);
			// 
			// menuTools_QuantController
			// 
			this.menuTools_QuantController.Caption = "Quant Controller";
			this.menuTools_QuantController.Id = 151;
			this.menuTools_QuantController.Name = "menuTools_QuantController";
			this.menuTools_QuantController.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuTools_QuantController.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuTools_QuantController_ItemClick);
			// 
			// ribbonPageGroup8
			// 
			this.ribbonPageGroup8.ItemLinks.Add(this.menuView_Instruments);
			this.ribbonPageGroup8.ItemLinks.Add(this.menuView_Providers);
			this.ribbonPageGroup8.ItemLinks.Add(this.menuView_Portfolios);
			this.ribbonPageGroup8.ItemLinks.Add(this.menuView_ProviderErrors);
			this.ribbonPageGroup8.Name = "ribbonPageGroup8";
			this.ribbonPageGroup8.Text = "ribbonPageGroup8";
			// 
			// menuView_Instruments
			// 
			this.menuView_Instruments.AccessibleName = "menuView_Instruments";
			this.menuView_Instruments.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_Instruments.Caption = "Instruments";
			this.menuView_Instruments.Hint = null;
			this.menuView_Instruments.Id = 25;
			this.menuView_Instruments.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.dots_horizontal;
			this.menuView_Instruments.Name = "menuView_Instruments";
			this.menuView_Instruments.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_Instruments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_Instruments_ItemClick);
			// 
			// menuView_Providers
			// 
			this.menuView_Providers.AccessibleName = "menuView_Providers";
			this.menuView_Providers.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_Providers.Caption = "Providers";
			this.menuView_Providers.Hint = null;
			this.menuView_Providers.Id = 28;
			this.menuView_Providers.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.cloud_search_outline;
			this.menuView_Providers.Name = "menuView_Providers";
			this.menuView_Providers.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_Providers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_Providers_ItemClick);
			// 
			// menuView_ProviderErrors
			// 
			this.menuView_ProviderErrors.AccessibleName = "menuView_ProviderErrors";
			this.menuView_ProviderErrors.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_ProviderErrors.Caption = "Provider Errors";
			this.menuView_ProviderErrors.Hint = null;
			this.menuView_ProviderErrors.Id = 29;
			this.menuView_ProviderErrors.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.cloud_alert;
			this.menuView_ProviderErrors.Name = "menuView_ProviderErrors";
			this.menuView_ProviderErrors.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_ProviderErrors.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_ProviderErrors_ItemClick);
			// 
			// ribbonPageGroup10
			// 
			this.ribbonPageGroup10.ItemLinks.Add(this.menuView_StrategyMonitor);
			this.ribbonPageGroup10.ItemLinks.Add(this.menuView_StrategyManager);
			this.ribbonPageGroup10.Name = "ribbonPageGroup10";
			this.ribbonPageGroup10.Text = "ribbonPageGroup10";
			// 
			// menuView_StrategyMonitor
			// 
			this.menuView_StrategyMonitor.AccessibleName = "menuView_StrategyMonitor";
			this.menuView_StrategyMonitor.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_StrategyMonitor.Caption = "Strategy Monitor";
			this.menuView_StrategyMonitor.Hint = null;
			this.menuView_StrategyMonitor.Id = 34;
			this.menuView_StrategyMonitor.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.account_network_outline;
			this.menuView_StrategyMonitor.Name = "menuView_StrategyMonitor";
			this.menuView_StrategyMonitor.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_StrategyMonitor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_StrategyMonitor_ItemClick);
			// 
			// menuView_StrategyManager
			// 
			this.menuView_StrategyManager.AccessibleName = "menuView_StrategyManager";
			this.menuView_StrategyManager.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_StrategyManager.Caption = "Strategy Manager";
			this.menuView_StrategyManager.Hint = null;
			this.menuView_StrategyManager.Id = 35;
			this.menuView_StrategyManager.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.console_network_outline;
			this.menuView_StrategyManager.Name = "menuView_StrategyManager";
			this.menuView_StrategyManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_StrategyManager_ItemClick);
			// 
			// ribbonPageGroup11
			// 
			this.ribbonPageGroup11.ItemLinks.Add(this.menuView_OptimizationManager);
			this.ribbonPageGroup11.ItemLinks.Add(this.menuView_OptimizationResult);
			this.ribbonPageGroup11.Name = "ribbonPageGroup11";
			this.ribbonPageGroup11.Text = "ribbonPageGroup11";
			// 
			// menuView_OptimizationManager
			// 
			this.menuView_OptimizationManager.AccessibleName = "menuView_OptimizationManager";
			this.menuView_OptimizationManager.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_OptimizationManager.Caption = "Optimizers";
			this.menuView_OptimizationManager.Hint = null;
			this.menuView_OptimizationManager.Id = 36;
			this.menuView_OptimizationManager.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.file_cog_outline;
			this.menuView_OptimizationManager.Name = "menuView_OptimizationManager";
			this.menuView_OptimizationManager.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_OptimizationManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_OptimizationManager_ItemClick);
			// 
			// menuView_OptimizationResult
			// 
			this.menuView_OptimizationResult.AccessibleName = "menuView_OptimizationResult";
			this.menuView_OptimizationResult.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_OptimizationResult.Caption = "Optimization Results";
			this.menuView_OptimizationResult.Hint = null;
			this.menuView_OptimizationResult.Id = 37;
			this.menuView_OptimizationResult.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.chart_scatter;
			this.menuView_OptimizationResult.Name = "menuView_OptimizationResult";
			this.menuView_OptimizationResult.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_OptimizationResult.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_OptimizationResult_ItemClick);
			// 
			// ribbonPageGroup12
			// 
			this.ribbonPageGroup12.ItemLinks.Add(this.menuView_Output);
			this.ribbonPageGroup12.ItemLinks.Add(this.menuView_Properties);
			this.ribbonPageGroup12.Name = "ribbonPageGroup12";
			this.ribbonPageGroup12.Text = "ribbonPageGroup12";
			// 
			// menuView_Output
			// 
			this.menuView_Output.AccessibleName = "menuView_Output";
			this.menuView_Output.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_Output.Caption = "Output";
			this.menuView_Output.Hint = null;
			this.menuView_Output.Id = 38;
			this.menuView_Output.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.console;
			this.menuView_Output.Name = "menuView_Output";
			this.menuView_Output.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_Output.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_Output_ItemClick);
			// 
			// menuView_Properties
			// 
			this.menuView_Properties.AccessibleName = "menuView_Properties";
			this.menuView_Properties.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuView_Properties.Caption = "Properties";
			this.menuView_Properties.Hint = null;
			this.menuView_Properties.Id = 39;
			this.menuView_Properties.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.application_cog;
			this.menuView_Properties.Name = "menuView_Properties";
			this.menuView_Properties.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuView_Properties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuView_Properties_ItemClick);
			// 
			// menuSolution
			// 
			this.menuSolution.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
				this.menuFile_Group1,
				this.ribbonPageGroup2,
				this.ribbonPageGroup4,
				this.ribbonPageGroup5,
				this.ribbonPageGroup14,
				this.ribbonPageGroup13,
				this.ribbonPageGroup15});
			this.menuSolution.Name = "menuSolution";
			this.menuSolution.Text = "Solution";
			// 
			// ribbonPageGroup4
			// 
			this.ribbonPageGroup4.ItemLinks.Add(this.menuEdit_Undo);
			this.ribbonPageGroup4.ItemLinks.Add(this.menuEdit_Redo);
			this.ribbonPageGroup4.ItemLinks.Add(this.menuEdit_Cut);
			this.ribbonPageGroup4.ItemLinks.Add(this.menuEdit_Copy);
			this.ribbonPageGroup4.ItemLinks.Add(this.menuEdit_Paste);
			this.ribbonPageGroup4.Name = "ribbonPageGroup4";
			this.ribbonPageGroup4.Text = "Edit";
			// 
			// ribbonPageGroup5
			// 
			this.ribbonPageGroup5.ItemLinks.Add(this.menuEdit_Find);
			this.ribbonPageGroup5.ItemLinks.Add(this.menuEdit_Replace);
			this.ribbonPageGroup5.ItemLinks.Add(this.menuEdit_Goto);
			this.ribbonPageGroup5.Name = "ribbonPageGroup5";
			this.ribbonPageGroup5.Text = "Find/Replace";
			// 
			// ribbonPageGroup14
			// 
			this.ribbonPageGroup14.ItemLinks.Add(this.menuSolution_Start);
			this.ribbonPageGroup14.ItemLinks.Add(this.menuSolution_Pause);
			this.ribbonPageGroup14.ItemLinks.Add(this.menuSolution_Stop);
			this.ribbonPageGroup14.Name = "ribbonPageGroup14";
			this.ribbonPageGroup14.Text = "ribbonPageGroup14";
			// 
			// menuSolution_Start
			// 
			this.menuSolution_Start.AccessibleName = "menuSolution_Start";
			this.menuSolution_Start.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuSolution_Start.Caption = "Start";
			this.menuSolution_Start.Hint = null;
			this.menuSolution_Start.Id = 43;
			this.menuSolution_Start.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.play;
			this.menuSolution_Start.Name = "menuSolution_Start";
			this.menuSolution_Start.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuSolution_Start.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSolution_Start_ItemClick);
			// 
			// menuSolution_Pause
			// 
			this.menuSolution_Pause.AccessibleName = "menuSolution_Pause";
			this.menuSolution_Pause.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuSolution_Pause.Caption = "Pause";
			this.menuSolution_Pause.Hint = null;
			this.menuSolution_Pause.Id = 44;
			this.menuSolution_Pause.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.pause;
			this.menuSolution_Pause.Name = "menuSolution_Pause";
			this.menuSolution_Pause.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuSolution_Pause.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSolution_Pause_ItemClick);
			// 
			// menuSolution_Stop
			// 
			this.menuSolution_Stop.AccessibleName = "menuSolution_Stop";
			this.menuSolution_Stop.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuSolution_Stop.Caption = "Stop";
			this.menuSolution_Stop.Hint = null;
			this.menuSolution_Stop.Id = 45;
			this.menuSolution_Stop.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.stop1;
			this.menuSolution_Stop.Name = "menuSolution_Stop";
			this.menuSolution_Stop.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuSolution_Stop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSolution_Stop_ItemClick);
			// 
			// ribbonPageGroup13
			// 
			this.ribbonPageGroup13.ItemLinks.Add(this.menuSolution_Build);
			this.ribbonPageGroup13.ItemLinks.Add(this.menuSolution_DebugInfo);
			this.ribbonPageGroup13.ItemLinks.Add(this.menuView_BarChart);
			this.ribbonPageGroup13.Name = "ribbonPageGroup13";
			this.ribbonPageGroup13.Text = "ribbonPageGroup13";
			// 
			// ribbonPageGroup15
			// 
			this.ribbonPageGroup15.ItemLinks.Add(this.menuSolution_Step);
			this.ribbonPageGroup15.ItemLinks.Add(this.menuSolution_Event);
			this.ribbonPageGroup15.ItemLinks.Add(this.menuSolution_SuspendUIUpdates);
			this.ribbonPageGroup15.ItemLinks.Add(this.menuSolution_DtpPause);
			this.ribbonPageGroup15.Name = "ribbonPageGroup15";
			this.ribbonPageGroup15.Text = "ribbonPageGroup15";
			// 
			// menuSolution_Step
			// 
			this.menuSolution_Step.AccessibleName = "menuSolution_Step";
			this.menuSolution_Step.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuSolution_Step.Caption = "Step";
			this.menuSolution_Step.Hint = null;
			this.menuSolution_Step.Id = 46;
			this.menuSolution_Step.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.play_speed;
			this.menuSolution_Step.Name = "menuSolution_Step";
			this.menuSolution_Step.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuSolution_Step.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuSolution_Step_ItemClick);
			// 
			// menuSolution_SuspendUIUpdates
			// 
			this.menuSolution_SuspendUIUpdates.AccessibleName = "menuSolution_SuspendUIUpdates";
			this.menuSolution_SuspendUIUpdates.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuSolution_SuspendUIUpdates.BindableChecked = true;
			this.menuSolution_SuspendUIUpdates.Caption = "Suspend UI Updates";
			this.menuSolution_SuspendUIUpdates.Checked = true;
			this.menuSolution_SuspendUIUpdates.Hint = null;
			this.menuSolution_SuspendUIUpdates.Id = 47;
			this.menuSolution_SuspendUIUpdates.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.exclamation_thick_yellow;
			this.menuSolution_SuspendUIUpdates.Name = "menuSolution_SuspendUIUpdates";
			this.menuSolution_SuspendUIUpdates.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuSolution_SuspendUIUpdates.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText;
			this.menuSolution_SuspendUIUpdates.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// menuTools
			// 
			this.menuTools.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
				this.ribbonPageGroup16,
				this.ribbonPageGroup11,
				this.ribbonPageGroup17,
				this.ribbonPageGroup10});
			this.menuTools.Name = "menuTools";
			this.menuTools.Text = "Tools";
			// 
			// ribbonPageGroup16
			// 
			this.ribbonPageGroup16.ItemLinks.Add(this.menuTools_DataManager);
			this.ribbonPageGroup16.ItemLinks.Add(this.menuTools_Import);
			this.ribbonPageGroup16.Name = "ribbonPageGroup16";
			this.ribbonPageGroup16.Text = "ribbonPageGroup16";
			// 
			// menuTools_DataManager
			// 
			this.menuTools_DataManager.AccessibleName = "menuTools_DataManager";
			this.menuTools_DataManager.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuTools_DataManager.Caption = "Data Manager";
			this.menuTools_DataManager.Hint = null;
			this.menuTools_DataManager.Id = 49;
			this.menuTools_DataManager.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.database_search_outline;
			this.menuTools_DataManager.Name = "menuTools_DataManager";
			this.menuTools_DataManager.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuTools_DataManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuTools_Import_DataManager_ItemClick);
			// 
			// menuTools_Import
			// 
			this.menuTools_Import.AccessibleName = "menuTools_Import";
			this.menuTools_Import.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuTools_Import.Caption = "Import";
			this.menuTools_Import.Hint = null;
			this.menuTools_Import.Id = 50;
			this.menuTools_Import.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.cloud_search_outline;
			this.menuTools_Import.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.menuTools_Import_Instruments),
				new DevExpress.XtraBars.LinkPersistInfo(this.menuTools_Import_Historical),
				new DevExpress.XtraBars.LinkPersistInfo(this.menuTools_Import_CSV, true)});
			this.menuTools_Import.Name = "menuTools_Import";
			this.menuTools_Import.Popup += new System.EventHandler(this.menuTools_Import_Popup);
			// 
			// menuTools_Import_Instruments
			// 
			this.menuTools_Import_Instruments.AccessibleName = "menuTools_Import_Instruments";
			this.menuTools_Import_Instruments.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuTools_Import_Instruments.Caption = "Instruments";
			this.menuTools_Import_Instruments.Hint = null;
			this.menuTools_Import_Instruments.Id = 51;
			this.menuTools_Import_Instruments.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.dots_horizontal;
			this.menuTools_Import_Instruments.Name = "menuTools_Import_Instruments";
			this.menuTools_Import_Instruments.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// menuTools_Import_Historical
			// 
			this.menuTools_Import_Historical.AccessibleName = "menuTools_Import_Historical";
			this.menuTools_Import_Historical.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuTools_Import_Historical.Caption = "Historical";
			this.menuTools_Import_Historical.Hint = null;
			this.menuTools_Import_Historical.Id = 52;
			this.menuTools_Import_Historical.Name = "menuTools_Import_Historical";
			this.menuTools_Import_Historical.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// menuTools_Import_CSV
			// 
			this.menuTools_Import_CSV.AccessibleName = "menuTools_Import_CSV";
			this.menuTools_Import_CSV.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuTools_Import_CSV.Caption = "CSV or Text Files...";
			this.menuTools_Import_CSV.Hint = null;
			this.menuTools_Import_CSV.Id = 53;
			this.menuTools_Import_CSV.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.import_outline;
			this.menuTools_Import_CSV.Name = "menuTools_Import_CSV";
			this.menuTools_Import_CSV.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuTools_Import_CSV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuTools_Import_CSV_ItemClick);
			// 
			// ribbonPageGroup1
			// 
			this.ribbonPageGroup1.ItemLinks.Add(this.menuTools_Palette);
			this.ribbonPageGroup1.ItemLinks.Add(this.menuTools_Options);
			this.ribbonPageGroup1.Name = "ribbonPageGroup1";
			this.ribbonPageGroup1.Text = "ribbonPageGroup1";
			// 
			// menuWindow
			// 
			this.menuWindow.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
				this.ribbonPageGroup18,
				this.ribbonPageGroup19,
				this.ribbonPageGroup21,
				this.ribbonPageGroup1});
			this.menuWindow.Name = "menuWindow";
			this.menuWindow.Text = "Window";
			// 
			// ribbonPageGroup18
			// 
			this.ribbonPageGroup18.ItemLinks.Add(this.menuWindow_CloseAll);
			this.ribbonPageGroup18.Name = "ribbonPageGroup18";
			this.ribbonPageGroup18.Text = "ribbonPageGroup18";
			// 
			// menuWindow_CloseAll
			// 
			this.menuWindow_CloseAll.AccessibleName = "menuWindow_CloseAll";
			this.menuWindow_CloseAll.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuWindow_CloseAll.Caption = "Close All Documents";
			this.menuWindow_CloseAll.Hint = null;
			this.menuWindow_CloseAll.Id = 58;
			this.menuWindow_CloseAll.ImageOptions.SvgImage = global::TorleTor.Properties.Resources.close_box_multiple_outline;
			this.menuWindow_CloseAll.Name = "menuWindow_CloseAll";
			this.menuWindow_CloseAll.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuWindow_CloseAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuWindow_CloseAll_ItemClick);
			// 
			// ribbonPageGroup19
			// 
			this.ribbonPageGroup19.ItemLinks.Add(this.menuWindow_SelectWindow);
			this.ribbonPageGroup19.Name = "ribbonPageGroup19";
			this.ribbonPageGroup19.Text = "ribbonPageGroup19";
			// 
			// menuHelp
			// 
			this.menuHelp.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
				this.ribbonPageGroup20});
			this.menuHelp.Name = "menuHelp";
			this.menuHelp.Text = "Help";
			// 
			// ribbonPageGroup20
			// 
			this.ribbonPageGroup20.ItemLinks.Add(this.menuHelp_APIReferences);
			this.ribbonPageGroup20.ItemLinks.Add(this.menuHelp_LicenseInfo);
			this.ribbonPageGroup20.ItemLinks.Add(this.menuHelp_CheckForUpdates);
			this.ribbonPageGroup20.ItemLinks.Add(this.menuHelp_ReleaseNotes);
			this.ribbonPageGroup20.ItemLinks.Add(this.menuHelp_About);
			this.ribbonPageGroup20.Name = "ribbonPageGroup20";
			this.ribbonPageGroup20.Text = "ribbonPageGroup20";
			// 
			// ribbonPageGroup21
			// 
			this.ribbonPageGroup21.ItemLinks.Add(this.menuWindow_RestoreLayout);
			this.ribbonPageGroup21.Name = "ribbonPageGroup21";
			this.ribbonPageGroup21.Text = "ribbonPageGroup21";
			// 
			// menuWindow_RestoreLayout
			// 
			this.menuWindow_RestoreLayout.AccessibleName = "menuWindow_RestoreLayout";
			this.menuWindow_RestoreLayout.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuWindow_RestoreLayout.Caption = "Restore Layout";
			this.menuWindow_RestoreLayout.Hint = null;
			this.menuWindow_RestoreLayout.Id = 59;
			this.menuWindow_RestoreLayout.Name = "menuWindow_RestoreLayout";
			this.menuWindow_RestoreLayout.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuWindow_RestoreLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuWindow_RestoreLayout_ItemClick);
			// 
			// menuHelp_APIReferences
			// 
			this.menuHelp_APIReferences.AccessibleName = "menuHelp_APIReferences";
			this.menuHelp_APIReferences.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuHelp_APIReferences.Caption = "API References...";
			this.menuHelp_APIReferences.Hint = null;
			this.menuHelp_APIReferences.Id = 60;
			this.menuHelp_APIReferences.Name = "menuHelp_APIReferences";
			this.menuHelp_APIReferences.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuHelp_APIReferences.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuHelp_APIReferences_ItemClick);
			// 
			// menuHelp_LicenseInfo
			// 
			this.menuHelp_LicenseInfo.AccessibleName = "menuHelp_LicenseInfo";
			this.menuHelp_LicenseInfo.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuHelp_LicenseInfo.Caption = "License Information...";
			this.menuHelp_LicenseInfo.Hint = null;
			this.menuHelp_LicenseInfo.Id = 61;
			this.menuHelp_LicenseInfo.Name = "menuHelp_LicenseInfo";
			this.menuHelp_LicenseInfo.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuHelp_LicenseInfo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuHelp_LicenseInfo_ItemClick);
			// 
			// menuHelp_CheckForUpdates
			// 
			this.menuHelp_CheckForUpdates.AccessibleName = "menuHelp_CheckForUpdates";
			this.menuHelp_CheckForUpdates.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuHelp_CheckForUpdates.Caption = "Check for Updates";
			this.menuHelp_CheckForUpdates.Hint = null;
			this.menuHelp_CheckForUpdates.Id = 62;
			this.menuHelp_CheckForUpdates.Name = "menuHelp_CheckForUpdates";
			this.menuHelp_CheckForUpdates.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuHelp_CheckForUpdates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuHelp_CheckForUpdates_ItemClick);
			// 
			// menuHelp_ReleaseNotes
			// 
			this.menuHelp_ReleaseNotes.AccessibleName = "menuHelp_ReleaseNotes";
			this.menuHelp_ReleaseNotes.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuHelp_ReleaseNotes.Caption = "Release Notes";
			this.menuHelp_ReleaseNotes.Hint = null;
			this.menuHelp_ReleaseNotes.Id = 63;
			this.menuHelp_ReleaseNotes.Name = "menuHelp_ReleaseNotes";
			this.menuHelp_ReleaseNotes.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuHelp_ReleaseNotes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuHelp_ReleaseNotes_ItemClick);
			// 
			// menuHelp_About
			// 
			this.menuHelp_About.AccessibleName = "menuHelp_About";
			this.menuHelp_About.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
			this.menuHelp_About.Caption = "About";
			this.menuHelp_About.Hint = null;
			this.menuHelp_About.Id = 64;
			this.menuHelp_About.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("menuHelp_About.ImageOptions.SvgImage")));
			this.menuHelp_About.Name = "menuHelp_About";
			this.menuHelp_About.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.menuHelp_About.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuHelp_About_ItemClick);
			// 
			// menuCustomWindow
			// 
			this.menuCustomWindow.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
				this.menuCustomWindow_Group});
			this.menuCustomWindow.Name = "menuCustomWindow";
			this.menuCustomWindow.Text = "CustomWindow";
			this.menuCustomWindow.Visible = false;
			// 
			// menuCustomWindow_Group
			// 
			this.menuCustomWindow_Group.Name = "menuCustomWindow_Group";
			this.menuCustomWindow_Group.Text = "ribbonPageGroup21";
			// 
			// menuEdit
			// 
			this.menuEdit.Name = "menuEdit";
			// 
			// ribbonPageGroup17
			// 
			this.ribbonPageGroup17.ItemLinks.Add(this.menuView_GitExplorer);
			this.ribbonPageGroup17.ItemLinks.Add(this.menuTools_QuantController);
			this.ribbonPageGroup17.Name = "ribbonPageGroup17";
			this.ribbonPageGroup17.Text = "ribbonPageGroup17";
			// 
			// MainForm
			// 
			this.Appearance.Options.UseFont = true;
			this.Appearance.Options.UseForeColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1298, 708);
			this.Controls.Add(this.rootControl);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.IconOptions.SvgImage = global::TorleTor.Properties.Resources.brireto;
			this.Name = "MainForm";
			this.Text = "TorleTor";
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
			this.rootControl.ResumeLayout(false);
			this.rootControl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.menuSolution_Event_ComboBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.menu_SolutionMode_ComboBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.menuSolution_DtpPause_DateEdit.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.menuSolution_DtpPause_DateEdit)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.ContainerControl rootControl;
		private DevExpress.XtraBars.BarStaticItem tsiText;
		private DevExpress.XtraBars.BarEditItem tsiProgress;
		private DevExpress.XtraBars.BarStaticItem tsiMode;
		private DevExpress.XtraBars.BarStaticItem tsiDateTime;
		private DevExpress.XtraBars.BarSubItem menuFile_New;
		private DevExpress.XtraBars.BarButtonItem menuFile_New_Solution;
		private DevExpress.XtraBars.BarSubItem menuFile_Open;
		private DevExpress.XtraBars.BarButtonItem menuFile_Open_Solution;
		private DevExpress.XtraBars.BarButtonItem menuFile_CloseSolution;
		private DevExpress.XtraBars.BarButtonItem menuFile_Save;
		private DevExpress.XtraBars.BarSubItem menuFile_RecentSolutions;
		private DevExpress.XtraBars.BarButtonItem menuFile_Exit;
		private DevExpress.XtraBars.BarButtonItem menuEdit_Undo;
		private DevExpress.XtraBars.BarButtonItem menuEdit_Redo;
		private DevExpress.XtraBars.BarButtonItem menuEdit_Cut;
		private DevExpress.XtraBars.BarButtonItem menuEdit_Copy;
		private DevExpress.XtraBars.BarButtonItem menuEdit_Paste;
		private DevExpress.XtraBars.BarButtonItem menuEdit_Find;
		private DevExpress.XtraBars.BarButtonItem menuEdit_Replace;
		private DevExpress.XtraBars.BarButtonItem menuEdit_Goto;
		private DevExpress.XtraBars.BarButtonItem menuView_StartPage;
		private DevExpress.XtraBars.BarButtonItem menuView_SolutionExplorer;
		private DevExpress.XtraBars.BarButtonItem menuView_GitExplorer;
		private DevExpress.XtraBars.BarButtonItem menuTools_QuantController;
		private DevExpress.XtraBars.BarButtonItem menuView_Instruments;
		private DevExpress.XtraBars.BarSubItem menuView_QuoteMonitor;
		private DevExpress.XtraBars.BarButtonItem menuView_Stream_MarketData;
		private DevExpress.XtraBars.BarButtonItem menuView_Providers;
		private DevExpress.XtraBars.BarButtonItem menuView_ProviderErrors;
		private DevExpress.XtraBars.BarButtonItem menuView_OrderManager;
		private DevExpress.XtraBars.BarButtonItem menuView_Orders;
		private DevExpress.XtraBars.BarButtonItem menuView_Portfolios;
		private DevExpress.XtraBars.BarButtonItem menuView_Account;
		private DevExpress.XtraBars.BarButtonItem menuView_BarChart;
		private DevExpress.XtraBars.BarButtonItem menuView_StrategyMonitor;
		private DevExpress.XtraBars.BarButtonItem menuView_StrategyManager;
		private DevExpress.XtraBars.BarButtonItem menuView_OptimizationManager;
		private DevExpress.XtraBars.BarButtonItem menuView_OptimizationResult;
		private DevExpress.XtraBars.BarButtonItem menuView_Output;
		private DevExpress.XtraBars.BarButtonItem menuView_Properties;
		private DevExpress.XtraBars.BarButtonItem menuSolution_Build;
		private DevExpress.XtraBars.BarCheckItem menuSolution_DebugInfo;
		private DevExpress.XtraBars.BarButtonItem menuSolution_Start;
		private DevExpress.XtraBars.BarButtonItem menuSolution_Pause;
		private DevExpress.XtraBars.BarButtonItem menuSolution_Stop;
		private DevExpress.XtraBars.BarButtonItem menuSolution_Step;
		private DevExpress.XtraBars.BarCheckItem menuSolution_SuspendUIUpdates;
		private DevExpress.XtraBars.BarButtonItem menuTools_DataManager;
		private DevExpress.XtraBars.BarSubItem menuTools_Import;
		private DevExpress.XtraBars.BarSubItem menuTools_Import_Instruments;
		private DevExpress.XtraBars.BarSubItem menuTools_Import_Historical;
		private DevExpress.XtraBars.BarButtonItem menuTools_Import_CSV;
		private DevExpress.XtraBars.BarButtonItem menuWindow_CloseAll;
		private DevExpress.XtraBars.BarButtonItem menuWindow_RestoreLayout;
		private DevExpress.XtraBars.BarButtonItem menuHelp_APIReferences;
		private DevExpress.XtraBars.BarButtonItem menuHelp_LicenseInfo;
		private DevExpress.XtraBars.BarButtonItem menuHelp_CheckForUpdates;
		private DevExpress.XtraBars.BarButtonItem menuHelp_ReleaseNotes;
		private DevExpress.XtraBars.BarButtonItem menuHelp_About;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
		private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
		private DevExpress.XtraBars.Ribbon.RibbonPage menuFile;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup menuFile_Group1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraBars.BarSubItem barSubItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem4;
		private DevExpress.XtraBars.BarButtonItem barButtonItem5;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
		private DevExpress.XtraBars.Ribbon.RibbonPage menuEdit;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup5;
		private DevExpress.XtraBars.BarButtonItem barButtonItem6;
		private DevExpress.XtraBars.BarButtonItem barButtonItem7;
		private DevExpress.XtraBars.BarButtonItem barButtonItem8;
		private DevExpress.XtraBars.Ribbon.RibbonPage menuView;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup6;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup7;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup8;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup9;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup10;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup11;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup12;
		private DevExpress.XtraBars.Ribbon.RibbonPage menuSolution;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup13;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup14;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup15;
		private DevExpress.XtraBars.Ribbon.RibbonPage menuTools;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup16;
		private DevExpress.XtraBars.Ribbon.RibbonPage menuWindow;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup18;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup19;
		private DevExpress.XtraBars.BarSubItem menuWindow_SelectWindow;
		private DevExpress.XtraBars.Ribbon.RibbonPage menuHelp;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup20;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup21;
		private DevExpress.XtraBars.Ribbon.RibbonPage menuCustomWindow;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup menuCustomWindow_Group;
		private DevExpress.XtraBars.BarSubItem menuCustomWindow_SelectWindow;
		private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem9;
		private DevExpress.XtraBars.BarEditItem menuSolution_Event;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox menuSolution_Event_ComboBox;
		private DevExpress.XtraBars.BarEditItem menu_SolutionMode;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox menu_SolutionMode_ComboBox;
		private DevExpress.XtraBars.BarEditItem menuAccountSwitch;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox menuAccountSwitch_ComboBox;
		private DevExpress.XtraBars.BarEditItem menuSolution_DtpPause;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit menuSolution_DtpPause_DateEdit;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
		private DevExpress.XtraBars.SkinPaletteDropDownButtonItem menuTools_Palette;
		private DevExpress.XtraBars.BarButtonItem menuTools_Options;
		private DevExpress.XtraBars.BarButtonItem menuView_LivePortfolio;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup17;
	}
}
