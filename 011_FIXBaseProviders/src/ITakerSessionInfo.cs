using System; using System.Collections.Generic; using System.Text; namespace BrireTo.FIXBaseProviders.Sessions { public interface ITakerSessionInfo : IBaseSessionInfo, IInitiatorSessionInfo { } }
