/*
 * Five log categories; members take the default values 0 through 4.
 */
namespace BrireTo.KRN
{
    internal enum LogType
    {
        INFO,
        ERROR,
        IN,
        OUT,
        HTTP
    }
}
