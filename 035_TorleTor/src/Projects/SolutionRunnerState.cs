/*
 * Lifecycle states of a solution runner, with transitional states paired with settled ones.
 */
namespace TorleTor.Projects
{
    internal enum SolutionRunnerState
    {
        Starting,
        Started,
        Stopping,
        Stopped
    }
}
