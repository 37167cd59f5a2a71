/*
 * Wraps an OptimizationResultControl that fills this dock window and opens fill-docked, with a
 * Segoe UI 8.25pt font, black text and the title "Optimization Results". It adds no behaviour
 * beyond the designer layout and disposal.
 */
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;

namespace BrireTo.Shared
{
   public class OptimizationResultWindow : DockWindow
   {
       #region Constructor / Destructor

       public OptimizationResultWindow()
      {
         InitializeComponent();
      }

       #endregion

       #region Component Designer Code

       /// <summary>
       /// Clean up any resources being used.
       /// </summary>
       /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
       protected override void Dispose( bool disposing )
      {
         // components stays null unless the designer adds container-owned components, so the null
         // check is needed before disposing.
         if( disposing && (components != null) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

       private System.ComponentModel.IContainer components;
       private Controls.Optimization.OptimizationResultControl optimizationResult;

       private void InitializeComponent()
       {
           this.optimizationResult = new BrireTo.Controls.Optimization.OptimizationResultControl();
           this.SuspendLayout();
           // 
           // optimizationResult
           // 
           this.optimizationResult.Dock = System.Windows.Forms.DockStyle.Fill;
           this.optimizationResult.Location = new System.Drawing.Point(0, 0);
           this.optimizationResult.Name = "optimizationResult";
           this.optimizationResult.Size = new System.Drawing.Size(250, 400);
           this.optimizationResult.TabIndex = 0;
           // 
           // OptimizationResultWindow
           // 
           this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.BackColor = System.Drawing.Color.Empty;
           this.Control = this.optimizationResult;
           this.Controls.Add(this.optimizationResult);
           this.InitialDockLocation = DevExpress.XtraBars.Docking.DockingStyle.Fill;
           this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
           this.ForeColor = System.Drawing.Color.Black;
           this.Name = "OptimizationResultWindow";
           this.Text = "Optimization Results";
           this.ResumeLayout(false);

       }

       #endregion
    }
}
