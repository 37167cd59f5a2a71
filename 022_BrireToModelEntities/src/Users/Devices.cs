using System;

namespace BrireTo.Model.Entities.Users
{
    /// <summary>
    /// A browser or phone a user signs in from, known by its fingerprint; verified by a code.
    /// </summary>
    public class Device
    {
        public long Id { get; private set; }
        public string UserId { get; private set; }
        public string Fingerprint { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public bool IsVerified { get; private set; }
    }

    /// <summary>
    /// The one-time code that verifies a device.
    /// </summary>
    public class DeviceVerification : OneTimePassword
    {
        public long DeviceId { get; private set; }
    }

    /// <summary>
    /// One sign-in of a user.
    /// </summary>
    public class Login
    {
        public long Id { get; private set; }
        public string UserId { get; private set; }
        public string IpAddress { get; private set; }
        public string UserAgent { get; private set; }
        public DateTime CreatedAt { get; private set; }
    }

    /// <summary>
    /// A value an external sign-in provider keeps for a user (e.g. its subject id).
    /// </summary>
    public class ExternalAuthProviderValue
    {
        public long Id { get; private set; }
        public string UserId { get; private set; }
        public string Provider { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// A link a user shares; its code is the link's key.
    /// </summary>
    public abstract class ShareLink
    {
        public Guid Id { get; private set; }
        public string UserId { get; private set; }
        public string Code { get; private set; }
        public DateTime CreatedAt { get; private set; }
    }

    public class InviteLink : ShareLink
    {
    }

    public class ReceiveMoneyLink : ShareLink
    {
        public int AccountId { get; private set; }
    }
}
