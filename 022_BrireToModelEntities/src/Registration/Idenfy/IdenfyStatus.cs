using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Registration.Idenfy
{
	/// <summary>
	/// IdenfyStatus
	/// </summary>
	public sealed class IdenfyStatus : SmartEnum<IdenfyStatus>
	{
		/// <summary>
		/// IdenfyStatus
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		private IdenfyStatus(string name, int value) : base(name, value)
		{
		}

		/// <summary>
		/// IsCompleted
		/// </summary>
		/// <returns></returns>
		public bool IsCompleted()
		{
			// Succeeded, Unverified and Failed are the finished states. Empty, TokenGenerated and
			// InProgress return false. The numbers order the states, from Empty at 1 up to Failed
			// at 500.
			return this == Succeeded ||
				   this == Unverified ||
			       this == Failed;
		}

		/// <summary>
		/// Empty
		/// </summary>
		public static readonly IdenfyStatus Empty = new IdenfyStatus(nameof(Empty), 1);

		/// <summary>
		/// TokenGenerated
		/// </summary>
		public static readonly IdenfyStatus TokenGenerated = new IdenfyStatus(nameof(TokenGenerated), 100);

		/// <summary>
		/// InProgress
		/// </summary>
		public static readonly IdenfyStatus InProgress = new IdenfyStatus(nameof(InProgress), 200);

		/// <summary>
		/// Succeeded
		/// </summary>
		public static readonly IdenfyStatus Succeeded = new IdenfyStatus(nameof(Succeeded), 300);
		
		/// <summary>
		/// Unverified
		/// </summary>
		public static readonly IdenfyStatus Unverified = new IdenfyStatus(nameof(Unverified), 400);

		/// <summary>
		/// Failed
		/// </summary>
		public static readonly IdenfyStatus Failed = new IdenfyStatus(nameof(Failed), 500);
	}
}
