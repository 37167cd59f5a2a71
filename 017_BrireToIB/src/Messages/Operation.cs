namespace BrireTo.IB.Messages
{
    /// <summary>
    /// Commands that specify modifications to the market depth array.
    /// </summary>
    class Operation
    {
        /// <summary>
        /// Inserts a new row with provided market data.
        /// </summary>
        public const int INSERT = 0;

        /// <summary>
        /// Updates the row identified by the provided index.
        /// </summary>
        public const int UPDATE = 1;

        /// <summary>
        /// Deletes the row identified by the provided index.
        /// </summary>
        public const int DELETE = 2;

        /// <summary>
        /// Marks the market depth data set to empty.
        /// </summary>
        public const int RESET = 4;
    }
}
