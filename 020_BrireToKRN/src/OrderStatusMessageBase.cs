/*
 * Base for order replies; ReqId reads reqid as an int, so a missing reqid gives zero.
 */
namespace BrireTo.KRN
{
    class OrderStatusMessageBase : MsgGeneral
    {
        public int ReqId => container.Value<int>("reqid");
        public string Status => container.Value<string>("status");
        public string ErrorMessage => container.Value<string>("errorMessage");
    }
}
