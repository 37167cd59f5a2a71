namespace BrireTo.Controls.Orders
{
	partial class BaseOrderList
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraGrid.GridControl grcOrders;
		private DevExpress.XtraGrid.Views.Grid.GridView grvOrders;
		private DevExpress.Data.UnboundSource dsOrders;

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
			this.components = new System.ComponentModel.Container();
			DevExpress.XtraGrid.Columns.GridColumn columnOrderId;
			DevExpress.XtraGrid.Columns.GridColumn columnDateTime;
			DevExpress.XtraGrid.Columns.GridColumn columnInstrument;
			DevExpress.XtraGrid.Columns.GridColumn columnSide;
			DevExpress.XtraGrid.Columns.GridColumn columnType;
			DevExpress.XtraGrid.Columns.GridColumn columnPrice;
			DevExpress.XtraGrid.Columns.GridColumn columnStopPrice;
			DevExpress.XtraGrid.Columns.GridColumn columnQty;
			DevExpress.XtraGrid.Columns.GridColumn columnCumQty;
			DevExpress.XtraGrid.Columns.GridColumn columnLeavesQty;
			DevExpress.XtraGrid.Columns.GridColumn columnStatus;
			DevExpress.XtraGrid.Columns.GridColumn columnText;
			DevExpress.XtraGrid.Columns.GridColumn columnClientId;
			DevExpress.XtraGrid.Columns.GridColumn columnClientName;
			DevExpress.XtraGrid.Columns.GridColumn columnAvgPx;
			DevExpress.XtraGrid.Columns.GridColumn columnCommission;
			DevExpress.Data.UnboundSourceProperty propertyOrderId = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyDateTime = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyInstrument = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertySide = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyType = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyPrice = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyStopPrice = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyQty = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyCumQty = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyLeavesQty = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyStatus = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyText = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyClientId = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyClientName = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyAvgPx = new DevExpress.Data.UnboundSourceProperty();
			DevExpress.Data.UnboundSourceProperty propertyCommission = new DevExpress.Data.UnboundSourceProperty();
			this.grcOrders = new DevExpress.XtraGrid.GridControl();
			this.dsOrders = new DevExpress.Data.UnboundSource(this.components);
			this.grvOrders = new DevExpress.XtraGrid.Views.Grid.GridView();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			columnOrderId = new DevExpress.XtraGrid.Columns.GridColumn();
			columnDateTime = new DevExpress.XtraGrid.Columns.GridColumn();
			columnInstrument = new DevExpress.XtraGrid.Columns.GridColumn();
			columnSide = new DevExpress.XtraGrid.Columns.GridColumn();
			columnType = new DevExpress.XtraGrid.Columns.GridColumn();
			columnPrice = new DevExpress.XtraGrid.Columns.GridColumn();
			columnStopPrice = new DevExpress.XtraGrid.Columns.GridColumn();
			columnQty = new DevExpress.XtraGrid.Columns.GridColumn();
			columnCumQty = new DevExpress.XtraGrid.Columns.GridColumn();
			columnLeavesQty = new DevExpress.XtraGrid.Columns.GridColumn();
			columnStatus = new DevExpress.XtraGrid.Columns.GridColumn();
			columnText = new DevExpress.XtraGrid.Columns.GridColumn();
			columnClientId = new DevExpress.XtraGrid.Columns.GridColumn();
			columnClientName = new DevExpress.XtraGrid.Columns.GridColumn();
			columnAvgPx = new DevExpress.XtraGrid.Columns.GridColumn();
			columnCommission = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)(this.grcOrders)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dsOrders)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grvOrders)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(131, 6);
			// 
			// columnOrderId
			// 
			columnOrderId.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			columnOrderId.FieldName = "OrderId";
			columnOrderId.MinWidth = 25;
			columnOrderId.Name = "columnOrderId";
			columnOrderId.Visible = true;
			columnOrderId.VisibleIndex = 0;
			columnOrderId.Width = 94;
			// 
			// columnClientId
			// 
			columnClientId.FieldName = "ClientId";
			columnClientId.MinWidth = 25;
			columnClientId.Name = "columnClientId";
			columnClientId.Visible = true;
			columnClientId.VisibleIndex = 1;
			columnClientId.Width = 94;
			// 
			// columnClientName
			// 
			columnClientName.FieldName = "ClientName";
			columnClientName.MinWidth = 25;
			columnClientName.Name = "columnClientName";
			columnClientName.Visible = true;
			columnClientName.VisibleIndex = 2;
			columnClientName.Width = 94;
			// 
			// columnDateTime
			// 
			columnDateTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			columnDateTime.FieldName = "DateTime";
			columnDateTime.MinWidth = 25;
			columnDateTime.Name = "columnDateTime";
			columnDateTime.Visible = true;
			columnDateTime.VisibleIndex = 3;
			columnDateTime.Width = 94;
			// 
			// columnInstrument
			// 
			columnInstrument.FieldName = "Instrument";
			columnInstrument.MinWidth = 25;
			columnInstrument.Name = "columnInstrument";
			columnInstrument.Visible = true;
			columnInstrument.VisibleIndex = 4;
			columnInstrument.Width = 94;
			// 
			// columnSide
			// 
			columnSide.FieldName = "Side";
			columnSide.MinWidth = 25;
			columnSide.Name = "columnSide";
			columnSide.Visible = true;
			columnSide.VisibleIndex = 5;
			columnSide.Width = 94;
			// 
			// columnType
			// 
			columnType.FieldName = "Type";
			columnType.MinWidth = 25;
			columnType.Name = "columnType";
			columnType.Visible = true;
			columnType.VisibleIndex = 6;
			columnType.Width = 94;
			// 
			// columnPrice
			// 
			columnPrice.FieldName = "Price";
			columnPrice.MinWidth = 25;
			columnPrice.Name = "columnPrice";
			columnPrice.Visible = true;
			columnPrice.VisibleIndex = 7;
			columnPrice.Width = 94;
			// 
			// columnAvgPx
			// 
			columnAvgPx.FieldName = "AvgPx";
			columnAvgPx.MinWidth = 25;
			columnAvgPx.Name = "columnAvgPx";
			columnAvgPx.Visible = true;
			columnAvgPx.VisibleIndex = 8;
			columnAvgPx.Width = 94;
			// 
			// columnStopPrice
			// 
			columnStopPrice.FieldName = "StopPrice";
			columnStopPrice.MinWidth = 25;
			columnStopPrice.Name = "columnStopPrice";
			columnStopPrice.Visible = true;
			columnStopPrice.VisibleIndex = 9;
			columnStopPrice.Width = 94;
			// 
			// columnQty
			// 
			columnQty.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			columnQty.FieldName = "Qty";
			columnQty.MinWidth = 25;
			columnQty.Name = "columnQty";
			columnQty.Visible = true;
			columnQty.VisibleIndex = 10;
			columnQty.Width = 94;
			// 
			// columnCumQty
			// 
			columnCumQty.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			columnCumQty.FieldName = "CumQty";
			columnCumQty.MinWidth = 25;
			columnCumQty.Name = "columnCumQty";
			columnCumQty.Visible = true;
			columnCumQty.VisibleIndex = 11;
			columnCumQty.Width = 94;
			// 
			// columnLeavesQty
			// 
			columnLeavesQty.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			columnLeavesQty.FieldName = "LeavesQty";
			columnLeavesQty.MinWidth = 25;
			columnLeavesQty.Name = "columnLeavesQty";
			columnLeavesQty.Visible = true;
			columnLeavesQty.VisibleIndex = 12;
			columnLeavesQty.Width = 94;
			// 
			// columnStatus
			// 
			columnStatus.FieldName = "Status";
			columnStatus.MinWidth = 25;
			columnStatus.Name = "columnStatus";
			columnStatus.Visible = true;
			columnStatus.VisibleIndex = 13;
			columnStatus.Width = 94;
			// 
			// columnText
			// 
			columnText.FieldName = "Text";
			columnText.MinWidth = 25;
			columnText.Name = "columnText";
			columnText.Visible = true;
			columnText.VisibleIndex = 14;
			columnText.Width = 94;
			// 
			// columnCommission
			// 
			columnCommission.FieldName = "Commission";
			columnCommission.MinWidth = 25;
			columnCommission.Name = "columnCommission";
			columnCommission.Visible = true;
			columnCommission.VisibleIndex = 15;
			columnCommission.Width = 94;
			// 
			// grcOrders
			// 
			this.grcOrders.DataSource = this.dsOrders;
			this.grcOrders.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grcOrders.Location = new System.Drawing.Point(0, 0);
			this.grcOrders.MainView = this.grvOrders;
			this.grcOrders.Name = "grcOrders";
			this.grcOrders.Size = new System.Drawing.Size(998, 441);
			this.grcOrders.TabIndex = 0;
			this.grcOrders.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.grvOrders});
			// 
			// dsOrders
			// 
			propertyOrderId.DisplayName = "#";
			propertyOrderId.Name = "OrderId";
			propertyDateTime.DisplayName = "DateTime";
			propertyDateTime.Name = "DateTime";
			propertyInstrument.DisplayName = "Instrument";
			propertyInstrument.Name = "Instrument";
			propertySide.DisplayName = "Side";
			propertySide.Name = "Side";
			propertyType.DisplayName = "Type";
			propertyType.Name = "Type";
			propertyPrice.DisplayName = "Price";
			propertyPrice.Name = "Price";
			propertyStopPrice.DisplayName = "StopPrice";
			propertyStopPrice.Name = "StopPrice";
			propertyQty.DisplayName = "Qty";
			propertyQty.Name = "Qty";
			propertyCumQty.DisplayName = "CumQty";
			propertyCumQty.Name = "CumQty";
			propertyLeavesQty.DisplayName = "LeavesQty";
			propertyLeavesQty.Name = "LeavesQty";
			propertyStatus.DisplayName = "Status";
			propertyStatus.Name = "Status";
			propertyText.DisplayName = "Text";
			propertyText.Name = "Text";
			propertyClientId.DisplayName = "ClientId";
			propertyClientId.Name = "ClientId";
			propertyClientName.DisplayName = "ClientName";
			propertyClientName.Name = "ClientName";
			propertyAvgPx.DisplayName = "AvgPx";
			propertyAvgPx.Name = "AvgPx";
			propertyCommission.DisplayName = "Commission";
			propertyCommission.Name = "Commission";
			this.dsOrders.Properties.Add(propertyOrderId);
			this.dsOrders.Properties.Add(propertyClientId);
			this.dsOrders.Properties.Add(propertyClientName);
			this.dsOrders.Properties.Add(propertyDateTime);
			this.dsOrders.Properties.Add(propertyInstrument);
			this.dsOrders.Properties.Add(propertySide);
			this.dsOrders.Properties.Add(propertyType);
			this.dsOrders.Properties.Add(propertyPrice);
			this.dsOrders.Properties.Add(propertyAvgPx);
			this.dsOrders.Properties.Add(propertyStopPrice);
			this.dsOrders.Properties.Add(propertyQty);
			this.dsOrders.Properties.Add(propertyCumQty);
			this.dsOrders.Properties.Add(propertyLeavesQty);
			this.dsOrders.Properties.Add(propertyStatus);
			this.dsOrders.Properties.Add(propertyText);
			this.dsOrders.Properties.Add(propertyCommission);
			this.dsOrders.ValueNeeded += new System.EventHandler<DevExpress.Data.UnboundSourceValueNeededEventArgs>(this.dsOrders_ValueNeeded);
			// 
			// grvOrders
			// 
			this.grvOrders.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			columnOrderId,
			columnClientId,
			columnClientName,
			columnDateTime,
			columnInstrument,
			columnSide,
			columnType,
			columnPrice,
			columnAvgPx,
			columnStopPrice,
			columnQty,
			columnCumQty,
			columnLeavesQty,
			columnStatus,
			columnText,
			columnCommission});
			this.grvOrders.GridControl = this.grcOrders;
			this.grvOrders.Name = "grvOrders";
			this.grvOrders.OptionsDetail.DetailMode = DevExpress.XtraGrid.Views.Grid.DetailMode.Embedded;
			this.grvOrders.OptionsDetail.ShowDetailTabs = false;
			this.grvOrders.OptionsDetail.ShowEmbeddedDetailIndent = DevExpress.Utils.DefaultBoolean.True;
			this.grvOrders.OptionsBehavior.Editable = false;
			this.grvOrders.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.grvOrders.OptionsView.EnableAppearanceEvenRow = true;
			this.grvOrders.OptionsView.ShowAutoFilterRow = true;
			this.grvOrders.OptionsView.ShowGroupPanel = false;
			this.grvOrders.OptionsView.ShowIndicator = false;
			this.grvOrders.OptionsSelection.MultiSelect = true;
			this.grvOrders.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
			this.grvOrders.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
			this.grvOrders.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.True;
			this.grvOrders.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			this.grvOrders.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
			this.grvOrders.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
			this.grvOrders.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
			this.grvOrders.OptionsClipboard.AllowHtmlFormat = DevExpress.Utils.DefaultBoolean.False;
			this.grvOrders.OptionsSelection.EnableAppearanceHotTrackedRow = DevExpress.Utils.DefaultBoolean.True;
			this.grvOrders.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.grvOrders.OptionsSelection.EnableAppearanceFocusedRow = true;
			this.grvOrders.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.grvOrders_PopupMenuShowing);
			this.grvOrders.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.gridView1_MasterRowEmpty);
			this.grvOrders.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gridView1_MasterRowGetChildList);
			this.grvOrders.MasterRowGetRelationName += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(this.gridView1_MasterRowGetRelationName);
			this.grvOrders.MasterRowGetRelationCount += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationCountEventHandler(this.gridView1_MasterRowGetRelationCount);
			// 
			// BaseOrderList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grcOrders);
			this.Name = "OrderList";
			this.Size = new System.Drawing.Size(998, 441);
			((System.ComponentModel.ISupportInitialize)(this.grcOrders)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dsOrders)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grvOrders)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
