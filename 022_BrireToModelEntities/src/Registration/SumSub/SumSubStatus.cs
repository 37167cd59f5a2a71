using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Registration.SumSub
{
	/// <summary>
	/// SumSubStatus
	/// </summary>
	public sealed class SumSubStatus : SmartEnum<SumSubStatus>
	{
		/// <summary>
		/// SumSubStatus
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		private SumSubStatus(string name, int value) : base(name, value)
		{
		}

		/// <summary>
		/// IsCompleted
		/// </summary>
		/// <returns></returns>
		public bool IsCompleted()
		{
			// Only Succeeded, Rejected and BlackListed count as final. NonFinallyRejected,
			// InProgress, Empty and Reseted all return false, so callers waiting on completion
			// keep waiting for those. Adding a new terminal status means listing it here too.
			return this == Succeeded ||
				   this == Rejected ||
				   this == BlackListed;
		}

		/// <summary>
		/// Empty
		/// </summary>
		public static readonly SumSubStatus Empty = new SumSubStatus(nameof(Empty), 1);

		/// <summary>
		/// InProgress
		/// </summary>
		public static readonly SumSubStatus InProgress = new SumSubStatus(nameof(InProgress), 200);

		/// <summary>
		/// Succeeded
		/// </summary>
		public static readonly SumSubStatus Succeeded = new SumSubStatus(nameof(Succeeded), 300);

		/// <summary>
		/// NonFinallyRejected
		/// </summary>
		public static readonly SumSubStatus NonFinallyRejected = new SumSubStatus(nameof(NonFinallyRejected), 456);

		/// <summary>
		/// Rejected
		/// </summary>
		public static readonly SumSubStatus Rejected = new SumSubStatus(nameof(Rejected), 500);

		/// <summary>
		/// BlackListed
		/// </summary>
		public static readonly SumSubStatus BlackListed = new SumSubStatus(nameof(BlackListed), 600);
		
		/// <summary>
		/// Reseted
		/// </summary>
		public static readonly SumSubStatus Reseted = new SumSubStatus(nameof(Reseted), 700);
	}
}
