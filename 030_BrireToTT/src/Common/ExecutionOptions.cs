/*
 * Packs a set of named option groups into one Base64 string and rebuilds them from it.
 * ToSingleString writes the group count, then for each group its name, tag, field count,
 * "tag=TYPE=value" fields, subgroup count and subgroups in turn. The tokens are joined with SOH
 * and UTF-8 encoded. InitFromSingleString reads the tokens back in the same order into groups
 * already held under the same name. Subgroups are created from their tag through subGroupTypes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace BrireTo.TT.Common
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ExecutionOptions
	{
		private const char SOH = '\u0001';

		protected Dictionary<string, ExecutionOptionsGroup> groups;
		/// <summary>
		/// ReadGroup creates subgroups from this map, so a subgroup whose tag is not listed makes
		/// reading throw.
		/// </summary>
		protected Dictionary<int, Type> subGroupTypes;
		
		public ExecutionOptions()
		{
			groups = new Dictionary<string, ExecutionOptionsGroup>();

			subGroupTypes = new Dictionary<int, Type>()
			{
				{ OrderAttributesOptionsGroup.TAG, typeof(OrderAttributesOptionsGroup) },
				{ PartyIDsOptionsGroup.TAG, typeof(PartyIDsOptionsGroup) },
			};
		}

		/// <summary>
		/// Exact-name lookup that yields null instead of throwing for an unknown name.
		/// </summary>
		protected ExecutionOptionsGroup this[string name]
		{
			get
			{
				ExecutionOptionsGroup group;
				
				if(!groups.TryGetValue(name, out group))
				{
					return null;
				}

				return group;
			}
		}

		/// <summary>
		/// Matches by prefix and returns the first key that starts name, so key "AB" matches "ABC";
		/// if several keys match, dictionary order decides.
		/// </summary>
		internal ExecutionOptionsGroup FindGroup(string name)
		{
			foreach(var kvp in groups)
			{
				if(name.StartsWith(kvp.Key))
				{
					return kvp.Value;
				}
			}

			return null;
		}

		public string ToSingleString()
		{
			List<string> items = new List<string>();

			// The count comes first so the reader knows how many name-and-group blocks follow.
			items.Add($"{groups.Count}");

			foreach(var kvp in groups)
			{
				items.Add(kvp.Key);

				WriteGroup(items, kvp.Value);
			}

			// Group names and field values must not contain SOH, or splitting on it would shift
			// every later token.
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join(SOH.ToString(), items)));
		}

		public void InitFromSingleString(string str)
		{
			// Any failure, such as bad Base64, too few tokens or an unknown type, is swallowed,
			// and groups filled before it keep their new values.
			try
			{
				str = Encoding.UTF8.GetString(Convert.FromBase64String(str));

				var reader = new StringArrayReader(str.Split(new[] { SOH }));

				int groupCount = int.Parse(reader.ReadLine());

				for(int groupIndex = 0; groupIndex < groupCount; ++groupIndex)
				{
					var groupName = reader.ReadLine();
					// The stored group tag is skipped; top-level groups are matched by name only.
					var _ = reader.ReadLine();

					var group = this[groupName];

					ReadGroup(reader, group);
				}
			}
			catch
			{
			}
		}

		private void WriteGroup(List<string> items, ExecutionOptionsGroup group)
		{
			items.Add($"{group.Tag}");

			var fields = group.Fields;

			items.Add($"{fields.Count}");

			foreach(var kvp in fields)
			{
				// Each field is one token "tag=TYPE=value", e.g. 452=INT32=3; only the first two '='
				// separate parts, so a value holding '=' is kept whole.
				items.Add($"{kvp.Key}={FieldType.GetType(kvp.Value)}={kvp.Value}");
			}

			var subGroups = group.SubGroups;

			items.Add($"{subGroups.Length}");

			foreach(var subGroup in subGroups)
			{
				WriteGroup(items, subGroup);
			}
		}

		private void ReadGroup(StringArrayReader reader, ExecutionOptionsGroup group)
		{
			{
				int fieldCount = reader.ReadInt32();

				for (int fieldIndex = 0; fieldIndex < fieldCount; ++fieldIndex)
				{
					var items = reader.ReadLine().Split(new[] { '=' }, 3);

					int tag = int.Parse(items[0]);
					string type = items[1];
					string value = items[2];

					// With no matching group the field tokens are still read, which keeps the
					// reader aligned for the next group.
					if(group != null)
					{
						switch(type)
						{
							case FieldType.STRING:
								group.SetStringValue(tag, value);
								break;
							case FieldType.BOOLEAN:
								group.SetBooleanValue(tag, Convert.ToBoolean(value));
								break;
							case FieldType.CHAR:
								group.SetCharValue(tag, Convert.ToChar(value));
								break;
							case FieldType.INT32:
								group.SetIntValue(tag, Convert.ToInt32(value));
								break;

							default:
								throw new ArgumentException($"Unknown field type - {type}");
						}
					}
				}				
			}

			{
				int subGroupCount = reader.ReadInt32();

				for (int subGroupIndex = 0; subGroupIndex < subGroupCount; ++subGroupIndex)
				{
					int tag = reader.ReadInt32();

					// The tag read just before picks the concrete class, mirroring the tag
					// WriteGroup puts ahead of each subgroup.
					var subGroup = (ExecutionOptionsGroup)Activator.CreateInstance(subGroupTypes[tag]);

					ReadGroup(reader, subGroup);

					group.AddSubGroup(subGroup);
				}
			}
		}

		public override string ToString()
		{
			return string.Empty;
		}

		private class FieldType
		{
			public const string STRING = "STRING";
			public const string BOOLEAN = "BOOLEAN";
			public const string CHAR = "CHAR";
			public const string INT32 = "INT32";

			/// <summary>
			/// Only string, bool, char and int are accepted, which are the types the group setters
			/// store; anything else throws and stops WriteGroup.
			/// </summary>
			public static string GetType(object value)
			{
				if(value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				if(value is string)
				{
					return STRING;
				}
				else if(value is bool)
				{
					return BOOLEAN;
				}
				else if(value is char)
				{
					return CHAR;
				}
				else if(value is int)
				{
					return INT32;
				}

				throw new ArgumentException($"Unknown field type - {value.GetType()}");
			}
		}
	}
}
