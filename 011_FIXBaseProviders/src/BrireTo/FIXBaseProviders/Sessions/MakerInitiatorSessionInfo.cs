using System.Collections.Generic;
using System.ComponentModel;
using BrireTo.FIXBaseProviders.Constants;

namespace BrireTo.FIXBaseProviders.Sessions
{
	/// <summary>
	/// Defines the settings of an initiator session
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class MakerInitiatorSessionInfo: MakerSessionInfo, IInitiatorSessionInfo
	{
		/// <summary>
		/// Default type assigned to a connection
		/// </summary>
		public const SessionType DefaultType = SessionType.Undefined;

		/// <summary>
		/// Default port associated with this connection
		/// </summary>
		public const int DefaultPort = 0;

		/// <summary>
		/// Default value controlling sequence numbers synchronization at logon
		/// </summary>
		public const bool DefaultResetSeqNumFlag = true;

		/// <summary>
		/// Controls which objects are assigned to this instance
		/// </summary>
		[Category("Type")]
		[DefaultValue(DefaultType)]
		public SessionType Type { get; set; }

		/// <summary>
		/// Identification for the sender of the message
		/// </summary>
		[Category("Session ID")]
		[Description("Your ID as associated with this FIX session")]
		public string SenderCompID { get; set; }

		/// <summary>
		/// Identification for the targeted recipient of the message
		/// </summary>
		[Category("Session ID")]
		[Description("Counter parties ID as associated with this FIX session")]
		public string TargetCompID { get; set; }

		/// <summary>
		/// Host to connect to
		/// </summary>
		[Category("Connection")]
		[Description("Host to connect to")]
		public string SocketConnectHost { get; set; }

		/// <summary>
		/// Socket port to connect with
		/// </summary>
		[Category("Connection")]
		[Description("Socket port to connect to")]
		[DefaultValue(DefaultPort)]
		public int SocketConnectPort { get; set; }

		/// <summary>
		/// Controls sequence numbers synchronization at logon
		/// </summary>
		[Category("Config")]
		[DefaultValue(DefaultResetSeqNumFlag)]
		public bool ResetSeqNumFlag { get; set; }

		/// <summary>
		/// Starts with an undefined type, empty IDs and host, and port 0, so VerifySettings reports
		/// every field until it is filled in.
		/// </summary>
		protected MakerInitiatorSessionInfo()
		{
            Type = SessionType.Undefined;
            SenderCompID = string.Empty;
            TargetCompID = string.Empty;
            SocketConnectHost = string.Empty;
            // ResetSeqNumFlag starts at its DefaultValue attribute value.
            ResetSeqNumFlag = DefaultResetSeqNumFlag;
            SocketConnectPort = DefaultPort;
		}

		/// <summary>
		/// Returns one message per failed check, and an empty array when everything is set; callers
		/// treat an empty result as valid.
		/// </summary>
		public override string[] VerifySettings()
		{
			var errmsgs = new List<string>();
			if (Type == SessionType.Undefined)
				errmsgs.Add("SessionType is Undefined");
			if (string.IsNullOrEmpty(SenderCompID))
				errmsgs.Add("SenderCompID is not set");
			if (string.IsNullOrEmpty(TargetCompID))
				errmsgs.Add("TargetCompID is not set");
			if (string.IsNullOrEmpty(SocketConnectHost))
				errmsgs.Add("SocketConnectHost is not set");
			// Port 0 is the default and counts as unset, while negative ports or ports above 65535
			// get the separate out-of-range message.
			if (SocketConnectPort == 0)
				errmsgs.Add("SocketConnectPort is not set");
			if (SocketConnectPort < 0 || SocketConnectPort > 65535)
				errmsgs.Add($"SocketConnectPort {SocketConnectPort} is out of range {0}..{65535}");
			return errmsgs.ToArray();
		}

		public override string ToString()
		{
			// Uses "Sender->Target" as the label when Description is blank, for example "Undefined
			// A->B (disabled)".
			return $"{Type} " + (string.IsNullOrWhiteSpace(Description) ? $"{SenderCompID}->{TargetCompID}" : Description) + (Enabled ? string.Empty : " (disabled)");
		}
	}
}
