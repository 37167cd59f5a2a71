/*
 * Typed reply to CancelSessionRequest that never reads the body: its object is null and its error
 * a blank Error with Code 0 and a null Message.
 */
namespace BrireTo.DW.REST.API.Responses
{
    using Enums;
    using Items;
    using Requests;
    using Error = Items.Error;

    internal class CancelSessionResponse : REST.Items.Response<CancelSessionRequest, object>
    {
        public override ApiMessageType Type => ApiMessageType.CancelSession;

        protected override object GetApiObject() => null;

        protected override Error GetApiError() => new Error();
    }
}
