/*
 * Code-behind for the main ribbon window, which starts up and coordinates the shared managers kept
 * on Global. The constructor fills the mode, step-event and pause-time editors and fixes the time
 * formats. OnLoad creates the managers, wires runner, solution and event-manager events, and
 * reloads saved state. OnShown connects providers, applies options and opens the default windows.
 * Most menu handlers ask Global.DockManager to open a window type. State-change events are
 * marshalled onto the UI thread, where they enable or disable commands. On close, state is written
 * back to XML files in the config folder, unless a solution is still running.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using DevExpress.XtraEditors;
using DevExpress.Utils;

using BrireTo;
using BrireTo.Configurations;
using BrireTo.Shared;
using BrireTo.Shared.Startup;
using BrireTo.Shared.Data.Import;
using BrireTo.Shared.Data.Import.CSV;
using BrireTo.Shared.Licensing;
using BrireTo.Shared.Options;
using BrireTo.Shared.QuantController;
using BrireTo.Shared.UI.Components;
using BrireTo.Shared.UI.Docking;
using BrireTo.Docking.WinForms;
using TorleTor.Git.UI;
using TorleTor.Projects;
using TorleTor.Projects.UI;
using TorleTor.Options;
using TorleTor.QuoteMonitors;

namespace TorleTor
{
	partial class MainForm : XtraForm
	{
		#region Private members

		/// <summary>
		/// Only a file name; menuHelp_APIReferences_ItemClick joins it to the Help folder and hands
		/// the full path to the shell.
		/// </summary>
		private const string FILENAME_API_REFERENCES = "BrireTo.chm";

		/// <summary>
		/// Set by LoadTorleTorConfiguration during OnLoad and null before that. CheckStrategyMode
		/// writes the chosen mode into it, and OnFormClosing saves it back to
		/// TorleTorConfiguration.xml.
		/// </summary>
		private TorleTorConfiguration torleTorConfiguration;

		#endregion

		#region Properties

		/// <summary>
		/// Reads the mode combo's current value. The constructor adds only StrategyMode values to
		/// that combo, and LoadTorleTorConfiguration sets EditValue to a StrategyMode, so the cast
		/// matches what is stored.
		/// </summary>
		private StrategyMode StrategyMode
		{
			get { return (StrategyMode)this.menu_SolutionMode.EditValue; }
		}

		protected override FormShowMode ShowMode
		{
			get { return FormShowMode.AfterInitialization; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// InitializeComponent has to run first because it creates every combo box and edit item
		/// that the rest of the constructor fills.
		/// </summary>
		public MainForm()
		{
			this.InitializeComponent();
		
			// Runs before the culture is changed below and before the pause editor's mask reads
			// Global.TimePatternMs, so that mask gets a pattern that has already been built.
			SetupTimePatterns();

			// Specify that all times are in ms
			var defaultCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
			// Clone returns a writable copy, so the time pattern can be changed without altering
			// the culture in use; a long time now prints as, for example, 14:05:09.123.
			defaultCulture.DateTimeFormat.LongTimePattern = "HH:mm:ss.fff";
			// This becomes the default culture for threads in the application domain that do not
			// set their own.
			CultureInfo.DefaultThreadCurrentCulture = defaultCulture;

			// Trading modes
			this.menu_SolutionMode_ComboBox.Items.Add(StrategyMode.Real);
			this.menu_SolutionMode_ComboBox.Items.Add(StrategyMode.BackTesting);
			// The items are added in the order Real, BackTesting, Optimization, so index 0 is
			// Real.
			this.menu_SolutionMode_ComboBox.Items.Add(StrategyMode.Optimization);
			// Real is the default until LoadTorleTorConfiguration replaces it with the saved mode.
			this.menu_SolutionMode.EditValue = this.menu_SolutionMode_ComboBox.Items[0];

			// Each entry pairs the text shown in the combo (NameValue.ToString returns Name) with
			// the EventType value cast to a byte. Solution_Step_Click passes that byte to
			// EventManager.Step.
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnEvent", (byte)EventType.OnEvent));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnBid", (byte)EventType.OnBid));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnAsk", (byte)EventType.OnAsk));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnTrade", (byte)EventType.OnTrade));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnBar", (byte)EventType.OnBar));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnLevel2", (byte)EventType.OnLevel2));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnNews", (byte)EventType.OnNews));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnFundamental", (byte)EventType.OnFundamental));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnExecutionReport", (byte)EventType.OnExecutionReport));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnOrderFilled", (byte)EventType.OnOrderFilled));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnOrderPartiallyFilled", (byte)EventType.OnOrderPartiallyFilled));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnOrderCancelled", (byte)EventType.OnOrderCancelled));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnOrderDone", (byte)EventType.OnOrderDone));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnOrderReplaced", (byte)EventType.OnOrderReplaced));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnOrderStatusChanged", (byte)EventType.OnOrderStatusChanged));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnFill", (byte)EventType.OnFill));

			// Position events go at the end of the list; the order here is only the order shown in
			// the drop-down.
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnPositionOpened", (byte)EventType.OnPositionOpened));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnPositionClosed", (byte)EventType.OnPositionClosed));
			this.menuSolution_Event_ComboBox.Items.Add(new NameValue("OnPositionChanged", (byte)EventType.OnPositionChanged));
			
			// The first entry, OnEvent, is preselected, so Solution_Step_Click has a NameValue to
			// cast even if the user never opens the combo.
			this.menuSolution_Event.EditValue = this.menuSolution_Event_ComboBox.Items[0];

			// Tag holds a bool that says whether "pause at this time" is armed. It starts false,
			// to match the instrument_delete image set in the designer. The glyph button toggles
			// it and Solution_Start_Click reads it, and both unbox it, so it has to be set here
			// before either can run.
			this.menuSolution_DtpPause_DateEdit.Tag = false;
			this.menuSolution_DtpPause_DateEdit.UseMaskAsDisplayFormat = true;
			// With ShortDatePattern "M/d/yyyy" the mask is "M/d/yyyy HH:mm:ss.fff".
			// UseMaskAsDisplayFormat shows the value in that same pattern when the editor is not
			// focused.
			this.menuSolution_DtpPause_DateEdit.MaskSettings.MaskExpression = Global.TimePatternMs;
			// The pause time starts at the current moment; Solution_Start_Click casts this
			// EditValue straight to DateTime.
			this.menuSolution_DtpPause.EditValue = DateTime.Now;
		}

		/// <summary>
		/// Takes only the short date part from the current culture and appends a fixed 24-hour
		/// time. For en-US ("M/d/yyyy") this gives "M/d/yyyy HH:mm:ss" and "M/d/yyyy HH:mm:ss.fff".
		/// </summary>
		private void SetupTimePatterns()
		{
			var dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
			string timePattern = "HH:mm:ss";

			Global.TimePattern = string.Format("{0} {1}", dateTimeFormat.ShortDatePattern, timePattern);
			Global.TimePatternMs = string.Format("{0} {1}.fff", dateTimeFormat.ShortDatePattern, timePattern);
		}

		#endregion

		#region Eventhandlers

		#region [Form]

		/// <summary>
		/// The order matters here. Managers are created before any code that uses them, and
		/// subscriptions are made before the loads that could raise events. Initial UI state is
		/// applied before the event subscriptions take over, and base.OnLoad comes last so that
		/// Load subscribers find everything ready. Global.Framework is not created here and must
		/// already be set, because it is used below.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			Global.MainForm = this;

			// Manager
			Global.DockManager = new DockManager(this.rootControl);
			// This takes the dock manager, so it has to come after Global.DockManager is assigned.
			Global.ToolWindowManager = new BrireTo.Shared.ToolWindowManager(Global.DockManager);
			Global.SolutionManager = new SolutionManager();
			Global.SolutionRunner = new SolutionRunner();
			Global.EditorManager = new EditorManager();
			Global.TimerManager = new TimerManager();
			// The loader is built around the existing Global.Framework.
			Global.DataLoader = new DataLoader(Global.Framework);
			Global.LicenseManager = new BrireTo.Shared.Licensing.LicenseManager();
			Global.ApplicationLicenseManager = new TorleTor.LicenseManager();

			// Options
			Global.Framework.GroupDispatcher = new GroupDispatcher(Global.Framework);
			Global.Options = new TorleTorOptions();
			// The options are loaded now but only applied in OnShown, after the providers have
			// been connected.
			Global.Options.Load();

			// CustomWindowManager
			Global.CustomWindowManager = new CustomWindowManager();
			// Both handlers are attached before Load, so any window reported while Load runs
			// already becomes a button on the CustomWindow page.
			Global.CustomWindowManager.OnWindowAdded += new Action<CustomWindow>(menuCustomWindow_OnWindowAdded);
			Global.CustomWindowManager.OnCleared += menuCustomWindow_OnCleared;
			Global.CustomWindowManager.Load();

			// Editors
			Global.EditorManager.Init(new[]
			{
				new EditorActionItem(EditorAction.Save, this.menuFile_Save),
				new EditorActionItem(EditorAction.Undo, this.menuEdit_Undo),
				new EditorActionItem(EditorAction.Redo, this.menuEdit_Redo),
				new EditorActionItem(EditorAction.Cut, this.menuEdit_Cut),
				new EditorActionItem(EditorAction.Copy, this.menuEdit_Copy),
				new EditorActionItem(EditorAction.Paste, this.menuEdit_Paste),
				new EditorActionItem(EditorAction.Find, this.menuEdit_Find),
				new EditorActionItem(EditorAction.Replace, this.menuEdit_Replace),
				new EditorActionItem(EditorAction.Goto, this.menuEdit_Goto)
			});

			// Init solution runner
			HandleRunnerStateChange();

			// Events
			Global.SolutionRunner.StateChanged += new EventHandler(SolutionRunner_StateChanged);
			// This runs after HandleRunnerStateChange because the runner pass enables Start and
			// Build when the runner is Stopped. This call then disables them again if no solution
			// is open; swapping the two calls would leave Start enabled with nothing to run.
			this.HandleActiveSolutionChange();
			Global.SolutionManager.ActiveSolutionChanged += new EventHandler(SolutionManager_ActiveSolutionChanged);

			// These events may come from a non-UI thread. Each of the four handlers marshals back
			// to the UI thread and re-reads the status in HandleEventManagerStatusChange.
			Global.Framework.EventManager.Dispatcher.EventManagerStarted += new EventHandler(Dispatcher_EventManagerStarted);
			Global.Framework.EventManager.Dispatcher.EventManagerStopped += new EventHandler(Dispatcher_EventManagerStopped);
			Global.Framework.EventManager.Dispatcher.EventManagerPaused += new EventHandler(Dispatcher_EventManagerPaused);
			Global.Framework.EventManager.Dispatcher.EventManagerResumed += new EventHandler(Dispatcher_EventManagerResumed);

			if (Global.Framework.Configuration.CheckUpdates)
			{
				UpdateManager manager = new UpdateManager();
				// The update check is queued on the thread pool, so startup does not wait for it.
				// The null is the state argument of the WaitCallback.
				ThreadPool.QueueUserWorkItem(manager.CheckForUpdates, null);
			}

			// Menu
			this.menuSolution_DebugInfo.Checked = Global.Framework.Configuration.IncludeDebugInformation;
            // The handler is called directly so the runner gets the configured value whether or
            // not setting Checked raised CheckedChanged. The handler ignores its arguments, so
            // passing null is fine.
            this.menuSolution_DebugInfo_CheckedChanged(this, null);


			// Load last session settings
			LoadTorleTorConfiguration();
			// Saved state is restored in this order: strategy configuration, then form state,
			// settings and layout. menuWindow_RestoreLayout_ItemClick reloads the last three in
			// the same order.
			LoadFormState();
            LoadSettings();
            LoadLayout();

			// Called last so that Load event subscribers run only after all managers and saved
			// state are in place.
			base.OnLoad(e);
		}

		/// <summary>
		/// This runs once the window has been displayed. Connecting providers here means the form
		/// is already on screen while Connect waits up to its timeout.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
            // Hack to set the selected account
            BriretoStreamAccountSwitch accountSwitch = new BriretoStreamAccountSwitch(menuAccountSwitch, menuAccountSwitch_ComboBox);
            // UpdateProviderStatus is called once, straight away; the switch object is not kept by
            // this method.
            accountSwitch.UpdateProviderStatus();

			ConnectProviders();
			// Options are applied only after the connection attempt above.
			Global.Options.Apply();
			OpenRequiredControls();

			// The helper is built for its effect on the three status-bar items passed to it; the
			// reference is not kept here.
			new StatusStripHelper(this.tsiProgress, this.tsiMode, this.tsiDateTime);

			base.OnShown(e);
		}

		/// <summary>
		/// A close is refused in every runner state except Stopped, which includes Starting and
		/// Stopping. Menu Exit goes through here too.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (Global.SolutionRunner.State != SolutionRunnerState.Stopped)
			{
				XtraMessageBox.Show(this, "Cannot close application, because the strategy is running.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Cancel = true;
				// Returning before the save calls means nothing is written when the close is
				// refused.
				return;
			}

            SaveTorleTorConfiguration();
			SaveFormState();
            // The layout is captured before CloseAll closes the docked windows, so it still
            // records the windows that are open.
            SaveLayout();
			Global.DockManager.CloseAll(false);
			SaveSettings();
			base.OnFormClosing(e);
		}

		/// <summary>
		/// This is called from OnShown at startup and again after Restore Layout. Whether opening
		/// an already open type creates a second window depends on DockManager.Open.
		/// </summary>
		private void OpenRequiredControls()
		{
			Global.DockManager.Open(typeof(BriretoStream));
			Global.DockManager.Open(typeof(PersistentPortfolioWindow));
			Global.DockManager.Open(typeof(StartPageWindow));
			Global.DockManager.Open(typeof(ProviderListWindow));
			Global.DockManager.Open(typeof(InstrumentListWindow));
			Global.DockManager.Open(typeof(OrderManagerWindow));
		}

		private void ConnectProviders()
		{
			// Providers are connected only in the Open and ConfigurationFile modes; in any other
			// mode this method does nothing.
			if (Global.Framework.ConfigurationMode == ConfigurationMode.Open
				|| Global.Framework.ConfigurationMode == ConfigurationMode.ConfigurationFile)
			{
				// Brireto Stream
				int[] providerButtonIds = new int[] { (int)ProviderId.Brireto };
				
				// The array holds one id at present; the loop lets further provider ids be added
				// without other changes.
				foreach (int providerId in providerButtonIds)
				{
					IProvider provider = Global.Framework.ProviderManager.GetProvider(providerId);

					// A missing provider produces an error box and is skipped, and the loop goes
					// on to the next id.
					if (provider == null)
					{
						this.InvokeUIAction(() =>
						{
							XtraMessageBox.Show(this, string.Format("Provider with id {0} is not found.", providerId), "Provider Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
						});
						continue;
					}

					// Connect is given the configured timeout, and Status is read as soon as the
					// call returns.
					provider.Connect(Global.Framework.Configuration.ProviderConnectionTimeout);

					if (provider.Status != ProviderStatus.Connected)
					{
						this.InvokeUIAction(() =>
						{
							XtraMessageBox.Show(this, "Unable to connect to " + provider.Name, "Connection Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
						});
					}
				}
			}
		}

		/// <summary>
		/// Invoke blocks the calling thread until the action has run on the UI thread. On the UI
		/// thread itself the action runs inline, so the calls from OnShown show their message boxes
		/// directly.
		/// </summary>
		protected void InvokeUIAction(Action action)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(action);
				return;
			}

			action.Invoke();
		}

		#endregion

		#region [MenuFile]

		/// <summary>
		/// The list is rebuilt every time the submenu requests its items. Clear removes the links
		/// from the last opening so entries are not duplicated. Solutions whose file no longer
		/// exists are left out, so the submenu can end up empty.
		/// </summary>
		private void MenuFile_RecentSolutions_GetItemData(object sender, EventArgs e)
		{
			this.menuFile_RecentSolutions.ItemLinks.Clear();

			foreach (RecentSolution recent in Global.SolutionManager.GetRecentSolutions())
			{
				if (recent.File.Exists)
				{
					// The item keeps the RecentSolution it was made for;
					// menuFile_RecentSolution_Click reads it back from e.Item.
					RecentSolutionMenuItem it = new RecentSolutionMenuItem(recent);
					it.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuFile_RecentSolution_Click);
					this.menuFile_RecentSolutions.ItemLinks.Add(it);
				}
			}
		}

		private void menuFile_New_Solution_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.SolutionManager.CreateNewSolution();
		}

		private void menuFile_Open_Solution_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.SolutionManager.OpenSolution();
		}

		private void menuFile_CloseSolution_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.SolutionManager.CloseSolution();
		}

		private void menuFile_RecentSolution_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The cast holds because this handler is attached only to RecentSolutionMenuItem
			// instances in MenuFile_RecentSolutions_GetItemData.
			RecentSolution recent = ((RecentSolutionMenuItem)e.Item).Solution;
			Global.SolutionManager.OpenSolution(recent);
		}

		private void menuFile_Exit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Close goes through OnFormClosing, so Exit is refused while the runner is not
			// Stopped.
			this.Close();
		}

		#endregion

		#region [MenuView]

		private void menuView_StartPage_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Each View handler only asks the shared dock manager to open a window type; the
			// captions and types do not always match the field names.
			Global.DockManager.Open(typeof(StartPageWindow));
		}

		private void menuView_SolutionExplorer_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(SolutionExplorerWindow));
		}

		private void menuView_GitExplorer_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(GitExplorerWindow));
		}

		private void menuView_Instruments_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(InstrumentListWindow));
		}

		/// <summary>
		/// This is rebuilt on each opening in the same way as the recent-solutions list. Only
		/// providers that implement IDataProvider are listed, sorted by name, and each icon shows
		/// the connection status at the moment the submenu opens.
		/// </summary>
		private void menuView_QuoteMonitor_GetItemData(object sender, EventArgs e)
		{
			menuView_QuoteMonitor.ItemLinks.Clear();

			foreach (IProvider provider in Global.Framework.ProviderManager.Providers.OrderBy(p => p.Name))
			{
				if (provider is IDataProvider)
				{
					ProviderMenuItem mi = new ProviderMenuItem(provider);
					mi.ImageOptions.SvgImage = provider.Status == ProviderStatus.Connected ? Properties.Resources.cloud_check_green : Properties.Resources.cloud_off_outline;
					mi.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuView_QuoteMonitor_Click);

					this.menuView_QuoteMonitor.ItemLinks.Add(mi);
				}
			}
		}

		private void menuView_QuoteMonitor_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The cast holds because menuView_QuoteMonitor_GetItemData creates items only for
			// IDataProvider providers. The provider is passed on so the window opens for that
			// feed.
			IDataProvider provider = (IDataProvider)((ProviderMenuItem)e.Item).Provider;
			Global.DockManager.Open(typeof(QuoteMonitorWindow), provider);
		}

		private void menuView_Stream_MarketData_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(BriretoStream));
		}

		private void menuView_Providers_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(ProviderListWindow));
		}

		private void menuView_ProviderErrors_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(ProviderErrorListWindow));
		}

		private void menuView_OrderManager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(OrderManagerWindow));
		}

		private void menuView_Orders_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The Orders button opens AccountDataOrdersWindow.
			Global.DockManager.Open(typeof(AccountDataOrdersWindow));
		}

        private void menuView_LivePortfolio_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The designer captions this item "Account", and it opens PersistentPortfolioWindow.
            Global.DockManager.Open(typeof(PersistentPortfolioWindow));
        }

		private void menuView_Portfolios_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(PortfolioListWindow));
		}

		private void menuView_Account_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The designer captions this item "Profile", and it opens AccountDataWindow.
			Global.DockManager.Open(typeof(AccountDataWindow));
		}
		
		private void menuView_BarChart_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Captioned "Strategy Charts" in the designer.
			Global.DockManager.Open(typeof(BarChartWindow));
		}

		private void menuView_StrategyMonitor_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(StrategyMonitorWindow));
		}

		private void menuView_StrategyManager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The Strategy Manager item opens StrategyParametersWindow.
			Global.DockManager.Open(typeof(StrategyParametersWindow));
		}

		private void menuView_OptimizationManager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Captioned "Optimizers"; it opens OptimizerListWindow.
			Global.DockManager.Open(typeof(OptimizerListWindow));
		}

		private void menuView_OptimizationResult_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(OptimizationResultWindow));
		}

		private void menuView_Output_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(OutputWindow));
		}

		private void menuView_Properties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Global.DockManager.Open(typeof(PropertiesWindow));
		}

		#endregion

		#region [MenuSolution]

		private void menuSolution_Build_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Goes through Solution_Build_Click, which saves open editors before building.
			Solution_Build_Click();
		}

		/// <summary>
		/// Keeps the runner and the framework configuration in step; OnLoad reads the configuration
		/// value on the next start. The designer hides this item (Visibility Never), so the value
		/// normally comes from the configuration.
		/// </summary>
		private void menuSolution_DebugInfo_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			 Global.SolutionRunner.IncludeDebugInformation = this.menuSolution_DebugInfo.Checked;
			 Global.Framework.Configuration.IncludeDebugInformation = this.menuSolution_DebugInfo.Checked;
		}

		private void menuSolution_Start_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Solution_Start_Click();
		}

		private void menuSolution_Pause_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Solution_Pause_Click();
		}

		private void menuSolution_Stop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Solution_Stop_Click();
		}

		private void menuSolution_Step_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Solution_Step_Click();
		}
		/// <summary>
		/// The date editor has a drop-down button and a glyph button, and only the glyph toggles
		/// pause-at-time. The false state shows instrument_delete and the true state shows
		/// instrument_add, matching the initial false Tag and the designer image.
		/// </summary>
		private void menuSolution_DtpPause_DateEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if (e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
			{
				return;
			}

			if ((bool)this.menuSolution_DtpPause_DateEdit.Tag)
			{
				e.Button.Image = Properties.Resources.instrument_delete;
				this.menuSolution_DtpPause_DateEdit.Tag = false;
			}
			else
			{
				e.Button.Image = Properties.Resources.instrument_add;
				this.menuSolution_DtpPause_DateEdit.Tag = true;
			}
		}

		#endregion

		#region [MenuTools]

		private void menuTools_Import_DataManager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            Global.DockManager.Open(typeof(DataManagerWindow));
		}

		/// <summary>
		/// Both provider submenus are rebuilt on each popup, sorted by provider name. A provider
		/// that implements both interfaces gets a separate item in each submenu. The CSV entry is a
		/// direct link on Import and is not cleared.
		/// </summary>
		private void menuTools_Import_Popup(object sender, EventArgs e)
		{
			this.menuTools_Import_Instruments.ItemLinks.Clear();
			this.menuTools_Import_Historical.ItemLinks.Clear();

            // Build menu load tools

            foreach (IProvider provider in Global.Framework.ProviderManager.Providers.OrderBy(p => p.Name))
			{
				if (provider is IInstrumentProvider)
				{
					ProviderMenuItem mi = new ProviderMenuItem(provider);
					mi.ImageOptions.SvgImage = provider.Status == ProviderStatus.Connected ? Properties.Resources.cloud_check_green : Properties.Resources.cloud_off_outline;
					mi.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuData_Import_Instruments_Click);

					this.menuTools_Import_Instruments.ItemLinks.Add(mi);
				}

				if (provider is IHistoricalDataProvider)
				{
					ProviderMenuItem mi = new ProviderMenuItem(provider);
                    mi.ImageOptions.SvgImage = provider.Status == ProviderStatus.Connected ? Properties.Resources.cloud_check_green : Properties.Resources.cloud_off_outline;
					mi.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuData_Import_Historical_Click);

					this.menuTools_Import_Historical.ItemLinks.Add(mi);
				}
			}
		}

		private void menuData_Import_Instruments_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The cast holds because this handler is attached only to items made for
			// IInstrumentProvider providers.
			IInstrumentProvider provider = (IInstrumentProvider)((ProviderMenuItem)e.Item).Provider;
			Global.DockManager.Open(typeof(ImportInstrumentsWindow), provider);
		}

		private void menuData_Import_Historical_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The cast holds because this handler is attached only to items made for
			// IHistoricalDataProvider providers.
			IHistoricalDataProvider provider = (IHistoricalDataProvider)((ProviderMenuItem)e.Item).Provider;
			Global.DockManager.Open(typeof(ImportHistoricalDataWindow), provider);
		}

		private void menuTools_Import_CSV_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            ImportWizardForm form = new ImportWizardForm();
            // The wizard is given the csv.templates.xml path in the config folder and is shown
            // modally.
            form.Init(new FileInfo(Path.Combine(Global.Setup.Folders.Config.FullName, "csv.templates.xml")));
            form.ShowDialog(this);
			// WinForms does not dispose a form shown with ShowDialog when it closes, so it is
			// disposed here; the other dialog handlers follow the same pattern.
			form.Dispose();
		}

		private void menuTools_QuantController_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		    Global.DockManager.Open(typeof(QuantControllerWindow));
		}

		private void menuTools_Options_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			OptionsForm form = new OptionsForm();
			form.ShowDialog(this);
			form.Dispose();
		}

		#endregion

		#region [MenuWindow]

		/// <summary>
		/// This lists only Fill-docked windows (the document area). The check mark reflects whether
		/// each one is visible at the moment the submenu opens.
		/// </summary>
		private void menuWindow_SelectWindow_GetItemData(object sender, EventArgs e)
		{
			this.menuWindow_SelectWindow.ItemLinks.Clear();

			foreach (DockControl tempWindow in Global.DockManager.GetDockControls(DevExpress.XtraBars.Docking.DockingStyle.Fill))
			{
				var item = new DevExpress.XtraBars.BarCheckItem();
				item.Caption = tempWindow.Text;
				item.Tag = tempWindow;
				item.Checked = tempWindow.Visible;
				// The lambda finds its window through the clicked item's Tag rather than the loop
				// variable, so each item shows the window it was made for.
				item.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler((sender_, e_) =>
				{
					((DockControl)((DevExpress.XtraBars.BarCheckItem)e_.Item).Tag).Show();
				});

				this.menuWindow_SelectWindow.ItemLinks.Add(item);
			}
		}

		private void menuWindow_CloseAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Only Fill-docked windows are closed; tool windows docked to the sides stay open.
			foreach (DockControl tempWindow in Global.DockManager.GetDockControls(DevExpress.XtraBars.Docking.DockingStyle.Fill))
			{
				tempWindow.Close(true);
			}
		}

        private void menuWindow_RestoreLayout_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Nothing is copied or closed unless the user answers Yes.
            if (XtraMessageBox.Show(this, "Are you sure to restore layout?", "Restore Layout", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Copy all config files over
            
            DirectoryInfo installDir = new DirectoryInfo(Path.Combine(Global.Setup.Folders.AppDataSetup.ToString(), "config"));
            DataInstaller installer = new DataInstaller();
            // The top-level files of the setup's config folder are copied over the live config
            // folder, replacing the saved layout, settings and form-state files.
            installer.Install(installDir.GetFiles(), Global.Setup.Folders.Config, true);

			// Windows are closed before the reload so that LoadLayout starts from an empty dock
			// area.
			Global.DockManager.CloseAll(false);

			this.LoadFormState();
			this.LoadSettings();
			this.LoadLayout();
            // The strategy configuration is not reloaded here, so the selected strategy mode stays
            // as it is.
            this.OpenRequiredControls();
        }

		#endregion

		#region [MenuHelp]

		private void menuHelp_APIReferences_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// UseShellExecute lets the shell open the .chm file with its associated viewer.
				// Any failure, such as a missing file, is caught below and shown as a message.
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Path.Combine(Global.Setup.Folders.Help.FullName, FILENAME_API_REFERENCES)) { UseShellExecute = true });
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuHelp_LicenseInfo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			LicenseForm form = new LicenseForm();
			form.ShowDialog(this);
			form.Dispose();
		}

		private void menuHelp_CheckForUpdates_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The same form serves both Help items: Check for Updates passes false and Release
			// Notes passes true.
			var form = new CheckForUpdatesForm(false);
			form.ShowDialog(this);
			form.Dispose();
		}

		private void menuHelp_ReleaseNotes_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			var form = new CheckForUpdatesForm(true);
			form.ShowDialog(this);
			form.Dispose();
		}

		private void menuHelp_About_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			AboutDialog form = new AboutDialog();
			form.ShowDialog(this);
			form.Dispose();
		}

		#endregion

		#region [Tools]

		/// <summary>
		/// The first added window makes the CustomWindow page visible, since the designer hides it.
		/// Each window gets its own button, and the button's Tag holds the CustomWindow for
		/// menuCustomWindow_Item_Click.
		/// </summary>
		private void menuCustomWindow_OnWindowAdded(CustomWindow customWindow)
		{
			this.menuCustomWindow.Visible = true;

			DevExpress.XtraBars.BarButtonItem bi = new DevExpress.XtraBars.BarButtonItem();
			bi.Caption = customWindow.Name;
			bi.Tag = customWindow;

			bi.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menuCustomWindow_Item_Click);
			menuCustomWindow_Group.ItemLinks.Add(bi);
		}

		/// <summary>
		/// Hides the page again and removes every button link, ready for the next Load.
		/// </summary>
		private void menuCustomWindow_OnCleared()
		{
			this.menuCustomWindow.Visible = false;
			this.menuCustomWindow_Group.ItemLinks.Clear();
		}

		private void menuCustomWindow_Item_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The item carries the custom window it was made for (menuCustomWindow_OnWindowAdded).
			CustomWindow customWindow = (CustomWindow)e.Item.Tag;
			Type type = customWindow.GetWindowType();
			// A type that cannot be resolved produces a message naming the window and its type
			// name, and nothing is opened.
			if (type == null)
			{
				XtraMessageBox.Show(this, string.Format("The window {0} ({1}) cannot be loaded.", customWindow.Name, customWindow.TypeName), "Custom Window", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			Global.DockManager.Open(type);
		}

		/// <summary>
		/// LoadTorleTorConfiguration also calls this directly with null arguments after setting the
		/// mode in code; the arguments are not used.
		/// </summary>
		private void menu_SolutionMode_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			CheckStrategyMode();
		}

		#endregion

		#endregion

		#region Helper methods

		#region Layout

		/// <summary>
		/// A missing file is not an error; the current layout is kept. Any failure, such as
		/// malformed XML, is shown with the full exception text and startup carries on.
		/// </summary>
		private void LoadLayout()
		{
			try
			{
				string fileName = GetLayoutFileName();
				if (File.Exists(fileName))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(LayoutInfo));
					using (var stream = new FileStream(fileName, System.IO.FileMode.Open))
					{
						Global.DockManager.SetLayout((LayoutInfo)serializer.Deserialize(stream));
					}
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), "Load Layout", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void SaveLayout()
		{
			try
			{
				var serializer = new XmlSerializer(typeof(LayoutInfo));
				// FileMode.Create creates the file or truncates an existing one. A failure is
				// reported, but the close goes ahead.
				using (var stream = new FileStream(GetLayoutFileName(), System.IO.FileMode.Create))
				{
					serializer.Serialize(stream, Global.DockManager.GetLayout());
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), "Save Layout", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private string GetLayoutFileName()
		{
			// The layout, settings and form state files, windows.layout.xml, windows.settings.xml
			// and windows.form.xml, all live in the same config folder.
			return Path.Combine(Global.Setup.Folders.Config.FullName, "windows.layout.xml");
		}

		#endregion

		#region Settings

		/// <summary>
		/// Same pattern as LoadLayout: it silently skips a missing file and reports errors without
		/// stopping.
		/// </summary>
		private void LoadSettings()
		{
			try
			{
				string fileName = GetSettingsFileName();
				if (File.Exists(fileName))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(SettingsInfo));
					using (var stream = new FileStream(fileName, System.IO.FileMode.Open))
					{
						Global.DockManager.SetSettings((SettingsInfo)serializer.Deserialize(stream));
					}
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), "Load Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void SaveSettings()
		{
			try
			{
				var serializer = new XmlSerializer(typeof(SettingsInfo));
				using (var stream = new FileStream(GetSettingsFileName(), System.IO.FileMode.Create))
				{
					serializer.Serialize(stream, Global.DockManager.GetSettings());
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), "Save Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private string GetSettingsFileName()
		{
			return Path.Combine(Global.Setup.Folders.Config.FullName, "windows.settings.xml");
		}

        #endregion

        #region TorleTorConfiguration

        /// <summary>
        /// There are three outcomes. An existing file is deserialized, and a null result is
        /// replaced by defaults that are then saved. With no file, defaults are created, applied
        /// and saved so the file exists next time. Either way, the mode is pushed into the combo
        /// and applied through CheckStrategyMode.
        /// </summary>
        private void LoadTorleTorConfiguration()
        {
            try
            {
                string fileName = GetTorleTorConfigurationFileName();
                if (File.Exists(fileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(TorleTorConfiguration));
                    using (var stream = new FileStream(fileName, System.IO.FileMode.Open))
                    {
                        this.torleTorConfiguration = (TorleTorConfiguration)serializer.Deserialize(stream);
                    }

                    if (torleTorConfiguration == null)
                    {
                        this.torleTorConfiguration = new TorleTorConfiguration();
                        this.SaveTorleTorConfiguration();
                    }

                    this.menu_SolutionMode.EditValue = this.torleTorConfiguration.StrategyMode;
                    // EditValue is set first because CheckStrategyMode reads it through the
                    // StrategyMode property. The direct call applies the mode to both strategy
                    // managers without relying on a selection event.
                    this.menu_SolutionMode_ComboBox_SelectedIndexChanged(this, null);
                }
                else
                {
                    this.torleTorConfiguration = new TorleTorConfiguration();
                    this.menu_SolutionMode.EditValue = this.torleTorConfiguration.StrategyMode;
                    this.menu_SolutionMode_ComboBox_SelectedIndexChanged(this, null);
                    // Saved after the mode is applied, so the new file holds the defaults that are
                    // in effect.
                    this.SaveTorleTorConfiguration();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), "Load TorleTorConfiguration", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SaveTorleTorConfiguration()
        {
            try
            {
                var serializer = new XmlSerializer(typeof(TorleTorConfiguration));
                using (var stream = new FileStream(GetTorleTorConfigurationFileName(), System.IO.FileMode.Create))
                {
                    serializer.Serialize(stream, this.torleTorConfiguration);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), "Save TorleTorConfiguration", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private string GetTorleTorConfigurationFileName()
        {
            // Joins with a literal backslash, giving for example <config
            // folder>\TorleTorConfiguration.xml.
            return string.Format("{0}\\TorleTorConfiguration.xml", Global.Setup.Folders.Config.FullName);
        }
        #endregion
        #region Form state

        private void LoadFormState()
		{
			try
			{
				// Uses the same skip-if-missing, report-on-error pattern as the other loaders.
				string fileName = GetFormStateFileName();
				if (File.Exists(fileName))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(FormStateInfo));
					FormStateInfo fsi;

					using (var stream = new FileStream(fileName, System.IO.FileMode.Open))
					{
						fsi = (FormStateInfo)serializer.Deserialize(stream);
					}

					// The stream is already closed when the state is applied to the form.
					FormStateHelper.SetFormState(this, fsi);
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), "Load Form State", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void SaveFormState()
		{
			try
			{
				// The state is captured before the file is opened, so if GetFormState throws,
				// FileMode.Create never truncates the existing file.
				FormStateInfo fsi = FormStateHelper.GetFormState(this);

				var serializer = new XmlSerializer(typeof(FormStateInfo));
				using (var stream = new FileStream(GetFormStateFileName(), System.IO.FileMode.Create))
				{
					serializer.Serialize(stream, fsi);
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), "Save Form State", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private string GetFormStateFileName()
		{
			return Path.Combine(Global.Setup.Folders.Config.FullName, "windows.form.xml");
		}

		#endregion

		#region Solution

		private void Solution_Build_Click()
		{
			// Open editors are saved first so the build uses their current text.
			Global.EditorManager.SaveAll();

			Global.SolutionRunner.Build();
		}

		/// <summary>
		/// This method serves both Start and Continue. With the event manager NoErrors or Stopped,
		/// it saves, builds and starts a run. With it Paused, the caption reads Continue and the
		/// click resumes.
		/// </summary>
		private void Solution_Start_Click()
		{
			if (Global.Framework.EventManager.Status == EventManagerStatus.NoErrors
				|| Global.Framework.EventManager.Status == EventManagerStatus.Stopped)
			{
				// Start solution
				Global.EditorManager.SaveAll();

				BuildResult result = Global.SolutionRunner.Build();
				// A null build result means nothing is started; the pause settings and mode are
				// left untouched.
				if (result == null)
				{
					return;
				}

                // The pause time is handed over only when the glyph toggle is armed. For example,
                // with Tag true and the editor at 10:30:00.000, the runner gets PauseEnabled true
                // and that PauseDateTime.
                if ((bool)this.menuSolution_DtpPause_DateEdit.Tag)
                {
                    Global.SolutionRunner.PauseEnabled = true;
                    Global.SolutionRunner.PauseDateTime = (DateTime)this.menuSolution_DtpPause.EditValue;
                }
                else
                {
                    Global.SolutionRunner.PauseEnabled = false;
                }

				StrategyMode mode = StrategyMode;
				Global.Framework.StrategyManager.Mode = mode;
				// The same mode is set on both strategy managers, as CheckStrategyMode does.
				Global.Framework.StrategyManager_.Mode = mode;

                Console.WriteLine(DateTime.Now.ToString() + " Calling Framework::Clear - Solution Start");
				// The framework is cleared after the mode is set and before the runner starts.
				Global.Framework.Clear();

				Global.SolutionRunner.Start(result);
			}

			if (Global.Framework.EventManager.Status == EventManagerStatus.Paused)
			{
				Global.Framework.EventManager.Resume();
			}
		}

		private void Solution_Pause_Click()
		{
			// HandleEventManagerStatusChange renames Start to Continue when the Paused status
			// arrives.
			Global.Framework.EventManager.Pause();
		}

		private void Solution_Stop_Click()
		{
            Global.SolutionRunner.Stop();
		}

		private void Solution_Step_Click()
		{
			// The byte stored in the selected NameValue goes to Step; choosing OnBar passes
			// (byte)EventType.OnBar. Step is enabled only while the event manager is Paused.
			var val = ((NameValue)this.menuSolution_Event.EditValue).Value;
			Global.Framework.EventManager.Step(val);
		}

		#endregion

		#region SolutionManager

		private void SolutionManager_ActiveSolutionChanged(object sender, EventArgs e)
		{
			HandleActiveSolutionChange();
		}

		/// <summary>
		/// menuSolution is made visible in both branches; the branches differ in Close, Start,
		/// Build and Debug Info and in the title, which is either "Product" or "Product -
		/// SolutionName".
		/// </summary>
		private void HandleActiveSolutionChange()
		{
			if (Global.SolutionManager.ActiveSolution == null)
			{
				this.menuFile_CloseSolution.Enabled = false;
				
				this.menuSolution.Visible = true;
				this.menuSolution_Start.Enabled = false;
				this.menuSolution_Build.Enabled = false;
				this.menuSolution_DebugInfo.Enabled = false;

				this.Text = Global.Setup.Product.Name;
			}
			else
			{
				this.menuFile_CloseSolution.Enabled = true;
				
				this.menuSolution.Visible = true;
				this.menuSolution_Start.Enabled = true;
				this.menuSolution_Build.Enabled = true;
				this.menuSolution_DebugInfo.Enabled = true;

				this.Text = String.Format("{0} - {1}", Global.Setup.Product.Name, Global.SolutionManager.ActiveSolution.Name);
			}
		}

		#endregion

		#region SolutioRunner

		private void SolutionRunner_StateChanged(object sender, EventArgs e)
		{
			// The scenario managers are told about Closing on the thread that raised the event,
			// before the UI update is marshalled.
			if (Global.SolutionRunner.State == SolutionRunnerState.Stopping)
			{
				Global.Framework.ScenarioManager.OnScenarioStatusChanged(ScenarioStatus.Closing);
				Global.Framework.ScenarioManager_.OnScenarioStatusChanged(ScenarioStatus.Closing);
			}

			Action it = new Action(() => { this.HandleRunnerStateChange(); });

			if (this.InvokeRequired)
			{
				// Invoke is synchronous, so the runner's thread waits until the menus have been
				// updated.
				this.Invoke(it);
			}
			else
			{
				it();
			}
		}

		/// <summary>
		/// Starting and Stopping disable every command. Started enables only Pause and Stop, and
		/// Stopped re-enables the file and build commands. Captions in the non-Stopped states use
		/// ActiveSolution.Name. UI suspension follows the SuspendUIUpdates item, which the designer
		/// checks and hides, so by default updates are suspended on Starting and resumed on
		/// Stopped.
		/// </summary>
		private void HandleRunnerStateChange()
		{
			switch (Global.SolutionRunner.State)
			{
				case SolutionRunnerState.Starting:
					this.menuFile_New.Enabled = false;
					this.menuFile_Open.Enabled = false;
					this.menuFile_CloseSolution.Enabled = false;
					this.menuFile_RecentSolutions.Enabled = false;
					this.menuSolution_Build.Enabled = false;
					this.menuSolution_DebugInfo.Enabled = false;
					this.menuSolution_Start.Enabled = false;
					this.menuSolution_Pause.Enabled = false;
					this.menuSolution_Stop.Enabled = false;
					this.menuSolution_Step.Enabled = false;
					this.menuSolution_SuspendUIUpdates.Enabled = false;
					this.menu_SolutionMode.Enabled = false;
					this.tsiText.Caption = string.Format("Starting {0} ...", Global.SolutionManager.ActiveSolution.Name);

					// SuspendUpdates sets a static flag on DockWindow and tells each open dock
					// window to suspend.
					if (this.menuSolution_SuspendUIUpdates.Checked)
					{
						this.SuspendUpdates();
					}
					break;

				case SolutionRunnerState.Started:
					this.menuFile_New.Enabled = false;
					this.menuFile_Open.Enabled = false;
					this.menuFile_CloseSolution.Enabled = false;
					this.menuFile_RecentSolutions.Enabled = false;
					this.menuSolution_Build.Enabled = false;
					this.menuSolution_DebugInfo.Enabled = false;
					this.menuSolution_Start.Enabled = false;
					this.menuSolution_Pause.Enabled = true;
					this.menuSolution_Stop.Enabled = true;
					this.menuSolution_Step.Enabled = false;
					this.menuSolution_SuspendUIUpdates.Enabled = false;
					this.menu_SolutionMode.Enabled = false;
					this.tsiText.Caption = string.Format("Running {0} ...", Global.SolutionManager.ActiveSolution.Name);
					break;

				case SolutionRunnerState.Stopping:
					this.menuFile_New.Enabled = false;
					this.menuFile_Open.Enabled = false;
					this.menuFile_CloseSolution.Enabled = false;
					this.menuFile_RecentSolutions.Enabled = false;
					this.menuSolution_Build.Enabled = false;
					this.menuSolution_DebugInfo.Enabled = false;
					this.menuSolution_Start.Enabled = false;
					this.menuSolution_Pause.Enabled = false;
					this.menuSolution_Stop.Enabled = false;
					this.menuSolution_Step.Enabled = false;
					this.menuSolution_SuspendUIUpdates.Enabled = false;
					this.menu_SolutionMode.Enabled = false;
					this.tsiText.Caption = string.Format("Stopping {0} ...", Global.SolutionManager.ActiveSolution.Name);
					break;

				case SolutionRunnerState.Stopped:
					this.menuFile_New.Enabled = true;
					this.menuFile_Open.Enabled = true;
					this.menuFile_CloseSolution.Enabled = true;
					this.menuFile_RecentSolutions.Enabled = true;
					this.menuSolution_Build.Enabled = true;
					this.menuSolution_DebugInfo.Enabled = true;
					this.menuSolution_Start.Enabled = true;
					this.menuSolution_Pause.Enabled = false;
					this.menuSolution_Stop.Enabled = false;
					this.menuSolution_Step.Enabled = false;
					this.menuSolution_SuspendUIUpdates.Enabled = true;
					this.menu_SolutionMode.Enabled = true;
					this.tsiText.Caption = "Ready";

					// The item is disabled from Starting until Stopped, so the user cannot change
					// the Checked value read here between the suspend and this resume.
					if (this.menuSolution_SuspendUIUpdates.Checked)
					{
						this.ResumeUpdates();
					}
					break;
			}
		}

		#endregion

		#region EventManager

		/// <summary>
		/// All four dispatcher handlers do the same thing; the status handler re-reads
		/// EventManager.Status instead of relying on which event fired.
		/// </summary>
		private void Dispatcher_EventManagerStarted(object sender, EventArgs e)
		{
			Action it = new Action(() => { this.HandleEventManagerStatusChange(); });

			if (this.InvokeRequired)
			{
				this.Invoke(it);
			}
			else
			{
				it();
			}
		}

		private void Dispatcher_EventManagerStopped(object sender, EventArgs e)
		{
			Action it = new Action(() => { this.HandleEventManagerStatusChange(); });

			if (this.InvokeRequired)
			{
				this.Invoke(it);
			}
			else
			{
				it();
			}
		}

		private void Dispatcher_EventManagerPaused(object sender, EventArgs e)
		{
			Action it = new Action(() => { this.HandleEventManagerStatusChange(); });

			if (this.InvokeRequired)
			{
				this.Invoke(it);
			}
			else
			{
				it();
			}
		}

		private void Dispatcher_EventManagerResumed(object sender, EventArgs e)
		{
			Action it = new Action(() => { this.HandleEventManagerStatusChange(); });

			if (this.InvokeRequired)
			{
				this.Invoke(it);
			}
			else
			{
				it();
			}
		}


		/// <summary>
		/// NoErrors is treated as running: Pause and Stop are enabled, and Step, the event choice
		/// and the pause time are locked. Paused enables Step and captions Start as Continue, which
		/// Solution_Start_Click turns into Resume. Stopped leaves the status text to
		/// HandleRunnerStateChange. Any other status changes nothing.
		/// </summary>
		private void HandleEventManagerStatusChange()
		{
			switch (Global.Framework.EventManager.Status)
			{
				case EventManagerStatus.NoErrors:
					this.menuSolution_Start.Enabled = false;
					this.menuSolution_Pause.Enabled = true;
					this.menuSolution_Stop.Enabled = true;
					this.menuSolution_Step.Enabled = false;
					this.menuSolution_Event.Enabled = false;
                    this.menuSolution_DtpPause.Enabled = false;
                    this.menuSolution_Start.Caption = "Start";
					this.tsiText.Caption = string.Format("Running {0} ...", Global.SolutionManager.ActiveSolution.Name);
					break;

				case EventManagerStatus.Paused:
					this.menuSolution_Start.Enabled = true;
					this.menuSolution_Pause.Enabled = false;
					this.menuSolution_Stop.Enabled = true;
					this.menuSolution_Step.Enabled = true;
					this.menuSolution_Event.Enabled = true;
                    this.menuSolution_DtpPause.Enabled = true;
                    this.menuSolution_Start.Caption = "Continue";
					this.tsiText.Caption = string.Format("Paused {0} ...", Global.SolutionManager.ActiveSolution.Name);
					break;

				case EventManagerStatus.Stopped:
					this.menuSolution_Start.Enabled = true;
					this.menuSolution_Pause.Enabled = false;
					this.menuSolution_Stop.Enabled = false;
					this.menuSolution_Step.Enabled = false;
					this.menuSolution_Event.Enabled = true;
                    this.menuSolution_DtpPause.Enabled = true;
                    this.menuSolution_Start.Caption = "Start";
					break;
			}
		}

		#endregion

		#region UI manipulation

		/// <summary>
		/// The static DockWindow.UpdateSuspended flag is set before the loop. Every dock control is
		/// visited, not only Fill-docked ones, and controls that are not DockWindow are skipped.
		/// </summary>
		private void SuspendUpdates()
		{
			DockWindow.UpdateSuspended = true;

			foreach (DockControl window in Global.DockManager.GetDockControls())
			{
				if (window is DockWindow)
				{
					((DockWindow)window).SuspendUpdates();
				}
			}
		}

		/// <summary>
		/// Mirrors SuspendUpdates: the static flag is cleared first, then each DockWindow resumes.
		/// </summary>
		private void ResumeUpdates()
		{
			DockWindow.UpdateSuspended = false;

			foreach (DockControl window in Global.DockManager.GetDockControls())
			{
				if (window is DockWindow)
				{
					((DockWindow)window).ResumeUpdates();
				}
			}
		}

		/// <summary>
		/// Both strategy managers are checked, and a single clear covers either. A mismatch clears
		/// when the framework is Live and the choice is not Real, or when it is not Live and the
		/// choice is Real. For example, not Live with BackTesting selected and Optimization chosen:
		/// no clear. Choosing Real instead: clear.
		/// </summary>
		private void CheckStrategyMode()
		{
			StrategyMode selectedMode = StrategyMode;
			bool clear = false;

			if (selectedMode != Global.Framework.StrategyManager.Mode)
			{
				if (Global.Framework.Mode == FrameworkMode.Live)
				{
					if (selectedMode != StrategyMode.Real)
					{
						clear = true;
					}
				}
				else
				{
					if (selectedMode == StrategyMode.Real)
					{
						clear = true;
					}
				}
			}

			if (selectedMode != Global.Framework.StrategyManager_.Mode)
			{
				if (Global.Framework.Mode == FrameworkMode.Live)
				{
					if (selectedMode != StrategyMode.Real)
					{
						clear = true;
					}
				}
				else
				{
					if (selectedMode == StrategyMode.Real)
					{
						clear = true;
					}
				}
			}

			if (clear)
			{
				ClearWithMessage();
			}

			// The mode is applied to both managers and to the saved configuration whether or not a
			// clear happened.
			Global.Framework.StrategyManager.Mode = selectedMode;
			Global.Framework.StrategyManager_.Mode = selectedMode;
			torleTorConfiguration.StrategyMode = selectedMode;
		}

		private void ClearWithMessage()
		{
            // Writes a timestamped line to the console, then clears the framework; no message box
            // is shown.
            Console.WriteLine(DateTime.Now.ToString() + " Framework::Clear Mode changed");
            Global.Framework.Clear();
		}

		/// <summary>
		/// Holds an item for the step-event combo. ToString returns Name so the combo shows the
		/// name, and Value carries the byte given to EventManager.Step.
		/// </summary>
		private class NameValue
		{
			public String Name;
			public byte Value;

			public NameValue(string name, byte value)
			{
				this.Name = name;
				this.Value = value;
			}

			override public string ToString()
			{
				return this.Name;
			}
		}

		#endregion

		#endregion
	}
}
