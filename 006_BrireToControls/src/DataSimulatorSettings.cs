/*
 * Turns the public instance properties declared on IDataSimulator into a name-keyed dictionary of
 * BaseProperty objects, each holding the value the given simulator returns at load time. Only
 * properties with a getter and a public setter, whose type is a value type, an enum or string, are
 * kept.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BrireTo.Controls
{
    // *************************************************************************//
    //                             DataSimulatorSettings
    // *************************************************************************//
    class DataSimulatorSettings
    {
        private Dictionary<string, BaseProperty> properties;

        public DataSimulatorSettings(IDataSimulator dataSimulator)
        {
            properties = new Dictionary<string, BaseProperty>();
            LoadProperties(dataSimulator);
        }

        public Dictionary<string, BaseProperty> Properties { get { return properties; } }

        /// <summary>
        /// Adds entries without clearing the dictionary, so calling it again on the same instance
        /// hits names already present and Dictionary.Add throws ArgumentException.
        /// </summary>
        public void LoadProperties(IDataSimulator dataSimulator)
        {
            // Reflects over the interface, not the simulator's runtime type, so members only the
            // concrete class has are skipped; for an interface type, GetProperties also leaves out
            // properties of interfaces it inherits.
            PropertyInfo[] propertyInfoList = typeof(IDataSimulator).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo property in propertyInfoList)
            {
                if (property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetSetMethod().IsPublic)
                    if (property.PropertyType.IsValueType || property.PropertyType.IsEnum ||
                        property.PropertyType == typeof(string))
                        properties.Add(property.Name, new BaseProperty(property.Name, property.PropertyType, property.GetValue(dataSimulator)));
            }
        }
    }
}
