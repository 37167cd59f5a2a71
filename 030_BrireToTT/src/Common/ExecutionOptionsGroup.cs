/*
 * Holds one group's fields keyed by tag number, plus an ordered list of nested groups. Typed
 * setters remove the tag when given null or a blank string, so Fields contains only values that
 * are set. Typed getters return the default when the tag is missing or holds another type.
 * Subclasses override Tag and Delim and expose typed properties on top of these accessors.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace BrireTo.TT.Common
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ExecutionOptionsGroup
	{
		private Dictionary<int, object> fields;
		private List<ExecutionOptionsGroup> subGroups;

		internal ExecutionOptionsGroup()
		{
			fields = new Dictionary<int, object>();
			subGroups = new List<ExecutionOptionsGroup>();
		}

		[Browsable(false)]
		public virtual int Tag
		{
			get
			{
				// The base returns -1, and subGroupTypes in ExecutionOptions has no entry for it,
				// so a plain base-class subgroup cannot be read back.
				return -1;
			}
		}

		[Browsable(false)]
		public virtual int Delim
		{
			get
			{
				return -1;
			}
		}

		[Browsable(false)]
		public IDictionary<int, object> Fields
		{
			get
			{
				// This is the live dictionary, so edits through it change the group directly.
				return fields;
			}
		}

		public bool ContainsField(int tag)
		{
			return fields.ContainsKey(tag);
		}

		protected internal string GetStringValue(int tag)
		{
			return GetValue<string>(tag);
		}

		protected internal void SetStringValue(int tag, string value)
		{
			// A whitespace-only value such as "  " counts as unset and deletes the field.
			if(string.IsNullOrWhiteSpace(value))
			{
				fields.Remove(tag);
				return;
			}

			fields[tag] = value;
		}

		protected internal bool? GetBooleanValue(int tag)
		{
			return GetValue<bool?>(tag);
		}

		protected internal void SetBooleanValue(int tag, bool? value)
		{
			if(value == null)
			{
				fields.Remove(tag);
				return;
			}

			fields[tag] = value;
		}

		protected internal char? GetCharValue(int tag)
		{
			return GetValue<char?>(tag);
		}

		protected internal void SetCharValue(int tag, char? value)
		{
			if(value == null)
			{
				fields.Remove(tag);
				return;
			}

			fields[tag] = value;
		}

		protected internal int? GetIntValue(int tag)
		{
			return GetValue<int?>(tag);
		}

		protected internal void SetIntValue(int tag, int? value)
		{
			if(value == null)
			{
				fields.Remove(tag);
				return;
			}

			fields[tag] = value;
		}

		private T GetValue<T>(int tag)
		{
			object value;

			// A value of another type gives the default, e.g. GetIntValue on a tag holding a
			// string returns null.
			if(fields.TryGetValue(tag, out value) && value is T)
			{
				return (T)value;
			}

			return default(T);
		}

		#region SubGroups

		[Browsable(false)]
		public ExecutionOptionsGroup[] SubGroups
		{
			get
			{
				// A copy is returned, so changing the array does not change the group.
				return subGroups.ToArray();
			}
		}

		public void AddSubGroup(ExecutionOptionsGroup subGroup)
		{
			subGroups.Add(subGroup);
		}

		public T[] GetSubGroups<T>(int tag)
			where T : ExecutionOptionsGroup
		{
			return subGroups.Where(p => p.Tag == tag).Cast<T>().ToArray();
		}

		/// <summary>
		/// Removes every subgroup with this tag and appends the new ones at the end, so they may
		/// move after groups with other tags.
		/// </summary>
		public void SetSubGroups(int tag, ExecutionOptionsGroup[] subGroups)
		{
			this.subGroups.RemoveAll(p => p.Tag == tag);
			this.subGroups.AddRange(subGroups);
		}

		#endregion

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
