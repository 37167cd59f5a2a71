using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BrireTo.Model.Repositories.Registration
{
    /// <summary>
    /// KYC Admin settings repository
    /// </summary>
    public interface IKYCAdminSettingsRepository
    {
        /// <summary>
        /// Lists blacklisted countries
        /// </summary>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <returns>List of blacklisted countries</returns>
        Task<IReadOnlyCollection<string>> ListBlacklistedCountriesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Checks if us affiliated status should be displayed
        /// </summary>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <returns>Returns true if user should not be US affiliated, otherwise false.</returns>
        Task<bool> ShouldNotBeUsAffiliatedAsync(CancellationToken cancellationToken);
    }
}
