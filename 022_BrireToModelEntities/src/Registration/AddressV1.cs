/*
 * Builds address records tied to a user and to the IP address, user agent and fingerprint that the
 * base constructor receives. CreateEmpty fills every address field with NoDataPlaceholder and
 * passes one placeholder string for all three web-info values. Create checks the submitted fields
 * in order and returns either the entity or a one-entry dictionary keyed by the failing property
 * name. Setters are private, so outside code can set values only through these two factories.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Registration
{
    public class AddressV1 : WebSubmittedTrackableEntity
    {
        private AddressV1(string userId, string ipAddress, string userAgent, string fingerprint) 
            : base(userId, ipAddress, userAgent, fingerprint)
        {
        }
        
        /// <summary>
        /// Parameterless constructor that sets nothing, so every property of this class stays null.
        /// </summary>
        protected AddressV1()
        {
        }
        
        public static AddressV1 CreateEmpty(User user, string webInfoPlaceholder)
        {
            EnsureArg.IsNotNull(user, nameof(user));
            // A null or empty placeholder throws, so an empty record always carries some web-info
            // text.
            EnsureArg.IsNotNullOrEmpty(webInfoPlaceholder, nameof(webInfoPlaceholder));
            
            return new AddressV1(user.Id, webInfoPlaceholder, webInfoPlaceholder, webInfoPlaceholder)
            {
                Address = NoDataPlaceholder,
                ZipOrPostcode = NoDataPlaceholder,
                City = NoDataPlaceholder
            };
        }
        
        public static Result<AddressV1, IReadOnlyDictionary<string, string>> Create(User user, string ipAddress, string userAgent, string fingerprint,
            string address, string addressLine2, string city, string zipOrPostcode)
        {
            EnsureArg.IsNotNull(user, nameof(user));
            var addressEntity = new AddressV1(user.Id, ipAddress, userAgent, fingerprint);

            if (string.IsNullOrWhiteSpace(address))
                return Result.Failure<AddressV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{nameof(Address), "Please provide your address."}});
            // The limit is inclusive: 512 characters pass and 513 fail.
            if (address.Length > 512)
                return Result.Failure<AddressV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{nameof(Address), "Address length exceeded."}});
            addressEntity.Address = address;

            if (addressLine2?.Length > 512)
                return Result.Failure<AddressV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{nameof(AddressLine2), "Address Line 2 length exceeded."}});
            addressEntity.AddressLine2 = addressLine2;

            if (string.IsNullOrWhiteSpace(city))
                return Result.Failure<AddressV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{nameof(City), "Please provide your city."}});
            if (city.Length > 256)
                return Result.Failure<AddressV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{nameof(City), "City length exceeded."}});
            addressEntity.City = city;

            if (string.IsNullOrWhiteSpace(zipOrPostcode))
                return Result.Failure<AddressV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{nameof(ZipOrPostcode), "Please provide your Zip/Postcode."}});
            if (zipOrPostcode.Length > 64)
                return Result.Failure<AddressV1, IReadOnlyDictionary<string, string>>(
                    new Dictionary<string, string> {{nameof(ZipOrPostcode), "Zip/Postcode length exceeded."}});
            addressEntity.ZipOrPostcode = zipOrPostcode;
            
            // The library's implicit conversion turns the entity into a success result.
            return addressEntity;
        }

        public string Address { get; private set; }
        public string AddressLine2 { get; private set; }
        public string City { get; private set; }
        public string ZipOrPostcode { get; private set; }
    }
}
