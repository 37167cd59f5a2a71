/*
 * Holds the custom message type strings and the numeric tag numbers used by the TT code, grouped
 * so callers write Constants.MsgType or Constants.Tag instead of bare literals. Tags are plain
 * ints compared against message fields.
 */
namespace BrireTo.TT.Common
{
	static class Constants
	{
		public static class MsgType
		{
			public const string RequestForPosition = "UAN";
			public const string PositionReport = "UAP";
		}

		public static class Tag
		{
			public const int OrderOrigination = 1724;
			public const int PartyRoleQualifier = 2376;
			/// <summary>
			/// Same value as OrderAttributesOptionsGroup.TAG, and the next two tags are the ones
			/// that group stores its type and value under.
			/// </summary>
			public const int NoOrderAttributes = 2593;
			public const int OrderAttributeType = 2594;
			public const int OrderAttributeValue = 2595;
			public const int TTManualOrderIndicator = 11028;
			public const int FFT2 = 16102;
			public const int FFT3 = 16103;
			public const int TTUserTag = 16104;
			public const int TTOrderTag = 16105;
			public const int TTOrderOriginationID = 16142;
			public const int TTPosReqID = 16710;
			public const int TTPosReqType = 16724;
			public const int TTTotalNumPosReports = 16727;
			public const int TTExchangeGateway = 18203;
			public const int TTAccountType = 18205;
			public const int TTBrokerID = 18220;
			public const int TTCompanyID = 18221;
			public const int InvestmentDecisionMakerIsAlgo = 2122201;
			public const int ExecutionDecisionMakerIsAlgo = 2122202;
		}
	}
}
