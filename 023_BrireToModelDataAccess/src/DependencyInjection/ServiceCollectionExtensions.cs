using Microsoft.Extensions.DependencyInjection;
using EnsureThat;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using BrireTo.Model.DataAccess.DbContexts;
using BrireTo.Model.DataAccess.Repositories.Registration;
using BrireTo.Model.Repositories.Registration;

namespace BrireTo.Model.DataAccess.DependencyInjection
{
	/// <summary>
	/// Extensions to the DI container for data access services.
	/// </summary>
	public static class ServiceCollectionExtensions
	{
		/// <summary>
		/// Adds the <see cref="BrireToDbContext"/> to the dependency injection
		/// container with auto-retries on transient SQL failures.
		/// </summary>
		/// <param name="services">Container to add services to.</param>
		/// <param name="connectionString">MSSQL connection string to use.</param>
		public static IServiceCollection AddBrireToDbContext(this IServiceCollection services, string connectionString)
		{
			EnsureArg.IsNotNull(services, nameof(services));
			// An empty string is rejected here, so a bad configuration fails at startup rather
			// than on the first query.
			EnsureArg.IsNotNullOrEmpty(connectionString, nameof(connectionString));

			services.AddDbContext<BrireToDbContext>(options =>
			{
				options
					.UseSqlServer(connectionString, sqlOptions =>
					{
						sqlOptions.EnableRetryOnFailureWithLogging();
					});
			});

			return services;
		}

		/// <summary>
		/// Adds the <see cref="IKYCAdminSettingsRepository"/> to the dependency injection
		/// container.
		/// </summary>
		/// <param name="services">Container to add services to.</param>
		public static IServiceCollection AddKYCAdminSettingsRepository(this IServiceCollection services)
		{
			EnsureArg.IsNotNull(services, nameof(services));

			// Scoped to match the DbContext, so the repository shares the context of the same
			// request.
			services.AddScoped<IKYCAdminSettingsRepository, KYCAdminSettingsRepository>();

			return services;
		}
	}
}
