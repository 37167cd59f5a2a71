using EnsureThat;

namespace BrireTo.Model.Entities.Settings
{
    /// <summary>
    /// This holds notification addresses, sender details and the HTML wrapper for emails. All seven
    /// values are required by the public constructor; the protected JSON constructor assigns none
    /// of them.
    /// </summary>
    public record EmailSettings
    {
        //...................................................................
        public EmailSettings(
            string adminEmail,
            string paymentsEmail,
            string messageFromEmailField,
            string messageFromNameField,
            string emailApiSecretName,
            string emailHtmlHeader,
            string emailHtmlFooter)
        {
            // Null, empty and whitespace-only values throw. The text is not checked for email
            // address format, and values are stored without trimming.
            EnsureArg.IsNotNullOrWhiteSpace(adminEmail, nameof(adminEmail));
            EnsureArg.IsNotNullOrWhiteSpace(paymentsEmail, nameof(paymentsEmail));
            EnsureArg.IsNotNullOrWhiteSpace(messageFromEmailField, nameof(messageFromEmailField));
            EnsureArg.IsNotNullOrWhiteSpace(messageFromNameField, nameof(messageFromNameField));
            // This is the name under which the email API secret is stored, not the secret itself.
            EnsureArg.IsNotNullOrWhiteSpace(emailApiSecretName, nameof(emailApiSecretName));
            // Header and footer are held as raw HTML text; they must contain at least one
            // non-whitespace character.
            EnsureArg.IsNotNullOrWhiteSpace(emailHtmlHeader, nameof(emailHtmlHeader));
            EnsureArg.IsNotNullOrWhiteSpace(emailHtmlFooter, nameof(emailHtmlFooter));
            
            AdminEmail = adminEmail;
            PaymentsEmail = paymentsEmail;
            MessageFromEmailField = messageFromEmailField;
            MessageFromNameField = messageFromNameField;
            EmailApiSecretName = emailApiSecretName;
            EmailHtmlHeader = emailHtmlHeader;
            EmailHtmlFooter = emailHtmlFooter;
        }

        //...................................................................
        /// <summary>
        /// JSON constructor
        /// </summary>
        protected EmailSettings()
        {
        }

        //...................................................................
        /// <summary>
        /// Gets or sets the administrator email address to send feedback to
        /// </summary>
        public string AdminEmail { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the destination email address for funds transfers notifications.
        /// </summary>
        public string PaymentsEmail { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the source email address used for automatic correspondence.
        /// </summary>
        public string MessageFromEmailField { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the source name to use in correspondence
        /// </summary>
        public string MessageFromNameField { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the name of the email service's API secret in the Vault.
        /// </summary>
        public string EmailApiSecretName { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the default HTML header to use in emails.
        /// </summary>
        public string EmailHtmlHeader { get; private set; }

        //...................................................................
        /// <summary>
        /// Gets or sets the default HTML footer to use in emails.
        /// </summary>
        public string EmailHtmlFooter { get; private set; }
    }
}
