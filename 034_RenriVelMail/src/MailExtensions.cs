using System;

namespace RenriVel.Mail;

/// <summary>
/// Extensions for the <see cref="IMail"/>.
/// </summary>
public static class MailExtensions
{
	/// <summary>
	/// Gets the received date of current e-mail.
	/// </summary>
	/// <param name="mail">The mail.</param>
	/// <param name="receivedDate">The received date.</param>
	/// <returns>Returns <see langword="true"/> if it was possible to extract date; otherwise, <see langword="false"/>.</returns>
	public static bool TryGetReceivedDate(this IMail mail, out DateTime receivedDate)
	{
		// Only the first Received header is read.
		string value = mail.Headers.GetFirstValue("Received");
		if (value != null)
		{
			// The date follows the last semicolon in a Received header.
			int index = value.LastIndexOf(";", StringComparison.Ordinal);
			if (index >= 0)
			{
				MailDateTime mailDateTime = new MailDateTime(value.AsSpan(index + 1).Trim().ToString());
				// MinValue means the parse failed or found no date, so it counts as no received
				// date.
				if (mailDateTime != DateTime.MinValue)
				{
					receivedDate = mailDateTime;
					return true;
				}
			}
		}

		receivedDate = default;
		return false;
	}
}
