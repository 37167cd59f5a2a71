/*
 * Turns a yield program into a payment schedule. The maturity in days is split into whole periods,
 * taking the Period enum's integer value as minutes, and each period earns the annual rate
 * prorated over a 365-day year. One shorter extra payment is added when the days do not divide
 * evenly.
 */
using System;
using System.Linq;

namespace BrireTo.Users.Yield
{
    public static class YieldManager
    {
        public static YieldPayment[] CalculatePayments(YieldProgram program, DateTime beginDateTime)
        {
            var maturityInMinutes = program.Maturity * 1440;
            // For example, Maturity 10 and a Period of 4320 give 14400 minutes: three whole
            // periods and 1440 minutes left over. A Period whose value is 0 makes DivRem throw
            // DivideByZeroException.
            var periodCount = Math.DivRem(maturityInMinutes, (int)program.Period, out var reminder);
            if (periodCount == 0)
                throw new ArgumentException($"Maturity {program.Maturity} less than Period {program.Period}");
            // Percent per period, in the same units as APY: APY 36.5 with a 4320-minute period
            // gives 36.5 / 525600 * 4320 = 0.3.
            var periodPercent = (program.APY / (365 * 24 * 60)) * ((int)program.Period);
            var result = Enumerable.Range(1, periodCount)
                .Select(p =>
                    new YieldPayment(beginDateTime.AddMinutes((int)program.Period * p), YieldPaymentType.Normal,
                        periodPercent)).ToList();
            // The leftover minutes earn a pro-rata share paid at maturity itself. In the example
            // that is 0.3 * 1440 / 4320 = 0.1 at day 10, after normal payments at days 3, 6 and 9.
            if (reminder > 0)
                result.Add(new YieldPayment(beginDateTime.AddDays(program.Maturity), YieldPaymentType.Extra,
                    (periodPercent * reminder) / (int)program.Period));
            return result.ToArray();
        }
    }

    public class YieldPayment
    {
        public YieldPayment(DateTime datetime, YieldPaymentType type, decimal percent)
        {
            DateTime = datetime;
            Type = type;
            Percent = percent;
        }

        /// <summary>
        /// Дата и время выполнения операции
        /// </summary>
        public DateTime DateTime { get; }

        /// <summary>
        /// Тип выплаты
        /// </summary>
        public YieldPaymentType Type { get; }

        /// <summary>
        /// Процент прибыли
        /// </summary>
        public decimal Percent { get; }
    }

    public class YieldProgram
    {
        public YieldProgram(int maturity, decimal apy, YieldPaymentPeriod period)
        {
            Maturity = maturity;
            APY = apy;
            Period = period;
        }

        /// <summary>
        /// Срок погашения в днях (положительное число)
        /// </summary>
        public int Maturity { get; }

        /// <summary>
        /// Стоимость привлеченных средств - средняя эффективная ставка (положительное число, в процентах годовых)
        /// </summary>
        public decimal APY { get; }

        /// <summary>
        /// Период выплаты дохода
        /// </summary>
        public YieldPaymentPeriod Period { get; }
    }
}
