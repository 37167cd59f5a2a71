/*
 * Shows a live price ladder for one instrument and provider in a three-column grid that a timer
 * refreshes. OnInit takes the instrument and provider from the first init argument and starts the
 * timer. On each tick, UpdateOrderBook rebuilds the rows from a level-2 snapshot, unless the
 * toolbar toggle has suspended updates or a rebuild is still running. The toolbar's interval box
 * drives UpdateInterval and saves the value to the framework configuration.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Timer = System.Timers.Timer;

namespace BrireTo.Controls.TradingTools
{
    using Bar = DevExpress.XtraBars.Bar;

    public class OrderBook : FrameworkControl
    {
        #region Fields
        public DevExpress.Utils.Svg.SvgPalette svgPalette;
        public Color red;
        public Color green;
        /// <summary>
        /// Resolved once when the control is built, from whichever look-and-feel is active then;
        /// the constructor reads its default palette for the ladder colors.
        /// </summary>
        public DevExpress.Skins.Skin skin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveLookAndFeel);
        private Instrument instrument;
        private DataManager dataManager;
        private int providerId;
        private Timer timer;
        /// <summary>
        /// True for the span of UpdateOrderBook, so overlapping ticks are dropped instead of
        /// queuing another rebuild.
        /// </summary>
        private bool isProcessing;
        /// <summary>
        /// Bound to the grid once in the constructor; each refresh changes this same collection
        /// rather than replacing it.
        /// </summary>
        private ObservableCollection<OrderBookRowData> dataSource;
        #endregion

        #region Designer fields
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gcBook;
        private DevExpress.XtraGrid.Views.Grid.GridView gvBook;
        private DevExpress.XtraGrid.Columns.GridColumn colBidSize;
        private DevExpress.XtraGrid.Columns.GridColumn colPrice;
        private DevExpress.XtraGrid.Columns.GridColumn colAskSize;
        private BarManager barManager1;
        private Bar bar2;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarCheckItem barCheckItem1;
        private BarEditItem barEditItem1;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        #endregion

        public OrderBook()
        {
            this.InitializeComponent();

            dataSource = new ObservableCollection<OrderBookRowData>();
            gcBook.DataSource = dataSource;

            svgPalette = skin.SvgPalettes[DevExpress.Skins.Skin.DefaultSkinPaletteName];
            red = svgPalette.GetSvgColor("Red", Color.Red.ToString()).Value;
            green = svgPalette.GetSvgColor("Green", Color.Green.ToString()).Value;
        }

        #region Properties
        /// <summary>
        /// Milliseconds. The getter truncates the timer's double interval, and both accessors need
        /// OnInit to have created the timer first.
        /// </summary>
        public int UpdateInterval
        {
            get => (int)timer.Interval;
            set
            {
                timer.Stop();
                timer.Interval = value;
                timer.Start();
            }
        }
        #endregion

        #region Framework implementation
        protected override void OnInit()
        {
            // Expects the first init argument to be an OrderBookEventArgs; any other type makes
            // this cast throw.
            OrderBookEventArgs args0 = (OrderBookEventArgs)args[0];
            instrument = args0.Instrument;
            providerId = args0.ProviderId;

            dataManager = framework.DataManager;

            timer = new Timer();
            int interval = framework.Configuration.OrderBookUpdateInterval;

            // A stored interval of 0 falls back to 1000 ms.
            if (interval == 0)
            {
                interval = 1000;
            }

            timer.Elapsed += Timer_Elapsed;
            barEditItem1.EditValue = interval.ToString();

            if (!timer.Enabled)
            {
                timer.Start();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// System.Timers.Timer raises this on a thread-pool thread, so the grid work goes through
        /// InvokeAction and is not run here directly. A checked toggle means updates are suspended.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (barCheckItem1.Checked)
            {
                return;
            }

            if (isProcessing)
            {
                return;
            }

            InvokeAction(UpdateOrderBook);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The timer is null if OnInit never ran. Stopping it first keeps ticks from arriving while
        /// the control closes, and DoEvents drains pending messages before the base close.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs args)
        {
            timer?.Stop();
            Application.DoEvents();
            base.OnClosing(args);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Each ask is inserted at index 0, so the asks end up in reverse order above the bids. For
        /// example, asks 101, 102, 103 become rows 103, 102, 101, followed by bids 100, 99 in the
        /// order given. A null snapshot leaves the previous rows in place.
        /// </summary>
        private void UpdateOrderBook()
        {
            isProcessing = true;
            // Wraps the clear and refill so the grid repaints once.
            gcBook.BeginUpdate();

            Level2Snapshot snapshot = dataManager.GetLevel2Snapshot(instrument, providerId, 5);

            if (snapshot != null)
            {
                dataSource.Clear();

                foreach (Ask ask in snapshot.Asks)
                {
                    dataSource.Insert(0, new OrderBookRowData(ask.Price, null, ask.Size));
                }

                foreach (Bid bid in snapshot.Bids)
                {
                    dataSource.Add(new OrderBookRowData(bid.Price, bid.Size, null));
                }

                // Format and colors are set again on every refresh: ask sizes are green and bid
                // sizes red, each over a background of the same color at alpha 20.
                colPrice.DisplayFormat.FormatString = instrument.PriceFormat;
                colAskSize.AppearanceCell.ForeColor = green;
                colBidSize.AppearanceCell.ForeColor = red;
                colAskSize.AppearanceCell.BackColor = Color.FromArgb(20, green);
                colBidSize.AppearanceCell.BackColor = Color.FromArgb(20, red);
                
            }

            gcBook.EndUpdate();
            isProcessing = false;
        }

        /// <summary>
        /// Checked means suspended, so the button then offers "Resume updates" with a play icon.
        /// </summary>
        private void barCheckItem1_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            barCheckItem1.Caption = barCheckItem1.Checked ? "Resume updates" : "Suspend updates";
            barCheckItem1.ImageOptions.SvgImage = barCheckItem1.Checked ? Properties.Resources.play : Properties.Resources.pause;
        }

        private void repositoryItemTextEdit1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets digits and control keys such as Backspace through and swallows every other
            // typed key.
            e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar));
        }

        /// <summary>
        /// Ignores empty, non-numeric, overflowing and non-positive text, for example "0" or
        /// "99999999999". A value such as "250" retimes the timer to 250 ms and saves it to the
        /// framework configuration.
        /// </summary>
        private void barEditItem1_EditValueChanged(object sender, EventArgs e)
        {
            string val = barEditItem1.EditValue as string;

            if (string.IsNullOrEmpty(val))
            {
                return;
            }

            if (!int.TryParse(val, out int intVal))
            {
                return;
            }

            if (intVal <= 0)
            {
                return;
            }

            UpdateInterval = intVal;
            framework.Configuration.OrderBookUpdateInterval = intVal;
        }
        #endregion

        #region Designer
        /// <summary>
        /// The grid fills the control below a top toolbar that holds the suspend toggle and the
        /// interval box, and its columns run bid size, price, ask size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gcBook = new DevExpress.XtraGrid.GridControl();
            this.gvBook = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colBidSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAskSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager1 = new BarManager(this.components);
            this.bar2 = new Bar();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.barEditItem1 = new BarEditItem();
            this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            this.barCheckItem1 = new BarCheckItem();
            ((System.ComponentModel.ISupportInitialize)(this.gcBook)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBook)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gcBook
            // 
            this.gcBook.Dock = DockStyle.Fill;
            this.gcBook.Location = new Point(0, 49);
            this.gcBook.MainView = this.gvBook;
            this.gcBook.Name = "gcBook";
            this.gcBook.Size = new Size(200, 251);
            this.gcBook.TabIndex = 2;
            this.gcBook.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvBook});
            // 
            // gvBook
            // 
            this.gvBook.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colBidSize,
            this.colPrice,
            this.colAskSize});
            this.gvBook.GridControl = this.gcBook;
            this.gvBook.Name = "gvBook";
            this.gvBook.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvBook.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvBook.OptionsBehavior.Editable = false;
            this.gvBook.OptionsView.ShowGroupPanel = false;
            this.gvBook.OptionsView.ShowIndicator = false;
            this.gvBook.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gvBook.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gvBook.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.gvBook.OptionsSelection.EnableAppearanceHotTrackedRow = DevExpress.Utils.DefaultBoolean.True;
            this.gvBook.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvBook.OptionsSelection.EnableAppearanceFocusedRow = true;
            // 
            // colBidSize
            // 
            this.colBidSize.FieldName = "BidSize";
            this.colBidSize.Name = "colBidSize";
            this.colBidSize.Visible = true;
            this.colBidSize.VisibleIndex = 0;
            // 
            // colPrice
            // 
            this.colPrice.FieldName = "Price";
            this.colPrice.Name = "colPrice";
            this.colPrice.Visible = true;
            this.colPrice.VisibleIndex = 1;
            this.colPrice.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // colAskSize
            // 
            this.colAskSize.FieldName = "AskSize";
            this.colAskSize.Name = "colAskSize";
            this.colAskSize.Visible = true;
            this.colAskSize.VisibleIndex = 2;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new Bar[] {
            this.bar2});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] {
            this.barEditItem1,
            this.barCheckItem1});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 3;
            this.barManager1.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barCheckItem1),
            new LinkPersistInfo(this.barEditItem1)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new Size(200, 24);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 300);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new Size(200, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 24);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new Size(0, 276);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(200, 24);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new Size(0, 276);
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "Update Interval, ms";
            this.barEditItem1.Edit = this.repositoryItemTextEdit1;
            this.barEditItem1.Id = 1;
            this.barEditItem1.Name = "barEditItem1";
            this.barEditItem1.EditValueChanged += new EventHandler(this.barEditItem1_EditValueChanged);
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.KeyPress += new KeyPressEventHandler(this.repositoryItemTextEdit1_KeyPress);
            // 
            // barCheckItem1
            // 
            this.barCheckItem1.Caption = "Suspend updates";
            this.barCheckItem1.Id = 2;
            this.barCheckItem1.ImageOptions.SvgImage = Properties.Resources.pause;
            this.barCheckItem1.ImageOptions.SvgImageSize = new Size(16, 16);
            this.barCheckItem1.Name = "barCheckItem1";
            this.barCheckItem1.CheckedChanged += new ItemClickEventHandler(this.barCheckItem1_CheckedChanged);
            // 
            // OrderBook
            // 
            this.Appearance.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Appearance.ForeColor = Color.Black;
            this.Appearance.Options.UseFont = true;
            this.Appearance.Options.UseForeColor = true;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gcBook);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "OrderBook";
            this.Size = new Size(200, 300);
            ((System.ComponentModel.ISupportInitialize)(this.gcBook)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBook)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
