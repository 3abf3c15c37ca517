/*
 * Converts Teams message content between HTML forms and builds readable text for chat events.
 * HtmlToMarkdown walks an HTML string with an SGML reader and keeps a small set of formatting
 * tags. It turns mention links into at tags and records each mention in a dictionary owned by the
 * caller. ParseMessageBody goes the other way for a Graph ChatMessage: it writes an optional
 * quoted-reply block and subject, then re-emits the body HTML with attributes encoded and pulls
 * out images hosted on Graph. GetSystemMessageText maps event details to localized sentences; it
 * and ParseMessageBody read the account's chat and contact folders, while the static helpers share
 * no state.
 */
using System.Collections.Specialized;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Xml;
using Microsoft.Graph.Models;
using Sgml;
using RenriVel.Protocols.Teams.Resources;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Utils.Text;
using static RenriVel.HtmlConversion.HtmlConversion;
using HttpUtility = System.Web.HttpUtility;

namespace RenriVel.Protocols.Teams;

class MessageTextFormatter
{
	/// <summary>
	/// Gives access to the stored chat messages, the contacts and the signed-in user's UserUin; the
	/// instance methods that resolve names, times or mention_me use it.
	/// </summary>
	private readonly TeamsAccount account;

	public MessageTextFormatter(TeamsAccount account)
	{
		this.account = account;
	}

