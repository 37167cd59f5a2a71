using System; using System.Collections.Generic; using System.Text; namespace BrireTo.FIXBaseProviders.Constants { public enum FixConnectionType { Initiator, Acceptor, Both = Initiator } }
