/*
 * Closed set of eight KYC form pages as string-valued smart enums on StringSmartEnumBase; each
 * value is the member name, and the private constructor stops outside code from adding instances.
 */
using BrireTo.Model.Utils.SmartEnums;

namespace BrireTo.Model.Entities.Registration;

public sealed class KYCPage : StringSmartEnumBase<KYCPage>
{
    /// <summary>
    /// Name and value differ here and for SourceOfFunds: the name has spaces ("Personal Details"),
    /// while the value stays "PersonalDetails".
    /// </summary>
    public static readonly KYCPage PersonalDetails = new("Personal Details", nameof(PersonalDetails));
    public static readonly KYCPage Address = new(nameof(Address), nameof(Address));
    public static readonly KYCPage Financial = new(nameof(Financial), nameof(Financial));
    public static readonly KYCPage Employment = new(nameof(Employment), nameof(Employment));
    public static readonly KYCPage Experience = new(nameof(Experience), nameof(Experience));
    public static readonly KYCPage Education = new(nameof(Education), nameof(Education));
    public static readonly KYCPage SourceOfFunds = new("Source of Funds", nameof(SourceOfFunds));
    public static readonly KYCPage BankDetails = new(nameof(BankDetails), nameof(BankDetails));

    private KYCPage(string name, string value) : base(name, value)
    {
    }
}
