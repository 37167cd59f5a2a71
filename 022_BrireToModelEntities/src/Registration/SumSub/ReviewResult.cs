using Newtonsoft.Json;

#nullable disable

namespace BrireTo.Model.Entities.Registration.SumSub;

/// <summary>
/// Review verdict from the provider. All fields are nullable strings and are not validated when
/// read.
/// </summary>
public sealed class ReviewResult
{
    /// <summary>
    ///     Comment providing details on applicant verification and review status. Can be used for internal moderation purpose.
    /// </summary>
    [JsonProperty("moderationComment")]
    public string ModerationComment { get; set; }

    /// <summary>
    ///     Client comment if the client has elected to display the comment to their applicants or else this
    ///     may be <c>null</c>
    /// </summary>
    [JsonProperty("clientComment")]
    public string ClientComment { get; set; }

    /// <summary>
    ///     Indicates the overall review result.
    ///     Possible values: GREEN, RED, ON_HOLD.
    /// </summary>
    [JsonProperty("reviewAnswer")]
    public string ReviewAnswer { get; set; }

    /// <summary>
    ///     List of reject labels indicated the reason for applicant rejection.
    /// </summary>
    [JsonProperty("rejectLabels")]
    public string[] RejectLabels { get; set; }

    /// <summary>
    ///     Type of rejection: FINAL, RETRY.
    /// </summary>
    [JsonProperty("reviewRejectType")]
    public string ReviewRejectType { get; set; }
}
