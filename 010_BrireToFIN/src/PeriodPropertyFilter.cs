/*
 * Adds allowed-period lookup to filters whose properties hold a Period.
 */
using BrireTo.FIN.Design;
using System;
using System.ComponentModel;
using BrireTo.FIN;

namespace BrireTo.FIN
{
	public abstract class PeriodPropertyFilter : DataFilter
	{
		internal Period[] GetAllowedPeriods(PropertyDescriptor descriptor)
		{
			return OnGetAllowedPeriods(descriptor);
		}

		/// <summary>
		/// Reads the PeriodPropertyAttribute on the property; a property without one yields an
		/// empty array. Subclasses may override this.
		/// </summary>
		private protected virtual Period[] OnGetAllowedPeriods(PropertyDescriptor descriptor)
		{
			return ((PeriodPropertyAttribute)descriptor.Attributes[typeof(PeriodPropertyAttribute)])?.AllowedPeriods ?? new Period[0];
		}

		private protected Nullable<Period> ConvertToPeriod(object value)
		{
			return ConvertToNullableEnum<Period>(value);
		}
	}
}
