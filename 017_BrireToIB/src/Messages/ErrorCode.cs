namespace BrireTo.IB.Messages
{
    internal class ErrorCode
    {
        public const int ORDER_DUPLICATE_ORDER_ID = 103;
        public const int ORDER_105 = 105;
        public const int ORDER_INVALID_ID = 106;
        public const int ORDER_INCOMPLETE_ORDER = 107;
        public const int ORDER_PRICE_OUT_OF_RANGE = 109;
        public const int ORDER_INVALID_PRICE = 110;

        public const int HISTORICAL_MARKET_DATA_SERVICE_ERROR = 162;

        public const int NO_SECURITY_DEFINITION = 200;
        public const int ORDER_REJECTED = 201;
        public const int ORDER_CANCELED = 202;
        public const int SECURITY_NOT_AVAILABLE = 203;
        public const int MARKET_DEPTH_DATA_RESET = 317;

        public const int SERVER_ERROR_VALIDATING_API_REQUEST = 321;
        
        /// <summary>
        /// TWS: Error 329 Order Modify Failure: 102 Order field cannot be changed.
        /// </summary>
        public const int ORDER_MODIFY_FAILED = 329;

        public const int ORDER_383 = 383;
        public const int ORDER_403 = 403;
        public const int ORDER_434 = 434;

        public const int ORDER_436 = 436;

        /// <summary>
        /// AdaptiveAlgoModifier is allowed only for regular stocks and options traded in smart routing
        /// </summary>
        public const int SPECIFIED_ALGORITHM_IS_NOT_ALLOWED_FOR_THIS_ORDER = 442;

        /// <summary>
        /// TWS: Attempt to subscribe to class-specific ticker with empty trading class
        /// </summary>
        public const int MARKET_DATA_2121 = 2121;

        /// <summary>
        /// TWS: Unhandled execution details received from tws:
        /// </summary>
        public const int ORDER_10068 = 10068;
    }
}
