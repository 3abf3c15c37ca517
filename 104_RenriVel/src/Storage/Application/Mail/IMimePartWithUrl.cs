using System;
using RenriVel.Mail;

namespace RenriVel.Storage.Application.Mail
{
	/// <summary>
	/// Represents a message body part that can be identified by an url.
	/// </summary>
	public interface IMimePartWithUrl : IMimePart
	{
		/// <summary>
		/// Gets the url used to identify this part.
		/// </summary>
		/// <returns>The url of the part.</returns>
		Uri GetUrl();
	}
}
