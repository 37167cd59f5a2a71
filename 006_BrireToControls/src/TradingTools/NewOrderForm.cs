/*
 * Builds an order-entry panel that shows live bid and ask prices for one instrument from one data
 * provider, and sends either a single order or a linked take-profit/stop-loss pair through the
 * matching execution provider. OnInit fills the combo lists, colours the buttons and hooks the
 * framework's Bid and Ask events. OnSetArgs turns incoming event args into a configuration, and
 * OnSetConfiguration applies it: it picks the providers, portfolio, instrument, order type and
 * prices. Choosing an instrument re-subscribes market data, reloads the embedded order book and
 * resets the price steps. The order-type combo decides which editors are enabled and which send
 * buttons show, and the send paths build Order objects from the editors and register and send them
 * once the execution provider is connected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Svg;
using DevExpress.Utils.Win;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking.Helpers;
using DevExpress.XtraEditors;
using BrireTo.Controls.Tools;

namespace BrireTo.Controls.TradingTools
{
    /// <summary>
    /// The class is not partial, so framework, configuration and ChangeArgs come from the base
    /// class. Its generic argument fixes the configuration type that OnSetArgs builds and
    /// OnSetConfiguration receives.
    /// </summary>
    public class NewOrderForm : PersistentControl<NewOrderFormConfiguration>
    {
        /// <summary>
        /// Resolved from configuration.ProviderId in OnSetConfiguration. It is used for
        /// subscriptions, for filtering Bid/Ask events, for the portfolio name and in error
        /// messages.
        /// </summary>
        IDataProvider marketDataProvider;
        /// <summary>
        /// Resolved from the same provider id as the data provider. It can stay null, and both send
        /// paths check for that before sending.
        /// </summary>
        IExecutionProvider executionProvider;
        /// <summary>
        /// Looked up by the name that portfolioName builds, so it depends on marketDataProvider
        /// being set first.
        /// </summary>
        Portfolio portfolio;
        /// <summary>
        /// Null until cbxInstrument_SelectedIndexChanged accepts an Instrument, so OnBid and OnAsk
        /// compare its Id through ?. and match nothing before then.
        /// </summary>
        Instrument instrument;
        /// <summary>
        /// Captured in OnInit and read by OnSetGuid for the floating width, so it holds a real size
        /// only after OnInit has run.
        /// </summary>
        Size initialSize;
        public DevExpress.Utils.Svg.SvgPalette svgPalette;
        /// <summary>
        /// Taken from the default look and feel when the control is created; OnInit reads its
        /// default SVG palette for the button colours.
        /// </summary>
        public DevExpress.Skins.Skin skin = CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveLookAndFeel);

        /// <summary>
        /// This string and OneCancelsAll are pseudo order types placed in cbxOrderType next to the
        /// OrderType names. They are matched by string equality, and every Enum.Parse on the combo
        /// text must rule them out first.
        /// </summary>
        const string TPSL = "OCA (Take Profit & Stop Loss)";
        const string OneCancelsAll = "OCA (One-Cancels-All)";

        /// <summary>
        /// These rows remember the last price shown on each button, so SetBidPrice and SetAskPrice
        /// can skip redundant text updates.
        /// </summary>
        NewOrderViewRow bidRow, askRow;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Needs marketDataProvider to be set. For a provider named Feed it yields "Stream -
        /// [Feed]".
        /// </summary>
        private string portfolioName
        {
            get
            {
                return string.Format("{0} - [{1}]", "Stream", marketDataProvider.Name);
            }
        }

        /// <summary>
        /// Parses the free text of cbxAlgo. "12" gives 12, while blank or non-numeric text gives
        /// null, and then the send paths leave the order's AlgoId untouched. Each read parses the
        /// text again.
        /// </summary>
        private int? AlgoId
        {
            get
            {
                int algoId;
                if (int.TryParse(cbxAlgo.Text, out algoId)) return algoId;

                return null;
            }
        }

        /// <summary>
        /// The constructor widens all four spin editors to the range 0 to decimal.MaxValue;
        /// OnInstrumentChanged later narrows the quantity bounds to the instrument's limits.
        /// </summary>
        public NewOrderForm()
        {
            InitializeComponent();

            nudLimitPrice.Properties.MinValue = 0;
            nudLimitPrice.Properties.MaxValue = decimal.MaxValue;
            nudStopPrice.Properties.MinValue = 0;
            nudStopPrice.Properties.MaxValue = decimal.MaxValue;
            nudQty.Properties.MinValue = 0;
            nudQty.Properties.MaxValue = decimal.MaxValue;
            nudPegDif.Properties.MinValue = 0;
            nudPegDif.Properties.MaxValue = decimal.MaxValue;
        }

        protected override void OnInit()
        {
            initialSize = Parent.Size;

            // The layout height is the primary screen's working area minus a caption bar and 24
            // pixels. For example, a working height of 1040 and a caption of 23 gives 1017 - 24 =
            // 993.
            double fullScreenHeight = Screen.PrimaryScreen.WorkingArea.Height - SystemInformation.CaptionHeight;
            lcNorm.Size = new Size(lcNorm.Size.Width, (int)fullScreenHeight - 24);

            // Gives handlers that read configuration a default instance until OnSetConfiguration
            // replaces it.
            configuration = new NewOrderFormConfiguration();

            // askRow is added first and bidRow second; later code reaches the rows only through
            // these two fields.
            ObservableCollection<NewOrderViewRow> n = new ObservableCollection<NewOrderViewRow>();
            n.Add(askRow = new NewOrderViewRow());
            n.Add(bidRow = new NewOrderViewRow());

            new BriretoStreamAccountSwitch(cbxAccount, framework, this);

            svgPalette = skin.SvgPalettes[Skin.DefaultSkinPaletteName];

            // GetSvgColor falls back to the named colour's string when the palette lacks an entry.
            // Red marks the selling buttons (Bid, Sell), green the buying ones (Ask, Buy), and
            // blue the TP/SL button.
            Color svgRed = svgPalette.GetSvgColor("Red", Color.Red.ToString()).Value;
            Color svgGreen = svgPalette.GetSvgColor("Green", Color.Green.ToString()).Value;
            Color svgBlue = svgPalette.GetSvgColor("Blue", Color.Blue.ToString()).Value;

            // One 12-point bold font is built from the control's font family and shared by the
            // four trade buttons.
            Font smallFont = new Font(Font.FontFamily.Name, 12, FontStyle.Bold);

            btnBid.ForeColor = svgRed;
            btnAsk.ForeColor = svgGreen;

            btnBid.Font = smallFont;
            btnAsk.Font = smallFont;

            btnSell.ForeColor = svgRed;
            btnBuy.ForeColor = svgGreen;

            btnSell.Font = smallFont;
            btnBuy.Font = smallFont;

            btnSendTPSL.ForeColor = svgBlue;

            // Runs before the events are hooked. instrument is still null here, so the instrument
            // list selects nothing, and cbxInstrument_SelectedIndexChanged, if raised, returns at
            // its type check without subscribing.
            InitParameters();

            // These handlers stay attached until OnClosing removes them; they filter on provider
            // and instrument themselves.
            framework.EventManager.Dispatcher.Bid += OnBid;
            framework.EventManager.Dispatcher.Ask += OnAsk;
        }


        protected override void OnClosing(CancelEventArgs e)
        {

            // The quote handlers are detached before the subscription is dropped, so no update
            // reaches the controls while the panel closes.
            framework.EventManager.Dispatcher.Bid -= OnBid;
            framework.EventManager.Dispatcher.Ask -= OnAsk;

            // Only an instrument that was actually selected was subscribed, so a null instrument
            // skips the unsubscribe.
            if (instrument != null)
            {
                framework.SubscriptionManager.Unsubscribe(marketDataProvider, instrument);
            }

            // The embedded order book is closed with a fresh CancelEventArgs, so its outcome does
            // not affect the cancel state passed to the base class.
            orderBookNorm.Close(new CancelEventArgs());

            base.OnClosing(e);
        }

        protected override void OnSetGuid()
        {
            // The cast assumes the control sits three parent levels below a DockPanel; any other
            // hierarchy throws InvalidCastException here.
            DockPanel p = (DockPanel)Parent.Parent.Parent;

            // Together these options let the panel only float: it cannot be docked to any edge,
            // filled, tabbed, maximised or resized.
            p.Options.AllowFloating = true;
            p.Options.AllowDockFill = false;
            p.Options.ShowMaximizeButton = false;
            p.Options.AllowDockAsTabbedDocument = false;
            p.Options.AllowDockBottom = false;
            p.Options.AllowDockRight = false;
            p.Options.AllowDockLeft = false;
            p.Options.AllowDockTop = false;
            p.Options.ResizeDirection = ResizeDirection.None;
            p.Dock = DockingStyle.Float;


            // The float height is the working area minus one caption height, and the width is the
            // parent width recorded in OnInit.
            double fullScreenHeight = Screen.PrimaryScreen.WorkingArea.Height - SystemInformation.CaptionHeight;
            p.FloatSize = new Size(initialSize.Width, (int)fullScreenHeight);
        }

        /// <summary>
        /// The cast throws for any args type other than NewOrderFormEventArgs, and e.Instrument
        /// must be non-null. Only the symbol is stored; OnSetConfiguration looks the instrument up
        /// again through InstrumentManager.
        /// </summary>
        protected override NewOrderFormConfiguration OnSetArgs(IPersistentArgs args)
        {
            NewOrderFormEventArgs e = (NewOrderFormEventArgs)args;

            NewOrderFormConfiguration config = new NewOrderFormConfiguration()
            {
                Symbol = e.Instrument.Symbol,
                ProviderId = e.ProviderId,
                OCA = e.OCA,
                Portfolio = e.Portfolio,
                Price = e.Price,
                Qty = e.Qty,
                Side = e.Side,
                StopPx = e.StopPx,
                TimeInForce = e.TimeInForce,
                OrderText = e.OrderText,
                Type = e.Type,
                IsTPSL = e.IsTPSL,
                PositionSide = e.PositionSide
            };

            return config;
        }

        protected override void OnSetConfiguration(NewOrderFormConfiguration configuration)
        {
            this.configuration = configuration;

            // The data and execution providers are both looked up with the same ProviderId.
            marketDataProvider = framework.ProviderManager.GetDataProvider(configuration.ProviderId);
            executionProvider = framework.ProviderManager.GetExecutionProvider(configuration.ProviderId);
            // When the provider has no execution side and the data provider's Id is 56, orders go
            // to the framework's ExecutionSimulator instead. This line needs marketDataProvider to
            // be non-null.
            if (executionProvider == null && marketDataProvider.Id == 56)
            {
                executionProvider = framework.ProviderManager.ExecutionSimulator;
            }
            portfolio = framework.PortfolioManager.GetByName(portfolioName);

            // the instrument changes through the list's handler, which unsubscribes the one before
            cbxInstrument.SelectedItem = framework.InstrumentManager[configuration.Symbol];
            // Selects the route whose ID equals the provider id. When none matches, the
            // placeholder chosen in InitParameters stays selected, and the senders then use route
            // 47.
            SetRoute(configuration.ProviderId);

            // Selecting by the enum's name matches the strings InitParameters put in the list, and
            // it raises cbxOrderType_SelectedIndexChanged to set up the editors.
            if (configuration.Type != null)
            {
                cbxOrderType.SelectedItem = configuration.Type.Value.ToString();
            }

            if (configuration.IsTPSL)
            {
                cbxModeNorm.SelectedItem = ControlMode.Advanced;
                // The IndexOf check keeps the TPSL entry from being added twice when a
                // configuration is applied more than once.
                if (cbxOrderType.Properties.Items.IndexOf(TPSL) < 0)
                {
                    cbxOrderType.Properties.Items.Add(TPSL);
                }
                // Selecting TPSL runs the order-type handler while configuration already holds
                // PositionSide, so the editor labels become TP/SL before the prices below are
                // filled in.
                cbxOrderType.SelectedItem = TPSL;

                // For a Long position with Price 95 and StopPx 110, the stop editor gets 95 and
                // the limit editor 110. For a Short position with Price 90 and StopPx 105, the
                // limit editor gets 90 and the stop editor 105.
                if (configuration.PositionSide != null)
                {
                    if (configuration.PositionSide == PositionSide.Long)
                    {
                        if (configuration.Price != null)
                        {
                            nudStopPrice.Value = (decimal)configuration.Price.Value; //For price - Stop loss order price
                        }

                        if (configuration.StopPx != null)
                        {
                            nudLimitPrice.Value = (decimal)configuration.StopPx.Value; //For price - Take profit order price
                        }
                    }
                    else
                    {
                        if (configuration.Price != null)
                        {
                            nudLimitPrice.Value = (decimal)configuration.Price.Value; //For price - Take profit order price
                        }

                        if (configuration.StopPx != null)
                        {
                            nudStopPrice.Value = (decimal)configuration.StopPx.Value; //For price - Stop loss order price
                        }
                    }
                }
            }

            // The OCA entry is appended after the OrderType names (and after TPSL, if that was
            // added), and only once.
            if (cbxOrderType.Properties.Items.IndexOf(OneCancelsAll) < 0)
            {
                cbxOrderType.Properties.Items.Add(OneCancelsAll);
            }

            // The cast-free assignment relies on the list holding TimeInForce values rather than
            // strings, as InitParameters adds them.
            if (configuration.TimeInForce != null)
            {
                cbxTIFs.SelectedItem = configuration.TimeInForce.Value;
            }

            // Runs before Qty is applied, so a configured quantity is kept rather than replaced by
            // the minimum.
            OnInstrumentChanged();

            if (configuration.Qty != null)
            {
                nudQty.Value = configuration.Qty.Value;
            }
        }

        /// <summary>
        /// Applies the current instrument's limits to the quantity editor; a limit of zero or less
        /// leaves the current bound untouched. With MinimumOrderSize 100 and MinimumStepSize 10,
        /// the quantity starts at 100 and spins in steps of 10. It needs instrument to be non-null.
        /// </summary>
        private void OnInstrumentChanged()
        {
            if (instrument.MinimumOrderSize > 0)
            {
                nudQty.Properties.MinValue = instrument.MinimumOrderSize;
                nudQty.Value = instrument.MinimumOrderSize;
            }
            if (instrument.MaximumOrderSize > 0)
            {
                nudQty.Properties.MaxValue = instrument.MaximumOrderSize;
            }
            if (instrument.MinimumStepSize > 0)
            {
                nudQty.Properties.Increment = instrument.MinimumStepSize;
            }
        }

        /// <summary>
        /// Clears each list before refilling it, so calling it again never duplicates entries.
        /// Selecting defaults here raises the matching SelectedIndexChanged handlers.
        /// </summary>
        private void InitParameters()
        {
            cbxInstrument.Properties.Items.Clear();
            foreach (Instrument i in framework.InstrumentManager.Instruments)
            {
                cbxInstrument.Properties.Items.Add(i);
            }
            cbxInstrument.SelectedItem = instrument;

            cbxTIFs.Properties.Items.Clear();
            foreach (TimeInForce tif in Enum.GetValues(typeof(TimeInForce)))
            {
                cbxTIFs.Properties.Items.Add(tif);
            }
            cbxTIFs.SelectedItem = TimeInForce.Day;

            cbxOrderType.Properties.Items.Clear();
            // The list holds names rather than OrderType values, so the TPSL/OCA strings can share
            // it, and every reader converts back with Enum.Parse. Market is the default.
            foreach (OrderType type in Enum.GetValues(typeof(OrderType)))
            {
                cbxOrderType.Properties.Items.Add(type.ToString());
            }
            cbxOrderType.SelectedItem = OrderType.Market.ToString();

            cbxModeNorm.Properties.Items.Clear();
            foreach (ControlMode mode in Enum.GetValues(typeof(ControlMode)))
            {
                cbxModeNorm.Properties.Items.Add(mode);
            }
            // Selecting Normal raises cbxMode_SelectedIndexChanged, which hides the advanced
            // fields.
            cbxModeNorm.SelectedItem = ControlMode.Normal;

            cbxRoute.Properties.Items.Clear();
            // Index 0 is a placeholder with ID 0; both senders treat index 0 as "no route chosen"
            // and fall back to 47.
            cbxRoute.Properties.Items.Add(new RouteItem("Route...", 0));
            // Only providers that implement IExecutionProvider become routes, each identified by
            // its provider Id.
            foreach (IProvider p in framework.ProviderManager.Providers)
            {
                if (p is IExecutionProvider)
                {
                    cbxRoute.Properties.Items.Add(new RouteItem(p.Name, p.Id));
                }
            }
            cbxRoute.SelectedIndex = 0;

            cbxPegOrdType.Properties.Items.Clear();
            // Each peg and ExecInst list starts with a "None" entry carrying '0', selected by
            // default. SendCommonOrder skips a field when its combo shows "None".
            cbxPegOrdType.Properties.Items.Add(new NameValue("None", '0'));
            cbxPegOrdType.Properties.Items.Add(new NameValue("F - Limit", 'F'));
            cbxPegOrdType.Properties.Items.Add(new NameValue("Z - Iceberg", 'Z'));
            cbxPegOrdType.SelectedIndex = 0;

            cbxPegOrdSide.Properties.Items.Clear();
            cbxPegOrdSide.Properties.Items.Add(new NameValue("None", '0'));
            cbxPegOrdSide.Properties.Items.Add(new NameValue("1 - Bid", '1'));
            cbxPegOrdSide.Properties.Items.Add(new NameValue("2 - Offer", '2'));
            cbxPegOrdSide.Properties.Items.Add(new NameValue("3 - Mid", '3'));
            cbxPegOrdSide.SelectedIndex = 0;

            cbxExecInst.Properties.Items.Clear();
            cbxExecInst.Properties.Items.Add(new NameValue("None", '0'));
            cbxExecInst.Properties.Items.Add(new NameValue("P - Market Peg", 'P'));
            cbxExecInst.Properties.Items.Add(new NameValue("R - Primary Peg", 'R'));
            cbxExecInst.SelectedIndex = 0;
        }

        /// <summary>
        /// The step comes from the instrument's TickSize, or from 10^-digits when TickSize is 0.
        /// The display shows the larger of the two precisions. PriceFormat "F2" with TickSize 0.005
        /// gives step 0.005 and format "N3"; "F4" with TickSize 0 gives step 0.0001 and format
        /// "N4".
        /// </summary>
        private void SetPriceParameters()
        {
            var digits = GetDigits(instrument);

            if (instrument.TickSize != 0d)
            {
                nudLimitPrice.Properties.Increment = (decimal)instrument.TickSize;
                nudStopPrice.Properties.Increment = (decimal)instrument.TickSize;
            }
            else
            {
                decimal increment = (decimal)Math.Pow(0.1, digits);
                nudLimitPrice.Properties.Increment = increment;
                nudStopPrice.Properties.Increment = increment;
            }

            // Only the limit editor's increment is measured, since both editors were just given
            // the same step.
            int changedDigits = calculateDecimals(nudLimitPrice.Properties.Increment);
            if (changedDigits > digits)
            {
                nudLimitPrice.Properties.DisplayFormat.FormatString = string.Format("N{0}", changedDigits);
                nudStopPrice.Properties.DisplayFormat.FormatString = string.Format("N{0}", changedDigits);
            }
            else
            {
                nudLimitPrice.Properties.DisplayFormat.FormatString = string.Format("N{0}", digits);
                nudStopPrice.Properties.DisplayFormat.FormatString = string.Format("N{0}", digits);
            }
        }

        /// <summary>
        /// Puts an externally chosen price into the editor that the current order type uses. TPSL
        /// and OCA selections ignore the call, Market and any unlisted type change nothing,
        /// StopLimit fills only the limit price, and AtTheLowBid fills the stop price.
        /// </summary>
        public void SetPrice(double price)
        {
            string orderType = (string)cbxOrderType.SelectedItem;
            if (orderType == NewOrderForm.TPSL || orderType == NewOrderForm.OneCancelsAll) return;

            // One-Cancels-All also returns above, so only OrderType names reach Enum.Parse.
            switch ((OrderType)Enum.Parse(typeof(OrderType), orderType))
            {
                case OrderType.Market:
                {
                    //Market
                    break;
                }
                case OrderType.Limit:
                {
                    //Limit
                    nudLimitPrice.Value = (decimal)price;
                    break;
                }
                case OrderType.Stop:
                {
                    //Stop
                    nudStopPrice.Value = (decimal)price;
                    break;
                }
                case OrderType.StopLimit:
                {
                    //StopLimit
                    nudLimitPrice.Value = (decimal)price;
                    break;
                }
                case OrderType.AtTheLowBid:
                {
                    //AtTheLow
                    nudStopPrice.Value = (decimal)price;
                    break;
                }
            }
        }

        /// <summary>
        /// Defaults to 5 decimals. When PriceFormat contains "F", it reads the count from
        /// everything after the first character: "F2" gives 2, "F" gives 0, and "N2" keeps 5. Text
        /// after the first character that is not a number makes int.Parse throw.
        /// </summary>
        private int GetDigits(Instrument instrument)
        {
            int result = 5;
            if (instrument.PriceFormat.Contains("F"))
            {
                string s = instrument.PriceFormat.Substring(1);
                if (s.Length > 0) result = int.Parse(s);
                else result = 0;
            }
            return result;
        }
        /// <summary>
        /// Multiplies by 10^count until the value has no fractional part. For 0.005, the values
        /// 0.005, 0.05 and 0.5 keep going and 5 stops it, so the result is 3. Whole numbers give 0,
        /// and a negative value ends the loop at once with 0 because its fractional part is not
        /// positive.
        /// </summary>
        private int calculateDecimals(decimal value)
        {
            int count = 0;
            while ((value * (decimal)Math.Pow(10, count)) - Math.Truncate(value * (decimal)Math.Pow(10, count)) > 0)
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Bids for other providers or instruments are ignored. While either field is null, the
        /// nullable comparison is false, so nothing passes. Matching bids update the button through
        /// InvokeAction.
        /// </summary>
        protected virtual void OnBid(object sender, Bid bid)
        {
            if (bid.ProviderId == marketDataProvider?.Id && bid.InstrumentId == instrument?.Id)
            {
                this.InvokeAction(() => {
                    SetBidPrice(bid.Price);
                });
            }
        }

        protected virtual void OnAsk(object sender, Ask ask)
        {
            if (ask.ProviderId == marketDataProvider?.Id && ask.InstrumentId == instrument?.Id)
            {
                this.InvokeAction(() => {
                    SetAskPrice(ask.Price);
                });
            }
        }

        /// <summary>
        /// Prices equal to the last shown one are skipped. Otherwise the button shows the price in
        /// the instrument's own format; 101.5 with "F2" reads "101.50".
        /// </summary>
        private void SetBidPrice(double price)
        {
            if(!bidRow.Price.Equals(price))
            {   
                bidRow.Price = price;
                btnBid.Text = price.ToString(instrument.PriceFormat);
            }
        }

        private void SetAskPrice(double price)
        {
            if (!askRow.Price.Equals(price))
            {
                askRow.Price = price;
                btnAsk.Text = price.ToString(instrument.PriceFormat);
            }
        }

        /// <summary>
        /// Called on every instrument change so the buttons show "-" until the new instrument's
        /// first bid and ask arrive.
        /// </summary>
        private void ClearPrices()
        {
            btnBid.Text = "-"; 
            btnAsk.Text = "-";
        }

        private void cbxMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlMode mode = (ControlMode)cbxModeNorm.SelectedItem;

            SetMode(mode);
        }

        /// <summary>
        /// Normal hides eight advanced fields and Advanced shows them: MinQty, AlgoId, Account,
        /// Route, both peg combos, the peg difference and ExecInst. BeginUpdate and EndUpdate apply
        /// the eight changes as one relayout.
        /// </summary>
        private void SetMode(ControlMode mode)
        {
            lcNorm.BeginUpdate();
            switch (mode)
            {
                case ControlMode.Normal:
                {
                    layoutControlItem17.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    layoutControlItem15.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    layoutControlItem18.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    layoutControlItem16.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    layoutControlItem20.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    layoutControlItem14.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    layoutControlItem13.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    layoutControlItem12.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    break;
                }
                case ControlMode.Advanced:
                {
                    layoutControlItem17.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    layoutControlItem15.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    layoutControlItem18.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    layoutControlItem16.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    layoutControlItem20.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    layoutControlItem14.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    layoutControlItem13.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    layoutControlItem12.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                }
            }
            lcNorm.EndUpdate();
        }

        /// <summary>
        /// Chooses the send buttons and the enabled editors for the selected type. TPSL shows only
        /// the single TP/SL button, OCA shows Sell and Buy, and every real OrderType hides all
        /// three so only the Bid/Ask buttons send. The peg fields are enabled only for Peg.
        /// </summary>
        private void cbxOrderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            lcgNorm.BeginUpdate();
            string orderTypeNormMode = (string)cbxOrderType.SelectedItem;

            if (orderTypeNormMode == NewOrderForm.TPSL)
            {
                layoutControlItem1.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                layoutControlItem21.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItem22.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

                // For a Long position, the limit editor is labelled TP and the stop editor SL; a
                // Short position swaps the labels. With no PositionSide, the labels stay as they
                // were.
                if (configuration.PositionSide != null)
                {
                    nudLimitPrice.Properties.AdvancedModeOptions.Label = configuration.PositionSide == PositionSide.Long ? "TP" : "SL";
                    nudStopPrice.Properties.AdvancedModeOptions.Label = configuration.PositionSide == PositionSide.Long ? "SL" : "TP";
                }
                nudLimitPrice.Enabled = true;
                nudStopPrice.Enabled = true;
                nudPegDif.Enabled = false;
                cbxPegOrdSide.Enabled = false;
                cbxPegOrdType.Enabled = false;
                cbxExecInst.Enabled = false;
            }
            else  if(orderTypeNormMode == NewOrderForm.OneCancelsAll)
            {
                layoutControlItem1.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItem21.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                layoutControlItem22.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                nudLimitPrice.Enabled = true;
                nudStopPrice.Enabled = true;
                nudPegDif.Enabled = false;
                cbxPegOrdSide.Enabled = false;
                cbxPegOrdType.Enabled = false;
                cbxExecInst.Enabled = false;
            }
            else
            {
                layoutControlItem1.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItem21.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutControlItem22.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                nudLimitPrice.Properties.AdvancedModeOptions.Label = "LimitPrice";
                nudStopPrice.Properties.AdvancedModeOptions.Label = "StopPrice";
                // Any OrderType value without a case below leaves the editors enabled or disabled
                // as the previous selection left them.
                switch ((OrderType)Enum.Parse(typeof(OrderType), orderTypeNormMode))
                {
                    case OrderType.Market:
                    {
                        //Market
                        nudLimitPrice.Enabled = false;
                        nudStopPrice.Enabled = false;
                        nudPegDif.Enabled = false;
                        cbxPegOrdSide.Enabled = false;
                        cbxPegOrdType.Enabled = false;
                        cbxExecInst.Enabled = false;
                        break;
                    }
                    case OrderType.Limit:
                    {
                        //Limit
                        nudLimitPrice.Enabled = true;
                        nudStopPrice.Enabled = false;
                        nudPegDif.Enabled = false;
                        cbxPegOrdSide.Enabled = false;
                        cbxPegOrdType.Enabled = false;
                        cbxExecInst.Enabled = false;
                        break;
                    }
                    case OrderType.MarketOnClose:
                    {
                        //MarketOnClose
                        nudLimitPrice.Enabled = false;
                        nudStopPrice.Enabled = false;
                        nudPegDif.Enabled = false;
                        cbxPegOrdSide.Enabled = false;
                        cbxPegOrdType.Enabled = false;
                        cbxExecInst.Enabled = false;
                        break;
                    }
                    case OrderType.Peg:
                    {
                        //Peg
                        nudLimitPrice.Enabled = false;
                        nudStopPrice.Enabled = false;
                        nudPegDif.Enabled = true;
                        cbxPegOrdSide.Enabled = true;
                        cbxPegOrdType.Enabled = true;
                        cbxExecInst.Enabled = true;
                        break;
                    }
                    case OrderType.Stop:
                    {
                        //Stop
                        nudLimitPrice.Enabled = false;
                        nudStopPrice.Enabled = true;
                        nudPegDif.Enabled = false;
                        cbxPegOrdSide.Enabled = false;
                        cbxPegOrdType.Enabled = false;
                        cbxExecInst.Enabled = false;
                        break;
                    }
                    case OrderType.StopLimit:
                    {
                        //StopLimit
                        nudLimitPrice.Enabled = true;
                        nudStopPrice.Enabled = true;
                        nudPegDif.Enabled = false;
                        cbxPegOrdSide.Enabled = false;
                        cbxPegOrdType.Enabled = false;
                        cbxExecInst.Enabled = false;
                        break;
                    }
                    // Both types share one case and disable every price and peg editor.
                    case OrderType.AtTheLowBid:
                    case OrderType.AtTheHigherOffer:
                    {
                        //AtTheLow/AtTheHigh
                        nudLimitPrice.Enabled = false;
                        nudStopPrice.Enabled = false;
                        nudPegDif.Enabled = false;
                        cbxPegOrdSide.Enabled = false;
                        cbxPegOrdType.Enabled = false;
                        cbxExecInst.Enabled = false;
                        break;
                    }
                }
            }
            lcgNorm.EndUpdate();
        }

        /// <summary>
        /// The order matters: the old instrument is unsubscribed before the field is replaced, and
        /// the new limits, order book, cleared prices and price steps are set before the new
        /// subscription starts. It finally records the symbol and passes new args through
        /// ChangeArgs. It needs marketDataProvider to be set, which OnSetConfiguration does before
        /// it selects the instrument.
        /// </summary>
        private void cbxInstrument_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!(cbxInstrument.SelectedItem is Instrument)) return;

            if (instrument != null)
            {
                framework.SubscriptionManager.Unsubscribe(marketDataProvider, instrument);
            }

            instrument = (Instrument)cbxInstrument.SelectedItem;
            OnInstrumentChanged();

            OrderBookEventArgs obArgs = new OrderBookEventArgs(instrument, marketDataProvider.Id);
            // The order book is closed and then re-initialised with the new instrument and
            // provider id instead of being recreated.
            orderBookNorm.Close(new CancelEventArgs());
            orderBookNorm.Init(framework, null, new object[] { obArgs });

            this.InvokeAction(() => {
                ClearPrices();
            });

            this.InvokeAction(() => {
                SetPriceParameters();
            });

            framework.SubscriptionManager.Subscribe(marketDataProvider, instrument);
            configuration.Symbol = instrument.Symbol;

            NewOrderFormEventArgs args = new NewOrderFormEventArgs(instrument, marketDataProvider.Id);

            ChangeArgs(args);
        }

        /// <summary>
        /// Acts only when TPSL is selected, and sends the closing side of the configured position:
        /// Long sells and Short buys. Without a PositionSide it shows an error and sends nothing.
        /// </summary>
        private void btnSendTPSL_Click(object sender, EventArgs e)
        {
            string ordType = (string)cbxOrderType.SelectedItem;

            if (ordType == TPSL)
            {
                if (configuration.PositionSide == null)
                {
                    XtraMessageBox.Show("PositionSide is empty for TP&SL", "Error");
                    return;
                }

                OrderSide orderSide = configuration.PositionSide == PositionSide.Long ? OrderSide.Sell : OrderSide.Buy;
                SendTPSLOrders(orderSide);
            }
        }

        /// <summary>
        /// The Sell and Buy buttons are visible only in OCA mode; each sends the
        /// take-profit/stop-loss pair on its own side.
        /// </summary>
        private void btnSell_Click(object sender, EventArgs e)
        {
            SendTPSLOrders(OrderSide.Sell);
        }

        private void btnBuy_Click(object sender, EventArgs e)
        {
            SendTPSLOrders(OrderSide.Buy);
        }

        /// <summary>
        /// Clicking the bid price sells and clicking the ask price buys. Send decides whether that
        /// becomes a single order or a TP/SL pair.
        /// </summary>
        private void btnBid_Click(object sender, EventArgs e)
        {
            Send(OrderSide.Sell);
        }

        private void btnAsk_Click(object sender, EventArgs e)
        {
            Send(OrderSide.Buy);
        }

        /// <summary>
        /// In TPSL mode the clicked side is ignored and the position's closing side is used. OCA
        /// sends the pair on the clicked side, and every other entry is parsed back into an
        /// OrderType for a single order.
        /// </summary>
        private void Send(OrderSide orderSide)
        {
            string ordType = (string)cbxOrderType.SelectedItem;

            if (ordType == NewOrderForm.TPSL)
            {
                if (configuration.PositionSide == null)
                {
                    XtraMessageBox.Show("PositionSide is empty for TP&SL", "Error");
                    return;
                }

                OrderSide prefSide = configuration.PositionSide == PositionSide.Long ? OrderSide.Sell : OrderSide.Buy;
                SendTPSLOrders(prefSide);
            }
            else if (ordType == NewOrderForm.OneCancelsAll)
            {
                SendTPSLOrders(orderSide);
            }
            else
            {
                OrderType orderType = (OrderType)Enum.Parse(typeof(OrderType), ordType);
                SendCommonOrder(orderSide, orderType);
            }
        }

        /// <summary>
        /// Builds a Limit order and a Stop order of the same side, quantity, time in force and
        /// route, joined in one OCA group. When the prices come from OnSetConfiguration, the Limit
        /// order gets configuration.StopPx and the Stop order gets configuration.Price for either
        /// position side: Long sells with limit at nudLimitPrice and stop at nudStopPrice, while
        /// Short buys with limit at nudStopPrice and stop at nudLimitPrice.
        /// </summary>
        private void SendTPSLOrders(OrderSide orderSide)
        {
            decimal quantity = nudQty.Value;
            if (quantity <= 0)
            {
                XtraMessageBox.Show("Incorrect Order Quantity", "Error");
                return;
            }

            TimeInForce tif = (TimeInForce)cbxTIFs.SelectedItem;

            double takeProfitPrice = (double)nudLimitPrice.Value;
            double stopLossPrice = (double)nudStopPrice.Value;

            // Route 47 is used unless the user picked an entry other than the placeholder at index
            // 0.
            int route = 47;
            if (cbxRoute.SelectedIndex != 0)
            {
                route = ((RouteItem)cbxRoute.SelectedItem).ID;
            }

            // A Sell puts the limit editor's price on the Limit order and the stop editor's on the
            // Stop order; a Buy swaps them.
            double priceA = orderSide == OrderSide.Sell ? takeProfitPrice : stopLossPrice;
            double priceB = orderSide == OrderSide.Sell ? stopLossPrice : takeProfitPrice;

            // True only when the entered quantity equals the configured Qty; a null Qty never
            // matches. Both orders carry the flag, and their Text gains "LTP" when it is set.
            bool ltpOrder = quantity == configuration.Qty;

            var takeProfit = new Order(executionProvider, portfolio, instrument, OrderType.Limit, orderSide, quantity, priceA, 0d, tif, route, "");
            if (AlgoId.HasValue)
            {
                takeProfit.AlgoId = AlgoId.Value;
            }

            if (!string.IsNullOrEmpty(cbxAccount.Text))
            {
                takeProfit.Account = cbxAccount.Text;
            }

            takeProfit.MinQty = nudMinQty.Value;

            // Reuses the configured OCA id, or else creates a new GUID string. Both orders get the
            // same value, and their Text reads like "TP <id>" and "SL <id>".
            var oca = configuration.OCA;
            if (oca == null)
            {
                oca = Guid.NewGuid().ToString();
            }
            takeProfit.OCA = oca;

            takeProfit.LTP = ltpOrder;
            takeProfit.Text = ltpOrder ? "TP LTP " + oca : "TP " + oca;

            var stopLoss = new Order(executionProvider, portfolio, instrument, OrderType.Stop, orderSide, quantity, 0d, priceB, tif, route, "");
            if (AlgoId.HasValue)
            {
                stopLoss.AlgoId = AlgoId.Value;
            }

            if (!string.IsNullOrEmpty(cbxAccount.Text))
            {
                stopLoss.Account = cbxAccount.Text;
            }

            stopLoss.MinQty = nudMinQty.Value;

            stopLoss.OCA = oca;
            stopLoss.LTP = ltpOrder;
            stopLoss.Text = ltpOrder ? "SL LTP " + oca : "SL " + oca;

            // A data provider without an execution side (other than 56) has no one to send to.
            if (executionProvider == null)
            {
                XtraMessageBox.Show(this, "Cannot send the order, " + marketDataProvider.Name + " does not execute orders.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            // Offers to connect the execution provider. If the provider is still not Connected at
            // the check below, neither order is sent and the user has to send again.
            if (executionProvider.Status != ProviderStatus.Connected)
            {
                bool isConnected = false;
                if (XtraMessageBox.Show(this, "Cannot send the order, provider is not connected." + Environment.NewLine +
                                    "Do you want to connect to " + executionProvider.Name + "?",
                                    "Error",
                                    System.Windows.Forms.MessageBoxButtons.YesNo,
                                    System.Windows.Forms.MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    isConnected = true;
                    executionProvider.Connect();
                }

                if (isConnected && marketDataProvider.Status != ProviderStatus.Connected)
                {
                    XtraMessageBox.Show(this, "Unable to connect to " + marketDataProvider.Name, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }

            // Each order is registered with the OrderManager before it is sent, the take-profit
            // first.
            if (executionProvider.Status == ProviderStatus.Connected)
            {
                framework.OrderManager.Register(takeProfit);
                framework.OrderManager.Send(takeProfit);
                framework.OrderManager.Register(stopLoss);
                framework.OrderManager.Send(stopLoss);
            }
        }

        /// <summary>
        /// Sends one order of the parsed type. Only Limit, Stop, StopLimit and AtTheLowBid read the
        /// price editors, so Market, MarketOnClose and Peg go out with price and stop price 0.
        /// </summary>
        private void SendCommonOrder(OrderSide? orderSide, OrderType ordType)
        {

            if (orderSide == null)
            {
                XtraMessageBox.Show("Order Side not set", "Error");
                return;
            }

            decimal quantity = nudQty.Value;
            if (quantity <= 0)
            {
                XtraMessageBox.Show("Incorrect Order Quantity", "Error");
                return;
            }

            TimeInForce tif = (TimeInForce)cbxTIFs.SelectedItem;

            double price = 0;
            double stopPrice = 0;

            int route = 47;
            switch (ordType)
            {
                case OrderType.Limit:
                {
                    //Limit
                    price = (double)nudLimitPrice.Value;
                    break;
                }
                case OrderType.Stop:
                {
                    //Stop
                    stopPrice = (double)nudStopPrice.Value;
                    break;
                }
                case OrderType.StopLimit:
                {
                    //StopLimit
                    price = (double)nudLimitPrice.Value;
                    stopPrice = (double)nudStopPrice.Value;
                    break;
                }
                case OrderType.AtTheLowBid:
                {
                    //AtTheLow
                    stopPrice = (double)nudStopPrice.Value;
                    break;
                }
            }

            if (cbxRoute.SelectedIndex != 0)
            {
                route = ((RouteItem)cbxRoute.SelectedItem).ID;
            }

            var order = new Order(executionProvider, portfolio, instrument, ordType, (OrderSide)orderSide, quantity, price, stopPrice, tif, route, "");
            if (AlgoId.HasValue)
            {
                order.AlgoId = AlgoId.Value;
            }

            if (!string.IsNullOrEmpty(cbxAccount.Text))
            {
                order.Account = cbxAccount.Text;
            }

            order.MinQty = nudMinQty.Value;

            // For Peg orders the peg difference is always copied. ExecInst becomes a one-character
            // string, and the peg type and peg side characters go into order[1] and order[2], each
            // only when its combo does not show "None".
            if (order.Type == OrderType.Peg)
            {
                order.PegDifference = (double)nudPegDif.Value;
                if (cbxExecInst.SelectedText != "None")
                {
                    order.ExecInst = $"{((NameValue)cbxExecInst.SelectedItem).GetValueAs<char>()}";
                }

                if (cbxPegOrdType.SelectedText != "None")
                {
                    // GetValueAs<char> unboxes the stored object, which works because the items
                    // were built with char values.
                    order[1] = ((NameValue)cbxPegOrdType.SelectedItem).GetValueAs<char>();
                }

                if (cbxPegOrdSide.SelectedText != "None")
                {
                    order[2] = ((NameValue)cbxPegOrdSide.SelectedItem).GetValueAs<char>();
                }
            }

            // OCA and text from the configuration replace the order's own values only when they
            // are non-empty.
            if (!string.IsNullOrEmpty(configuration.OCA))
            {
                order.OCA = configuration.OCA;
            }

            if (!string.IsNullOrEmpty(configuration.OrderText))
            {
                order.Text = configuration.OrderText;
            }

            // A data provider without an execution side (other than 56) has no one to send to.
            if (executionProvider == null)
            {
                XtraMessageBox.Show(this, "Cannot send the order, " + marketDataProvider.Name + " does not execute orders.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            if (executionProvider.Status != ProviderStatus.Connected)
            {
                bool isConnected = false;
                if (XtraMessageBox.Show(this, "Cannot send the order, provider is not connected." + Environment.NewLine +
                                    "Do you want to connect to " + executionProvider.Name + "?",
                                    "Error",
                                    System.Windows.Forms.MessageBoxButtons.YesNo,
                                    System.Windows.Forms.MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    isConnected = true;
                    executionProvider.Connect();
                }

                if (isConnected && marketDataProvider.Status != ProviderStatus.Connected)
                {
                    XtraMessageBox.Show(this, "Unable to connect to " + marketDataProvider.Name, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }

            // The order is registered before it is sent; when the provider is not connected,
            // nothing is sent.
            if (executionProvider.Status == ProviderStatus.Connected)
            {
                framework.OrderManager.Register(order);
                framework.OrderManager.Send(order);
            }
        }

        private void cbxRoute_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Selects the first route item whose ID equals providerId and returns true. With no match,
        /// it leaves the selection as it was and returns false. The placeholder's ID is 0, so
        /// providerId 0 selects it.
        /// </summary>
        private bool SetRoute(int providerId)
        {
            foreach (RouteItem item in cbxRoute.Properties.Items)
            {
                if (item.ID == providerId)
                {
                    cbxRoute.SelectedItem = item;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Normal hides the advanced fields and Advanced shows them; see SetMode.
        /// </summary>
        enum ControlMode
        {
            Normal = 0,
            Advanced
        }

        /// <summary>
        /// A combo item whose ToString supplies the displayed name. GetValueAs casts the boxed
        /// value, so T must be its exact type; asking a char item for an int throws
        /// InvalidCastException.
        /// </summary>
        class NameValue
        {
            string name;
            object value;

            public NameValue(string name, object value)
            {
                this.name = name;
                this.value = value;
            }

            public T GetValueAs<T>()
            {
                return (T)this.value;
            }

            public override string ToString() { return name; }
        }

        /// <summary>
        /// Disposes designer components when present before the base class releases the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.orderBookNorm = new BrireTo.Controls.TradingTools.OrderBook();
            this.lcNorm = new DevExpress.XtraLayout.LayoutControl();
            this.nudStopPrice = new DevExpress.XtraEditors.SpinEdit();
            this.btnAsk = new DevExpress.XtraEditors.SimpleButton();
            this.btnBid = new DevExpress.XtraEditors.SimpleButton();
            this.cbxModeNorm = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxOrderType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.nudQty = new DevExpress.XtraEditors.SpinEdit();
            this.cbxInstrument = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxTIFs = new DevExpress.XtraEditors.ComboBoxEdit();
            this.nudLimitPrice = new DevExpress.XtraEditors.SpinEdit();
            this.cbxExecInst = new DevExpress.XtraEditors.ComboBoxEdit();
            this.nudPegDif = new DevExpress.XtraEditors.SpinEdit();
            this.cbxPegOrdSide = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxAlgo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxRoute = new DevExpress.XtraEditors.ComboBoxEdit();
            this.nudMinQty = new DevExpress.XtraEditors.SpinEdit();
            this.cbxAccount = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxPegOrdType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnSendTPSL = new DevExpress.XtraEditors.SimpleButton();
            this.btnSell = new DevExpress.XtraEditors.SimpleButton();
            this.btnBuy = new DevExpress.XtraEditors.SimpleButton();
            this.lcgNorm = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcNorm)).BeginInit();
            this.lcNorm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStopPrice.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxModeNorm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxOrderType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudQty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxInstrument.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxTIFs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLimitPrice.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxExecInst.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPegDif.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPegOrdSide.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAlgo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxRoute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinQty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAccount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPegOrdType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgNorm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            this.SuspendLayout();
            // 
            // lcNorm
            // 
            this.lcNorm.Controls.Add(this.nudStopPrice);
            this.lcNorm.Controls.Add(this.btnAsk);
            this.lcNorm.Controls.Add(this.btnBid);
            this.lcNorm.Controls.Add(this.cbxModeNorm);
            this.lcNorm.Controls.Add(this.cbxOrderType);
            this.lcNorm.Controls.Add(this.nudQty);
            this.lcNorm.Controls.Add(this.cbxInstrument);
            this.lcNorm.Controls.Add(this.cbxTIFs);
            this.lcNorm.Controls.Add(this.nudLimitPrice);
            this.lcNorm.Controls.Add(this.cbxExecInst);
            this.lcNorm.Controls.Add(this.nudPegDif);
            this.lcNorm.Controls.Add(this.cbxPegOrdSide);
            this.lcNorm.Controls.Add(this.cbxAlgo);
            this.lcNorm.Controls.Add(this.cbxRoute);
            this.lcNorm.Controls.Add(this.nudMinQty);
            this.lcNorm.Controls.Add(this.cbxAccount);
            this.lcNorm.Controls.Add(this.cbxPegOrdType);
            this.lcNorm.Controls.Add(this.btnSendTPSL);
            this.lcNorm.Controls.Add(this.btnSell);
            this.lcNorm.Controls.Add(this.btnBuy);
            this.lcNorm.Controls.Add(this.orderBookNorm);
            this.lcNorm.Dock = System.Windows.Forms.DockStyle.Top;
            this.lcNorm.Location = new System.Drawing.Point(0, 0);
            this.lcNorm.Name = "lcNorm";
            this.lcNorm.Root = this.lcgNorm;
            this.lcNorm.Size = new System.Drawing.Size(496, 597);
            this.lcNorm.TabIndex = 13;
            this.lcNorm.Text = "lcNorm";
            // 
            // orderBookNorm
            // 
            this.orderBookNorm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.orderBookNorm.Location = new System.Drawing.Point(0, 0);
            this.orderBookNorm.Name = "orderBookNorm";
            this.orderBookNorm.Size = new System.Drawing.Size(250, 400);
            this.orderBookNorm.TabIndex = 0;
            // 
            // nudStopPrice
            // 
            this.nudStopPrice.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudStopPrice.Location = new System.Drawing.Point(2, 77);
            this.nudStopPrice.Name = "nudStopPrice";
            this.nudStopPrice.Properties.AdvancedModeOptions.Label = "StopPrice";
            this.nudStopPrice.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.nudStopPrice.Properties.DisplayFormat.FormatString = "N2";
            this.nudStopPrice.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.nudStopPrice.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudStopPrice.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.nudStopPrice.Size = new System.Drawing.Size(232, 40);
            this.nudStopPrice.StyleController = this.lcNorm;
            this.nudStopPrice.TabIndex = 37;
            // 
            // btnAsk
            // 
            this.btnAsk.Location = new System.Drawing.Point(238, 46);
            this.btnAsk.Name = "btnAsk";
            this.btnAsk.Size = new System.Drawing.Size(256, 27);
            this.btnAsk.StyleController = this.lcNorm;
            this.btnAsk.TabIndex = 71;
            this.btnAsk.Text = "Ask";
            this.btnAsk.Click += new System.EventHandler(this.btnAsk_Click);
            // 
            // btnBid
            // 
            this.btnBid.Location = new System.Drawing.Point(2, 46);
            this.btnBid.Name = "btnBid";
            this.btnBid.Size = new System.Drawing.Size(232, 27);
            this.btnBid.StyleController = this.lcNorm;
            this.btnBid.TabIndex = 70;
            this.btnBid.Text = "Bid";
            this.btnBid.Click += new System.EventHandler(this.btnBid_Click);
            // 
            // cbxModeNorm
            // 
            this.cbxModeNorm.Location = new System.Drawing.Point(2, 165);
            this.cbxModeNorm.Name = "cbxModeNorm";
            this.cbxModeNorm.Properties.AdvancedModeOptions.Label = "Mode";
            this.cbxModeNorm.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxModeNorm.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxModeNorm.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxModeNorm.Size = new System.Drawing.Size(232, 40);
            this.cbxModeNorm.StyleController = this.lcNorm;
            this.cbxModeNorm.TabIndex = 69;
            this.cbxModeNorm.SelectedIndexChanged += new System.EventHandler(this.cbxMode_SelectedIndexChanged);
            // 
            // cbxOrderType
            // 
            this.cbxOrderType.Location = new System.Drawing.Point(2, 121);
            this.cbxOrderType.Name = "cbxOrderType";
            this.cbxOrderType.Properties.AdvancedModeOptions.Label = "Order Type";
            this.cbxOrderType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxOrderType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxOrderType.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxOrderType.Size = new System.Drawing.Size(232, 40);
            this.cbxOrderType.StyleController = this.lcNorm;
            this.cbxOrderType.TabIndex = 63;
            this.cbxOrderType.SelectedIndexChanged += new System.EventHandler(this.cbxOrderType_SelectedIndexChanged);
            // 
            // nudQty
            // 
            this.nudQty.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudQty.Location = new System.Drawing.Point(238, 165);
            this.nudQty.Name = "nudQty";
            this.nudQty.Properties.AdvancedModeOptions.Label = "Quantity";
            this.nudQty.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.nudQty.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.nudQty.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.nudQty.Size = new System.Drawing.Size(256, 40);
            this.nudQty.StyleController = this.lcNorm;
            this.nudQty.TabIndex = 42;
            // 
            // cbxInstrument
            // 
            this.cbxInstrument.Location = new System.Drawing.Point(2, 2);
            this.cbxInstrument.Name = "cbxInstrument";
            this.cbxInstrument.Properties.AdvancedModeOptions.Label = "Instrument";
            this.cbxInstrument.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxInstrument.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxInstrument.Size = new System.Drawing.Size(492, 40);
            this.cbxInstrument.StyleController = this.lcNorm;
            this.cbxInstrument.TabIndex = 56;
            this.cbxInstrument.SelectedIndexChanged += new System.EventHandler(this.cbxInstrument_SelectedIndexChanged);
            // 
            // cbxTIFs
            // 
            this.cbxTIFs.Location = new System.Drawing.Point(238, 121);
            this.cbxTIFs.Name = "cbxTIFs";
            this.cbxTIFs.Properties.AdvancedModeOptions.Label = "Time In Force";
            this.cbxTIFs.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxTIFs.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxTIFs.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxTIFs.Size = new System.Drawing.Size(256, 40);
            this.cbxTIFs.StyleController = this.lcNorm;
            this.cbxTIFs.TabIndex = 55;
            // 
            // nudLimitPrice
            // 
            this.nudLimitPrice.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudLimitPrice.Location = new System.Drawing.Point(238, 77);
            this.nudLimitPrice.Name = "nudLimitPrice";
            this.nudLimitPrice.Properties.AdvancedModeOptions.Label = "LimitPrice";
            this.nudLimitPrice.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.nudLimitPrice.Properties.DisplayFormat.FormatString = "N2";
            this.nudLimitPrice.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.nudLimitPrice.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudLimitPrice.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.nudLimitPrice.Size = new System.Drawing.Size(256, 40);
            this.nudLimitPrice.StyleController = this.lcNorm;
            this.nudLimitPrice.TabIndex = 36;
            // 
            // cbxExecInst
            // 
            this.cbxExecInst.Location = new System.Drawing.Point(238, 341);
            this.cbxExecInst.Name = "cbxExecInst";
            this.cbxExecInst.Properties.AdvancedModeOptions.Label = "ExecInst";
            this.cbxExecInst.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxExecInst.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxExecInst.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxExecInst.Size = new System.Drawing.Size(256, 40);
            this.cbxExecInst.StyleController = this.lcNorm;
            this.cbxExecInst.TabIndex = 84;
            // 
            // nudPegDif
            // 
            this.nudPegDif.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudPegDif.Location = new System.Drawing.Point(2, 341);
            this.nudPegDif.Name = "nudPegDif";
            this.nudPegDif.Properties.AdvancedModeOptions.Label = "Peg Difference";
            this.nudPegDif.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.nudPegDif.Properties.DisplayFormat.FormatString = "N2";
            this.nudPegDif.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.nudPegDif.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudPegDif.Properties.Name = "StopPrice";
            this.nudPegDif.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.nudPegDif.Size = new System.Drawing.Size(232, 40);
            this.nudPegDif.StyleController = this.lcNorm;
            this.nudPegDif.TabIndex = 83;
            // 
            // cbxPegOrdSide
            // 
            this.cbxPegOrdSide.Location = new System.Drawing.Point(238, 297);
            this.cbxPegOrdSide.Name = "cbxPegOrdSide";
            this.cbxPegOrdSide.Properties.AdvancedModeOptions.Label = "Peg Order Side";
            this.cbxPegOrdSide.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxPegOrdSide.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxPegOrdSide.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxPegOrdSide.Size = new System.Drawing.Size(256, 40);
            this.cbxPegOrdSide.StyleController = this.lcNorm;
            this.cbxPegOrdSide.TabIndex = 82;
            // 
            // cbxAlgo
            // 
            this.cbxAlgo.Location = new System.Drawing.Point(238, 209);
            this.cbxAlgo.Name = "cbxAlgo";
            this.cbxAlgo.Properties.AdvancedModeOptions.Label = "AlgoId";
            this.cbxAlgo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxAlgo.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxAlgo.Size = new System.Drawing.Size(256, 40);
            this.cbxAlgo.StyleController = this.lcNorm;
            this.cbxAlgo.TabIndex = 81;
            // 
            // cbxRoute
            // 
            this.cbxRoute.Location = new System.Drawing.Point(238, 253);
            this.cbxRoute.Name = "cbxRoute";
            this.cbxRoute.Properties.AdvancedModeOptions.Label = "Route";
            this.cbxRoute.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxRoute.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxRoute.Size = new System.Drawing.Size(256, 40);
            this.cbxRoute.StyleController = this.lcNorm;
            this.cbxRoute.TabIndex = 78;
            this.cbxRoute.SelectedIndexChanged += new System.EventHandler(this.cbxRoute_SelectedIndexChanged);
            // 
            // nudMinQty
            // 
            this.nudMinQty.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudMinQty.Location = new System.Drawing.Point(2, 209);
            this.nudMinQty.Name = "nudMinQty";
            this.nudMinQty.Properties.AdvancedModeOptions.Label = "MinQty";
            this.nudMinQty.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.nudMinQty.Properties.DisplayFormat.FormatString = "N2";
            this.nudMinQty.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.nudMinQty.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudMinQty.Properties.Name = "StopPrice";
            this.nudMinQty.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.nudMinQty.Size = new System.Drawing.Size(232, 40);
            this.nudMinQty.StyleController = this.lcNorm;
            this.nudMinQty.TabIndex = 76;
            // 
            // cbxAccount
            // 
            this.cbxAccount.Location = new System.Drawing.Point(2, 253);
            this.cbxAccount.Name = "cbxAccount";
            this.cbxAccount.Properties.AdvancedModeOptions.Label = "Account";
            this.cbxAccount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxAccount.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxAccount.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxAccount.Size = new System.Drawing.Size(232, 40);
            this.cbxAccount.StyleController = this.lcNorm;
            this.cbxAccount.TabIndex = 79;
            // 
            // cbxPegOrdType
            // 
            this.cbxPegOrdType.Location = new System.Drawing.Point(2, 297);
            this.cbxPegOrdType.Name = "cbxPegOrdType";
            this.cbxPegOrdType.Properties.AdvancedModeOptions.Label = "Peg Order Type";
            this.cbxPegOrdType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxPegOrdType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxPegOrdType.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.cbxPegOrdType.Size = new System.Drawing.Size(232, 40);
            this.cbxPegOrdType.StyleController = this.lcNorm;
            this.cbxPegOrdType.TabIndex = 77;
            // 
            // btnSendTPSL
            // 
            this.btnSendTPSL.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSendTPSL.Location = new System.Drawing.Point(2, 385);
            this.btnSendTPSL.Name = "btnSendTPSL";
            this.btnSendTPSL.Size = new System.Drawing.Size(492, 27);
            this.btnSendTPSL.StyleController = this.lcNorm;
            this.btnSendTPSL.TabIndex = 10;
            this.btnSendTPSL.Text = "Send T/P && S/L Orders";
            this.btnSendTPSL.Click += new System.EventHandler(this.btnSendTPSL_Click);
            // 
            // btnSell
            // 
            this.btnSell.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSell.Location = new System.Drawing.Point(2, 416);
            this.btnSell.Name = "btnSell";
            this.btnSell.Size = new System.Drawing.Size(232, 27);
            this.btnSell.StyleController = this.lcNorm;
            this.btnSell.TabIndex = 10;
            this.btnSell.Text = "Sell";
            this.btnSell.Click += new System.EventHandler(this.btnSell_Click);
            // 
            // btnBuy
            // 
            this.btnBuy.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnBuy.Location = new System.Drawing.Point(238, 416);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Size = new System.Drawing.Size(256, 27);
            this.btnBuy.StyleController = this.lcNorm;
            this.btnBuy.TabIndex = 10;
            this.btnBuy.Text = "Buy";
            this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
            // 
            // lcgNorm
            // 
            this.lcgNorm.GroupBordersVisible = false;
            this.lcgNorm.GroupStyle = DevExpress.Utils.GroupStyle.Light;
            this.lcgNorm.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem11,
            this.layoutControlItem21,
            this.layoutControlItem22,
            this.layoutControlItem4,
            this.layoutControlItem8,
            this.layoutControlItem3,
            this.layoutControlItem6,
            this.layoutControlItem17,
            this.layoutControlItem15,
            this.layoutControlItem18,
            this.layoutControlItem16,
            this.layoutControlItem20,
            this.layoutControlItem14,
            this.layoutControlItem13,
            this.layoutControlItem12,
            this.layoutControlItem5,
            this.layoutControlItem10,
            this.layoutControlItem7,
            this.layoutControlItem2,
            this.layoutControlItem9,
            this.layoutControlItem1});
            this.lcgNorm.Name = "lcgNorm";
            this.lcgNorm.Size = new System.Drawing.Size(496, 597);
            this.lcgNorm.TextVisible = false;
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Location = new System.Drawing.Point(0, 445);
            this.layoutControlItem11.Control = this.orderBookNorm;
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(496, 152);
            this.layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem11.TextVisible = false;
            // 
            // layoutControlItem21
            // 
            this.layoutControlItem21.Control = this.btnSell;
            this.layoutControlItem21.Location = new System.Drawing.Point(0, 75);
            this.layoutControlItem21.Name = "layoutControlItem21";
            this.layoutControlItem21.Size = new System.Drawing.Size(236, 31);
            this.layoutControlItem21.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem21.TextVisible = false;
            this.layoutControlItem21.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItem22
            // 
            this.layoutControlItem22.Control = this.btnBuy;
            this.layoutControlItem22.Location = new System.Drawing.Point(236, 75);
            this.layoutControlItem22.Name = "layoutControlItem22";
            this.layoutControlItem22.Size = new System.Drawing.Size(260, 31);
            this.layoutControlItem22.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem22.TextVisible = false;
            this.layoutControlItem22.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.btnSendTPSL;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 383);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(496, 31);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            this.layoutControlItem1.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.cbxTIFs;
            this.layoutControlItem4.Location = new System.Drawing.Point(236, 119);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(260, 44);
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.nudQty;
            this.layoutControlItem8.Location = new System.Drawing.Point(236, 163);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(260, 44);
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.nudLimitPrice;
            this.layoutControlItem3.Location = new System.Drawing.Point(236, 75);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(260, 44);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.btnAsk;
            this.layoutControlItem6.Location = new System.Drawing.Point(236, 44);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(260, 31);
            this.layoutControlItem6.Text = "Ask";
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem17
            // 
            this.layoutControlItem17.Control = this.nudMinQty;
            this.layoutControlItem17.Location = new System.Drawing.Point(0, 207);
            this.layoutControlItem17.Name = "layoutControlItem17";
            this.layoutControlItem17.Size = new System.Drawing.Size(236, 44);
            this.layoutControlItem17.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem17.TextVisible = false;
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.Control = this.cbxAlgo;
            this.layoutControlItem15.Location = new System.Drawing.Point(236, 207);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Size = new System.Drawing.Size(260, 44);
            this.layoutControlItem15.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem15.TextVisible = false;
            // 
            // layoutControlItem18
            // 
            this.layoutControlItem18.Control = this.cbxAccount;
            this.layoutControlItem18.Location = new System.Drawing.Point(0, 251);
            this.layoutControlItem18.Name = "layoutControlItem18";
            this.layoutControlItem18.Size = new System.Drawing.Size(236, 44);
            this.layoutControlItem18.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem18.TextVisible = false;
            // 
            // layoutControlItem16
            // 
            this.layoutControlItem16.Control = this.cbxRoute;
            this.layoutControlItem16.Location = new System.Drawing.Point(236, 251);
            this.layoutControlItem16.Name = "layoutControlItem16";
            this.layoutControlItem16.Size = new System.Drawing.Size(260, 44);
            this.layoutControlItem16.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem16.TextVisible = false;
            // 
            // layoutControlItem20
            // 
            this.layoutControlItem20.Control = this.cbxPegOrdType;
            this.layoutControlItem20.Location = new System.Drawing.Point(0, 295);
            this.layoutControlItem20.Name = "layoutControlItem20";
            this.layoutControlItem20.Size = new System.Drawing.Size(236, 44);
            this.layoutControlItem20.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem20.TextVisible = false;
            // 
            // layoutControlItem14
            // 
            this.layoutControlItem14.Control = this.cbxPegOrdSide;
            this.layoutControlItem14.Location = new System.Drawing.Point(236, 295);
            this.layoutControlItem14.Name = "layoutControlItem14";
            this.layoutControlItem14.Size = new System.Drawing.Size(260, 44);
            this.layoutControlItem14.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem14.TextVisible = false;
            // 
            // layoutControlItem13
            // 
            this.layoutControlItem13.Control = this.nudPegDif;
            this.layoutControlItem13.Location = new System.Drawing.Point(0, 339);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new System.Drawing.Size(236, 44);
            this.layoutControlItem13.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem13.TextVisible = false;
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.cbxExecInst;
            this.layoutControlItem12.Location = new System.Drawing.Point(236, 339);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(260, 44);
            this.layoutControlItem12.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem12.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.cbxInstrument;
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(496, 44);
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.btnBid;
            this.layoutControlItem10.Location = new System.Drawing.Point(0, 44);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(236, 31);
            this.layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.nudStopPrice;
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 75);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(236, 44);
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.cbxOrderType;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 119);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(236, 44);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.cbxModeNorm;
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 163);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(236, 44);
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // NewOrderForm
            // 
            this.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 609);
            this.Controls.Add(this.lcNorm);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "NewOrderForm";
            this.Text = "New Order";
            ((System.ComponentModel.ISupportInitialize)(this.lcNorm)).EndInit();
            this.lcNorm.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudStopPrice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxModeNorm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxOrderType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudQty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxInstrument.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxTIFs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLimitPrice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxExecInst.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPegDif.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPegOrdSide.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAlgo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxRoute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinQty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAccount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPegOrdType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgNorm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Holds the Limit and StopLimit price and one leg of the TP/SL pair. Its label switches
        /// between LimitPrice, TP and SL.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit nudLimitPrice;
        /// <summary>
        /// Bounded by the instrument's minimum, maximum and step in OnInstrumentChanged; both send
        /// paths reject values of zero or less.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit nudQty;
        private DevExpress.XtraEditors.ComboBoxEdit cbxTIFs;
        /// <summary>
        /// Shown only while TPSL is the selected order type.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnSendTPSL;
        /// <summary>
        /// Shown together with btnBuy only in OCA mode.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnSell;
        private DevExpress.XtraEditors.SimpleButton btnBuy;
        private DevExpress.XtraLayout.LayoutControl lcNorm;
        private DevExpress.XtraEditors.ComboBoxEdit cbxInstrument;
        private DevExpress.XtraEditors.ComboBoxEdit cbxOrderType;
        private DevExpress.XtraEditors.ComboBoxEdit cbxModeNorm;
        /// <summary>
        /// Shows the live ask price and sends a Buy when clicked.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnAsk;
        /// <summary>
        /// Shows the live bid price and sends a Sell when clicked.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnBid;
        /// <summary>
        /// Holds the stop price for Stop, StopLimit and AtTheLowBid, and one leg of the TP/SL pair.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit nudStopPrice;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlGroup lcgNorm;
        private DevExpress.XtraEditors.ComboBoxEdit cbxExecInst;
        private DevExpress.XtraEditors.SpinEdit nudPegDif;
        private DevExpress.XtraEditors.ComboBoxEdit cbxPegOrdSide;
        private DevExpress.XtraEditors.ComboBoxEdit cbxAlgo;
        private DevExpress.XtraEditors.ComboBoxEdit cbxRoute;
        private DevExpress.XtraEditors.SpinEdit nudMinQty;
        private DevExpress.XtraEditors.ComboBoxEdit cbxAccount;
        private DevExpress.XtraEditors.ComboBoxEdit cbxPegOrdType;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        /// <summary>
        /// Closed and re-initialised on every instrument change, and closed again in OnClosing.
        /// </summary>
        private OrderBook orderBookNorm;
    }
}
