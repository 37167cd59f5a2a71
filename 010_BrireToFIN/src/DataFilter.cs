/*
 * Base for option sets saved as JSON: subclasses expose their values as a name-to-value
 * dictionary, which ToJson serializes and FromJson feeds back through SetProperties.
 */
using BrireTo.FIN.Design;
using System;
using System.Collections.Generic;
using System.Linq;
using BrireTo.FIN;

namespace BrireTo.FIN
{
	public abstract class DataFilter
	{
		private protected abstract IDictionary<string, object> GetProperties();

		private protected abstract void SetProperties(IDictionary<string, object> properties);

		private protected DataFilter() { }

		/// <summary>
		/// Null stays null; a number, such as the Int64 that Json.NET produces, becomes TEnum.
		/// </summary>
		private protected Nullable<TEnum> ConvertToNullableEnum<TEnum>(object value) where TEnum : struct
		{
			if (value != null)
			{
				return new Nullable<TEnum>((TEnum)Enum.ToObject(typeof(TEnum), value));
			}
			return (Nullable<TEnum>)value;
		}

		internal string ToJson()
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(GetProperties());
		}

		internal void FromJson(string json)
		{
			try
			{
				// Any failure is swallowed, and values assigned before it are kept.
				SetProperties(Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(json));
			}
			catch
			{

			}
		}

		public override string ToString()
		{
			return string.Join(",", GetProperties().Select(p => string.Format("{0}={1}", p.Key, p.Value)));
		}
	}
}
