/*
 * Names the categories a log entry can be tagged with.
 */
using Bloomberglp.Blpapi;
using api = Bloomberglp.Blpapi;

namespace BrireTo.BBG.API
{
    public enum LogType
    {
        INFO, ERROR, EVENT, MESSAGE, REQUEST, SUBSCRIPTION, CANCEL
    }
}
