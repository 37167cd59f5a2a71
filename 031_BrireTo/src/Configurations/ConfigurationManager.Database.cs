/*
 * Fills ConfigurationManager's database-provider hook with a DatabaseConfigurationProvider built
 * from the given settings.
 */
namespace BrireTo.Configurations
{
    public partial class ConfigurationManager
    {
        static partial void CreateDatabaseProvider(ConfigurationManagerSettings settings, ref ConfigurationProvider provider)
        {
            provider = new DatabaseConfigurationProvider(settings);
        }
    }
}
