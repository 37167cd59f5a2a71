/*
 * Data contract for a session, holding its auth token and session key, client environment details,
 * and the session's accounts and instruments. Each public field is bound to a camel-case member
 * name through its DataMember attribute. Renaming a C# field leaves that serialized name
 * unchanged, while editing a Name string changes it.
 */
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Items
{
    [DataContract]
    internal class Session
    {
        [DataMember (Name ="appTypeID")]
        public int AppTypeId;

        [DataMember (Name ="appVersion")]
        public string AppVersion;

        [DataMember (Name = "authToken")]
        public string AuthToken;

        [DataMember (Name ="commissionRate")]
        public double CommissionRate;

        [DataMember (Name ="heartbeatWhen")]
        public string HeartbeatWhen;

        [DataMember (Name ="ipAddress")]
        public string IpAddress;

        /// <summary>
        /// Holds a SessionLoginState code; any value other than LoggedIn (1) has no named member.
        /// </summary>
        [DataMember (Name = "loginState")]
        public Enums.SessionLoginState LoginState;

        [DataMember (Name ="languageID")]
        public string LanguageId;

        [DataMember (Name ="loginWhen")]
        public string LoginWhen;

        [DataMember (Name ="osType")]
        public string OsType;

        [DataMember (Name ="osVersion")]
        public string OsVersion;

        [DataMember (Name ="referralCode")]
        public string ReferralCode;

        [DataMember (Name ="scrRes")]
        public string ScrRes;

        [DataMember (Name = "sessionKey")]
        public string SessionKey;

        [DataMember (Name ="userID")]
        public string UserId;

        [DataMember (Name ="wlpID")]
        public string WlpId;

        [DataMember (Name ="accounts")]
        public Account[] Accounts;

        [DataMember (Name ="instruments")]
        public Instrument[] Instruments;

        [DataMember (Name = "guest")]
        public bool Guest;
    }
}
