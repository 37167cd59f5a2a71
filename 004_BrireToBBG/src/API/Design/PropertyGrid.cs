/*
 * Supplies property-grid support for two dictionary types. Converters expand a BoolValueDictionary
 * or a StringListTable into one child row per key, and each row is backed by a property descriptor
 * that reads and writes that key's entry directly. Each descriptor captures the dictionary and key
 * when it is created and ignores the component the grid passes in, so edits land in the instance
 * the converter was given. Boolean rows toggle the stored flag. String rows change a StringList's
 * Selected value and can request a dropdown editor, loaded at run time, built from that entry's
 * List.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;

namespace BrireTo.BBG.API.Design
{
    /// <summary>
    /// UI: Displays a list of checkbox properties that can be toggled between true/false.
    /// </summary>
    class BoolValueDictionaryConverter<TKey> : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Returning an empty string for string conversion keeps the collapsed parent row blank
            // instead of showing the object's type name.
            return destinationType == typeof(string) ? string.Empty : base.ConvertTo(context, culture, value, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var collection = value as BoolValueDictionary<TKey>;

            // Any value that is not a BoolValueDictionary of this key type gets the default
            // expandable behaviour.
            if (collection == null)
                return base.GetProperties(context, value, attributes);

            // Makes one row per key, in the dictionary's key order; for example, keys 1 and 2
            // yield rows named "1" and "2".
            var properties = collection.Keys.Select(p => new BoolValueItemPropertyDescriptor<TKey>(collection, p)).ToArray();

            return new PropertyDescriptorCollection(properties);
        }
    }
    /// <summary>
    /// Exposes one dictionary key as an editable Boolean row.
    /// </summary>
    class BoolValueItemPropertyDescriptor<TKey> : PropertyDescriptor
    {
        private BoolValueDictionary<TKey> dictionary;
        private TKey key;

        /// <summary>
        /// The row's display name is the key's string form, and no attributes are attached.
        /// </summary>
        public BoolValueItemPropertyDescriptor(BoolValueDictionary<TKey> dictionary, TKey key) : base(string.Format("{0}", key), null)
        {
            this.dictionary = dictionary;
            this.key = key;
        }

        public override Type ComponentType { get { return typeof(BoolValueDictionary<TKey>); } }
        public override bool IsReadOnly { get { return false; } }
        public override Type PropertyType { get { return typeof(Boolean); } }

        /// <summary>
        /// Reset is never offered and ShouldSerializeValue returns false, so the grid does not
        /// treat values as changed from a default; ResetValue throws if it is called anyway.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// The component argument is not used; the value comes from the captured dictionary and
        /// key.
        /// </summary>
        public override object GetValue(object component)
        {
            return this.dictionary[key];
        }

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override void SetValue(object component, object value)
        {
            // Values that are not Boolean are dropped without error.
            if (value is Boolean p)
            {
                this.dictionary[this.key] = p;
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }

    /// <summary>
    /// UI: Displays a dropdown UI for changing the selected property. (Works with `TorleTor.Design.StringObjectSelector`)
    /// </summary>
    class StringListPropertyDescriptor : PropertyDescriptor
    {
        private StringListTable table;
        private string key;

        public StringListPropertyDescriptor(StringListTable table, string key) : base(key, null)
        {
            this.table = table;
            this.key = key;
        }

        public override Type ComponentType
        {
            get { return typeof(StringListTable); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return typeof(string); }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // Shows the entry's Selected string; the component argument is not used.
            return this.table[key].Selected;
        }

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override void SetValue(object component, object value)
        {
            // The cast throws InvalidCastException for a non-string value and stores null as null.
            this.table[this.key].Selected = (string)value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// The editor base type is not checked, so the same kind of selector is produced for any
        /// requested editor kind.
        /// </summary>
        public override object GetEditor(Type editorBaseType)
        {
            // Resolved by assembly-qualified name at run time, so no compile-time reference is
            // needed; Type.GetType returns null when the type or assembly cannot be found.
            var selectorType = Type.GetType("TorleTor.Design.StringObjectSelector, TorleTor");

            if(selectorType != null)
            {
                // The entry's List array becomes the constructor argument that gives the dropdown
                // its choices; a new editor is created on each call.
                return Activator.CreateInstance(selectorType, this.table[key].List);
            }

            // Null leaves the row without a custom editor.
            return null;
        }
    }
    /// <summary>
    /// UI: Displays a list of string properties that can be dropped-down to select another string.
    /// </summary>
    class StringListTableConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            return destinationType == typeof(string) ? string.Empty : base.ConvertTo(context, culture, value, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (!(value is StringListTable collection))
                return base.GetProperties(context, value, attributes);

            // Uses the same per-key expansion as the Boolean converter, here yielding string rows
            // that can drop down.
            var properties = collection.Keys.Select(p => new StringListPropertyDescriptor(collection, p)).ToArray();

            return new PropertyDescriptorCollection(properties);
        }
    }
}
