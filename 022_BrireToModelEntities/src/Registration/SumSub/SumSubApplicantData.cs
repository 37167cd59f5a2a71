namespace BrireTo.Model.Entities.Registration.SumSub
{
    /// <summary>
    /// Represents the data associated with a SumSub applicant.
    /// </summary>
    /// <seealso cref="BrireTo.Model.Entities.Registration.IdentityVerificationCallback" />
    public class SumSubApplicantData : IdentityVerificationCallback
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SumSubApplicantData"/> class.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="payload">The payload.</param>
        public SumSubApplicantData(string userId, string payload) : base(userId, payload) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SumSubApplicantData"/> class.
        /// </summary>
        protected SumSubApplicantData() { }
    }
}
