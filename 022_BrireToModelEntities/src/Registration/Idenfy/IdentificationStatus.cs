using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Registration.Idenfy
{
	/// <summary>
	/// IdentificationStatus
	/// </summary>
	public sealed class IdentificationStatus : SmartEnum<IdentificationStatus, string>
	{
		/// <summary>
		/// IdentificationStatus
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		private IdentificationStatus(string name, string value) : base(name, value)
		{
		}

		/// <summary>
		/// Approved
		/// </summary>
		public static readonly IdentificationStatus Approved = new IdentificationStatus(nameof(Approved), "APPROVED");

		/// <summary>
		/// Denied
		/// </summary>
		public static readonly IdentificationStatus Denied = new IdentificationStatus(nameof(Denied), "DENIED");

		/// <summary>
		/// Suspected
		/// </summary>
		public static readonly IdentificationStatus Suspected = new IdentificationStatus(nameof(Suspected), "SUSPECTED");

		/// <summary>
		/// Reviewing
		/// </summary>
		public static readonly IdentificationStatus Reviewing = new IdentificationStatus(nameof(Reviewing), "REVIEWING");

		/// <summary>
		/// Expired
		/// </summary>
		public static readonly IdentificationStatus Expired = new IdentificationStatus(nameof(Expired), "EXPIRED");

		/// <summary>
		/// ExpiredDeleted
		/// </summary>
		public static readonly IdentificationStatus ExpiredDeleted = new IdentificationStatus(nameof(ExpiredDeleted), "EXPIRED-DELETED");

		/// <summary>
		/// Active
		/// </summary>
		public static readonly IdentificationStatus Active = new IdentificationStatus(nameof(Active), "ACTIVE");

		/// <summary>
		/// Deleted
		/// </summary>
		public static readonly IdentificationStatus Deleted = new IdentificationStatus(nameof(Deleted), "DELETED");

		/// <summary>
		/// Archived
		/// </summary>
		public static readonly IdentificationStatus Archived = new IdentificationStatus(nameof(Archived), "ARCHIVED");
	}
}
