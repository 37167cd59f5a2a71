using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrireTo.Groups;

namespace BrireTo.Controls.StrategyLogs
{
    public partial class StrategyParameters : FrameworkControl, IGroupListener
    {
        private System.ComponentModel.IContainer components = null;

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
            this.trvParameters = new System.Windows.Forms.TreeView();
            this.ctxParameters = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxParameters_Execute = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxParameters_QuoteMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxParameters_Properties = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // trvParameters
            // 
            this.trvParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvParameters.Location = new System.Drawing.Point(0, 0);
            this.trvParameters.Name = "trvParameters";
            this.trvParameters.Size = new System.Drawing.Size(150, 150);
            this.trvParameters.TabIndex = 0;
            this.trvParameters.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvParameters_AfterSelect);
            this.trvParameters.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.trvParameters_NodeMouseDoubleClick);
            this.trvParameters.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvParameters_MouseDown);
            // 
            // ctxParameters
            // 
            this.ctxParameters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxParameters_Execute,
            this.toolStripSeparator1,
            this.ctxParameters_QuoteMonitor,
            this.toolStripSeparator2,
            this.ctxParameters_Properties});
            this.ctxParameters.Name = "ctxParameterers";
            this.ctxParameters.Size = new System.Drawing.Size(151, 82);
            this.ctxParameters.Opening += new System.ComponentModel.CancelEventHandler(this.ctxParameters_Opening);
            // 
            // ctxParameters_Execute
            // 
            this.ctxParameters_Execute.Image = global::BrireTo.Controls.Properties.Resources.import_start;
            this.ctxParameters_Execute.Name = "ctxParameters_Execute";
            this.ctxParameters_Execute.Size = new System.Drawing.Size(150, 22);
            this.ctxParameters_Execute.Text = "Execute";
            this.ctxParameters_Execute.Click += new System.EventHandler(this.ctxParameters_Execute_Click);
            //
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(147, 6);
            // 
            // ctxParameters_QuoteMonitor
            // 
            this.ctxParameters_QuoteMonitor.Name = "ctxParameters_QuoteMonitor";
            this.ctxParameters_QuoteMonitor.Size = new System.Drawing.Size(150, 22);
            this.ctxParameters_QuoteMonitor.Text = "QuoteMonitor";
            this.ctxParameters_QuoteMonitor.Click += new System.EventHandler(this.ctxParameters_QuoteMonitor_Click);

            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(147, 6);
            // 
            // ctxParameters_Properties
            // 
            this.ctxParameters_Properties.Image = global::BrireTo.Controls.Properties.Resources.properties;
            this.ctxParameters_Properties.Name = "ctxParameters_Properties";
            this.ctxParameters_Properties.Size = new System.Drawing.Size(150, 22);
            this.ctxParameters_Properties.Text = "Properties";
            this.ctxParameters_Properties.Click += new System.EventHandler(this.ctxParameters_Properties_Click);
            // 
            // StrategyParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Empty;
            this.Controls.Add(this.trvParameters);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "StrategyParameters";
            this.ctxParameters.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TreeView trvParameters;

        private System.Windows.Forms.ContextMenuStrip ctxParameters;
        private System.Windows.Forms.ToolStripMenuItem ctxParameters_Execute;
        private System.Windows.Forms.ToolStripMenuItem ctxParameters_Properties;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem ctxParameters_QuoteMonitor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
