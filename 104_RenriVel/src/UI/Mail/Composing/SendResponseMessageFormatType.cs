namespace RenriVel.UI.Mail.Composing
{
	/// <summary>
	/// Format of replies and forwards as the ReplyMailFormat setting stores it: the format of the
	/// original message, HTML or plain text.
	/// </summary>
	public enum SendResponseMessageFormatType
	{
		Same = 0,
		Html = 1,
		Plain = 2,
	}
}
