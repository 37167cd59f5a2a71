/*
 * Typed view of one party entry of the repeating group tagged 453. It stores ID, ID source, role
 * and role qualifier as fields under their own tags.
 */
using System.Reflection;

namespace BrireTo.TT.Common
{
	[Obfuscation(Exclude = true)]
	internal class PartyIDsOptionsGroup : ExecutionOptionsGroup
	{
		public const int TAG = 453;

		public override int Tag
		{
			get
			{
				return TAG;
			}
		}

		public override int Delim
		{
			get
			{
				// Delim is the same tag that PartyID is stored under.
				return 448;
			}
		}

		public string PartyID
		{
			get
			{
				return GetStringValue(448);
			}
			set
			{
				SetStringValue(448, value);
			}
		}

		public char? PartyIDSource
		{
			get
			{
				return GetCharValue(447);
			}
			set
			{
				SetCharValue(447, value);
			}
		}

		public int? PartyRole
		{
			get
			{
				return GetIntValue(452);
			}
			set
			{
				SetIntValue(452, value);
			}
		}

		/// <summary>
		/// Tag 2376 matches Constants.Tag.PartyRoleQualifier.
		/// </summary>
		public int? PartyRoleQualifier
		{
			get
			{
				return GetIntValue(2376);
			}
			set
			{
				SetIntValue(2376, value);
			}
		}
	}
}
