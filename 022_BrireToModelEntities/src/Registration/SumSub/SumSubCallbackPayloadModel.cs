using Newtonsoft.Json;

#nullable disable

namespace BrireTo.Model.Entities.Registration.SumSub;

/// <summary>
///     Notification sent by SumSub agent every time applicant's progress has changed (including these events):
///     - Moving new applicant to first stage.
///     - Applicant initiating identity verification.
///     - Documents uploaded for review.
///     - Moderator provided a verdict.
///     - Applicant edited their data, etc.
/// </summary>
/// <seealso href="https://developers.sumsub.com/api-reference/#examples-of-applicant-reviewstatuspending">
///     Example of
///     json payload for event
/// </seealso>
public sealed class SumSubCallbackPayloadModel
{
    /// <summary>
    ///     GUID of new applicant.
    /// </summary>
    [JsonProperty("applicantId")]
    public string ApplicantId { get; set; }

    /// <summary>
    ///     ID of the inspection.
    /// </summary>
    [JsonProperty("inspectionId")]
    public string InspectionId { get; set; }

    /// <summary>
    ///     Request ID.
    /// </summary>
    [JsonProperty("correlationId")]
    public string CorrelationId { get; set; }

    /// <summary>
    ///     User ID.
    /// </summary>
    [JsonProperty("externalUserId")]
    public string ExternalUserId { get; set; }

    /// <summary>
    ///     Notification type: applicantReviewed, applicantPending, applicantCreated, applicantPersonalInfoChanged,
    ///     applicantOnHold, applicantActionPending, applicantWorkflowCompleted.
    /// </summary>
    [JsonProperty("type")]
    public string Type { get; set; }

    /// <summary>
    ///     An object containing information about results of the applicant review.
    /// </summary>
    [JsonProperty("reviewResult")]
    public ReviewResult ReviewResult { get; set; }

    /// <summary>
    ///     Status of the overall review process upon which the notification is sent.
    /// </summary>
    [JsonProperty("reviewStatus")]
    public string ReviewStatus { get; set; }

    /// <summary>
    ///     Timestamp when the notification was sent.
    ///     Notification may be sent multiple times depending on the applicant's progress.
    /// </summary>
    [JsonProperty("createdAt")]
    public string CreatedAt { get; set; }
}
