using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using System;

namespace RenriVel.Filters.Sieve
{
	using RenriVel.Resources.Filters;

	/// <summary>
	/// Redirects the incoming message to another address.
	/// </summary>
	class RedirectAction : ISieveAction
	{
		private readonly string address;
		private readonly IMail mail;
		private readonly bool sendAsAttachment;

		/// <summary>
		/// Initializes a new instance of the <see cref="RedirectAction" /> class.
		/// </summary>
		/// <param name="mail">E-mail.</param>
		/// <param name="address">E-mail address to redirect mail to.</param>
		/// <param name="sendAsAttachment">If <c>true</c> send mail as attachment.</param>
		public RedirectAction(IMail mail, string address, bool sendAsAttachment)
		{
			this.mail = mail;
			this.address = address;
			this.sendAsAttachment = sendAsAttachment;
		}

		/// <summary>
		/// Performs this action.
		/// </summary>
		public void Perform()
		{
			// Redirecting needs a MailItem that belongs to an account, because that account sends
			// the message.
			if (!(this.mail is MailItem envelopedMail) || !(AccountUtils.GetMailAccount(envelopedMail) is MailAccount account))
			{
				throw new SieveException(Sieve.UnableToRedirectMailThat);
			}

			var recipients = new MailAddressCollection { this.address };
			MailComposer composer;
			if (this.sendAsAttachment)
			{
				// The original message is wrapped as an attachment; otherwise its MIME structure
				// is reused as the body.
				var attachment = Attachment.Create(mail);
				composer = new MailComposer(new MailEnvelope(
					DateTime.Now, "Fw: " + mail.Envelope.Subject,
					account.MailConfiguration.EmailAddress, account.MailConfiguration.EmailAddress,
					account.MailConfiguration.EmailAddress, recipients, new MailAddressCollection(),
					new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(),
					new MessageId(), mail.Envelope.Importance),
					attachment.MimePart);
			}
			else
			{
				composer = new MailComposer(new MailEnvelope(
					DateTime.Now, "Fw: " + mail.Envelope.Subject,
					account.MailConfiguration.EmailAddress, account.MailConfiguration.EmailAddress,
					account.MailConfiguration.EmailAddress, recipients, new MailAddressCollection(),
					new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(),
					new MessageId(), mail.Envelope.Importance),
					mail.MimeStructure);
			}

			var mailItem = new MailItem(composer, account.Configuration.ConfigurationUID, DateTime.UtcNow, null, null, null);
			// Pending marks the item for delivery, so Send picks it up from the Outbox.
			mailItem.Flags |= MailFlags.Pending;

			account.GetSpecialFolder(SpecialFolderType.Outbox, autoCreate: true).MailItems.Add(mailItem);
			// Sending is triggered at once rather than waiting for the next scheduled send.
			account.Send();
		}

		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>A string representation of value of this instance.</returns>
		public override string ToString()
		{
			return $"redirect -> {address}";
		}
	}
}
