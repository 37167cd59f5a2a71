/*
 * Serves both market data and order execution over a FIX taker connection, pairing a
 * BosonicApplication with the base provider and setting its id, name, session config file and data
 * dictionary.
 */
using BrireTo.FIXBaseProviders;
using QuickFix;
using System.ComponentModel;

namespace BrireTo.BSN
{
    public class Bosonic : FixTakerProvider<BosonicApplication, BosonicSessionInfo>, IDataProvider, IExecutionProvider
    {
        #region Proprties

        /// <summary>
        /// Sent as PartyID on new and replace orders; if it is blank, verification returns an error
        /// for those orders.
        /// </summary>
        [Category("Execution")]

        public string PartyID { get; set; } = string.Empty;

        #endregion

        #region Constructors

        public Bosonic(Framework framework) : base(framework, new BosonicApplication())
        {
            id = 72;
            name = nameof(Bosonic);
            description = nameof(Bosonic) + " FIX Taker";
            url = @"https://bosonic.com/";
            ConfigFile = @"FIX\FIX44_BSN.cfg";
            DataDictionary = @"FIX\FIX44_BSN.xml";
        }

        #endregion
    }
}
