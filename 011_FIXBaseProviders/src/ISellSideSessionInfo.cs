using System; using System.Collections.Generic; using System.Text; namespace BrireTo.FIXBaseProviders.Sessions { public interface ISellSideSessionInfo { int InternalUserId { get; set; } } }
