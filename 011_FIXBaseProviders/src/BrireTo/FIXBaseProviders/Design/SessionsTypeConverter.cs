/*
 * Shows an array of session infos as a count string, for example three entries give "3
 * session(s)", when the target type is string; any other value or target type falls back to the
 * standard array conversion.
 */
using System;
using System.ComponentModel;
using BrireTo.FIXBaseProviders.Sessions;

namespace BrireTo.FIXBaseProviders.Design
{
	public class SessionsTypeConverter : ArrayConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			var val = value as IBaseSessionInfo[];

			if (val != null && destinationType == typeof(string))
			{
				return $"{val.Length} session(s)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
