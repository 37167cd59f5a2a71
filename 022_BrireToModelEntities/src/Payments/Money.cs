/*
 * Pairs a decimal amount with a Currency, both fixed at construction; ToString prints the amount,
 * a space, then the currency's own text.
 */
namespace BrireTo.Model.Entities.Payments
{
    /// <summary>
    /// An amount in a currency.
    /// </summary>
    public class Money
    {
        public Money(decimal amount, Currency currency)
        {
            Amount = amount;
            Currency = currency;
        }

        public decimal Amount { get; }

        public Currency Currency { get; }

        public override string ToString() => $"{Amount} {Currency}";
    }
}
