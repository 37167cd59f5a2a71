// Stand-in for Bloomberglp.Blpapi (the blpapi session library, not served): elements, messages,
// events, requests, services and subscriptions, with the members 004's API provider calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Bloomberglp.Blpapi
{
    /// <summary>
    /// A named value, a sequence of named sub-elements, or an array of values or elements. The
    /// elements of a request are made when first asked for; those of a message are only read.
    /// </summary>
    public class Element
    {
        private readonly List<Element> elements = new List<Element>();
        private readonly List<object> values = new List<object>();
        private readonly bool writable;
        private object value;
        private bool isArray;

        internal Element(Name name, bool writable)
        {
            Name = name;
            this.writable = writable;
        }

        public Name Name { get; }

        public int NumValues => isArray ? values.Count : value == null ? 0 : 1;

        public bool HasElement(Name name) => Find(name) != null;

        /// <summary>
        /// Null when a message has no such element.
        /// </summary>
        public Element GetElement(Name name)
        {
            // Unlike blpapi, which throws NotFoundException when an element lacks the name, this
            // stub returns null for a message, and for a request it makes any name asked for
            // without checking it against the service's schema.
            Element element = Find(name);
            if (element == null && writable)
                elements.Add(element = new Element(name, true));
            return element;
        }

        public Element GetElement(string name) => GetElement(Name.GetName(name));

        public string GetElementAsString(Name name) => Get(name).GetValueAsString(0);

        public int GetElementAsInt32(Name name) => Convert.ToInt32(Get(name).GetValue(0), CultureInfo.InvariantCulture);

        public long GetElementAsInt64(Name name) => Convert.ToInt64(Get(name).GetValue(0), CultureInfo.InvariantCulture);

        public double GetElementAsFloat64(Name name) => Convert.ToDouble(Get(name).GetValue(0), CultureInfo.InvariantCulture);

        public Datetime GetElementAsDatetime(Name name) => Get(name).GetValue(0) as Datetime ?? throw new InvalidCastException($"'{name}' is not a date-time");

        public Element GetValueAsElement(int index) => (Element)GetValue(index);

        public string GetValueAsString(int index)
        {
            object item = GetValue(index);
            return item is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : item.ToString();
        }

        public void SetElement(Name name, Name value) => Set(name, value);

        public void SetElement(Name name, string value) => Set(name, value);

        public void SetValue(int value) => this.value = value;

        public Element AppendElement()
        {
            var element = new Element(Name, writable);
            AppendValue(element);
            return element;
        }

        /// <summary>
        /// Sets the value of a sub-element, making it if missing.
        /// </summary>
        internal Element Set(Name name, object value)
        {
            Element element = Find(name);
            if (element == null)
                elements.Add(element = new Element(name, writable));
            element.value = value;
            return this;
        }

        internal Element Set(string name, object value) => Set(Name.GetName(name), value);

        internal Element Add(string name)
        {
            var element = new Element(Name.GetName(name), writable);
            elements.Add(element);
            return element;
        }

        internal void AppendValue(object item)
        {
            isArray = true;
            values.Add(item);
        }

        /// <summary>
        /// The value of a sub-element (null when missing); for an array, its values.
        /// </summary>
        internal object ValueOf(string name)
        {
            Element element = Find(Name.GetName(name));
            return element == null ? null : element.isArray ? element.values.ToArray() : element.value;
        }

        private Element Find(Name name) => elements.FirstOrDefault(p => p.Name == name);

        /// <summary>
        /// A missing element throws KeyNotFoundException here, where blpapi throws its own
        /// NotFoundException.
        /// </summary>
        private Element Get(Name name) => Find(name) ?? throw new KeyNotFoundException($"No element '{name}' in '{Name}'");

        private object GetValue(int index)
        {
            if (isArray)
                return values[index];
            if (index != 0 || value == null)
                throw new IndexOutOfRangeException($"'{Name}' has no value {index}");
            return value;
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            Write(text, 0);
            return text.ToString();
        }

        private void Write(StringBuilder text, int indent)
        {
            text.Append(' ', indent).Append(Name);
            if (isArray)
            {
                text.AppendLine("[] = {");
                foreach (object item in values)
                {
                    if (item is Element element)
                        element.Write(text, indent + 4);
                    else
                        text.Append(' ', indent + 4).AppendLine(Convert.ToString(item, CultureInfo.InvariantCulture));
                }
                text.Append(' ', indent).AppendLine("}");
            }
            else if (elements.Count > 0)
            {
                text.AppendLine(" = {");
                elements.ForEach(p => p.Write(text, indent + 4));
                text.Append(' ', indent).AppendLine("}");
            }
            else
                text.Append(" = ").AppendLine(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    public class Message
    {
        private readonly Element element;

        internal Message(Name messageType, CorrelationID correlationID)
        {
            MessageType = messageType;
            CorrelationID = correlationID;
            element = new Element(messageType, false);
        }

        public Name MessageType { get; }

        public CorrelationID CorrelationID { get; }

        internal Element Element => element;

        public bool HasElement(Name name) => element.HasElement(name);

        public Element GetElement(Name name) => element.GetElement(name);

        public string GetElementAsString(Name name) => element.GetElementAsString(name);

        public int GetElementAsInt32(Name name) => element.GetElementAsInt32(name);

        public long GetElementAsInt64(Name name) => element.GetElementAsInt64(name);

        public double GetElementAsFloat64(Name name) => element.GetElementAsFloat64(name);

        public Datetime GetElementAsDatetime(Name name) => element.GetElementAsDatetime(name);

        public override string ToString() => $"CorrelationID={CorrelationID}{Environment.NewLine}{element}";
    }

    public class Event : IEnumerable<Message>
    {
        /// <summary>
        /// blpapi's EventType has more kinds than these six, such as TIMEOUT and ADMIN.
        /// </summary>
        public enum EventType
        {
            SESSION_STATUS,
            SERVICE_STATUS,
            SUBSCRIPTION_STATUS,
            SUBSCRIPTION_DATA,
            PARTIAL_RESPONSE,
            RESPONSE,
        }

        private readonly Message[] messages;

        internal Event(EventType type, params Message[] messages)
        {
            Type = type;
            this.messages = messages;
        }

        public EventType Type { get; }

        public IEnumerator<Message> GetEnumerator() => ((IEnumerable<Message>)messages).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public delegate void EventHandler(Event eventObj, Session session);

    public class Request
    {
        internal Request(Service service, string operation)
        {
            Service = service;
            Element = new Element(Name.GetName(operation), true);
        }

        internal Service Service { get; }

        internal Element Element { get; }

        public Element GetElement(Name name) => Element.GetElement(name);

        public Element GetElement(string name) => Element.GetElement(name);

        public void Set(Name name, string value) => Element.Set(name, value);

        public void Set(Name name, Name value) => Element.Set(name, value);

        public void Set(Name name, int value) => Element.Set(name, value);

        public void Set(Name name, double value) => Element.Set(name, value);

        public void Set(Name name, Datetime value) => Element.Set(name, value);

        public void Append(Name name, Name value) => Element.GetElement(name).AppendValue(value);

        public override string ToString() => Element.ToString();
    }

    /// <summary>
    /// An opened service; it makes requests of the operations it knows.
    /// </summary>
    public class Service
    {
        private readonly string[] operations;

        internal Service(string name, params string[] operations)
        {
            Name = name;
            this.operations = operations;
        }

        public string Name { get; }

        public Request CreateRequest(string operationName)
        {
            if (!operations.Contains(operationName))
                throw new ArgumentException($"Service {Name} has no operation {operationName}");
            return new Request(this, operationName);
        }
    }

    public class Subscription
    {
        public Subscription(string topic) : this(topic, null, null)
        {
        }

        public Subscription(string topic, IList<string> fields, CorrelationID correlationID)
        {
            Topic = topic;
            Fields = fields ?? new string[0];
            CorrelationID = correlationID;
        }

        internal string Topic { get; }

        internal IList<string> Fields { get; }

        public CorrelationID CorrelationID { get; internal set; }

        public override string ToString() => $"{CorrelationID} {Topic}" + (Fields.Count > 0 ? " fields=" + string.Join(",", Fields) : "");
    }

    public class SessionOptions
    {
        public string ServerHost { get; set; }

        public int ServerPort { get; set; }
    }
}
