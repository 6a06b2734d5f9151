// Stand-in for the PlayFab SDK (PlayFab.PlayFabError, PlayFab.PlayFabErrorCode): what an error callback receives.
using System.Collections.Generic;
using System.Text;

namespace PlayFab
{
	/// <summary>
	/// These members take the default values 0 upward, unlike the SDK's enum, which has many more
	/// members, each set to PlayFab's own numeric error code.
	/// </summary>
	public enum PlayFabErrorCode
	{
		Unknown,
		InvalidParams,
		AccountNotFound,
		UsernameNotAvailable,
		NameNotAvailable,
		InvalidTicket,
		NotAuthenticated,
		ItemNotFound,
		WrongVirtualCurrency,
		WrongPrice,
		InsufficientFunds,
		ReceiptAlreadyUsed,
		ServiceUnavailable
	}

	public class PlayFabError
	{
		public int HttpCode;
		public string HttpStatus;
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public Dictionary<string, List<string>> ErrorDetails;
		// The customData handed to the call.
		public object CustomData;

		public string GenerateErrorReport()
		{
			StringBuilder report = new StringBuilder(ErrorMessage ?? string.Empty);
			if (ErrorDetails != null)
			{
				foreach (KeyValuePair<string, List<string>> detail in ErrorDetails)
				{
					foreach (string message in detail.Value)
						report.Append('\n').Append(detail.Key).Append(": ").Append(message);
				}
			}
			return report.ToString();
		}

		public override string ToString()
		{
			return string.Format("{0} ({1} {2}): {3}", Error, HttpCode, HttpStatus, GenerateErrorReport());
		}
	}
}
