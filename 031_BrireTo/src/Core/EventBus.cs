using System;
using System.Collections.Generic;
using System.Threading;

namespace BrireTo
{
    /// <summary>
    /// First event of a queue added to a pipe.
    /// </summary>
    public class OnQueueOpened : Event
    {
        public const byte OnQueueOpenedTypeId = 205;

        public OnQueueOpened(EventQueue queue) : base(OnQueueOpenedTypeId)
        {
            Queue = queue;
        }

        public EventQueue Queue { get; private set; }
    }

    /// <summary>
    /// Last event of a queue: the pipe drops the queue once it has taken this event.
    /// </summary>
    public class OnQueueClosed : Event
    {
        public const byte OnQueueClosedTypeId = 206;

        public OnQueueClosed(EventQueue queue) : base(OnQueueClosedTypeId)
        {
            Queue = queue;
        }

        public EventQueue Queue { get; private set; }
    }

    /// <summary>
    /// A text command from the user (the controller, a strategy's parameters window).
    /// </summary>
    public class OnUserCommand : Event
    {
        public const byte OnUserCommandTypeId = 207;

        public OnUserCommand(string command) : base(OnUserCommandTypeId)
        {
            Command = command;
        }

        public string Command { get; private set; }

        public override string ToString()
        {
            return "OnUserCommand " + Command;
        }
    }

    /// <summary>
    /// A set of event queues read in turn.
    /// </summary>
    public class EventPipe
    {
        private readonly List<EventQueue> queues = new List<EventQueue>();

        public event EventHandler QueueAdded;

        public int Count
        {
            get { lock (queues) return queues.Count; }
        }

        public void Add(EventQueue queue)
        {
            lock (queues)
            {
                if (queues.Contains(queue))
                    return;
                queues.Add(queue);
            }
            QueueAdded?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(EventQueue queue)
        {
            lock (queues) queues.Remove(queue);
        }

        /// <summary>
        /// The next event of the first queue that has one (queues of higher priority first), or
        /// null when all are empty. A queue whose OnQueueClosed comes out leaves the pipe.
        /// </summary>
        public Event Read()
        {
            EventQueue[] list;
            lock (queues) list = queues.ToArray();
            Array.Sort(list, (x, y) => y.Priority.CompareTo(x.Priority));
            foreach (var queue in list)
            {
                var e = queue.Dequeue();
                if (e == null)
                    continue;
                if (e is OnQueueClosed)
                    Remove(queue);
                return e;
            }
            return null;
        }
    }

    /// <summary>
    /// Carries the events of the service pipe to the event manager on a thread of its own, which
    /// starts when the first queue is added.
    /// </summary>
    public class EventBus
    {
        private readonly Framework framework;
        private readonly object sync = new object();
        private Thread thread;

        public EventBus(Framework framework)
        {
            this.framework = framework;
            ServicePipe = new EventPipe();
            ServicePipe.QueueAdded += (sender, e) => Start();
        }

        public EventPipe ServicePipe { get; private set; }

        private void Start()
        {
            lock (sync)
            {
                if (thread != null)
                    return;
                thread = new Thread(Run) { Name = "EventBus", IsBackground = true };
                thread.Start();
            }
        }

        private void Run()
        {
            while (!framework.IsDisposed)
            {
                var e = ServicePipe.Read();
                if (e == null)
                {
                    Thread.Sleep(10);
                    continue;
                }
                framework.EventManager.OnEvent(e);
            }
        }
    }

    public partial class Framework
    {
        private EventBus eventBus;

        public EventBus EventBus
        {
            get
            {
                lock (this)
                    return eventBus ?? (eventBus = new EventBus(this));
            }
        }
    }
}
