/*
 * Builds a new outgoing mail from an existing mail item and queues it for sending to one address
 * through that item's own mail account. Perform resolves the account, composes an envelope with a
 * "Fw: " subject and the account address as sender, uses either the original mail as an attachment
 * or its MIME structure as the body, flags the result Trusted, adds it to the Outbox and starts
 * sending.
 */
using System;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Implementation of <a href="https://datatracker.ietf.org/doc/html/rfc5228#section-4.2">Sieve redirect action</a>.
/// </summary>
/// <param name="mail">Mail to redirect.</param>
/// <param name="address">Mail address where to redirect.</param>
/// <param name="sendAsAttachment">True to send mail as attachment, otherwise false to redirect mail as is.</param>
internal class RedirectAction(IMail mail, string address, bool sendAsAttachment) : ISieveAction {
	private readonly string address = address;
	private readonly IMail mail = mail;
	private readonly bool sendAsAttachment = sendAsAttachment;

	/// <inheritdoc />
	public void Perform(Func<string, Folder> getFolderByPath) {
		RenriVel.Mail.MailAddressCollection addresses;

		// Only a MailItem whose account resolves to a MailAccount can be redirected, because that
		// account supplies the sender address, configuration id, Outbox and sending; anything else
		// raises SieveException.
		if (mail is not MailItem mailItem || AccountUtils.GetMailAccount(mailItem) is not MailAccount account)
			throw new SieveException(RenriVel.Resources.Filters.Sieve.UnableToRedirectMailThat);

		// The recipient list holds just the address given at construction.
		addresses =
		[
			MailAddress.Create(address)
		];

		MailComposer composer;

		// The two branches build the same envelope (empty cc and bcc lists, importance copied from
		// the original) and differ only in content: the wrapped original mail's MIME part, or the
		// original MIME structure reused as is.
		if (sendAsAttachment) {
			var attachment = Attachment.Create(mail);
			composer = new MailComposer(new MailEnvelope(DateTime.Now, "Fw: " + mail.Envelope.Subject, account.MailConfiguration.EmailAddress,
				account.MailConfiguration.EmailAddress, account.MailConfiguration.EmailAddress, addresses,
				new RenriVel.Mail.MailAddressCollection(), new RenriVel.Mail.MailAddressCollection(), new MessageIdCollection(),
				new MessageIdCollection(), new MessageId(account.MailConfiguration.EmailAddress), mail.Envelope.Importance), attachment.MimePart);
		} else {
			composer = new MailComposer(new MailEnvelope(DateTime.Now, "Fw: " + mail.Envelope.Subject, account.MailConfiguration.EmailAddress,
				account.MailConfiguration.EmailAddress, account.MailConfiguration.EmailAddress, addresses,
				new RenriVel.Mail.MailAddressCollection(), new RenriVel.Mail.MailAddressCollection(), new MessageIdCollection(),
				new MessageIdCollection(), new MessageId(account.MailConfiguration.EmailAddress), mail.Envelope.Importance), mail.MimeStructure);
		}

		var redirected = new MailItem(composer, account.Configuration.ConfigurationUID, DateTime.UtcNow, null, null, null, MailClassification.Primary);
		redirected.Flags |= Storage.Mail.MailFlags.Trusted;

		var outbox = account.GetSpecialFolder(SpecialFolderType.Outbox);
		// With no Outbox folder the item is not stored, yet Send is still called below.
		outbox?.MailItems.Add(redirected);

		// The result of Send is discarded, so Perform neither waits for nor checks the outcome of
		// sending.
		_ = account.Send();
	}

	/// <inheritdoc />
	public override string ToString() => $"redirect -> {address}";
}
