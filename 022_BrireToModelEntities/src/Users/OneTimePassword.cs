using EnsureThat;
using BrireTo.Model.Services.Cryptography;
using System;
using System.Security.Cryptography;

namespace BrireTo.Model.Entities.Users
{
    /// <summary>
    /// A six-digit passcode that is stored hashed, expires after ten minutes and counts failed
    /// checks.
    /// </summary>
    public abstract class OneTimePassword
    {
        public const Int32 PasswordLength = 6;
        public const Int32 MaxFailedAttemptsCount = 5;

        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();
        private static readonly TimeSpan OTPMaxLifeTime = TimeSpan.FromMinutes(10);
        private static readonly String Format = $"D{PasswordLength}";
        /// <summary>
        /// 10^6 = 1000000, the exclusive upper bound for a six-digit code.
        /// </summary>
        private static readonly Int32 MaxValue = (Int32)Math.Pow(10, PasswordLength);

        /// <summary>
        /// The plain text is kept only on the instance that created it; it has no setter, so it is
        /// not restored when the entity is loaded.
        /// </summary>
        protected OneTimePassword(User user,String plainTextPassword) {
            EnsureArg.IsNotNull(user, nameof(user));
            EnsureArg.IsNotNullOrEmpty(plainTextPassword, nameof(plainTextPassword));

            CreatedAt = DateTime.UtcNow;
            UserId = user.Id;

            PlainTextPassword = plainTextPassword;
            Password = new PasswordHasher().HashPassword(plainTextPassword);
        }

        protected OneTimePassword()
        { }


        #region Properties
        public Int64 Id { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public String UserId { get; private set; }
        public String PlainTextPassword { get; }
        public String Password { get; private set; }
        public Int32 FailedAttemptsCount { get; private set; }
        #endregion

        #region Calculated Fileds
        /// <summary>
        /// The count only grows when callers pass incrementFailedAttemptsCount; nothing here
        /// rejects verification once the limit is reached.
        /// </summary>
        public Boolean IsFailedAttemptsCountExceeded => FailedAttemptsCount >= MaxFailedAttemptsCount;
        #endregion

        #region Public Methods
        /// <summary>
        /// Verifies if the OTP is correct
        /// </summary>
        /// <param name="plainTextPassword">The OTP to verify</param>
        /// <param name="incrementFailedAttemptsCount">When verification is failed, increment the fieald attempts count if set to true.</param>
        public Boolean VerifyPassword(String plainTextPassword, Boolean incrementFailedAttemptsCount = false)
        {
            EnsureArg.IsNotNullOrEmpty(plainTextPassword, nameof(plainTextPassword));
            Boolean passwordVerified = new PasswordHasher().VerifyHashedPassword(Password, plainTextPassword);

            //if verification is failed and the argument is set, then increment the count
            if(passwordVerified == false & incrementFailedAttemptsCount){
                FailedAttemptsCount++;
            }

            return passwordVerified;
        }




        /// <summary>
        /// Checks if the creation date of the OTP is not older than now - OTPMaxLifeTime
        /// </summary>
        public Boolean IsValid => (DateTime.UtcNow - CreatedAt) < OTPMaxLifeTime;

        /// <summary>
        /// The time left until the code expires, clamped at zero; e.g. a code created 7 minutes ago
        /// returns 3 minutes.
        /// </summary>
        public TimeSpan WaitTimeForRenewal { 
            get { 
                DateTime expirationTime = CreatedAt + OTPMaxLifeTime;
                DateTime now = DateTime.UtcNow;
                return expirationTime > now ? expirationTime - now : TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Generate a random string with a number from 1 to 999999 using a cryptographic random number generator
        /// </summary>
        public static String Generate6DigitCode() => NextInt32(1, MaxValue).ToString(Format);

        #endregion

        /// <summary>
        /// Returns a value in [minValue, maxValue); maxValue must be greater than minValue, or
        /// range becomes zero or wraps.
        /// </summary>
        private static Int32 NextInt32(Int32 minValue, Int32 maxValue)
        {
            UInt32 range = (UInt32)(maxValue - minValue);
            // Samples at or above limit are rejected, so that sample % range is uniform; e.g.
            // range 999999 rejects only the top 4294967295 % 999999 values.
            UInt32 limit = UInt32.MaxValue - (UInt32.MaxValue % range);
            Byte[] buffer = new Byte[4];
            UInt32 sample;

            do {
                Random.GetBytes(buffer);
                sample = BitConverter.ToUInt32(buffer, 0);
            } while (sample >= limit);

            return (Int32)(minValue + sample % range);
        }

    }

}
