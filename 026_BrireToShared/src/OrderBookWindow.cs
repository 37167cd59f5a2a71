/*
 * Shows an OrderBook control in a right-docked window whose title comes from the instrument
 * carried in the window's Key. PersistState is false, so the window's layout state is not kept
 * like that of the persistent windows.
 */
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;
using BrireTo.Controls.TradingTools;

namespace BrireTo.Shared
{
   public class OrderBookWindow : DockWindow
   {
       #region Constructor / Destructor

       public OrderBookWindow()
      {
         InitializeComponent();
      }

       #endregion

       #region Event Handling

       protected override void OnInit()
       {
           base.OnInit();

           // Key must be an OrderBookEventArgs, or the cast throws InvalidCastException; for
           // symbol "XYZ" the caption becomes "XYZ Depth".
           var instrument = ((OrderBookEventArgs)Key).Instrument;

           Text = $"{instrument.Symbol} Depth";
       }

       #endregion

       #region Component Designer Code

       /// <summary>
       /// Clean up any resources being used.
       /// </summary>
       /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
       protected override void Dispose( bool disposing )
      {
         if( disposing && (components != null) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

       private System.ComponentModel.IContainer components;
       private Controls.TradingTools.OrderBook orderBook1;

       private void InitializeComponent()
       {
           this.orderBook1 = new BrireTo.Controls.TradingTools.OrderBook();
           this.SuspendLayout();
           // 
           // orderBook1
           // 
           this.orderBook1.Dock = System.Windows.Forms.DockStyle.Fill;
           this.orderBook1.Location = new System.Drawing.Point(0, 0);
           this.orderBook1.Name = "orderBook1";
           this.orderBook1.Size = new System.Drawing.Size(250, 400);
           this.orderBook1.TabIndex = 0;
           // 
           // OrderBookWindow
           // 
           this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.BackColor = System.Drawing.Color.Empty;
           this.Control = this.orderBook1;
           this.Controls.Add(this.orderBook1);
           this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
           this.ForeColor = System.Drawing.Color.Black;
           this.Name = "OrderBookWindow";
           this.PersistState = false;
           this.Dock = System.Windows.Forms.DockStyle.Fill;
           this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Right;

           this.ImageOptions.SvgImage = global::BrireTo.Shared.Properties.Resources.layers_outline;
           this.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
           this.ResumeLayout(false);
       }
       #endregion
    }
}
