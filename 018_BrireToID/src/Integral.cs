/*
 * Configures a FIX 4.3 connection, built on QuickFIXProvider with an IntegralApplication, that
 * serves as both a market data and an execution provider. The constructor sets the provider's
 * identity fields and then calls three init methods. Each one assigns the same constants that the
 * DefaultValue attributes on those properties declare, so the starting values and the declared
 * defaults stay in step.
 */
using System;
using System.ComponentModel;
using BrireTo.FIXApplication;
using QuickFix;

namespace BrireTo.ID
{
  public class Integral : QuickFIXProvider, IDataProvider, IExecutionProvider
  {
    private const string DEFAULT_DELIVER_TO_COMP_ID = "ALL";
    private const int DEFAULT_MARKET_DEPTH = 0;
    /// <summary>
    /// Used both as the attribute default and in InitDataProvider, so changing it here changes
    /// both.
    /// </summary>
    private const MDUpdateType DEFAULT_MD_UPDATE_TYPE = ID.MDUpdateType.FullRefresh;
    private const string DEFAULT_EXEC_INST = "P";
    private const string INTEGRAL_DATA_DICTIONARY = "FIX43_ID.xml";

    public Integral(Framework framework)
      : base(framework, new IntegralApplication())
    {
      this.id = 35;
      this.name = "Integral";
      this.description = "Integral FX Inside";
      this.url = "http://www.integral.com/";
      this.InitSettings();
      this.InitDataProvider();
      this.InitExecutionProvider();
    }

    // ********************************************************************
    // IProvider

    protected override Type SessionInfoType { get { return typeof(IntegralSessionInfo); } }

    // ********************************************************************
    // IDataProvider

    [Category("Market Data (defaults)"),
     DefaultValue(DEFAULT_DELIVER_TO_COMP_ID)]
    public string DeliverToCompID { get; set; }


    [Category("Market Data (defaults)"),
     DefaultValue(DEFAULT_MARKET_DEPTH)]
    public int MarketDepth { get; set; }


    [Category("Market Data (defaults)"),
     DefaultValue(DEFAULT_MD_UPDATE_TYPE)]
    public MDUpdateType MDUpdateType { get; set; }
    /// <summary>
    /// Turns the enum into the integer that the code sends: FullRefresh gives 0 and
    /// IncrementalRefresh gives 1. Any other value, such as an integer cast to the enum, throws
    /// ArgumentException when read.
    /// </summary>
    internal int MDUpdateTypeRaw
    {
      get
      {
        switch (MDUpdateType)
        {
          case MDUpdateType.FullRefresh:
            return 0;
          case MDUpdateType.IncrementalRefresh:
            return 1;
          default:
            throw new ArgumentException(string.Format("Unsupported MDUpdateType - {0}", this.MDUpdateType));
        }
      }
    }

    /// <summary>
    /// Each assignment mirrors the DefaultValue attribute of its property.
    /// </summary>
    private void InitDataProvider()
    {
      this.DeliverToCompID = DEFAULT_DELIVER_TO_COMP_ID;
      this.MarketDepth = DEFAULT_MARKET_DEPTH;
      this.MDUpdateType = DEFAULT_MD_UPDATE_TYPE;
    }

    // ********************************************************************
    // IExecutionProvider

    [Category("Execution (defaults)"),
     DefaultValue(DEFAULT_EXEC_INST)]
    public string ExecInst { get; set; }

    private void InitExecutionProvider()
    {
      this.ExecInst = DEFAULT_EXEC_INST;
    }

    // ********************************************************************
    // Settings

    [DefaultValue("FIX.4.3")]
    public new string BeginString { get { return base.BeginString; } set { base.BeginString = value; } }


    [DefaultValue(INTEGRAL_DATA_DICTIONARY)]
    public new string DataDictionary { get { return base.DataDictionary; } set { base.DataDictionary = value; } }


    /// <summary>
    /// Sets the session protocol and dictionary file before the data and execution defaults are
    /// applied.
    /// </summary>
    private void InitSettings()
    {
      this.BeginString = "FIX.4.3";
      this.DataDictionary = INTEGRAL_DATA_DICTIONARY;
    }
  }
}
