using System.ComponentModel;

namespace BrireTo.Controls
{
    // *************************************************************************//
    //                      DataSimulatorSettingsTypeDescriptor
    // *************************************************************************//
    class DataSimulatorSettingsTypeDescriptor : ICustomTypeDescriptor
    {
        private DataSimulatorSettings settings;

        public DataSimulatorSettingsTypeDescriptor(DataSimulatorSettings settings)
        {
            this.settings = settings;
        }

        public AttributeCollection GetAttributes()
        {
            // The true arguments skip custom type description on the settings object, so these
            // return its plain metadata.
            return TypeDescriptor.GetAttributes(settings, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(settings, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(settings, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(settings, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(settings, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(System.Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(settings, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(System.Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(settings, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(settings, true);
        }

        /// <summary>
        /// The attribute filter is ignored and every entry is returned. The collection is rebuilt
        /// on each call, so entries added to Properties appear the next time the grid asks.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
        {
            PropertyDescriptorCollection propertyDescriptorCol = new PropertyDescriptorCollection(null);
            foreach (BaseProperty property in settings.Properties.Values)
            {
                propertyDescriptorCol.Add(new BasePropertyDescriptor(property));
            }

            return propertyDescriptorCol;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        /// <summary>
        /// Every row belongs to the settings object, whatever the descriptor.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return settings;
        }
    }
}
