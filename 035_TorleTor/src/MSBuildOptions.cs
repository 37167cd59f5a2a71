/*
 * Carries the .NET SDK version name picked at startup for building solutions.
 */
namespace TorleTor
{
    internal class MSBuildOptions
    {
        public string SDKVersion { get; set; }
    }
}
