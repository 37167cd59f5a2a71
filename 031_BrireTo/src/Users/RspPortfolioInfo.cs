/*
 * Declares an internal token-holding struct and a two-value server-kind enum.
 */
using BrireTo;

namespace BrireTo.Users
{
	internal struct AuthResponse
	{
		public string Token;
	}
}
namespace BrireTo
{
	enum OdbcServerType
	{
		Access = 0,
		MySql = 1
	}
}
