/*
 * Builds a tree of strategy parameter lists from framework group events and lets the user edit
 * parameters and call strategy methods by sending tab-separated text commands. Parameter lists
 * arrive through the dispatcher's NewGroupEvent (or through Queue when UpdateGUI drains it), and
 * OnParameters turns each list's slash-separated name into a chain of folder nodes with method
 * leaves. A StrategyStatusInfo of type Completed sets isStrategyCompleted, which blocks method
 * calls and property edits. Any other status clears the flag and empties the tree. OnInit
 * subscribes to the dispatcher and GroupDispatcher and creates Queue, and OnClosing undoes all of
 * it before clearing the nodes.
 */
using BrireTo.Groups;
using BrireTo.PCC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BrireTo.Controls.StrategyLogs
{
    public partial class StrategyParameters : FrameworkControl, IGroupListener
    {
        /// <summary>
        /// Created in OnInit with this control as its reader, so it is null until then.
        /// </summary>
        public PermanentQueue<Event> Queue { get; private set; }

        /// <summary>
        /// Groups accepted by OnNewGroup, each stored once.
        /// </summary>
        private List<Group> GroupList = new List<Group>();

        /// <summary>
        /// When set, commands go through this client addressed to destinationId; otherwise they go
        /// to the framework event server.
        /// </summary>
        public BrireTo.PCC.LoggerClient loggerClient;
        public int destinationId;
        /// <summary>
        /// Post-incremented on each command sent through loggerClient, so the first such command
        /// carries id 0.
        /// </summary>
        private int commandId;

        private bool isStrategyCompleted = false;

        /// <summary>
        /// Both slash kinds split a parameter list name into tree levels.
        /// </summary>
        private char[] pathSeparators = new char[] { '\\', '/' };

        public StrategyParameters()
        {
            this.InitializeComponent();

            // Image 0 is used for folder and parameter list nodes, and image 1 for the method
            // nodes OnParameters adds.
            trvParameters.ImageList = new ImageList();
            trvParameters.ImageList.Images.Add(global::BrireTo.Controls.Properties.Resources.instrument);
            trvParameters.ImageList.Images.Add(global::BrireTo.Controls.Properties.Resources.import_start);
            trvParameters.ImageIndex = 0;
        }
        public void SetStrategyCompleted()
        {
            isStrategyCompleted = true;
        }
        protected override void OnInit()
        {
            trvParameters.PathSeparator = "\\";
            this.Queue = new PermanentQueue<Event>();
            this.Queue.AddReader(this);
            this.framework.EventManager.Dispatcher.FrameworkCleared += Dispatcher_FrameworkCleared;
            this.framework.EventManager.Dispatcher.NewGroupEvent += Dispatcher_NewGroupEvent;

            this.framework.GroupDispatcher.AddListener(this);
        }
        /// <summary>
        /// Returns early only when updates are suspended outside online mode. Of the dequeued
        /// events, only group events whose object is a ParameterList are used, and the rest are
        /// dropped.
        /// </summary>
        public void UpdateGUI()
        {
            if (UpdatedSuspened && framework.Mode != FrameworkMode.Online)
                return;

            var events = Queue.DequeueAll(this);
            if (events == null)
                return;

            foreach(var e in events)
            {
                if(e.TypeId == EventTypeId.GroupEvent)
                {
                    var groupEvent = e as GroupEvent;
                    if(groupEvent.Obj.TypeId == FrameworkObjectTypeId.ParameterList)
                    {
                        var parameters = (ParameterList)groupEvent.Obj;
                        OnParameters(parameters);
                    }
                }
            }
        }
        protected override void OnClosing(CancelEventArgs args)
        {
            this.Queue.RemoveReader(this);
            this.framework.EventManager.Dispatcher.NewGroupEvent -= Dispatcher_NewGroupEvent;
            this.framework.EventManager.Dispatcher.FrameworkCleared -= Dispatcher_FrameworkCleared;

            this.framework.GroupDispatcher.RemoveListener(this);

            ClearNodes();

            base.OnClosing(args);
        }

        /// <summary>
        /// Can run off the UI thread, so tree work is marshalled with Invoke. ClearNodes does its
        /// own marshalling.
        /// </summary>
        private void Dispatcher_NewGroupEvent(object sender, GroupEventEventAgrs args)
        {
            GroupEvent e = args.GroupEvent;
            if(e.Obj.TypeId == FrameworkObjectTypeId.StrategyStatusInfo)
            {
                if (((StrategyStatusInfo)e.Obj).Type == StrategyStatusType.Completed)
                {
                    if (InvokeRequired)
                    {
                        Invoke((Action)(() => {
                            DisableEditProperties();
                        }));
                    }
                    else
                    {
                        DisableEditProperties();
                    }
                }
                else 
                {
                    isStrategyCompleted = false;
                    ClearNodes();
                }
            }
            else if (e.Obj.TypeId == FrameworkObjectTypeId.ParameterList)
            {
                var parameters = (ParameterList)e.Obj;
                if (InvokeRequired)
                {
                    Invoke((Action)(() => {
                        OnParameters(parameters);
                    }));
                }
                else
                {
                    OnParameters(parameters);
                }
            }
        }
        /// <summary>
        /// Clearing the selection and then restoring the same node makes AfterSelect fire again.
        /// The properties view then reads PropertyObject anew and gets IsEditAllowed set to false.
        /// </summary>
        private void DisableEditProperties()
        {
            SetStrategyCompleted();

            if (trvParameters.SelectedNode != null)
            {
                var node = trvParameters.SelectedNode as ParameterListNode;
                trvParameters.SelectedNode = null;
                trvParameters.SelectedNode = node;
            }
        }
        private void ClearNodes()
        {
            if (InvokeRequired)
            {
                Invoke((Action)(() => {
                    trvParameters.Nodes.Clear();
                }));
            }
            else
            {
                this.trvParameters.Nodes.Clear();
            }
        }
        private void Dispatcher_FrameworkCleared(object sender, FrameworkEventArgs args)
        {
            ClearNodes();
        }
        /// <summary>
        /// Example: the name "A/B/C" splits into A, B, C. These are looked up as keys "A", "A\B",
        /// "A\B\C" (Path.Combine), anywhere in the tree. A missing level gets a placeholder
        /// ParameterListNode keyed by its path, and only the last level gets the new list node. If
        /// every level already exists, isAddNode stays true and the existing node only has its
        /// ParametersList replaced. The lock serializes calls arriving from the dispatcher and from
        /// UpdateGUI.
        /// </summary>
        private void OnParameters(ParameterList parameters)
        {
            lock(this)
            {
                var _node = new ParameterListNode(parameters);
                CheckForProvider(_node);
                TreeNode node = null;

                string _path = string.Empty;          
                string name = parameters.name;
                bool isAddNode = true;

                string[] folders = name.Split(pathSeparators);
                int level = 0;
                foreach (var folder in folders)
                {
                    level++;
                    _path = string.IsNullOrEmpty(_path) ? folder : Path.Combine(_path, folder);

                    // Find matches by node key across all depths and the first hit is used.
                    var _nodes = this.trvParameters.Nodes.Find(_path, true);
                    if (_nodes.Length == 0)
                    {
                        var newNode = level == folders.Length ? _node : new ParameterListNode(_path);
                        if (node == null)
                        {
                            trvParameters.Nodes.Add(newNode);
                            node = newNode;
                            isAddNode = false;
                        }
                        else
                        {
                            node.Nodes.Add(newNode);
                            node = newNode;
                            isAddNode = false;
                        }
                    }
                    else
                    {
                        node = _nodes[0];                       
                    }

                    // Every node on the path gets the context menu, including nodes that already
                    // existed.
                    if (node != null && node.ContextMenuStrip == null)
                    {
                        node.ContextMenuStrip = ctxParameters;
                    }
                }

                // Method nodes are plain TreeNodes whose Text is the method name and whose key is
                // the list's full name, which the "Method" command sends. FindNode keeps a
                // repeated list from adding the same method twice.
                foreach(var methodName in parameters.methods)
                {
                    var childNode = FindNode(node, methodName);
                    if (childNode == null)
                    {
                        childNode = new TreeNode(methodName);
                        childNode.Name = parameters.name;
                        childNode.ImageIndex = 1;
                        childNode.SelectedImageIndex = 1;
                        childNode.ContextMenuStrip = ctxParameters;
                        node.Nodes.Add(childNode);
                    }
                }

                if(isAddNode)
                {
                    ((ParameterListNode)node).ParametersList = _node.ParametersList;
                }             
            }
        }

        /// <summary>
        /// Searches direct children only, by Text, and returns the first match or null.
        /// </summary>
        private TreeNode FindNode(TreeNode node, string name)
        {
            foreach(TreeNode childNode in node.Nodes)
            {
                if (childNode.Text == name)
                    return childNode;
            }
            return null;
        }

        /// <summary>
        /// Sets Fields[0] to true only if some string parameter named "Type" holds one of the four
        /// listed values; otherwise it stays false.
        /// </summary>
        private void CheckForProvider(ParameterListNode node)
        {
            node.Fields[0] = false;
            foreach (var param in node.ParametersList.parameters)
            {
                if (param.Name == "Type" && param.TypeName == typeof(string).AssemblyQualifiedName)
                {
                    var text = (string)param.Value;
                    if (text == "SellSideStrategy_" || text == "SellSideInstrumentStrategy_" || text == "SellSideStrategy" || text == "SellSideInstrumentStrategy")
                    {
                        node.Fields[0] = true;
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing; parameter lists reach this control through Dispatcher_NewGroupEvent and
        /// UpdateGUI.
        /// </summary>
        public void OnNewGroupUpdate(GroupUpdate groupUpdate)
        {
        }

        public void OnNewGroupEvent(GroupEvent groupEvent)
        {
        }

        /// <summary>
        /// Claims only the groups named "StrategyParameters" and "SolutionStatus" by returning
        /// true, and declines any other group.
        /// </summary>
        public bool OnNewGroup(Group group)
        {
            if (group.Name == "StrategyParameters" || group.Name == "SolutionStatus")
            {
                if (!GroupList.Contains(group))
                {
                    GroupList.Add(group);
                }
                return true;
            }
            return false;
        }
        public event StrategyParametersEventHandler ViewQuoteMonitor;

        /// <summary>
        /// The exact type check excludes method nodes. Each read also refreshes IsEditAllowed from
        /// the completion flag.
        /// </summary>
        public override object PropertyObject
        {
            get
            {
                if (trvParameters.SelectedNode == null)
                    return null;

                if(trvParameters.SelectedNode.GetType() == typeof(ParameterListNode))
                {
                    var node = (ParameterListNode)trvParameters.SelectedNode;
                    node.IsEditAllowed = !isStrategyCompleted;
                    return node;
                }

                return null;
            }
        }
        /// <summary>
        /// Example: changing a parameter "Qty" to 5 sends "Parameter\t&lt;node
        /// name&gt;\tQty\t5\tSystem.Int32". A null value leaves the last two fields empty. The
        /// properties view is then shown again.
        /// </summary>
        public void OnPropertyChanged(ParameterListNode node)
        {
            if (node.LatestChangedParameter != null)
            {
                string cmd = "Parameter\t" + node.Name + "\t" + node.LatestChangedParameter.Name + "\t" + node.LatestChangedParameter.Value?.ToString() + "\t" + node.LatestChangedParameter.Value?.GetType().FullName;
                SendCommand(cmd);

                OnShowProperties(true);
            }
        }
        /// <summary>
        /// Any mouse button selects the node under the cursor, or clears the selection on empty
        /// space.
        /// </summary>
        private void trvParameters_MouseDown(object sender, MouseEventArgs e)
        {
            trvParameters.SelectedNode = trvParameters.GetNodeAt(e.X, e.Y);
        }

        private void trvParameters_AfterSelect(object sender, TreeViewEventArgs e)
        {
            OnShowProperties(false);
        }
        /// <summary>
        /// Only non-list nodes, that is method nodes, are executed. The command is "Method", the
        /// list's full name and the method name, tab-separated.
        /// </summary>
        private void trvParameters_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node != null && e.Node.GetType() != typeof(ParameterListNode))
            {
                if (isStrategyCompleted)
                    return;

                var node = e.Node;
                string cmd = "Method\t" + node.Name + "\t" + node.Text;
                SendCommand(cmd);
            }
        }
        /// <summary>
        /// No selection disables everything. A list node allows Properties and QuoteMonitor. A
        /// method node allows only Execute, and only while the strategy is not completed.
        /// </summary>
        private void ctxParameters_Opening(object sender, CancelEventArgs e)
        {
            var node = trvParameters.SelectedNode;
            if (node == null)
            {
                ctxParameters_Execute.Enabled = false;
                ctxParameters_Properties.Enabled = false;
                ctxParameters_QuoteMonitor.Enabled = false;
            }
            else if (node is ParameterListNode)
            {
                ctxParameters_Execute.Enabled = false;
                ctxParameters_Properties.Enabled = true;
                ctxParameters_QuoteMonitor.Enabled = true;
            }
            else if (node != null)
            {
                ctxParameters_Execute.Enabled = !isStrategyCompleted;
                ctxParameters_Properties.Enabled = false;
                ctxParameters_QuoteMonitor.Enabled = false;
            }
        }
        private void ctxParameters_Execute_Click(object sender, EventArgs e)
        {
            if (trvParameters.SelectedNode == null)
                return;

            if (isStrategyCompleted)
                return;

            // The exact TreeNode check keeps list nodes, a TreeNode subclass, from being executed.
            if (trvParameters.SelectedNode.GetType() == typeof(TreeNode))
            {
                var node = trvParameters.SelectedNode;
                string cmd = "Method\t" + node.Name + "\t" + node.Text;
                SendCommand(cmd);
            }
        }

        private void ctxParameters_Properties_Click(object sender, EventArgs e)
        {
            OnShowProperties(true);
        }

        private void ctxParameters_QuoteMonitor_Click(object sender, EventArgs e)
        {
            if (trvParameters.SelectedNode == null)
                return;

            // The selected node's display text is passed as the strategy name, so for a nested
            // list it is only the last name segment.
            string stratName = trvParameters.SelectedNode.Text;
            if (ViewQuoteMonitor != null)
            {
                ViewQuoteMonitor(this, new StrategyParametersEventArgs(stratName));
            }
        }

        /// <summary>
        /// Commands go to loggerClient when one is set; otherwise they are raised as OnUserCommand
        /// on the framework event server, without an id or destination.
        /// </summary>
        private void SendCommand(string msg)
        {
            if(loggerClient != null)
            {
                var commandEvent = new CommandEvent(new TextInfo(DateTime.Now, msg), commandId++, destinationId);
                loggerClient.SendCommand(commandEvent);
            }
            else
            {
                // вынужденная мера
                framework.EventServer.OnEvent(new OnUserCommand(msg));
            }         
        }
    }
}
