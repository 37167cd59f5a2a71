/*
 * Base provider that keeps a list of session settings. The list can be edited in the property grid
 * or persisted through its XML form, which Helper produces.
 */
using BrireTo;
using System;

namespace BrireTo.Multi
{
	public abstract class MultisessionProvider : Provider
	{
		#region Constants

		protected internal const string CATEGORY_SESSIONS = "Settings - Sessions";

		#endregion

		#region Constructors

		protected MultisessionProvider(Framework framework) : base(framework)
		{
			// The array starts empty rather than null, so SessionsXml and loops over Sessions work
			// before anything is assigned.
			Sessions = new SessionInfo[0];
		}

		#endregion

		#region Properties

		[System.ComponentModel.Category(CATEGORY_SESSIONS)]
		public SessionInfo[] Sessions { get; set; }

		[System.ComponentModel.Browsable(false)]
		public string SessionsXml
		{
			get
			{
				return Helper.SessionsToXml(Sessions);
			}

			// Bad XML gives an empty or partial array instead of throwing.
			set
			{
				Sessions = Helper.SessionsFromXml(value);
			}
		}

		#endregion

		protected virtual Type SessionInfoType
		{
			get { return typeof(SessionInfo); }
		}

		internal Type GetSessionInfoType()
		{
			return this.SessionInfoType;
		}

	} //class MultisessionProvider
} //namespace
