/*
 * Extends PersonalDetailsV1 with name, status and identity-document fields. The constructor
 * forwards the shared details to the V1 constructor and stores the new fields as given, without
 * validating them.
 */
using System;

namespace BrireTo.Model.Entities.Registration;

public class PersonalDetailsV2 : PersonalDetailsV1
{
    public string FirstName { get; protected set; }
    public string LastName { get; protected set; }
    public string Status { get; protected set; }
    public string DocumentType { get; protected set; }
    public string DocumentNumber { get; protected set; }
    public string DocumentCountry { get; protected set; }
    public DateTime? DocumentValidUntil { get; protected set; }

    /// <summary>
    /// Only title, nationality and residency are null-checked, and that happens in the base
    /// constructor; FirstName, LastName and every document field accept null.
    /// </summary>
    public PersonalDetailsV2(
        string userId,
        string webInfoPlaceholder,
        string title,
        string firstName,
        string lastName,
        DateTime dateOfBirth,
        string status,
        string documentType,
        string documentNumber,
        string documentCountry,
        DateTime? documentValidUntil,
        string nationality,
        string passportNumber,
        string nationalInsuranceNumber,
        string nationalNumber,
        string drivingLicenceNumber,
        string residency,
        bool usAffiliation)
        : base(userId, webInfoPlaceholder, title, dateOfBirth, nationality, passportNumber,
            nationalInsuranceNumber, nationalNumber, drivingLicenceNumber, residency,
            usAffiliation)
    {
        FirstName = firstName;
        LastName = lastName;
        Status = status;
        // The base constructor has already assigned this same value.
        Nationality = nationality;
        DocumentType = documentType;
        DocumentNumber = documentNumber;
        DocumentCountry = documentCountry;
        DocumentValidUntil = documentValidUntil;
    }

    /// <summary>
    /// Leaves every property at its default and chains to the protected V1 constructor.
    /// </summary>
    protected PersonalDetailsV2()
    {
    }
}
