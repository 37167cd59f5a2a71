/*
 * Typed view of one entry of the repeating group whose tag equals Constants.Tag.NoOrderAttributes.
 * Each instance stores one attribute type and value under tags 2594 and 2595.
 */
using System.Reflection;

namespace BrireTo.TT.Common
{
	[Obfuscation(Exclude = true)]
	internal class OrderAttributesOptionsGroup : ExecutionOptionsGroup
	{
		public const int TAG = 2593;

		public override int Tag
		{
			get
			{
				return TAG;
			}
		}

		/// <summary>
		/// Delim is the same tag that OrderAttributeType is stored under.
		/// </summary>
		public override int Delim
		{
			get
			{
				return 2594;
			}
		}

		public int? OrderAttributeType
		{
			get
			{
				return GetIntValue(2594);
			}
			set
			{
				SetIntValue(2594, value);
			}
		}

		public string OrderAttributeValue
		{
			get
			{
				return GetStringValue(2595);
			}
			set
			{
				SetStringValue(2595, value);
			}
		}
	}
}
