/*
 * Converts an array of session objects to an XML string and back, using reflection and type
 * converters instead of a fixed schema. Saving records each session's runtime type, plus every
 * public instance property that can be read and written, whose converter goes both to and from
 * string, and whose value is not null. Values are stored as invariant-culture strings. Loading
 * rebuilds each session from its stored type and sets the properties back. Any exception during
 * loading stops it and returns the sessions built up to that point.
 */
using BrireTo.Multi.Xml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace BrireTo.Multi
{
	internal static class Helper
	{
		#region Methods

		public static string SessionsToXml(SessionInfo[] sessions)
		{
			SessionsXmlDocument sessionsXml = new SessionsXmlDocument();

			foreach (SessionInfo session in sessions)
			{
				Type type = session.GetType();
				SessionXmlNode sessionXml = sessionsXml.Sessions.AppendNew();
				sessionXml.Type = type;

				System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
				foreach (System.Reflection.PropertyInfo prop in type.GetProperties(flags))
				{
					// Properties that cannot be both read and written are skipped, because loading
					// could not restore them.
					if (!prop.CanRead || !prop.CanWrite)
						continue;

					TypeConverter converter = TypeDescriptor.GetConverter(prop.PropertyType);

					if (converter != null && converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
					{
						object value = prop.GetValue(session, null);
						// Null values are not written, so on load such a property keeps whatever
						// the constructor set.
						if (value != null)
							sessionXml.Properties.Add(prop.Name, prop.PropertyType, converter.ConvertToInvariantString(value));
					}
				}
			}

			return sessionsXml.InnerXml;
		}

		public static SessionInfo[] SessionsFromXml(string xml)
		{
			List<SessionInfo> sessions = new List<SessionInfo>();
			try
			{
				SessionsXmlDocument sessionsXml = new SessionsXmlDocument();
				sessionsXml.InnerXml = xml;

				foreach (SessionXmlNode sessionXml in sessionsXml.Sessions)
				{
					Type type = sessionXml.Type;
					// The stored type needs a public parameterless constructor. The session is
					// added before its properties are set, so a failure while setting them still
					// leaves it in the result.
					SessionInfo session = (SessionInfo)Activator.CreateInstance(type);
					sessions.Add(session);

					foreach (BrireTo.Xml.PropertyXmlNode prop in sessionXml.Properties)
					{
						// The lookup matches both the name and the stored property type, so a
						// property whose type has changed returns null and is skipped.
						System.Reflection.PropertyInfo propInfo = type.GetProperty(prop.Name, prop.Type);

						if (propInfo == null || !propInfo.CanRead || !propInfo.CanWrite)
							continue;

						TypeConverter converter = TypeDescriptor.GetConverter(prop.Type);
						if (converter != null && converter.CanConvertFrom(typeof(string)))
							propInfo.SetValue(session, converter.ConvertFromInvariantString(prop.Value), null);

					}
				}
			}
			catch
			{ }

			return sessions.ToArray();
		}

		#endregion
	}

}
