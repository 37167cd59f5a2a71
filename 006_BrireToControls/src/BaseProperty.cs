/*
 * Wraps one editable setting: its name, type, category, description and current value, plus the
 * value before the last edit and the value given at construction. The Value setter does nothing on
 * a read-only property; otherwise it shifts the old value into ValueLast and raises a change flag.
 * IsChanged returns that flag and clears it in the same read, so each edit is reported once.
 */
using System;
using System.ComponentModel;

namespace BrireTo.Controls
{
    // *************************************************************************//
    //                              BaseProperty
    // *************************************************************************//
    class BaseProperty
    {
		/// <summary>
		/// Raised by the Value setter, cleared by reading IsChanged or by its internal setter.
		/// </summary>
		private bool isChanged;
		private bool canChange;
        private string name;
        private System.Type type;
        private object value;
        private object valueLast;
        private object defaultValue;
        private object codeValue;
        private string category;
        private string description;

        public BaseProperty(string name, System.Type type, object value, string category, string description, bool canChange)
        {
            this.name = name;
            this.type = type;
            this.value = value;
            this.valueLast = value;
            // Captured once here and never updated, so it stays the construction-time value after
            // any edits.
            this.defaultValue = value;
            // Starts null and changes only through CodeValue.
            this.codeValue = null;
            this.category = category;
            this.description = description;
			this.canChange = canChange;
        }

        /// <summary>
        /// Shorthand for an editable property with an empty category and description.
        /// </summary>
        public BaseProperty(string name, System.Type type, object value)
            : this(name, type, value, "", "", true) { }

        [Browsable(false)]
        public string Name { get { return name; } set { name = value; } }

        [Browsable(false)]
        public Type Type { get { return type; } set { type = value; } }

        [Browsable(true)]
        public object Value
        {
            get { return value; }
            set
			{
				// A read-only property drops the assignment silently, leaving value, valueLast and
				// the flag untouched.
				if (!canChange)
					return;

				// Marked as changed even when the new value equals the old one.
				isChanged = true;
				valueLast = this.value;
				this.value = value;
			}
        }

        public object ValueLast { get { return valueLast; } }

        public object DefaultValue { get { return defaultValue; } }

        public object CodeValue { get { return codeValue; } set { codeValue = value; } }

        public string Category { get { return category; } set { category = value; } }

        public string Description
        {
            get
            {
                if (!String.IsNullOrEmpty(description))
                    return description;

                // With no description, the type's name is shown, e.g. "Int32" for an int property.
                return type.Name;
            }
            set { description = value; }
        }

		/// <summary>
		/// A second read straight after a true result gives false; the internal setter lets callers
		/// clear the flag without consuming it.
		/// </summary>
		public bool IsChanged { get { bool isChanged2 = isChanged; if (isChanged) isChanged = false; return isChanged2; } internal set { isChanged = value; } }
	}
}
