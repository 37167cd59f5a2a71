/*
 * Records a user's five trading-experience answers as a web-submitted entity. Create builds the
 * instance first, so the base constructor's checks on user ID, IP address, user agent and
 * fingerprint run before any answer is parsed. It then parses each answer string into its smart
 * enum in a fixed order. The first missing or unknown answer ends the method with a one-entry
 * failure dictionary keyed by property name, and the instance is returned as a success only when
 * all five parse.
 */
using System.Collections.Generic;
using Ardalis.SmartEnum;
using CSharpFunctionalExtensions;
using EnsureThat;
using JetBrains.Annotations;
using BrireTo.Model.Entities.Users;

namespace BrireTo.Model.Entities.Registration;

public class TradingExperienceV1 : WebSubmittedTrackableEntity
{
    public TradingExperienceCashProducts CashProducts { get; private set; }
    public TradingExperienceDerivatives Derivatives { get; private set; }
    public TradingExperienceLeveragedProducts LeveragedProducts { get; private set; }
    public TradingExperienceInvestedCash InvestedCash { get; private set; }
    public TradingExperienceLeverageUsed LeverageUsed { get; private set; }

    /// <summary>
    /// Private, so outside code can only get a populated instance with web details through Create.
    /// </summary>
    private TradingExperienceV1([NotNull] string userId, [NotNull] string ipAddress, [NotNull] string userAgent,
        [NotNull] string fingerprint)
        : base(userId, ipAddress, userAgent, fingerprint)
    {
    }

    /// <summary>
    /// Leaves every answer and base property at its default.
    /// </summary>
    protected TradingExperienceV1()
    {
    }

    public static Result<TradingExperienceV1, IReadOnlyDictionary<string, string>> Create(
        User user,
        string ipAddress,
        string userAgent,
        string fingerprint,
        string cashProducts,
        string derivatives,
        string leveragedProducts,
        string investedCash,
        string leverageUsed)
    {
        // A null user throws instead of producing a failure result.
        EnsureArg.IsNotNull(user, nameof(user));

        var experience = new TradingExperienceV1(user.Id, ipAddress, userAgent, fingerprint);

        // Whitespace-only input is rejected before the lookup. The lookup matches the stored
        // value, such as "Frequently", not the display name "Frequently (over 100 trades per
        // year)".
        if (string.IsNullOrWhiteSpace(cashProducts) ||
            !SmartEnum<TradingExperienceCashProducts, string>.TryFromValue(cashProducts, out var cashProductsValue))
        {
            return Result.Failure<TradingExperienceV1, IReadOnlyDictionary<string, string>>(
                new Dictionary<string, string>
                {
                    { nameof(CashProducts), "Please provide cash products." }
                });
        }

        // Each answer is assigned as soon as it passes; if a later answer fails, this partly
        // filled instance is simply dropped.
        experience.CashProducts = cashProductsValue;

        if (string.IsNullOrWhiteSpace(derivatives) ||
            !SmartEnum<TradingExperienceDerivatives, string>.TryFromValue(derivatives, out var derivativesValue))
        {
            return Result.Failure<TradingExperienceV1, IReadOnlyDictionary<string, string>>(
                new Dictionary<string, string>
                {
                    { nameof(Derivatives), "Please provide derivatives." }
                });
        }

        experience.Derivatives = derivativesValue;

        if (string.IsNullOrWhiteSpace(leveragedProducts) ||
            !SmartEnum<TradingExperienceLeveragedProducts, string>.TryFromValue(leveragedProducts,
                out var leveragedProductsValue))
        {
            return Result.Failure<TradingExperienceV1, IReadOnlyDictionary<string, string>>(
                new Dictionary<string, string>
                {
                    { nameof(LeveragedProducts), "Please provide leveraged products." }
                });
        }

        experience.LeveragedProducts = leveragedProductsValue;

        // Invested cash expects its lowercase codes, such as "plus10k"; passing the display text
        // "More than €10,000" fails this check.
        if (string.IsNullOrWhiteSpace(investedCash) ||
            !SmartEnum<TradingExperienceInvestedCash, string>.TryFromValue(investedCash, out var investedCashValue))
        {
            return Result.Failure<TradingExperienceV1, IReadOnlyDictionary<string, string>>(
                new Dictionary<string, string>
                {
                    { nameof(InvestedCash), "Please provide invested cash." }
                });
        }

        experience.InvestedCash = investedCashValue;

        // For example, "noleverage" passes and yields the member with RiskScore 0, while an empty
        // string returns a failure keyed "LeverageUsed".
        if (string.IsNullOrWhiteSpace(leverageUsed) ||
            !SmartEnum<TradingExperienceLeverageUsed, string>.TryFromValue(leverageUsed, out var leverageUsedValue))
        {
            return Result.Failure<TradingExperienceV1, IReadOnlyDictionary<string, string>>(
                new Dictionary<string, string>
                {
                    { nameof(LeverageUsed), "Please provide leverage used." }
                });
        }

        experience.LeverageUsed = leverageUsedValue;

        // Converts the entity implicitly into a successful Result.
        return experience;
    }
}
