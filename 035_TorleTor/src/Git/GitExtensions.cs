using System.Linq;
using LibGit2Sharp;

namespace TorleTor.Git
{
    /// <summary>
    /// The user settings and remotes of a repository, as the Git Explorer reads and writes them.
    /// </summary>
    static class GitExtensions
    {
        public static string GetUserName(this Configuration config)
        {
            return config.Get<string>("user.name")?.Value;
        }

        public static string GetUserEmail(this Configuration config)
        {
            return config.Get<string>("user.email")?.Value;
        }

        public static void SetUserName(this Configuration config, string value)
        {
            config.Set("user.name", value);
        }

        public static void SetUserEmail(this Configuration config, string value)
        {
            config.Set("user.email", value);
        }

        public static Remote[] GetRemotes(this Repository repository)
        {
            return repository.Network.Remotes.ToArray();
        }
    }
}
