namespace BrireTo.Controls
{
    partial class ScenarioEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList images;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem ctxProjectNode_AddInstrument;
        private DevExpress.XtraBars.BarButtonItem ctxInstrumentNode_RemoveInstrument;
        private DevExpress.XtraBars.BarButtonItem ctxMarketDataNode_AddBarRequest;
        private DevExpress.XtraBars.BarButtonItem ctxBarFactoryNode_AddInstrument;
        private DevExpress.XtraBars.BarButtonItem ctxBarFactoryNode_RemoveBarRequest;
        private DevExpress.XtraBars.PopupMenu ctxProjectNode;
        private DevExpress.XtraBars.PopupMenu ctxInstrumentNode;
        private DevExpress.XtraBars.PopupMenu ctxMarketDataNode;
        private DevExpress.XtraBars.PopupMenu ctxBarFactoryNode;
        private TreeListBase trvEditor;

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
            this.images = new System.Windows.Forms.ImageList(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ctxProjectNode_AddInstrument = new DevExpress.XtraBars.BarButtonItem();
            this.ctxInstrumentNode_RemoveInstrument = new DevExpress.XtraBars.BarButtonItem();
            this.ctxMarketDataNode_AddBarRequest = new DevExpress.XtraBars.BarButtonItem();
            this.ctxBarFactoryNode_AddInstrument = new DevExpress.XtraBars.BarButtonItem();
            this.ctxBarFactoryNode_RemoveBarRequest = new DevExpress.XtraBars.BarButtonItem();
            this.ctxProjectNode = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ctxInstrumentNode = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ctxMarketDataNode = new DevExpress.XtraBars.PopupMenu(this.components);
            this.ctxBarFactoryNode = new DevExpress.XtraBars.PopupMenu(this.components);
            this.trvEditor = new BrireTo.Controls.TreeListBase();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxProjectNode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxInstrumentNode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxMarketDataNode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxBarFactoryNode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trvEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // images
            // 
            this.images.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.images.ImageSize = new System.Drawing.Size(16, 16);
            this.images.TransparentColor = System.Drawing.Color.Empty;
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ctxProjectNode_AddInstrument,
            this.ctxInstrumentNode_RemoveInstrument,
            this.ctxMarketDataNode_AddBarRequest,
            this.ctxBarFactoryNode_AddInstrument,
            this.ctxBarFactoryNode_RemoveBarRequest});
            this.barManager1.MaxItemId = 5;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(209, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 319);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(209, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 319);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(209, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 319);
            // 
            // ctxProjectNode_AddInstrument
            // 
            this.ctxProjectNode_AddInstrument.AccessibleName = "ctxProjectNode_AddInstrument";
            this.ctxProjectNode_AddInstrument.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxProjectNode_AddInstrument.Caption = "Add Instrument";
            this.ctxProjectNode_AddInstrument.Hint = null;
            this.ctxProjectNode_AddInstrument.Id = 0;
            this.ctxProjectNode_AddInstrument.Name = "ctxProjectNode_AddInstrument";
            this.ctxProjectNode_AddInstrument.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxProjectNode_AddInstrument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxProjectNode_AddInstrument_ItemClick);
            // 
            // ctxInstrumentNode_RemoveInstrument
            // 
            this.ctxInstrumentNode_RemoveInstrument.AccessibleName = "ctxInstrumentNode_RemoveInstrument";
            this.ctxInstrumentNode_RemoveInstrument.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxInstrumentNode_RemoveInstrument.Caption = "Remove";
            this.ctxInstrumentNode_RemoveInstrument.Hint = null;
            this.ctxInstrumentNode_RemoveInstrument.Id = 1;
            this.ctxInstrumentNode_RemoveInstrument.ImageOptions.SvgImage = global::BrireTo.Controls.Properties.Resources.delete_outline;
            this.ctxInstrumentNode_RemoveInstrument.Name = "ctxInstrumentNode_RemoveInstrument";
            this.ctxInstrumentNode_RemoveInstrument.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxInstrumentNode_RemoveInstrument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxRemoveInstrument_RemoveInstrument_ItemClick);
            // 
            // ctxMarketDataNode_AddBarRequest
            // 
            this.ctxMarketDataNode_AddBarRequest.AccessibleName = "ctxMarketDataNode_AddBarRequest";
            this.ctxMarketDataNode_AddBarRequest.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxMarketDataNode_AddBarRequest.Caption = "Add Bar Request";
            this.ctxMarketDataNode_AddBarRequest.Hint = null;
            this.ctxMarketDataNode_AddBarRequest.Id = 2;
            this.ctxMarketDataNode_AddBarRequest.Name = "ctxMarketDataNode_AddBarRequest";
            this.ctxMarketDataNode_AddBarRequest.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxMarketDataNode_AddBarRequest.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxMarketDataNode_AddBarRequest_ItemClick);
            // 
            // ctxBarFactoryNode_AddInstrument
            // 
            this.ctxBarFactoryNode_AddInstrument.AccessibleName = "ctxBarFactoryNode_AddInstrument";
            this.ctxBarFactoryNode_AddInstrument.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxBarFactoryNode_AddInstrument.Caption = "Add Instrument";
            this.ctxBarFactoryNode_AddInstrument.Hint = null;
            this.ctxBarFactoryNode_AddInstrument.Id = 3;
            this.ctxBarFactoryNode_AddInstrument.Name = "ctxBarFactoryNode_AddInstrument";
            this.ctxBarFactoryNode_AddInstrument.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxBarFactoryNode_AddInstrument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxBarFactoryNode_AddInstrument_ItemClick);
            // 
            // ctxBarFactoryNode_RemoveBarRequest
            // 
            this.ctxBarFactoryNode_RemoveBarRequest.AccessibleName = "ctxBarFactoryNode_RemoveBarRequest";
            this.ctxBarFactoryNode_RemoveBarRequest.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.ctxBarFactoryNode_RemoveBarRequest.Caption = "Remove Bar Request";
            this.ctxBarFactoryNode_RemoveBarRequest.Hint = null;
            this.ctxBarFactoryNode_RemoveBarRequest.Id = 4;
            this.ctxBarFactoryNode_RemoveBarRequest.ImageOptions.SvgImage = global::BrireTo.Controls.Properties.Resources.delete_outline;
            this.ctxBarFactoryNode_RemoveBarRequest.Name = "ctxBarFactoryNode_RemoveBarRequest";
            this.ctxBarFactoryNode_RemoveBarRequest.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ctxBarFactoryNode_RemoveBarRequest.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxBarFactoryNode_RemoveBarRequest_ItemClick);
            // 
            // ctxProjectNode
            // 
            this.ctxProjectNode.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxProjectNode_AddInstrument)});
            this.ctxProjectNode.Manager = this.barManager1;
            this.ctxProjectNode.Name = "ctxProjectNode";
            // 
            // ctxInstrumentNode
            // 
            this.ctxInstrumentNode.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxInstrumentNode_RemoveInstrument)});
            this.ctxInstrumentNode.Manager = this.barManager1;
            this.ctxInstrumentNode.Name = "ctxInstrumentNode";
            // 
            // ctxMarketDataNode
            // 
            this.ctxMarketDataNode.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxMarketDataNode_AddBarRequest)});
            this.ctxMarketDataNode.Manager = this.barManager1;
            this.ctxMarketDataNode.Name = "ctxMarketDataNode";
            // 
            // ctxBarFactoryNode
            // 
            this.ctxBarFactoryNode.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxBarFactoryNode_AddInstrument),
            new DevExpress.XtraBars.LinkPersistInfo(this.ctxBarFactoryNode_RemoveBarRequest, true)});
            this.ctxBarFactoryNode.Manager = this.barManager1;
            this.ctxBarFactoryNode.Name = "ctxBarFactoryNode";
            // 
            // trvEditor
            // 
            this.trvEditor.DefaultColumnCaption = "Text";
            this.trvEditor.DefaultColumnVisible = true;
            this.trvEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvEditor.Location = new System.Drawing.Point(0, 0);
            this.trvEditor.MenuManager = this.barManager1;
            this.trvEditor.Name = "trvEditor";
            this.trvEditor.OptionsBehavior.Editable = false;
            this.trvEditor.OptionsMenu.ShowExpandCollapseItems = false;
            this.trvEditor.OptionsSelection.SelectNodesOnRightClick = true;
            this.trvEditor.OptionsView.ShowColumns = false;
            this.trvEditor.OptionsView.ShowIndicator = false;
            this.trvEditor.SelectedNode = null;
            this.trvEditor.Size = new System.Drawing.Size(209, 319);
            this.trvEditor.TabIndex = 5;
            this.trvEditor.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.trvEditor_AfterFocusNode);
            this.trvEditor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.trvEditor_MouseClick);
            this.trvEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trvEditor_KeyDown);
            // 
            // ScenarioEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.trvEditor);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ScenarioEditor";
            this.Size = new System.Drawing.Size(209, 319);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxProjectNode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxInstrumentNode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxMarketDataNode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctxBarFactoryNode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trvEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
