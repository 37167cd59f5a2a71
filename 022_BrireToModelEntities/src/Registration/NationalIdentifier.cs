/*
 * Validates one national identity number and returns it wrapped in a Result, or a failure
 * dictionary keyed by property name with a message for the user. Which number is required follows
 * a fixed order: a driving licence number wins when one is given, and otherwise nationality
 * chooses between National Insurance number, EU national number and passport number. A successful
 * instance carries exactly one of the four numbers, with the rest null, and
 * PersonalDetailsV1.SetNationalIdentifier copies it across.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using EnsureThat;

namespace BrireTo.Model.Entities.Registration;

public sealed class NationalIdentifier
{
    /// <summary>
    /// Upper bound on each number's length: 128 characters passes and 129 fails.
    /// </summary>
    public const int MaxLength = 128;

    public string PassportNumber { get; private set; }
    public string NationalInsuranceNumber { get; private set; }
    public string NationalNumber { get; private set; }
    public string DrivingLicenceNumber { get; private set; }

    private NationalIdentifier()
    {
    }

    public static Result<NationalIdentifier, IReadOnlyDictionary<string, string>> Create(string nationality,
        string passportNumber,
        string nationalInsuranceNumber, string nationalNumber, string drivingLicenceNumber)
    {
        // Null skips this branch, but an empty string fails here instead of falling through.
        // Nationality is not checked on this path, so it may be null.
        if (drivingLicenceNumber != null)
        {
            return drivingLicenceNumber switch
            {
                { Length: 0 } => Result.Failure<NationalIdentifier, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> { { nameof(DrivingLicenceNumber), "Driving Licence Number is empty." } }),
                { Length: > MaxLength } => Result.Failure<NationalIdentifier, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string>
                        { { nameof(DrivingLicenceNumber), "Driving Licence Number length exceeded." } }),
                _ => new NationalIdentifier { DrivingLicenceNumber = drivingLicenceNumber }
            };
        }

        // Throws instead of returning a failure when nationality is null or empty, and this check
        // is only reached when no driving licence number was given.
        EnsureArg.IsNotNullOrEmpty(nationality, nameof(nationality));
        if (nationality == "GB")
        {
            // Null, empty and whitespace-only input all fail with the "Please provide" message
            // before the length check runs.
            return string.IsNullOrWhiteSpace(nationalInsuranceNumber)
                ? Result.Failure<NationalIdentifier, IReadOnlyDictionary<string, string>>(new Dictionary<string, string>
                    { { nameof(NationalInsuranceNumber), "Please provide your National Insurance Number." } })
                : nationalInsuranceNumber.Length > MaxLength
                    ? Result.Failure<NationalIdentifier, IReadOnlyDictionary<string, string>>(
                        new Dictionary<string, string>
                            { { nameof(NationalInsuranceNumber), "National Insurance Number length exceeded." } })
                    : new NationalIdentifier { NationalInsuranceNumber = nationalInsuranceNumber };
        }

        // Only whether the code is a key in CountriesEU.List matters; the value stored under it is
        // discarded.
        if (CountriesEU.List.TryGetValue(nationality, out _))
        {
            return string.IsNullOrWhiteSpace(nationalNumber)
                ? Result.Failure<NationalIdentifier, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> { { nameof(NationalNumber), "Please provide your National number." } })
                : nationalNumber.Length > MaxLength
                    ? Result.Failure<NationalIdentifier, IReadOnlyDictionary<string, string>>(
                        new Dictionary<string, string> { { nameof(NationalNumber), "National Number length exceeded." } })
                    : new NationalIdentifier { NationalNumber = nationalNumber };
        }

        // Every other nationality falls back to requiring a passport number.
        return string.IsNullOrWhiteSpace(passportNumber)
            ? Result.Failure<NationalIdentifier, IReadOnlyDictionary<string, string>>(new Dictionary<string, string>
                { { nameof(PassportNumber), "Please provide your passport number." } })
            : passportNumber.Length > MaxLength
                ? Result.Failure<NationalIdentifier, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> { { nameof(PassportNumber), "Passport Number length exceeded." } })
                : new NationalIdentifier { PassportNumber = passportNumber };
    }
}
