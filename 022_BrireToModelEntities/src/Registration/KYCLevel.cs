/*
 * Closed set of four KYC levels, Zero through Three, as an Ardalis SmartEnum whose integer value
 * matches each name, 0 to 3.
 */
using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Registration;

public sealed class KYCLevel : SmartEnum<KYCLevel>
{
    public static readonly KYCLevel Zero = new(nameof(Zero), 0);
    public static readonly KYCLevel One = new(nameof(One), 1);
    public static readonly KYCLevel Two = new(nameof(Two), 2);
    public static readonly KYCLevel Three = new(nameof(Three), 3);

    private KYCLevel(string name, int value) : base(name, value)
    {
    }
}
