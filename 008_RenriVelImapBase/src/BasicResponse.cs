namespace RenriVel.Imap.Base
{
	/// <summary>
	/// The tagged completion of a command (RFC 3501, 7.1): its status (OK, NO or BAD), the optional
	/// bracketed response code and the human-readable text. True when the command succeeded.
	/// </summary>
	public sealed class BasicResponse
	{
		public BasicResponse(string status, string message)
			: this(status, null, message)
		{
		}

		public BasicResponse(string status, IResponseCode? responseCode, string message)
		{
			Status = status;
			ResponseCode = responseCode;
			Message = message;
		}

		public string Status { get; }

		public IResponseCode? ResponseCode { get; }

		public string Message { get; }

		public bool IsOK => Status == "OK";

		public bool IsNO => Status == "NO";

		public bool IsBAD => Status == "BAD";

		public static implicit operator bool(BasicResponse response) => response.IsOK;

		public override string ToString() => ResponseCode is null ? $"{Status} {Message}" : $"{Status} [{ResponseCode}] {Message}";
	}
}
