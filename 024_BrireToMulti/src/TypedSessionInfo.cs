/*
 * Session settings tagged with a SessionType, which is added to the display text when no
 * description is set.
 */
using System;
using System.ComponentModel;

namespace BrireTo.Multi
{
	public enum SessionType
	{
		Rates,
		Trades,
		/// <summary>
		/// The aliases share values with Rates and Trades.
		/// </summary>
		DATA = Rates,
		EXECUTION = Trades
	}

	public class TypedSessionInfo : SessionInfo
	{
		#region Constants

		public const string CATEGORY_TYPE = "Type";

		#endregion

		[System.ComponentModel.Category(CATEGORY_TYPE)]
		public SessionType Type { get; set; }

		protected override string ToString(string str)
		{
			// With no description this gives "Rates -> Undefined"; a set Description replaces the
			// whole text.
			string str2 = string.Format("{0} -> {1}", Type, str);
			return base.ToString(str2);
		}
	} //class TypedSessionInfo : SessionInfo
} //namespace
