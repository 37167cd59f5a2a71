using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrireTo
{
    /// <summary>
    /// Type ids of the framework objects a strategy sends to its groups (GroupEvent.Obj.TypeId),
    /// in the id space of the events.
    /// </summary>
    public static class FrameworkObjectTypeId
    {
        public const byte StrategyStatusInfo = 51;
        public const byte ParameterList = 52;
    }

    public enum StrategyStatusType : byte
    {
        Started = 0,
        Completed = 1,
    }

    /// <summary>
    /// Tells that a strategy run started or completed.
    /// </summary>
    public class StrategyStatusInfo : DataObject
    {
        public StrategyStatusInfo(DateTime dateTime, StrategyStatusType type)
            : base(FrameworkObjectTypeId.StrategyStatusInfo, dateTime)
        {
            Type = type;
        }

        public StrategyStatusType Type { get; private set; }
    }

    /// <summary>
    /// One parameter of a strategy: its name, value and the assembly qualified name of its type.
    /// </summary>
    public class Parameter
    {
        public Parameter(string name, object value, string typeName = null)
        {
            Name = name;
            Value = value;
            TypeName = typeName ?? value?.GetType().AssemblyQualifiedName;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
        public string TypeName { get; private set; }
    }

    /// <summary>
    /// The parameters of a strategy (name is its path, e.g. "Solution/Strategy") and the names of
    /// the methods it lets the user run.
    /// </summary>
    public class ParameterList : Event
    {
        public string name = string.Empty;
        public List<Parameter> parameters = new List<Parameter>();
        public List<string> methods = new List<string>();

        public ParameterList()
            : base(FrameworkObjectTypeId.ParameterList)
        {
        }
    }

    /// <summary>
    /// An object whose parameters the property grid shows (see ParameterListObjectConverter).
    /// </summary>
    public interface IParameterListObject
    {
        ParameterList ParametersList { get; set; }
        bool IsEditAllowed { get; set; }
        Parameter LatestChangedParameter { get; set; }
        Parameter this[int index] { get; set; }
    }

    /// <summary>
    /// Shows the parameters of an IParameterListObject as its properties, read only unless
    /// IsEditAllowed; a value set replaces the parameter through the object's indexer.
    /// </summary>
    public class ParameterListObjectConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var descriptors = new List<PropertyDescriptor>();
            if (value is IParameterListObject obj && obj.ParametersList != null)
            {
                for (int i = 0; i < obj.ParametersList.parameters.Count; i++)
                    descriptors.Add(new ParameterPropertyDescriptor(obj, i));
            }
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        private class ParameterPropertyDescriptor : PropertyDescriptor
        {
            private readonly IParameterListObject owner;
            private readonly int index;

            public ParameterPropertyDescriptor(IParameterListObject owner, int index)
                : base(owner[index].Name, null)
            {
                this.owner = owner;
                this.index = index;
            }

            public override Type ComponentType => typeof(IParameterListObject);
            public override bool IsReadOnly => !owner.IsEditAllowed;

            public override Type PropertyType
            {
                get
                {
                    Parameter parameter = owner[index];
                    return (parameter.TypeName != null ? Type.GetType(parameter.TypeName, false) : null) ?? parameter.Value?.GetType() ?? typeof(object);
                }
            }

            public override object GetValue(object component) => ((IParameterListObject)component)[index].Value;

            public override void SetValue(object component, object value)
            {
                var obj = (IParameterListObject)component;
                Parameter parameter = obj[index];
                obj[index] = new Parameter(parameter.Name, value, parameter.TypeName);
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }

    /// <summary>
    /// Takes events made in the program itself (e.g. a user's command to the strategies) into the
    /// framework's event flow.
    /// </summary>
    public class EventServer
    {
        private readonly Framework framework;

        public EventServer(Framework framework)
        {
            this.framework = framework;
        }

        public void OnEvent(Event e)
        {
            framework.EventManager.OnEvent(e);
        }
    }

    public partial class Framework
    {
        private EventServer eventServer;

        public EventServer EventServer => eventServer ?? (eventServer = new EventServer(this));
    }
}
