/*
 * Presents an InstrumentStrategySettings object to TypeDescriptor-based consumers such as a
 * property grid. Class-level queries are forwarded to the standard descriptor of the wrapped
 * settings. The property list is instead built from the settings' own Properties collection, so
 * consumers see those entries rather than the object's declared members.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Windows.Forms;

namespace BrireTo.Controls {
    internal class InstrumentStrategySettingsTypeDescriptor : ICustomTypeDescriptor {
        private InstrumentStrategySettings settings;

        public InstrumentStrategySettingsTypeDescriptor(InstrumentStrategySettings settings) {
            this.settings = settings;
        }

        public InstrumentStrategySettings Settings => settings;

        /// <summary>
        /// Each forwarding call passes true for noCustomTypeDesc so that the framework describes
        /// the settings object directly instead of looking for a custom descriptor on it.
        /// </summary>
        public AttributeCollection GetAttributes() {
            return TypeDescriptor.GetAttributes(settings, true);
        }

        public string GetClassName() {
            return TypeDescriptor.GetClassName(settings, true);
        }

        public String GetComponentName() {
            return TypeDescriptor.GetComponentName(settings, true);
        }

        public TypeConverter GetConverter() {
            return TypeDescriptor.GetConverter(settings, true);
        }

        public EventDescriptor GetDefaultEvent() {
            return TypeDescriptor.GetDefaultEvent(settings, true);
        }

        public PropertyDescriptor GetDefaultProperty() {
            return null;
        }

        public object GetEditor(Type editorBaseType) {
            return TypeDescriptor.GetEditor(settings, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes) {
            return TypeDescriptor.GetEvents(settings, attributes, true);
        }

        public EventDescriptorCollection GetEvents() {
            return TypeDescriptor.GetEvents(settings, true);
        }

        /// <summary>
        /// The attributes filter is ignored. Every value in settings.Properties is returned in the
        /// collection's enumeration order, each wrapped in a new BasePropertyDescriptor.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);

            foreach (BaseProperty prop in settings.Properties.Values) {
                pdc.Add(new BasePropertyDescriptor(prop));
            }

            return pdc;
        }

        public PropertyDescriptorCollection GetProperties() {
            return GetProperties(null);
        }

        public object GetPropertyOwner(PropertyDescriptor pd) {
            // The owner is always the wrapped settings rather than this wrapper, whatever pd is
            // passed.
            return settings;
        }
    }
}
