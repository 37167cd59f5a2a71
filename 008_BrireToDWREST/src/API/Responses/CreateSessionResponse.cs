/*
 * Typed reply to CreateSessionRequest; the generic base passes the body to JsonSerializer as a
 * Session and again as an Error.
 */
using System.Runtime.Serialization;
using BrireTo.DW.REST.API.Enums;
using BrireTo.DW.REST.API.Items;
using BrireTo.DW.REST.API.Requests;

namespace BrireTo.DW.REST.API.Responses
{
    [DataContract]
    internal class CreateSessionResponse : REST.Items.Response<CreateSessionRequest, Session>
    {
        public override ApiMessageType Type => ApiMessageType.CreateSession;
    }
}
