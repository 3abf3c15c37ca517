/*
 * Gives the email tools a compile-time System.Text.Json serializer context, so that DTOs, sort
 * parameters, attachment descriptors, search query shapes, nullable classification and importance
 * values, and result lists are read and written from generated metadata rather than through
 * reflection. The context is a private type nested in the static partial EmailTools class, so only
 * code inside that class can reach it. Its options set the wire format for every type it covers:
 * property names are written in lower snake case, and on reading they match regardless of letter
 * case.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Accounts.Email.Settings;
using RenriVel.Compose;
using RenriVel.Contact;
using static RenriVel.Extensions;
using RenriVel.ExternalLink;
using RenriVel.Interop.Crypto.Mime;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Conversation;
using RenriVel.MailFolders;
using RenriVel.Utils.Html;
using RenriVel.Protocols;
using RenriVel.Protocols.MSExchange;
using RenriVel.Protocols.MSExchange.Query;
using RenriVel.RecentlyOpenedEmails;
using RenriVel.RulesEngine.Actions;
using RenriVel.RulesEngine.Actions.Email.AddCategory;
using RenriVel.RulesEngine.Actions.Email.Delete;
using RenriVel.RulesEngine.Actions.Email.MarkAsRead;
using RenriVel.RulesEngine.Actions.Email.MarkAsUnread;
using RenriVel.RulesEngine.Actions.Email.MoveToClientFolder;
using RenriVel.RulesEngine.Actions.Email.MoveToExchangeFolder;
using RenriVel.RulesEngine.Actions.Email.RemoveCategory;
using RenriVel.RulesEngine.Actions.Email.SetFlag;
using RenriVel.Security;
using RenriVel.Services;
using RenriVel.Storage;
using RenriVel.Storage.Mailboxes;
using RenriVel.Utils.Text.MimeDecoder;
using Microsoft.Extensions.DependencyInjection;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;
using TimeoutException = System.TimeoutException;
using RenriVel.Extensions.Pool;
using RenriVel.Mail.References;
using RenriVel.Protocols.IMAP;
using RenriVel.Settings;
using RenriVel.Utils;
using RenriVel.Visualizer;
using System.Collections.Concurrent;
using RenriVel.Mail.Validation;
using RenriVel.Mail.Classification.Rules;
using RenriVel.Utils.Threading;
using RenriVel.Utils.Compress;
using RenriVel.Messages.Toast;
using RenriVel.LabelSystems.System;
using RenriVel.Settings.MailCategory;
using RenriVel.Extensions.Collections;
using RenriVel.MCP;
using RenriVel.QuickActions.QuickView;
using RenriVel.Resources;

namespace RenriVel.AI.Tools
{
    internal static partial class EmailTools
    {
        /// <summary>
        /// Generated metadata exists only for the root types named in these JsonSerializable
        /// attributes and for the types reachable from their members, so a new DTO or collection
        /// shape that is passed directly through this context has to be added here. IEnumerable and
        /// List forms are listed separately because the generator keys its metadata on the exact
        /// declared type, so List&lt;EmailDataDto&gt; and IEnumerable&lt;EmailDataDto&gt; each need
        /// their own entry. For example, SnakeCaseLower writes a property named ResultCount as
        /// result_count, and because reading ignores case, RESULT_COUNT also binds to it.
        /// </summary>
        [JsonSourceGenerationOptions(
            PropertyNamingPolicy = JsonKnownNamingPolicy.SnakeCaseLower,
            PropertyNameCaseInsensitive = true)]
        [JsonSerializable(typeof(EmailSearchLocationDto))]
        [JsonSerializable(typeof(EmailSearchQueryDto))]
        [JsonSerializable(typeof(EmailSearchSortParameter[]))]
        [JsonSerializable(typeof(ConversationSearchSortParameter[]))]
        [JsonSerializable(typeof(CreateEmailAttachmentDto[]))]
        [JsonSerializable(typeof(EmailReplyType))]
        [JsonSerializable(typeof(IncludeBody))]
        [JsonSerializable(typeof(SpecialMailFolderType))]
        [JsonSerializable(typeof(EmailFolderStatusDto))]
        [JsonSerializable(typeof(CreateEmailResultDto))]
        [JsonSerializable(typeof(MailClassification?))]
        [JsonSerializable(typeof(MailImportance?))]
        [JsonSerializable(typeof(IEnumerable<EmailAccountDto>))]
        [JsonSerializable(typeof(List<EmailAccountDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailSearchResultDto>))]
        [JsonSerializable(typeof(List<EmailSearchResultDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailSearchInConversationResultDto>))]
        [JsonSerializable(typeof(List<EmailSearchInConversationResultDto>))]
        [JsonSerializable(typeof(IEnumerable<ConversationSearchResultDto>))]
        [JsonSerializable(typeof(List<ConversationSearchResultDto>))]
        [JsonSerializable(typeof(IEnumerable<ConversationDataDto>))]
        [JsonSerializable(typeof(List<ConversationDataDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailDataDto>))]
        [JsonSerializable(typeof(List<EmailDataDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailCopyResultDto>))]
        [JsonSerializable(typeof(List<EmailCopyResultDto>))]
        [JsonSerializable(typeof(IEnumerable<EmailFolderDto>))]
        [JsonSerializable(typeof(List<EmailFolderDto>))]
        [JsonSerializable(typeof(List<EmailSearchSortParameter>))]
        [JsonSerializable(typeof(List<ConversationSearchSortParameter>))]
        [JsonSerializable(typeof(AttachmentFromFileDto))]
        [JsonSerializable(typeof(ReferencedAttachmentDto))]
        [JsonSerializable(typeof(AttachmentFromBlobDto))]
        [JsonSerializable(typeof(AttachmentFromEmailDto))]
        [JsonSerializable(typeof(EmailSearchAndQueryDto))]
        [JsonSerializable(typeof(EmailSearchOrQueryDto))]
        [JsonSerializable(typeof(EmailSearchNotQueryDto))]
        [JsonSerializable(typeof(EmailSearchPropertiesDto))]
        [JsonSerializable(typeof(EmailSearchPropertiesQueryDto))]
        private partial class EmailToolJsonSerializerContext : JsonSerializerContext;
    }
}
