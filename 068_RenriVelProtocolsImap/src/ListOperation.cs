/*
 * Builds the local folder list from one IMAP LIST pass and then fills in per-folder details.
 * CreateFolder turns each LIST notification into a Folder. It reuses rights, metadata and status
 * the server already sent or that are cached from an earlier pass, and otherwise queues MYRIGHTS,
 * STATUS and GETMETADATA requests in lists. It also assigns special folders and links the folder
 * into the flat folders list, where ParentFolderId is the parent's list index plus one and 0 means
 * top level. RunStatusAndMetadataCommandsAsync later drains those queues with bounded concurrency,
 * updating the caches and progress under stateLock. The remaining steps adjust Gmail tag settings,
 * IceWarp archive defaults and the account folder delimiter.
 */
using RenriVel.Imap.Base;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap
{
	internal partial class ImapFolderSynchronizer
	{
		private sealed partial class ListOperation
		{
			#region Methods

			#region Helpers

			private void CreateFolder(ListNotification notification, ListResponseFlags flags, string path, string selectPath,
				string uniqueId, char delimiter, string/*?*/ parentPath, string name)
			{
				// Metadata handling runs before EnqueueMyRightsCommand, so EnqueueMetadataCommand
				// sees notification.MyRights only as it stands before this folder's MYRIGHTS
				// request is queued.
				var folder = new Folder(Account, FolderType.Mail, name, delimiter);
				folder.dataObject.UniqueId = uniqueId;

				if (notification.Metadata is null)
				{
					EnqueueMetadataCommand(notification, flags, selectPath, folder);
				}
				else
				{
					ProcessMetadata(notification.Metadata, folder, out string lastOwnerEmail);

					// Keyed by the list path here, so a later pass can reuse the owner e-mail
					// without asking again.
					previousMetadataResults[path] = lastOwnerEmail;
				}

				if (!boundIwArchiveAccount)
				{
					EnqueueMyRightsCommand(notification, flags, selectPath, folder);
				}

				// HasChildren or NoInferiors both mark the folder as able to take subfolders, and
				// that flag later also suppresses the STATUS request below.
				if ((flags & (ListResponseFlags.HasChildren | ListResponseFlags.NoInferiors)) != 0)
				{
					folder.Flags |= FolderFlags.SubfolderCreationAllowed;
				}

				if ((flags & ListResponseFlags.NoSelect) != 0)
				{
					folder.Flags |= FolderFlags.NoSelect;
				}

				// On Gmail, the [Gmail] or [Google Mail] container, compared without regard to
				// case, may be renamed only when it can hold subfolders.
				if (serverType.IsGmail() && (folder.Flags & FolderFlags.SubfolderCreationAllowed) != 0)
				{
					if (string.Equals(path, "[Gmail]", StringComparison.OrdinalIgnoreCase)
						|| string.Equals(path, "[Google Mail]", StringComparison.OrdinalIgnoreCase))
					{
						folder.Flags |= FolderFlags.AllowsRename;
					}
				}

				// The name equals the full path only for a folder with no parent part, so sharing
				// flags apply just to top-level entries.
				if (name == path)
				{
					if ((notification.Flags & (ListResponseFlags.SharedHasFlags | ListResponseFlags.SharedIgnoreReferences)) != 0)
					{
						// Only the SharedHasFlags and SharedIgnoreReferences bits are kept, stored
						// as a long.
						folder.dataObject.Properties["sharingflags"] = (long)(notification.Flags & (ListResponseFlags.SharedHasFlags | ListResponseFlags.SharedIgnoreReferences));
					}

					if ((notification.Flags & ListResponseFlags.SharedChildren) != 0 && topLevelIwAccount)
					{
						// Drops the first character of the name for display; a five-character name
						// shows its last four characters.
						folder.dataObject.DisplayName = folder.Name[1..];
					}
				}

				// A STATUS reply carried in the LIST response wins. Otherwise a STATUS request is
				// made only when the server didn't put status in LIST, isn't Gmail, the folder
				// can't hold subfolders and list-status isn't switched off.
				if (notification.StatusNotification is not null)
				{
					ProcessStatusNotification(notification.StatusNotification, folder, path);
				}
				else if (!statusInList && !serverType.IsGmail() && (folder.Flags & FolderFlags.SubfolderCreationAllowed) == 0
					&& !advancedParameters.NoListStatus)
				{
					// A cached entry holds a write-only bit and an optional append limit, so the
					// folder gets those values without a new round trip.
					if (!previousStatusResults.TryGetValue(path, out var result))
					{
						Command.STATUS statuses = Command.STATUS.Messages | Command.STATUS.Unseen | Command.STATUS.UidNext;

						// CONDSTORE adds HighestModseq and Noinferiors to the base set of
						// Messages, Unseen and UidNext.
						if (canCondStore)
						{
							statuses |= Command.STATUS.HighestModseq | Command.STATUS.Noinferiors;
						}

						if (perFolderAppendLimit)
						{
							statuses |= Command.STATUS.AppendLimit;
						}

						(statusCommands ??= new List<(ListNotification notification, Folder folder, string path, string selectPath, Command.STATUS statuses)>(notifications.Count))
							.Add((notification, folder, selectPath, path, statuses));
					}
					else
					{
						folder.Flags |= result.Item1 ? FolderFlags.WriteOnly : FolderFlags.None;

						if (result.Item2 is not null && perFolderAppendLimit)
						{
							folder.dataObject.Properties["appendLimit"] = result.Item2.Value;
						}
						else
						{
							// A cached result with no limit, or a server without per-folder
							// limits, clears any append limit stored earlier.
							folder.dataObject.Properties.Remove("appendLimit");
						}
					}
				}

				// Every Gmail folder except All Mail, Spam and Trash records its category name;
				// seeing the Important flag feeds ApplyGmailImportantSettings.
				if (serverType.IsGmail() && (flags & (ListResponseFlags.AllMail | ListResponseFlags.Spam | ListResponseFlags.Trash)) == 0)
				{
					folder.dataObject.Properties["categoryName"] = notification.GetCategoryName();

					if ((flags & ListResponseFlags.Important) != 0)
					{
						gotGmailImportant = true;
					}
				}

				// Special folders are resolved before the tree link, and AttachFolderToTree must
				// run last because it appends the folder to folders.
				UpdateSpecialFolders(flags, path);
				AttachFolderToTree(notification, folder, parentPath);
			}
			
			/// <summary>
			/// Picks rights in this order: the value sent in LIST, then an IceWarp XLIST default
			/// (empty when NoInferiors, else null), then a cached reply, and otherwise null plus an
			/// optional MYRIGHTS request.
			/// </summary>
			private void EnqueueMyRightsCommand(ListNotification notification, ListResponseFlags flags, string selectPath, Folder folder)
			{
				if (!string.IsNullOrEmpty(notification.MyRights))
				{
					folder.dataObject.Properties["myrights"] = notification.MyRights;
				}
				else if (xlist && serverType.IsIceWarp())
				{
					folder.dataObject.Properties["myrights"] = notification.Flags.HasFlag(ListResponseFlags.NoInferiors) ? string.Empty : null;
				}
				else if (!previousMyRightsResults.TryGetValue(selectPath, out var result))
				{
					// Null marks the rights as not known yet until RunMyRightsCommandAsync fills
					// them in.
					folder.dataObject.Properties["myrights"] = null;

					if (!advancedParameters.DisableMyRights && context.Capabilities.HasCapability(ImapCapabilities.Acl))
					{
						// On a top-level IceWarp account over XLIST, All Mail and Important
						// folders are skipped, and so is every folder once All Mail has been
						// configured.
						if (topLevelIwAccount && xlist)
						{
							if ((flags & (ListResponseFlags.AllMail | ListResponseFlags.Important)) == 0
								&& (configuredSpecialFolders & ListResponseFlags.AllMail) == 0)
							{
								(myRightsCommands ??= new List<(ListNotification notification, Folder folder, string selectPath)>()).Add((notification, folder, selectPath));
							}
						}
						else
						{
							(myRightsCommands ??= new List<(ListNotification notification, Folder folder, string selectPath)>()).Add((notification, folder, selectPath));
						}
					}
				}
				else
				{
					folder.dataObject.Properties["myrights"] = result;
				}
			}

			/// <summary>
			/// Returns at once once the server has reported METADATA as disabled. A shared folder
			/// whose rights include 'p' asks for its owner, and for its color when colors sync,
			/// unless a cached owner exists. Otherwise a color-only request is queued when colors
			/// sync.
			/// </summary>
			private void EnqueueMetadataCommand(ListNotification notification, ListResponseFlags flags, string selectPath, Folder folder)
			{
				if (MetadataDisabled)
				{
					return;
				}

				bool commandEnqueued = false;

				if ((flags & ListResponseFlags.SharedHasFlags) != 0 && notification.MyRights.Contains('p'))
				{
					// The cache is keyed by select path, as RunMetadataCommandAsync stores it.
					if (!previousMetadataResults.TryGetValue(selectPath, out string? lastOwnerEmail))
					{
						(metadataCommands ??= new List<(ListNotification notification, Folder folder, string selectPath, bool getOwner, bool getColor)>(notifications.Count))
							.Add((notification, folder, selectPath, true, canSyncColors));

						commandEnqueued = true;
					}
					else
					{
						folder.dataObject.Properties["owneremail"] = lastOwnerEmail;
					}
				}

				if (canSyncColors && !commandEnqueued)
				{
					(metadataCommands ??= new List<(ListNotification notification, Folder folder, string selectPath, bool getOwner, bool getColor)>(notifications.Count))
						.Add((notification, folder, selectPath, false, true));
				}
			}

			/// <summary>
			/// A special folder is taken from LIST flags when autodetection is on or its path is
			/// blank. The matching configuredSpecialFolders bit makes the first flagged folder of
			/// each kind win for the rest of the pass.
			/// </summary>
			private void UpdateSpecialFolders(ListResponseFlags flags, string path)
			{
				if (ImapAccount.IMAPConfiguration.AutodetectFolderNames || string.IsNullOrWhiteSpace(ImapAccount.IMAPConfiguration.SentPath))
				{
					if ((flags & ListResponseFlags.Sent) != 0 && (configuredSpecialFolders & ListResponseFlags.Sent) == 0)
					{
						gotSent = true;
						ImapAccount.ChangeSpecialFolder(SpecialFolderType.Sent, path);

						configuredSpecialFolders |= ListResponseFlags.Sent;
					}

					// IceWarp archive accounts mark their Sent folder with an undocumented default view flag.

					if (boundIwArchiveAccount && (flags & ListResponseFlags.SharedIsDefaultView) != 0
						&& (configuredSpecialFolders & ListResponseFlags.Sent) == 0)
					{
						receivedIwArchiveSentFlag = true;

						ImapAccount.ChangeSpecialFolder(SpecialFolderType.Sent, path);

						configuredSpecialFolders |= ListResponseFlags.Sent;
					}
				}

				if (ImapAccount.IMAPConfiguration.AutodetectFolderNames || string.IsNullOrWhiteSpace(ImapAccount.IMAPConfiguration.DraftsPath))
				{
					if ((flags & ListResponseFlags.Drafts) != 0 && (configuredSpecialFolders & ListResponseFlags.Drafts) == 0)
					{
						gotDrafts = true;
						ImapAccount.ChangeSpecialFolder(SpecialFolderType.Draft, path);

						configuredSpecialFolders |= ListResponseFlags.Drafts;
					}
				}

				if (ImapAccount.IMAPConfiguration.AutodetectFolderNames || string.IsNullOrWhiteSpace(ImapAccount.IMAPConfiguration.TrashPath))
				{
					if ((flags & ListResponseFlags.Trash) != 0 && (configuredSpecialFolders & ListResponseFlags.Trash) == 0)
					{
						gotTrash = true;
						ImapAccount.ChangeSpecialFolder(SpecialFolderType.Trash, path);

						configuredSpecialFolders |= ListResponseFlags.Trash;
					}
				}

				if (ImapAccount.IMAPConfiguration.AutodetectFolderNames || string.IsNullOrWhiteSpace(ImapAccount.IMAPConfiguration.SpamPath))
				{
					if ((flags & ListResponseFlags.Spam) != 0 && (configuredSpecialFolders & ListResponseFlags.Spam) == 0)
					{
						gotSpam = true;
						ImapAccount.ChangeSpecialFolder(SpecialFolderType.Spam, path);

						configuredSpecialFolders |= ListResponseFlags.Spam;
					}
				}

				// On servers with All Mail, detection runs under autodetection or on Gmail. A
				// folder flagged Archive or All Mail becomes the archive, so on Gmail All Mail
				// doubles as Archive unless an Archive folder came first. IceWarp never gets an
				// archive this way.
				if (serverType.SupportsAllMail())
				{
					if (ImapAccount.IMAPConfiguration.AutodetectFolderNames || serverType.IsGmail())
					{
						if ((flags & ListResponseFlags.AllMail) != 0 && (configuredSpecialFolders & ListResponseFlags.AllMail) == 0)
						{
							gotAllMail = true;
							ImapAccount.ChangeSpecialFolder(SpecialFolderType.All, path);

							configuredSpecialFolders |= ListResponseFlags.AllMail;
						}

						if ((flags & (ListResponseFlags.Archive | ListResponseFlags.AllMail)) != 0
							&& (configuredSpecialFolders & ListResponseFlags.Archive) == 0 && !serverType.IsIceWarp())
						{
							ImapAccount.ChangeSpecialFolder(SpecialFolderType.Archive, path);

							configuredSpecialFolders |= ListResponseFlags.Archive;
						}
					}
				}
				else
				{
					if (ImapAccount.IMAPConfiguration.AutodetectFolderNames || string.IsNullOrWhiteSpace(ImapAccount.IMAPConfiguration.ArchivePath))
					{
						if ((flags & ListResponseFlags.Archive) != 0 && (configuredSpecialFolders & ListResponseFlags.Archive) == 0
							&& !serverType.IsIceWarp())
						{
							ImapAccount.ChangeSpecialFolder(SpecialFolderType.Archive, path);

							configuredSpecialFolders |= ListResponseFlags.Archive;
						}
					}
				}

				// If the folder is the selected top-level IceWarp sharing account, the archive folder flag shouldn't be used.

				if ((flags & ListResponseFlags.Archive) != 0 && topLevelIwAccount)
				{
					// Setting the bit without assigning a folder blocks any later Archive
					// assignment in this pass.
					configuredSpecialFolders |= ListResponseFlags.Archive;
				}
			}

			/// <summary>
			/// folderTreeStack holds (path, delimiter, index) for the chain of ancestors of the
			/// latest folder. LIST order lets each new folder pop entries back to its parent. ns
			/// must be non-null whenever parentPath is.
			/// </summary>
			private void AttachFolderToTree(ListNotification notification, Folder folder, string/*?*/ parentPath)
			{
				if (parentPath is not null)
				{
					string parentFullPath = parentPath;

					// A parent that is the namespace minus its trailing delimiter is the namespace
					// itself: with ns "INBOX." and parent "INBOX" the folder is top level and the
					// stack is cleared.
					if (ns!.Length != parentFullPath.Length + 1 || !ns.StartsWith(parentFullPath, StringComparison.OrdinalIgnoreCase))
					{
						// Pops entries with another delimiter or not on the parent's path. An
						// exact match sets the parent. A prefix followed by the delimiter is a
						// real ancestor with missing levels between.
						while (folderTreeStack.TryPeek(out var headerFolder))
						{
							if (headerFolder.delimiter != folder.Delimiter)
							{
								folderTreeStack.Pop();
								continue;
							}

							string? stackedPath = headerFolder.path;

							if (stackedPath == null || !parentFullPath.StartsWith(stackedPath, StringComparison.OrdinalIgnoreCase))
							{
								folderTreeStack.Pop();
								continue;
							}

							if (parentFullPath.Length == stackedPath.Length)
							{
								folder.dataObject.ParentFolderId = (ulong)(headerFolder.index + 1);
								break;
							}

							if (parentFullPath[stackedPath.Length] == folder.Delimiter)
							{
								break;
							}

							// A prefix not ending at a delimiter is not an ancestor: stacked
							// "Work" against parent "Workshop/A" is popped.
							folderTreeStack.Pop();
						}

						// Adds the missing parent folders and corrects this folder's parent.

						if (folder.dataObject.ParentFolderId == 0)
						{
							// Starts from the nearest surviving ancestor, or from the namespace
							// when the stack is empty, and never reads into the namespace part of
							// the path.
							string lastKnownParentFullPath = ns;
							int appendFrom = 0;
							int lastKnownParentIndex = -1;

							if (folderTreeStack.TryPeek(out var headerFolder))
							{
								lastKnownParentFullPath = parentFullPath[..headerFolder.path!.Length];
								appendFrom = headerFolder.path.Length + 1;
								lastKnownParentIndex = headerFolder.index;
							}

							appendFrom = Math.Max(appendFrom, ns.Length);

							// Example with '/' and stack top "A" at index 3, parent "A/B/C":
							// appendFrom is 2 and the remainder "B/C" gives "B" and "C". "A/B" is
							// created with parent id 4, "A/B/C" under it, and the folder is
							// parented to "A/B/C".
							string[] childNames = parentFullPath[appendFrom..].Split(folder.Delimiter, StringSplitOptions.RemoveEmptyEntries);

							foreach (string childName in childNames)
							{
								var parentFolder = new Folder(Account, FolderType.Mail, childName, folder.Delimiter, FolderFlags.SubfolderCreationAllowed);

								parentFolder.dataObject.ParentFolderId = (ulong)(lastKnownParentIndex + 1);

								// No delimiter is inserted after an empty prefix or, with useNs,
								// after the namespace, which already ends the prefix: "INBOX."
								// plus "Work" gives "INBOX.Work".
								string unifiedPath = lastKnownParentFullPath + (string.IsNullOrEmpty(lastKnownParentFullPath) || useNs && lastKnownParentFullPath.Equals(ns, StringComparison.OrdinalIgnoreCase)
									? childName : $"{folder.Delimiter}{childName}");

								lastKnownParentFullPath = unifiedPath;

								parentFolder.dataObject.UniqueId = unifiedPath;

								if (!string.IsNullOrEmpty(folder.AssociatedCategoryName))
								{
									parentFolder.AssociatedCategoryName = unifiedPath;
								}

								// The index is taken before Add, so it equals the new folder's
								// position in folders.
								lastKnownParentIndex = folders.Count;

								Log(() => $"WARNING: missing parent folder created: {parentFolder.dataObject.UniqueId}", nameof(AttachFolderToTree));

								folders.Add(parentFolder);

								folderTreeStack.Push((unifiedPath, folder.Delimiter, lastKnownParentIndex));
							}

							folder.dataObject.ParentFolderId = (ulong)(lastKnownParentIndex + 1);
						}
					}
					else
					{
						// Discard any other folder.

						folderTreeStack.Clear();
					}
				}
				else
				{
					folderTreeStack.Clear();
				}

				// Pushing folders.Count before Add keeps the stacked index equal to this folder's
				// list position, which its children store plus one.
				folderTreeStack.Push((notification.Path, folder.Delimiter, folders.Count));
				folders.Add(folder);
			}

			private void WarnIfMissingGmailFolders()
			{
				if (!serverType.IsGmail())
				{
					return;
				}

				// Without All Mail a warning dialog is shown and the per-folder checks are
				// skipped.
				if (!gotAllMail)
				{
					Log(() => $"WARNING: No Gmail's All Mail folder found", nameof(WarnIfMissingGmailFolders));

					currentAccount.Controller.DisplayWarning(Resources.Imap.AllMailTitle, string.Format(Resources.Imap.AllMailContent, currentAccount.Controller.ApplicationName,
						currentAccount.Configuration.AccountName));

					return;
				}

				// Missing Sent, Drafts, Trash or Spam are checked only under autodetection. Each
				// is logged when logging is on, followed by one dialog.
				if (ImapAccount.IMAPConfiguration.AutodetectFolderNames)
				{
					if (gotSent && gotDrafts && gotTrash && gotSpam)
					{
						return;
					}

					if (!gotSent && loggingEnabled)
					{
						Log(() => $"WARNING: No Gmail's Sent folder found", nameof(WarnIfMissingGmailFolders));
					}

					if (!gotDrafts && loggingEnabled)
					{
						Log(() => $"WARNING: No Gmail's Drafts folder found", nameof(WarnIfMissingGmailFolders));
					}

					if (!gotTrash && loggingEnabled)
					{
						Log(() => $"WARNING: No Gmail's Trash folder found", nameof(WarnIfMissingGmailFolders));
					}

					if (!gotSpam && loggingEnabled)
					{
						Log(() => $"WARNING: No Gmail's Spam folder found", nameof(WarnIfMissingGmailFolders));
					}

					currentAccount.Controller.DisplayWarning(Resources.Imap.GmailFoldersDisabledTitle, string.Format(Resources.Imap.GmailFoldersDisabledContent, currentAccount.Controller.ApplicationName,
						currentAccount.Configuration.AccountName));
				}
			}

			private async Task RunStatusAndMetadataCommandsAsync()
			{
				if (statusCommands is null && metadataCommands is null && myRightsCommands is null)
				{
					return;
				}

				// Progress counts all queued commands and is at least 1, so the maximum is never
				// zero.
				progress.ProgressMaximum = Math.Max(1, (statusCommands?.Count ?? 0) + (metadataCommands?.Count ?? 0) + (myRightsCommands?.Count ?? 0));

				// At most 10 commands are in flight with pipelining and 1 without.
				int batchSize = context.ServerType.SupportsPipelining() ? 10 : 1;

				var tasks = new List<Task>(batchSize);

				try
				{
					if (myRightsCommands is not null)
					{
						// Iterates over a copy of the rights list. All rights replies are awaited
						// before STATUS and GETMETADATA are queued, which are then sent only for
						// folders that pass HasAccessRights(ImapAcl.Read).
						foreach (var (notification, folder, path) in myRightsCommands.ToList())
						{
							if (tasks.Count < batchSize)
							{
								tasks.Add(RunMyRightsCommandAsync(notification, folder, path));
							}
							else
							{
								await WaitForAnyTaskAsync().ConfigureAwait(false);

								tasks.Add(RunMyRightsCommandAsync(notification, folder, path));
							}

							cancellationToken.ThrowIfCancellationRequested();
						}
					}

					// Completed rights tasks stay in the list, so later commands free window slots
					// one at a time through WaitForAnyTaskAsync.
					await Task.WhenAll(tasks).ConfigureAwait(false);

					if (statusCommands is not null)
					{
						foreach (var (notification, folder, path, transformedPath, statuses) in statusCommands)
						{
							if (folder.HasAccessRights(ImapAcl.Read))
							{
								if (tasks.Count < batchSize)
								{
									tasks.Add(RunStatusCommandAsync(notification, folder, path, transformedPath, statuses));
								}
								else
								{
									await WaitForAnyTaskAsync().ConfigureAwait(false);

									tasks.Add(RunStatusCommandAsync(notification, folder, path, transformedPath, statuses));
								}

								cancellationToken.ThrowIfCancellationRequested();
							}
						}
					}

					if (metadataCommands is not null)
					{
						foreach (var (notification, folder, transformedPath, getOwner, getColor) in metadataCommands)
						{
							if (folder.HasAccessRights(ImapAcl.Read))
							{
								if (tasks.Count < batchSize)
								{
									tasks.Add(RunMetadataCommandAsync(notification, folder, transformedPath, getOwner, getColor));
								}
								else
								{
									await WaitForAnyTaskAsync().ConfigureAwait(false);

									tasks.Add(RunMetadataCommandAsync(notification, folder, transformedPath, getOwner, getColor));
								}

								cancellationToken.ThrowIfCancellationRequested();
							}
						}
					}
				}
				catch
				{
					// On any failure or cancellation, every started command is awaited and their
					// own errors dropped before the first exception is rethrown, so none is left
					// running afterwards.
					try
					{
						await Task.WhenAll(tasks).ConfigureAwait(false);
					}
					catch
					{
					}

					throw;
				}

				await Task.WhenAll(tasks).ConfigureAwait(false);

				async Task WaitForAnyTaskAsync()
				{
					// Removing the finished task frees a slot, and awaiting it rethrows its
					// exception into the loop.
					Task completedTask = await Task.WhenAny(tasks).ConfigureAwait(false);

					tasks.Remove(completedTask);

					await completedTask.ConfigureAwait(false);
				}
			}

			private async Task RunStatusCommandAsync(ListNotification notification, Folder folder, string path, string transformedPath, Command.STATUS statuses)
			{
				cancellationToken.ThrowIfCancellationRequested();

				// The callback stores the reply on the notification and applies it under the list
				// path, not the select path sent to the server.
				await context.Connection.RunStatusCommandAsync(path, serverType.IsIceWarp(), statuses, statusNotification =>
				{
					notification.StatusNotification = statusNotification;

					ProcessStatusNotification(statusNotification, folder, transformedPath);
				}).ConfigureAwait(false);

				lock (stateLock)
				{
					progress.Progress++;
				}
			}

			private async Task RunMetadataCommandAsync(ListNotification notification, Folder folder, string path, bool getOwner, bool getColor)
			{
				if (MetadataDisabled)
				{
					progress.Progress++;
					return;
				}

				cancellationToken.ThrowIfCancellationRequested();

				// Picks one of the prepared option sets from the two switches; with neither set
				// there is nothing to ask and it returns without a progress step.
				string[] metadataOptions = getOwner
					? (getColor ? metadataOptionsOwnerColor : metadataOptionsOwner)
					: (getColor ? metadataOptionsColor : []);

				if (metadataOptions.Length == 0)
				{
					return;
				}

				var (response, metadata) = await context.Connection.RunGetMetadataCommandAsync(path, metadataOptions).ConfigureAwait(false);

				// A BAD reply mentioning disabled METADATA sets MetadataDisabled, which makes
				// later enqueues and runs skip GETMETADATA.
				if (response.IsBAD && response.Message.Contains("METADATA disabled"))
				{
					Log(() => $"METADATA is now marked as disabled", nameof(RunMetadataCommandAsync));

					progress.Progress++;
					MetadataDisabled = true;
					return;
				}

				notification.Metadata = metadata;

				ProcessMetadata(metadata, folder, out string lastOwnerEmail);

				lock (stateLock)
				{
					// Cached under the select path for EnqueueMetadataCommand in later passes.
					previousMetadataResults[path] = lastOwnerEmail;

					progress.Progress++;
				}
			}

			/// <summary>
			/// Asks the server (MYRIGHTS) for the rights on the account's own folder when it has a
			/// path on the server, so that its children inherit the checks; a null reply keeps the
			/// stored rights.
			/// </summary>
			private async Task UpdateAccountFolderMyRightsAsync()
			{
				if (!isAccountFolder || advancedParameters.DisableMyRights || !context.Capabilities.HasCapability(ImapCapabilities.Acl))
					return;

				var path = synchronizer.ImapAccount.GetSelectPath(homeFolder);
				if (string.IsNullOrEmpty(path))
					return;

				var myRights = await context.Connection.RunMyRightsCommandAsync(path).ConfigureAwait(false);
				if (myRights is not null)
					homeFolder.dataObject.Properties["myrights"] = myRights;
			}

			private async Task RunMyRightsCommandAsync(ListNotification notification, Folder folder, string path)
			{
				cancellationToken.ThrowIfCancellationRequested();

				var myRights = await context.Connection.RunMyRightsCommandAsync(path).ConfigureAwait(false);

				if (myRights is not null)
				{
					folder.dataObject.Properties["myrights"] = notification.MyRights = myRights;
				}

				lock (stateLock)
				{
					// A null reply is cached too, so a later pass sets myrights to null from the
					// cache instead of asking again.
					previousMyRightsResults[path] = myRights;

					progress.Progress++;
				}
			}

			#endregion

			#region Steps

			private void ApplyGmailImportantSettings()
			{
				if (!serverType.IsGmail())
				{
					return;
				}

				// Whether Gmail listed an Important folder is recorded, and unless the user chose
				// the setting manually the Important tag is hidden when none was listed; tags
				// refresh only when that setting changes.
				ImapAccount.TagImportantFolderListed = gotGmailImportant;

				if (!ImapAccount.IMAPConfiguration.HideTagImportantManualMode)
				{
					bool previous = ImapAccount.IMAPConfiguration.HideTagImportant;
					ImapAccount.IMAPConfiguration.HideTagImportant = !gotGmailImportant;

					if (previous != ImapAccount.IMAPConfiguration.HideTagImportant)
					{
						ImapAccount.Controller.RefreshTags();
					}
				}
			}

			private void FinalizeIceWarpArchiveAccount()
			{
				if (!boundIwArchiveAccount)
				{
					return;
				}

				// Without flags from the server, an IceWarp archive account falls back to "Inbox"
				// as its inbox path and "Sent" as its Sent folder.
				if (!receivedIwArchiveInboxFlag && ImapAccount.IMAPConfiguration is IceWarpArchiveImapAccountConfiguration archiveConfiguration)
				{
					archiveConfiguration.InboxPath = "Inbox";
				}

				if (!receivedIwArchiveSentFlag)
				{
					ImapAccount.ChangeSpecialFolder(SpecialFolderType.Sent, "Sent");
				}
			}

			// Update the delimiter with the one from the personal namespace if available.
			// Otherwise, if all top-level folders have a matching delimiter, it might be corrected as well, but only if there is one.

			private void UpdateAccountFolderDelimiter()
			{
				// The personal namespace delimiter wins unless it is missing or '\0'.
				char? personalNamespaceDelimiter = ImapAccount.namespaces?.PersonalNamespace?.Delimiter;

				if (personalNamespaceDelimiter is not null and not '\0' && ImapAccount.AccountFolder.Delimiter != personalNamespaceDelimiter!)
				{
					ImapAccount.AccountFolder.dataObject.Delimiter = personalNamespaceDelimiter.Value;

					currentAccount.ItemRepositories.FolderRepository.ModifyItem(ImapAccount.AccountFolder.dataObject, ["delimiter"]);
				}
				else
				{
					// Only top-level folders (ParentFolderId 0) vote. Mixing '/' and '.' gives two
					// distinct values and leaves the delimiter unchanged. Only the delimiter field
					// is written back to the repository.
					var delimiters = folders.Where(f => f.dataObject.ParentFolderId == 0).Select(f => f.Delimiter).Distinct().ToList();

					if (delimiters.Count == 1 && delimiters[0] != ImapAccount.AccountFolder.Delimiter)
					{
						ImapAccount.AccountFolder.dataObject.Delimiter = delimiters[0];

						currentAccount.ItemRepositories.FolderRepository.ModifyItem(ImapAccount.AccountFolder.dataObject, ["delimiter"]);
					}
				}
			}

			#endregion

			#endregion
		}
	}
}
