/*
 * Pairs a numeric error code with its message text as a data contract.
 */
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Items
{
    [DataContract]
    internal class Error
    {
        [DataMember(Name = "code")] public int Code;
        [DataMember(Name = "message")] public string Message;
    }
}
