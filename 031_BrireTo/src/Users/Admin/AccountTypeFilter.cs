/*
 * Bit-flag values for picking account kinds, each a separate power of two so they can be
 * OR-combined.
 */
using BrireTo;
using BrireTo.Users;
using Ardalis.SmartEnum;

namespace BrireTo.Users.Admin
{
	public enum AccountTypeFilter
	{
		Standard = 1,
		Fiat = 2,
		FiatWallets = 4,
		Crypto = 8,
		CryptoWallets = 16,
		Yield = 32,
		Card = 64,
		Margin = 128,
        IM = 256,
        Investment = 512,
		All = 1024,
	}
}
