namespace BrireTo.Controls.PersistentChart
{
    #region Directives

    using System;
    using System.Xml.Serialization;
    #endregion

    /// <summary>
    /// An object that holds the persistent configuration data
    /// for the the chart.  This is to be used with an
    /// XmlSerializer
    /// </summary>
    [Serializable()]
    public class PersistentChartConfiguration : IPersistentConfiguration
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the data provider ID
        /// </summary>
        public int ProviderId { get; set; }

        /// <summary>
        /// Gets or sets the symbol to query
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Gets or sets the bar settings
        /// </summary>
        public BarSettings BarSettings { get; set; }

        /// <summary>
        /// Gets or sets the order settings
        /// </summary>
        public OrderSettings OrderSettings { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of a persistence configuration
        /// </summary>
        public PersistentChartConfiguration()
        {
            // Both settings objects are created here so a new configuration never has null
            // settings; a serializer that builds the object through this constructor will keep
            // these defaults for any element the XML leaves out.
            this.BarSettings = new BarSettings();
            // Same as above for the order settings: callers can read OrderSettings without a null
            // check on a freshly built instance.
            this.OrderSettings = new OrderSettings();
        }
        #endregion
    }
}
