/*
 * Adds typed views over the stored request and object, plus default hooks that pass the raw body
 * to JsonSerializer once as TO and once as an Error.
 */
namespace BrireTo.DW.REST.Items
{
    internal abstract class Response<TR, TO> : Response
        where TR : IRequest
    {
        /// <summary>
        /// A stored value of another type yields default, null for reference types, instead of
        /// throwing.
        /// </summary>
        public new TR Request => base.Request is TR request ? request : default(TR);
        public new TO ApiObject => base.ApiObject is TO apiObject ? apiObject : default(TO);
        
        protected override object GetApiObject() => JsonSerializer.Deserialize(typeof(TO), Raw);

        /// <summary>
        /// When the result is not an Error, null included, one is built with Code 1 and the raw
        /// body as its Message.
        /// </summary>
        protected override API.Items.Error GetApiError() => JsonSerializer.Deserialize(typeof(API.Items.Error), Raw) is API.Items.Error error
                                                           ? error
                                                           : new API.Items.Error
                                                             {
                                                                 Code = 1,
                                                                 Message = Raw
                                                             };
    }
}
