using System;
using System.Collections.Generic;
using BrireTo.Groups;

namespace BrireTo
{
    /// <summary>
    /// Type ids of the objects a strategy sends to its groups (GroupEvent.Obj.TypeId), as the
    /// charts switch on them. Last is a trade.
    /// </summary>
    public static class DataTypeIDs
    {
        public const byte Tick = EventTypeId.Tick;
        public const byte Bid = EventTypeId.Bid;
        public const byte Ask = EventTypeId.Ask;
        public const byte Last = EventTypeId.Trade;
        public const byte Bar = EventTypeId.Bar;
        public const byte Fill = EventTypeId.Fill;
        public const byte Time = EventTypeId.TimeSeriesItem;
    }

    /// <summary>
    /// Type ids of the events the group listeners' queues carry.
    /// </summary>
    public static class EventTypeIDs
    {
        public const byte GroupEvent = EventTypeId.GroupEvent;
        public const byte Clear = EventTypeId.Clear;
    }

    public partial class GroupDispatcher
    {
        private readonly object syncRoot = new object();
        private readonly List<IGroupListener> listeners = new List<IGroupListener>();
        private readonly List<Group> groups = new List<Group>();
        private readonly Dictionary<int, List<IGroupListener>> groupListeners = new Dictionary<int, List<IGroupListener>>();
        private int nextGroupId;

        /// <summary>
        /// Adds a listener and offers it the groups already known.
        /// </summary>
        public void AddListener(IGroupListener listener)
        {
            lock (syncRoot)
            {
                if (listeners.Contains(listener))
                    return;
                listeners.Add(listener);
                foreach (Group group in groups)
                    Offer(listener, group);
            }
        }

        public void RemoveListener(IGroupListener listener)
        {
            lock (syncRoot)
            {
                listeners.Remove(listener);
                foreach (List<IGroupListener> list in groupListeners.Values)
                    list.Remove(listener);
            }
        }

        /// <summary>
        /// A new group: it gets its id and is offered to every listener; those that take it
        /// (OnNewGroup returns true) receive its updates and events.
        /// </summary>
        public void OnGroup(Group group)
        {
            lock (syncRoot)
            {
                group.Id = ++nextGroupId;
                groups.Add(group);
                groupListeners[group.Id] = new List<IGroupListener>();
                foreach (IGroupListener listener in listeners)
                    Offer(listener, group);
            }
        }

        /// <summary>
        /// Sets the group's field to the new value and tells the group's listeners.
        /// </summary>
        public void OnGroupUpdate(GroupUpdate groupUpdate)
        {
            IGroupListener[] targets;
            lock (syncRoot)
            {
                Group group = groups.Find(g => g.Id == groupUpdate.GroupId);
                if (group == null)
                    return;
                if (group.Fields.TryGetValue(groupUpdate.FieldName, out GroupField field))
                    field.Value = groupUpdate.Value;
                else
                    group.Fields[groupUpdate.FieldName] = new GroupField(groupUpdate.FieldName, groupUpdate.Value);
                targets = groupListeners[group.Id].ToArray();
            }
            foreach (IGroupListener listener in targets)
                listener.OnNewGroupUpdate(groupUpdate);
        }

        /// <summary>
        /// Raises the dispatcher's NewGroupEvent, then queues the event for the group's listeners
        /// that have a queue (they draw it on their next UpdateGUI); a listener without one gets it
        /// at once.
        /// </summary>
        public void OnGroupEvent(GroupEvent groupEvent)
        {
            Framework.EventManager.Dispatcher.OnNewGroupEvent(groupEvent);
            IGroupListener[] targets;
            lock (syncRoot)
            {
                if (!groupListeners.TryGetValue(groupEvent.Group.Id, out List<IGroupListener> list))
                    return;
                targets = list.ToArray();
            }
            foreach (IGroupListener listener in targets)
            {
                if (listener.Queue != null)
                    listener.Queue.Enqueue(groupEvent);
                else
                    listener.OnNewGroupEvent(groupEvent);
            }
        }

        /// <summary>
        /// Forgets the groups (a cleared framework starts its groups anew); the listeners stay.
        /// </summary>
        public void Clear()
        {
            lock (syncRoot)
            {
                groups.Clear();
                groupListeners.Clear();
            }
        }

        private void Offer(IGroupListener listener, Group group)
        {
            if (listener.OnNewGroup(group))
                groupListeners[group.Id].Add(listener);
        }
    }
}

namespace BrireTo.Groups
{
    /// <summary>
    /// A named set of values a strategy draws or logs (e.g. the chart pad, a log name), to which
    /// it then sends its data as GroupEvents.
    /// </summary>
    public class Group
    {
        public Group(string name)
        {
            Name = name;
            Fields = new Dictionary<string, GroupField>();
        }

        /// <summary>
        /// Given by the GroupDispatcher when the group is made known.
        /// </summary>
        public int Id { get; internal set; }
        public string Name { get; private set; }
        public Dictionary<string, GroupField> Fields { get; private set; }

        public void Add(string name, object value)
        {
            Fields[name] = new GroupField(name, value);
        }
    }

    public class GroupField
    {
        public GroupField(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// One object (bar, tick, fill, value...) sent to a group.
    /// </summary>
    public class GroupEvent : Event
    {
        public GroupEvent(Group group, Event obj)
            : base(EventTypeId.GroupEvent)
        {
            Group = group;
            Obj = obj;
        }

        public Group Group { get; private set; }
        public Event Obj { get; private set; }
    }

    public class GroupEventEventAgrs : EventArgs
    {
        public GroupEventEventAgrs(GroupEvent groupEvent)
        {
            GroupEvent = groupEvent;
        }

        public GroupEvent GroupEvent { get; private set; }
    }

    /// <summary>
    /// The new value of one field of a group.
    /// </summary>
    public class GroupUpdate
    {
        public GroupUpdate(int groupId, string fieldName, object value)
        {
            GroupId = groupId;
            FieldName = fieldName;
            Value = value;
        }

        public int GroupId { get; private set; }
        public string FieldName { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>
    /// Takes the groups it can show (OnNewGroup returns true) and then gets their updates and
    /// their events (through its Queue when it has one).
    /// </summary>
    public interface IGroupListener
    {
        PermanentQueue<Event> Queue { get; }
        bool OnNewGroup(Group group);
        void OnNewGroupUpdate(GroupUpdate groupUpdate);
        void OnNewGroupEvent(GroupEvent groupEvent);
    }
}
