/*
 * Builds an EducationV1 record from four answers posted as SmartEnum value strings and tags it
 * with the user id and request details. Answers are checked in turn. The first blank or unknown
 * value returns a Failure whose single key names the enum type, and later answers are not
 * examined. On success, all four properties hold a defined option.
 */
using CSharpFunctionalExtensions;
using EnsureThat;
using BrireTo.Model.Entities.Users;
using System;
using System.Collections.Generic;

namespace BrireTo.Model.Entities.Registration
{
    public class EducationV1 : WebSubmittedTrackableEntity
    {
        private EducationV1(string userId, string ipAddress, string userAgent, string fingerprint) : base(userId, ipAddress, userAgent, fingerprint)
        {
        }

        protected EducationV1()
        {
        }

        public static Result<EducationV1, IReadOnlyDictionary<string, string>> Create(
            User user,
            string ipAddress,
            string userAgent,
            string fingerprint,
            string educationAndExperienceRelevant,
            string educationLeverage,
            string educationFxProduct,
            string educationCfdProduct)
        {
            // A null user throws instead of returning a Failure.
            EnsureArg.IsNotNull(user, nameof(user));

            var education = new EducationV1(user.Id, ipAddress, userAgent, fingerprint);

            // Lookup is by value, not display name: "HigherEducationFinance" matches, but the long
            // sentence shown to the user does not. The whitespace test also keeps null out of
            // TryFromValue.
            if (string.IsNullOrWhiteSpace(educationAndExperienceRelevant) || !EducationAndExperienceRelevant.TryFromValue(educationAndExperienceRelevant, out var educationAndExperienceRelevantValue))
                return Result.Failure<EducationV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EducationAndExperienceRelevant", "Please provide education and experience relevant." } });

            education.EducationAndExperienceRelevant = educationAndExperienceRelevantValue;

            // Expects the digit-only value, for example "50000". Sending "50,000" fails and
            // returns the EducationLeverage error.
            if (string.IsNullOrWhiteSpace(educationLeverage) || !EducationLeverage.TryFromValue(educationLeverage, out var educationLeverageValue))
                return Result.Failure<EducationV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EducationLeverage", "Please provide education leverage." } });

            education.Leverage = educationLeverageValue;


            if (string.IsNullOrWhiteSpace(educationFxProduct) || !EducationFXProduct.TryFromValue(educationFxProduct, out var educationFxProductValue))
                return Result.Failure<EducationV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EducationFXProduct", "Please provide education FX product." } });

            education.FXProduct = educationFxProductValue;

            if (string.IsNullOrWhiteSpace(educationCfdProduct) || !EducationCFDProduct.TryFromValue(educationCfdProduct, out var educationCfdProductValue))
                return Result.Failure<EducationV1, IReadOnlyDictionary<string, string>>(new Dictionary<String, string> { { "EducationCFDProduct", "Please provide education CFD product." } });

            education.CFDProduct = educationCfdProductValue;

            return education;
        }

        public EducationAndExperienceRelevant EducationAndExperienceRelevant { get; private set; }

        public EducationLeverage Leverage { get; private set; }

        public EducationFXProduct FXProduct { get; private set; }

        public EducationCFDProduct CFDProduct { get; private set; }
    }
}
