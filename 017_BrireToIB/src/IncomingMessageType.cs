namespace BrireTo.IB
{
	/// <summary>
	/// Ids of the messages TWS sends, as IncomingMessage.CreateInstance reads them. IBTWS switches
	/// on the same table under the name MessageId, with its own names for some entries.
	/// </summary>
	internal static class IncomingMessageType
	{
		public const int TickPrice = 1;
		public const int TickSize = 2;
		public const int OrderStatus = 3;
		public const int Error = 4;
		public const int OpenOrder = 5;
		public const int OpenOrderCallback = OpenOrder;
		public const int AccountValueCallback = 6;
		public const int PortfolioValue = 7;
		public const int PortfolioValueCallback = PortfolioValue;
		public const int AccountTimeCallback = 8;
		public const int NextValidId = 9;
		public const int ContractDataCallback = 10;
		public const int ExecutionData = 11;
		public const int ExecutionDataCallback = ExecutionData;
		public const int MarketDepth = 12;
		public const int MarketDepthL2 = 13;
		public const int NewsBulletins = 14;
		public const int ManagedAccounts = 15;
		public const int ReceiveFa = 16;
		public const int ReceiveFA = ReceiveFa;
		public const int HistoricalData = 17;
		public const int HistoricalDataCallback = HistoricalData;
		public const int ScannerParameters = 19;
		public const int ScannerData = 20;
		public const int TickOptionComputation = 21;
		public const int OptionComputation = TickOptionComputation;
		public const int TickGeneric = 45;
		public const int TickString = 46;
		public const int TickEFP = 47;
		public const int CurrentTime = 49;
		public const int RealTimeBars = 50;
		public const int FundamentalData = 51;
		public const int ContractDataEnd = 52;
		public const int OpenOrderEnd = 53;
		public const int AccountDownloadEnd = 54;
		public const int ExecutionDataEnd = 55;
		public const int DeltaNeutralValidation = 56;
		public const int TickSnapshotEnd = 57;
		public const int MarketDataType = 58;
	}

	/// <summary>
	/// Ids of the requests the client sends to TWS.
	/// </summary>
	internal static class OutgoingMessageId
	{
		public const int ReqMarketData = 1;
		public const int CancelMarketData = 2;
		public const int PlaceOrder = 3;
		public const int CancelOrder = 4;
		public const int ReqOpenOrders = 5;
		public const int ReqAccountData = 6;
		public const int ReqExecutions = 7;
		public const int ReqContractData = 9;
		public const int ReqMarketDepth = 10;
		public const int CancelMarketDepth = 11;
		public const int ReqFa = 18;
		public const int ReqHistoricalData = 20;
		public const int CancelHistoricalData = 25;
	}

	/// <summary>
	/// Tick types the messages test for by name.
	/// </summary>
	internal static class TickType
	{
		public const int ModelOption = 13;
	}
}
