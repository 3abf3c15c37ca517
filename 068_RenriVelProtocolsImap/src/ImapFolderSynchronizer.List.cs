/*
 * Lists the server's folders below a home folder, turns the LIST replies into Folder objects, and
 * caches those replies on the synchronizer between runs. GetFolderList opens a connection context,
 * runs one ListOperation on it and disposes the context afterwards. The operation's constructor
 * copies account, configuration and capability settings into fields. ExecuteAsync then reuses the
 * cached notifications if the LIST request parameters are unchanged; otherwise it runs LIST again,
 * filters and deduplicates the replies, and stores the result. The sorted notifications are then
 * processed in order, followed by STATUS and metadata commands and final account updates.
 */
using RenriVel.Collections;
using RenriVel.Imap;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.Storage.Application;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap
{
	internal partial class ImapFolderSynchronizer
	{
		/// <summary>
		/// The folders of the server under the home folder: a LIST run (<see cref="ListOperation"/>)
		/// on a connection of the account.
		/// </summary>
		protected override Folder[] GetFolderList(IListFoldersProgress progress, Folder homeFolder, CancellationToken cancellationToken)
		{
			// The public method is synchronous, so it blocks on the async context creation here
			// and on the operation below; the context lives for the whole operation.
			var context = ConnectionContext.CreateContextAsync(ImapAccount).GetAwaiter().GetResult();
			try
			{
				return new ListOperation(this, context, progress, homeFolder, cancellationToken).ExecuteAsync().GetAwaiter().GetResult();
			}
			finally
			{
				// Disposed in finally, so the connection context is released even when the LIST
				// fails and ImapException propagates.
				context.Dispose();
			}
		}

		private sealed partial class ListOperation
		{
			/// <summary>
			/// Stored under "reason_code" in the exception Data so callers can tell a failed LIST
			/// (0) from an unexpectedly empty one (1).
			/// </summary>
			private const int listErrorReasonCode = 0;
			private const int listEmptyReasonCode = 1;

			private readonly ImapFolderSynchronizer synchronizer;
			private readonly ConnectionContext context;
			private readonly IListFoldersProgress progress;
			private readonly Folder homeFolder;
			private readonly CancellationToken cancellationToken;
			private readonly SynchronizableAccount currentAccount;

			public ListOperation(
				ImapFolderSynchronizer synchronizer,
				ConnectionContext context,
				IListFoldersProgress progress,
				Folder homeFolder,
				CancellationToken cancellationToken)
			{
				this.synchronizer = synchronizer;
				this.context = context;
				this.progress = progress;
				this.homeFolder = homeFolder;
				this.cancellationToken = cancellationToken;

				// The constructor captures every setting once, so later steps all see the same
				// values even if the account's configuration changes mid-run.
				currentAccount = synchronizer.account;
				loggingEnabled = synchronizer.loggingEnabled;
				isAccountFolder = homeFolder.Equals(synchronizer.ImapAccount.AccountFolder);
				advancedParameters = synchronizer.ImapAccount.AdvancedParameters;
				serverType = context.ServerType;
				// True when BindingAccount is not an ImapAccount, including when it is null.
				topLevelAccount = synchronizer.ImapAccount.BindingAccount is not global::RenriVel.Protocols.Imap.ImapAccount;
				topLevelIwAccount = ImapServerTypeExtensions.IsIceWarp(serverType) && topLevelAccount;

				var autodetectDelegated = synchronizer.ImapAccount.IMAPConfiguration.AutodetectDelegatedAccounts;
				// A null setting defaults differently by server type: for a top-level account with
				// IsIceWarp true, null means autodetect; for any other top-level account, null
				// means no autodetect. An explicit true or false applies to both, and a
				// non-top-level account never autodetects.
				autodetectDelegatedSubaccounts =
					(topLevelIwAccount && (autodetectDelegated ?? true)) ||
					(topLevelAccount && (autodetectDelegated ?? false));

				autodetectPublicFolderSubaccounts = topLevelAccount && synchronizer.ImapAccount.IMAPConfiguration.AutodetectPublicFolders == true;

				boundIwArchiveAccount = ImapServerTypeExtensions.IsIceWarp(serverType) &&
					synchronizer.ImapAccount.IMAPConfiguration is IceWarpArchiveImapAccountConfiguration;

				namespaces = synchronizer.ImapAccount.namespaces;

				var yahooModSeq = ImapCapabilities.XYmHighestModSeq;
				// Any one of the three capabilities is enough; the third only counts when the
				// server type is Yahoo and it advertises the XYmHighestModSeq capability.
				canCondStore = context.Capabilities.HasCondStore ||
					context.Capabilities.HasIWCondStore ||
					(ImapServerTypeExtensions.IsYahoo(context.ServerType) && context.Capabilities.HasCapability(ref yahooModSeq));

				perFolderAppendLimit = context.Capabilities.HasPerFolderAppendLimit;
				// XLIST is never used for ImapServerType.Zoho, even when the capability is
				// advertised.
				canXList = context.Capabilities.CanXList && context.ServerType != ImapServerType.Zoho;
				canSyncColors = synchronizer.SupportsFolderColor;
				listPath = synchronizer.ImapAccount.GetListPath(homeFolder, "*");
				// An empty or whitespace prefix turns useNs off, so INBOX matching and the fake
				// INBOX then use the bare "INBOX" name.
				ns = synchronizer.ImapAccount.namespaces?.PersonalNamespace?.Prefix ?? string.Empty;
				useNs = !string.IsNullOrWhiteSpace(ns);

				ConfigureListRequest();
			}

			private SynchronizableAccount Account => synchronizer.Account;
			private ImapAccount ImapAccount => synchronizer.ImapAccount;

			private bool MetadataDisabled
			{
				get => synchronizer.MetadataDisabled;
				set => synchronizer.MetadataDisabled = value;
			}

			/// <summary>
			/// The cache is created lazily on the synchronizer, so it outlives this operation and
			/// is seen by the next ListOperation.
			/// </summary>
			private ListCache Cache => synchronizer.listCache ?? (synchronizer.listCache = new ListCache());

			private SortedList<ListNotification> LastListNotifications
			{
				// Getters read listCache through null-propagation and never create it. A missing
				// cache therefore reads as null or false, which forces a fresh LIST in
				// ExecuteAsync.
				get => synchronizer.listCache?.Notifications;
				set => Cache.Notifications = value;
			}
			private bool LastXlist
			{
				get => synchronizer.listCache?.XList ?? false;
				set => Cache.XList = value;
			}
			private bool LastStatusInList
			{
				get => synchronizer.listCache?.StatusInList ?? false;
				set => Cache.StatusInList = value;
			}
			private string LastListPath
			{
				get => synchronizer.listCache?.ListPath;
				set => Cache.ListPath = value;
			}
			private string LastReturnParameter
			{
				get => synchronizer.listCache?.ReturnParameter;
				set => Cache.ReturnParameter = value;
			}
			private ListNotification LastFakeInboxNotification
			{
				get => synchronizer.listCache?.FakeInboxNotification;
				set => Cache.FakeInboxNotification = value;
			}
			private List<ListNotification> LastIwArchiveFolders
			{
				get => synchronizer.listCache?.IwArchiveFolders;
				set => Cache.IwArchiveFolders = value;
			}
			private List<ListNotification> LastDelegatedAccountFolders
			{
				get => synchronizer.listCache?.DelegatedAccountFolders;
				set => Cache.DelegatedAccountFolders = value;
			}
			private List<ListNotification> LastIwDelegatedAccountFolders
			{
				get => synchronizer.listCache?.IwDelegatedAccountFolders;
				set => Cache.IwDelegatedAccountFolders = value;
			}
			private List<ListNotification> LastPublicFolders
			{
				get => synchronizer.listCache?.PublicFolders;
				set => Cache.PublicFolders = value;
			}
			private List<ListNotification> LastIwPublicFolders
			{
				get => synchronizer.listCache?.IwPublicFolders;
				set => Cache.IwPublicFolders = value;
			}

			public async Task<Folder[]> ExecuteAsync()
			{
				Log(() => "Start");

				cancellationToken.ThrowIfCancellationRequested();

				await UpdateAccountFolderMyRightsAsync()
					.ConfigureAwait(false);

				// LIST is rerun when nothing is cached or when any request parameter differs from
				// the last run. For example, if the previous run used xlist true and this one uses
				// false, the cached replies are discarded.
				if (LastListNotifications == null ||
					LastXlist != xlist ||
					LastListPath != listPath ||
					LastReturnParameter != returnParameter ||
					LastStatusInList != statusInList)
				{
					await PreprocessNewNotificationsAsync()
						.ConfigureAwait(false);
				}
				else
				{
					Log(() => $"Reusing previous {LastListNotifications.Count} LIST notifications");

					// All derived lists are restored together with the notifications, so later
					// steps see the same state they would have after a fresh LIST.
					notifications = LastListNotifications;
					fakeInboxNotification = LastFakeInboxNotification;
					iwArchiveFolders = LastIwArchiveFolders;
					delegatedAccountFolders = LastDelegatedAccountFolders;
					iwDelegatedAccountFolders = LastIwDelegatedAccountFolders;
					publicFolders = LastPublicFolders;
					iwPublicFolders = LastIwPublicFolders;
				}

				folders = new List<Folder>(notifications.Count);
				// Holds (path, delimiter, index) entries used while walking the sorted
				// notifications in order, so parent folders can be tracked as children are
				// processed.
				folderTreeStack = new Stack<(string path, char delimiter, int index)>();

				foreach (var item in notifications)
				{
					ProcessListNotification(item);
				}

				WarnIfMissingGmailFolders();

				await RunStatusAndMetadataCommandsAsync()
					.ConfigureAwait(false);

				// Copies the case-insensitive owner set into the configuration as an array.
				ImapAccount.IMAPConfiguration.SharedOwners = sharedOwners.ToArray();

				ApplyGmailImportantSettings();
				FinalizeIceWarpSubaccounts();
				FinalizeIceWarpArchiveAccount();

				UpdateAccountFolderDelimiter();

				ResetListCache();

				Log(() => $"End: {folders.Count} folders found");

				return folders.ToArray();
			}

			private readonly Lock stateLock = new();
			/// <summary>
			/// These dictionaries are keyed by string and kept for the operation's lifetime; the
			/// lock guards state shared across the async STATUS, metadata and MYRIGHTS handling.
			/// </summary>
			private readonly Dictionary<string, (bool CanSelect, long? Size)> previousStatusResults = [];
			private readonly Dictionary<string, string> previousMetadataResults = [];
			private readonly Dictionary<string, string> previousMyRightsResults = [];
			private readonly HashSet<string> sharedOwners = new(StringComparer.InvariantCultureIgnoreCase);

			/// <summary>
			/// ListComparer keeps the replies sorted as they arrive. Duplicate detection relies on
			/// this, because it only compares neighbouring entries.
			/// </summary>
			private SortedList<ListNotification> notifications = new(ListComparer.Instance);
			private List<Folder> folders = [];
			private Stack<(string path, char delimiter, int index)> folderTreeStack = [];

			private bool statusInList;
			private bool myRightsInList;
			private string returnParameter;
			private bool xlist;

			private async Task PreprocessNewNotificationsAsync()
			{
				// The request parameters are recorded before the command runs, so the next
				// operation compares against what was actually requested.
				LastXlist = xlist;
				LastListPath = listPath;
				LastReturnParameter = returnParameter;
				LastStatusInList = statusInList;

				var result = await context.Connection.RunListCommandAsync(
					xlist,
					listPath,
					returnParameter,
					ListNotificationCallback,
					statusInList)
					.ConfigureAwait(false);

				// Fallback: when a LIST with a return parameter fails and failures are not
				// ignored, partial replies are dropped and a plain LIST is sent without a return
				// parameter or status, using XLIST if the server supports it.
				if (!result && !advancedParameters.IgnoreListNotOk && !xlist && returnParameter != null)
				{
					notifications.Clear();
					statusInList = false;

					result = await context.Connection.RunListCommandAsync(
						canXList,
						listPath,
						null,
						ListNotificationCallback,
						false)
						.ConfigureAwait(false);
				}

				// IgnoreListNotOk lets a failed LIST go on with whatever replies arrived, possibly
				// none.
				if (!result && !advancedParameters.IgnoreListNotOk)
				{
					throw new ImapException(ImapAccount, "Failed to LIST server folders", result.Message)
					{
						Data =
						{
							["reason_code"] = listErrorReasonCode
						}
					};
				}

				// An empty reply is only an error when the account folder already has more than
				// one subfolder. For example, with three known subfolders an empty LIST throws,
				// while with one subfolder the run continues.
				if (notifications.Count == 0 &&
					isAccountFolder &&
					!boundIwArchiveAccount &&
					homeFolder.HasSubfolders &&
					!advancedParameters.AllowEmptyList &&
					homeFolder.Subfolders.Count() > 1)
				{
					throw new ImapException(ImapAccount, "Failed to LIST any folders")
					{
						Data =
						{
							["reason_code"] = listEmptyReasonCode
						}
					};
				}

				// The order matters here: extra namespace LISTs add replies first, then the fake
				// INBOX is decided, then the path sets are built before the backward filtering
				// pass.
				await ListIceWarpSubaccountsFromNamespaces()
					.ConfigureAwait(false);

				AddFakeInboxNotificationIfNecessary();

				var lastPath = string.Empty;

				FindDelegatedAccountPaths();
				FindPublicFolderPaths();

				FilterIgnoredPaths(ref lastPath);

				FilterDovecotSieve(ref lastPath);

				// The pass walks backwards so RemoveAt(i) never shifts entries not yet visited.
				// lastPath carries the path seen one step later in sort order, which lets
				// neighbouring duplicates be compared.
				for (var i = notifications.Count - 1; i >= 0; i--)
				{
					var n = notifications[i];
					var path = n.Path;

					if (string.IsNullOrWhiteSpace(path))
					{
						Log(() => $"WARNING: Detected empty LIST path");

						if (Debugger.IsAttached)
						{
							Debugger.Break();
						}

						notifications.RemoveAt(i);
						lastPath = path;
						continue;
					}
					else if (await TryFilterOutSubaccountsAsync(path, n).ConfigureAwait(false))
					{
						notifications.RemoveAt(i);
						lastPath = path;
						continue;
					}

					Regex filter;
					// The first ListIgnore regex that matches the path removes the entry, and that
					// regex is logged.
					if (advancedParameters.ListIgnore != null && (filter = advancedParameters.ListIgnore.FirstOrDefault(re => re.IsMatch(path))) != null)
					{
						Log(() => $"WARNING: LIST path {path} filtered out by advance parameter rule: {filter}");

						notifications.RemoveAt(i);
						lastPath = path;
						continue;
					}

					if (lastPath == path)
					{
						// If the fake INBOX collides with an entry of the same path, the fake
						// stays and the neighbouring entry at i+1 is removed.
						if (n == fakeInboxNotification)
						{
							notifications.RemoveAt(i + 1);
						}
						else
						{
							Log(() => $"WARNING: Detected identical duplicate folder paths " + path);

							var other = notifications[i + 1];

							identicalDuplicates = true;
							identicalDuplicatesDifferInFlags |= n.Flags != other.Flags;

							// Between exact duplicates, the entry whose special flags rank higher
							// is kept. On a tie, the entry at i+1 is removed and the earlier one
							// stays.
							if (GetSpecialFlagRank(n.Flags) < GetSpecialFlagRank(other.Flags))
							{
								notifications.RemoveAt(i);
							}
							else
							{
								notifications.RemoveAt(i + 1);
							}
						}
					}
					else if (lastPath.Equals(path, StringComparison.OrdinalIgnoreCase))
					{
						// A case-only difference, such as "Sent" and "sent", goes to
						// DuplicatePathDetected, and the path it returns becomes the next
						// comparison value.
						path = await DuplicatePathDetected(lastPath, path, i, n)
							.ConfigureAwait(false);
					}

					lastPath = path;
				}

				if (duplicates != null)
				{
					// Case-insensitive grouping writes one custom log entry per set of clashing
					// names, each listing every spelling found.
					foreach (var duplicateGroup in duplicates.GroupBy(p => p, StringComparer.OrdinalIgnoreCase))
					{
						ImapAccount.WorkerStatus.AddCustomLogEntry(
							string.Format(Resources.Imap.DuplicateFolderNamesWarning,
							currentAccount.Configuration.AccountName,
							string.Join(", ", duplicateGroup),
							currentAccount.Controller.ApplicationName),
							string.Empty);
					}

					// Telemetry is reported once per LIST whenever duplicates of either kind were
					// found.
					ImapAccount.Telemetry?.ReportListDuplicates(identicalDuplicates, identicalDuplicatesDifferInFlags);
				}
				else if (identicalDuplicates)
				{
					ImapAccount.Telemetry?.ReportListDuplicates(identicalDuplicates, identicalDuplicatesDifferInFlags);
				}

				// Results are cached only after every filter ran and no exception was thrown.
				LastListNotifications = notifications;
				LastFakeInboxNotification = fakeInboxNotification;
				LastIwArchiveFolders = iwArchiveFolders;
				LastDelegatedAccountFolders = delegatedAccountFolders;
				LastIwDelegatedAccountFolders = iwDelegatedAccountFolders;
				LastPublicFolders = publicFolders;
				LastIwPublicFolders = iwPublicFolders;
			}

			private readonly bool canCondStore;
			private readonly bool perFolderAppendLimit;
			private readonly bool canXList;
			private readonly bool canSyncColors;
			private readonly string listPath;
			private readonly string ns;
			private readonly bool useNs;
			private readonly bool isAccountFolder;
			private readonly AdvancedParameters advancedParameters;
			private readonly ImapServerType serverType;
			private readonly bool topLevelAccount;
			private readonly bool topLevelIwAccount;
			private readonly bool autodetectDelegatedSubaccounts;
			private readonly bool autodetectPublicFolderSubaccounts;
			private readonly bool boundIwArchiveAccount;

			private readonly INamespaceDescriptor namespaces;

			private readonly bool loggingEnabled;

			private void ListNotificationCallback(ListNotification ln)
			{
				// INBOX handling and the Gmail label filtering apply only when listing the account
				// folder itself.
				if (isAccountFolder)
				{
					const ListResponseFlags noselect = ListResponseFlags.NoSelect;

					// Any entry flagged NoSelect, a path equal to "INBOX" in any case, or the
					// namespace prefix followed by "INBOX" is counted as an INBOX reply. For
					// example, with ns "Mail/", the path "Mail/INBOX" matches.
					if ((ln.Flags & noselect) != 0 ||
						string.Equals(ln.Path, "INBOX", StringComparison.OrdinalIgnoreCase) ||
						(useNs && ln.Path.Length > ns.Length &&
						ln.Path.StartsWith(ns) &&
						ln.Path.AsSpan(ns.Length).Equals("INBOX", StringComparison.OrdinalIgnoreCase)))
					{
						// This flag is remembered so that a fake INBOX added later carries
						// NoInferiors too.
						if ((ln.Flags & ListResponseFlags.NoInferiors) != 0)
						{
							inboxHasNoInferiors = true;
						}

						if (useNs && topLevelAccount)
						{
							// Don't actually add namespace prefixed INBOX for the top level account
							return;
						}

						// Because this assignment comes after the early return, gotInbox stays
						// false for a top-level account with a namespace, and
						// AddFakeInboxNotificationIfNecessary then supplies ns + "INBOX".
						gotInbox = true;
					}

					if (ImapServerTypeExtensions.IsGmail(serverType))
					{
						// On Gmail, paths starting with $MailFlagBit or $label are dropped before
						// they reach the sorted list.
						if (ln.Path.StartsWith("$MailFlagBit", StringComparison.OrdinalIgnoreCase) ||
							ln.Path.StartsWith("$label", StringComparison.OrdinalIgnoreCase))
						{
							return;
						}
					}
				}

				notifications.Add(ln);
			}

			private ListNotification fakeInboxNotification;
			private bool gotInbox, inboxHasNoInferiors;
			private bool gotAllMail, gotSent, gotDrafts, gotTrash, gotSpam, gotGmailImportant;

			private bool receivedIwArchiveInboxFlag, receivedIwArchiveSentFlag;
			private List<ListNotification> iwArchiveFolders;

			private List<ListNotification> delegatedAccountFolders, iwDelegatedAccountFolders;
			private List<ListNotification> publicFolders, iwPublicFolders;

			private ListResponseFlags configuredSpecialFolders;

			private List<(ListNotification, Folder, string, string, Command.STATUS)> statusCommands;
			private List<(ListNotification, Folder, string, bool, bool)> metadataCommands;
			private List<(ListNotification, Folder, string)> myRightsCommands;

			private List<string> duplicates;
			private bool identicalDuplicates;
			private bool identicalDuplicatesDifferInFlags;

			private HashSet<string> delegatedAccountPaths, delegatedAccountWildcardPaths;
			private HashSet<string> publicFolderPaths, publicFolderWildcardPaths;

			private async Task ListIceWarpSubaccountsFromNamespaces()
			{
				// Runs only for a top-level account that is not a top-level IceWarp-type account,
				// has a personal namespace, and can have subaccounts.
				if (!topLevelAccount || topLevelIwAccount || !useNs || !ImapAccount.CanHaveSubaccounts)
				{
					return; // Nothing to do
				}

				var additionalSelectPaths = new List<string>();

				if (namespaces?.OtherUserNamespaces is { Length: > 0 } userNamespaces)
				{
					if (autodetectDelegatedSubaccounts)
					{
						// With autodetection on, every namespace prefix gets a "*" pattern.
						// Otherwise only configured paths that start with one of the namespace
						// prefixes are listed.
						additionalSelectPaths.AddRange(namespaces.OtherUserNamespaces.Select(ns => ns.Prefix + "*"));
					}
					else if (ImapAccount.IMAPConfiguration.DelegatedAccountPaths is { Length: > 0 } paths)
					{
						AddNamespaceIntersectedPaths(ImapAccount.IMAPConfiguration.DelegatedAccountPaths, namespaces.OtherUserNamespaces);
					}
				}

				if (namespaces?.SharedNamespaces is { Length: > 0 } sharedNamespaces)
				{
					if (autodetectPublicFolderSubaccounts)
					{
						additionalSelectPaths.AddRange(namespaces.SharedNamespaces.Select(ns => ns.Prefix + "*"));
					}
					else if (ImapAccount.IMAPConfiguration.PublicFolderPaths is { Length: > 0 } paths)
					{
						AddNamespaceIntersectedPaths(ImapAccount.IMAPConfiguration.PublicFolderPaths, namespaces.SharedNamespaces);
					}
				}

				// Each extra LIST feeds the same callback and the same sorted list. Its result is
				// not checked, so a failing extra LIST does not stop the operation.
				foreach (var path in additionalSelectPaths)
				{
					await context.Connection.RunListCommandAsync(
						xlist,
						path,
						returnParameter,
						ListNotificationCallback,
						statusInList)
						.ConfigureAwait(false);
				}

				void AddNamespaceIntersectedPaths(ImapAccountConfiguration.PathMatch[] pathMatches, Namespace[] namespaces)
				{
					// A configured path is added once for each prefix it starts with. For example,
					// with prefixes "Other/" and "Other/Users/", the path "Other/Users/bob" is
					// listed twice.
					foreach (var path in pathMatches)
					{
						foreach (var ns in namespaces)
						{
							if (path.Path.StartsWith(ns.Prefix))
							{
								additionalSelectPaths.Add(path.Path);
							}
						}
					}
				}
			}

			private void AddFakeInboxNotificationIfNecessary()
			{
				// The fake INBOX is only added when listing the top-level account folder and no
				// reply was counted as INBOX.
				if (isAccountFolder && !gotInbox && topLevelAccount)
				{
					var path = "INBOX";

					if (useNs)
					{
						path = ns + "INBOX";
					}

					// The delimiter comes from the personal namespace, or '/' if none is known;
					// the reference is kept so the duplicate pass can recognise this entry.
					notifications.Add(fakeInboxNotification =
						ListNotification.ForInbox(path, ImapAccount.namespaces?.PersonalNamespace?.Delimiter ?? '/', inboxHasNoInferiors ? ListResponseFlags.NoInferiors : ListResponseFlags.None));
					Log(() => $"Fake INBOX list notification added");
				}
			}

			private void FindDelegatedAccountPaths()
			{
				var pathMatches = ImapAccount.IMAPConfiguration.DelegatedAccountPaths;

				// For no configuration or the two excluded server types, both sets stay null.
				if (pathMatches == null || context.ServerType is ImapServerType.Gmail or ImapServerType.Seznam)
				{
					return;
				}

				// Exact and wildcard configured paths are split into two case-insensitive sets.
				delegatedAccountPaths = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
				delegatedAccountWildcardPaths = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

				foreach (var pathMatch in pathMatches)
				{
					if (pathMatch.Wildcard)
					{
						delegatedAccountWildcardPaths.Add(pathMatch.Path);
					}
					else
					{
						delegatedAccountPaths.Add(pathMatch.Path);
					}
				}
			}

			private void FindPublicFolderPaths()
			{
				var pathMatches = ImapAccount.IMAPConfiguration.PublicFolderPaths;

				if (pathMatches == null || context.ServerType is ImapServerType.Gmail or ImapServerType.Seznam)
				{
					return;
				}

				// Same split as for delegated paths, applied to the configured public folder
				// paths.
				publicFolderPaths = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
				publicFolderWildcardPaths = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

				foreach (var pathMatch in pathMatches)
				{
					if (pathMatch.Wildcard)
					{
						publicFolderWildcardPaths.Add(pathMatch.Path);
					}
					else
					{
						publicFolderPaths.Add(pathMatch.Path);
					}
				}
			}

			private void FilterDovecotSieve(ref string lastPath)
			{
			}

			/// <summary>
			/// Drops the LIST entries of the account's ignored paths: the path itself and, for a
			/// wildcard path, everything below it.
			/// </summary>
			private void FilterIgnoredPaths(ref string lastPath)
			{
				var pathMatches = ImapAccount.IMAPConfiguration.IgnoredPaths;
				if (pathMatches == null)
				{
					return;
				}

				// Exact matches compare with case. A wildcard path also removes descendants only
				// when the next character after it is the entry's delimiter. For example, with
				// wildcard "Archive" and delimiter '/', "Archive/2020" is removed but "Archives"
				// is kept.
				for (var i = notifications.Count - 1; i >= 0; i--)
				{
					var n = notifications[i];
					var path = n.Path;
					if (path != null && pathMatches.Any(m => path == m.Path || m.Wildcard && path.Length > m.Path.Length && path.StartsWith(m.Path, StringComparison.Ordinal) && path[m.Path.Length] == n.Delimiter))
					{
						Log(() => $"LIST path {path} ignored");
						notifications.RemoveAt(i);
					}
				}
			}
		}
	}
}
