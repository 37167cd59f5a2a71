/*
 * Ends a user session with an HTTP DELETE whose path parameters are "userSessions" then
 * SessionKey; CancelSessionResponse is its typed reply.
 */
namespace BrireTo.DW.REST.API.Requests
{
    using Enums;
    using Responses;
    using System.Net.Http;

    internal class CancelSessionRequest : REST.Items.Request<CancelSessionResponse>
    {
        /// <summary>
        /// Read into a fresh path array on each access of PathParameters.
        /// </summary>
        public string SessionKey;
        
        public CancelSessionRequest() : base(HttpMethod.Delete) {}
        
        public override ApiMessageType Type => ApiMessageType.CancelSession;

        protected override string[] PathParameters => new[]
                                                      {
                                                          "userSessions",
                                                          SessionKey
                                                      };
    }
}
