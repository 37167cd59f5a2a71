namespace BrireTo.Model.Entities.Confirmation
{
    /// <summary>
    /// An entity that can be confirm via email by sending a confirmation link sent to the user
    /// </summary>
    public interface IConfirmableByEmail
    {
        /// <summary>
        /// Gets the data about the recipient and included into the email so it can be sent to the user
        /// </summary>
        /// <returns>The subject, the title and the HTML content of the email</returns>
        (string subject, string title, string content) GetEmailData();
    }
}
