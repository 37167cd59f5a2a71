/*
 * Charts group data in a DevExpress XY diagram. Groups carrying a "Pad" field are registered by
 * id. Their later field updates change the pad, selector key, background colour or axis format.
 * Their events, drained from the queue by UpdateGUI, are drawn by a series view built on first
 * use. Every drained event is also kept in a bucket for its group's selector key, so choosing
 * another key in the selector drops the series and replays that bucket. Groups must reach
 * OnNewGroup before their events are drawn, and a framework clear empties the groups, series,
 * queue and buckets together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraCharts;
using BrireTo.Groups;

namespace BrireTo.Controls.BarChart
{
    /// <summary>
    /// Stands for Bar Chart
    /// This window displays some Group Events (TransferObject) Fields with Chart
    /// </summary>
    public partial class BarChart : FrameworkControl, IGroupListener
    {
        /// <summary>
        /// FormControl Instance of this PermanentQueue must be created with :
        ///  - reader = true  (so it must be cleared with Dequeue/DequeueAll methods)
        ///  - writer = false (so it must NOT be cleared with Enqueue method
        /// </summary>
        public PermanentQueue<Event> Queue { get; private set; }

        /// <summary>
        /// Maps group id to chart item. OnNewGroupUpdate and OnNewGroupEvent index it directly, so
        /// a group that OnNewGroup never accepted makes them throw KeyNotFoundException.
        /// </summary>
        private Dictionary<int, GroupItem> table = new Dictionary<int, GroupItem>();
        /// <summary>
        /// Holds every drained group event, kept per selector key for replay when the selection
        /// changes. The "" key holds groups without a SelectorKey field. Buckets are emptied only
        /// by a framework clear.
        /// </summary>
        private Dictionary<object, List<GroupEvent>> eventsBySelectorKey = new Dictionary<object, List<GroupEvent>>();

        /// <summary>Default constructor</summary>
        public BarChart()
        { InitializeComponent(); }

        private void Dispatcher_FrameworkCleared(object sender, FrameworkEventArgs args)
        {
            // The selector, series, queue and stored events are touched on the UI thread, waited
            // for as OnNewGroup does, so the next run's groups (an optimisation's next set) come
            // after the clearing.
            InvokeAndWait(() =>
            {
                // Emptying the selector is no selection by the user: the chart is not rebuilt for it.
                freezeUpdate = true;
                cbxSelector.Properties.Items.Clear();
                freezeUpdate = false;
                // Drops every group item along with the series, panes and secondary axes, back to
                // the state OnInit builds.
                Reset(true);
                Queue.Clear();
                eventsBySelectorKey.Clear();
                // Re-creates the bucket for groups with no SelectorKey, which SetSelectorKey never
                // adds.
                eventsBySelectorKey[""] = new List<GroupEvent>();
            });
        }

        /// <summary>Init: creates the queue and registers the listeners.</summary>
        protected override void OnInit()
        {
            Queue = new PermanentQueue<Event>();
            // The control registers as a reader, so it must drain the queue itself through
            // DequeueAll in UpdateGUI.
            Queue.AddReader(this);
            Reset(true);

            framework.EventManager.Dispatcher.FrameworkCleared += Dispatcher_FrameworkCleared;

            framework.GroupDispatcher.AddListener(this);
            // This is the bucket for events of groups with no SelectorKey field. Without it those
            // events could still be drawn but would never be kept for replay.
            eventsBySelectorKey[""] = new List<GroupEvent>();
        }

        /// <summary>Manage the closing.</summary>
        /// <param name="args">The CancelEventArgs.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs args)
        {             
            // Undoes the registrations made in OnInit, so the queue, dispatcher and group
            // dispatcher no longer reference the closing control.
            Queue.RemoveReader(this);
            framework.EventManager.Dispatcher.FrameworkCleared -= Dispatcher_FrameworkCleared;
            framework.GroupDispatcher.RemoveListener(this);
        }

        #region New Group
        /// <summary>
        /// Try to link the Group to a series of datas
        /// If this Group doesn't contain the correct fields, then return false.
        /// </summary>
        public bool OnNewGroup(Group group)
        {
            // Only groups with a Pad field are charted; a false result leaves the group unlinked.
            if (group.Fields.ContainsKey("Pad"))
            {
                // Waits for the GUI, as OnNewGroupUpdate does: the group's item and its selector
                // key's bucket must be there before UpdateGUI reads the group's first events, or
                // they are dropped.
                InvokeAndWait(() =>
                {
                    // Re-announcing a group id replaces its item, and the new item starts with no
                    // series view.
                    table[group.Id] = new GroupItem(group);
                    if (group.Fields.ContainsKey("SelectorKey"))
                    {
                        // The cast expects SelectorKey values to be strings. The same key from
                        // several groups adds only one selector entry.
                        string selectorKey = (string)group.Fields["SelectorKey"].Value;
                        SetSelectorKey(selectorKey);
                    }
                    if (group.Fields.ContainsKey("BackgroundColor"))
                    {
                        SetBackgroundColor((Color)group.Fields["BackgroundColor"].Value);
                    }
                });

                return true;
            }
            return false;
        }
        #endregion

        #region New GroupUpdate
        /// <summary>
        /// Lets OnNewGroupUpdate marshal itself onto the UI thread through Invoke.
        /// </summary>
        private delegate void GroupUpdateDelegate(GroupUpdate groupUpdate);
        /// <summary>
        /// This Group has been updated.
        /// </summary>
        /// <param name="groupUpdate">GroupUpdate whick describes the OLD and the NEW values of the Group</param>
        public void OnNewGroupUpdate(GroupUpdate groupUpdate)
        {
            // This method is called when the Group is Updated. So we must update the GUI.
            if(InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the update, so updates are applied in
                // the order they are received.
                Invoke(new GroupUpdateDelegate(OnNewGroupUpdate), groupUpdate);
                return;
            }

            // The group must already be in table, or the lookup throws.
            GroupItem groupItem = table[groupUpdate.GroupId];

            if (groupUpdate.FieldName == "Pad")
            {
                int newPadNumber = (int)groupUpdate.Value;

                // Only recorded here: the pane for the new pad is made when the group's series
                // view is next built, for instance after a selector change resets it.
                groupItem.PadNumber = newPadNumber;
            }
            if (groupUpdate.FieldName == "SelectorKey")
            {
                string selectorKey = (string)groupUpdate.Value;
                SetSelectorKey(selectorKey);
            }
            if (groupUpdate.FieldName == "BackgroundColor")
            {
                SetBackgroundColor((Color)groupUpdate.Value);
            }
            if (groupUpdate.FieldName == "AxisFormat")
            {
                string axisFormat = (string)groupUpdate.Value;
                // Stored on the item only; nothing on the chart is changed here.
                groupItem.AxisFormat = axisFormat;
            }
        }
        #endregion

        #region New GroupEvent
        /// <summary>
        /// New Data for one on the Group.
        /// </summary>
        /// <param name="groupEvent">GroupEvent which the new value</param>
        public void OnNewGroupEvent(GroupEvent groupEvent)
        {
            // Called from UpdateGUI for newly drained events and from the selector handler for
            // replays; the group must already be in table.
            GroupItem groupItem = table[groupEvent.Group.Id];

            // Get the GroupItem corresponding to this Group
            SeriesView seriesView = groupItem.SeriesView;

            // Each data type picks a series view class, built once per group on its first event.
            // The pad's pane is made first, then the view's series are added to the chart, and the
            // view is stored on the item so later events only append to its DataSource. Bid, Ask,
            // Last and Tick share the tick view; other type ids are ignored.
            switch (groupEvent.Obj.TypeId)
            {
                case DataTypeIDs.Bar:
                    if (seriesView == null)
                    {
                        EnsurePadExists(groupItem.PadNumber);
                        seriesView = new BarSeriesView(groupEvent.Group.Name, xyDiagram, groupItem);
                        foreach (global::DevExpress.XtraCharts.Series series in seriesView.Series)
                            chart.Series.Add(series);
                        groupItem.SeriesView = seriesView;
                    }
                    seriesView.DataSource.Add(groupEvent.Obj);
                    break;
                case DataTypeIDs.Fill:
                    if (seriesView == null)
                    {
                        EnsurePadExists(groupItem.PadNumber);
                        seriesView = new FillSeriesView(groupEvent.Group.Name, xyDiagram, groupItem);
                        foreach (global::DevExpress.XtraCharts.Series series in seriesView.Series)
                            chart.Series.Add(series);
                        groupItem.SeriesView = seriesView;
                    }
                    seriesView.DataSource.Add(groupEvent.Obj);
                    break;
                case DataTypeIDs.Time:
                    if (seriesView == null)
                    {
                        EnsurePadExists(groupItem.PadNumber);
                        seriesView = new TimeSeriesView(groupEvent.Group.Name, xyDiagram, groupItem);
                        foreach (global::DevExpress.XtraCharts.Series series in seriesView.Series)
                            chart.Series.Add(series);
                        groupItem.SeriesView = seriesView;
                    }
                    seriesView.DataSource.Add(groupEvent.Obj);
                    break;
                case DataTypeIDs.Bid:
                case DataTypeIDs.Ask:
                case DataTypeIDs.Last:
                case DataTypeIDs.Tick:
                    if (seriesView == null)
                    {
                        EnsurePadExists(groupItem.PadNumber);
                        seriesView = new TickSeriesView(groupEvent.Group.Name, xyDiagram, groupItem);
                        foreach (global::DevExpress.XtraCharts.Series series in seriesView.Series)
                            chart.Series.Add(series);
                        groupItem.SeriesView = seriesView;
                    }
                    seriesView.DataSource.Add(groupEvent.Obj);
                    break;
            }
        }
        #endregion

        #region Selector
        /// <summary>
        /// Adds a key the first time it is seen, together with an empty event bucket. A key already
        /// listed leaves both the bucket and the list alone.
        /// </summary>
        private void SetSelectorKey(string selectorKey)
        {
            if (!cbxSelector.Properties.Items.Contains(selectorKey))
            {
                eventsBySelectorKey[selectorKey] = new List<GroupEvent>();
                cbxSelector.Properties.Items.Add(selectorKey);
                freezeUpdate = true;
                // Only the very first key is selected automatically, with freezeUpdate set so the
                // selection does not trigger a replay. For example, if keys A then B arrive, A is
                // selected and B is just listed.
                if (cbxSelector.Properties.Items.Count == 1)
                    cbxSelector.SelectedIndex = 0;
                freezeUpdate = false;
            }
        }
        #endregion

        /// <summary>
        /// Applies the colour to the chart, the default pane and every extra pane. Panes added
        /// later copy the default pane's colour in EnsurePadExists.
        /// </summary>
        private void SetBackgroundColor(Color color)
        {
            chart.BackColor = color;
            xyDiagram.DefaultPane.BackColor = color;
            for (int i = 0; i < xyDiagram.Panes.Count; i++)
                xyDiagram.Panes[i].BackColor = color;
        }
        /// <summary>
        /// Pad 0 draws in the default pane; pad N needs N extra panes, added one by one from the
        /// current count. With no extra panes and pad 2, "Pane 1" with "AxisY 1" and "Pane 2" with
        /// "AxisY 2" are made. Panes are never removed here.
        /// </summary>
        private void EnsurePadExists(int PadNumber)
        {
            if (PadNumber == 0)
                return;
            for (int i = xyDiagram.Panes.Count; i < PadNumber; i++)
            {
                int paneNumber = i + 1;
                string PaneName = string.Concat("Pane ", paneNumber);
                string AxisName = $"AxisY {paneNumber}";

                XYDiagramPane pane = xyDiagram.Panes[PaneName];
                if (pane == null)
                {
                    pane = new global::DevExpress.XtraCharts.XYDiagramPane();
                    ((System.ComponentModel.ISupportInitialize)(pane)).BeginInit();
                    pane.LayoutOptions.RowSpan = 50;
                    pane.Name = PaneName;
                    pane.BackColor = xyDiagram.DefaultPane.BackColor;
                    xyDiagram.Panes.Add(pane);
                    // The X axis is shown only in the newest pane, being hidden in the default
                    // pane and in each earlier extra pane.
                    xyDiagram.AxisX.SetVisibilityInPane(false, xyDiagram.DefaultPane);
                    xyDiagram.AxisX.SetVisibilityInPane(true, pane);
                    for (int j = 0; j < i; j++)
                        xyDiagram.AxisX.SetVisibilityInPane(false, xyDiagram.Panes[j]);

                    SecondaryAxisY axis = new global::DevExpress.XtraCharts.SecondaryAxisY();
                    ((System.ComponentModel.ISupportInitialize)(axis)).BeginInit();
                    axis.Name = AxisName;
                    // The secondary axis does not force zero into its range.
                    axis.WholeRange.AlwaysShowZeroLevel = false;
                    xyDiagram.SecondaryAxesY.Add(axis);
                    ((System.ComponentModel.ISupportInitialize)(axis)).EndInit();

                    ((System.ComponentModel.ISupportInitialize)(pane)).EndInit();
                }
            }
        }

        /// <summary>
        /// Update (Paint) the GUI
        /// </summary>
        public void UpdateGUI()
        {
            // With updates suspended outside real-time mode the queue is left undrained, so its
            // events are drawn on a later call instead of being lost.
            if (FrameworkControl.UpdatedSuspened && framework.Mode != FrameworkMode.REALTIME)
                return;

            Event[] events = Queue.DequeueAll(this);
            // A null result means there is nothing to drain.
            if (events == null) return;

            List<GroupEvent> eventsToForward = new List<GroupEvent>();

            for (int i = 0; i < events.Length; i++)
            {
                Event ev = events[i];

                if (ev.TypeId == EventTypeIDs.GroupEvent)
                {
                    GroupEvent groupEvent = ev as GroupEvent;
                    // Groups without a SelectorKey field fall under the empty key.
                    object selectorKey = "";
                    GroupField groupField = null;

                    if (groupEvent.Group.Fields.TryGetValue("SelectorKey", out groupField))
                    {
                        selectorKey = groupField.Value;
                    }

                    // An event is forwarded when nothing is selected and its group has no key, or
                    // when its key matches the selection. For example, with "A" selected, key "A"
                    // is drawn while keys "" and "B" are only stored.
                    if ((cbxSelector.SelectedItem == null && ((string)selectorKey) == "") || (((string)cbxSelector.SelectedItem) == (string)selectorKey))
                    {
                        eventsToForward.Add(groupEvent);
                    }

                    List<GroupEvent> selectorGroupEvents = null;

                    // Stored whether drawn or not, so a later selection of this key can replay it;
                    // an event whose key has no bucket is not stored.
                    if (eventsBySelectorKey.TryGetValue(selectorKey, out selectorGroupEvents))
                        selectorGroupEvents.Add(groupEvent);
                }
                else if (ev.TypeId == EventTypeIDs.Clear)
                {
                    // A Clear event discards the events gathered earlier in this batch before they
                    // are drawn, but not those already kept in the buckets.
                    eventsToForward.Clear();
                    continue;
                }
            }

            // Drawing starts only after the whole batch is sorted, so a Clear later in the batch
            // still drops earlier events.
            for (int i = 0; i < eventsToForward.Count; i++)
                OnNewGroupEvent(eventsToForward[i]);
        }

        /// <summary>
        /// Clear me mess.
        /// </summary>
        private void Reset(bool clearTable)
        {
            // true forgets all groups. false keeps groups and their pads but detaches their series
            // views, so the next event for each group rebuilds its view.
            if (clearTable)
                table.Clear();
            else
                foreach (GroupItem groupItem in table.Values)
                    groupItem.SeriesView = null;

            chart.DataSource = null;
            chart.Series.Clear();
            // Removing the extra panes and secondary axes leaves only the default pane, so the X
            // axis is made visible there again.
            xyDiagram.Panes.Clear();
            xyDiagram.SecondaryAxesY.Clear();
            xyDiagram.AxisX.SetVisibilityInPane(true, xyDiagram.DefaultPane);
        }

        /// <summary>
        /// Set around programmatic selector changes so that cbxSelector_SelectedIndexChanged does
        /// not rebuild the chart.
        /// </summary>
        private bool freezeUpdate = false;

        private void cbxSelector_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (freezeUpdate)
                return;

            // Keeps the groups but drops all series and panes, then replays every stored event of
            // the selected key through OnNewGroupEvent, which rebuilds the series views and panes
            // from scratch.
            Reset(clearTable: false);

            // Every listed key has a bucket, because SetSelectorKey creates both together and a
            // framework clear empties both.
            List<GroupEvent> selectorGroupEvents = eventsBySelectorKey[cbxSelector.SelectedItem];

            for (int i = 0; i < selectorGroupEvents.Count; i++)
            {
                GroupEvent groupEvent = selectorGroupEvents[i];
                OnNewGroupEvent(groupEvent);
            }
        }

        /// <summary>Managed dispose method.</summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only when disposing from managed code.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
