/*
 * Converts session info objects to and from XML by reflection. For each session it records the
 * concrete type and every public read-write instance property whose TypeDescriptor converter can
 * go both to and from strings, storing values as invariant strings. Reading creates each type
 * through its parameterless constructor and sets back the properties that still match by name and
 * type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.FIXBaseProviders.Xml
{
    internal static class SessionSerializer
    {
        public static string SessionsToXml(IBaseSessionInfo[] sessions)
        {
            var doc = new SessionsXmlDocument();
            foreach (var session in sessions)
            {
                var sType = session.GetType();
                // session
                var sessionNode = doc.Sessions.AppendNew();
                sessionNode.Type = sType;

                foreach (var propertyInfo in sType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Properties without both a getter and a setter are skipped. Null values are
                    // not written either, so on reading such a property keeps whatever the new
                    // instance's constructor set.
                    if (!(propertyInfo.CanRead && propertyInfo.CanWrite)) continue;
                    var converter = TypeDescriptor.GetConverter(propertyInfo.PropertyType);

                    // only use those which can be string coded
                    if (!converter.CanConvertTo(typeof(string)) ||
                        !converter.CanConvertFrom(typeof(string))) continue;

                    // not null value required (should not happen)
                    var value = propertyInfo.GetValue(session, null);
                    if (value == null) continue;

                    // property
                    sessionNode.Properties.Add(propertyInfo.Name, propertyInfo.PropertyType, converter.ConvertToInvariantString(value));
                }
            }
            return doc.InnerXml;
        }

        public static IBaseSessionInfo[] SessionsFromXml(string xml)
        {
            var result = new List<IBaseSessionInfo>();

            try
            {
                // With XmlResolver set to null, loading resolves no external resources referenced
                // by the XML.
                var doc = new SessionsXmlDocument { XmlResolver = null, InnerXml = xml };
                foreach (var sessionNode in doc.Sessions)
                {
                    var sType = sessionNode.Type;

                    // initialize ISession instance
                    var session = (IBaseSessionInfo)Activator.CreateInstance(sType);
                    // The session is added before its properties are set, so a later failure still
                    // returns this instance, possibly only partly filled.
                    result.Add(session);

                    // properties
                    foreach (var propertyNode in sessionNode.Properties)
                    {
                        // get property
                        var propertyInfo = sType.GetProperty(propertyNode.Name, propertyNode.Type);
                        if (propertyInfo == null) continue;

                        // only deal with R/W properties
                        if (!propertyInfo.CanRead || !propertyInfo.CanWrite) continue;

                        // type converter
                        var converter = TypeDescriptor.GetConverter(propertyNode.Type);
                        if (!converter.CanConvertFrom(typeof(string))) continue; // could not convert the value

                        // set property value
                        propertyInfo.SetValue(session, converter.ConvertFromInvariantString(propertyNode.Value), null);
                    }
                }
            }
            catch
            {
                // parsing XML exception
            }

            return result.ToArray();
        }
    }
}
