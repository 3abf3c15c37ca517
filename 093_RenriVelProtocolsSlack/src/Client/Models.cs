/*
 * Declares plain property classes that mirror the JSON of Slack Web API responses, real-time
 * events and one outgoing message body. It ends with a source-generated System.Text.Json context
 * that supplies serialization metadata for them. The response wrappers are named Rootobject and
 * derive from SlackRoot or SlackRootWithPage. They reuse shared shapes such as
 * SlackCommunicationHistory.Message, File and Comment, so changing one of those shapes changes
 * every response and event that embeds it. No member holds logic: all behaviour comes from the
 * serializer, which binds JSON keys to the property names exactly as written, which is why the
 * names are snake_case.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.IM;

namespace RenriVel.Protocols.Slack.Client
{
	/// <summary>
	/// Holds a subscription flag and a do-not-disturb map read with string keys and string values;
	/// a JSON number or object as a value in dnd makes deserialization throw, because no converter
	/// turns it into a string.
	/// </summary>
	public class Subscription
	{
		public bool active { get; set; }

		public Dictionary<string, string> dnd { get; set; }
	}

	/// <summary>
	/// Embedded in SlackDndEvent. The two timestamp fields are int, so they need bare JSON numbers
	/// within Int32 range; a quoted number or an explicit null throws, since the context's options
	/// do not enable reading numbers from strings.
	/// </summary>
	public class DndStatus
	{
		public bool dnd_enabled { get; set; }

		public int next_dnd_start_ts { get; set; }

		public int next_dnd_end_ts { get; set; }

		public bool snooze_enabled { get; set; }
	}

	
	/// <summary>
	/// Groups the shapes of a bot lookup; Bot.icons is typed string, so that key must hold a JSON
	/// string or null, while Icons is a separate object shape the context registers on its own as
	/// BotInfoIcons.
	/// </summary>
	public class SlackBotInfo
	{
		public class Bot
		{
			public string id { get; set; }
	
			public string name { get; set; }
	
			public bool deleted { get; set; }
	
			public string icons { get; set; }
		}
	
		/// <summary>
		/// Like every Rootobject in this file, it declares requestId itself; the key binds only
		/// from the exact camelCase name requestId.
		/// </summary>
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public bool hasCustomIcon { get; set; }
	
			public Bot bot { get; set; }
		}
		
		public class Icons
		{
			public string image_36 { get; set; }
	
			public string image_48 { get; set; }
	
			public string image_72 { get; set; }
		}
	}

	/// <summary>
	/// Channel listing response: Value wraps the channels array together with count and
	/// response_metadata, so callers reach a channel through value.channels, not directly from the
	/// root.
	/// </summary>
	public class SlackChannel
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public Value value { get; set; }
		}
		
		/// <summary>
		/// Registered on the context as ChannelListChannel, because several types in this file
		/// share the simple name Channel.
		/// </summary>
		public class Channel
		{
			public string id { get; set; }
	
			public string topic { get; set; }
	
			public string type { get; set; }
	
			public string name { get; set; }
	
			/// <summary>
			/// Timestamp properties are read and written through TimestampJsonConverter, which the
			/// context's options register for every Timestamp it handles.
			/// </summary>
			public Timestamp created { get; set; }
	
			public bool is_staffed { get; set; }
	
			public bool is_public { get; set; }
	
			public bool is_channel { get; set; }
	
			public bool is_private { get; set; }
	
			public bool is_im { get; set; }
	
			/// <summary>
			/// A missing num_members key leaves 0; is_num_members_disabled is a separate key and is
			/// not derived from this value.
			/// </summary>
			public int num_members { get; set; }
	
			public bool is_archived { get; set; }
	
			public bool is_secondary_shared { get; set; }
	
			public bool is_subscribed { get; set; }
	
			public bool is_personal { get; set; }
	
			public bool is_num_members_disabled { get; set; }
		}
		
		public class Value
		{
			public Channel[] channels { get; set; }
	
			public int count { get; set; }
	
			public ResponseMetadata response_metadata { get; set; }
		}
	}

	/// <summary>
	/// Single-channel response; ChannelInfo has a different field set from SlackChannel.Channel, so
	/// JSON for one fills only the overlapping members of the other.
	/// </summary>
	public class SlackChannelInfo
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public ChannelInfo channelInfo { get; set; }
		}
		
		public class ChannelInfo
		{
			public string id { get; set; }
	
			public Timestamp created { get; set; }
	
			public string name { get; set; }
	
			public bool is_channel { get; set; }
	
			public bool is_group { get; set; }
	
			public bool is_im { get; set; }
	
			public bool is_archived { get; set; }
	
			public bool is_general { get; set; }
	
			public bool is_private { get; set; }
	
			public bool is_mpim { get; set; }
	
			public bool is_shared { get; set; }
	
			public bool is_ext_shared { get; set; }
	
			public bool is_org_shared { get; set; }
	
			/// <summary>
			/// Typed string, so the payload must carry a JSON string or null here; any other token
			/// type throws during deserialization.
			/// </summary>
			public string prev_names { get; set; }
	
			public bool name_normalized { get; set; }
	
			public bool is_pending_ext_shared { get; set; }
		}
	}

	/// <summary>
	/// Holds the message model that most other responses and events in this file reuse (Message,
	/// File, Comment, Attachment, Block, Edited, Icons, TextObject); its Rootobject adds messages
	/// and has_more on top of the paging base.
	/// </summary>
	public class SlackCommunicationHistory
	{
		public class Rootobject : SlackRootWithPage
		{
			public string requestId { get; set; }
	
			public Message[] messages { get; set; }

			public bool has_more { get; set; }
		}
		
		/// <summary>
		/// Optional counters and flags are bool? or int?, so a missing key or an explicit JSON null
		/// leaves null; plain bool members such as is_starred read a missing key as false but throw
		/// on an explicit null.
		/// </summary>
		public class Message
		{
			public string type { get; set; }
	
			public Timestamp ts { get; set; }
	
			public string user { get; set; }
	
			public string bot_id { get; set; }
	
			public string text { get; set; }
	
			public string icons { get; set; }
	
			public string client_msg_id { get; set; }
	
			public Attachment[] attachments { get; set; }
	
			public bool? is_locked { get; set; }
	
			public BotProfile bot_profile { get; set; }
	
			public string subtype { get; set; }
	
			public File file { get; set; }
	
			/// <summary>
			/// file holds a single file object and files a list; both use File and are filled
			/// independently from their own keys, so a message can have either, both or neither.
			/// </summary>
			public File[] files { get; set; }
	
			public Comment comment { get; set; }
	
			public string upload { get; set; }
	
			public string replace_original { get; set; }
	
			public string delete_original { get; set; }
	
			public bool? subscribed { get; set; }
	
			public string username { get; set; }
			
			public string team { get; set; }
	
			public bool? no_notifications { get; set; }
	
			/// <summary>
			/// A missing key leaves thread_ts, latest_reply and last_read null, which keeps
			/// threaded replies distinguishable from top-level messages that carry no thread data.
			/// </summary>
			public Timestamp? thread_ts { get; set; }
			
			/// <summary>
			/// reply_count and replies_count are distinct JSON keys; each binds only from its own
			/// name, so a payload that sends one leaves the other null.
			/// </summary>
			public int? reply_count { get; set; }
	
			public int? replies_count { get; set; }
	
			public int? reply_users_count { get; set; }
	
			public Timestamp? latest_reply { get; set; }

			public Timestamp? last_read { get; set; }

			public string channel { get; set; }

			public bool is_starred { get; set; }
	
			public string[] reply_users { get; set; }
	
			public Reaction[] reactions { get; set; }
	
			public Edited edited { get; set; }
	
			public Block[] blocks { get; set; }
	
			public TextObject edited_by { get; set; }
	
			public Icons icon { get; set; }
		}

		/// <summary>
		/// Shared file shape used by history, file info, mentions, reactions, stars, search and
		/// several file events. Thumbnail widths and heights are strings, so they bind only from
		/// JSON strings or null, while size and num_stars are int and need JSON numbers.
		/// </summary>
		public class File
		{
			public string id { get; set; }
	
			public Timestamp created { get; set; }
	
			public Timestamp timestamp { get; set; }

			public string file_access { get; set; }

			public string[] channels { get; set; }
			
			public string name { get; set; }
	
			public string title { get; set; }
	
			public string mimetype { get; set; }
	
			public string filetype { get; set; }
	
			public string pretty_type { get; set; }
	
			public string user { get; set; }
	
			public bool editable { get; set; }
	
			public int size { get; set; }
	
			public string mode { get; set; }
	
			public bool is_external { get; set; }
	
			public string external_type { get; set; }
	
			public bool is_public { get; set; }
	
			public string url_private { get; set; }
	
			public string url_private_download { get; set; }
	
			public string media_display_type { get; set; }
	
			public string thumb_64 { get; set; }
	
			public string thumb_80 { get; set; }
	
			public string thumb_360 { get; set; }
	
			public string thumb_360_w { get; set; }
	
			public string thumb_360_h { get; set; }
	
			public string thumb_360_gif { get; set; }
	
			public string thumb_480 { get; set; }
	
			public string thumb_480_w { get; set; }
	
			public string thumb_480_h { get; set; }
	
			public string thumb_720 { get; set; }
	
			public string thumb_720_w { get; set; }
	
			public string thumb_720_h { get; set; }
	
			public string thumb_800 { get; set; }
	
			public string thumb_800_w { get; set; }
	
			public string thumb_800_h { get; set; }
	
			public string thumb_960 { get; set; }
	
			public string thumb_960_w { get; set; }
	
			public string thumb_960_h { get; set; }
	
			public string thumb_1024 { get; set; }
	
			public string thumb_1024_w { get; set; }
	
			public string thumb_1024_h { get; set; }
	
			public string permalink { get; set; }
	
			public string permalink_public { get; set; }
	
			public Shares shares { get; set; }
	
			public int num_stars { get; set; }
		}
		
		/// <summary>
		/// Lists share details per visibility: _public holds entries from the JSON key public and
		/// channel holds those from the key channel.
		/// </summary>
		public class Shares
		{
			/// <summary>
			/// public is a C# keyword, so the property is named _public and this attribute maps it
			/// back; without it the serializer would look for a key literally named _public.
			/// </summary>
			[JsonPropertyName("public")]
			public List<ShareDetail> _public { get; set; }
	
			public List<ShareDetail> channel { get; set; }
		}
		
		/// <summary>
		/// A shared message copy; its blocks use the Blocks class, whose elements are nested two
		/// arrays deep, not the Block class that Message uses.
		/// </summary>
		public class Share
		{
			public string ts { get; set; }
	
			public Attachment[] attachments { get; set; }
	
			public string team { get; set; }
	
			public bool reply_broadcast { get; set; }
	
			public Blocks[] blocks { get; set; }
	
			public string user { get; set; }
	
			public string type { get; set; }
	
			public bool hidden { get; set; }
		}

		/// <summary>
		/// Profile of the bot that posted a message, reached through Message.bot_profile.
		/// </summary>
		public class BotProfile
		{
			public string id { get; set; }
	
			public string deleted { get; set; }
	
			public string app_id { get; set; }
	
			public string name { get; set; }
	
			public bool is_workflow_bot { get; set; }
		}

		/// <summary>
		/// count and users are bound independently; nothing here checks that count equals the
		/// length of users.
		/// </summary>
		public class Reaction
		{
			public string name { get; set; }
	
			public int count { get; set; }
	
			public string[] users { get; set; }
		}

		/// <summary>
		/// created and timestamp are plain int, not Timestamp, so they bypass
		/// TimestampJsonConverter and need bare JSON numbers.
		/// </summary>
		public class Comment
		{
			public string id { get; set; }
	
			public int created { get; set; }
	
			public int timestamp { get; set; }
	
			public string user { get; set; }
	
			public string comment { get; set; }
	
			public bool is_intro { get; set; }
		}

		/// <summary>
		/// ts is a string here, not Timestamp, so the raw text is kept and TimestampJsonConverter
		/// is not applied.
		/// </summary>
		public class Edited
		{
			public string user { get; set; }
	
			public string ts { get; set; }
		}
		
		/// <summary>
		/// Has no JsonPropertyName attribute, so public2 binds only to a JSON key literally named
		/// public2, not public as in Shares above.
		/// </summary>
		public class Shares2
		{
			public List<ShareDetail> public2 { get; set; }
	
			public List<ShareDetail> channel { get; set; }
		}
		
		/// <summary>
		/// Counts and ts are strings, so they bind only from JSON strings or null; a bare number
		/// throws.
		/// </summary>
		public class ShareDetail
		{
			public string reply_users_count { get; set; }
	
			public string reply_count { get; set; }
	
			public string ts { get; set; }
		}
		
		/// <summary>
		/// Declares no properties, so serializing it writes an empty JSON object and reading it
		/// skips every key.
		/// </summary>
		public class Pinned_To
		{
		}

		/// <summary>
		/// Link or rich attachment on a message. Size fields are int and need JSON numbers, while
		/// fields is a single string.
		/// </summary>
		public class Attachment
		{
			public int id { get; set; }
	
			public string fallback { get; set; }
	
			public string color { get; set; }
	
			public string service_name { get; set; }
	
			public string service_url { get; set; }
	
			public string from_url { get; set; }
	
			public string text { get; set; }
	
			public string pretext { get; set; }

			/// <summary>
			/// A converter attribute on a property takes precedence over converters in the options;
			/// this is the same converter the context registers globally, so the result matches
			/// other Timestamp properties.
			/// </summary>
			[JsonConverter(typeof(TimestampJsonConverter))]
			public Timestamp ts { get; set; }
	
			public string title { get; set; }
	
			public string title_link { get; set; }
	
			public string fields { get; set; }
	
			public string image_url { get; set; }
	
			public string video_html { get; set; }
	
			public int video_html_width { get; set; }
	
			public int video_html_height { get; set; }
	
			public string thumb_url { get; set; }
	
			public int thumb_width { get; set; }
	
			public int thumb_height { get; set; }
		}

		/// <summary>
		/// elements is an array of arrays of Element, so the JSON must nest lists two deep;
		/// Block.elements below is one level deep, and the two classes are not interchangeable.
		/// </summary>
		public class Blocks
		{
			public string type { get; set; }
	
			public string block_id { get; set; }
	
			public Element[][] elements { get; set; }
		}

		public class Icons
		{
			public string image_36 { get; set; }
	
			public string image_48 { get; set; }
	
			public string image_72 { get; set; }
		}
		
		public class Style
		{
			public bool bold { get; set; }
	
			public bool italic { get; set; }
		}
		
		/// <summary>
		/// Element can nest Element1 items one level down through elements; color is int, so it
		/// needs a JSON number.
		/// </summary>
		public class Element
		{
			public string type { get; set; }
	
			public Element1[] elements { get; set; }
	
			public int color { get; set; }
	
			public string text { get; set; }
		}
		
		/// <summary>
		/// Leaf element that carries either a user_id or text depending on type; the unused member
		/// stays null.
		/// </summary>
		public class Element1
		{
			public string type { get; set; }
	
			public string user_id { get; set; }
	
			public string text { get; set; }
		}
		
		/// <summary>
		/// One class covers several block layouts: members that a given block type does not send
		/// stay null. It is used by Message, search matches, message events and SlackMessageSend.
		/// </summary>
		public class Block
		{
			public string type { get; set; }
	
			public string block_id { get; set; }
	
			public Element[] elements { get; set; }
	
			public ColumnSetting[] column_settings { get; set; }
	
			public TextObject[] fields { get; set; }
	
			public TextObject text { get; set; }
		}

		/// <summary>
		/// Minimal type-and-text pair, used for block fields and text and for Message.edited_by.
		/// </summary>
		public class TextObject
		{
			public string type { get; set; }
	
			public string text { get; set; }
		}

		public class ColumnSetting
		{
			public bool is_wide { get; set; }
		}
	}

	/// <summary>
	/// The context registers the array type (SlackCompleteUploadFileArray), so it can be written or
	/// read as a JSON list of id and title objects.
	/// </summary>
	public class SlackCompleteUploadFile
	{
		public string id { get; set; }
	
		public string title { get; set; }
	}

	/// <summary>
	/// members holds user IDs as strings; response_metadata is kept alongside them for paging.
	/// </summary>
	public class SlackConversationMembers
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public string[] members { get; set; }
	
			public ResponseMetadata response_metadata { get; set; }
		}
	}

	/// <summary>
	/// Reading a channel-creation response keeps only topic, requestId and SlackRoot's members;
	/// other keys are skipped.
	/// </summary>
	public class SlackCreateChannel
	{
		public class Rootobject : SlackRoot
		{
			public string topic { get; set; }
	
			public string requestId { get; set; }
		}
	}

	/// <summary>
	/// Declares only requestId, so reading into it keeps that value plus SlackRoot's members and
	/// skips every other key.
	/// </summary>
	public class SlackCustomEmojis
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
		}
	}

	/// <summary>
	/// Reuses the history File and Comment shapes, so file details parse the same way here as
	/// inside messages.
	/// </summary>
	public class SlackFileInfo
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public SlackCommunicationHistory.File file { get; set; }
	
			public SlackCommunicationHistory.Comment[] comments { get; set; }
	
			public ResponseMetadata response_metadata { get; set; }
		}
	}

	/// <summary>
	/// member reuses SlackUser.Member, so the logged-on user parses like any member from a user
	/// listing.
	/// </summary>
	public class SlackLogonUserInfo
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public SlackUser.Member member { get; set; }
		}
	}

	/// <summary>
	/// mentions and items are both Mention arrays bound from different keys; whichever one a
	/// response uses is filled and the other stays null, while item holds a single MentionItem.
	/// </summary>
	public class SlackMentions
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }

			public Mention[] mentions { get; set; }

			public bool has_more { get; set; }
	
			public Mention[] items { get; set; }
	
			public MentionItem item { get; set; }			
	
			public ResponseMetadata response_metadata { get; set; }
		}

		/// <summary>
		/// A mention can carry its message directly in message or inside item; the two are bound
		/// separately and either may be null.
		/// </summary>
		public class Mention
		{
			public string type { get; set; }
	
			public MentionItem item { get; set; }

			public SlackCommunicationHistory.Message message { get; set; }

			public string channel { get; set; }
	
			public Timestamp date_create { get; set; }
	
			public Timestamp event_ts { get; set; }
	
			public bool is_new { get; set; }
	
			public bool is_unread { get; set; }
		}

		/// <summary>
		/// Carries a comment, file or message with channel references under both channel_id and
		/// channel; each binds only from its own key.
		/// </summary>
		public class MentionItem
		{
			public string type { get; set; }
	
			public SlackCommunicationHistory.Comment comment { get; set; }
	
			public SlackCommunicationHistory.File file { get; set; }
	
			public string team_id { get; set; }
	
			public SlackCommunicationHistory.Message message { get; set; }
	
			public string channel_id { get; set; }

			public string channel { get; set; }
		}
	}

	/// <summary>
	/// All timestamps here are strings, so they keep the raw text and are not passed through
	/// TimestampJsonConverter.
	/// </summary>
	public class SlackMessageDelete
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public string id { get; set; }
	
			public string subtype { get; set; }
	
			public string channel { get; set; }
	
			public string message_ts { get; set; }
	
			public string deleted_ts { get; set; }
	
			public string ts { get; set; }
		}
	}

	/// <summary>
	/// Holds the reacted item as either a message or a file; the member that does not apply stays
	/// null.
	/// </summary>
	public class SlackReactions
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public SlackCommunicationHistory.Message message { get; set; }
	
			public SlackCommunicationHistory.File file { get; set; }
		}
	}

	/// <summary>
	/// Connection response that combines a url with the team and self identities, each bound as its
	/// own nested object.
	/// </summary>
	public class SlackRtmConnect
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public string url { get; set; }
	
			public Team team { get; set; }
	
			public Self self { get; set; }
		}
		
		public class Team
		{
			public string id { get; set; }
	
			public string name { get; set; }
	
			public string domain { get; set; }
		}
		
		public class Self
		{
			public string id { get; set; }
	
			public string name { get; set; }
		}
	}

	/// <summary>
	/// Search response; matches sit under messages.matches, and messages also carries both a
	/// pagination and a paging object.
	/// </summary>
	public class SlackSearchMessages
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public Messages messages { get; set; }
		}
		
		/// <summary>
		/// total is a string, so it binds only from a JSON string or null.
		/// </summary>
		public class Messages
		{
			public Match[] matches { get; set; }
	
			public Pagination pagination { get; set; }
	
			public string total { get; set; }
	
			public Paging paging { get; set; }
		}
		
		public class Match
		{
			public string type { get; set; }
	
			public Timestamp ts { get; set; }

			public MatchChannel channel { get; set; }

			public string permalink { get; set; }

			public SlackCommunicationHistory.Attachment[] attachments { get; set; }

			public SlackCommunicationHistory.Block[] blocks { get; set; }

			public string team { get; set; }

			public string text { get; set; }

			public string user { get; set; }

			public string username { get; set; }

			public SlackCommunicationHistory.File[] files { get; set; }

			public bool no_reactions { get; set; }
		}

		public class MatchChannel
		{
			public string id { get; set; }

			public string name { get; set; }
		}
		
		/// <summary>
		/// Mixes string counts with int first and last, so each member must arrive as the matching
		/// JSON token type or deserialization throws.
		/// </summary>
		public class Pagination
		{
			public string total_count { get; set; }
	
			public string page { get; set; }
	
			public string per_page { get; set; }
	
			public string page_count { get; set; }

			public int first { get; set; }
	
			public int last { get; set; }
		}

		/// <summary>
		/// Every member is a string, next_cursor included, so numeric paging values must arrive
		/// quoted.
		/// </summary>
		public class Paging
		{
			public string count { get; set; }
	
			public string total { get; set; }
	
			public string page { get; set; }
	
			public string pages { get; set; }

			public string next_cursor { get; set; }
		}
	}

	/// <summary>
	/// snooze_end_time and snooze_endtime are two distinct keys. This Rootobject is also the value
	/// type of SlackUsersSnoozeInfo.snooze_states, so per-user entries parse with the same fields.
	/// </summary>
	public class SlackSnoozeInfo
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public int snooze_end_time { get; set; }
	
			public int snooze_remaining { get; set; }
	
			public int snooze_endtime { get; set; }
		}
	}

	/// <summary>
	/// Each Star carries either a message or a file, and the other stays null; date_create goes
	/// through TimestampJsonConverter.
	/// </summary>
	public class SlackStars
	{
		public class Rootobject : SlackRootWithPage
		{
			public string requestId { get; set; }
	
			public Star[] items { get; set; }
		}
		
		public class Star
		{
			public string type { get; set; }
	
			public string channel { get; set; }
	
			public SlackCommunicationHistory.Message message { get; set; }
	
			public SlackCommunicationHistory.File file { get; set; }
	
			public Timestamp date_create { get; set; }
		}
	}

	/// <summary>
	/// Same message shape and has_more flag as SlackCommunicationHistory.Rootobject, over the same
	/// paging base.
	/// </summary>
	public class SlackThreadHistory
	{
		public class Rootobject : SlackRootWithPage
		{
			public string requestId { get; set; }
	
			public  SlackCommunicationHistory.Message[] messages { get; set; }

			public bool has_more { get; set; }
		}
	}

	/// <summary>
	/// Reading a file upload response keeps requestId, upload_url and file_id; other keys are
	/// skipped.
	/// </summary>
	public class SlackUploadFile
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public string upload_url { get; set; }
	
			public string file_id { get; set; }
		}
	}

	/// <summary>
	/// Member is reused by the logon user info, user change and team join models, so a change here
	/// affects all of them.
	/// </summary>
	public class SlackUser
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public Member[] members { get; set; }
	
			public ResponseMetadata response_metadata { get; set; }
		}

		public class Member
		{
			public string id { get; set; }
	
			public string name { get; set; }
	
			public bool deleted { get; set; }
	
			public string real_name { get; set; }
	
			public string tz { get; set; }
	
			public string title { get; set; }
	
			/// <summary>
			/// Elements of an object array deserialize as JsonElement, so callers must inspect each
			/// element's ValueKind rather than cast.
			/// </summary>
			public object[] status_text_canonical { get; set; }
	
			/// <summary>
			/// blocked_at and updated are int and need bare JSON numbers; a missing key leaves 0.
			/// </summary>
			public int blocked_at { get; set; }
	
			public bool is_bot { get; set; }
	
			public bool is_app_user { get; set; }
	
			public string team_id { get; set; }
	
			public bool is_admin { get; set; }
	
			public bool is_owner { get; set; }
	
			public bool is_primary_owner { get; set; }
	
			public bool is_restricted { get; set; }
	
			public bool is_ultra_restricted { get; set; }
	
			public int updated { get; set; }
	
			public Profile profile { get; set; }
		}

		/// <summary>
		/// Nested profile of a member; every member here is a string, so any of them may be null
		/// when the key is absent.
		/// </summary>
		public class Profile
		{
			public string avatar_hash { get; set; }
	
			public string image_72 { get; set; }
	
			public string first_name { get; set; }
	
			public string last_name { get; set; }
	
			public string real_name { get; set; }
	
			public string real_name_normalized { get; set; }
	
			public string display_name { get; set; }
	
			public string display_name_normalized { get; set; }
	
			public string email { get; set; }
	
			public string team { get; set; }
		}
	}

	/// <summary>
	/// Unlike most models here its keys are camelCase, and they must match that casing exactly,
	/// because the context enables no case-insensitive matching.
	/// </summary>
	public class SlackUserInfo
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public string isCustomImage { get; set; }
	
			public string teamId { get; set; }
	
			public string displayName { get; set; }
	
			public string imagePath { get; set; }
	
			public string userStatus { get; set; }
	
			public bool statusIsCustom { get; set; }
	
			public string name { get; set; }
	
			public string realName { get; set; }
		}
	}


	/// <summary>
	/// last_activity is a string, so it binds only from a JSON string or null.
	/// </summary>
	public class SlackUserPresence
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }
	
			public string last_activity { get; set; }

			public string presence { get; set; }
		}
	}

	/// <summary>
	/// camelCase keys like SlackUserInfo; statusEndTime is int and needs a JSON number.
	/// </summary>
	public class SlackUserProfile
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }

			public string statusText { get; set; }
	
			public int statusEndTime { get; set; }
	
			public string statusReaction { get; set; }
		}
	}

	public class SlackUsersSnoozeInfo
	{
		public class Rootobject : SlackRoot
		{
			public string requestId { get; set; }

			/// <summary>
			/// Keys are the property names of the JSON object, and each value parses as a full
			/// SlackSnoozeInfo.Rootobject.
			/// </summary>
			public Dictionary<string, SlackSnoozeInfo.Rootobject> snooze_states { get; set; }

			public int total_snooze_count_today { get; set; }

			public string team_id { get; set; }

			public int updated { get; set; }
		}
	}

	/// <summary>
	/// Status fields for UserStatusChange.profile; the context also registers this type on its own.
	/// status_expiration is int and needs a JSON number.
	/// </summary>
	public class SlackUserStatusProfile
	{
		public string status_text { get; set; }
	
		public string status_emoji { get; set; }
	
		public int status_expiration { get; set; }
	}

	/// <summary>
	/// Base for events that carry a type. SlackMessageEvent, SlackTypingEvent and
	/// ThreadSubscriptionEvent inherit type and team_domain from it. The context declares no
	/// polymorphism, so reading a payload as SlackEvent fills only the members declared here and on
	/// SlackJson; a subtype's fields require reading into that subtype.
	/// </summary>
	public class SlackEvent : SlackJson
	{
		public string type { get; set; }

		public string team_domain { get; set; }
	}


	/// <summary>
	/// Outgoing message body. whisper and mrkdwn have initializers, so a new instance starts with
	/// whisper false and mrkdwn true, and a JSON payload that omits either key keeps those values
	/// when read.
	/// </summary>
	public class SlackMessageSend : SlackRoot
	{
		public string channel { get; set; }

		public string text { get; set; }

		public SlackCommunicationHistory.Attachment[] attachments { get; set; }

		public SlackCommunicationHistory.Block[] blocks { get; set; }

		/// <summary>
		/// thread_ts is a string here, not Timestamp, so it is written exactly as set and bypasses
		/// TimestampJsonConverter.
		/// </summary>
		public string thread_ts { get; set; }

		public bool whisper { get; set; } = false;

		/// <summary>
		/// Binds from the camelCase key whisperUser, unlike the snake_case members around it.
		/// </summary>
		public string whisperUser { get; set; }

		public bool mrkdwn { get; set; } = true;

		public string parse { get; set; }
	}

	/// <summary>
	/// Archive and unarchive events share the same three fields but are separate types, each
	/// registered on the context.
	/// </summary>
	public class ChannelArchivedEvent
	{
		public string user { get; set; }

		public string channel { get; set; }

		public Timestamp ts { get; set; }
	}

	public class ChannelUnarchivedEvent
	{
		public string user { get; set; }

		public string channel { get; set; }

		public Timestamp ts { get; set; }
	}

	/// <summary>
	/// Its nested Channel declares only created, so every other key of the channel object is
	/// skipped.
	/// </summary>
	public class ChannelCreatedEvent
	{
		public Channel channel { get; set; }

		public Timestamp event_ts { get; set; }

		public class Channel
		{
			public Timestamp created { get; set; }
		}
	}

	public class ChannelDeletedEvent
	{
		public Timestamp event_ts { get; set; }

		public string channel { get; set; }
	}

	/// <summary>
	/// The nested Channel keeps id, name and created; it is registered as
	/// ChannelRenamedEventChannel so its name does not collide with other Channel types.
	/// </summary>
	public class ChannelRenamedEvent
	{
		public Channel channel { get; set; }

		public Timestamp event_ts { get; set; }

		public class Channel
		{
			public string id { get; set; }

			public string name { get; set; }

			public Timestamp created { get; set; }
		}
	}

	/// <summary>
	/// The nested Channel keeps only four keys and is registered as ChannelJoinedEventChannel.
	/// </summary>
	public class ChannelJoinedEvent
	{
		public Channel channel { get; set; }

		public class Channel
		{
			public string id { get; set; }

			public Timestamp created { get; set; }

			public bool is_org_shared { get; set; }

			public bool is_im { get; set; }
		}
	}

	/// <summary>
	/// Keeps only the channel ID string; any other key is skipped.
	/// </summary>
	public class ChannelLeftEvent
	{
		public string channel { get; set; }
	}

	/// <summary>
	/// One class for member events: type carries the event name and inviter is null when the key is
	/// absent.
	/// </summary>
	public class ChannelMemberEvent
	{
		public string type { get; set; }

		public string user { get; set; }

		public string inviter { get; set; }

		public string channel { get; set; }

		public Timestamp event_ts { get; set; }
	}

	/// <summary>
	/// Only the topic inside updates is read, as a value and last_set pair; other update keys are
	/// skipped.
	/// </summary>
	public class ChannelUpdatedEvent
	{
		public Timestamp event_ts { get; set; }

		public string channel { get; set; }
		public Updates updates { get; set; }

		public class Updates
		{
			public Topic topic { get; set; }
		}

		public class Topic
		{
			public string value { get; set; }

			public string last_set { get; set; }
		}
	}

	/// <summary>
	/// channels and ims share the RoomCounts shape; latest_event_ts goes through
	/// TimestampJsonConverter.
	/// </summary>
	public class ClientCountsResponse : SlackRoot
	{
		public Timestamp latest_event_ts { get; set; }

		public RoomCounts[] channels { get; set; }

		public RoomCounts[] ims { get; set; }

		public class RoomCounts
		{
			public string name { get; set; }

			public bool has_unreads { get; set; }

			public bool mention_count { get; set; }

			public bool has_mentions { get; set; }
		}
	}

	/// <summary>
	/// Declares no properties, so reading it discards the payload's keys and the type alone carries
	/// the meaning.
	/// </summary>
	public class ReconnectEvent
	{}

	/// <summary>
	/// Pairs a list of IDs with a single type string; both are null when absent.
	/// </summary>
	public class PresenceSubscription
	{
		public string[] ids { get; set; }

		public string type { get; set; }
	}

	/// <summary>
	/// item identifies the target by type, channel and ts, and item_user is a separate key from
	/// user.
	/// </summary>
	public class ReactionChange
	{
		public string type { get; set; }

		public string user { get; set; }

		public Item item { get; set; }

		public string reaction { get; set; }

		public string item_user { get; set; }

		public Timestamp event_ts { get; set; }

		public class Item
		{
			public string type { get; set; }

			public string channel { get; set; }

			public Timestamp ts { get; set; }
		}
	}

	/// <summary>
	/// Keeps the channel and the ts passed through TimestampJsonConverter.
	/// </summary>
	public class SlackChannelMarkedEvent
	{
		public Timestamp ts { get; set; }

		public string channel { get; set; }
	}

	/// <summary>
	/// Reuses DndStatus, so its int timestamp rules apply inside dnd_status.
	/// </summary>
	public class SlackDndEvent
	{
		public string user { get; set; }

		public string team_id { get; set; }

		public DndStatus dnd_status { get; set; }
	}

	/// <summary>
	/// Carries message fields flat at the top level and also in nested message and
	/// previous_message, which edit and delete payloads use. ts and deleted_ts are strings here,
	/// unlike Message.ts, which is a Timestamp.
	/// </summary>
	public class SlackMessageEvent : SlackEvent
	{
		/// <summary>
		/// int, so it needs a JSON number; a missing key leaves 0.
		/// </summary>
		public int subhidden { get; set; }

		public string subtype { get; set; }

		public bool hidden { get; set; }

		public string source_team { get; set; }

		public SlackCommunicationHistory.Message message { get; set; }

		public SlackCommunicationHistory.Message previous_message { get; set; }

		public string ts { get; set; }

		public string deleted_ts { get; set; }

		public string upload { get; set; }

		public string replace_original { get; set; }

		public string delete_original { get; set; }

		public string channel { get; set; }

		public string user { get; set; }

		public string previous_channel { get; set; }

		public SlackCommunicationHistory.Attachment[] attachments { get; set; }

		public SlackCommunicationHistory.File file { get; set; }

		public SlackCommunicationHistory.File[] files { get; set; }

		public SlackCommunicationHistory.Comment comment { get; set; }

		public SlackCommunicationHistory.Edited edited { get; set; }

		public SlackCommunicationHistory.Block[] blocks { get; set; }

		public SlackCommunicationHistory.TextObject edited_by { get; set; }

		public string username { get; set; }

		public SlackCommunicationHistory.Icons icon { get; set; }
	}

	/// <summary>
	/// value is object, so it deserializes as JsonElement, and callers must check its ValueKind
	/// before reading it.
	/// </summary>
	public class SlackPrefChangeEvent
	{
		public string name { get; set; }

		public object value { get; set; }
	}

	/// <summary>
	/// item parses as a Message, and keys that Message does not declare are skipped; item2 binds
	/// only from a JSON key literally named item2.
	/// </summary>
	public class SlackStarAddedEvent
	{
		public string type { get; set; }

		public SlackCommunicationHistory.Message item { get; set; }

		public string user { get; set; }

		public string item_user { get; set; }

		public SlackCommunicationHistory.File item2 { get; set; }

		public Timestamp event_ts { get; set; }
	}

	/// <summary>
	/// Unlike the added event, item here is a small nested Item with a type, a channel and an
	/// optional file.
	/// </summary>
	public class SlackStarRemovedEvent
	{
		public string type { get; set; }

		public Item item { get; set; }

		public string user { get; set; }

		public string item_user { get; set; }

		public Timestamp event_ts { get; set; }

		public class Item
		{
			public string type { get; set; }

			public string channel { get; set; }

			public SlackCommunicationHistory.File file { get; set; }
		}
	}

	/// <summary>
	/// Inherits type and team_domain, and adds the channel and the user who is typing.
	/// </summary>
	public class SlackTypingEvent : SlackEvent
	{
		public string channel { get; set; }

		public string user { get; set; }
	}

	/// <summary>
	/// user reuses SlackUser.Member, so it parses like an entry from a user listing.
	/// </summary>
	public class SlackUserChangeEvent
	{
		public SlackUser.Member user { get; set; }
	}

	/// <summary>
	/// subscription carries the channel, thread_ts and date_read, each timestamp going through
	/// TimestampJsonConverter.
	/// </summary>
	public class ThreadSubscriptionEvent : SlackEvent
	{
		public ThreadSubscription subscription { get; set; }

		public class ThreadSubscription
		{
			public Timestamp date_read { get; set; }

			public string channel { get; set; }

			public Timestamp thread_ts { get; set; }
		}
	}

	/// <summary>
	/// Each value of unread_count_by_channel must be a JSON number; keys are the property names of
	/// the JSON object.
	/// </summary>
	public class UpdateThreadEvent
	{
		public string type { get; set; }

		public int unread_replies { get; set; }

		public Dictionary<string, int> unread_count_by_channel { get; set; }

		public string channel { get; set; }

		public Timestamp thread_ts { get; set; }
	}

	/// <summary>
	/// mentions appears both at the top level and inside channel_badges; the two are distinct keys
	/// and bind separately.
	/// </summary>
	public class UpdateGlobalThreadStateEvent
	{
		public class ChannelBadges
		{
			public int threads { get; set; }
			
			public int dms { get; set; }
			
			public int mentions { get; set; }
		}

		public Timestamp reset_ts { get; set; }

		public string user { get; set; }

		public string team { get; set; }

		public ChannelBadges channel_badges { get; set; }

		public int mentions { get; set; }
	}

	/// <summary>
	/// Same Member shape as SlackUserChangeEvent.
	/// </summary>
	public class TeamJoinEvent
	{
		public SlackUser.Member user { get; set; }
	}

	/// <summary>
	/// The file events differ only in what they keep: a bare file_id, a file_id with user_id, or a
	/// user_id with a full File.
	/// </summary>
	public class FileEvent
	{
		public string file_id { get; set; }
	}

	public class FileSharedEvent
	{
		public string file_id { get; set; }

		public string user_id { get; set; }
	}

	public class FileCreatedEvent
	{
		public string user_id { get; set; }

		public SlackCommunicationHistory.File file { get; set; }
	}

	public class FilePublicEvent
	{
		public string user_id { get; set; }

		public SlackCommunicationHistory.File file { get; set; }
	}

	/// <summary>
	/// One presence string applies to every ID in users.
	/// </summary>
	public class UserPresenceChange
	{
		public string presence { get; set; }

		public string[] users { get; set; }
	}

	/// <summary>
	/// profile reuses SlackUserStatusProfile, which the context also registers on its own.
	/// </summary>
	public class UserStatusChange
	{
		public string user { get; set; }

		public SlackUserStatusProfile profile { get; set; }
	}

	// The System.Text.Json source generator completes this partial class with a static Default
	// instance and one JsonTypeInfo property for each JsonSerializable entry, so the models can be
	// read and written without runtime reflection. Nested types with the same simple name
	// (Rootobject, Channel, Icons, Item) get distinct TypeInfoPropertyName values, because the
	// generated property names would otherwise collide. The options attribute applies
	// TimestampJsonConverter to Timestamp values and sets no naming policy, so JSON keys must
	// match the property names exactly.
	[JsonSourceGenerationOptions(Converters = new[] {
	typeof(TimestampJsonConverter)
})]
	[JsonSerializable(typeof(EmptyResponse))]
	[JsonSerializable(typeof(SlackBotInfo.Icons), TypeInfoPropertyName = "BotInfoIcons")]
	[JsonSerializable(typeof(SlackBotInfo.Rootobject), TypeInfoPropertyName = "BotInfoRootobject")]
	[JsonSerializable(typeof(SlackChannel.Rootobject), TypeInfoPropertyName = "ChannelRootobject")]
	[JsonSerializable(typeof(SlackChannelInfo.Rootobject), TypeInfoPropertyName = "ChannelInfoRootobject")]
	[JsonSerializable(typeof(SlackCommunicationHistory.Rootobject), TypeInfoPropertyName = "CommunicationHistoryRootobject")]
	[JsonSerializable(typeof(SlackConversationMembers.Rootobject), TypeInfoPropertyName = "ConversationMembersRootobject")]
	[JsonSerializable(typeof(SlackCreateChannel.Rootobject), TypeInfoPropertyName = "CreateChannelRootobject")]
	[JsonSerializable(typeof(SlackCustomEmojis.Rootobject), TypeInfoPropertyName = "CustomEmojisRootobject")]
	[JsonSerializable(typeof(SlackFileInfo.Rootobject), TypeInfoPropertyName = "FileInfoRootobject")]
	[JsonSerializable(typeof(SlackLogonUserInfo.Rootobject), TypeInfoPropertyName = "LogonUserInfoRootobject")]
	[JsonSerializable(typeof(SlackMentions.Rootobject), TypeInfoPropertyName = "MentionsRootobject")]
	[JsonSerializable(typeof(SlackMessageDelete.Rootobject), TypeInfoPropertyName = "MessageDeleteRootobject")]
	[JsonSerializable(typeof(SlackCompleteUploadFile[]), TypeInfoPropertyName = "SlackCompleteUploadFileArray")]
	[JsonSerializable(typeof(SlackReactions.Rootobject), TypeInfoPropertyName = "ReactionsRootobject")]
	[JsonSerializable(typeof(SlackRtmConnect.Rootobject), TypeInfoPropertyName = "RtmConnectRootobject")]
	[JsonSerializable(typeof(SlackSearchMessages.Rootobject), TypeInfoPropertyName = "SearchMessagesRootobject")]
	[JsonSerializable(typeof(SlackSnoozeInfo.Rootobject), TypeInfoPropertyName = "SnoozeInfoRootobject")]
	[JsonSerializable(typeof(SlackStars.Rootobject), TypeInfoPropertyName = "StarsRootobject")]
	[JsonSerializable(typeof(SlackThreadHistory.Rootobject), TypeInfoPropertyName = "ThreadHistoryRootobject")]
	[JsonSerializable(typeof(SlackUploadFile.Rootobject), TypeInfoPropertyName = "UploadFileRootobject")]
	[JsonSerializable(typeof(SlackUser.Rootobject), TypeInfoPropertyName = "UserRootobject")]
	[JsonSerializable(typeof(SlackUserInfo.Rootobject), TypeInfoPropertyName = "UserInfoRootobject")]
	[JsonSerializable(typeof(SlackUserPrefs.Channel), TypeInfoPropertyName = "UserPrefsChannel")]
	[JsonSerializable(typeof(SlackUserPrefs.Rootobject), TypeInfoPropertyName = "UserPrefsRootobject")]
	[JsonSerializable(typeof(SlackUserStatusProfile))]
	[JsonSerializable(typeof(SlackUserPresence.Rootobject), TypeInfoPropertyName = "UserPresenceRootobject")]
	[JsonSerializable(typeof(SlackUserProfile.Rootobject), TypeInfoPropertyName = "UserProfileRootobject")]
	[JsonSerializable(typeof(SlackUsersSnoozeInfo.Rootobject), TypeInfoPropertyName = "UsersSnoozeInfoRootobject")]
	[JsonSerializable(typeof(ChannelArchivedEvent))]
	[JsonSerializable(typeof(ChannelUnarchivedEvent))]
	[JsonSerializable(typeof(ChannelCreatedEvent))]
	[JsonSerializable(typeof(ChannelDeletedEvent))]
	[JsonSerializable(typeof(ChannelRenamedEvent))]
	[JsonSerializable(typeof(SlackChannel.Channel), TypeInfoPropertyName = "ChannelListChannel")]
	[JsonSerializable(typeof(ChannelCreatedEvent.Channel), TypeInfoPropertyName = "ChannelCreatedEventChannel")]
	[JsonSerializable(typeof(ChannelRenamedEvent.Channel), TypeInfoPropertyName = "ChannelRenamedEventChannel")]
	[JsonSerializable(typeof(ChannelJoinedEvent.Channel), TypeInfoPropertyName = "ChannelJoinedEventChannel")]
	[JsonSerializable(typeof(SlackCommunicationHistory.Icons), TypeInfoPropertyName = "CommunicationHistoryIcons")]
	[JsonSerializable(typeof(ReactionChange.Item), TypeInfoPropertyName = "ReactionChangeItem")]
	[JsonSerializable(typeof(SlackStarRemovedEvent.Item), TypeInfoPropertyName = "StarRemovedEventItem")]
	[JsonSerializable(typeof(ChannelJoinedEvent))]
	[JsonSerializable(typeof(ChannelLeftEvent))]
	[JsonSerializable(typeof(ChannelMemberEvent))]
	[JsonSerializable(typeof(ChannelUpdatedEvent))]
	[JsonSerializable(typeof(ReconnectEvent))]
	[JsonSerializable(typeof(PresenceSubscription))]
	[JsonSerializable(typeof(ReactionChange))]
	[JsonSerializable(typeof(SlackChannelMarkedEvent))]
	[JsonSerializable(typeof(SlackDndEvent))]
	[JsonSerializable(typeof(SlackEvent))]
	[JsonSerializable(typeof(SlackMessageEvent))]
	[JsonSerializable(typeof(SlackPrefChangeEvent))]
	[JsonSerializable(typeof(SlackStarAddedEvent))]
	[JsonSerializable(typeof(SlackStarRemovedEvent))]
	[JsonSerializable(typeof(SlackTypingEvent))]
	[JsonSerializable(typeof(SlackUserChangeEvent))]
	[JsonSerializable(typeof(ThreadSubscriptionEvent))]
	[JsonSerializable(typeof(UpdateThreadEvent))]
	[JsonSerializable(typeof(UpdateGlobalThreadStateEvent))]
	[JsonSerializable(typeof(TeamJoinEvent))]
	[JsonSerializable(typeof(FileEvent))]
	[JsonSerializable(typeof(FileSharedEvent))]
	[JsonSerializable(typeof(FileCreatedEvent))]
	[JsonSerializable(typeof(FilePublicEvent))]
	[JsonSerializable(typeof(UserPresenceChange))]
	[JsonSerializable(typeof(UserStatusChange))]
	[JsonSerializable(typeof(SlackMessageSend))]
	[JsonSerializable(typeof(ClientCountsResponse))]
	[JsonSerializable(typeof(Dictionary<string, string>))]
	internal partial class SlackJsonSourceGenerationContext : JsonSerializerContext
	{
	}
}
