/*
 * Records a user's personal details as a web-submitted entity. Its setter methods validate title,
 * date of birth, national identifier and dual nationality, and throw ArgumentException on bad
 * input. The public constructor instead assigns every value directly, without those checks, and
 * passes one placeholder string as the IP address, user agent and fingerprint.
 */
using System;
using EnsureThat;
using EnsureThat.Annotations;

namespace BrireTo.Model.Entities.Registration;

#nullable disable

public class PersonalDetailsV1 : WebSubmittedTrackableEntity
{
    /// <summary>
    /// 18 × 365 = 6570 days, with no leap days counted; MaxAge uses the same rule.
    /// </summary>
    public static readonly TimeSpan MinAge = TimeSpan.FromDays(18 * 365); // 18 years
    public static readonly TimeSpan MaxAge = TimeSpan.FromDays(120 * 365); // 120 years

    public string Title { get; private set; }

    public void SetTitle(string title)
    {
        if (string.IsNullOrEmpty(title))
        {
            throw new ArgumentException("Value for user's title is not provided.");
        }

        // The match is exact and case-sensitive, so "mr" or "Mrs" is rejected.
        if (title != "Mr" && title != "Ms")
        {
            throw new ArgumentException($"Value '{title}' is not supported.");
        }

        Title = title;
    }

    public DateTime DateOfBirth { get; private set; }

    public void SetDateOfBirth(DateTime date)
    {
        // Age is measured against DateTime.UtcNow. A future date gives a negative span, which is
        // below MinAge and so rejected.
        var age = DateTime.UtcNow - date;
        if (age < MinAge || age > MaxAge)
        {
            throw new ArgumentException("We can unfortunately not accept users in your age group.");
        }

        DateOfBirth = date;
    }

    public string Nationality { get; [UsedImplicitly] internal set; }

    public void SetNationalIdentifier(NationalIdentifier identifier)
    {
        EnsureArg.IsNotNull(identifier, nameof(identifier));
        
        // All four numbers are copied, so any number absent from the identifier overwrites the
        // earlier value with null.
        PassportNumber = identifier.PassportNumber;
        NationalInsuranceNumber = identifier.NationalInsuranceNumber;
        NationalNumber = identifier.NationalNumber;
        DrivingLicenceNumber = identifier.DrivingLicenceNumber;
    }

    public string PassportNumber { get; private set; }
    public string NationalInsuranceNumber { get; private set; }
    public string NationalNumber { get; private set; }
    public string DrivingLicenceNumber { get; private set; }

    public bool IsDualNationality { get; private set; }

    public string DualNationality { get; private set; }

    public void SetIsDualNationality(string isDualNationality, string dualNationality)
    {
        if (string.IsNullOrEmpty(isDualNationality))
        {
            throw new ArgumentException("Value for dual nationality flag is not provided.");
        }

        // Only the exact strings "Yes" and "No" are accepted; any other value throws before the
        // flag changes.
        IsDualNationality = isDualNationality switch
        {
            "Yes" => true, "No" => false,
            _ => throw new ArgumentException($"Value '{isDualNationality}' is not supported.")
        };

        // On "No", DualNationality keeps whatever value it held before.
        if (!IsDualNationality)
        {
            return;
        }

        // The flag is already true at this point, so this exception leaves IsDualNationality set
        // while DualNationality is unchanged.
        if (string.IsNullOrEmpty(dualNationality))
        {
            throw new ArgumentException("Please specify your second nationality.");
        }

        DualNationality = dualNationality;
    }

    public string Residency { get; [UsedImplicitly] internal set; }

    /// <summary>
    /// Returns <c>true</c>, if user is affiliated with USA, US gov, US resident, US passport, US ID, etc.
    /// </summary>
    public bool UsAffiliation { get; [UsedImplicitly] internal set; }

    internal PersonalDetailsV1(string userId, string ipAddress, string userAgent, [NotNull] string fingerprint)
        : base(userId, ipAddress, userAgent, fingerprint)
    {
    }

    /// <summary>
    /// Leaves every property at its default; PersonalDetailsV2's parameterless constructor chains
    /// to it.
    /// </summary>
    protected PersonalDetailsV1()
    {
    }

    /// <summary>
    /// webInfoPlaceholder must be non-empty, because the base constructor rejects an empty IP
    /// address or user agent. Title, nationality and residency must be non-null, while the identity
    /// numbers may be null.
    /// </summary>
    public PersonalDetailsV1(
        string userId,
        string webInfoPlaceholder,
        string title,
        DateTime dateOfBirth,
        string nationality,
        string passportNumber,
        string nationalInsuranceNumber,
        string nationalNumber,
        string drivingLicenceNumber,
        string residency,
        bool usAffiliation)
        : base(userId, webInfoPlaceholder, webInfoPlaceholder, webInfoPlaceholder)
    {
        EnsureArg.IsNotNull(title, nameof(title));
        EnsureArg.IsNotNull(nationality, nameof(nationality));
        EnsureArg.IsNotNull(residency, nameof(residency));

        Title = title;
        DateOfBirth = dateOfBirth;
        Nationality = nationality;
        PassportNumber = passportNumber;
        NationalInsuranceNumber = nationalInsuranceNumber;
        NationalNumber = nationalNumber;
        DrivingLicenceNumber = drivingLicenceNumber;
        IsDualNationality = false;
        DualNationality = null;
        Residency = residency;
        UsAffiliation = usAffiliation;
    }
}
