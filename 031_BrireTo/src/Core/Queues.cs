using System;
using System.Collections.Generic;
using System.Threading;

namespace BrireTo
{
    /// <summary>
    /// A thread-safe FIFO of events with a fixed capacity.
    /// </summary>
    public class EventQueue
    {
        private readonly Queue<Event> items;

        public EventQueue(byte id = 0, byte type = 0, byte priority = 0, int size = 100000)
        {
            Id = id;
            Type = type;
            Priority = priority;
            Size = size;
            items = new Queue<Event>();
        }

        /// <param name="bus">the event bus whose pipe the queue goes to (may be null)</param>
        public EventQueue(byte id, byte type, byte priority, int size, EventBus bus) : this(id, type, priority, size)
        {
            Bus = bus;
        }

        public EventBus Bus { get; private set; }

        public byte Id { get; private set; }
        public byte Type { get; private set; }
        public byte Priority { get; private set; }
        public int Size { get; private set; }
        public string Name { get; set; }

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        public bool IsEmpty()
        {
            lock (items) return items.Count == 0;
        }

        public bool IsFull()
        {
            lock (items) return items.Count >= Size;
        }

        /// <summary>
        /// Waits while the queue is full, then adds the event.
        /// </summary>
        public void Enqueue(Event e)
        {
            lock (items)
            {
                while (items.Count >= Size)
                    Monitor.Wait(items);
                items.Enqueue(e);
                Monitor.PulseAll(items);
            }
        }

        /// <summary>
        /// The first event, or null when empty.
        /// </summary>
        public Event Dequeue()
        {
            lock (items)
            {
                if (items.Count == 0)
                    return null;
                var e = items.Dequeue();
                Monitor.PulseAll(items);
                return e;
            }
        }

        public Event Peek()
        {
            lock (items) return items.Count == 0 ? null : items.Peek();
        }

        public void Clear()
        {
            lock (items)
            {
                items.Clear();
                Monitor.PulseAll(items);
            }
        }
    }

    /// <summary>
    /// A queue that hands each item, in order, to NewItem on its own background thread.
    /// </summary>
    public class SyncQueue<T>
    {
        private readonly Queue<T> items = new Queue<T>();
        private Thread thread;

        public event EventHandler<T> NewItem;

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        public void Enqueue(T item)
        {
            lock (items)
            {
                items.Enqueue(item);
                if (thread == null)
                {
                    thread = new Thread(Run) { IsBackground = true, Name = "SyncQueue" };
                    thread.Start();
                }
                Monitor.Pulse(items);
            }
        }

        public void Clear()
        {
            lock (items) items.Clear();
        }

        private void Run()
        {
            while (true)
            {
                T item;
                lock (items)
                {
                    while (items.Count == 0)
                        Monitor.Wait(items);
                    item = items.Dequeue();
                }
                try
                {
                    OnItem(item);
                }
                catch (Exception e)
                {
                    Console.WriteLine("SyncQueue: " + e);
                }
            }
        }

        protected virtual void OnItem(T item)
        {
            NewItem?.Invoke(this, item);
        }
    }

    /// <summary>
    /// A SyncQueue that hands each item to the action given at construction.
    /// </summary>
    public class SyncQueue_<T> : SyncQueue<T>
    {
        private readonly Action<T> action;

        public SyncQueue_(Action<T> action)
        {
            this.action = action;
        }

        protected override void OnItem(T item)
        {
            action(item);
            base.OnItem(item);
        }
    }

    /// <summary>
    /// A queue that keeps every item it was given; readers each keep their own position, so
    /// every reader sees every item.
    /// </summary>
    public class PermanentQueue<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly Dictionary<object, int> positions = new Dictionary<object, int>();

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        public void Enqueue(T item)
        {
            lock (items) items.Add(item);
        }

        public void AddReader(object reader)
        {
            lock (items) positions[reader] = 0;
        }

        public void RemoveReader(object reader)
        {
            lock (items) positions.Remove(reader);
        }

        /// <summary>
        /// The items the reader has not seen yet.
        /// </summary>
        public T[] DequeueAll(object reader)
        {
            lock (items)
            {
                positions.TryGetValue(reader, out int position);
                if (position >= items.Count)
                    return new T[0];
                var result = items.GetRange(position, items.Count - position).ToArray();
                positions[reader] = items.Count;
                return result;
            }
        }

        public void Clear()
        {
            lock (items)
            {
                items.Clear();
                foreach (var key in new List<object>(positions.Keys))
                    positions[key] = 0;
            }
        }
    }

    /// <summary>
    /// An array indexed by id that grows on demand; missing ids read as default.
    /// </summary>
    public class IdArray<T>
    {
        private T[] items;

        public IdArray(int size = 1000)
        {
            items = new T[Math.Max(size, 1)];
        }

        public T this[int id]
        {
            get { lock (this) return id >= 0 && id < items.Length ? items[id] : default(T); }
            set
            {
                lock (this)
                {
                    if (id >= items.Length)
                        Array.Resize(ref items, Math.Max(id + 1, items.Length * 2));
                    items[id] = value;
                }
            }
        }

        public int Size => items.Length;

        public void Remove(int id)
        {
            this[id] = default(T);
        }

        public void Clear()
        {
            lock (this) Array.Clear(items, 0, items.Length);
        }
    }
}
