/*
 * Builds an outgoing mail item from a note. The note body becomes a UTF-8 HTML part, and its
 * plain-text conversion a plain part; both sit under a multipart/alternative part, with the plain
 * part added first. The sender is the first address of the note's mail account when one is found.
 * The subject is the note title, and the other address fields are left empty or invalid.
 */
using System.IO;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Data;
using RenriVel.Utils.Text;
using static RenriVel.Mail.MailComposer;

namespace RenriVel.UI.Notes;

public static class BaseCommonOperations
{
	public static MailItem CreateForwardMail(NoteItem note)
	{
		MailAccount account = AccountUtils.GetMailAccount(note);
		MailAddress from = account?.MailAddresses.FirstOrDefault();
		var htmlPart = new MimePart(Encoding.UTF8.GetBytes(note.Body ?? string.Empty)) { MediaType = "text/html", CharSet = "utf-8" };
		var plainPart = new MimePart(Encoding.UTF8.GetBytes(DecodeLiveMessage(note.Body, true) ?? string.Empty)) { MediaType = "text/plain", CharSet = "utf-8" };
		var multipartPart = new MimePart(Stream.Null) { MediaType = "multipart/alternative", CharSet = "utf-8" };
		multipartPart.Subparts.Add(plainPart);
		multipartPart.Subparts.Add(htmlPart);

		static string DecodeLiveMessage(string body, bool simple)
		{
			return RenriVel.HtmlConversion.HtmlConversion.MakePlainText(body, true);
		}

		// With no sender address, a random message ID is used instead of one derived from the
		// sender.
		return new MailItem(new MailComposer(new MailEnvelope(DateTime.Now, note.Title ?? string.Empty, from ?? MailAddress.Invalid, MailAddress.Invalid, MailAddress.Invalid, new MailAddressCollection(), new MailAddressCollection(), new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(), from != null ? new MessageId(from) : MessageId.Random), multipartPart), account, DateTime.UtcNow, default, default, default, default, default,
			null,
			MailClassification.None);
	}
}
