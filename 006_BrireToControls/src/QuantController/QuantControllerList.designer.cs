using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BrireTo.Controls.QuantController
{
    public partial class QuantControllerList : FrameworkControl
    {
        private BrireTo.PCC.CONTROLLERClient client;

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
            this.trvServers = new System.Windows.Forms.TreeView();
            this.ctxServers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxServers_Connect = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxServers_Disconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxServers_Properties = new System.Windows.Forms.ToolStripMenuItem();
            this.images = new System.Windows.Forms.ImageList(this.components);
            this.ctxServers.SuspendLayout();
            this.SuspendLayout();
            // 
            // trvServers
            // 
            this.trvServers.ContextMenuStrip = this.ctxServers;
            this.trvServers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvServers.HideSelection = false;
            this.trvServers.ImageIndex = 0;
            this.trvServers.ImageList = this.images;
            this.trvServers.Location = new System.Drawing.Point(0, 0);
            this.trvServers.Name = "trvServers";
            this.trvServers.SelectedImageIndex = 0;
            this.trvServers.ShowNodeToolTips = true;
            this.trvServers.Size = new System.Drawing.Size(203, 400);
            this.trvServers.Sorted = true;
            this.trvServers.TabIndex = 2;
            this.trvServers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvServers_AfterSelect);
            this.trvServers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvServers_MouseDown);
            // 
            // ctxServers
            // 
            this.ctxServers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxServers_Connect,
            this.ctxServers_Disconnect,
            this.toolStripSeparator1,
            this.ctxServers_Properties});
            this.ctxServers.Name = "ctxConnectors";
            this.ctxServers.Size = new System.Drawing.Size(153, 98);
            this.ctxServers.Opening += new System.ComponentModel.CancelEventHandler(this.ctxServers_Opening);
            // 
            // ctxServers_Connect
            // 
            this.ctxServers_Connect.Image = global::BrireTo.Controls.Properties.Resources.server_connected;
            this.ctxServers_Connect.Name = "ctxServers_Connect";
            this.ctxServers_Connect.Size = new System.Drawing.Size(152, 22);
            this.ctxServers_Connect.Text = "Connect";
            this.ctxServers_Connect.Click += new System.EventHandler(this.ctxServers_Connect_Click);
            // 
            // ctxServers_Disconnect
            // 
            this.ctxServers_Disconnect.Image = global::BrireTo.Controls.Properties.Resources.server_disconnected;
            this.ctxServers_Disconnect.Name = "ctxServers_Disconnect";
            this.ctxServers_Disconnect.ShowShortcutKeys = false;
            this.ctxServers_Disconnect.Size = new System.Drawing.Size(152, 22);
            this.ctxServers_Disconnect.Text = "Disconnect";
            this.ctxServers_Disconnect.Click += new System.EventHandler(this.ctxServers_Disconnect_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // ctxServers_Properties
            // 
            this.ctxServers_Properties.Image = global::BrireTo.Controls.Properties.Resources.properties;
            this.ctxServers_Properties.Name = "ctxServers_Properties";
            this.ctxServers_Properties.Size = new System.Drawing.Size(152, 22);
            this.ctxServers_Properties.Text = "Properties";
            this.ctxServers_Properties.Click += new System.EventHandler(this.ctxServers_Properties_Click);
            // 
            // images
            // 
            this.images.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.images.ImageSize = new System.Drawing.Size(16, 16);
            this.images.TransparentColor = System.Drawing.Color.Empty;
            // 
            // QuantControllerList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.trvServers);
            this.Name = "QuantControllerList";
            this.Size = new System.Drawing.Size(203, 400);
            this.ctxServers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView trvServers;

        private System.Windows.Forms.ContextMenuStrip ctxServers;
        private System.Windows.Forms.ToolStripMenuItem ctxServers_Connect;
        private System.Windows.Forms.ToolStripMenuItem ctxServers_Disconnect;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem ctxServers_Properties;
        private ImageList images;
    }

    class QuantControllerNode : TreeNode
    {
        public QuantControllerNode(BrireTo.PCC.CONTROLLERClient client) : base("CONTROLLER")
        {
            Client = client;
            UpdateStatus();
        }
        public BrireTo.PCC.CONTROLLERClient Client { get; private set; }

        public void UpdateStatus()
        {
            var isConnected = Client.IsStarted ? true : false;
            int index = isConnected ? 1 : 0;
            this.SelectedImageIndex = isConnected ? 1 : 0;
            this.ImageIndex = index;
        }
    }
}
