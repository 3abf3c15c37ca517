/*
 * Stores and reads an account's mail in SQLite. Store writes a message's Mails row, its category
 * names and its MIME part tree, with one MimeParts row per part. Load rebuilds an item from a
 * Mails row plus its notes and reply-reminder times. Part structure is read back without bytes
 * (LoadMimePart), and header and content bytes are filled on demand (LoadMimePartContent) or
 * written back by the SetPart methods. FindByOids serves cached items and reads only the missing
 * ones in a single query. Conversations are never stored: the second repository interface composes
 * them from messages that share a conversationId. FindCallback turns mail-specific query
 * conditions into SQL WHERE fragments, using LIKE for text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Data.Sqlite;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Streams;
using static RenriVel.Mail.MailComposer;

namespace RenriVel.Storage.Mail.Data
{
    /// <summary>
    /// SQLite store of an account's mail: one row per message in Mails (envelope and state), its
    /// MIME parts in MimeParts (structure, header and content bytes), category names and reply
    /// reminders. Dates are kept as ticks; addresses and message ids in their encoded form.
    /// </summary>
    public class DbMailRepository : DbItemRepository<IMailRepositoryItem>, IMailRepository, IRepository<IConversationRepositoryItem>
    {
        /// <summary>
        /// The column order fixes the reader indexes used by Load: 0 id, 1 folder, 2 uniqueId, 3
        /// versionId, 4 syncFlags, 5 syncFolder, 6 flags, 7 size, 8 operationsPerformed, 9
        /// editTime, 10 account, 11 date, 12–14 received, reply and forward dates, 15
        /// downloadState, 16 conversationId, 17 sendAfter, 18 showAfterDate, 19 classification, 20
        /// subject, 21–26 the address columns, 27 inReplyTo, 28 references, 29 messageId, 30
        /// importance. Reordering or inserting a column here breaks Load, and notes are not in this
        /// list.
        /// </summary>
        private const string Columns = "\"id\", \"folder\", \"uniqueId\", \"versionId\", \"syncFlags\", \"syncFolder\", \"flags\", \"size\", \"operationsPerformed\", \"editTime\", \"account\", \"date\", \"receivedDate\", \"replyDate\", \"forwardDate\", \"downloadState\", \"conversationId\", \"sendAfter\", \"showAfterDate\", \"classification\", \"subject\", \"from\", \"sender\", \"replyTo\", \"to\", \"cc\", \"bcc\", \"inReplyTo\", \"references\", \"messageId\", \"importance\"";
        /// <summary>
        /// The part columns as LoadMimePart reads them, with index 1 as partName and 8 as the
        /// comma-joined languages; header and content bytes are left out so the structure loads
        /// without them.
        /// </summary>
        private const string PartColumns = "\"id\", \"partName\", \"contentType\", \"contentId\", \"contentDescription\", \"contentTransferEncoding\", \"contentMD5\", \"contentDisposition\", \"contentLanguage\", \"contentLocation\", \"synchronizationKey\", \"contentIsEncoded\", \"contentLength\", \"isHeaderDownloaded\", \"isContentDownloaded\"";

        /// <summary>
        /// Store calls it only when it is set and the item has no classification yet, and both
        /// Classify overloads route their results through SaveClassification.
        /// </summary>
        private readonly IMailClassifier mailClassifier;
        /// <summary>
        /// Scratch map from a missing oid to its index in the caller's array, with capacity for the
        /// 20 oids FindByOids accepts; it is cleared and filled only while objectCache is locked.
        /// </summary>
        private readonly Dictionary<ulong, int> oidsToIndex = new(20);
        /// <summary>
        /// Set as delegates by SetTagsFilterSettings, so each call returns the lists as they are at
        /// that moment; by default both are empty.
        /// </summary>
        private Func<IReadOnlyList<string>> tagsBlacklist = () => Array.Empty<string>();
        private Func<IReadOnlyList<string>> tagsWhitelist = () => Array.Empty<string>();
        /// <summary>
        /// Zero until EnableGmailOptimization stores a folder id.
        /// </summary>
        private ulong allItemsFolderId;

        /// <summary>
        /// The base class receives the category-name table and the message table that this class
        /// also queries directly.
        /// </summary>
        public DbMailRepository(DataStore dataStore, IMailClassifier mailClassifier, string dbLocation, SingleFileDatabaseContext singleFileDatabaseContext)
            : base(dataStore, dbLocation, "MailCategoryNames", "Mails", singleFileDatabaseContext, ["mail"], ["folders"])
        {
            this.mailClassifier = mailClassifier;
        }

        /// <summary>
        /// Raised by SetPartContent after any part's content is written, not only an attachment's.
        /// </summary>
        public event EventHandler<ItemEventArgs<IMailRepositoryItem>>? AttachmentDownloaded;
        /// <summary>
        /// Raised by StoreReplyNotificationMessageId once for each stored message that carries the
        /// reminder's Message-ID and has a conversation id.
        /// </summary>
        public event EventHandler<(IMailRepositoryItem item, ConversationId conversationId)>? ReplyNotificationConversationUpdated;
        /// <summary>
        /// Raised by Update for each snoozed item with a conversation when "Flags" is among the
        /// changed properties.
        /// </summary>
        public event EventHandler<ConversationId>? SnoozedConversationUpdated;

        public override int HighestSupportedVersion => 1;

        /// <summary>
        /// Largest part content kept in the database, in bytes.
        /// </summary>
        public int PartSizeLimit { get; } = 1000000000;

        #region Commands

        /// <summary>
        /// A null value becomes DBNull.Value, so the column is written as SQL NULL. The caller owns
        /// and disposes the command.
        /// </summary>
        private SqliteCommand CreateCommand(string text, params (string name, object? value)[] parameters)
        {
            var command = databaseConnection.CreateCommand();
            command.CommandText = text;
            foreach (var (name, value) in parameters)
                command.Parameters.Add(new SqliteParameter(name, value ?? DBNull.Value));
            return command;
        }

        /// <summary>
        /// Returns the number of rows changed, which SetHasServerTagsFlagForMessagesWithTags passes
        /// on.
        /// </summary>
        private int Execute(string text, params (string name, object? value)[] parameters)
        {
            using var command = CreateCommand(text, parameters);
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Null stays null, which stores SQL NULL.
        /// </summary>
        private static string? Encode(MailAddress? address) => address?.ToEncodedString();

        /// <summary>
        /// Gives MailAddress.Invalid for NULL or unparsable text instead of null, so a loaded
        /// envelope always has an address object.
        /// </summary>
        private static MailAddress DecodeAddress(SqliteDataReader reader, int i)
            => !reader.IsDBNull(i) && MailAddress.TryParse(reader.GetString(i), out var address) ? address : MailAddress.Invalid;

        /// <summary>
        /// Gives an empty collection for NULL or unparsable text.
        /// </summary>
        private static MailAddressCollection DecodeAddresses(SqliteDataReader reader, int i)
            => !reader.IsDBNull(i) && MailAddressCollection.TryParse(reader.GetString(i), out var addresses) ? addresses : new MailAddressCollection();

        private static MessageIdCollection DecodeMessageIds(SqliteDataReader reader, int i)
            => !reader.IsDBNull(i) && MessageIdCollection.TryParse(reader.GetString(i), out var ids) ? ids : new MessageIdCollection();

        private static string? GetString(SqliteDataReader reader, int i) => reader.IsDBNull(i) ? null : reader.GetString(i);

        /// <summary>
        /// Columns hold DateTime.Ticks. The kind is set to Utc whatever kind the stored value had,
        /// because Ticks does not record it.
        /// </summary>
        private static DateTime GetDate(SqliteDataReader reader, int i) => new DateTime(reader.GetInt64(i), DateTimeKind.Utc);

        #endregion

        #region Store / Update / Load

        /// <summary>
        /// The steps run in this order: take a new oid, classify if needed, settle the conversation
        /// id, insert the row, then the categories, then the part tree. The returned item replaces
        /// the one passed in.
        /// </summary>
        protected override IMailRepositoryItem Store(IMailRepositoryItem item)
        {
            ulong oid = GetPrimaryKey();
            var envelope = item.Envelope;
            var classification = item.Classification;
            // Classification runs only for an unclassified item that has a structure, and always
            // treats it as not sent.
            if (classification == MailClassification.None && mailClassifier != null && item.Structure != null)
                classification = mailClassifier.Classify(envelope, item.Structure.Headers, false);
            // A conversation id without a value (a message new to the store) gets one here.
            if (item.ConversationId is ConversationId conversationId && string.IsNullOrEmpty(conversationId.Id))
                item.ConversationId = new ConversationId(FindReferencedConversation(envelope) ?? Guid.NewGuid().ToString(), conversationId.Kind);

            // A null subject is stored as an empty string because Load reads column 20 with
            // GetString, which throws on NULL.
            Execute("INSERT INTO Mails (" + Columns + ") VALUES (@id, @folder, @uniqueId, @versionId, @syncFlags, @syncFolder, @flags, @size, @operationsPerformed, @editTime, @account, @date, @receivedDate, @replyDate, @forwardDate, @downloadState, @conversationId, @sendAfter, @showAfterDate, @classification, @subject, @from, @sender, @replyTo, @to, @cc, @bcc, @inReplyTo, @references, @messageId, @importance)",
                ("@id", oid), ("@folder", item.FolderId), ("@uniqueId", item.UniqueId?.Value), ("@versionId", item.VersionId?.Value),
                ("@syncFlags", item.SynchronizationFlags), ("@syncFolder", item.OldFolderId), ("@flags", (long)item.Flags), ("@size", item.Size),
                ("@operationsPerformed", item.OperationsPerformed), ("@editTime", item.EditTime.Ticks), ("@account", item.AccountId),
                ("@date", envelope.OriginationDate.Ticks), ("@receivedDate", item.ReceivedDate.Ticks), ("@replyDate", item.ReplyDate.Ticks),
                ("@forwardDate", item.ForwardDate.Ticks), ("@downloadState", (int)item.DownloadState), ("@conversationId", item.ConversationId?.ToString()),
                ("@sendAfter", item.SendAfter.Ticks), ("@showAfterDate", item.ShowAfterDate.Ticks), ("@classification", (int)classification),
                ("@subject", envelope.Subject ?? string.Empty), ("@from", Encode(envelope.From)), ("@sender", Encode(envelope.Sender)), ("@replyTo", Encode(envelope.ReplyTo)),
                ("@to", envelope.To?.ToEncodedString()), ("@cc", envelope.CC?.ToEncodedString()), ("@bcc", envelope.Bcc?.ToEncodedString()),
                ("@inReplyTo", envelope.InReplyTo?.ToEncodedString()), ("@references", envelope.References?.ToEncodedString()),
                ("@messageId", envelope.MessageId?.ToString()), ("@importance", (int)envelope.Importance));

            foreach (var categoryName in item.CategoryNames)
                StoreCategoryName(oid, categoryName);

            // Neither a missing structure nor MimePart.Empty produces part rows.
            DbMimePart? structure = null;
            if (item.Structure != null && item.Structure != MimePart.Empty)
            {
                structure = new DbMimePart(this, item.Structure);
                StoreMimePart(oid, structure);
            }

            // When parts were stored, the returned structure is a DbRootMimePart over the stored
            // tree, so later part lookups and writes find DbMimePart objects; otherwise the
            // original structure is kept.
            return new MailRepositoryItem(oid, envelope, structure != null ? new DbRootMimePart(this, oid, structure) : item.Structure, item.Flags, item.Size,
                item.OperationsPerformed, item.EditTime, item.AccountId, item.FolderId, item.UniqueId, item.VersionId, item.SynchronizationFlags,
                item.OldFolderId, item.ReceivedDate, item.ReplyDate, item.ForwardDate, item.DownloadState, item.ConversationId, item.SendAfter,
                item.CategoryNames, item.ShowAfterDate, classification);
        }

        /// <summary>
        /// The conversation of the last message the envelope answers or refers to (In-Reply-To, References) that
        /// this store holds; null when it holds none.
        /// </summary>
        private string? FindReferencedConversation(IMailEnvelope envelope)
        {
            // References and then In-Reply-To are reversed, so the last referenced message is
            // tried first. For example, References [A, B] and In-Reply-To [C] are tried as C, B,
            // A.
            var referenced = (envelope.References ?? new MessageIdCollection()).Concat(envelope.InReplyTo ?? new MessageIdCollection()).Reverse();
            foreach (var messageId in referenced.Select(id => id.ToString()).Where(id => !string.IsNullOrEmpty(id)))
            {
                // Rows with an empty conversation id are skipped, and so are NULL ones, because
                // NULL<>'' is not true.
                using var command = CreateCommand("SELECT \"conversationId\" FROM Mails WHERE \"messageId\"=@messageId AND \"conversationId\"<>''", ("@messageId", messageId));
                // The first matching row decides. Only the Id part is returned; the caller keeps
                // the new message's own Kind.
                if (command.ExecuteScalar() is string conversationId)
                    return ConversationId.FromString(conversationId).Id;
            }
            return null;
        }

        /// <summary>
        /// Setting messageId on the part lets LoadMimePartContent and the SetPart methods find its
        /// row later.
        /// </summary>
        private void StoreMimePart(ulong messageId, DbMimePart part)
        {
            part.messageId = messageId;
            // Languages are joined with commas and split back on commas by LoadMimePart. Missing
            // header or content bytes are stored as NULL.
            Execute("INSERT INTO MimeParts (\"messageId\", \"partName\", \"contentType\", \"contentId\", \"contentDescription\", \"contentTransferEncoding\", \"contentMD5\", \"contentDisposition\", \"contentLanguage\", \"contentLocation\", \"synchronizationKey\", \"contentIsEncoded\", \"contentLength\", \"isHeaderDownloaded\", \"isContentDownloaded\", \"header\", \"content\") VALUES (@messageId, @partName, @contentType, @contentId, @contentDescription, @contentTransferEncoding, @contentMD5, @contentDisposition, @contentLanguage, @contentLocation, @synchronizationKey, @contentIsEncoded, @contentLength, @isHeaderDownloaded, @isContentDownloaded, @header, @content)",
                ("@messageId", messageId), ("@partName", part.partName), ("@contentType", part.ContentType?.ToString()), ("@contentId", part.ContentId),
                ("@contentDescription", part.ContentDescription), ("@contentTransferEncoding", (int)part.ContentTransferEncoding), ("@contentMD5", part.ContentMD5),
                ("@contentDisposition", part.ContentDisposition?.ToString()), ("@contentLanguage", string.Join(",", part.ContentLanguage)),
                ("@contentLocation", part.ContentLocation), ("@synchronizationKey", part.SynchronizationKey?.ToString()), ("@contentIsEncoded", part.contentIsEncoded),
                ("@contentLength", part.ContentLength), ("@isHeaderDownloaded", part.IsHeaderDownloaded), ("@isContentDownloaded", part.IsContentDownloaded),
                ("@header", part.header?.ToArray()), ("@content", part.content?.ToArray()));

            // Writing parent before children (pre-order) gives each parent a lower row id than its
            // children. LoadMimePart relies on this through ORDER BY id.
            foreach (DbMimePart child in part.subParts)
                StoreMimePart(messageId, child);
        }

        /// <summary>
        /// Every listed Mails column is written whatever propertyNames holds. The names only decide
        /// the reminder, category and snooze side effects. Size, dates and envelope columns are not
        /// updated.
        /// </summary>
        protected override void Update(IEnumerable<IMailRepositoryItem> items, IEnumerable<string> propertyNames)
        {
            foreach (var item in items)
            {
                // On the right side of SET, SQLite reads "flags" from the row before the update.
                // lastMarkAsRead becomes now only when the item is read and the stored row was
                // not, for example on a move from unread to read. If the row was already read, the
                // old time is kept.
                Execute("UPDATE Mails SET \"folder\"=@folder, \"uniqueId\"=@uniqueId, \"versionId\"=@versionId, \"syncFlags\"=@syncFlags, \"syncFolder\"=@syncFolder, \"flags\"=@flags, \"replyDate\"=@replyDate, \"forwardDate\"=@forwardDate, \"downloadState\"=@downloadState, \"conversationId\"=@conversationId, \"sendAfter\"=@sendAfter, \"showAfterDate\"=@showAfterDate, \"classification\"=@classification, \"notes\"=@notes, \"lastMarkAsRead\"=CASE WHEN @read<>0 AND (\"flags\" & @readFlag)=0 THEN @now ELSE \"lastMarkAsRead\" END WHERE \"id\"=@id",
                    ("@id", item.Oid), ("@folder", item.FolderId), ("@uniqueId", item.UniqueId?.Value), ("@versionId", item.VersionId?.Value),
                    ("@syncFlags", item.SynchronizationFlags), ("@syncFolder", item.OldFolderId), ("@flags", (long)item.Flags),
                    ("@replyDate", item.ReplyDate.Ticks), ("@forwardDate", item.ForwardDate.Ticks), ("@downloadState", (int)item.DownloadState),
                    ("@conversationId", item.ConversationId?.ToString()), ("@sendAfter", item.SendAfter.Ticks), ("@showAfterDate", item.ShowAfterDate.Ticks),
                    ("@classification", (int)item.Classification), ("@read", (item.Flags & MailFlags.HasBeenRead) != 0),
                    ("@readFlag", (int)MailFlags.HasBeenRead), ("@now", DateTime.UtcNow.Ticks), ("@notes", item.Notes));

                // Reminders are keyed by Message-ID, not oid, so a message without one cannot hold
                // a reminder, and copies sharing the id share it.
                if ((propertyNames.Contains("notifyWhenReplied") || propertyNames.Contains("notifyWhenNotReplied")) && item.Envelope.MessageId?.ToString() is string messageId)
                    StoreReplyNotificationMessageId(messageId, item.NotifyWhenReplied, item.NotifyWhenNotReplied);

                // The category names are replaced as a whole: all are removed, then the current
                // set is stored.
                if (propertyNames.Contains("CategoryNames"))
                {
                    RemoveCategoryNames(new[] { item.Oid });
                    foreach (var categoryName in item.CategoryNames)
                        StoreCategoryName(item.Oid, categoryName);
                }

                if (propertyNames.Contains("Flags") && (item.Flags & MailFlags.Snoozed) != 0 && item.ConversationId != null)
                    SnoozedConversationUpdated?.Invoke(this, item.ConversationId);
            }
        }

        /// <summary>
        /// Reads one row laid out as Columns. It then runs two further queries per item, for notes
        /// and reply-reminder times. The structure is a DbRootMimePart given only the oid; no part
        /// rows are read here.
        /// </summary>
        private IMailRepositoryItem Load(SqliteDataReader reader)
        {
            ulong oid = (ulong)reader.GetInt64(0);
            var envelope = new MailEnvelope(GetDate(reader, 11), reader.GetString(20), DecodeAddress(reader, 21), DecodeAddress(reader, 22),
                DecodeAddress(reader, 23), DecodeAddresses(reader, 24), DecodeAddresses(reader, 25), DecodeAddresses(reader, 26),
                DecodeMessageIds(reader, 27), DecodeMessageIds(reader, 28), new MessageId(GetString(reader, 29)), (MailImportance)reader.GetInt32(30));

            // The column may hold text or an integer, and the stored value's type picks the
            // constructor. NULL gives null.
            UniqueId? uniqueId = reader.IsDBNull(2) ? null : reader.GetValue(2) is string uniqueString ? new UniqueId(uniqueString) : new UniqueId(reader.GetInt64(2));
            VersionId? versionId = reader.IsDBNull(3) ? null : reader.GetValue(3) is string versionString ? new VersionId(versionString) : new VersionId(reader.GetInt64(3));
            // Parsed with ConversationId.FromString, the counterpart of the ToString form that
            // Store and Update write.
            string? conversationId = GetString(reader, 16);

            var item = new MailRepositoryItem(oid, envelope, new DbRootMimePart(this, oid), (MailFlags)reader.GetInt64(6), reader.GetInt64(7),
                reader.GetInt64(8), new TimeSpan(reader.GetInt64(9)), GetString(reader, 10), (ulong)reader.GetInt64(1), uniqueId!, versionId!,
                (ulong)reader.GetInt64(4), (ulong)reader.GetInt64(5), GetDate(reader, 12), GetDate(reader, 13), GetDate(reader, 14),
                (MailDownloadState)reader.GetInt32(15), conversationId != null ? ConversationId.FromString(conversationId) : null, GetDate(reader, 17),
                LoadCategoryNames(oid).Keys, GetDate(reader, 18), (MailClassification)reader.GetInt32(19))
            {
                // Notes are not in Columns and come from a separate query.
                Notes = LoadNotes(oid)
            };
            // Reminder times are stored as ticks; a NULL time means that reminder is not set.
            if (envelope.MessageId?.ToString() is string messageId)
            {
                using var command = CreateCommand("SELECT \"notifyWhenReplied\", \"notifyWhenNotReplied\" FROM ReplyNotifications WHERE \"messageId\"=@messageId", ("@messageId", messageId));
                using var notifications = command.ExecuteReader();
                if (notifications.Read())
                {
                    item.NotifyWhenReplied = notifications.IsDBNull(0) ? null : GetDate(notifications, 0);
                    item.NotifyWhenNotReplied = notifications.IsDBNull(1) ? null : GetDate(notifications, 1);
                }
            }
            return item;
        }

        /// <summary>
        /// Gives null both for a NULL column and for a missing row.
        /// </summary>
        private string? LoadNotes(ulong oid)
        {
            using var command = CreateCommand("SELECT \"notes\" FROM Mails WHERE \"id\"=@id", ("@id", oid));
            return command.ExecuteScalar() as string;
        }

        /// <summary>
        /// Works in two phases. First the cache alone is checked, with no database lock. If
        /// anything is missing, the read lock is taken, the cache is checked again because other
        /// calls may have loaded items meanwhile, and one IN query reads the rest. Oids with no row
        /// leave null in their slot.
        /// </summary>
        public sealed override void FindByOids(IList<ulong> oids, IMailRepositoryItem[] items)
        {
            ThrowIfDisposed();
            int count = oids.Count;
            // Accepts at most 20 oids and an array at least as long as the list; otherwise it
            // throws NotSupportedException.
            if (count > 20 || items.Length < count)
                throw new NotSupportedException();

            bool anyMissing = false;
            // The |= keeps looking up every oid, so each cached item is placed even after the
            // first miss.
            lock (objectCache)
            {
                for (int i = 0; i < count; i++)
                    anyMissing |= !objectCache.TryGetValue(oids[i], out items[i]);
            }

            if (!anyMissing)
                return;

            using (databaseLock.ReadLock())
            {
                // Checked again under the lock, since disposal may have happened while waiting for
                // it.
                ThrowIfDisposed();
                lock (objectCache)
                {
                    oidsToIndex.Clear();
                    var parameters = new List<(string, object?)>();
                    for (int i = 0; i < count; i++)
                    {
                        // Slots filled in the first phase are skipped.
                        if (items[i] != null)
                            continue;
                        objectCache.TryGetValue(oids[i], out items[i]);
                        if (items[i] == null)
                        {
                            // Parameters are numbered in order of the missing oids. For example,
                            // with oids [5, 7, 9] and 7 cached, @id0=5 and @id1=9, and the map is
                            // 5→0 and 9→2.
                            parameters.Add(($"@id{parameters.Count}", oids[i]));
                            oidsToIndex[oids[i]] = i;
                        }
                    }
                    if (parameters.Count == 0)
                        return;

                    using var command = CreateCommand("SELECT " + Columns + " FROM " + indexTable + " WHERE \"id\" IN (" + string.Join(", ", parameters.Select(p => p.Item1)) + ")", parameters.ToArray());
                    using var reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        var item = Load(reader);
                        // Rows may come back in any order, so the map puts each item at its
                        // caller's index; each is also cached.
                        items[oidsToIndex[item.Oid]] = item;
                        objectCache[item.Oid] = item;
                    }
                }
            }
        }

        /// <summary>
        /// After the base removal, the part rows of the same messages are deleted. oidList is
        /// placed into the IN list as given, so it must already be comma-separated ids.
        /// </summary>
        protected override void RemoveOids(object senderContext, string oidList)
        {
            base.RemoveOids(senderContext, oidList);

            using (var command = databaseConnection.CreateCommand())
            {
                command.CommandText = string.Format("DELETE FROM MimeParts WHERE \"messageId\" IN ({0})", oidList);
                command.ExecuteNonQuery();
            }
        }

        #endregion

        #region MIME parts

        /// <summary>
        /// Rebuilds the stored part tree of a message without header or content bytes (these load
        /// on first access). Returns null when the message has no stored parts.
        /// </summary>
        internal DbMimePart? LoadMimePart(ulong oid)
        {
            // Gives null once the repository is disposed.
            using (databaseLock.ReadLock())
            {
                if (IsDisposed)
                    return null;

                var parts = new Dictionary<string, DbMimePart>();
                DbMimePart? root = null;
                // Ordering by row id gives StoreMimePart's pre-order, so the root comes first and
                // every parent comes before its children.
                using var command = CreateCommand("SELECT " + PartColumns + " FROM MimeParts WHERE \"messageId\"=@messageId ORDER BY \"id\"", ("@messageId", oid));
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    string partName = reader.GetString(1);
                    string? language = GetString(reader, 8);
                    var part = new DbMimePart(this, partName, GetString(reader, 2) is string contentType ? new ContentType(contentType) : null!,
                        GetString(reader, 3)!, GetString(reader, 4)!, (ContentTransferEncoding)reader.GetInt32(5), GetString(reader, 6)!,
                        GetString(reader, 7) is string disposition ? new ContentDisposition(disposition) : null!,
                        string.IsNullOrEmpty(language) ? Array.Empty<string>() : language!.Split(','), GetString(reader, 9)!, GetString(reader, 10)!,
                        oid, reader.GetBoolean(11), reader.GetInt64(12), reader.GetBoolean(13), reader.GetBoolean(14));

                    // The first row becomes the root whatever its name.
                    if (root == null)
                    {
                        root = part;
                    }
                    else
                    {
                        // The parent is the part named by the text before the last dot, so "2.1"
                        // hangs under "2". A name without a dot, or with an unknown prefix, hangs
                        // under the root.
                        int dot = partName.LastIndexOf('.');
                        var parent = dot < 0 ? root : parts.TryGetValue(partName.Substring(0, dot), out var p) ? p : root;
                        part.parent = parent;
                        parent.subParts.Add(part);
                    }
                    // Every part, including the root, is registered so that later rows can find it
                    // as a parent.
                    parts[partName] = part;
                }
                return root;
            }
        }

        /// <summary>
        /// Fills whichever of the part's header and content is missing from the database.
        /// </summary>
        internal void LoadMimePartContent(DbMimePart part)
        {
            // Only null fields are filled, so bytes already set in memory are not overwritten. The
            // row is matched by messageId and partName, so the part's messageId must be set.
            using (databaseLock.ReadLock())
            {
                if (IsDisposed)
                    return;

                using var command = CreateCommand("SELECT \"header\", \"content\" FROM MimeParts WHERE \"messageId\"=@messageId AND \"partName\"=@partName", ("@messageId", part.messageId), ("@partName", part.partName));
                using var reader = command.ExecuteReader();
                if (reader.Read())
                {
                    if (part.header == null && !reader.IsDBNull(0))
                        part.header = new ScatteredMemoryStream((byte[])reader.GetValue(0));
                    if (part.content == null && !reader.IsDBNull(1))
                        part.content = new ScatteredMemoryStream((byte[])reader.GetValue(1));
                }
            }
        }

        /// <summary>
        /// Works only when the structure is a DbRootMimePart (from Load or Store) or a DbMimePart;
        /// any other structure gives null.
        /// </summary>
        private DbMimePart? FindStoredPart(IMailRepositoryItem item, string name)
            => (item.Structure as DbRootMimePart)?.FindPart(name) ?? (item.Structure as DbMimePart)?.FindPart(name);

        public bool TryFindPart(IMailRepositoryItem item, string name, [NotNullWhen(true)] out IStoredMimePart? part)
        {
            part = FindStoredPart(item, name);
            return part != null;
        }

        /// <summary>
        /// The row is updated even when the item's structure does not hold the part; the in-memory
        /// part is updated only if it is found. A null key stores NULL.
        /// </summary>
        public void SetPartSynchronizationKey(IMailRepositoryItem item, string name, object synchronizationKey)
        {
            using (databaseLock.WriteLock())
            {
                Execute("UPDATE MimeParts SET \"synchronizationKey\"=@key WHERE \"messageId\"=@messageId AND \"partName\"=@partName",
                    ("@key", synchronizationKey?.ToString()), ("@messageId", item.Oid), ("@partName", name));
            }
            var part = FindStoredPart(item, name);
            if (part != null)
                part.SynchronizationKey = synchronizationKey!;
        }

        /// <summary>
        /// Unlike SetPartSynchronizationKey, nothing is written when the part is not found. The
        /// stored bytes are taken from the part after SetHeader, not from the incoming stream.
        /// </summary>
        public void SetPartHeader(IMailRepositoryItem item, string name, Stream header)
        {
            var part = FindStoredPart(item, name);
            if (part == null)
                return;
            part.SetHeader(header);
            using (databaseLock.WriteLock())
            {
                Execute("UPDATE MimeParts SET \"header\"=@header, \"isHeaderDownloaded\"=1 WHERE \"messageId\"=@messageId AND \"partName\"=@partName",
                    ("@header", part.header!.ToArray()), ("@messageId", item.Oid), ("@partName", name));
            }
        }

        /// <summary>
        /// The downloaded flag is taken from the part after SetContent, and the event is raised
        /// after the write lock is released.
        /// </summary>
        public void SetPartContent(IMailRepositoryItem item, string name, Stream content, bool encoded)
        {
            var part = FindStoredPart(item, name);
            if (part == null)
                return;
            part.SetContent(content, encoded);
            using (databaseLock.WriteLock())
            {
                Execute("UPDATE MimeParts SET \"content\"=@content, \"isContentDownloaded\"=@downloaded WHERE \"messageId\"=@messageId AND \"partName\"=@partName",
                    ("@content", part.content?.ToArray()), ("@downloaded", part.IsContentDownloaded), ("@messageId", item.Oid), ("@partName", name));
            }
            AttachmentDownloaded?.Invoke(this, new ItemEventArgs<IMailRepositoryItem>(item));
        }

        /// <summary>
        /// Clears the content bytes of every part of every message and marks every message not
        /// downloaded. Header bytes stay in the database, so LoadMimePartContent can refill a
        /// header cleared from a cached item.
        /// </summary>
        public void RemoveAllMessageBodies()
        {
            using (databaseLock.WriteLock())
            {
                Execute("UPDATE MimeParts SET \"content\"=NULL, \"isContentDownloaded\"=0");
                Execute("UPDATE Mails SET \"downloadState\"=@state", ("@state", (int)MailDownloadState.NotDownloaded));
            }
            lock (objectCache)
            {
                foreach (var pair in objectCache)
                {
                    var item = pair.Value;
                    (item.Structure as IDbMimePart)?.ClearContentAndHeader();
                    item.DownloadState = MailDownloadState.NotDownloaded;
                }
            }
        }

        #endregion

        #region Settings, tags, reminders, classification

        public void EnableGmailOptimization(ulong allItemsFolderId)
        {
            this.allItemsFolderId = allItemsFolderId;
        }

        public void SetTagsFilterSettings(Func<IReadOnlyList<string>> blacklist, Func<IReadOnlyList<string>> whitelist)
        {
            tagsBlacklist = blacklist;
            tagsWhitelist = whitelist;
        }

        /// <summary>
        /// Only rows whose hasServerTags is 0 and whose id appears in MailCategoryNames are set, so
        /// the returned count covers newly marked messages only.
        /// </summary>
        public int SetHasServerTagsFlagForMessagesWithTags()
        {
            using (databaseLock.WriteLock())
            {
                return Execute("UPDATE Mails SET \"hasServerTags\"=1 WHERE \"hasServerTags\"=0 AND \"id\" IN (SELECT \"id\" FROM MailCategoryNames)");
            }
        }

        public void StoreReplyNotificationMessageId(string messageId, DateTime? notifyWhenReplied, DateTime? notifyWhenNotReplied)
        {
            using (databaseLock.WriteLock())
            {
                // INSERT OR REPLACE keeps one row per Message-ID, and new times replace old ones.
                // A null time is stored as NULL.
                Execute("INSERT OR REPLACE INTO ReplyNotifications (\"messageId\", \"notifyWhenReplied\", \"notifyWhenNotReplied\") VALUES (@messageId, @replied, @notReplied)",
                    ("@messageId", messageId), ("@replied", notifyWhenReplied?.Ticks), ("@notReplied", notifyWhenNotReplied?.Ticks));
            }

            // The events are raised after the read lock is released, once for each message that
            // has this Message-ID and a conversation id.
            var items = new List<IMailRepositoryItem>();
            using (databaseLock.ReadLock())
            {
                using var command = CreateCommand("SELECT " + Columns + " FROM Mails WHERE \"messageId\"=@messageId AND \"conversationId\" IS NOT NULL", ("@messageId", messageId));
                using var reader = command.ExecuteReader();
                while (reader.Read())
                    items.Add(Load(reader));
            }
            foreach (var item in items)
                ReplyNotificationConversationUpdated?.Invoke(this, (item, item.ConversationId!));
        }

        /// <summary>
        /// Both SQL and a second pass do the matching. For example, "a_b" becomes the pattern
        /// "%a\_b%", escaped so that %, _ and \ match literally in from and to. A row can hold
        /// several encoded addresses, so each decoded address is kept only if its address or name
        /// contains the text, ignoring case. Duplicates are dropped by address, first seen wins.
        /// </summary>
        public IEnumerable<MailAddress> FindMailAddresses(string part)
        {
            var addresses = new List<MailAddress>();
            using (databaseLock.ReadLock())
            {
                using var command = CreateCommand("SELECT DISTINCT \"from\" FROM Mails WHERE \"from\" LIKE @part ESCAPE '\\' UNION SELECT DISTINCT \"to\" FROM Mails WHERE \"to\" LIKE @part ESCAPE '\\'",
                    ("@part", "%" + part.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%"));
                using var reader = command.ExecuteReader();
                var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                while (reader.Read())
                {
                    foreach (var address in DecodeAddresses(reader, 0))
                    {
                        if ((address.Address.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0 || address.Name.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0) && seen.Add(address.Address))
                            addresses.Add(address);
                    }
                }
            }
            return addresses;
        }

        public void Classify(IEnumerable<IMailRepositoryItem> items)
        {
            foreach (var item in items)
            {
                // Sent mail and drafts are classified with the flag set to true. Each item is
                // saved under its own write lock.
                var classification = mailClassifier.Classify(item.Envelope, item.Structure.Headers, (item.Flags & (MailFlags.Sent | MailFlags.Draft)) != 0);
                SaveClassification(item, classification);
            }
        }

        public void Classify(IEnumerable<IMailRepositoryItem> items, MailClassification classification)
        {
            foreach (var item in items)
                SaveClassification(item, classification);
        }

        /// <summary>
        /// Writes the database first, then the item in memory.
        /// </summary>
        private void SaveClassification(IMailRepositoryItem item, MailClassification classification)
        {
            using (databaseLock.WriteLock())
            {
                Execute("UPDATE Mails SET \"classification\"=@classification WHERE \"id\"=@id", ("@classification", (int)classification), ("@id", item.Oid));
            }
            item.Classification = classification;
        }

        /// <summary>
        /// Composes a conversation from all its messages, ordered by received date, so the last
        /// message is the most recently received. Its oid, subject, dates and classification
        /// represent the conversation. Unread, flagged and similar states are true if any message
        /// has them. Gives null when no message carries the id.
        /// </summary>
        public IConversationRepositoryItem? FindConversation(ConversationId conversationId)
        {
            var items = new List<IMailRepositoryItem>();
            using (databaseLock.ReadLock())
            {
                using var command = CreateCommand("SELECT " + Columns + " FROM Mails WHERE \"conversationId\"=@conversationId ORDER BY \"receivedDate\"", ("@conversationId", conversationId.ToString()));
                using var reader = command.ExecuteReader();
                while (reader.Read())
                    items.Add(Load(reader));
            }
            if (items.Count == 0)
                return null;

            var last = items[items.Count - 1];
            var categories = new HashSet<string>(items.SelectMany(i => i.CategoryNames), StringComparer.OrdinalIgnoreCase);
            // Senders are grouped by From address with a message count each. Recipients are
            // grouped by To address over all messages.
            var senders = items.Where(i => i.Envelope.From != null).GroupBy(i => i.Envelope.From).Select(g => new ConversationPerson(g.Key, g.Count())).ToList();
            var recipients = items.SelectMany(i => i.Envelope.To).GroupBy(a => a).Select(g => new ConversationPerson(g.Key, g.Count())).ToList();
            // The literal false and default arguments are values this store does not compute.
            return new ConversationRepositoryItem(last.Oid, conversationId, items.Any(i => (i.Flags & MailFlags.HasBeenRead) == 0),
                items.Any(i => (i.Flags & MailFlags.Recent) != 0), items.Any(i => (i.Flags & MailFlags.Flagged) != 0),
                items.Any(i => (i.Flags & MailFlags.HasAttachments) != 0), false, false, false, null, false,
                items.Any(i => (i.Flags & MailFlags.Snoozed) != 0), false, senders, recipients, categories, last.Classification,
                last.Envelope.Subject, last.Envelope.OriginationDate, last.ReceivedDate, items.Count, items.Select(i => i.FolderId).Distinct().ToList(),
                last.ShowAfterDate, last.Oid, (last.Flags & (MailFlags.HasBeenRead | MailFlags.Snoozed)) != 0, last.ReceivedDate, string.Empty,
                false, default, default, false, MailSyncState.Unknown);
        }

        #endregion

        #region Conversations

        // The conversations are not stored: each is composed from its messages (FindConversation)
        // and is known by the oid of its last message. A condition selects the conversations that
        // have a message matching it; the order compares the conversations' properties named like
        // the sort fields. Conversations are changed through their messages.

        private IEnumerable<ConversationId> FindConversationIds(QueryCondition? condition)
            => Find(condition).Select(mail => mail.ConversationId).Where(conversationId => conversationId != null).Distinct()!;

        /// <summary>
        /// The condition selects messages. Their distinct conversation ids are composed one by one,
        /// ordering is done in memory, and the limit is applied last. Conversations that compose to
        /// null are dropped.
        /// </summary>
        IEnumerable<IConversationRepositoryItem> IRepository<IConversationRepositoryItem>.Find(QueryCondition? condition, OrderModifier? order, int? limit)
        {
            var conversations = FindConversationIds(condition).Select(FindConversation).Where(conversation => conversation != null);
            if (order != null && order.Fields.Length > 0)
                conversations = conversations.OrderBy(conversation => conversation, Comparer<IConversationRepositoryItem?>.Create((x, y) => CompareConversations(x!, y!, order)));
            return (limit != null ? conversations.Take(limit.Value) : conversations)!;
        }

        /// <summary>
        /// Compares by the properties named like the sort fields (case aside); a list by its items
        /// joined with commas, and a field without such a property not at all.
        /// </summary>
        private static int CompareConversations(IConversationRepositoryItem x, IConversationRepositoryItem y, OrderModifier order)
        {
            // An IComparable value is used as is and a list is joined with commas; for example,
            // folder ids [3, 5] become "3,5". Anything else gives null.
            static IComparable? GetSortValue(object? value)
                => value as IComparable ?? (value is System.Collections.IEnumerable list ? string.Join(",", list.Cast<object>()) : null);

            foreach (var field in order.Fields)
            {
                // Only the first name of each sort field is used, matched to a public property
                // ignoring case. A field with no matching property is skipped.
                var property = typeof(IConversationRepositoryItem).GetProperty(field.Fields[0], System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (property == null)
                    continue;
                int result = field.CompareValues(GetSortValue(property.GetValue(x))!, GetSortValue(property.GetValue(y))!);
                if (result != 0)
                    return result;
            }
            return 0;
        }

        /// <summary>
        /// The oid is a message's. Its conversation is composed, giving null if the message is
        /// missing or has no conversation id.
        /// </summary>
        IConversationRepositoryItem IRepository<IConversationRepositoryItem>.FindByOid(ulong oid)
            => (FindByOid(oid)?.ConversationId is ConversationId conversationId ? FindConversation(conversationId) : null)!;

        /// <summary>
        /// Nothing is cached for conversations, so reverting simply composes the conversation
        /// again.
        /// </summary>
        IConversationRepositoryItem IRepository<IConversationRepositoryItem>.Revert(ulong oid)
            => ((IRepository<IConversationRepositoryItem>)this).FindByOid(oid);

        IConversationRepositoryItem[] IRepository<IConversationRepositoryItem>.FindByOids(IList<ulong> oids)
            => oids.Select(((IRepository<IConversationRepositoryItem>)this).FindByOid).ToArray();

        void IRepository<IConversationRepositoryItem>.FindByOids(IList<ulong> oids, IConversationRepositoryItem[] items)
        {
            for (int i = 0; i < oids.Count; i++)
                items[i] = ((IRepository<IConversationRepositoryItem>)this).FindByOid(oids[i]);
        }

        /// <summary>
        /// Counts distinct conversation ids of matching messages without composing any
        /// conversation.
        /// </summary>
        ulong IRepository<IConversationRepositoryItem>.GetCount(QueryCondition? query) => (ulong)FindConversationIds(query).Count();

        IDictionary<string, string> IRepository<IConversationRepositoryItem>.GetStatistics(CancellationToken cancellationToken) => GetStatistics(cancellationToken);

        /// <summary>
        /// Conversations cannot be added, removed or modified here, and the oid queries and events
        /// below throw as well; changes go through the messages.
        /// </summary>
        IEnumerable<IConversationRepositoryItem> IRepository<IConversationRepositoryItem>.Add<ST>(object? senderContext, IEnumerable<ST> items) => throw new NotSupportedException();
        void IRepository<IConversationRepositoryItem>.Remove<ST>(object? senderContext, IEnumerable<ST> items) => throw new NotSupportedException();
        void IRepository<IConversationRepositoryItem>.Modify<ST>(object? senderContext, IEnumerable<ST> items, IReadOnlyList<string> propertyNames) => throw new NotSupportedException();
        List<SortKey> IRepository<IConversationRepositoryItem>.FindOids(QueryCondition? condition, CancellationToken cancellationToken, params SortField[] sortKeys) => throw new NotSupportedException();
        List<SortKey> IRepository<IConversationRepositoryItem>.FindOids(QueryCondition? condition, OrderModifier? order, int? limit, CancellationToken cancellationToken, params SortField[] sortKeys) => throw new NotSupportedException();
        void IRepository<IConversationRepositoryItem>.IterateOids(Action<SortKey> callback, QueryCondition? condition, params SortField[] sortKeys) => throw new NotSupportedException();
        void IRepository<IConversationRepositoryItem>.IterateRecordIds(Action<RecordIds> callback, QueryCondition? condition) => throw new NotSupportedException();
        ulong IRepository<IConversationRepositoryItem>.GetMax(string propertyName, QueryCondition? query) => throw new NotSupportedException();
        ulong IRepository<IConversationRepositoryItem>.GetMin(string propertyName, QueryCondition? query) => throw new NotSupportedException();

        event EventHandler<ItemEventArgs<IConversationRepositoryItem>> IRepository<IConversationRepositoryItem>.AddedItems { add => throw new NotSupportedException(); remove => throw new NotSupportedException(); }
        event EventHandler<ItemEventArgs<IConversationRepositoryItem>> IRepository<IConversationRepositoryItem>.RemovingItems { add => throw new NotSupportedException(); remove => throw new NotSupportedException(); }
        event EventHandler<ItemEventArgs<IConversationRepositoryItem>> IRepository<IConversationRepositoryItem>.RemovedItems { add => throw new NotSupportedException(); remove => throw new NotSupportedException(); }
        event EventHandler<ItemPropertyChangedEventArgs<IConversationRepositoryItem>> IRepository<IConversationRepositoryItem>.ModifyingItems { add => throw new NotSupportedException(); remove => throw new NotSupportedException(); }
        event EventHandler<ItemPropertyChangedEventArgs<IConversationRepositoryItem>> IRepository<IConversationRepositoryItem>.ModifiedItems { add => throw new NotSupportedException(); remove => throw new NotSupportedException(); }

        #endregion

        #region Queries

        /// <summary>
        /// Each case returns a SQL WHERE fragment; other conditions, and text conversions that give
        /// null, fall back to the base class.
        /// </summary>
        protected override RewrittenCondition FindCallback(QueryCondition query, QueryContext context)
        {
            switch (query)
            {
                case SizeQuery sizeQuery:
                    // BETWEEN is inclusive at both ends, with the bounds written into the SQL as
                    // numbers.
                    return $"\"size\" BETWEEN {sizeQuery.Min} AND {sizeQuery.Max}";
                case RenriVel.Storage.Mail.Query.MailAddressQuery mailAddressQuery:
                    // The address is used when present, else the display name, always matched by
                    // containment.
                    return ConvertAddressQuery(mailAddressQuery.Type, mailAddressQuery.Address ?? mailAddressQuery.DisplayName, false);
                case FuzzyMailAddressQuery fuzzyQuery:
                    return ConvertAddressQuery(fuzzyQuery.Type, fuzzyQuery.DisplayNameOrAddress, fuzzyQuery.IsPhrase);
                case HasReplyNotificationQuery replyQuery:
                    // With UnrepliedOnly, a message matches only if its reminder has a not-replied
                    // time and the message lacks the RepliedTo flag.
                    return replyQuery.UnrepliedOnly
                        ? $"\"messageId\" IN (SELECT \"messageId\" FROM ReplyNotifications WHERE \"notifyWhenNotReplied\" IS NOT NULL) AND (\"flags\" & {(int)MailFlags.RepliedTo})=0"
                        : "\"messageId\" IN (SELECT \"messageId\" FROM ReplyNotifications)";
                case HasReplyNotificationWithReplyDateQuery:
                    return "\"messageId\" IN (SELECT \"messageId\" FROM ReplyNotifications WHERE \"notifyWhenReplied\" IS NOT NULL)";
                case BodyQuery bodyQuery:
                    // Matches the content bytes of any part of the message, not only the text
                    // parts.
                    return ConvertText(new FieldQuery<string>("content", bodyQuery.Value, bodyQuery.Match)) is RewrittenCondition body
                        ? $"\"id\" IN (SELECT \"messageId\" FROM MimeParts WHERE {body.Where})" : base.FindCallback(query, context);
                case AttachmentNameQuery nameQuery:
                    // The name is searched within the stored Content-Disposition text of any part.
                    return ConvertText(new FieldQuery<string>("contentDisposition", nameQuery.Value, QueryMatchType.MatchContains)) is RewrittenCondition name
                        ? $"\"id\" IN (SELECT \"messageId\" FROM MimeParts WHERE {name.Where})" : base.FindCallback(query, context);
                case AttachmentContentQuery contentQuery:
                    // The stored content of the message's attachment parts (the mail store has no "attachmentContent" column).
                    return ConvertText(new FieldQuery<string>("content", contentQuery.Value, contentQuery.Match)) is RewrittenCondition attachmentContent
                        ? $"\"id\" IN (SELECT \"messageId\" FROM MimeParts WHERE \"contentDisposition\" LIKE 'attachment%' AND {attachmentContent.Where})" : base.FindCallback(query, context);
                // Selects messages never uploaded (no unique id) that are already flagged deleted.
                case NonUploadedAndMarkedForDeleteQuery:
                    return $"(\"uniqueId\" IS NULL AND (\"flags\" & {(long)MailFlags.Deleted}) <> 0)";
                case ConversationExistsCondition existsQuery:
                    // Matches every message of a conversation in which any message satisfies the
                    // inner condition, converted with this same callback.
                    return $"\"conversationId\" IN (SELECT \"conversationId\" FROM Mails {ConvertQueryToString(existsQuery.Condition, FindCallback!, context)})";
                // Only the four full-text match kinds go to ConvertText; other string matches go
                // to the base class.
                case FieldQuery<string> textQuery when textQuery.Match is QueryMatchType.MatchExact or QueryMatchType.MatchStartsWith or QueryMatchType.MatchContains or QueryMatchType.MatchNotContains:
                    return ConvertText(textQuery);
            }

            return base.FindCallback(query, context);
        }

        /// <summary>
        /// The mail store keeps no full-text index: a full-text match of a text column is made with
        /// LIKE (a phrase or words contained, a start, or not contained).
        /// </summary>
        private RewrittenCondition ConvertText(FieldQuery<string> query) => query.Match switch
        {
            QueryMatchType.MatchExact or QueryMatchType.MatchContains => ConvertQuery(new FieldQuery<string>(query.Name, query.Value, QueryMatchType.Contains)),
            QueryMatchType.MatchStartsWith => ConvertQuery(new FieldQuery<string>(query.Name, query.Value, QueryMatchType.StartsWith)),
            QueryMatchType.MatchNotContains => $"NOT {ConvertQuery(new FieldQuery<string>(query.Name, query.Value, QueryMatchType.Contains)).Where}",
            _ => ConvertQuery(query)
        };

        /// <summary>
        /// Builds one condition per address-type bit, joined with OR. For example, From|To with
        /// "ann" becomes (from contains ann OR to contains ann). A phrase asks for MatchExact,
        /// which ConvertText also turns into containment.
        /// </summary>
        private RewrittenCondition ConvertAddressQuery(MailAddressType type, string value, bool phrase)
        {
            var columns = new List<string>();
            if ((type & MailAddressType.From) != 0) columns.Add("from");
            if ((type & MailAddressType.Sender) != 0) columns.Add("sender");
            if ((type & MailAddressType.ReplyTo) != 0) columns.Add("replyTo");
            if ((type & MailAddressType.To) != 0) columns.Add("to");
            if ((type & MailAddressType.Cc) != 0) columns.Add("cc");
            if ((type & MailAddressType.Bcc) != 0) columns.Add("bcc");
            var conditions = columns.Select(c => ConvertText(new FieldQuery<string>(c, value, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)).Where);
            return "(" + string.Join(" OR ", conditions) + ")";
        }

        #endregion
    }
}
