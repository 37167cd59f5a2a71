/*
 * Array converter for ExecutionOptionsGroup arrays that turns them into a short count text instead
 * of the default display. Every other value or target type is handled by ArrayConverter.
 */
using System;
using System.Globalization;
using System.ComponentModel;

using BrireTo.TT.Common;

namespace BrireTo.TT.Design
{
	class ExecutionOptionsGroupArrayTypeConverter : ArrayConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(string) || base.CanConvertTo(context, destinationType));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string) && value is ExecutionOptionsGroup[])
			{
				// "n0" gives grouping separators and no decimals, e.g. 1234 groups become "1,234
				// group(s)" under an en-US culture.
				return $"{((ExecutionOptionsGroup[])value).Length:n0} group(s)";
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
