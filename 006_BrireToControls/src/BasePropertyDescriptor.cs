/*
 * Adapts one BaseProperty to a property grid row. The grid's component argument is ignored: reads
 * and writes go straight to the wrapped property. A reset writes the default back through
 * SetValue, so value-changed listeners run the same way as for an edit.
 */
using System;
using System.ComponentModel;

namespace BrireTo.Controls
{
    /// <summary>
    /// Shows a BaseProperty as a row of a property grid: its name, category and description,
    /// reset to its default value.
    /// </summary>
    class BasePropertyDescriptor : PropertyDescriptor
    {
        private readonly BaseProperty property;

        public BasePropertyDescriptor(BaseProperty property)
            : base(property.Name, null)
        {
            this.property = property;
        }

        public override Type ComponentType => property.GetType();
        public override Type PropertyType => property.Type;
        /// <summary>
        /// A null or empty Category falls back to whatever category the base descriptor reports, so
        /// the row is never filed under a blank heading.
        /// </summary>
        public override string Category => string.IsNullOrEmpty(property.Category) ? base.Category : property.Category;
        public override string Description => property.Description;
        public override bool IsReadOnly => false;

        public override object GetValue(object component) => property.Value;

        public override void SetValue(object component, object value)
        {
            property.Value = value;
            OnValueChanged(component, EventArgs.Empty);
        }

        /// <summary>
        /// Reset is offered only while the value differs from the default. object.Equals treats two
        /// nulls as equal, so a null value with a null default cannot be reset.
        /// </summary>
        public override bool CanResetValue(object component) => !Equals(property.Value, property.DefaultValue);

        public override void ResetValue(object component) => SetValue(component, property.DefaultValue);

        public override bool ShouldSerializeValue(object component) => false;
    }
}
