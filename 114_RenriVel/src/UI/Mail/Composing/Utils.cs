using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;

#nullable enable

namespace RenriVel.UI.Mail.Composing;

/// <summary>
/// What composing a message needs besides <see cref="MessageResponseComposer"/>: the document a new
/// message starts from, its signature, how much of the original a reply or forward takes, the
/// references of a reply and the sender a response is written from.
/// </summary>
public static class Utils
{
	private const string SIGNATURE_STYLE_ID = "signatureStyle";
	private const string SIGNATURE_TAG_ID = "signature";

	/// <summary>
	/// The whole HTML document of a message without an original: the styles, the template's
	/// background and body, <paramref name="bodyHtml"/> and the signature.
	/// </summary>
	public static Stream GetDocumentWithTemplateAndSignature(Template? template, Snippet? signature, string? bodyHtml, MailCssProvider mailCss, bool appendEmSignature)
	{
		string styles = mailCss.GetCssText(MailCssType.SendBase);
		if (template != null && !string.IsNullOrEmpty(template.Styles))
			styles += Environment.NewLine + template.Styles;

		string signatureDivId = string.Empty, signatureStyles = string.Empty;
		if (signature != null && !string.IsNullOrEmpty(signature.Styles))
		{
			signatureDivId = HtmlOperations.HtmlUtils.GetRandomTagId();
			signatureStyles = MessageResponseComposer.wrapStyles(signature.Styles, signatureDivId);
		}

		var sb = new StringBuilder();
		sb.AppendLine(MessageResponseComposer.SEND_DOCTYPE);
		sb.Append("<html><head>");
		appendStyle(sb, MailCssProvider.InternalCssId, mailCss.GetCssText(MailCssType.SendInternalWithColor), true);
		if (!string.IsNullOrEmpty(signatureStyles))
			appendStyle(sb, SIGNATURE_STYLE_ID, signatureStyles, false);
		appendStyle(sb, MailCssProvider.SendCssId, styles, false);
		sb.Append("</head>");

		if (template != null)
		{
			sb.Append("<body style=\"").Append(WebUtility.HtmlEncode(template.GetBodyBackgroundStyles())).Append("\">");
			sb.Append("<div style=\"").Append(WebUtility.HtmlEncode(template.GetBodyStylesWithoutBackground())).Append("\">");
			if (!string.IsNullOrEmpty(template.Body))
				sb.Append(template.Body);
		}
		else
		{
			sb.Append("<body>");
		}

		if (!string.IsNullOrEmpty(bodyHtml))
			sb.Append(bodyHtml);
		else if (string.IsNullOrEmpty(template?.Body))
			sb.Append("<div><br/></div>\r\n");

		if (TryGetSignatureCode(signature, signatureDivId, out var lines, appendEmSignature))
		{
			sb.Append("<div><br/></div>");
			sb.Append("<div id='").Append(SIGNATURE_TAG_ID).Append("' spellcheck='false' style='clear:both'>");
			foreach (var line in lines)
				sb.Append(line);
			sb.Append("</div>");
		}
		sb.Append("<div><br/></div>\r\n");

		if (template != null)
			sb.Append("</div>");
		sb.Append("</body></html>");

		return new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString()));
	}

	private static void appendStyle(StringBuilder sb, string id, string css, bool cleanup)
	{
		sb.Append("<style id=\"").Append(id).Append("\" type=\"text/css\"").Append(cleanup ? " cleanup=\"true\"" : string.Empty).Append('>');
		sb.Append(css);
		sb.Append("</style>");
	}

	/// <summary>
	/// The HTML of the signature (and of the program's own signature line when
	/// <paramref name="appendEmSignature"/> is set), inside a div of <paramref name="signatureDivId"/>
	/// when one is given; false when there is nothing to write.
	/// </summary>
	public static bool TryGetSignatureCode(Snippet? signature, string signatureDivId, out IReadOnlyList<string> lines, bool appendEmSignature)
	{
		string? code = BaseSnippetList.GetSignatureCode(signature, appendEmSignature ? RenriVel.Resources.UI.Mail.EmSignature : null, signatureDivId);
		lines = string.IsNullOrEmpty(code) ? Array.Empty<string>() : new[] { code! };
		return lines.Count > 0;
	}

	/// <summary>
	/// How much of the original a response takes, as the settings say for replies and for
	/// forwards; other responses leave it undetermined.
	/// </summary>
	public static ReplyForwardStyle GetReplyOrForwardStyle(RenriVel.Settings.Settings settings, SendResponseType responseType)
	{
		switch (responseType)
		{
			case SendResponseType.Reply:
			case SendResponseType.ReplyAll:
				return settings.OriginalMessageOnReplyStyleOptions switch
				{
					OriginalMessageOnReplyStyle.DoNotIncludeOriginal => ReplyForwardStyle.DoNotIncludeOriginal,
					OriginalMessageOnReplyStyle.IncludeOriginal => ReplyForwardStyle.IncludeOriginal,
					OriginalMessageOnReplyStyle.IncludeOriginalAndIndent => ReplyForwardStyle.IncludeOriginalAndIndent,
					OriginalMessageOnReplyStyle.Attach => ReplyForwardStyle.Attach,
					_ => ReplyForwardStyle.Undetermined
				};
			case SendResponseType.Forward:
				return settings.OriginalMessageOnForwardStyleOptions switch
				{
					OriginalMessageOnForwardStyle.IncludeOriginal => ReplyForwardStyle.IncludeOriginal,
					OriginalMessageOnForwardStyle.IncludeOriginalAndIndent => ReplyForwardStyle.IncludeOriginalAndIndent,
					OriginalMessageOnForwardStyle.Attach => ReplyForwardStyle.Attach,
					_ => ReplyForwardStyle.Undetermined
				};
			default:
				return ReplyForwardStyle.Undetermined;
		}
	}

	/// <summary>
	/// The references of a reply: those of the original followed by the original's own id.
	/// </summary>
	public static MessageIdCollection GetReplyReferences(IMailEnvelope originalEnvelope)
	{
		var references = new MessageIdCollection();
		if (originalEnvelope.References != null)
		{
			foreach (var reference in originalEnvelope.References)
				references.Add(reference);
		}
		else if (originalEnvelope.InReplyTo != null && originalEnvelope.InReplyTo.Count == 1)
		{
			references.Add(originalEnvelope.InReplyTo[0]);
		}

		if (!string.IsNullOrEmpty((string)originalEnvelope.MessageId!))
			references.Add(originalEnvelope.MessageId!);
		return references;
	}

	/// <summary>
	/// The account and address a message is written from. A draft or a message sent again keeps
	/// its sender; a response is written from the account owning an address the original was sent
	/// to. Otherwise the given account, or the default one, with its first address.
	/// </summary>
	public static void DetectAccountAndAddress(IMail? originalMail, SendResponseType responseType, AccountManager accountManager, RenriVel.Settings.Settings settings,
		ref MailAccount? mailAccount, out MailAddress? detectedMailAddress)
	{
		detectedMailAddress = null;
		if (originalMail != null)
		{
			IEnumerable<MailAddress> candidates = responseType is SendResponseType.Draft or SendResponseType.Resend
				? new[] { originalMail.Envelope.From }
				: originalMail.Envelope.To.Concat(originalMail.Envelope.CC).Concat(originalMail.Envelope.Bcc);

			var accounts = accountManager.Accounts.OfType<MailAccount>().ToList();
			if (mailAccount != null)
				accounts.Insert(0, mailAccount);

			foreach (var candidate in candidates.Where(c => c != null))
			{
				foreach (var account in accounts)
				{
					var identity = account.Identities.FirstOrDefault(i => i.EqualAddress(candidate));
					if (identity != null)
					{
						mailAccount = account;
						detectedMailAddress = identity;
						return;
					}
				}
			}
		}

		mailAccount ??= accountManager.DefaultLocalAccount;
		detectedMailAddress = mailAccount?.Identities.FirstOrDefault();
	}
}
