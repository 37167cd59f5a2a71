/*
 * Narrows the Period choices a designer drop-down offers for each property. The attribute stores
 * the allowed periods. The converter works over Period? and asks the instance's
 * PeriodPropertyFilter which periods the edited property allows.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace BrireTo.FIN.Design
{
    class PeriodPropertyAttribute : Attribute
    {
        public PeriodPropertyAttribute(params Period[] allowedPeriods)
        {
            // A null params array becomes an empty array, which allows no non-null period.
            AllowedPeriods = allowedPeriods ?? new Period[0];
        }

        public Period[] AllowedPeriods { get; private set; }
    }

    class PeriodTypeConverter : NullableConverter
    {
        public PeriodTypeConverter() : base(typeof(Period?)) { }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var values = base.GetStandardValues(context);
            var filter = context?.Instance as PeriodPropertyFilter;
            if (filter != null)
            {
                var allowedPeriods = filter.GetAllowedPeriods(context?.PropertyDescriptor);
                // The null entry is always kept, so the property can be cleared, whatever periods
                // are allowed.
                values = new StandardValuesCollection(values.Cast<Period?>().Where(p => !p.HasValue || allowedPeriods.Contains(p.Value)).ToArray());
            }
            return values;
        }
    }
}
