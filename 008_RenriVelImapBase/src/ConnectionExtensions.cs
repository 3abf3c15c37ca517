/*
 * Wraps Connection.RunCommandAsync with typed helpers that build IMAP commands (CAPABILITY,
 * NAMESPACE, LIST, STATUS, GETACL, quota, metadata, MYRIGHTS, GENURLAUTH and many SEARCH forms)
 * and pick the notifications they need out of what the connection reports while the command runs.
 * Each helper gives Connection a callback that inspects every Notification, copies what it wants
 * into locals captured by the lambda, and returns a bool: true for a notification it took, false
 * to leave it for Connection. When the command completes, the helper returns the tagged
 * BasicResponse, usually paired with the collected result. The search helpers funnel into a few
 * private cores that either accumulate SequenceSets or forward each set to a caller callback, and
 * a flag picks plain SEARCH or extended (ESEARCH) handling. The CancellationAsByeException
 * overloads turn cancellation of an awaited connection task into a ByeException.
 */
namespace RenriVel.Imap.Base
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Http;
    using System.Runtime.ExceptionServices;
    using System.Threading;
    using System.Threading.Tasks;
    using RenriVel;
    using RenriVel.Imap.Base.Properties;
    using RenriVel.Logging;
    using RenriVel.Utils;
    using RenriVel.Utils.Buffers;
    using RenriVel.Utils.Text;

    /// <summary>
    /// The helpers keep no static state; every piece of per-command state lives in locals captured
    /// by the callback lambdas, so concurrent calls do not share results.
    /// </summary>
    public static class ConnectionExtensions
    {
        /// <summary>
        /// Awaits a task that yields an IDisposable and reports any OperationCanceledException as a
        /// ByeException with the ConnectionWasClosed resource message; successful results and every
        /// other exception pass through unchanged.
        /// </summary>
        internal static async Task<IDisposable> CancellationAsByeException(this Task<IDisposable> task)
        {
            try
            {
                // 捕获表象异常，并构造真实异常，向上抛出
                return await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                // The cancellation is kept as the inner exception, so callers that catch
                // ByeException can still inspect it.
                throw new ByeException(Resources.ConnectionWasClosed, ex);
            }
        }

        /// <summary>
        /// Same conversion for a task that has no result value.
        /// </summary>
        internal static async Task CancellationAsByeException(this Task task)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                throw new ByeException(Resources.ConnectionWasClosed, ex);
            }
        }

        /// <summary>
        /// Narrower variant: the exception filter runs before any unwinding, so only a cancellation
        /// seen while expectedToken is already cancelled becomes a ByeException; if expectedToken
        /// is still live, the OperationCanceledException propagates as it is.
        /// </summary>
        internal static async Task<IDisposable> CancellationAsByeException(this Task<IDisposable> task, CancellationToken expectedToken)
        {
            try
            {
                return await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException ex) when (expectedToken.IsCancellationRequested)
            {
                throw new ByeException(Resources.ConnectionWasClosed, ex);
            }
        }

        /// <summary>
        /// Runs CAPABILITY and returns only the last IImapCapabilities notification seen, or null
        /// if none arrived; the tagged BasicResponse is discarded, so callers get no command status
        /// from this method.
        /// </summary>
        public static async Task<IImapCapabilities?> RunCapabilityCommandAsync(this Connection connection)
        {
            return (await RunCommandAsync<IImapCapabilities>(connection, Command.CAPABILITY, true)
                .ConfigureAwait(false)).Item2;
        }

        /// <summary>
        /// Runs NAMESPACE and returns the status together with the last INamespaceDescriptor
        /// notification; the descriptor is null when none arrived, even though the tuple type does
        /// not mark it nullable.
        /// </summary>
        public static async Task<(BasicResponse, INamespaceDescriptor)> RunNamespaceCommandAsync(this Connection connection)
        {
            return await RunCommandAsync<INamespaceDescriptor>(connection, Command.NAMESPACE, true)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Because callback is typed Action&lt;ListNotification&gt;, this binds to the generic
        /// RunCommandAsync&lt;TNotification&gt;: only ListNotification instances reach the
        /// callback, each one is reported as taken, and other notifications are left alone.
        /// </summary>
        public static Task<BasicResponse> RunListCommandAsync(this Connection connection, bool xlist, string folderName, string? extra, Action<ListNotification> callback)
        {
            return RunCommandAsync(connection, Command.List(xlist, folderName, extra), callback, true);
        }

        /// <summary>
        /// With withStatus false, or for an XLIST request, this behaves like the plain overload.
        /// Otherwise a LIST entry is held back so that a STATUS or MYRIGHTS for the same path that
        /// arrives before the next LIST entry can be attached to it, and the combined
        /// ListNotification is delivered to listCallback.
        /// </summary>
        public static Task<BasicResponse> RunListCommandAsync(this Connection connection, bool xlist, string folderName, string? extra, Action<ListNotification> listCallback, bool withStatus)
        {
            if (!withStatus || xlist)
            {
                return RunCommandAsync(connection, Command.List(xlist, folderName, extra), listCallback, true);
            }

            // 在列出文件夹的同时，我们也希望获取文件夹状态，但目前的IMAP并不支持
            // 同一个命令同时列出文件夹并获取文件夹状态，我们可以通过发送两个命令实现
            // 一个列出文件夹命令，一个列出文件夹状态命令，Connection等待两个命令执行完成
            // 应该是个不错的选择，但这又引入了另外的问题，发送两个独立的命令，需要额外确保两个
            // 命令发送的顺序，以保障响应的顺序，这会增大控制的难度，退而求其次的策略
            // 发送一个命令，然后侦听紧接着返回的响应，如果紧接着的响应是列出文件夹，那说明返回的文件夹
            // 没有状态数据，如果紧接着的响应是文件夹状态，并且自动状态持有的路径和列出的路径吻合，
            // 那么我们将所有的数据共同打包一起返回，这种策略是兼容IMAP服务器的
            return PrivateHandleAsync();

            async Task<BasicResponse> PrivateHandleAsync()
            {
                // The LIST entry that has been received but not yet reported, because data for it
                // may still follow. Every path that clears or replaces it first hands it to
                // listCallback, so when the command completes normally each listed folder is
                // reported once.
                ListNotification? lastListN = null;

                var basicResp = await connection.RunCommandAsync(Command.List(false, folderName, extra), (n, _) =>
                {
                    // A new LIST entry means the held one will get no more data, so the held one
                    // is flushed before this one takes its place. Trace: LIST A, STATUS A, LIST B
                    // reports A with its status when LIST B arrives, and B is reported after the
                    // command ends.
                    if (n is ListNotification listN)
                    {
                        if (lastListN != null)
                        {
                            // 报告当前只有list（无状态）的文件夹
                            listCallback(lastListN);
                        }

                        lastListN = listN;

                        return Task.FromResult(true);
                    }

                    // A STATUS is attached only when its Path equals the held entry's path; a
                    // STATUS that arrives with nothing held is returned as not taken (false).
                    if (n is StatusNotification statusN)
                    {
                        if (lastListN == null)
                        {
                            return Task.FromResult(false);
                        }

                        // 列出的不是同一个文件夹对应的状态
                        if (!statusN.Path.Equals(lastListN.Path))
                        {
                            // fallback，丢失了状态数据
                            listCallback(lastListN);
                            // Clearing after the flush stops any later STATUS or MYRIGHTS from
                            // attaching to an entry that was already reported; the mismatched
                            // STATUS itself is returned as not taken.
                            lastListN = null;
                            return Task.FromResult(false);
                        }

                        // The entry stays held after the STATUS is attached, so a MYRIGHTS for the
                        // same path can still be added before the next LIST flushes it; a second
                        // matching STATUS would replace this one.
                        lastListN.StatusNotification = statusN;

                        return Task.FromResult(true);
                    }

                    // Works like the STATUS branch, but matches on Mailbox instead of Path and
                    // copies only the Rights string onto the held entry.
                    if (n is MyRightsNotification myRightsN)
                    {
                        /* 在QQ的IMAP实现中，MYRIGHTS紧接着列出文件夹命令返回，而不是使用
                         状态响应，有可能文件夹太多，它又不支持一次性全部返回，所以它把
                         信息分在两次命令返回，这种策略不对，我们暂时也允许类似于STATUS那样
                         連接MYRIGHTS响应数据
                         */
                        if (lastListN == null)
                        {
                            return Task.FromResult(false);
                        }

                        // 列出的不是同一个文件夹对应的MYRIGHTS
                        if (!myRightsN.Mailbox.Equals(lastListN.Path))
                        {
                            // fallback，丢失了mailbox的rights
                            listCallback(lastListN);
                            // As in the STATUS branch, the entry is reported without rights, and
                            // clearing it keeps later data from attaching to it.
                            lastListN = null;
                            return Task.FromResult(false);
                        }

                        lastListN.MyRights = myRightsN.Rights;

                        return Task.FromResult(true);
                    }

                    // A NO notification whose text ends with the held path is read as that folder
                    // being unselectable: NoSelect is OR-ed into its flags and the entry is
                    // reported at once. The test is a plain suffix check on MessageText, so any NO
                    // text that ends in the same characters qualifies.
                    if (n is NoNotification noN &&
                        lastListN != null &&
                        noN.MessageText!.EndsWith(lastListN.Path))
                    {
                        /* 在QQ的IMAP上，列出文件夹探测时，
                         如果有NO响应，直接将消息归结为文件夹不可以选择，不应该放弃lastListN
                        */

                        lastListN.Flags |= ListResponseFlags.NoSelect;
                        listCallback(lastListN);
                        lastListN = null;

                        return Task.FromResult(true);
                    }

                    // Everything else, including a NO that does not end with the held path, is
                    // returned as not taken so Connection handles it.
                    return Task.FromResult(false);
                })
                    .ConfigureAwait(false);

                // Flushes the entry that was still waiting when the command completed; without
                // this step the last folder of the listing would never reach listCallback.
                if (lastListN != null)
                {
                    // 输出最后一个对象
                    listCallback(lastListN);
                    lastListN = null;
                }

                return basicResp;
            }
        }

        /// <summary>
        /// Runs STATUS asking only for UIDVALIDITY and marks the matching notification as taken,
        /// but keeps none of its data, so the caller gets only the tagged response. ignoreCase
        /// selects OrdinalIgnoreCase instead of Ordinal, e.g. path "inbox" matches a reported
        /// "INBOX" only when ignoreCase is true.
        /// </summary>
        public static Task<BasicResponse> RunStatusCommandAsync(this Connection connection, string path, bool ignoreCase)
        {
            return RunCommandAsync<StatusNotification>(connection, Command.Status(path, Command.STATUS.UIDVALIDITY), sn => sn.Path.Equals(path, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
        }

        /// <summary>
        /// Same path match, but the caller chooses the STATUS item and receives each matching
        /// notification; notifications for other paths are returned as not taken.
        /// </summary>
        public static Task<BasicResponse> RunStatusCommandAsync(this Connection connection, string path, bool ignoreCase, Command.STATUS item, Action<StatusNotification> callback)
        {
            return RunCommandAsync<StatusNotification>(connection, Command.Status(path, item), sn =>
            {
                if (sn.Path.Equals(path, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                {
                    callback(sn);
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Collects every ListNotification of the command into a list in arrival order, marking
        /// each one as taken; an empty list means no LIST entry was reported.
        /// </summary>
        public static async Task<IEnumerable<ListNotification>> RunListCommandAsync(this Connection connection, bool xlist, string folderName, string? extra = null)
        {
            var listeds = new List<ListNotification>();

            await RunCommandAsync<ListNotification>(connection, Command.List(xlist, folderName, extra), ln =>
            {
                listeds.Add(ln);
            })
                .ConfigureAwait(false);

            return listeds;
        }

        /// <summary>
        /// Sends GETACL for one folder and returns the RightsMap of the last AclNotification
        /// received, or null when none arrived; the tagged response is discarded.
        /// </summary>
        public static async Task<IReadOnlyDictionary<string, string>?> RunGetAclCommandAsync(this Connection connection, string folderName)
        {
            var cmd = new Command("GETACL", new FolderNameParameter(folderName));

            return (await RunCommandAsync<AclNotification>(connection, cmd).ConfigureAwait(false)).Item2?.RightsMap;
        }

        /// <summary>
        /// root selects GETQUOTA, otherwise GETQUOTAROOT. A blank or whitespace folderName is sent
        /// as an empty string instead of a folder-name parameter, so "  " becomes an empty
        /// argument. The last QuotaNotification received, or null, comes back with the status.
        /// </summary>
        public static Task<(BasicResponse, QuotaNotification?)> RunGetQuotaCommandAsync(this Connection connection, bool root, string folderName)
        {
            // rfc2087:3.2. GETQUOTAROOT Command
            // "" root, like NIL
            var param = string.IsNullOrWhiteSpace(folderName) ? (object)"" : new FolderNameParameter(folderName);
            var command = new Command(root ? "GETQUOTA" : "GETQUOTAROOT", param);

            return RunCommandAsync<QuotaNotification>(connection, command);
        }

        /// <summary>
        /// Sends GETMETADATA for one folder with the requested entry names and merges the returned
        /// entries into one dictionary.
        /// </summary>
        public static async Task<(BasicResponse, IReadOnlyDictionary<string, object?>)> RunGetMetadataCommandAsync
            (this Connection connection, string folderPath, IEnumerable<string> options)
        {
            var map = new Dictionary<string, object?>();
            var gotBack = await RunCommandAsync<MetadataNotification>(connection, new Command("GETMETADATA",
                new FolderNameParameter(folderPath), new ListParameter(options)), mn =>
            {
                // Only notifications for exactly folderPath (ordinal string equality) are merged;
                // if several arrive, a later value for the same key overwrites the earlier one.
                // Metadata for other mailboxes is returned as not taken.
                if (mn.Mailbox == folderPath)
                {
                    foreach (var (key, value) in mn.Metadata)
                    {
                        map[key] = value;
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }).ConfigureAwait(false);

            // The map is empty, not null, when no matching notification arrived.
            return (gotBack, map);
        }

        /// <summary>
        /// Convenience form that sends a single key and value through the list overload below.
        /// </summary>
        public static Task<BasicResponse> RunSetMetadataCommandAsync(this Connection connection, string folderPath, string key, object? value)
        {
            return RunSetMetadataCommandAsync(connection, folderPath, new[] { new KeyValuePair<string, object?>(key, value) });
        }

        /// <summary>
        /// Flattens the entries into the alternating key, value list that SETMETADATA takes, e.g.
        /// one entry ("/private/comment", "hi") becomes the two-item list "/private/comment", "hi";
        /// a null value is added to the list as null.
        /// </summary>
        public static Task<BasicResponse> RunSetMetadataCommandAsync(this Connection connection, string folderPath, IEnumerable<KeyValuePair<string, object?>> entries)
        {
            // rfc5464 6.2.2. SETMETADATA Command
            var entryList = new List<object>();
            foreach (var (key, value) in entries)
            {
                entryList.Add(key);
                entryList.Add(value!);
            }

            var command = new Command("SETMETADATA",
                new FolderNameParameter(folderPath), new ListParameter(entryList));

            // No notification callback is passed, so only the tagged response comes back.
            return connection.RunCommandAsync(command);
        }

        /// <summary>
        /// Returns the Rights of the last MYRIGHTS notification whose Mailbox equals folderPath
        /// exactly, or null if none did; the tagged response is not returned.
        /// </summary>
        public static async Task<string?> RunMyRightsCommandAsync(this Connection connection, string folderPath)
        {
            string? rights = null;
            await RunCommandAsync<MyRightsNotification>(connection, Command.MyRights(folderPath), rn =>
            {
                if (rn.Mailbox == folderPath)
                {
                    rights = rn.Rights;

                    return true;
                }
                else
                {
                    return false;
                }
            }).ConfigureAwait(false);

            return rights;
        }

        /// <remarks>
        /// https://datatracker.ietf.org/doc/html/draft-ietf-mailmaint-multsearch-00.txt
        /// 支持的筛选条件需要实现者(IMAP服务器)自行支持约定的语法，search-key="MULTSEARCH" 没有要约定的第二或更后的参数
        /// </remarks>
        public static Task<(BasicResponse, IReadOnlyDictionary<string, SequenceSet>)> RunUidMultiSearchCommand(this Connection connection, IEnumerable<string> paths, IImapSearchQuery query, int limit = 0)
        {
            // Searches the listed mailboxes; the matches are grouped by mailbox in the shared core
            // below.
            return RunUidMultiSearchCommand(connection, Command.UidMultiSearch(paths, query, limit));
        }

        /// <remarks>
        /// https://datatracker.ietf.org/doc/html/draft-ietf-mailmaint-multsearch-00.txt
        /// 支持的筛选条件需要实现者(IMAP服务器)自行支持约定的语法，search-key="MULTSEARCH" 没有要约定的第二或更后的参数
        /// </remarks>
        public static Task<(BasicResponse, IReadOnlyDictionary<string, SequenceSet>)> RunUidMultiSearchCommand(this Connection connection, string path, bool subtree, IImapSearchQuery query, int limit = 0)
        {
            // Searches one mailbox, optionally with its subtree, through the same core.
            return RunUidMultiSearchCommand(connection, Command.UidMultiSearch(path, subtree, query, limit));
        }

        /// <remarks>
        /// draft-english-imap-multimailboxsearch-00 中并没有给出 "MULTSEARCH" 任何参数相关说明
        /// </remarks>
        public static Task<(BasicResponse, IReadOnlyDictionary<string, SequenceSet>)> RunUidMultiSearchCommand(this Connection connection, IImapSearchQuery query, int limit = 0)
        {
            // Variant that passes only the query and limit to Command.UidMultiSearch.
            return RunUidMultiSearchCommand(connection, Command.UidMultiSearch(query, limit));
        }

        /// <summary>
        /// Groups ESEARCH results by mailbox. Only an ExtendedSearchNotification carrying this
        /// command's tag is taken; ones with an empty set or a blank mailbox are still taken but
        /// add nothing.
        /// </summary>
        private static async Task<(BasicResponse, IReadOnlyDictionary<string, SequenceSet>)> RunUidMultiSearchCommand(this Connection connection, Command command)
        {
            var matches = new Dictionary<string, SequenceSet>();
            var resp = await connection.RunCommandAsync(command, (n, tag, ct) =>
            {
                if (n is ExtendedSearchNotification extendedSearchN && extendedSearchN.Tag == tag)
                {
                    if (!extendedSearchN.MessageNumbers.IsEmpty && !string.IsNullOrWhiteSpace(extendedSearchN.Mailbox))
                    {
                        // Repeated results for one mailbox are merged, e.g. 1:3 and then 7 for the
                        // same mailbox gives new SequenceSet(1:3, 7).
                        if (matches.TryGetValue(extendedSearchN.Mailbox!, out var sequence))
                        {
                            matches[extendedSearchN.Mailbox!] = new SequenceSet(sequence, extendedSearchN.MessageNumbers);
                        }
                        else
                        {
                            matches[extendedSearchN.Mailbox!] = extendedSearchN.MessageNumbers;
                        }
                    }

                    return Task.FromResult(true);
                }

                return Task.FromResult(false);
            }).ConfigureAwait(false);

            // Mailboxes with no matches do not appear in the dictionary.
            return (resp, matches);
        }

        /// <remarks>
        /// 指定通过RFC4467:CATENATE操作生成新邮件，上传保存urlFetch指定的邮件最适合的权限方案
        /// </remarks>
        public static Task<(BasicResponse, UrlAuthNotification?)> RunGenUrlAuthCommandAsync
            (this Connection connection, string url, string username)
        {
            return RunCommandAsync<UrlAuthNotification>(connection,
                new Command("GENURLAUTH",
                    new QuotedParameter($"{url};urlauth=submit+{username}"), "INTERNAL"));
        }

        /// <summary>
        /// extended is used twice: it tells Command.UidSearch to build the extended form and it
        /// picks the ESEARCH core. The returned set is the ordered union of every search result
        /// received, or null when none arrived.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchCommandAsync(this Connection connection, IImapSearchQuery query, bool extended = false)
        {
            return extended
                ? RunESearchCommandAsync(connection, Command.UidSearch(query!, true))
                : RunSearchCommandAsync(connection, Command.UidSearch(query!, false));
        }

        /// <summary>
        /// Same as the query-object overload, but with the query given as raw text.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchCommandAsync(this Connection connection, string query, bool extended = false)
        {
            return extended
                ? RunESearchCommandAsync(connection, Command.UidSearch(query, true))
                : RunSearchCommandAsync(connection, Command.UidSearch(query, false));
        }

        /// <remarks>
        /// 搜索指定数据，以序列集提供
        /// </remarks>
        public static Task<(BasicResponse, SequenceSet)> RunSearchCommandAsync(this Connection connection, string query, bool extended = false)
        {
            return extended
                ? RunESearchCommandAsync(connection, Command.Search(query, true))
                : RunSearchCommandAsync(connection, Command.Search(query, false));
        }

        /// <summary>
        /// Streams each result set to callback instead of accumulating them.
        /// </summary>
        public static Task<BasicResponse> RunUidSearchCommandAsync(this Connection connection, string query, bool extended, Action<SequenceSet> callback)
        {
            return extended
                ? RunESearchCommandAsync(connection, Command.UidSearch(query, true), callback)
                : RunSearchCommandAsync(connection, Command.UidSearch(query, false), callback);
        }

        /// <summary>
        /// Always uses the plain SEARCH core; the header and date strings go straight to
        /// Command.UidSearchHeader.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchHeaderCommandAsync
            (this Connection connection,
            string headerName, string headerValue,
            string date0, string date1, string date2)
        {
            return RunSearchCommandAsync
                (connection, Command.UidSearchHeader
                (headerName, headerValue, date0, date1, date2));
        }

        /// <summary>
        /// undeleted picks the NOT DELETED form of the SINCE search; extended goes both to the
        /// builder and to the choice of core.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchSinceNotDeletedCommandAsync
            (this Connection connection, string date, bool extended = false, bool undeleted = true)
        {
            var command = undeleted
                ? Command.UidSearchSinceNotDeleted(date, extended)
                : Command.UidSearchSince(date, extended);

            return RunSearchCommandAsync(connection, command, extended);
        }

        /// <summary>
        /// Same pattern with both a since and a before date.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchSinceBeforeNotDeletedCommandAsync
            (this Connection connection, string dateSince, string dateBefore, bool extended = false, bool undeleted = true)
        {
            var command = undeleted
                ? Command.UidSearchSinceBeforeNotDeleted(dateSince, dateBefore, extended)
                : Command.UidSearchSinceBefore(dateSince, dateBefore, extended);

            return RunSearchCommandAsync(connection, command, extended);
        }

        /// <summary>
        /// Same pattern, limited to uidSet.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchUidsSinceNotDeletedCommandAsync
            (this Connection connection, SequenceSet uidSet, string date, bool extended = false, bool undeleted = true)
        {
            var command = undeleted
                ? Command.UidSearchUidSinceNotDeleted(uidSet, date, extended)
                : Command.UidSearchUidSince(uidSet, date, extended);

            return RunSearchCommandAsync(connection, command, extended);
        }

        /// <summary>
        /// Same pattern, limited to uidSet, with since and before dates.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchUidsSinceBeforeNotDeletedCommandAsync
                (this Connection connection, SequenceSet uidSet, string since, string before, bool extended = false, bool undeleted = true)
        {
            var command = undeleted
                ? Command.UidSearchUidSinceBeforeNotDeleted(uidSet, since, before, extended)
                : Command.UidSearchUidSinceBefore(uidSet, since, before, extended);

            return RunSearchCommandAsync(connection, command, extended);
        }

        /// <summary>
        /// Thread id given as a number; the UIDs in exceptUids are passed to the builder to be
        /// excluded.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchThreadIdNotUidNotDeletedCommandAsync
           (this Connection connection, ulong threadId, SequenceSet exceptUids, bool extended = false)
        {
            return RunSearchCommandAsync(connection, Command.UidSearchThreadIdNotUidNotDeleted(threadId, exceptUids, extended), extended);
        }

        /// <summary>
        /// Same search with the thread id given as a string.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchThreadIdNotUidNotDeletedCommandAsync
           (this Connection connection, string threadId, SequenceSet exceptUids, bool extended = false)
        {
            return RunSearchCommandAsync(connection, Command.UidSearchThreadIdNotUidNotDeleted(threadId, exceptUids, extended), extended);
        }

        /// <summary>
        /// Plain SEARCH by one header name and value.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchHeaderCommandAsync
            (this Connection connection, string headerName, string headerValue)
        {
            return RunSearchCommandAsync(connection, Command.UidSearchHeader(headerName, headerValue));
        }

        /// <summary>
        /// Same header search, limited to the given UIDs.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchHeaderCommandAsync
                (this Connection connection, SequenceSet uids, string headerName, string headerValue)
        {
            return RunSearchCommandAsync(connection, Command.UidSearchHeader(uids, headerName, headerValue));
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static async Task<(BasicResponse, SequenceSet)> RunUidSearchUidsCommandAsync
            (this Connection connection, SequenceSet uidSet, bool extended)
        {
            // Both cores already order the set; AsOrdered runs again on the result, and a null set
            // (no result notification) stays null.
            var (resp, returned) = extended
                ? await RunESearchCommandAsync(connection, Command.UidSearchUID(uidSet, true))
                    .ConfigureAwait(false)
                : await RunSearchCommandAsync(connection, Command.UidSearchUID(uidSet, false))
                    .ConfigureAwait(false);

            return (resp, returned?.AsOrdered()!);
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static async Task<(BasicResponse, SequenceSet)> RunUidSearchUidsNotDeletedCommandAsync
            (this Connection connection, SequenceSet uidSet, bool extended, bool undeleted)
        {
            // undeleted switches to the NOT DELETED form of the UID search; otherwise this is
            // RunUidSearchUidsCommandAsync.
            if (undeleted)
            {
                var (resp, returned) = extended
                    ? await RunESearchCommandAsync(connection, Command.UidSearchUidNotDeleted(uidSet, true))
                        .ConfigureAwait(false)
                    : await RunSearchCommandAsync(connection, Command.UidSearchUidNotDeleted(uidSet, false))
                        .ConfigureAwait(false);

                return (resp, returned?.AsOrdered()!);
            }
            else
            {
                var (resp, returned) = extended
                    ? await RunESearchCommandAsync(connection, Command.UidSearchUID(uidSet, true))
                        .ConfigureAwait(false)
                    : await RunSearchCommandAsync(connection, Command.UidSearchUID(uidSet, false))
                        .ConfigureAwait(false);

                return (resp, returned?.AsOrdered()!);
            }
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static async Task<(BasicResponse, SequenceSet)> RunUidSearchUidsCommandAsync(this Connection connection, SequenceSet uidSet, string query, bool extended)
        {
            // Same as the UID-set search, with extra query text passed to the builder.
            var (resp, returned) = extended
                ? await RunESearchCommandAsync(connection, Command.UidSearchUID(uidSet, query, true))
                    .ConfigureAwait(false)
                : await RunSearchCommandAsync(connection, Command.UidSearchUID(uidSet, query, false))
                    .ConfigureAwait(false);

            return (resp, returned?.AsOrdered()!);
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static async Task<SequenceSet> RunUidSearchUidsCommandAsync(this Connection connection, SequenceSet uidSet, long changedSince, bool extended)
        {
            // Only the set is returned and the tagged response is discarded; the set is null when
            // no result notification arrived.
            var (resp, returned) = extended
                ? await RunESearchCommandAsync(connection, Command.UidSearchUID(uidSet, changedSince, true))
                : await RunSearchCommandAsync(connection, Command.UidSearchUID(uidSet, changedSince, false));

            return returned?.AsOrdered()!;
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static async Task<SequenceSet> RunUidSearchUidsUndeletedSmallerCommandAsync(this Connection connection, SequenceSet uidSet, long smaller, bool extended)
        {
            // Same shape, with an upper bound (smaller) passed to the builder along with uidSet.
            var (resp, returned) = extended
                ? await RunESearchCommandAsync(connection, Command.UidSearchUIDUndeletedSmaller(uidSet, smaller, true))
                : await RunSearchCommandAsync(connection, Command.UidSearchUIDUndeletedSmaller(uidSet, smaller, false));

            return returned?.AsOrdered()!;
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static async Task<SequenceSet> RunUidSearchUidsUndeletedLargerSmallerCommandAsync(this Connection connection, SequenceSet uidSet, long larger, long smaller, bool extended)
        {
            // Same shape, with both larger and smaller bounds.
            var (resp, returned) = extended
                ? await RunESearchCommandAsync(connection, Command.UidSearchUIDUndeletedLargerSmaller(uidSet, larger, smaller, true))
                : await RunSearchCommandAsync(connection, Command.UidSearchUIDUndeletedLargerSmaller(uidSet, larger, smaller, false));

            return returned?.AsOrdered()!;
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static async Task<SequenceSet> RunUidSearchUidsUndeletedLargerSmallerSinceCommandAsync(this Connection connection, SequenceSet uidSet, long larger, long smaller, string since, bool extended)
        {
            // Same shape, adding a since date.
            var (resp, returned) = extended
                ? await RunESearchCommandAsync(connection, Command.UidSearchUIDUndeletedLargerSmallerSince(uidSet, larger, smaller, since, true))
                : await RunSearchCommandAsync(connection, Command.UidSearchUIDUndeletedLargerSmallerSince(uidSet, larger, smaller, since, false));

            return returned?.AsOrdered()!;
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static Task<BasicResponse> RunUidSearchUidsCommandAsync(this Connection connection, SequenceSet uidSet, bool extended, Func<SequenceSet, Task> callback)
        {
            // Each set is passed to the async callback, and the callback task finishes before the
            // notification is reported as taken (see Impl).
            return extended
                ? RunESearchCommandAsync(connection, Command.UidSearchUID(uidSet, true), callback)
                : RunSearchCommandAsync(connection, Command.UidSearchUID(uidSet, false), callback);
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static Task<BasicResponse> RunUidSearchUidsCommandAsync(this Connection connection, SequenceSet uidSet, bool extended, Action<SequenceSet> callback)
        {
            // Synchronous callback form of the UID-set search.
            return extended
                ? RunESearchCommandAsync(connection, Command.UidSearchUID(uidSet, true), callback)
                : RunSearchCommandAsync(connection, Command.UidSearchUID(uidSet, false), callback);
        }

        /// <remarks>
        /// 现阶段Command.UidSearchUID的逻辑都是根据连续SequneceSet来的
        /// 即连续的 1-5 是正确的，不能是瑞士奶酪的 1,2,5-10，否则可能返回错误的UID，领会这个意图即可
        /// </remarks>
        public static Task<BasicResponse> RunSearchUidsCommandAsync(this Connection connection, SequenceSet uidSet, bool extended, Action<SequenceSet> callback)
        {
            // Built with Command.SearchUID rather than Command.UidSearchUID; the handling is the
            // same as in the overload above.
            return extended
                ? RunESearchCommandAsync(connection, Command.SearchUID(uidSet, true), callback)
                : RunSearchCommandAsync(connection, Command.SearchUID(uidSet, false), callback);
        }

        /// <summary>
        /// Plain SEARCH by label for messages that are not deleted.
        /// </summary>
        public static Task<(BasicResponse, SequenceSet)> RunUidSearchLabelNotDeletedCommandAsync(this Connection connection, string label)
        {
            return RunSearchCommandAsync(connection, Command.UidSearchLabelNotDeleted(label));
        }

        /// <summary>
        /// <see href="https://developers.google.com/gmail/imap/imap-extensions#extension_of_the_search_command_x-gm-raw">RFC</see>
        /// </summary>
        public static Task<BasicResponse> RunUidGmailSearchCommand(this Connection connection, string query, SequenceSet uids, long unchangedSince, Action<SequenceSet> callback)
        {
            // Always uses the ESEARCH core; uids and unchangedSince are passed to the builder, and
            // each set goes to callback.
            return RunESearchCommandAsync(connection, Command.UidSearchGmail(query, uids, unchangedSince), callback);
        }

        /// <summary>
        /// <see href="https://developers.google.com/gmail/imap/imap-extensions#extension_of_the_search_command_x-gm-raw">RFC</see>
        /// </summary>
        public static Task<BasicResponse> RunUidGmailSearchCommand(this Connection connection, string query, IReadOnlyList<string> msgIds, Action<SequenceSet> callback)
        {
            // ESEARCH core, with message ids instead of UIDs.
            return RunESearchCommandAsync(connection, Command.UidSearchGmailWithMsgId(query, msgIds), callback);
        }

        public static Task<(BasicResponse, SequenceSet)> RunUidGmailSearchCommand(this Connection connection, string query, uint uid)
        {
            // Plain SEARCH core that accumulates results for a single UID.
            return RunSearchCommandAsync(connection, Command.UidSearchGmail(query, uid));
        }

        public static Task<(BasicResponse, SequenceSet)> RunUidGmailSearchCommand(this Connection connection, string query, string msgId)
        {
            // Plain SEARCH core for a single message id; the third argument is passed to the
            // builder as given.
            return RunSearchCommandAsync(connection, Command.UidSearchGmailWithMsgId(query, msgId, 0));
        }

        /// <summary>
        /// Plain SEARCH core with a callback: both SearchNotification and
        /// ExtendedSearchNotification are taken whatever their tag, and each set goes to callback.
        /// </summary>
        private static Task<BasicResponse> RunSearchCommandAsync(this Connection connection, Command command, Action<SequenceSet> callback)
        {
            return connection.RunCommandAsync(command, (n, ct) =>
            {
                if (n is SearchNotification searchN)
                {
                    callback(searchN.MessageNumbers);

                    return Task.FromResult(true);
                }

                if (n is ExtendedSearchNotification extendedSearchN)
                {
                    callback(extendedSearchN.MessageNumbers);

                    return Task.FromResult(true);
                }

                return Task.FromResult(false);
            });
        }

        /// <summary>
        /// Async-callback form of the same core.
        /// </summary>
        private static Task<BasicResponse> RunSearchCommandAsync(this Connection connection, Command command, Func<SequenceSet, Task> callback)
        {
            return connection.RunCommandAsync(command, (n, ct) =>
            {
                if (n is SearchNotification searchN)
                {
                    return Impl(searchN.MessageNumbers, callback);
                }

                if (n is ExtendedSearchNotification extendedSearchN)
                {
                    return Impl(extendedSearchN.MessageNumbers, callback);
                }

                return Task.FromResult(false);
            });
        }

        /// <summary>
        /// Awaits the caller's callback and only then yields true, so the task given back to
        /// Connection completes after the callback finishes; an exception in the callback faults
        /// that task.
        /// </summary>
        internal static async Task<bool> Impl(SequenceSet sq, Func<SequenceSet, Task> callback)
        {
            await callback(sq).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// ESEARCH core that accumulates every set the command produces into one ordered union.
        /// </summary>
        private static async Task<(BasicResponse, SequenceSet)> RunESearchCommandAsync(this Connection connection, Command command)
        {
            SequenceSet? set = null;

            var respErrors = await connection.RunESearchCommandAsync(command, ss =>
            {
                // Each new set is combined with what came before and ordered again, e.g. 5 and
                // then 1:2 give the ordered union of both.
                set = (set is null ? ss : new SequenceSet(set, ss)).AsOrdered();
            })
                .ConfigureAwait(false);

            // set stays null when no search notification arrived; the null-forgiving operator only
            // hides that from the tuple's declared type.
            return (respErrors, set)!;
        }

        /// <summary>
        /// An ExtendedSearchNotification is taken only when it carries this command's tag, while
        /// any SearchNotification is taken whatever its tag.
        /// </summary>
        private static Task<BasicResponse> RunESearchCommandAsync(this Connection connection, Command command, Action<SequenceSet> callback)
        {
            return connection.RunCommandAsync(command, (n, tag, ct) =>
            {
                if (n is ExtendedSearchNotification extendedSearchN && extendedSearchN.Tag == tag)
                {
                    callback(extendedSearchN.MessageNumbers);

                    return Task.FromResult(true);
                }

                if (n is SearchNotification searchN)
                {
                    callback(searchN.MessageNumbers);

                    return Task.FromResult(true);
                }

                return Task.FromResult(false);
            });
        }

        /// <summary>
        /// Async-callback form of the ESEARCH core, with the same tag rule.
        /// </summary>
        private static Task<BasicResponse> RunESearchCommandAsync(this Connection connection, Command command, Func<SequenceSet, Task> callback)
        {
            return connection.RunCommandAsync(command, (n, tag, ct) =>
            {
                if (n is ExtendedSearchNotification extendedSearchN && extendedSearchN.Tag == tag)
                {
                    return Impl(extendedSearchN.MessageNumbers, callback);
                }

                if (n is SearchNotification searchN)
                {
                    return Impl(searchN.MessageNumbers, callback);
                }

                return Task.FromResult(false);
            });
        }

        /// <summary>
        /// Chooses the core that accumulates results: ESEARCH when extended, plain SEARCH
        /// otherwise.
        /// </summary>
        private static Task<(BasicResponse, SequenceSet)> RunSearchCommandAsync(this Connection connection, Command command, bool extended)
        {
            return extended
                ? RunESearchCommandAsync(connection, command)
                : RunSearchCommandAsync(connection, command);
        }

        /// <summary>
        /// Plain SEARCH core that accumulates every set into one ordered union, null when none
        /// arrived.
        /// </summary>
        private static async Task<(BasicResponse, SequenceSet)> RunSearchCommandAsync(this Connection connection, Command command)
        {
            SequenceSet? set = null;

            var respErrors = await connection.RunSearchCommandAsync(command, ss =>
            {
                set = (set is null ? ss : new SequenceSet(set, ss)).AsOrdered();
            })
                .ConfigureAwait(false);

            return (respErrors, set)!;
        }

        /// <summary>
        /// Every notification of any type reaches the callback, and every one gets the same bool;
        /// with the default false, none is reported as taken.
        /// </summary>
        public static Task<BasicResponse> RunCommandAsync(this Connection connection, Command command, Action<Notification> notificationCallback, bool stopPropagation = false)
        {
            return connection.RunCommandAsync(command, (n, _) =>
            {
                notificationCallback(n);

                return Task.FromResult(stopPropagation);
            });
        }

        /// <summary>
        /// Passes the callback's synchronous answer on to Connection as a completed task.
        /// </summary>
        public static Task<BasicResponse> RunCommandAsync(this Connection connection, Command command, Func<Notification, bool> notificationCallback)
        {
            return connection.RunCommandAsync(command, (n, _) => Task.FromResult(notificationCallback(n)));
        }

        /// <summary>
        /// Keeps the last notification assignable to TSingleResult, since each match overwrites the
        /// one before; matches return stopPropagation and all others return false. result is null
        /// when nothing matched.
        /// </summary>
        public static async Task<(BasicResponse, TSingleResult?)> RunCommandAsync<TSingleResult>(this Connection connection, Command command, bool stopPropagation = true)
            where TSingleResult : class
        {
            TSingleResult? result = default;
            var resp = await connection.RunCommandAsync(command, (n, _) =>
            {
                if (n is TSingleResult prop)
                {
                    result = prop;
                    return Task.FromResult(stopPropagation);
                }

                return Task.FromResult(false);
            })
                .ConfigureAwait(false);

            return (resp, result);
        }

        /// <summary>
        /// Only notifications of type TNotification reach the callback; those return
        /// stopPropagation and all others return false.
        /// </summary>
        public static Task<BasicResponse> RunCommandAsync<TNotification>(this Connection connection, Command command, Action<TNotification> notificationCallback, bool stopPropagation = true)
            where TNotification : Notification
        {
            return connection.RunCommandAsync(command, (n, _) =>
            {
                if (n is TNotification notification)
                {
                    notificationCallback(notification);

                    return Task.FromResult(stopPropagation);
                }

                return Task.FromResult(false);
            });
        }

        /// <summary>
        /// The callback decides for each TNotification whether it is taken; notifications of other
        /// types always return false.
        /// </summary>
        public static Task<BasicResponse> RunCommandAsync<TNotification>(this Connection connection, Command command, Func<TNotification, bool> notificationCallback)
            where TNotification : Notification
        {
            return connection.RunCommandAsync(command, (n, _) =>
            {
                if (n is TNotification notification)
                {
                    return Task.FromResult(notificationCallback(notification));
                }

                return Task.FromResult(false);
            });
        }
    }
}
