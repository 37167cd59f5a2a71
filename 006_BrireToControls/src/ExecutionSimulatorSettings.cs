/*
 * Builds a name-keyed dictionary of BaseProperty objects from the public instance properties
 * declared on IExecutionSimulator, copying each one's current value from the given simulator. A
 * property is kept only if it can be read and publicly written and its type is a value type, an
 * enum or string.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BrireTo.Controls
{
    // *************************************************************************//
    //                            ExecutionSimulatorSettings
    // *************************************************************************//
    class ExecutionSimulatorSettings
    {
        private Dictionary<string, BaseProperty> properties;

        public ExecutionSimulatorSettings(IExecutionSimulator executionSimulator)
        {
            properties = new Dictionary<string, BaseProperty>();
            LoadProperties(executionSimulator);
        }

        public Dictionary<string, BaseProperty> Properties { get { return properties; } }

        /// <summary>
        /// Entries are only ever added, so a second load on the same instance throws
        /// ArgumentException on the first repeated name.
        /// </summary>
        public void LoadProperties(IExecutionSimulator executionSimulator)
        {
            // Uses the interface type, so only its own declared properties are visited, not those
            // of the implementing class or of inherited interfaces.
            PropertyInfo[] propertyInfoList = typeof(IExecutionSimulator).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo property in propertyInfoList)
            {
                if (property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetSetMethod().IsPublic)
                    if (property.PropertyType.IsValueType || property.PropertyType.IsEnum ||
                        property.PropertyType == typeof(string))
                        properties.Add(property.Name, new BaseProperty(property.Name, property.PropertyType, property.GetValue(executionSimulator)));
            }
        }
    }
}
