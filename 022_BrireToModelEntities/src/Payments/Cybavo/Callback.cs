/*
 * Holds a Cybavo wallet callback payload and turns its JSON text into a CallbackModel when Parse
 * is called.
 */
using Newtonsoft.Json;
using BrireTo.Model.Entities.Payments.Cybavo.Models;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    public class Callback : CybavoCallback
    {
        public Callback(CybavoWallet wallet, string payload) : base(wallet, payload)
        {
        }

        protected Callback()
        { }

        /// <summary>
        /// Deserializes Payload again on every call without caching; malformed JSON throws a
        /// JsonException.
        /// </summary>
        public CallbackModel Parse() => JsonConvert.DeserializeObject<CallbackModel>(this.Payload);
    }
}
