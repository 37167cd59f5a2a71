using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Portfolios
{
	/// <summary>
	/// Portfolio Snapshot
	/// </summary>
	public class omPortfolioSnapshot
	{
		/// <summary>
		/// Portfolio Snapshot
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="timestamp"></param>
		/// <param name="equity"></param>
		public omPortfolioSnapshot(int userId, DateTime timestamp, decimal equity)
		{
			// userId must be at least 1, so 0 and negative ids throw.
			EnsureArg.IsGte(userId, 1, nameof(userId));
			
			UserId = userId;
			// Date drops the time of day, so every snapshot taken on the same calendar day shares
			// one Date. For example, a timestamp of 14:30 on a given day gives a Date of 00:00
			// that day, while Timestamp keeps 14:30. The Kind of the passed value is kept
			// unchanged.
			Date = timestamp.Date;
			Timestamp = timestamp;
			Equity = equity;
		}

		/// <summary>
		/// Portfolio Snapshot
		/// </summary>
		protected omPortfolioSnapshot() { }

		/// <summary>
		/// User Id
		/// </summary>
		public int UserId { get; private set; }

		/// <summary>
		/// Date
		/// </summary>
		public DateTime Date { get; private set; }

		/// <summary>
		/// Timestamp
		/// </summary>
		public DateTime Timestamp { get; private set; }

		/// <summary>
		/// Equity
		/// </summary>
		public decimal Equity { get; private set; }
	}
}
