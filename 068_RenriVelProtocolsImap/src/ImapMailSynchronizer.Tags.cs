using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenriVel.Imap.Base;
using RenriVel.Storage;
using RenriVel.Storage.Mail;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Converts local tags to the server's labels or keywords and back. Gmail keeps tags as labels
/// (system labels start with a backslash and stand for flags); other servers keep them as IMAP
/// keywords, where a space is written as '_' and other characters in modified UTF-7.
/// </summary>
internal partial class ImapMailSynchronizer
{
	// The flags a FETCH reply of the server may set or clear on a local item.
	private const MailFlags MailItemAdjustableFlags = MailFlags.MaskServerSupported | MailFlags.Important | MailFlags.OwnLabels | MailFlags.Snoozed | MailFlags.Notify;

	// The IMAP system flags (\Seen, \Flagged, \Answered, \Deleted, \Draft), which a STORE is taken to have set.
	private const MailFlags OptimisticSystemFlags = MailFlags.HasBeenRead | MailFlags.Flagged | MailFlags.RepliedTo | MailFlags.Deleted | MailFlags.Draft;

	// An annotation value as a quoted string; no value clears it with an empty string.
	private static string FormatAnnotationValue(string? value) => "\"" + (value ?? string.Empty) + "\"";

	private static List<string> AdjustIncomingGmailLabels(IEnumerable<string> labels)
	{
		return labels.Where(l => !string.IsNullOrEmpty(l) && l[0] != '\\').ToList();
	}

	private static List<string> AdjustIncomingSimpleTags(IEnumerable<string> keywords)
	{
		return keywords.Where(k => !string.IsNullOrEmpty(k) && k[0] != '\\' && k[0] != '$')
			.Select(k => WTF7Encoding.Instance.GetString(Encoding.ASCII.GetBytes(k.Replace('_', ' '))))
			.ToList();
	}

	// IceWarp keeps tags as keywords in the same form as the simple custom tags.
	private static List<string> AdjustIncomingIceWarpTags(IEnumerable<string> keywords) => AdjustIncomingSimpleTags(keywords);

	private static string? AdjustOutgoingGmailLabel(string tag)
	{
		return string.IsNullOrEmpty(tag) ? null : tag;
	}

	private static IEnumerable<string> AdjustOutgoingGmailLabels(MailFlags flags, IEnumerable<string> tags)
	{
		if ((flags & MailFlags.Draft) != 0)
			yield return "\\Draft";
		if ((flags & MailFlags.Flagged) != 0)
			yield return "\\Starred";
		foreach (var tag in tags)
		{
			if (AdjustOutgoingGmailLabel(tag) is string label)
				yield return label;
		}
	}

	private static string AdjustOutgoingSimpleTag(string tag)
	{
		return Encoding.ASCII.GetString(WTF7Encoding.Instance.GetBytes(tag)).Replace(' ', '_');
	}

	private static IEnumerable<string> AdjustOutgoingSimpleTags(IEnumerable<string> tags) => tags.Select(AdjustOutgoingSimpleTag);

	private static string AdjustOutgoingIceWarpTag(string tag) => AdjustOutgoingSimpleTag(tag);

	private static IEnumerable<string> AdjustOutgoingIceWarpTags(IEnumerable<string> tags) => tags.Select(AdjustOutgoingIceWarpTag);
}
