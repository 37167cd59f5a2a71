using EnsureThat;

namespace BrireTo.Model.Entities.Registration.Idenfy
{
	/// <summary>
	/// TokenInfo
	/// </summary>
	public sealed class TokenInfo
	{
		/// <summary>
		/// TokenInfo
		/// </summary>
		/// <param name="message"></param>
		/// <param name="authToken"></param>
		/// <param name="scanRef"></param>
		/// <param name="clientId"></param>
		/// <param name="digitString"></param>
		public TokenInfo(string message, string authToken, string scanRef, string clientId, string digitString)
		{
			// The first four arguments must be non-null and non-empty, or construction throws.
			// DigitString is not checked and may be null or empty.
			EnsureArg.IsNotNullOrEmpty(message, nameof(message));
			EnsureArg.IsNotNullOrEmpty(authToken, nameof(authToken));
			EnsureArg.IsNotNullOrEmpty(scanRef, nameof(scanRef));
			EnsureArg.IsNotNullOrEmpty(clientId, nameof(clientId));

			Message = message;
			AuthToken = authToken;
			ScanRef = scanRef;
			ClientId = clientId;
			DigitString = digitString;
		}

		/// <summary>
		/// Message
		/// </summary>
		public string Message { get; private set; }

		/// <summary>
		/// AuthToken
		/// </summary>
		public string AuthToken { get; private set; }

		/// <summary>
		/// Scan Ref
		/// </summary>
		public string ScanRef { get; private set; }

		/// <summary>
		/// Client Id
		/// </summary>
		public string ClientId { get; private set; }

		/// <summary>
		/// Digit String
		/// </summary>
		public string DigitString { get; private set; }
	}
}
