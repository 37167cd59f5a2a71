using Bloomberglp.Blpapi;
using BrireTo.BBG.API.SchemaDefinitions;
using BrireTo.BBG.API.SchemaDefinitions.UserFeedback;
using QuickFix.FIX44;
using api = Bloomberglp.Blpapi;
using QuickFix.Fields;
using BrireTo.FlowInterfaces;

namespace BrireTo.BBG.API
{
    /// <summary>
    /// Category tag for log entries.
    /// </summary>
    public enum LogType
    {
        INFO, ERROR, EVENT, MESSAGE, REQUEST, SUBSCRIPTION, CANCEL
    }
}
