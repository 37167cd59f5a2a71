/*
 * A WinForms control shows one persistent portfolio on five tabs: composition, transactions,
 * account transactions, performance and statistics. A DataRow subclass formats a portfolio's
 * figures into eight text columns. Init must run first: it registers as a message-queue reader,
 * takes the model from the framework's persistent portfolio manager, subscribes to five manager
 * events and resets the tabs. Each event handler moves itself to the UI thread and passes its data
 * to one tab. UpdateGUI drains the queued messages, resets on type 99, then refreshes every tab,
 * and OnClosing undoes the subscriptions and the reader registration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting;

using BrireTo;
using BrireTo.Controls.TradingTools;
using BrireTo.ExcelLib;
using BrireTo.PersistentPortfolio;

namespace BrireTo.Controls.PersistentPortfolios
{
	/// <summary>
	/// Typed-table row whose columns 0 to 7 hold a portfolio's currency name and seven figures as
	/// formatted strings. The owning table needs at least eight columns, and SetPortfolio must run
	/// before Update because Update reads Portfolio.
	/// </summary>
	public class PortfolioValueViewItem : System.Data.DataRow
	{
		public PortfolioModel Portfolio { get; private set; }

		/// <summary>
		/// The builder comes from the DataTable that creates the row, so rows are obtained through
		/// that table and not built directly.
		/// </summary>
		public PortfolioValueViewItem(System.Data.DataRowBuilder builder)
			: base(builder)
		{

		}

		public void SetPortfolio(PortfolioModel portfolio)
		{
			Portfolio = portfolio;
			// Fills the columns at once, so a row is never left holding a portfolio with blank
			// cells.
			Update();
		}

		public void Update()
		{
			this[0] = Portfolio.CurrencyName;
			// Grouping separators, two fixed decimals and up to sixteen optional ones: 1234.5
			// gives "1,234.50", 1234.5678 gives "1,234.5678", and zero gives "0.00".
			this[1] = Portfolio.Exposure.ToString("###,###,###,##0.00################");
			this[2] = Portfolio.PositionValue.ToString("###,###,###,##0.00################");
			this[3] = Portfolio.Equity.ToString("###,###,###,##0.00################");
			this[4] = Portfolio.Balance.ToString("###,###,###,##0.00################");
			this[5] = Portfolio.UPnL.ToString("###,###,###,##0.00################");
			this[6] = Portfolio.MarginUsed.ToString("###,###,###,##0.00################");
			this[7] = Portfolio.MarginAvailable.ToString("###,###,###,##0.00################");
		}
	}

	public class PersistentPortfolio : FrameworkControl
	{
		/// <summary>
		/// Settings key behind ShowEmptyPositions. It reads as false when the key is absent.
		/// </summary>
		const string KEY_SHOW_EMPTY_POSITIONS = "PortfolioComposition_ShowEmptyPositions";

		/// <summary>
		/// Returns whatever UpdatePropertyObject last stored. It is null until that runs.
		/// </summary>
		public override object PropertyObject { get { return propertyObject; } }

		public bool IsLive
		{
			get;
			set;
		}

		internal ControlSettings Settings { get { return settings; } }

		/// <summary>
		/// Raised only by relaying the composition tab's own new-order event.
		/// </summary>
		public event Action<NewOrderFormEventArgs> OnNewOrderForm;

		private object propertyObject = null;

		internal string PortfolioName { get; private set; }
		/// <summary>
		/// Looked up lazily by PortfolioName in UpdateGUI. While it is null, UpdateGUI returns
		/// without refreshing anything.
		/// </summary>
		internal Portfolio LivePortfolio { get; private set; }

		internal BrireTo.PersistentPortfolio.PortfolioModel PortfolioModel { get; private set; }

		/// <summary>
		/// Queue this control reads as a registered reader. DequeueAll(this) returns only the items
		/// pending for this reader.
		/// </summary>
		private PermanentQueue<Event> messageQueue;


		public PersistentPortfolio()
		{
			InitializeComponent();

			// Rebuilt so the images sit at indices 0, 1 and 2 in the order collapsed, expanded,
			// empty.
			imgStates.Images.Clear();
			imgStates.Images.Add((Image)Properties.Resources.collapsed);
			imgStates.Images.Add((Image)Properties.Resources.expanded);
			imgStates.Images.Add((Image)Properties.Resources.empty);
		}

		internal bool ShowEmptyPositions
		{
			get { return settings.GetBooleanValue(KEY_SHOW_EMPTY_POSITIONS, false); }
			set { settings.SetValue(KEY_SHOW_EMPTY_POSITIONS, value); }
		}

		public void Init(PermanentQueue<Event> messages)
		{
			// Runs the base two-argument Init when no framework is set yet, since the lines below
			// dereference framework.
			if (framework == null)
				Init(null, null);
			messageQueue = messages;
			// Registration must come before UpdateGUI calls DequeueAll(this) for this reader.
			messages.AddReader(this);

			// Name later used to find the live portfolio in the framework's portfolio manager.
			PortfolioName = "Account";
			PortfolioModel = framework.PersistentPortfolioManager.Portfolio;

			framework.PersistentPortfolioManager.PersistentPortfolio += PersistentPortfolioManager_PersistentPortfolio;
			framework.PersistentPortfolioManager.TransactionList += PersistentPortfolioManager_TransactionList;
            framework.PersistentPortfolioManager.AccountTransactionList += PersistentPortfolioManager_AccountTransactionList;
            framework.PersistentPortfolioManager.PortfolioPerformanceRecordList += PersistentPortfolioManager_PortfolioPerformanceRecordList;
			framework.PersistentPortfolioManager.PortfolioStatistics += PersistentPortfolioManager_PortfolioStatistics;

			composition.OnNewOrderForm += Composition_OnNewOrderForm;

			// Runs last, so every tab initialises against the model and settings assigned above.
			Reset();
		}

		/// <summary>
		/// Syncs the menu check mark with the stored setting, then re-initialises every tab with
		/// this control as owner. It runs from Init, on a FullState event and on a queued type-99
		/// message.
		/// </summary>
		private void Reset()
		{
			ctxSettings_ShowEmptyPositions.Checked = ShowEmptyPositions;

			composition.OnInit(this);
			transactions.OnInit(this);
            accountTransactions.OnInit(this);
            performance.OnInit(this);
			statistics.OnInit(this);
		}

		protected override void OnClosing(CancelEventArgs args)
		{
			// Detaches exactly the five handlers attached in Init, so the manager stops calling
			// into a closed control.
			framework.PersistentPortfolioManager.PersistentPortfolio -= PersistentPortfolioManager_PersistentPortfolio;
			framework.PersistentPortfolioManager.TransactionList -= PersistentPortfolioManager_TransactionList;
			framework.PersistentPortfolioManager.AccountTransactionList -= PersistentPortfolioManager_AccountTransactionList;
			framework.PersistentPortfolioManager.PortfolioPerformanceRecordList -= PersistentPortfolioManager_PortfolioPerformanceRecordList;
			framework.PersistentPortfolioManager.PortfolioStatistics -= PersistentPortfolioManager_PortfolioStatistics;

			messageQueue.RemoveReader(this);
		}


		private void PersistentPortfolioManager_PersistentPortfolio(object sender, PersistentPortfolioEventArgs args)
		{
			// When the framework is not in simulation and updates are globally suspended, the
			// event is dropped, not deferred. In simulation it is always handled.
			if (framework.Mode != FrameworkMode.Simulation && FrameworkControl.UpdatedSuspened)
				return;

			if (InvokeRequired)
			{
				// Invoke blocks the raising thread and re-enters this handler on the UI thread.
				// There InvokeRequired is false, so the switch runs.
				Invoke(new Action(() => PersistentPortfolioManager_PersistentPortfolio(sender, args)));
				return;
			}

			// Any change type other than the three listed is ignored.
			switch (args.Type)
			{
				case PortfolioChangesType.FullState:
					{
						Reset();
					}
					break;

				case PortfolioChangesType.PositionUpdated:
					{
						PositionModel item = args.Position;
						composition.UpdatePosition(item);
					}
					break;

				case PortfolioChangesType.PositionClosed:
					{
						// A closed position goes through the same UpdatePosition call as an
						// updated one.
						PositionModel item = args.Position;
						composition.UpdatePosition(item);
					}
					break;
			}
		}


		private void PersistentPortfolioManager_TransactionList(object sender, BrireTo.PersistentPortfolio.TransactionListEventArgs args)
		{
			if (framework.Mode != FrameworkMode.Simulation && FrameworkControl.UpdatedSuspened)
				return;

			if (InvokeRequired)
			{
				Invoke(new Action(() => PersistentPortfolioManager_TransactionList(sender, args)));
				return;
			}

			// Same suspend check and thread marshalling as the portfolio handler above; only the
			// target tab differs.
			transactions.AddTransactions(args.Transactions);
		}

        private void PersistentPortfolioManager_AccountTransactionList(object sender, BrireTo.PersistentPortfolio.AccountTransactionListEventArgs args)
        {
            if (framework.Mode != FrameworkMode.Simulation && FrameworkControl.UpdatedSuspened)
                return;

            if (InvokeRequired)
            {
                Invoke(new Action(() => PersistentPortfolioManager_AccountTransactionList(sender, args)));
                return;
            }

            accountTransactions.AddTransactions(args.AccountTransactions);
        }

        private void PersistentPortfolioManager_PortfolioPerformanceRecordList(object sender, BrireTo.PersistentPortfolio.PortfolioPerformanceRecordListEventArgs args)
        {
            if (framework.Mode != FrameworkMode.Simulation && FrameworkControl.UpdatedSuspened)
                return;

            if (InvokeRequired)
            {
                Invoke(new Action(() => PersistentPortfolioManager_PortfolioPerformanceRecordList(sender, args)));
                return;
            }

            performance.AddRecords(args.Records);
        }

		private void PersistentPortfolioManager_PortfolioStatistics(object sender, BrireTo.PersistentPortfolio.PortfolioStatisticsResultListEventArgs args)
		{
			if (framework.Mode != FrameworkMode.Simulation && FrameworkControl.UpdatedSuspened)
				return;

			if (InvokeRequired)
			{
				Invoke(new Action(() => PersistentPortfolioManager_PortfolioStatistics(sender, args)));
				return;
			}

			statistics.AddStatistics(args.PortfolioStatisticsResults);
		}

		public void UpdateGUI()
		{
			if (framework.Mode != FrameworkMode.Simulation && FrameworkControl.UpdatedSuspened)
				return;

			if (LivePortfolio == null)
			{
				// Once found, the portfolio is cached, so the lookup repeats only while it is
				// still missing.
				LivePortfolio = Framework.Current.PortfolioManager[PortfolioName];
				if (LivePortfolio == null)
					return;
			}

			// get all pending updates
			var updates = messageQueue.DequeueAll(this);
			// A null result is treated as nothing pending.
			if (updates != null)
			{
				foreach (var item in updates)
				{
					switch (item.TypeId)
					{
						// Type 99 is the only message acted on. Others are dequeued and discarded,
						// and several 99s in one batch reset several times.
						case 99:
							{
								Reset();
							}
							break;
					}
				}
			}

			// Tabs refresh after any reset, so they draw from freshly initialised state.
			composition.UpdateGUI();
			transactions.UpdateGUI();
			accountTransactions.UpdateGUI();
			performance.UpdateGUI();
			statistics.UpdateGUI();
		}

		public void UpdatePropertyObject(object obj, bool focus)
		{
			// Assigned first, so PropertyObject already returns obj when OnShowProperties runs.
			propertyObject = obj;
			OnShowProperties(focus);
		}

		private void lblSettings_MouseClick(object sender, MouseEventArgs e)
		{
			popupMenu1.ShowPopup(MousePosition);
		}

		private void ctxSettings_ShowEmptyPositions_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Checked already holds the new state when ItemClick fires.
			var item = (BarCheckItem)e.Item;

			ShowEmptyPositions = item.Checked;
			// Only the composition tab is re-initialised, since it is the only tab given the
			// changed setting here.
			composition.OnInit(this);
		}

		internal void OnSendOrderInternal(Order order)
		{
			var provider = (IExecutionProvider)framework.ProviderManager.GetExecutionProvider(47);
			// Without execution provider 47, or when it is not Connected, the order is dropped
			// silently and nothing is raised.
			if (provider == null || provider.Status != ProviderStatus.Connected)
				return;

			if (provider != null)
			{
				order.Provider = provider;
				order.ProviderId = provider.Id;
				framework.OrderManager.Send(order);
			}
		}

		internal void RequestTransactions(DateTime dt1, DateTime dt2)
		{
			var provider = (Provider)framework.ProviderManager.GetProvider(47);

			// Command 42 carries the range start at index 0 and the end at index 1. The sibling
			// requests below follow the same layout with commands 43 and 45.
			Command_ cmd = new Command_(42);
			cmd[0] = dt1;
			cmd[1] = dt2;

			provider.Send(cmd);
		}

		internal void RequestAccountTransactions(DateTime dt1, DateTime dt2)
		{
			var provider = (Provider)framework.ProviderManager.GetProvider(47);

			Command_ cmd = new Command_(43);
			cmd[0] = dt1;
			cmd[1] = dt2;

			provider.Send(cmd);
		}

		internal void RequestPortfolioPerformance(DateTime dt1, DateTime dt2)
		{
			var provider = (Provider)framework.ProviderManager.GetProvider(47);

			Command_ cmd = new Command_(45);
			cmd[0] = dt1;
			cmd[1] = dt2;

			provider.Send(cmd);
		}

		internal void RequestStatistics()
		{
			var provider = (Provider)framework.ProviderManager.GetProvider(47);

			// Command 44 is sent with no arguments.
			Command_ cmd = new Command_(44);
			provider.Send(cmd);
		}

		private void Composition_OnNewOrderForm(NewOrderFormEventArgs obj)
		{
			// The null-conditional call means the relay does nothing while no one has subscribed.
			OnNewOrderForm?.Invoke(obj);
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ImageList imgStates;
		private DevExpress.XtraBars.Navigation.TabPane tabPane1;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage1;
		private Composition composition;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage2;
		private PerformanceWindow performance;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage3;
		private Statistics statistics;
		private DevExpress.XtraEditors.LabelControl lblSettings;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.PopupMenu popupMenu1;
		private DevExpress.XtraBars.BarCheckItem ctxSettings_ShowEmptyPositions;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage6;
		private Transactions transactions;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tabNavigationPage7;
		private AccountTransactions accountTransactions;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated layout. The tabs display in Pages.AddRange order: Composition,
		/// Transactions, Account Transactions, Performance, Statistics, not the order they were
		/// added to Controls.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imgStates = new System.Windows.Forms.ImageList(this.components);
			this.tabPane1 = new DevExpress.XtraBars.Navigation.TabPane();
			this.tabNavigationPage1 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
			this.composition = new Composition();
			this.tabNavigationPage2 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
			this.performance = new PerformanceWindow();
			this.tabNavigationPage3 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
			this.statistics = new Statistics();
			this.tabNavigationPage6 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
			this.transactions = new Transactions();
			this.tabNavigationPage7 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
			this.accountTransactions = new AccountTransactions();
			this.lblSettings = new DevExpress.XtraEditors.LabelControl();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.ctxSettings_ShowEmptyPositions = new DevExpress.XtraBars.BarCheckItem();
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
			((System.ComponentModel.ISupportInitialize)(this.tabPane1)).BeginInit();
			this.tabPane1.SuspendLayout();
			this.tabNavigationPage1.SuspendLayout();
			this.tabNavigationPage2.SuspendLayout();
			this.tabNavigationPage3.SuspendLayout();
			this.tabNavigationPage6.SuspendLayout();
			this.tabNavigationPage7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			this.SuspendLayout();
			// 
			// imgStates
			// 
			this.imgStates.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imgStates.ImageSize = new System.Drawing.Size(16, 16);
			this.imgStates.TransparentColor = System.Drawing.Color.Empty;
			// 
			// tabPane1
			// 
			this.tabPane1.Controls.Add(this.tabNavigationPage1);
			this.tabPane1.Controls.Add(this.tabNavigationPage2);
			this.tabPane1.Controls.Add(this.tabNavigationPage3);
			this.tabPane1.Controls.Add(this.tabNavigationPage6);
			this.tabPane1.Controls.Add(this.tabNavigationPage7);
			this.tabPane1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPane1.Location = new System.Drawing.Point(0, 0);
			this.tabPane1.Name = "tabPane1";
			this.tabPane1.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
			this.tabNavigationPage1,
			this.tabNavigationPage6,
			this.tabNavigationPage7,
			this.tabNavigationPage2,
			this.tabNavigationPage3});
			this.tabPane1.RegularSize = new System.Drawing.Size(814, 547);
			this.tabPane1.SelectedPage = this.tabNavigationPage1;
			this.tabPane1.Size = new System.Drawing.Size(814, 547);
			this.tabPane1.TabIndex = 5;
			this.tabPane1.Text = "tabPane1";
			// 
			// tabNavigationPage1
			// 
			this.tabNavigationPage1.Caption = "Composition";
			this.tabNavigationPage1.Controls.Add(this.composition);
			this.tabNavigationPage1.Name = "tabNavigationPage1";
			this.tabNavigationPage1.Size = new System.Drawing.Size(814, 506);
			// 
			// composition
			// 
			this.composition.Dock = System.Windows.Forms.DockStyle.Fill;
			this.composition.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.composition.Location = new System.Drawing.Point(0, 0);
			this.composition.Margin = new System.Windows.Forms.Padding(4);
			this.composition.Name = "composition";
			this.composition.Size = new System.Drawing.Size(814, 506);
			this.composition.TabIndex = 1;
			// 
			// tabNavigationPage2
			// 
			this.tabNavigationPage2.Caption = "Performance";
			this.tabNavigationPage2.Controls.Add(this.performance);
			this.tabNavigationPage2.Name = "tabNavigationPage2";
			this.tabNavigationPage2.Size = new System.Drawing.Size(814, 547);
			// 
			// performance
			// 
			this.performance.Dock = System.Windows.Forms.DockStyle.Fill;
			this.performance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.performance.Location = new System.Drawing.Point(0, 0);
			this.performance.Margin = new System.Windows.Forms.Padding(4);
			this.performance.Name = "performance";
			this.performance.Size = new System.Drawing.Size(814, 547);
			this.performance.TabIndex = 1;
			// 
			// tabNavigationPage3
			// 
			this.tabNavigationPage3.Caption = "Statistics";
			this.tabNavigationPage3.Controls.Add(this.statistics);
			this.tabNavigationPage3.Name = "tabNavigationPage3";
			this.tabNavigationPage3.Size = new System.Drawing.Size(814, 506);
			// 
			// statistics
			// 
			this.statistics.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statistics.Location = new System.Drawing.Point(0, 0);
			this.statistics.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
			this.statistics.Name = "statistics";
			this.statistics.Size = new System.Drawing.Size(814, 506);
			this.statistics.TabIndex = 1;
			// 
			// tabNavigationPage6
			// 
			this.tabNavigationPage6.Caption = "Transactions";
			this.tabNavigationPage6.Controls.Add(this.transactions);
			this.tabNavigationPage6.Name = "tabNavigationPage6";
			this.tabNavigationPage6.Size = new System.Drawing.Size(814, 506);
			// 
			// transactions
			// 
			this.transactions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.transactions.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.transactions.Location = new System.Drawing.Point(0, 0);
			this.transactions.Name = "transactions";
			this.transactions.Size = new System.Drawing.Size(814, 506);
			this.transactions.TabIndex = 0;
			// 
			// tabNavigationPage7
			// 
			this.tabNavigationPage7.Caption = "Account Transactions";
			this.tabNavigationPage7.Controls.Add(this.accountTransactions);
			this.tabNavigationPage7.Name = "tabNavigationPage7";
			this.tabNavigationPage7.Size = new System.Drawing.Size(814, 506);
			// 
			// accountTransactions
			// 
			this.accountTransactions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.accountTransactions.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.accountTransactions.Location = new System.Drawing.Point(0, 0);
			this.accountTransactions.Name = "accountTransactions";
			this.accountTransactions.Size = new System.Drawing.Size(814, 506);
			this.accountTransactions.TabIndex = 0;
			// 
			// lblSettings
			// 
			this.lblSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSettings.ImageOptions.SvgImage = global::BrireTo.Controls.Properties.Resources.dots_horizontal;
			this.lblSettings.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
			this.lblSettings.Location = new System.Drawing.Point(784, 11);
			this.lblSettings.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblSettings.Name = "lblSettings";
			this.lblSettings.Size = new System.Drawing.Size(20, 20);
			this.lblSettings.TabIndex = 2;
			this.lblSettings.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblSettings_MouseClick);
			// 
			// barManager1
			// 
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.ctxSettings_ShowEmptyPositions});
			this.barManager1.MaxItemId = 4;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this.barManager1;
			this.barDockControlTop.Size = new System.Drawing.Size(814, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 547);
			this.barDockControlBottom.Manager = this.barManager1;
			this.barDockControlBottom.Size = new System.Drawing.Size(814, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			this.barDockControlLeft.Manager = this.barManager1;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 547);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(814, 0);
			this.barDockControlRight.Manager = this.barManager1;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 547);
			// 
			// ctxSettings_ShowEmptyPositions
			// 
			this.ctxSettings_ShowEmptyPositions.Caption = "Show Closed Positions";
			this.ctxSettings_ShowEmptyPositions.Id = 3;
			this.ctxSettings_ShowEmptyPositions.Name = "ctxSettings_ShowEmptyPositions";
			this.ctxSettings_ShowEmptyPositions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ctxSettings_ShowEmptyPositions_ItemClick);
			// 
			// popupMenu1
			// 
			this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.ctxSettings_ShowEmptyPositions)});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			// 
			// PersistentPortfolio
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblSettings);
			this.Controls.Add(this.tabPane1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "Portfolio";
			this.Size = new System.Drawing.Size(814, 547);
			((System.ComponentModel.ISupportInitialize)(this.tabPane1)).EndInit();
			this.tabPane1.ResumeLayout(false);
			this.tabNavigationPage1.ResumeLayout(false);
			this.tabNavigationPage2.ResumeLayout(false);
			this.tabNavigationPage3.ResumeLayout(false);
			this.tabNavigationPage6.ResumeLayout(false);
			this.tabNavigationPage7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
