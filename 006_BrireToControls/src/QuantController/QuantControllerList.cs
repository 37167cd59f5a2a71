/*
 * Shows one controller client as a single node in a tree, with an icon for whether it is started
 * and a context menu to connect, disconnect or show its properties. Init must store the client
 * before OnInit runs, because OnInit builds the node from that field and subscribes to its Started
 * and Stopped events. Those events refresh the node icon. OnClosing removes the handlers again.
 * PropertyObject hands the selected node's client to the properties view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireTo.Controls.QuantController
{
    public partial class QuantControllerList : FrameworkControl
    {
        public QuantControllerList()
        {
            this.InitializeComponent();

            // Image order matters: index 0 is the disconnected icon and index 1 the connected one,
            // matching QuantControllerNode.UpdateStatus, which picks 1 when the client is started.
            this.images.Images.Clear();
            images.Images.Add(global::BrireTo.Controls.Properties.Resources.server_disconnected);
            images.Images.Add(global::BrireTo.Controls.Properties.Resources.server_connected);
        }

        protected override void OnInit()
        {
            this.AddClient(client);
            client.Started += OnClientStartedStopped;
            client.Stopped += OnClientStartedStopped;
        }

        protected override void OnClosing(CancelEventArgs args)
        {
            client.Started -= OnClientStartedStopped;
            client.Stopped -= OnClientStartedStopped;

            base.OnClosing(args);
        }

        public override object PropertyObject
        {
            get
            {
                if (this.trvServers.SelectedNode is QuantControllerNode node)
                    return node.Client;

                return null;
            }
        }
        /// <summary>
        /// A right click selects the node under the cursor so the menu acts on it; clicking empty
        /// space selects null, which makes the menu disable every item.
        /// </summary>
        private void trvServers_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                trvServers.SelectedNode = trvServers.GetNodeAt(e.X, e.Y);
        }
        private void trvServers_AfterSelect(object sender, TreeViewEventArgs e)
        {
            OnShowProperties(false);
        }
        private void ctxServers_Opening(object sender, CancelEventArgs e)
        {
            if (trvServers.SelectedNode == null)
            {
                ctxServers_Connect.Enabled = false;
                ctxServers_Disconnect.Enabled = false;
                ctxServers_Properties.Enabled = false;
            }
            else
            {
                // Every node in this tree is a QuantControllerNode, so the cast holds whenever
                // something is selected.
                bool isStarted = (this.trvServers.SelectedNode as QuantControllerNode).Client.IsStarted;
                ctxServers_Connect.Enabled = !isStarted;
                ctxServers_Disconnect.Enabled = isStarted;
                ctxServers_Properties.Enabled = true;
            }
        }
        private void ctxServers_Connect_Click(object sender, EventArgs e)
        {
            (this.trvServers.SelectedNode as QuantControllerNode).Client.Connect();
        }
        private void ctxServers_Disconnect_Click(object sender, EventArgs e)
        {
            (this.trvServers.SelectedNode as QuantControllerNode).Client.Disconnect();
        }
        private void ctxServers_Properties_Click(object sender, EventArgs e)
        {
            OnShowProperties(true);
        }
        private void OnClientStartedStopped(object sender, BrireTo.PCC.CONTROLLEREventArgs args)
        {
            // Only the first root node is refreshed, which is the node AddClient created for the
            // single client.
            System.Action action = () => {
                ((QuantControllerNode)(this.trvServers.Nodes[0])).UpdateStatus();
            };
            InvokeAction(action);
        }
        private void AddClient(BrireTo.PCC.CONTROLLERClient client)
        {
            this.trvServers.Nodes.Add(new QuantControllerNode(client));
        }
        public void Init(BrireTo.PCC.CONTROLLERClient client)
        {
            this.client = client;
        }
    }
}
