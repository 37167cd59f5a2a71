/*
 * Empty data contract, so a goal carries no fields at all.
 */
namespace BrireTo.DW.REST.API.Items
{
    using System.Runtime.Serialization;

    [DataContract]
    internal class Goal
    {
        
    }
}
