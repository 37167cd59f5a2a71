namespace BrireTo.Model.Entities.Payments
{
    /// <summary>
    /// Contract for entities that can have a reference id
    /// </summary>
    public interface IWithReferenceId
    {
        /// <summary>
        /// The id of associated entity
        /// </summary>
        string ReferenceId { get; }
    }
}
