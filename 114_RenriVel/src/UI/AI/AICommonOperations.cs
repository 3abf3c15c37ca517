/*
 * Decides whether a message can be sent for AI analysis, and extracts a bounded plain-text body
 * for the AI requests in AIService. ExtractMailContent picks the best style-free display part,
 * reads it on the thread pool and caps it at maxTokens characters. It yields null for messages
 * that need a decoder and on any failure. CanAnalyzeEmail runs a chain of early-return checks over
 * the mail item and its display info, and returns true only when none of them rejects the message.
 */
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Streams;
using RenriVel.UI.Mail;
using RenriVel.UI.MailDetail;
using RenriVel.Utils.Text;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.AI;

public static class AICommonOperations
{
	public static Task<string?> ExtractMailContent(IMail mail, int maxTokens, CancellationToken cancellationToken)
	{
		// Messages that need a decoder get a completed null result before any background work is
		// queued.
		if (DecoderFactory.IsDecoderNeeded(mail))
			return Task.FromResult<string?>(null);

		// If the token is already cancelled, Task.Run does not start the work, and the returned
		// task ends cancelled instead of yielding null.
		return Task.Run(async () =>
		{
			try
			{
				var displayInfo = BaseCommonOperations.GetBestDisplayInformationWithoutStyles(new MailView(mail.MimeStructure), false, true);
				using var inputSstream = displayInfo.ContentStream;
				using var cs = new CancelableStream(inputSstream, cancellationToken);
				using var sr = new StreamReader(cs, System.Text.Encoding.UTF8, detectEncodingFromByteOrderMarks: true, bufferSize: 65536);

				string text;
				if (displayInfo.ContentType.Contains("html", StringComparison.OrdinalIgnoreCase))
					text = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(sr, maxTokens);
				else
					text = await sr.ReadAtMostAsync(maxTokens, cancellationToken).ConfigureAwait(false);

				// maxTokens is used as a character count here; for example, maxTokens 4000 and a
				// 5200-character conversion return the first 4000 characters.
				return text.Substring(0, Math.Min(maxTokens, text.Length));
			}
			catch
			{
				// Any failure, including cancellation raised through the cancelable stream, yields
				// null instead of an exception.
				return null;
			}
		}, cancellationToken);
	}

	public static bool CanAnalyzeEmail(CommonMailDisplayInfo mailInfo)
	{
		var mailItem = mailInfo.MailItem;
		if (mailItem == null)
			return false;

		// Only messages without a classification (None or Missing) pass; every
		// other classification returns false.
		if (mailItem.Classification is not (MailClassification.None or MailClassification.Missing)) //Don't analyze classified messages
			return false;

		//Unsupported items
		if (mailItem.IsDraft || mailItem.Flags.HasFlag(MailFlags.WasAnalyzed) || mailItem.Folder.SpecialType == SpecialFolderType.Outbox || (mailItem.Account?.IsGoogle() == true && mailItem.CategoryNames.Contains("\\Sent")))
			return false;

		//Spam, Trash, Archives, invitations and decoded or otherwise "encrypted" messages are also unsupported
		if (!(!mailItem.Folder.IsSpamOrTrashFolder() && mailItem.Folder.SpecialType != SpecialFolderType.Archive && (mailItem.Account?.IsGoogle() == true || !mailItem.Folder.IsArchiveSubfolder)
			&& mailItem.Account?.Configuration is not IceWarpArchiveImapAccountConfiguration
			&& !mailItem.Flags.HasFlag(MailFlags.Imip) && !DecoderFactory.IsDecoderNeeded(mailItem)
			&& (mailInfo.Decoder?.Info?.IsEncrypted != true && !mailInfo.ContainsInlinePgp)))
			return false;

		//Don't analyze emails from some no-reply senders
		if (mailItem.Envelope.Sender.Address.StartsWith("noreply@", StringComparison.OrdinalIgnoreCase) ||
			mailItem.Envelope.Sender.Address.StartsWith("do-not-reply@", StringComparison.OrdinalIgnoreCase) ||
			mailItem.Envelope.Sender.Address.StartsWith("no_reply@", StringComparison.OrdinalIgnoreCase) ||
			mailItem.Envelope.Sender.Address.StartsWith("no-reply@", StringComparison.OrdinalIgnoreCase))
		{
			// The match is a case-insensitive prefix of the whole address, so "NoReply@host" is
			// rejected but "noreply-alerts@host" is not.
			return false;
		}
		//Don't analyze keybook
		if (mailItem.Envelope.Sender.EqualAddress(MailAddress.Create("keybook@zaltavik.com")))
			return false;

		return true;
	}
}
