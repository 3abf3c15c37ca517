using System;
using System.Linq;
using EWSMailAddressCollection = Microsoft.Exchange.WebServices.Data.EmailAddressCollection;
using EWSMailAddress = Microsoft.Exchange.WebServices.Data.EmailAddress;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Mail;
using System.IO;

namespace RenriVel.Protocols.Exchange
{
	/// <summary>
	/// Converter from MIME to an Exchange message.
	/// </summary>
	internal static class MimeToExchangeConverter
	{
		/// <summary>
		/// Adds the MIME mail to an Exchange message.
		/// </summary>
		/// <param name="mail">The MIME mail to add.</param>
		/// <param name="message">The Exchange message to add it to.</param>
		public static void AddContentToMessage(IMail mail, EmailMessage message)
		{
			// Passes the whole mail as its MIME stream rather than mapping fields one by one; the
			// "utf-8" argument names the character set of that content.
			message.MimeContent = new StreamedMimeContent("utf-8", new MailView(mail).Stream);
		}

		/// <summary>
		/// Converts a MailAddress to an EwsMailAddress.
		/// </summary>
		/// <param name="a">The MailAddress.</param>
		/// <returns>An EwsMailAddress.</returns>
		public static EWSMailAddress ToEmailAddress(MailAddress a)
		{
			// An address with no IDN form gets the .invalid placeholder, keeping the display name.
			if (string.IsNullOrEmpty(a.IdnAddress))
			{
				return new EWSMailAddress(a.Name, "nobody@invalid.invalid");
			}

			return new EWSMailAddress(a.Name, a.IdnAddress);
		}
	}
}
