/*
 * Base for entities recorded from a web submission. It stores the submitting user ID, IP address,
 * user agent and fingerprint, together with a new Guid and a UTC creation time.
 */
using System;
using EnsureThat;
using JetBrains.Annotations;

namespace BrireTo.Model.Entities.Registration;

public abstract class WebSubmittedTrackableEntity
{
    public const string NoDataPlaceholder = "N/A";

    public Guid Id { get; private set; }
    public DateTime CreatedAt { get; private set; }

    public string UserId { get; private set; }
    public string IpAddress { get; private set; }
    public string UserAgent { get; private set; }
    public string Fingerprint { get; private set; }

    /// <summary>
    ///     Creates a record for web-submitted subroutine.
    /// </summary>
    /// <param name="ipAddress"></param>
    /// <param name="userAgent"></param>
    /// <param name="fingerprint"></param>
    protected WebSubmittedTrackableEntity([NotNull] string userId, [NotNull] string ipAddress,
        [NotNull] string userAgent,
        [NotNull] string fingerprint)
    {
        // User ID, IP address and user agent must be non-null and non-empty, but an empty
        // fingerprint is accepted.
        EnsureArg.IsNotNullOrEmpty(userId, nameof(userId));
        EnsureArg.IsNotNullOrEmpty(ipAddress, nameof(ipAddress));
        EnsureArg.IsNotNullOrEmpty(userAgent, nameof(userAgent));
        EnsureArg.IsNotNull(fingerprint, nameof(fingerprint));

        Id = Guid.NewGuid();
        UserId = userId;
        IpAddress = ipAddress;
        UserAgent = userAgent;
        Fingerprint = fingerprint;
        // Stamped once here in UTC; nothing in this class changes it afterwards.
        CreatedAt = DateTime.UtcNow;
    }

    /// <summary>
    /// Sets nothing, so Id, CreatedAt and the web fields keep their defaults unless other code
    /// assigns them.
    /// </summary>
    protected WebSubmittedTrackableEntity()
    {
    }
}
