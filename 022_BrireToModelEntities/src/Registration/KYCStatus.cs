/*
 * Eight KYC statuses as an integer SmartEnum, spaced 100 apart so that each status has a larger
 * value than the one declared before it.
 */
using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Registration;

public sealed class KYCStatus : SmartEnum<KYCStatus>
{
    public static readonly KYCStatus Registered = new(nameof(Registered), 100);
    /// <summary>
    /// Each value builds on the field above it, so Pending is 200 and Deleted is 800. Static
    /// initializers run in textual order, so these lines must keep this order.
    /// </summary>
    public static readonly KYCStatus Pending = new(nameof(Pending), (int)Registered + 100);
    public static readonly KYCStatus Reviewing = new(nameof(Reviewing), (int)Pending + 100);
    public static readonly KYCStatus Approved = new(nameof(Approved), (int)Reviewing + 100);
    public static readonly KYCStatus Blacklist = new(nameof(Blacklist), (int)Approved + 100);
    public static readonly KYCStatus Banned = new(nameof(Banned), (int)Blacklist + 100);
    public static readonly KYCStatus Archived = new(nameof(Archived), (int)Banned + 100);
    public static readonly KYCStatus Deleted = new(nameof(Deleted), (int)Archived + 100);

    private KYCStatus(string name, int value) : base(name, value)
    {
    }
}
