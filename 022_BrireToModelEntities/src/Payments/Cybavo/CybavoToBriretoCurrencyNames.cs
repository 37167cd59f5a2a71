/*
 * Builds a read-only lookup from Cybavo currency names to Currency once, in the static
 * constructor. Every crypto Currency is keyed by its own string value, and token-network names are
 * added that fold onto USDT or USDC.
 */
using System.Collections.Generic;
using System.Linq;
using Ardalis.SmartEnum;

namespace BrireTo.Model.Entities.Payments.Cybavo
{
    public static class CybavoToBriretoCurrencyNames
    {
        public static readonly IReadOnlyDictionary<string, Currency> Map;

        static CybavoToBriretoCurrencyNames()
        {
            var map = SmartEnum<Currency, string>.List
                .Where(currency => currency.IsCrypto)
                .ToDictionary(
                    currency => currency.Value,
                    currency => currency);
            
            // Dictionary.Add throws on a repeated key, so a crypto Currency value equal to one of
            // these names would make the type initializer fail.
            map.Add("ETH-USDT-ERC20", Currency.USDT);
            map.Add("TRX-USDT-TRC20", Currency.USDT);
            map.Add("TRX-USDT-Omni", Currency.USDT);
            map.Add("ETH-USDC", Currency.USDC);

            Map = map;
        }
    }
}
