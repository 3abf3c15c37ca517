/*
 * Turns AI tool search input into mail store query objects: which folders to search, and which
 * emails in them match. The location object gathers the accounts to search, filtered per account
 * when running under MCP. It takes each account's all-items folder, usually filtered to leave out
 * spam and trash. It wraps them all in one root folder built on the global folders. The condition
 * tree has and, or, not and properties nodes. Validate walks it first, throwing JsonException for
 * a missing or empty node. ToQuery then turns it into BooleanQuery, NotQuery and leaf queries, and
 * reads Conditions, Condition and Properties without null checks of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Classification.Query;
using RenriVel.MCP;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using ModelContextProtocol.Protocol;
using MailAddressType = RenriVel.Storage.Mail.MailAddressType;

namespace RenriVel.AI.Tools
{
	internal static partial class EmailTools
	{
		#region Search

		internal partial class EmailSearchLocationDto
		{
			[Description("The IDs of the folders to search. Do not combine with account_ids.")]
			public string[]? FolderIds { get; set; }

			[Description("The IDs of the accounts whose folders are searched. Do not combine with folder_ids.")]
			public string[]? AccountIds { get; set; }

			[Description("Whether the spam and trash folders are searched too.")]
			public bool? IncludeSpamAndTrashFolders { get; set; }

			/// <summary>
			/// When accounts is null, the valid email accounts are used instead, and OfType keeps
			/// only those implementing IAccountWithFolder. Outside MCP mode the list is returned as
			/// is.
			/// </summary>
			private static IEnumerable<IAccountWithFolder> GetAccountsToSearch(ValidationUtils utils, IEnumerable<IAccountWithFolder>? accounts)
			{
				var accountsToSearch = accounts ?? utils.GetValidEmailAccounts().OfType<IAccountWithFolder>();
				if(!utils.IsMcp)
					return accountsToSearch;

				// The per-account setting is looked up by configuration UID with a default of
				// true, so an account with no stored MCP choice stays searchable.
				return accountsToSearch.Where(account => Program.Settings.GetMcpAccountEnabled(account.Configuration.ConfigurationUID, true));
			}

			/// <summary>
			/// Creates the root <see cref="Folder"/> for query execution.
			/// </summary>
			/// <returns>A <see cref="Folder"/> that searches all items in the folder and its sub-folders.</returns>
			private Folder CreateAllItemFolder(ValidationUtils utils, IEnumerable<IAccountWithFolder>? accounts)
			{
				// The filtered sequence is lazy, so the settings lookups run when the Select and
				// ToList below enumerate it, once per account. No accounts gives a root folder
				// over an empty list.
				var accountsToSearch = GetAccountsToSearch(utils, accounts);
				return new(FolderType.Mail, Program.AccountManager.GlobalFolders)
				{
					QueryTextAndFolders = new(null, accountsToSearch
						.Select(a => GetAllItemsFolder(a, a.FolderCache.AllItemFolder)).ToList(), false, true, false)
				};
			}

			/// <summary>
			/// Picks the folder searched for one account. An explicit request for spam and trash
			/// gives the unfiltered all-items folder. Otherwise a virtual server-side all folder is
			/// used for MSGraph accounts, or the base folder is wrapped in a filter that leaves out
			/// the spam and trash folder IDs.
			/// </summary>
			private Folder GetAllItemsFolder(IAccountWithFolder account, Folder baseFolder)
			{
				// Only an explicit true keeps spam and trash. Both null and false fall through to
				// the exclusion logic below.
				if(IncludeSpamAndTrashFolders == true)
					return baseFolder;

				if(account is Protocols.MSGraph.MSGraphAccount)
				{
					var accountAllItemsFolder = account.GetSpecialFolder(SpecialFolderType.All, false);
					// The special folder is used only when its stored flags include Virtual. It is
					// returned without the exclusion filter, so spam and trash are not filtered
					// out of it here.
					if(accountAllItemsFolder != null && (accountAllItemsFolder.dataObject.Flags & Storage.FolderFlags.Virtual) != 0)
						return accountAllItemsFolder;
				}

				var spamFolder = account.GetSpecialFolder(SpecialFolderType.Spam, false);
				var trashFolder = account.GetSpecialFolder(SpecialFolderType.Trash, false);
				// With no spam or trash folder known for the account there is nothing to exclude,
				// and a filter wrapper would only add cost.
				if(spamFolder == null && trashFolder == null)
					return baseFolder;

				// If only one of the two folders exists, the other Oid is passed as null.
				return baseFolder.CreateFilteredFolder(new ExcludeTrashAndSpamQuery(spamFolder?.Oid, trashFolder?.Oid), false);
			}
		}

		#endregion

		#region Mail Search Query

		[Description("A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}")]
		[JsonPolymorphic]
		[JsonDerivedType(typeof(EmailSearchAndQueryDto))]
		[JsonDerivedType(typeof(EmailSearchOrQueryDto))]
		[JsonDerivedType(typeof(EmailSearchNotQueryDto))]
		[JsonDerivedType(typeof(EmailSearchPropertiesQueryDto))]
		[JsonConverter(typeof(EmailSearchQueryJsonConverter))]
		internal abstract partial class EmailSearchQueryDto
		{
			/// <summary>
			/// The overrides shown here never hand back null to their caller. The not node throws
			/// if its child yields null, and the properties node throws when no property was set.
			/// </summary>
			public abstract QueryCondition? ToQuery(ValidationUtils utils);
			/// <summary>
			/// Checks only the tree's shape, recursing into children and throwing JsonException for
			/// missing or empty nodes. An empty properties object passes here and is rejected later
			/// by ToQuery.
			/// </summary>
			public abstract void Validate();
		}

		[Description("Matches when all conditions in the and array match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}")]
		internal sealed class EmailSearchAndQueryDto : EmailSearchQueryDto
		{
			[JsonPropertyName("and")]
			[Description("A non-empty array of complete nested query conditions that must all match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}")]
			[MinLength(1)]
			public required EmailSearchQueryDto[] Conditions { get; init; }

			public override QueryCondition ToQuery(ValidationUtils utils)
			{
				// Every child is converted first, so an empty properties leaf anywhere below
				// throws before the AND is built.
				return BooleanQuery.MatchAll(Conditions.Select(condition => condition.ToQuery(utils)).ToArray());
			}

			public override void Validate()
			{
				// The pattern is true for both a null array and a zero-length one. The Any check
				// catches null entries, such as a JSON array holding a condition and a null.
				if(Conditions is not { Length: > 0 } || Conditions.Any(condition => condition == null))
					throw new JsonException("The 'and' condition must contain a non-empty array of conditions.");

				// Recursion depth follows the nesting depth of the JSON, and no limit is applied
				// here.
				foreach(var condition in Conditions!)
					condition.Validate();
			}
		}

		[Description("Matches when at least one condition in the or array matches. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}")]
		internal sealed class EmailSearchOrQueryDto : EmailSearchQueryDto
		{
			[JsonPropertyName("or")]
			[Description("A non-empty array of complete nested query conditions where at least one must match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}")]
			[MinLength(1)]
			public required EmailSearchQueryDto[] Conditions { get; init; }

			public override QueryCondition ToQuery(ValidationUtils utils)
			{
				// Same as the and node, but the children are combined with MatchAny, so one
				// matching child is enough.
				return BooleanQuery.MatchAny(Conditions.Select(condition => condition.ToQuery(utils)).ToArray());
			}

			public override void Validate()
			{
				// Same rules as the and node: rejects a null array, an empty array, or any null
				// entry.
				if(Conditions is not { Length: > 0 } || Conditions.Any(condition => condition == null))
					throw new JsonException("The 'or' condition must contain a non-empty array of conditions.");

				foreach(var condition in Conditions!)
					condition.Validate();
			}
		}

		[Description("Matches when the nested query condition does not match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}")]
		internal sealed class EmailSearchNotQueryDto : EmailSearchQueryDto
		{
			[JsonPropertyName("not")]
			[Description("One complete nested query condition that must not match. A complete nested email search condition. Use exactly one of \"properties\", \"and\", \"or\", or \"not\". \"properties\" is a leaf filter object evaluated against an individual email; \"and\" and \"or\" contain non-empty arrays of complete nested conditions; and \"not\" contains one complete nested condition. Every nested condition may use these same shapes again. When used by a conversation search, a conversation matches when at least one of its emails matches this condition. Example: {\"or\":[{\"properties\":{\"flagged\":true}},{\"not\":{\"properties\":{\"pinned\":true}}}]}")]
			public required EmailSearchQueryDto Condition { get; init; }

			public override QueryCondition ToQuery(ValidationUtils utils)
			{
				// A null child query becomes an InvalidOperationException rather than a NotQuery
				// around null.
				return new NotQuery(Condition.ToQuery(utils) ?? throw new InvalidOperationException("The nested 'not' condition did not produce a query."));
			}

			public override void Validate()
			{
				// Required only forces the property to appear in the JSON; an explicit JSON null
				// still leaves Condition null, which is caught here.
				if(Condition == null)
					throw new JsonException("The 'not' condition must contain one nested condition.");

				Condition.Validate();
			}
		}

		[Description("Email properties to match. All specified properties are combined as logical AND conditions.")]
		internal sealed class EmailSearchPropertiesDto
		{
			[Description("Matches emails whose subject contains this text.")]
			public string? SubjectContains { get; set; }

			[Description("Matches emails whose body contains this text.")]
			public string? BodyContains { get; set; }

			[Description("Matches emails whose sender contains all of these values - logical AND. If you need logical OR, use a different criteria.")]
			public string[]? FromContains { get; set; }

			[Description("Matches emails whose To recipients contain all of these values - logical AND. If you need logical OR, use a different criteria.")]
			public string[]? ToContains { get; set; }

			[Description("Matches emails whose Cc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria.")]
			public string[]? CcContains { get; set; }

			[Description("Matches emails whose Bcc recipients contain all of these values - logical AND. If you need logical OR, use a different criteria.")]
			public string[]? BccContains { get; set; }

			[Description("Matches emails sent on or after this date.")]
			public DateTime? DateFrom { get; set; }

			[Description("Matches emails sent on or before this date.")]
			public DateTime? DateTo { get; set; }

			[Description("Filters by unread state when specified.")]
			public bool? Unread { get; set; }

			[Description("Filters by flagged state when specified.")]
			public bool? Flagged { get; set; }

			[Description("Filters by pinned state when specified.")]
			public bool? Pinned { get; set; }

			[Description("Matches emails that have all of these tags. Tag search is case-sensitive. If empty array is specified only messages without tags are matched.")]
			public string[]? Tags { get; set; }

			[Description("Matches emails that belong to this category. `None`: no category; `Personal`: personal messages; `Social`: social-network messages; `Promotions`: promotional messages; `Updates`: service updates and notifications; `Forums`: mailing-list and forum messages; `Missing`: the message has not been classified yet.")]
			public MailClassification? Category { get; set; }

			[Description("Filters by normalized email importance. `High`, `Normal`, or `Low`. Emails without an Importance header are treated as `Normal`. Omit this property to leave importance unfiltered.")]
			public MailImportance? Importance { get; init; }

			[Description("Filters by presence of attachments when specified.")]
			public bool? HasAttachment { get; set; }

			[Description("Matches emails that have attachments whose name contains this text.")]
			public string? AttachmentNameContains { get; set; }

			[Description("Matches emails that have attachments whose contents contain this text.")]
			public string? AttachmentContentContains { get; set; }

			[Description("Matches emails that have notes whose contents contain this text.")]
			public string? NotesContain { get; set; }

			/// <summary>
			/// Adds one query for each property that is set, in a fixed order, then ANDs them.
			/// Strings that are null, empty or whitespace are ignored. For example, unread true
			/// with flagged true gives MatchAll(Not(ItemFlagsQuery Read), ItemFlagsQuery Flagged).
			/// Nothing set gives null.
			/// </summary>
			public QueryCondition? ToQuery(ValidationUtils utils)
			{
				var queries = new List<QueryCondition>();
				if(!string.IsNullOrWhiteSpace(SubjectContains))
				{
					queries.Add(new SubjectQuery(SubjectContains, true));
				}

				if(!string.IsNullOrWhiteSpace(BodyContains))
				{
					queries.Add(new BodyQuery(BodyContains, true));
				}

				// A date bound matches when either the received date or the sent date falls in the
				// range. A missing end is filled with DateTime.MinValue or MaxValue. Those same
				// extremes are rejected as input, since they are used as the open-end values.
				if(DateFrom != null)
				{
					if(DateFrom.Value == DateTime.MaxValue)
						throw utils.CreateException("dateFrom is invalid. Use a valid date or date-time value and retry.");

					if(DateTo != null)
					{
						if(DateTo.Value == DateTime.MinValue)
							throw utils.CreateException("dateTo is invalid. Use a valid date or date-time value and retry.");
						// Equal dateFrom and dateTo values pass, giving a range of a single
						// instant.
						if(DateFrom.Value > DateTo.Value)
							throw utils.CreateException("dateFrom cannot be later than dateTo. Adjust the range and retry.");

						queries.Add(
							BooleanQuery.MatchAny(new ReceivedDateQuery(DateFrom.Value, DateTo.Value),
								new SentDateQuery(DateFrom.Value, DateTo.Value)));
					}
					else
					{
						queries.Add(
							BooleanQuery.MatchAny(new ReceivedDateQuery(DateFrom.Value, DateTime.MaxValue),
								new SentDateQuery(DateFrom.Value, DateTime.MaxValue)));
					}
				}
				else if(DateTo != null)
				{
					if(DateTo.Value == DateTime.MinValue)
						throw utils.CreateException("dateTo is invalid. Use a valid date or date-time value and retry.");

					// With only dateTo set, the range runs from DateTime.MinValue to dateTo for
					// both the received and the sent date.
					queries.Add(
						BooleanQuery.MatchAny(new ReceivedDateQuery(DateTime.MinValue, DateTo.Value),
							new SentDateQuery(DateTime.MinValue, DateTo.Value)));
				}

				// An empty array is treated like an absent one. A single value gives one fuzzy
				// From query with no wrapper. Several values must all match: ["billing",
				// "invoice"] gives MatchAll of two From queries.
				if(FromContains?.Length > 0)
				{
					if(FromContains.Length == 1)
						queries.Add(new FuzzyMailAddressQuery(MailAddressType.From, FromContains[0], false));
					else
						queries.Add(BooleanQuery.MatchAll(FromContains.Select(f =>
							new FuzzyMailAddressQuery(MailAddressType.From, f, false)).ToArray()));
				}

				// Same single-or-AND handling as From, applied to the To recipients.
				if(ToContains?.Length > 0)
				{
					if(ToContains.Length == 1)
						queries.Add(new FuzzyMailAddressQuery(MailAddressType.To, ToContains[0], false));
					else
						queries.Add(BooleanQuery.MatchAll(ToContains.Select(f =>
							new FuzzyMailAddressQuery(MailAddressType.To, f, false)).ToArray()));
				}

				// Same single-or-AND handling as From, applied to the Cc recipients.
				if(CcContains?.Length > 0)
				{
					if(CcContains.Length == 1)
						queries.Add(new FuzzyMailAddressQuery(MailAddressType.Cc, CcContains[0], false));
					else
						queries.Add(BooleanQuery.MatchAll(CcContains.Select(f =>
							new FuzzyMailAddressQuery(MailAddressType.Cc, f, false)).ToArray()));
				}

				// Same single-or-AND handling as From, applied to the Bcc recipients.
				if(BccContains?.Length > 0)
				{
					if(BccContains.Length == 1)
						queries.Add(new FuzzyMailAddressQuery(MailAddressType.Bcc, BccContains[0], false));
					else
						queries.Add(BooleanQuery.MatchAll(BccContains.Select(f =>
							new FuzzyMailAddressQuery(MailAddressType.Bcc, f, false)).ToArray()));
				}

				if(Unread != null)
				{
					// Unread is expressed through the Read flag, so the meaning is
					// inverted here: unread true means the read flag is absent.
					if(Unread == true)
						queries.Add(new NotQuery(new ItemFlagsQuery(ItemFlags.Read)));
					else
						queries.Add(new ItemFlagsQuery(ItemFlags.Read));
				}

				// Flagged and pinned map straight onto their item flags: true requires the flag,
				// false wraps it in NotQuery.
				if(Flagged != null)
				{
					if(Flagged == true)
						queries.Add(new ItemFlagsQuery(ItemFlags.Flagged));
					else
						queries.Add(new NotQuery(new ItemFlagsQuery(ItemFlags.Flagged)));
				}

				if(Pinned != null)
				{
					if(Pinned == true)
						queries.Add(new ItemFlagsQuery(ItemFlags.Pinned));
					else
						queries.Add(new NotQuery(new ItemFlagsQuery(ItemFlags.Pinned)));
				}

				// Null leaves tags unfiltered, while an empty array selects only emails with no
				// tags through NoCategoryQuery. Each given tag becomes a CategoryNameQuery, and
				// all of them must match.
				if(Tags != null)
				{
					if(Tags.Length > 0)
						queries.Add(BooleanQuery.MatchAll(Tags.Select(t => new CategoryNameQuery(t)).ToArray()));
					else
						queries.Add(new NoCategoryQuery(false));
				}

				// This filters on the mail classification value, which is separate from the tag
				// filter above.
				if(Category != null)
					queries.Add(new MailClassificationQuery(Category.Value));

				if(Importance != null)
					queries.Add(new ImportanceQuery(Importance.Value));

				// Attachment presence is read from the HasAttachments item flag, not from
				// inspecting attachments.
				if(HasAttachment != null)
				{
					if(HasAttachment == true)
						queries.Add(new ItemFlagsQuery(ItemFlags.HasAttachments));
					else
						queries.Add(new NotQuery(new ItemFlagsQuery(ItemFlags.HasAttachments)));
				}

				// The name, content and notes filters each become one text query, and
				// whitespace-only input is skipped.
				if(!string.IsNullOrWhiteSpace(AttachmentNameContains))
					queries.Add(new AttachmentNameQuery(AttachmentNameContains, false));

				if(!string.IsNullOrWhiteSpace(AttachmentContentContains))
					queries.Add(new AttachmentContentQuery(AttachmentContentContains, false));

				if(!string.IsNullOrWhiteSpace(NotesContain))
					queries.Add(new NotesQuery(NotesContain, false));

				if(queries.Count > 0)
				{
					// A single query is returned without a MatchAll wrapper.
					if(queries.Count == 1)
						return queries[0];
					return BooleanQuery.MatchAll(queries.ToArray());
				}

				// Reached only when no property produced a query, for example {} or a subject of
				// only spaces. The properties node turns this into an error.
				return null;
			}
		}

		[Description("Matches email properties. All specified properties are combined as logical AND conditions.")]
		internal sealed class EmailSearchPropertiesQueryDto : EmailSearchQueryDto
		{
			[JsonPropertyName("properties")]
			[Description("The email properties to match. All specified properties are combined as logical AND conditions.")]
			public required EmailSearchPropertiesDto Properties { get; init; }

			public override QueryCondition ToQuery(ValidationUtils utils)
			{
				// An empty properties object passes Validate and fails here through
				// utils.CreateException instead of a JsonException. This happens during
				// conversion, after the whole tree has been validated.
				return Properties.ToQuery(utils) ?? throw utils.CreateException("The 'properties' condition did not contain a search property.");
			}

			public override void Validate()
			{
				// Only checks that the object is present; whether it sets any property is checked
				// in ToQuery.
				if(Properties == null)
					throw new JsonException("The 'properties' condition must contain one properties object.");
			}
		}

		#endregion
	}
}
