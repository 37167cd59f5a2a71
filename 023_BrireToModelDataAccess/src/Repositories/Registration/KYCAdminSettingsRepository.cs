/*
 * Loads KYC admin settings through the injected context, treating the row with the latest
 * CreatedAt as current; both query methods reuse that load and fall back to an empty list or false
 * when no row exists.
 */
using EnsureThat;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.Entities.Settings;
using BrireTo.Model.Repositories.Registration;

namespace BrireTo.Model.DataAccess.Repositories.Registration
{
	internal sealed class KYCAdminSettingsRepository : IKYCAdminSettingsRepository
	{
		private readonly BrireToDbContext dbContext;

		public KYCAdminSettingsRepository(BrireToDbContext dbContext)
		{
			EnsureArg.IsNotNull(dbContext, nameof(dbContext));

			this.dbContext = dbContext;
		}

		public async Task<IReadOnlyCollection<string>> ListBlacklistedCountriesAsync(CancellationToken cancellationToken)
		{
			var adminSettings = await LoadAdminSettingsAsync(cancellationToken).ConfigureAwait(false);
			// With no settings row, no countries count as blacklisted, so an empty array is
			// returned instead of null.
			if (adminSettings == null)
			{
				return new string[0];
			}

			return adminSettings.BlacklistedCountries.ToList().AsReadOnly();
		}

		public async Task<bool> ShouldNotBeUsAffiliatedAsync(CancellationToken cancellationToken)
		{
			var adminSettings = await LoadAdminSettingsAsync(cancellationToken).ConfigureAwait(false);

			// Comparing to true turns a missing row into false.
			return adminSettings?.ShouldNotBeUsAffiliated == true;
		}

		public Task<KYCAdminSettings> LoadAdminSettingsAsync(CancellationToken cancellationToken)
		{
			// Newest first, so FirstOrDefaultAsync returns the latest settings, or null on an
			// empty table.
			return dbContext
				.KYCAdminSettings
				.OrderByDescending(details => details.CreatedAt)
				.FirstOrDefaultAsync(cancellationToken);
		}
	}
}
