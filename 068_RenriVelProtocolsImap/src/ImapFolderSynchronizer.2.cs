/*
 * Turns the root folders gathered during a LIST pass into subaccount configurations, and keeps
 * per-folder sync state from METADATA and STATUS results. For a top-level account,
 * FinalizeIceWarpSubaccounts creates, re-points or drops the archive configuration, then handles
 * the iw-delegated and iw-public roots. It then passes one shared set of handled configurations to
 * FinalizeRegularSubaccounts and after that to RemoveUnhandledSubaccounts, which deletes each
 * subaccount configuration not in the set, except the archive one. ProcessMetadata and
 * ProcessStatusNotification write owner, color, unseen and append-limit data onto a Folder and
 * sort folders into changed or unchanged sets, using stateLock around shared collections.
 * ConfigureListRequest picks XLIST or builds the LIST RETURN clause from the server capabilities.
 */
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Buffers;
using RenriVel.Utils.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace RenriVel.Protocols.Imap
{
	internal partial class ImapFolderSynchronizer : FolderSynchronizer, IAccessControlSynchronizer, ISharingSynchronizer, IQuotaSynchronizer
	{
		/// <summary>
		/// Every folder is reported readable, whatever folder is passed.
		/// </summary>
		bool global::RenriVel.Storage.Synchronization.IAccessControlSynchronizer.IsFolderReadable(Folder folder) => true;

		/// <summary>
		/// Quota support is claimed for every folder, with no per-folder check.
		/// </summary>
		bool global::RenriVel.Storage.Synchronization.IQuotaSynchronizer.SupportsQuota(Folder folder) => true;

		private sealed partial class ListOperation
		{
			/// <summary>
			/// Returns at once unless topLevelIwAccount is set, so in that case the regular
			/// finalization and the removal at the end are skipped too.
			/// </summary>
			private void FinalizeIceWarpSubaccounts()
			{
				if (!topLevelIwAccount)
					return;

				// Queue is read with the null-conditional operator, so the body still runs when it
				// is null; a null using resource is allowed and is simply not disposed.
				using (ImapAccount.Queue?.RunInPlace())
				{
					// A single archive entry is not enough, because more than one is required. The
					// advanced parameter can also veto the archive subaccount; either case goes to
					// the else branch, which deletes any existing archive configuration.
					if (iwArchiveFolders != null && iwArchiveFolders.Count > 1 && !ImapAccount.AdvancedParameters.DoNotCreateIceWarpRemoteArchive)
					{
						// The shallowest path, counted by delimiter occurrences, becomes the
						// archive root. For example, 'Archive' (0 delimiters) wins over
						// 'Archive/Old' (1). OrderBy is stable, so among ties the first in list
						// order wins.
						RenriVel.Imap.Base.ListNotification archiveRoot = iwArchiveFolders.OrderBy(n => n.Path.Count(c => c == n.Delimiter)).First();

						Log(() => "Archive root = " + archiveRoot.Path, nameof(FinalizeIceWarpSubaccounts));

						string archivePath;

						// Matches the configured path when it is the root itself or lies beneath
						// it, for example root 'Archive' with '/' and path 'Archive/Mail'. The
						// appended delimiter stops a sibling such as 'Archive2' from matching.
						if ((archivePath = ImapAccount.IMAPConfiguration.ArchivePath) != null &&
							(archivePath == archiveRoot.Path || archivePath.StartsWith(archiveRoot.Path + archiveRoot.Delimiter)))
						{
							Log(() => "Old special Archive folder path removed", nameof(FinalizeIceWarpSubaccounts));

							ImapAccount.ChangeSpecialFolder(SpecialFolderType.Archive, null);

							configuredSpecialFolders |= RenriVel.Imap.Base.ListResponseFlags.CustomArchive;
						}

						// Only the first configuration of this type is reused, and its namespace
						// is re-pointed to the current root. Otherwise a new one marked
						// InitialSetup in TransientData is added.
						IceWarpArchiveImapAccountConfiguration iwArchiveConfiguration = ImapAccount.IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>().FirstOrDefault();

						if (iwArchiveConfiguration == null)
						{
							iwArchiveConfiguration = new IceWarpArchiveImapAccountConfiguration(ImapAccount.IMAPConfiguration, new Namespace(archiveRoot.Path + archiveRoot.Delimiter, archiveRoot.Delimiter))
							{
								TransientData = { ["InitialSetup"] = true }
							};

							ImapAccount.IMAPConfiguration.AccountConfigurations.Add(iwArchiveConfiguration);
						}
						else
						{
							iwArchiveConfiguration.Namespace = new Namespace(archiveRoot.Path + archiveRoot.Delimiter, archiveRoot.Delimiter);
						}
					}
					else
					{
						IceWarpArchiveImapAccountConfiguration iwArchiveConfiguration = ImapAccount.IMAPConfiguration.AccountConfigurations.OfType<IceWarpArchiveImapAccountConfiguration>().FirstOrDefault();

						if (iwArchiveConfiguration != null)
						{
							ImapAccount.IMAPConfiguration.AccountConfigurations.Remove(iwArchiveConfiguration);
						}
					}

					// Collects every subaccount configuration confirmed by this pass.
					// RemoveUnhandledSubaccounts deletes anything left out, so each branch below
					// must add what it keeps.
					HashSet<ImapSubaccountConfiguration> handledAccounts = new HashSet<ImapSubaccountConfiguration>();

					// Again more than one entry is required. Only top-level entries, those with no
					// delimiter in the path, act as subaccount roots.
					if (iwDelegatedAccountFolders != null && iwDelegatedAccountFolders.Count > 1)
					{
						foreach (RenriVel.Imap.Base.ListNotification root in iwDelegatedAccountFolders.Where(n => n.Path.IndexOf(n.Delimiter) < 0))
						{
							Log(() => "Subaccount root = " + root.Path, nameof(FinalizeIceWarpSubaccounts));

							string path = root.Path;

							// The display path drops the first non-empty other-users namespace
							// prefix it starts with, for example prefix '~' turns '~box' into
							// 'box'. The namespace prefix below still uses the full root path.
							if (namespaces?.OtherUserNamespaces is { Length: > 0 } namespaces1)
							{
								foreach (string prefix in namespaces1.Where(ns => !string.IsNullOrEmpty(ns.Prefix)).Select(ns => ns.Prefix))
								{
									if (path.StartsWith(prefix))
									{
										path = path.Substring(prefix.Length);

										break;
									}
								}
							}

							// Configurations are matched on the prefix, which is the full root
							// path plus the delimiter. A root with a new path therefore gets a new
							// configuration, and the old one drops out as unhandled.
							Namespace ns = new Namespace(root.Path + root.Delimiter, root.Delimiter);

							IceWarpDelegatedImapAccountConfiguration delegatedIwConfiguration = ImapAccount.IMAPConfiguration.AccountConfigurations.OfType<IceWarpDelegatedImapAccountConfiguration>().FirstOrDefault(ac => ac.Namespace?.Prefix == ns.Prefix);

							if (delegatedIwConfiguration == null)
							{
								delegatedIwConfiguration = new IceWarpDelegatedImapAccountConfiguration(path, ImapAccount.IMAPConfiguration, ns)
								{
									TransientData = { ["InitialSetup"] = true }
								};

								ImapAccount.IMAPConfiguration.AccountConfigurations.Add(delegatedIwConfiguration);
							}
							else
							{
								delegatedIwConfiguration.Namespace = ns;
							}

							handledAccounts.Add(delegatedIwConfiguration);
						}
					}

					// Follows the same flow as the delegated roots above, but uses the shared
					// namespace prefixes and the public-folder configuration type.
					if (iwPublicFolders != null && iwPublicFolders.Count > 1)
					{
						foreach (RenriVel.Imap.Base.ListNotification root in iwPublicFolders.Where(n => n.Path.IndexOf(n.Delimiter) < 0))
						{
							Log(() => "Shared folder root = " + root.Path, nameof(FinalizeIceWarpSubaccounts));

							string path = root.Path;

							if (namespaces?.SharedNamespaces is { Length: > 0 } namespaces1)
							{
								foreach (string prefix in namespaces1.Where(ns => !string.IsNullOrEmpty(ns.Prefix)).Select(ns => ns.Prefix))
								{
									if (path.StartsWith(prefix))
									{
										path = path.Substring(prefix.Length);

										break;
									}
								}
							}

							Namespace ns = new Namespace(root.Path + root.Delimiter, root.Delimiter);

							IceWarpPublicFolderImapAccountConfiguration iwPublicFolderConfiguration = ImapAccount.IMAPConfiguration.AccountConfigurations.OfType<IceWarpPublicFolderImapAccountConfiguration>().FirstOrDefault(ac => ac.Namespace?.Prefix == ns.Prefix);

							if (iwPublicFolderConfiguration == null)
							{
								iwPublicFolderConfiguration = new IceWarpPublicFolderImapAccountConfiguration(path, ImapAccount.IMAPConfiguration, ns)
								{
									TransientData = { ["InitialSetup"] = true }
								};

								ImapAccount.IMAPConfiguration.AccountConfigurations.Add(iwPublicFolderConfiguration);
							}
							else
							{
								iwPublicFolderConfiguration.Namespace = ns;
							}

							handledAccounts.Add(iwPublicFolderConfiguration);
						}
					}

					// Regular subaccounts must join handledAccounts before removal runs, or they
					// would be deleted.
					FinalizeRegularSubaccounts(handledAccounts);

					RemoveUnhandledSubaccounts(handledAccounts);
				}
			}

			/// <summary>
			/// Unlike the iw lists, a single root is enough here, and nested roots are pruned
			/// first. Pruning removes entries from delegatedAccountFolders and publicFolders
			/// themselves, so the gathered LIST state is changed.
			/// </summary>
			private void FinalizeRegularSubaccounts(HashSet<ImapSubaccountConfiguration> handledAccounts)
			{
				if (delegatedAccountFolders != null && delegatedAccountFolders.Count > 0)
				{
					// Walking backwards keeps indices valid while RemoveAt drops entries. A root
					// is dropped when another entry with the same delimiter is a case-insensitive
					// prefix followed by that delimiter, for example 'Users/a/b' under 'Users/a'.
					// The length check makes sure that index exists and that at least one
					// character follows it.
					for (int i = delegatedAccountFolders.Count - 1; i >= 0; i--)
					{
						RenriVel.Imap.Base.ListNotification root = delegatedAccountFolders[i];
						RenriVel.Imap.Base.ListNotification parentFolder = delegatedAccountFolders.FirstOrDefault(ln => ln != root && ln.Delimiter == root.Delimiter && root.Path.Length > ln.Path.Length + 1 && root.Path.StartsWith(ln.Path, StringComparison.InvariantCultureIgnoreCase) && root.Path[ln.Path.Length] == root.Delimiter);

						if (parentFolder != null)
						{
							delegatedAccountFolders.RemoveAt(i);

							Log(() => $"WARNING: matched Delegated account path '{root.Path}' is child of matched Delegated account path '{parentFolder.Path}' and will be ignored.", nameof(FinalizeRegularSubaccounts));
						}
					}

					foreach (RenriVel.Imap.Base.ListNotification root in delegatedAccountFolders)
					{
						// The display name is the last path segment, so 'Users/box' gives 'box'. A
						// delimiter at index 0 or at the very end keeps the whole path, so the
						// name is never empty.
						int pindex = root.Path.LastIndexOf(root.Delimiter);

						string path = pindex > 0 && pindex < root.Path.Length - 1
							? root.Path.Substring(pindex + 1)
							: root.Path;

						Namespace ns = new Namespace(root.Path + root.Delimiter, root.Delimiter);

						DelegatedImapAccountConfiguration delegatedImapConfiguration = ImapAccount.IMAPConfiguration.AccountConfigurations.OfType<DelegatedImapAccountConfiguration>().FirstOrDefault(ac => ac.Namespace?.Prefix == ns.Prefix);

						if (delegatedImapConfiguration == null)
						{
							delegatedImapConfiguration = new DelegatedImapAccountConfiguration(path, ImapAccount, ns)
							{
								TransientData = { ["InitialSetup"] = true }
							};

							ImapAccount.IMAPConfiguration.AccountConfigurations.Add(delegatedImapConfiguration);
						}
						else
						{
							delegatedImapConfiguration.Namespace = ns;
						}

						handledAccounts.Add(delegatedImapConfiguration);
					}
				}

				// Public roots get the same pruning and naming as delegated ones, with their own
				// configuration type.
				if (publicFolders != null && publicFolders.Count > 0)
				{
					for (int i = publicFolders.Count - 1; i >= 0; i--)
					{
						RenriVel.Imap.Base.ListNotification root = publicFolders[i];
						RenriVel.Imap.Base.ListNotification parentFolder = publicFolders.FirstOrDefault(ln => ln != root && ln.Delimiter == root.Delimiter && root.Path.Length > ln.Path.Length + 1 && root.Path.StartsWith(ln.Path, StringComparison.InvariantCultureIgnoreCase) && root.Path[ln.Path.Length] == root.Delimiter);

						if (parentFolder != null)
						{
							publicFolders.RemoveAt(i);

							Log(() => $"WARNING: matched Public folder path '{root.Path}' is child of matched Public folder path '{parentFolder.Path}' and will be ignored.", nameof(FinalizeRegularSubaccounts));
						}
					}

					foreach (RenriVel.Imap.Base.ListNotification root in publicFolders)
					{
						int pindex = root.Path.LastIndexOf(root.Delimiter);

						string path = pindex > 0 && pindex < root.Path.Length - 1
							? root.Path.Substring(pindex + 1)
							: root.Path;

						Namespace ns = new Namespace(root.Path + root.Delimiter, root.Delimiter);

						PublicFolderImapAccountConfiguration publicFolderImapConfiguration = ImapAccount.IMAPConfiguration.AccountConfigurations.OfType<PublicFolderImapAccountConfiguration>().FirstOrDefault(ac => ac.Namespace?.Prefix == ns.Prefix);

						if (publicFolderImapConfiguration == null)
						{
							publicFolderImapConfiguration = new PublicFolderImapAccountConfiguration(path, ImapAccount, ns)
							{
								TransientData = { ["InitialSetup"] = true }
							};

							ImapAccount.IMAPConfiguration.AccountConfigurations.Add(publicFolderImapConfiguration);
						}
						else
						{
							publicFolderImapConfiguration.Namespace = ns;
						}

						handledAccounts.Add(publicFolderImapConfiguration);
					}
				}
			}

			/// <summary>
			/// Entries are collected first and removed afterwards, so the configuration collection
			/// is not changed while OfType enumerates it. The archive configuration is exempt here
			/// and is removed only by the archive branch of FinalizeIceWarpSubaccounts.
			/// </summary>
			private void RemoveUnhandledSubaccounts(HashSet<ImapSubaccountConfiguration> handledAccounts)
			{
				List<ImapSubaccountConfiguration> accountsToRemove = new List<ImapSubaccountConfiguration>();

				foreach (ImapSubaccountConfiguration accountConfiguration in ImapAccount.IMAPConfiguration.AccountConfigurations.OfType<ImapSubaccountConfiguration>())
				{
					if (!(accountConfiguration is IceWarpArchiveImapAccountConfiguration) && !handledAccounts.Contains(accountConfiguration))
					{
						accountsToRemove.Add(accountConfiguration);
					}
				}

				foreach (ImapSubaccountConfiguration account in accountsToRemove)
				{
					ImapAccount.IMAPConfiguration.AccountConfigurations.Remove(account);
				}
			}
			
			/// <summary>
			/// Sets every cached result of the previous LIST pass to null together, including all
			/// four root lists.
			/// </summary>
			private void ResetListCache()
			{
				LastListNotifications = null;
				LastIwArchiveFolders = null;
				LastDelegatedAccountFolders = null;
				LastIwDelegatedAccountFolders = null;
				LastPublicFolders = null;
				LastIwPublicFolders = null;

			}

			/// <summary>
			/// encodedMailAddress stays null unless the owneremail entry parses as a mail address.
			/// When an ownername entry is also present, it becomes that address's display name.
			/// </summary>
			private void ProcessMetadata(IReadOnlyDictionary<string, object> metadata, Folder folder, out string encodedMailAddress)
			{
				encodedMailAddress = null;

				if (metadata.TryGetValue("/public/vendor/icewarp/folderinfo/owneremail", out var mailAddress) && MailAddress.TryCreate(mailAddress.AsImapString(), out MailAddress mailAddress2))
				{
					if (metadata.TryGetValue("/public/vendor/icewarp/folderinfo/ownername", out var displayName))
					{
						mailAddress2 = MailAddress.CreateFromValid(displayName.AsImapString(true), mailAddress2.Address);
					}

					encodedMailAddress = mailAddress2.ToEncodedString();

					// sharedOwners is shared state, so it is changed only under stateLock.
					using (stateLock.EnterScope())
					{
						sharedOwners.Add(encodedMailAddress);
					}

					folder.dataObject.Properties["owneremail"] = encodedMailAddress;
				}

				// Parsing tries plain hex first, then hex with a 0x prefix, then decimal, so
				// 'FF0000' and '0xFF0000' both give 16711680. The int cast keeps the bits, so
				// 'FFFFFFFF' gives -1.
				if (metadata.TryGetValue("/private/vendor/zaltavik/color", out var color))
				{
					string col = color.AsImapString(true);

					if (col != null)
					{
						if (uint.TryParse(col, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out uint color2))
						{
							folder.dataObject.Color = (int)color2;
						}
						else if (col.StartsWith("0x", StringComparison.OrdinalIgnoreCase) && uint.TryParse(col.AsSpan(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out color2))
						{
							folder.dataObject.Color = (int)color2;
						}
						else if (uint.TryParse(col, out color2))
						{
							folder.dataObject.Color = (int)color2;
						}
					}
				}
			}

			/// <summary>
			/// The detailed checks need HIGHESTMODSEQ above 0, a known folder, MESSAGES, UIDNEXT, a
			/// non-zero UIDVALIDITY and a non-zero cached UIDVALIDITY. When only some of these are
			/// present, the folder joins neither set.
			/// </summary>
			private void ProcessStatusNotification(RenriVel.Imap.Base.StatusNotification statusNotification, Folder folder, string path)
			{
				Folder existingFolder;
				bool samesissimo = false;

				if (statusNotification.HighestModSeq is > 0L and var ms && (existingFolder = ImapAccount.GetFolderForSelectPath(path)) != null)
				{
					// samesissimo marks a HIGHESTMODSEQ equal to the stored ContentVersionId. It
					// also blocks the HasUnseen update further down.
					if (existingFolder.dataObject.ContentVersionId is long v && v > 0L && ms == v)
						samesissimo = true;

					if (statusNotification?.Messages is uint m && statusNotification?.UidNext is uint uidnext && statusNotification?.UidValidity is uint uidvalidity && uidvalidity > 0u && ImapAccount.GetFolderInfo(existingFolder) is var folderInfo && folderInfo.CommandProperties.CachedUidValidity is > 0u and var uidvalidity2)
					{
						using (stateLock.EnterScope())
						{
							// A UIDVALIDITY mismatch leaves StatusModSeq untouched and adds the
							// folder to neither set.
							if (uidvalidity2 == uidvalidity)
							{
								folderInfo.CommandProperties.StatusModSeq = ms;
							}

							if (uidvalidity2 == uidvalidity)
							{
								// A UIDNEXT of 0 or 1 counts as unchanged whatever the modseq is.
								// Otherwise a modseq mismatch means changed. An equal modseq still
								// compares UIDNEXT and MESSAGES against the cache, so modseq 42 =
								// 42 with a cached UIDNEXT of 10 against 11 counts as changed.
								if (uidnext <= 1)
								{
									ImapAccount.UnchangedFolders.Add(existingFolder);

									Log(() => $"Content of folder {existingFolder.ToLogString()} did not change (UIDNEXT is {uidnext})", nameof(ProcessStatusNotification));
								}
								else if (!samesissimo)
								{
									ImapAccount.ChangedFolders.Add(existingFolder);

									Log(() => $"Content of folder " + existingFolder.ToLogString() + $" did change (HIGHESTMODSEQ != ContentVersionId)", nameof(ProcessStatusNotification));
								}
								else if (folderInfo.CommandProperties.CachedUidNext != uidnext)
								{
									ImapAccount.ChangedFolders.Add(existingFolder);

									Log(() => $"Content of folder " + existingFolder.ToLogString() + $" did change (UIDNEXT != CachedUidNext)", nameof(ProcessStatusNotification));
								}
								else if (folderInfo.CommandProperties.CachedMessageCount != m)
								{
									ImapAccount.ChangedFolders.Add(existingFolder);

									Log(() => $"Content of folder " + existingFolder.ToLogString() + $" did change (MESSAGES != CachedMessageCount)", nameof(ProcessStatusNotification));
								}
								else
								{
									ImapAccount.UnchangedFolders.Add(existingFolder);

									Log(() => $"Content of folder " + existingFolder.ToLogString() + $" did not change", nameof(ProcessStatusNotification));
								}
							}
						}
					}
				}
				else if (statusNotification.Messages is 0u)
				{
					// Reached when there is no usable HIGHESTMODSEQ or no known folder. Then only
					// an empty mailbox can be judged: MESSAGES 0 with a cached count of 0 marks it
					// unchanged.
					Folder emptyExistingFolder;

					if ((emptyExistingFolder = ImapAccount.GetFolderForSelectPath(path)) != null && ImapAccount.GetFolderInfo(emptyExistingFolder).CommandProperties.CachedMessageCount == 0u)
					{
						using (stateLock.EnterScope())
						{
							ImapAccount.UnchangedFolders.Add(emptyExistingFolder);
						}

						Log(() => "Content of folder " + emptyExistingFolder.ToLogString() + $" did not change", nameof(ProcessStatusNotification));
					}
				}

				// HasUnseen is only ever set here, never cleared, and only when the modseq did not
				// match.
				if (!samesissimo)
				{
					folder.Flags |= statusNotification.Unseen > 0u ? RenriVel.Storage.FolderFlags.HasUnseen : 0;
				}

				long? appendLimit = null;

				// APPENDLIMIT is stored only when per-folder limits are on. Otherwise appendLimit
				// stays null in the cached result.
				if (statusNotification.AppendLimit is uint limit)
				{
					if (perFolderAppendLimit)
					{
						appendLimit = limit;

						folder.dataObject.Properties["appendLimit"] = appendLimit;
					}
				}

				using (stateLock.EnterScope())
				{
					// Holds the latest unseen flag and append limit for each path; a repeat for
					// the same path overwrites it.
					previousStatusResults[path] = (folder.Flags.HasFlag(RenriVel.Storage.FolderFlags.HasUnseen), appendLimit);
				}
			}

			/// <summary>
			/// Checks run from the top, so the first match wins: Trash plus Drafts ranks 3. AllMail
			/// on a server type other than Gmail falls through to the later checks.
			/// </summary>
			private int GetSpecialFlagRank(RenriVel.Imap.Base.ListResponseFlags flags)
			{
				if ((flags & (RenriVel.Imap.Base.ListResponseFlags.Spam | RenriVel.Imap.Base.ListResponseFlags.Store)) != 0 && (flags & RenriVel.Imap.Base.ListResponseFlags.Sent) != 0)
					return -3;
				else if ((flags & (RenriVel.Imap.Base.ListResponseFlags.Spam | RenriVel.Imap.Base.ListResponseFlags.Store)) != 0)
					return -2;
				else if ((flags & RenriVel.Imap.Base.ListResponseFlags.Sent) != 0)
					return -1;
				else if ((flags & RenriVel.Imap.Base.ListResponseFlags.AllMail) != 0 && serverType == ImapServerType.Gmail)
					return 5;
				else if ((flags & RenriVel.Imap.Base.ListResponseFlags.Starred) != 0)
					return 4;
				else if ((flags & RenriVel.Imap.Base.ListResponseFlags.Trash) != 0)
					return 3;
				else if ((flags & RenriVel.Imap.Base.ListResponseFlags.Drafts) != 0)
					return 2;
				else if ((flags & (RenriVel.Imap.Base.ListResponseFlags.Archive | RenriVel.Imap.Base.ListResponseFlags.CustomArchive)) != 0)
					return 1;
				else
					return 0;
			}
			
			/// <summary>
			/// Uses XLIST when the server lacks usable SPECIAL-USE support but can XLIST, a fixed
			/// SPECIAL-USE return on Gmail, and otherwise a RETURN clause built from the
			/// capabilities.
			/// </summary>
			private void ConfigureListRequest()
			{
				if (!(context.Capabilities.HasSpecialUse && (context.Capabilities.CanListStatus || context.Capabilities.HasCapability(RenriVel.Imap.Base.ImapCapabilities.SpecialUse))) && canXList)
				{
					xlist = true;
				}
				else if (context.ServerType.IsGmail())
				{
					returnParameter = "RETURN (SPECIAL-USE)";
				}
				else
				{
					// Asking for STATUS in LIST rules out MYRIGHTS in LIST. MYRIGHTS also needs
					// its capability, must not be disabled, and is skipped for a bound archive
					// account. The inner assignment sets statusInList as a side effect.
					myRightsInList = !(statusInList = context.Capabilities.CanListStatus) && context.Capabilities.HasCapability(RenriVel.Imap.Base.ImapCapabilities.MyRights) && !advancedParameters.DisableMyRights && !boundIwArchiveAccount;

					// When none of STATUS, MYRIGHTS or SPECIAL-USE applies, no clause is built and
					// returnParameter stays as it was.
					if (statusInList || myRightsInList || context.Capabilities.HasSpecialUse && context.Capabilities.HasCapability(RenriVel.Imap.Base.ImapCapabilities.SpecialUse))
					{
						StringBuilder result = StringBuilderCache.Acquire(128);

						result.Append("RETURN (");

						if (statusInList)
						{
							// UIDNEXT and HIGHESTMODSEQ are asked for only when canCondStore is
							// set; ProcessStatusNotification needs both for its detailed change
							// checks.
							result.Append("STATUS (UNSEEN MESSAGES UIDVALIDITY");

							if (canCondStore)
							{
								result.Append(" UIDNEXT HIGHESTMODSEQ");
							}

							if (perFolderAppendLimit)
							{
								result.Append(" APPENDLIMIT");
							}

							result.Append(") ");
						}

						if (context.Capabilities.HasSpecialUse)
						{
							result.Append("SPECIAL-USE ");
						}

						if (myRightsInList)
						{
							result.Append("MYRIGHTS ");
						}

						// Each item ends with a space, and at least one item is always present on
						// this path. Dropping the last character therefore removes that trailing
						// space, so 'RETURN (SPECIAL-USE ' becomes 'RETURN (SPECIAL-USE)'.
						result.Length--;

						result.Append(")");

						returnParameter = StringBuilderCache.GetStringAndRelease(result);
					}
				}
			}

			/// <summary>
			/// Formats the home folder and the LIST path for log messages.
			/// </summary>
			private string GetLogParameters()
			{
				return "folder: " + homeFolder.ToLogString() + ", listPath: " + listPath;
			}
		}
	}
}
