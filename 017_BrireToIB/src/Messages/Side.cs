namespace BrireTo.IB.Messages
{
	/// <summary>
    /// Side of the book that a depth entry was added to
    /// </summary>
    class Side
    {
        /// <summary>
        /// The description was added to the ask side
        /// </summary>
        public const int ASK = 0;

        /// <summary>
        /// The description was added to the bid side
        /// </summary>
        public const int BID = 1; 
    }
}