	/// <summary>
	/// The mentions dictionary is read and also filled in: unknown mention targets are added, and
	/// each known entry's Text is replaced with the visible link text. On null or empty input it
	/// returns an empty string and leaves the dictionary untouched.
	/// </summary>
	public static string HtmlToMarkdown(string html, Dictionary<string, ChatMention> mentions)
	{
		if (string.IsNullOrEmpty(html))
		{
			return string.Empty;
		}

		StringBuilder sb = StringBuilderCache.Acquire(html.Length);

		using SgmlReader reader = new();
		using StringReader sr = new(html);
		reader.InputStream = sr;
		reader.DocType = "HTML";

		// isMention is true while the reader is inside a mention link, so the closing anchor emits
		// </at> instead of </a>, and text inside it updates the mention.
		bool isMention = false;
		ChatMention? currentMention = null;
		while (reader.Read())
		{
			// Only elements, end elements, text and whitespace are handled. Tags not matched below
			// (span, p, etc.) are dropped, but the text inside them is still copied.
			if (reader.NodeType is XmlNodeType.Element or XmlNodeType.Text or XmlNodeType.Whitespace or XmlNodeType.EndElement)
			{
				// A br is written once for its start tag. A div start becomes a newline, and its
				// end tag is ignored.
				if (reader.Name == "br" &&
				    reader.NodeType == XmlNodeType.Element)
				{
					sb.Append("<br>");
				}
				else if (reader.NodeType == XmlNodeType.Element &&
				         reader.Name == "div")
				{
					sb.Append(Environment.NewLine);
				}
				else if (reader.Name is "b" or "i" or "u" or "s" or "strike")
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						sb.Append($"<{reader.Name}>");
					}
					else if (reader.NodeType == XmlNodeType.EndElement)
					{
						sb.Append($"</{reader.Name}>");
					}
				}
				else if (reader.Name == "a")
				{
					// The href is read for start and end anchors alike. On an end tag it is
					// usually null, so isUrl is false there and the branches fall through to the
					// plain </a> case.
					string href = reader.GetAttribute("href");
					bool isUrl = Uri.TryCreate(href, UriKind.Absolute, out Uri uri);

					// This check comes before the scheme test, so the closing tag of a mention is
					// recognized even though it carries no href.
					if (isMention &&
					    reader.NodeType == XmlNodeType.EndElement)
					{
						sb.Append("</at>");
						isMention = false;
						currentMention = null;
					}
					else if (isUrl &&
					         uri.Scheme is "mentionuser" or "mentionchannel")
					{
						// A mention not yet in the dictionary gets Id equal to the current count.
						// For example, with two entries already present, the new one gets Id 2 and
						// its uid as key, so each at id stays unique within this call.
						string uid = GetMentionUid(uri);
						if (!mentions.TryGetValue(uid, out currentMention))
						{
							currentMention = new ChatMention(mentions.Count, uid, "", -1);
							mentions.Add(currentMention.Uin, currentMention);
						}

						// currentMention is non-null here in both branches: it is either found by
						// TryGetValue or newly created.
						sb.Append($"<at id=\"{currentMention.Id}\">");
						isMention = true;
					}
					else if (reader.NodeType == XmlNodeType.Element)
					{
						sb.Append($"<a href='{HttpUtility.HtmlEncode(href)}'>");
					}
					else if (reader.NodeType == XmlNodeType.EndElement)
					{
						sb.Append("</a>");
					}
				}
				else if (reader.Name is "ul" or "ol" or "li")
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						sb.Append($"<{reader.Name}>");
					}
					else if (reader.NodeType == XmlNodeType.EndElement)
					{
						sb.Append($"</{reader.Name}>");
					}
				}
				else if (reader.Name == "img")
				{
					string src = reader.GetAttribute("src");
					if (src is not null)
					{
						// Images whose src uses the img scheme are skipped entirely, so neither a
						// tag nor any text is emitted for them.
						if (new Uri(src).Scheme == "img")
						{
							// Skipping so we don't get text of the image
							continue;
						}

						sb.Append($"<img src=\"{HttpUtility.HtmlEncode(src)}\" />");
					}
				}
				else if (reader.NodeType is XmlNodeType.Text or XmlNodeType.Whitespace)
				{
					// Text is escaped before output, but whitespace is copied as is; the unescaped
					// reader.Value is what gets stored as the mention text.
					string text = reader.NodeType == XmlNodeType.Whitespace ? reader.Value : reader.Value.HtmlEscape();
					sb.Append(text);

					// Each text node inside a mention replaces the stored Text, so if the link
					// holds several text nodes, the last one wins. The record is copied with a
					// with expression, so the dictionary entry is written back explicitly.
					if (currentMention is not null && isMention)
					{
						// Graph API provides stripped value
						// we're gonna sync it to preserve the value
						currentMention = currentMention with
						{
							Text = reader.Value
						};
						mentions[currentMention.Uin] = currentMention;
					}
				}
			}
		}

		return sb.GetStringAndRelease();
	}

	private static string GetMentionUid(Uri uri)
	{
		NameValueCollection queryCollection = HttpUtility.ParseQueryString(uri.Query);

		return queryCollection["uin"] ?? queryCollection["contactId"] ?? uri.Host.ToUpper();
	}

	/// <summary>
	/// The answer comes from SgmlReader.IsHtml once the string is set as its input with the HTML
	/// doctype; no nodes are read first.
	/// </summary>
	public static bool IsHtml(string text)
	{
		using SgmlReader reader = new();
		using StringReader sr = new(text);
		reader.InputStream = sr;
		reader.DocType = "HTML";
		return reader.IsHtml;
	}

	/// <summary>
	/// The output is an HTML fragment: a quote block, then a subject heading, then the body.
	/// Graph-hosted image URLs are returned in images rather than placed in the HTML. images is
	/// always assigned, as an empty list at minimum, even when the body is null.
	/// </summary>
	public string ParseMessageBody(ChatMessage message, out List<string> images)
	{
		images = [];

		if (message.Body?.Content is null)
		{
			return string.Empty;
		}

		// The quote block is built only when a messageReference attachment deserializes and names
		// a sender id. The referenced message is looked up in the local chat store by its id.
		MessageReference? reference = GetMessageReference(message);
		StringBuilder sb = StringBuilderCache.Acquire(message.Body.Content.Length);
		string? senderId = reference?.messageSender?.user?.id;
		string referenceId = reference?.messageId ?? "";
		if (reference is not null &&
		    !string.IsNullOrEmpty(senderId))
		{

			IMMessage? item = account.ChatFolder.ChatMessageItems.FindItemByUniqueId(referenceId, false);
			string fullTime = "";
			if (item is not null)
			{
				// The round-trip "o" format goes into the fulltime attribute, while the div text
				// uses the default culture format of the same time.
				string fullTimeReadable = item.Time.ToString("o");

				string time = item.Time.ToString();
				fullTime = $"<div fulltime=\"{fullTimeReadable}\" class=\"hidden_time hidden time tooltip\" onmouseover=\"onMenuTooltipShow(this, '{fullTime}')\" onmouseleave=\"onMenuTooltipHide(this)\">{time}</div>";
			}

			// The sender id appears both as an HTML attribute and inside a JavaScript string in an
			// event handler. The script copy is JavaScript-encoded first and then HTML-encoded,
			// because it sits inside an attribute.
			string senderAttr = HttpUtility.HtmlEncode(senderId);
			string senderScript = HttpUtility.HtmlEncode(JavaScriptEncoder.Default.Encode(senderId));
			string displayName = HttpUtility.HtmlEncode(reference.messageSender?.user?.displayName);
			string preview = HttpUtility.HtmlEncode(reference.messagePreview);
			sb.Append($"<div class=\"block\" style=\"border-left-color: #D0D0D0;\">\r\n\t<span style=\"display:inline-block;\">\r\n\t\t<a href=\"contact://{senderAttr}\" class=\"tooltip\" contact=\"{senderAttr}\" onmouseover=\"onContactHover(this, '{senderScript}')\" onmouseleave=\"onContactLeave(this)\">{displayName}</a>\r\n\t\t{fullTime}\r\n\t</span>\r\n\t<br>\r\n\t<div style=\"padding-left: 4px;\">{preview}</div>\r\n</div>");
		}

		if (!string.IsNullOrEmpty(message.Subject))
		{
			sb.Append($"<h1>{HttpUtility.HtmlEncode(message.Subject)}</h1>");
		}

		// Plain-text bodies skip SGML parsing: they are converted with MakePlainText(true) and
		// returned right after any quote block and subject.
		if (message.Body.ContentType == BodyType.Text)
		{
			sb.Append(message.Body.Content.MakePlainText(true));
			return sb.GetStringAndRelease();
		}

		using SgmlReader reader = new();
		using StringReader sr = new(message.Body.Content);
		reader.InputStream = sr;
		reader.DocType = "HTML";

		while (reader.Read())
		{
			// The is pattern binds before &&, so this reads as (node kind matches) and (name is
			// not html), which drops the html wrapper tags the SGML reader produces.
			if (reader.NodeType is XmlNodeType.Element or XmlNodeType.Text or XmlNodeType.Whitespace or XmlNodeType.EndElement &&
			    reader.Name != "html")
			{
				if (reader.Name == "at")
				{
					AppendMention(message, sb, reader, account.UserUin);
				}
				else if (reader.Name == "emoji")
				{
					// Emoji elements are replaced by their alt text only; their inner content is
					// still visited as normal text nodes, and their end tag matches this branch
					// and adds nothing.
					if (reader.NodeType == XmlNodeType.Element)
					{
						string title = reader.GetAttribute("alt");
						if (!string.IsNullOrEmpty(title))
						{
							sb.Append(title);
						}
					}
				}
				else if (reader.Name == "img")
				{
					string? uri = reader.GetAttribute("src");
					// Images not on graph.microsoft.com are copied into the HTML with all
					// attributes. Graph ones are only collected, since fetching them needs an API
					// key.
					if (string.IsNullOrEmpty(uri) || !IsGraphImageUri(uri))
					{
						AppendElement(sb, reader);
					}
					else
					{
						images.Add(uri);
					}
				}
				else if (reader.NodeType == XmlNodeType.Element)
				{
					AppendElement(sb, reader);
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					sb.Append($"</{reader.Name}>");
				}
				else if (reader.NodeType == XmlNodeType.Whitespace)
				{
					sb.Append(reader.Value);
				}
				else
				{
					// Remaining nodes are text, so their value is HTML-encoded. Whitespace above
					// is copied raw to keep spacing.
					sb.Append(HttpUtility.HtmlEncode(reader.Value));
				}
			}
		}

		return sb.GetStringAndRelease();
	}

	private static bool IsGraphImageUri(string imageUri)
	{
		// Graph API requires api key
		return Uri.TryCreate(imageUri, UriKind.Absolute, out Uri? uri) &&
		       uri.Host.Equals("graph.microsoft.com", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// The at tag's numeric id attribute is matched against message.Mentions by Id. If the id does
	/// not parse or no mention matches, no opening anchor is written, yet the end tag still writes
	/// &lt;/a&gt;.
	/// </summary>
	private static void AppendMention(ChatMessage message, StringBuilder sb, SgmlReader reader, string currentUserId)
	{
		if (reader.NodeType == XmlNodeType.Element)
		{
			if (int.TryParse(reader.GetAttribute("id"), out int id))
			{
				ChatMessageMention? mention = message.Mentions?.FirstOrDefault(m => m.Id == id);
				if (mention is not null)
				{
					// A conversation id is preferred over a user id. A mention with no User is
					// treated as a channel mention, getting the em-channel class and the
					// mentionchannel scheme.
					string? mentionId = mention.Mentioned?.Conversation?.Id ?? mention.Mentioned?.User?.Id;
					// mention_me is chosen when the resolved id equals the caller-supplied current
					// user id; ParseMessageBody passes account.UserUin.
					string mention_type = mentionId == currentUserId ? "mention_me" : "mention";
					bool isChannel = mention.Mentioned?.User is null;

					string em_type = isChannel ? "em-channel" : "em-mention";
					string href = isChannel ? "mentionchannel" : "mentionuser";

					string mentionAttr = HttpUtility.HtmlEncode(mentionId);
					sb.Append($"<a class=\"{em_type} {mention_type}\" href=\"{href}://teams?contactId={mentionAttr}\" contact=\"{mentionAttr}\">");
				}
			}
		}
		else if (reader.NodeType == XmlNodeType.EndElement)
		{
			sb.Append("</a>");
		}
	}

	/// <summary>
	/// Writes the start tag with every attribute, values HTML-encoded, and leaves the reader on the
	/// last attribute. Tags are always closed with a plain &gt;, so void elements such as img come
	/// out without a self-closing slash.
	/// </summary>
	private static void AppendElement(StringBuilder sb, SgmlReader reader)
	{
		sb.Append("<" + reader.Name);

		while (reader.MoveToNextAttribute())
		{
			sb.Append($" {reader.Name}=\"{HttpUtility.HtmlEncode(reader.Value)}\"");
		}

		sb.Append(">");
	}

	/// <summary>
	/// Returns null for any event detail type not listed, and for messages with no event detail.
	/// Names come from the local contacts, so an unknown initiator becomes an empty string in the
	/// sentence.
	/// </summary>
	public string? GetSystemMessageText(ChatMessage message)
	{
		switch (message.EventDetail)
		{
			case CallEndedEventMessageDetail:
				return Teams_base.CallEnded;
			case CallRecordingEventMessageDetail callRecordingDetail:
			{
				string who = GetDisplayName(callRecordingDetail.Initiator);
				return string.Format(Teams_base.CallRecording, who);
			}
			case CallStartedEventMessageDetail callStartedDetail:
			{
				string who = GetDisplayName(callStartedDetail.Initiator);
				return string.Format(Teams_base.CallStarted, who);
			}
			case CallTranscriptEventMessageDetail:
				return Teams_base.CallTranscription;
			case ChannelAddedEventMessageDetail channelAddedDetail:
			{
				return string.Format(Teams_base.ChannelCreated, channelAddedDetail.ChannelDisplayName);
			}
			case ChannelDeletedEventMessageDetail channelDeletedDetail:
			{
				return string.Format(Teams_base.ChannelDeleted, channelDeletedDetail.ChannelDisplayName);
			}
			case ChannelDescriptionUpdatedEventMessageDetail channelDescription:
			{
				if (!string.IsNullOrEmpty(channelDescription.ChannelDescription))
				{
					return string.Format(Teams_base.ChannelDescriptionChanged, channelDescription.ChannelDescription);
				}

				return Teams_base.ChannelDescriptionRemoved;
			}
			case ChannelRenamedEventMessageDetail channelRenamedDetail:
			{
				return string.Format(Teams_base.ChannelNameChanged, channelRenamedDetail.ChannelDisplayName);
			}
			case ChannelSetAsFavoriteByDefaultEventMessageDetail setAsFavorite:
			{
				string who = GetDisplayName(setAsFavorite.Initiator);
				return string.Format(Teams_base.ChannelSetAsFavorite, who);
			}
			case ChannelUnsetAsFavoriteByDefaultEventMessageDetail unsetAsFavorite:
			{
				string who = GetDisplayName(unsetAsFavorite.Initiator);
				return string.Format(Teams_base.ChannelUnsetAsFavorite, who);
			}
			case ChatRenamedEventMessageDetail chatRenamedDetail:
			{
				if (!string.IsNullOrEmpty(chatRenamedDetail.ChatDisplayName))
				{
					return string.Format(Teams_base.GroupNameChanged, chatRenamedDetail.ChatDisplayName);
				}

				return Teams_base.GroupNameRemoved;
			}
			case ConversationMemberRoleUpdatedEventMessageDetail konversationMemberRoleEventDetail:
			{
				string who = GetDisplayName(konversationMemberRoleEventDetail.Initiator);
				return string.Format(Teams_base.MemberRoleUpdated, who, string.Join(", ", konversationMemberRoleEventDetail.ConversationMemberRoles ?? []));
			}
			case MeetingPolicyUpdatedEventMessageDetail meetingPolicyUpdatedDetail:
			{
				string who = GetDisplayName(meetingPolicyUpdatedDetail.Initiator);
				return string.Format(Teams_base.MeetingPolicyUpdated, who);
			}
			case MembersAddedEventMessageDetail memberAddedDetail:
			{
				// Members not found in the contacts are dropped. With three found, A, B and C, the
				// result is MemberAddedMember formatted with A and "B, C". With one found,
				// MemberAdded is used, and with none the generic NewMemberAdded text.
				List<ContactItem> members = new(memberAddedDetail.Members?.Count ?? 0);
				foreach (TeamworkUserIdentity u in memberAddedDetail.Members ?? [])
				{
					ContactItem? item = account.ContactsFolder.ContactItems.FindItemByUniqueId(u?.Id ?? string.Empty);
					if (item is not null)
					{
						members.Add(item);
					}
				}

				if (members.Count > 1)
				{
					return string.Format(Teams_base.MemberAddedMember, members.First().FileAs, string.Join(", ", members.Skip(1).Select(u => u.FileAs)));
				}

				if (members.Count == 1)
				{
					return string.Format(Teams_base.MemberAdded, members.First().FileAs);
				}

				return Teams_base.NewMemberAdded;
			}
			case MembersDeletedEventMessageDetail memberDeletedDetail:
			{
				// Same counting rule as for added members: more than one found uses the first plus
				// a comma list, one uses the single form, and none uses SomeMemberRemoved.
				List<ContactItem> members = new(memberDeletedDetail.Members?.Count ?? 0);
				foreach (TeamworkUserIdentity u in memberDeletedDetail.Members ?? [])
				{
					ContactItem? item = account.ContactsFolder.ContactItems.FindItemByUniqueId(u?.Id ?? string.Empty);
					if (item is not null)
					{
						members.Add(item);
					}
				}

				if (members.Count > 1)
				{
					return string.Format(Teams_base.MemberRemovedMember, members.First().FileAs, string.Join(", ", members.Skip(1).Select(u => u.FileAs)));
				}

				if (members.Count == 1)
				{
					return string.Format(Teams_base.MemberRemoved, members.First().FileAs);
				}

				return Teams_base.SomeMemberRemoved;
			}
			case MembersJoinedEventMessageDetail memberJoinedDetail:
			{
				// Unlike the added or removed cases, there is no count check: names found are
				// joined, and with none the format argument is an empty string.
				List<string> members = new();
				foreach (TeamworkUserIdentity u in memberJoinedDetail.Members ?? [])
				{
					ContactItem? item = account.ContactsFolder.ContactItems.FindItemByUniqueId(u.Id ?? string.Empty);
					if (item is not null)
					{
						members.Add(item.FileAs);
					}
				}

				return string.Format(Teams_base.MembersJoinedGroup, string.Join(", ", members));
			}
			case MembersLeftEventMessageDetail memberLeftDetail:
			{
				// As for joined members, contacts not found are skipped and an empty list yields
				// an empty name list in the sentence.
				List<string> members = new();
				foreach (TeamworkUserIdentity u in memberLeftDetail.Members ?? [])
				{
					ContactItem? item = account.ContactsFolder.ContactItems.FindItemByUniqueId(u.Id ?? string.Empty);
					if (item is not null)
					{
						members.Add(item.FileAs);
					}
				}

				return string.Format(Teams_base.MembersLeftGroup, string.Join(", ", members));
			}
			case MessagePinnedEventMessageDetail messagePinnedDetail:
			{
				string who = GetDisplayName(messagePinnedDetail.Initiator);
				return string.Format(Teams_base.MessagePinned, who);
			}
			case MessageUnpinnedEventMessageDetail messageUnpinnedDetail:
			{
				string who = GetDisplayName(messageUnpinnedDetail.Initiator);
				return string.Format(Teams_base.MessageUnpinned, who);
			}
			case TabUpdatedEventMessageDetail tabUpdatedDetail:
			{
				string who = GetDisplayName(tabUpdatedDetail.Initiator);
				return string.Format(Teams_base.TabUpdated, who);
			}
			case TeamArchivedEventMessageDetail teamArchivedDetail:
			{
				string who = GetDisplayName(teamArchivedDetail.Initiator);
				return string.Format(Teams_base.TeamArchived, who);
			}
			case TeamCreatedEventMessageDetail teamCreatedDetail:
			{
				string who = GetDisplayName(teamCreatedDetail.Initiator);
				return string.Format(Teams_base.TeamCreated, who);
			}
			case TeamDescriptionUpdatedEventMessageDetail teamDescriptionUpdatedDetail:
			{
				if (!string.IsNullOrEmpty(teamDescriptionUpdatedDetail.TeamDescription))
				{
					return string.Format(Teams_base.TeamDescriptionChanged, teamDescriptionUpdatedDetail.TeamDescription);
				}

				return Teams_base.TeamDescriptionRemoved;
			}
			case TeamJoiningDisabledEventMessageDetail teamJoiningDisabled:
			{
				string who = GetDisplayName(teamJoiningDisabled.Initiator);
				return string.Format(Teams_base.TeamJoiningDisabled, who);
			}
			case TeamJoiningEnabledEventMessageDetail teamJoiningEnabled:
			{
				string who = GetDisplayName(teamJoiningEnabled.Initiator);
				return string.Format(Teams_base.TeamJoiningEnabled, who);
			}
			case TeamRenamedEventMessageDetail teamRenamedDetail:
			{
				return string.Format(Teams_base.TeamNameChanged, teamRenamedDetail.TeamDisplayName);
			}
			case TeamsAppInstalledEventMessageDetail teamsAppInstalledDetail:
			{
				string who = GetDisplayName(teamsAppInstalledDetail.Initiator);
				return string.Format(Teams_base.AppInstalled, who, teamsAppInstalledDetail.TeamsAppDisplayName);
			}
			case TeamsAppRemovedEventMessageDetail teamsAppRemovedDetail:
			{
				string who = GetDisplayName(teamsAppRemovedDetail.Initiator);
				return string.Format(Teams_base.AppUninstalled, who, teamsAppRemovedDetail.TeamsAppDisplayName);
			}
			case TeamsAppUpgradedEventMessageDetail teamsAppUpgradedDetail:
			{
				string who = GetDisplayName(teamsAppUpgradedDetail.Initiator);
				return string.Format(Teams_base.AppUpgraded, who, teamsAppUpgradedDetail.TeamsAppDisplayName);
			}
			case TeamUnarchivedEventMessageDetail teamUnarchivedDetail:
			{
				string who = GetDisplayName(teamUnarchivedDetail.Initiator);
				return string.Format(Teams_base.TeamUnarchived, who);
			}
		}

		return null;
	}

	/// <summary>
	/// Uses the first attachment whose content type is messageReference. Its JSON content is
	/// deserialized only when both Id and Content are present; otherwise the result is null.
	/// </summary>
	private static MessageReference? GetMessageReference(ChatMessage item)
	{
		ChatMessageAttachment? reference = item.Attachments?.FirstOrDefault(att => att.ContentType == "messageReference");
		if (reference is null)
		{
			return null;
		}

		string? id = reference.Id;
		string? content = reference.Content;
		if (id is not null &&
		    content is not null)
		{
			return JsonSerializer.Deserialize(content, TeamsJsonSourceGenerationContext.Default.MessageReference);
		}

		return null;
	}

	/// <summary>
	/// Uses the user id, falling back to the application id, and returns the contact's FileAs. A
	/// null identity set, missing ids or an unknown contact all give an empty string.
	/// </summary>
	private string GetDisplayName(IdentitySet identitySet)
	{
		string id = identitySet?.User?.Id ?? identitySet?.Application?.Id ?? string.Empty;
		return account.ContactsFolder.ContactItems.FindItemByUniqueId(id)?.FileAs ?? string.Empty;
	}

	/// <summary>
	/// Target of the messageReference attachment JSON. The lowercase property names are the keys
	/// the deserializer in GetMessageReference fills; only messageId, messagePreview and the
	/// sender's id and displayName are read in this class.
	/// </summary>
	public class MessageReference
	{
		public string? messageId { get; set; }
		public string? messagePreview { get; set; }
		public MessageSender? messageSender { get; set; }

		public class MessageSender
		{
			public string? application { get; set; }
			public string? device { get; set; }
			public Sender? user { get; set; }
		}

		public class Sender
		{
			public string? userIdentityType { get; set; }
			public string? tenantId { get; set; }
			public string? id { get; set; }
			public string? displayName { get; set; }
		}
	}
}
