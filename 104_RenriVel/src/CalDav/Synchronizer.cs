/*
 * Part of the CalDAV synchronizer. It answers address lookups through the server's principal
 * search and removes folders from the local store while cancelling their pending work. It also
 * maps local folder paths to server URIs and back. Its nested commands read and write a folder's
 * access control list and list principals. Lookups are queued as commands whose results reach the
 * caller through a completion callback. The path helpers are static and shared by every command,
 * so each server request targets the URI that GetFullPath derives from the folder's stored href,
 * unique id or path.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;

namespace RenriVel.CalDav {
	internal partial class Synchronizer : Storage.Synchronization.IFolderSynchronizer, Storage.Synchronization.IAccessControlSynchronizer {
		/// <summary>
		/// Calls completed exactly once: right away with an empty array when the lookup is skipped
		/// or the account is offline, otherwise when the queued command finishes. Because
		/// &amp;&amp; binds tighter than ||, the three-character minimum applies only to
		/// non-location lookups. A location lookup for "ab" still goes ahead, while a person lookup
		/// for "ab" returns empty. Any of the other three conditions (no principal URI, no
		/// principal-property-search support, the NoAddressLookup hack option) skips every kind of
		/// lookup.
		/// </summary>
		public void LookupAddressesAsync(Accounts.AddressType addressType, string searchText, CancellationToken cancellationToken, Action<Commands.CompletionEventArgs, Accounts.AddressLookup[]> completed) {
			if(searchText.Length < 3 &&
				addressType != Accounts.AddressType.LocationAddress ||
				account.CalDavConfiguration.PrincipalUri == null ||
				(account.CalDavConfiguration.DavOptions & DavOptions.CalendarServerPrincipalPropertySearch) == 0 ||
				(account.CalDavConfiguration.HackOptions & HackOptions.NoAddressLookup) != 0
			) {
				completed(new Commands.CompletionEventArgs(Commands.CompletionStatus.RanToCompletion), new Accounts.AddressLookup[0]);
				return;
			}

			// Being offline is reported as a normal completion with no results rather than as an
			// error.
			using(OnlineLock onlineLock = new OnlineLock(this)) {
				if(!onlineLock.IsOnline) {
					completed(new Commands.CompletionEventArgs(Commands.CompletionStatus.RanToCompletion), new Accounts.AddressLookup[0]);
					return;
				}

				LookupAddressesCommand command = new LookupAddressesCommand(this, addressType, searchText);
				// Cancelling the token aborts the command; the Completed handler below is still
				// what reports the outcome.
				cancellationToken.Register(() => command.Abort());
				command.Completed += (sender, eventArgs) => {
					// A null Lookups, for example after a failure or abort, is replaced by an
					// empty array so the callback never receives null.
					completed(eventArgs, command.Lookups != null ? command.Lookups : new Accounts.AddressLookup[0]);
				};
				queue.AddCommand(command);
			}
		}
		/// <summary>
		/// Delegates the walk over the folder tree to AccountUtils.RemoveFolderFromDb and supplies
		/// three callbacks. The first decides per subfolder from its sync flags, the second marks a
		/// folder as modified, and the third tears down this synchronizer's runtime state for each
		/// removed folder id.
		/// </summary>
		internal void RemoveFolderFromDb(Storage.Data.IFolder folder, Accounts.AccountUtils.RemoveFolderFlags flags) {
			Accounts.AccountUtils.RemoveFolderFromDb(folder, subfolder => {
				// A subfolder with pending UploadItems or CopyItems work also gets CreateFolder
				// and is persisted. The callback returns true for any subfolder carrying
				// CreateFolder, whether it was set before or just now.
				SynchronizeActions syncFlags = (SynchronizeActions)subfolder.SynchronizationFlags;
				if((syncFlags & (SynchronizeActions.UploadItems | SynchronizeActions.CopyItems)) != 0) {
					syncFlags |= SynchronizeActions.CreateFolder;
					subfolder.SynchronizationFlags = (ulong)syncFlags;
					Storage.Data.RepositoryFactory.FolderRepository.ModifyItem(subfolder, "syncFlags");
				}
				return (syncFlags & SynchronizeActions.CreateFolder) != 0;
			}, f => {
				// Flags the folder with ModifyFolder and saves only the syncFlags column.
				f.SynchronizationFlags |= (ulong)SynchronizeActions.ModifyFolder;
				Storage.Data.RepositoryFactory.FolderRepository.ModifyItem(f, "syncFlags");
			}, folderId => {
				// Ids with no live folder object are skipped, since they have no per-folder state
				// to clear.
				Storage.Application.Folder folderObject = Storage.Application.Folder.GetFolderObjectByOid(folderId);
				if(folderObject != null) {
					FolderInfo folderInfo = GetFolderInfo(folderObject);
					foldersToResynchronize.Remove(folderObject);
					// Marking foldersSynchronized after dropping the folder from the resynchronize
					// set keeps the folder from being picked up again for folder synchronization.
					folderInfo.foldersSynchronized = true;

					// Each watched list has its own lock, the same one SynchronizeActivatedFolders
					// takes while iterating. The folder therefore leaves all three event, task and
					// contact watch lists without racing that loop.
					lock(eventSynchronizer.watchedFolders) {
						eventSynchronizer.watchedFolders.Remove(folderObject);
					}
					lock(taskSynchronizer.watchedFolders) {
						taskSynchronizer.watchedFolders.Remove(folderObject);
					}
					lock(contactSynchronizer.watchedFolders) {
						contactSynchronizer.watchedFolders.Remove(folderObject);
					}

					// Each in-flight per-folder command is aborted and waited for, so none of them
					// is still running once removal returns.
					AbortCommand(ref folderInfo.synchronizeFoldersCommand, true);
					AbortCommand(ref folderInfo.deleteFolderCommand, true);
					AbortCommand(ref folderInfo.synchronizeItemsCommand, true);
				}
			}, flags);
		}

		/// <summary>
		/// CompareExchange(ref command, null, null) only reads the field atomically; the field is
		/// left unchanged. A null field means nothing is running and the method does nothing. With
		/// wait set, it blocks until the aborted command has stopped.
		/// </summary>
		private void AbortCommand<T>(ref T command, bool wait) where T : Commands.Command {
			Commands.Command command2 = Interlocked.CompareExchange(ref command, null, null);
			if(command2 != null) {
				command2.Abort();
				if (wait) {
					command2.Wait();
				}
			}
		}

		/// <summary>
		/// Picks the first source that applies: a stored "href" property used as-is, then a string
		/// UniqueId resolved through GetAbsolutePath, then the SRV-bootstrap layout, and finally
		/// the folder path taken relative to the host. A FormatException from building any Uri is
		/// rethrown as a ConnectionException carrying the host and both paths.
		/// </summary>
		public static Uri GetFullPath(CalDavAccount account, Storage.Application.Folder folder) {
			try {
				object value;
				if(folder.dataObject.Properties.TryGetValue("href", out value) && value is string) {
					return new Uri((string)value);
				}
				if(folder.dataObject.UniqueId is string) {
					return GetAbsolutePath(account, (string)folder.dataObject.UniqueId);
				}
				if(account.CalDavConfiguration.UseSrvBootstrap) {
					string accountFolderPath = account.AccountFolder.Path;
					// Under SRV bootstrap the first segment after the account folder chooses the
					// base. Example: account path "Acc" and folder "Acc/0/work/home" give index 5
					// and firstSubfolder "0". That resolves against HomeSet[0], and "work/home/"
					// is then appended to it.
					int index = folder.Path.IndexOf(account.AccountFolder.Delimiter, accountFolderPath.Length + 1);
					string firstSubfolder = index == -1 ? folder.Path.Substring(accountFolderPath.Length + 1) : folder.Path.Substring(accountFolderPath.Length + 1, index - accountFolderPath.Length - 1);
					Uri absoluteUri;
					// The segment "inbox" maps to the schedule inbox URI instead of a home set.
					if(firstSubfolder == "inbox") {
						absoluteUri = GetAbsolutePath(account, account.CalDavConfiguration.ScheduleInboxUri);
					} else {
						int homeSetIndex;
						if(Int32.TryParse(firstSubfolder, out homeSetIndex)) {
							absoluteUri = GetAbsolutePath(account, account.CalDavConfiguration.HomeSet[homeSetIndex]);
						} else {
							// A first segment that is neither "inbox" nor a number is resolved
							// directly against the host, as in the non-SRV case.
							string relativePath = folder.Path.Substring(account.AccountFolder.Path.Length + 1) + "/";
							// Commas are percent-encoded by hand so that folder names containing
							// them survive as one path segment.
							relativePath = relativePath.Replace(",", "%2C");
							return new Uri(new Uri(account.CalDavConfiguration.Host), relativePath);
						}
					}
					// The folder is the home-set or inbox root itself, so no further segments are
					// appended.
					if(index == -1) {
						return absoluteUri;
					}

					// The trailing "/" makes the result a collection URI, so later relative
					// resolution appends to it rather than replacing its last segment.
					string tempRelativePath = folder.Path.Substring(index + 1) + "/";
					tempRelativePath = tempRelativePath.Replace(",", "%2C");
					return new Uri(absoluteUri, tempRelativePath);
				}

				// Reference equality identifies the account's root folder, which maps to the bare
				// host.
				if(ReferenceEquals(folder, account.AccountFolder)) {
					return new Uri(account.CalDavConfiguration.Host);
				} else {
					string relativePath = folder.Path.Substring(account.AccountFolder.Path.Length + 1) + "/";
					relativePath = relativePath.Replace(",", "%2C");
					return new Uri(new Uri(account.CalDavConfiguration.Host), relativePath);
				}
			} catch(FormatException ex) {
				MailExceptions.ConnectionException ex2 = new MailExceptions.ConnectionException(account, Resources.Protocols.CalDav.Synchronizer.InvalidHostOrPath, ex);
				ex2.Data.Add("AccountHost", account.CalDavConfiguration.Host);
				ex2.Data.Add("AccountFolderPath", account.AccountFolder.Path);
				ex2.Data.Add("FolderPath", folder.Path);
				throw ex2;
			}
		}
		public static Uri GetAbsolutePath(CalDavAccount account, Uri relativePath) {
			try {
				if(relativePath.IsAbsoluteUri) {
					return relativePath;
				}
				var homeSet = account.CalDavConfiguration.HomeSet;
				if(homeSet.Length > 0) {
					return new Uri(new Uri(new Uri(account.CalDavConfiguration.Host), homeSet[0]), relativePath);
				} else {
					return new Uri(new Uri(account.CalDavConfiguration.Host), relativePath);
				}
			} catch(FormatException) {
				throw new MailExceptions.ConnectionException(account, Resources.Protocols.CalDav.Synchronizer.InvalidHostOrPath);
			}
		}
		/// <summary>
		/// Same resolution as the Uri overload but taking a string. An absolute string still
		/// resolves to itself because URI resolution keeps an absolute reference. Malformed host or
		/// path text surfaces as a ConnectionException.
		/// </summary>
		public static Uri GetAbsolutePath(CalDavAccount account, string relativePath) {
			try {
				var homeSet = account.CalDavConfiguration.HomeSet;
				if(homeSet.Length > 0) {
					return new Uri(new Uri(new Uri(account.CalDavConfiguration.Host), homeSet[0]), relativePath);
				} else {
					return new Uri(new Uri(account.CalDavConfiguration.Host), relativePath);
				}
			} catch(FormatException) {
				throw new MailExceptions.ConnectionException(account, Resources.Protocols.CalDav.Synchronizer.InvalidHostOrPath);
			}
		}
		/// <summary>
		/// Inverse of GetFullPath: turns a server URI into a local folder path, or null when the
		/// URI lies outside every known base. The URI is normalised to end in exactly one "/" so
		/// that prefix tests and the remainder do not depend on the trailing slash.
		/// </summary>
		public static string GetFolderPathFromUri(CalDavAccount account, string uri) {
			string absoluteUri = GetAbsolutePath(account, uri).AbsoluteUri.TrimEnd('/') + '/';
			if(account.CalDavConfiguration.UseSrvBootstrap) {
				int index = 0;
				foreach(string homeSetPath in account.CalDavConfiguration.HomeSet) {
					string homeSetUri = GetAbsolutePath(account, homeSetPath).AbsoluteUri.TrimEnd('/') + '/';
					if(absoluteUri.StartsWith(homeSetUri, StringComparison.OrdinalIgnoreCase)) {
						return account.AccountFolder.Path + '/' + index + '/' + Uri.UnescapeDataString(absoluteUri.Substring(homeSetUri.Length).TrimEnd('/'));
					}
					++index;
				}
			} else {
				// Without SRV bootstrap the raw Host string is the prefix, so the remainder is
				// whatever follows it, unescaped and without its trailing "/".
				if(absoluteUri.StartsWith(account.CalDavConfiguration.Host, StringComparison.OrdinalIgnoreCase)) {
					return account.AccountFolder.Path + '/' + Uri.UnescapeDataString(absoluteUri.Substring(account.CalDavConfiguration.Host.Length).TrimEnd('/'));
				}
			}
			return null;
		}
		/// <summary>
		/// Lazily attaches one FolderInfo to each folder through its FolderSynchronizerContext slot
		/// and returns the same instance on later calls.
		/// </summary>
		private static FolderInfo GetFolderInfo(Storage.Application.Folder folder) {
			FolderInfo folderInfo = folder.FolderSynchronizerContext as FolderInfo;
			if(folderInfo == null) {
				folder.FolderSynchronizerContext = folderInfo = new FolderInfo(folder);
			}
			return folderInfo;
		}
		private static FolderInfo GetFolderInfo(string path) {
			return GetFolderInfo(Storage.Application.Folder.GetFolder(path));
		}
		/// <summary>
		/// Renames the folder to a fresh GUID. The previous name is kept as "displayName" only when
		/// no display name is stored yet, and the "properties" column is saved only in that case.
		/// </summary>
		private static void SetFolderNameGuid(Storage.Application.Folder folder) {
			string displayName = folder.Name;
			folder.Name = Guid.NewGuid().ToString();
			if(!folder.dataObject.Properties.ContainsKey("displayName")) {
				folder.dataObject.Properties["displayName"] = displayName;
				Storage.Data.RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "name", "properties");
			} else {
				Storage.Data.RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "name");
			}
		}
		/// <summary>
		/// Queues a background synchronization for every folder on the event, task and contact
		/// watch lists.
		/// </summary>
		public void SynchronizeActivatedFolders() {
			lock(eventSynchronizer.watchedFolders) {
				// Iterating over a copy keeps the enumeration valid even if Synchronize changes
				// the watch list on this thread while the lock is held.
				foreach(Storage.Application.Folder folder in new List<Storage.Application.Folder>(eventSynchronizer.watchedFolders)) {
					eventSynchronizer.Synchronize(folder, Storage.Synchronization.SynchronizationPriority.Background, null);
				}
			}
			lock(taskSynchronizer.watchedFolders) {
				foreach(Storage.Application.Folder folder in new List<Storage.Application.Folder>(taskSynchronizer.watchedFolders)) {
					taskSynchronizer.Synchronize(folder, Storage.Synchronization.SynchronizationPriority.Background, null);
				}
			}
			lock(contactSynchronizer.watchedFolders) {
				foreach(Storage.Application.Folder folder in new List<Storage.Application.Folder>(contactSynchronizer.watchedFolders)) {
					contactSynchronizer.Synchronize(folder, Storage.Synchronization.SynchronizationPriority.Background, null);
				}
			}
		}

		/// <summary>
		/// Writes an ACL to the folder's server URI; any unsuccessful response becomes an
		/// OperationException with the server's status message.
		/// </summary>
		private class SetAclCommand : Commands.Command {
			private readonly Synchronizer synchronizer;
			private readonly FolderInfo folderInfo;
			private readonly RenriVel.AccessControl.AccessControlList acl;

			public SetAclCommand(Synchronizer synchronizer, FolderInfo folderInfo, RenriVel.AccessControl.AccessControlList acl) {
				this.synchronizer = synchronizer;
				this.folderInfo = folderInfo;
				this.acl = acl;
			}

			public override void Execute(Commands.WorkerStatus status) {
				ProtocolCommands.AclCommand command = new ProtocolCommands.AclCommand(GetFullPath(synchronizer.Account, folderInfo.folder), acl);
				using(ProtocolCommands.AclResponse response = (ProtocolCommands.AclResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, command, CancellationToken)) {
					if(!response.Success) {
						throw new MailExceptions.OperationException(synchronizer.Account, Resources.Protocols.CalDav.Synchronizer.FailedToSetAcl, response.StatusMessage);
					}
				}
			}
		}

		/// <summary>
		/// Fetches principals for a folder, either all of them or those matching a search string;
		/// the result is read through Principals after Execute.
		/// </summary>
		private class GetPrincipalsCommand : Commands.Command {
			private readonly Synchronizer synchronizer;
			private readonly FolderInfo folderInfo;
			private readonly string searchString;
			private IList<RenriVel.AccessControl.PrincipalReference> principals;

			public GetPrincipalsCommand(Synchronizer synchronizer, FolderInfo folderInfo, string searchString) {
				this.synchronizer = synchronizer;
				this.folderInfo = folderInfo;
				this.searchString = searchString;
			}

			/// <summary>
			/// Two-stage listing. A depth-0 PROPFIND reads the folder's principal-collection-set,
			/// then each listed collection is PROPFINDed for displayname and resourcetype. The
			/// first request must succeed and return the property with status 200 under the exact
			/// request URI, or the command fails. Failed responses from the later per-collection
			/// requests are skipped silently.
			/// </summary>
			private void GetAllPrincipals(Storage.Application.Folder folder, out IList<RenriVel.AccessControl.PrincipalReference> principals) {
				principals = null;

				ProtocolCommands.PropfindCommand cmd = new ProtocolCommands.PropfindCommand(GetFullPath(synchronizer.Account, folder), 0, new ProtocolCommands.PropertyDefinition("DAV:", "principal-collection-set"));

				ProtocolCommands.ResponseItem response;
				using(ProtocolCommands.MultiStatusResponse resp = (ProtocolCommands.MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd, CancellationToken)) {
					if(!(resp.Success && resp.Items.TryGetValue(cmd.Uri.ToString(), out response) && response.Properties.TryGetValue("principal-collection-set", out ProtocolCommands.Property property) && property.PropertyStatus.Status == 200)) {
						throw new MailExceptions.OperationException(synchronizer.Account, Resources.Protocols.CalDav.Synchronizer.FailedToGetPrincipals, resp.StatusMessage);
					}
				}

				principals = new List<RenriVel.AccessControl.PrincipalReference>();
				ICollection<string> principalCollectionSet = AccessControl.WebDavPrincipalCollectionSet.Create(response.Properties["principal-collection-set"].Value);
				foreach(string uri in principalCollectionSet) {
					ProtocolCommands.PropfindCommand cmd2 = new ProtocolCommands.PropfindCommand(GetAbsolutePath(synchronizer.Account, uri), Int32.MaxValue, new ProtocolCommands.PropertyDefinition("DAV:", "displayname"), new ProtocolCommands.PropertyDefinition("DAV:", "resourcetype"));

					using(ProtocolCommands.MultiStatusResponse resp = (ProtocolCommands.MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd2, CancellationToken)) {
						if(resp.Success) {
							foreach(KeyValuePair<string, ProtocolCommands.ResponseItem> entry in resp.Items) {
								if(entry.Value.Properties.TryGetValue("displayname", out ProtocolCommands.Property displayName) && displayName.PropertyStatus.Status == 200
								   && entry.Value.Properties.TryGetValue("resourcetype", out ProtocolCommands.Property resourceType) && resourceType.PropertyStatus.Status == 200) {
									List<string> resourceTypes = new List<string>(CalDavXml.GetResourceTypes(resourceType.Value));
									// Keeps entries typed as principals but drops
									// calendar-proxy-read and calendar-proxy-write groups.
									if(resourceTypes.Contains("principal") && !resourceTypes.Contains("calendar-proxy-write") && !resourceTypes.Contains("calendar-proxy-read")) {
										RenriVel.AccessControl.Principal principal = new RenriVel.AccessControl.Principal(entry.Value.Uri.OriginalString, displayName.Value);
										principals.Add(new RenriVel.AccessControl.PrincipalReference(principal));
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// An empty or null search string falls back to listing every principal. Otherwise a
			/// principal property search matches on displayname only, or also on first name, last
			/// name and email addresses when the server advertises the calendarserver
			/// principal-property-search option.
			/// </summary>
			private void GetPrincipals(Storage.Application.Folder folder, string searchString, out IList<RenriVel.AccessControl.PrincipalReference> principals) {
				if(String.IsNullOrEmpty(searchString)) {
					GetAllPrincipals(folder, out principals);
					return;
				}

				principals = null;

				ProtocolCommands.PropertyDefinition displayNameProperty = new ProtocolCommands.PropertyDefinition("DAV:", "displayname");
				KeyValuePair<ProtocolCommands.PropertyDefinition, string>[] searchProperties;
				if((synchronizer.Account.CalDavConfiguration.DavOptions & DavOptions.CalendarServerPrincipalPropertySearch) == 0) {
					searchProperties = new KeyValuePair<ProtocolCommands.PropertyDefinition, string>[] { new KeyValuePair<ProtocolCommands.PropertyDefinition, string>(displayNameProperty, searchString) };
				} else {
					ProtocolCommands.PropertyDefinition firstNameProperty = new ProtocolCommands.PropertyDefinition("http://calendarserver.org/ns/", "first-name");
					ProtocolCommands.PropertyDefinition lastNameProperty = new ProtocolCommands.PropertyDefinition("http://calendarserver.org/ns/", "last-name");
					ProtocolCommands.PropertyDefinition emailAddressProperty = new ProtocolCommands.PropertyDefinition("http://calendarserver.org/ns/", "email-address-set");
					searchProperties = new KeyValuePair<ProtocolCommands.PropertyDefinition, string>[] {
						new KeyValuePair<ProtocolCommands.PropertyDefinition, string>(displayNameProperty, searchString),
						new KeyValuePair<ProtocolCommands.PropertyDefinition, string>(firstNameProperty, searchString),
						new KeyValuePair<ProtocolCommands.PropertyDefinition, string>(lastNameProperty, searchString),
						new KeyValuePair<ProtocolCommands.PropertyDefinition, string>(emailAddressProperty, searchString)
					};
				}

				ProtocolCommands.PrincipalSearchCommand cmd = new ProtocolCommands.PrincipalSearchCommand(GetFullPath(synchronizer.Account, folder), true, searchProperties, displayNameProperty);

				using(ProtocolCommands.MultiStatusResponse response = (ProtocolCommands.MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd, CancellationToken)) {
					if(!response.Success) {
						throw new MailExceptions.OperationException(synchronizer.Account, Resources.Protocols.CalDav.Synchronizer.FailedToGetPrincipals, response.StatusMessage);
					}

					// Only results whose displayname came back with status 200 are kept; each
					// becomes a principal named by its URI and display name.
					principals = new List<RenriVel.AccessControl.PrincipalReference>();
					foreach(ProtocolCommands.ResponseItem item in response.Items.Values) {
						if(item.Properties.TryGetValue("displayname", out ProtocolCommands.Property displayName) && displayName.PropertyStatus.Status == 200) {
							RenriVel.AccessControl.Principal principal = new RenriVel.AccessControl.Principal(item.Uri.OriginalString, displayName.Value);
							principals.Add(new RenriVel.AccessControl.PrincipalReference(principal));
						}
					}
				}
			}
			/// <summary>
			/// Principals stays null until Execute completes, and also if it throws.
			/// </summary>
			public override void Execute(Commands.WorkerStatus status) {
				GetPrincipals(folderInfo.Folder, searchString, out principals);
			}
			public IList<RenriVel.AccessControl.PrincipalReference> Principals {
				get { return principals; }
			}
		}

		/// <summary>
		/// Reads the privilege map, ACL restrictions and ACL of a folder, exposed through the three
		/// properties after Execute.
		/// </summary>
		private class GetAclCommand : Commands.Command {
			private readonly Synchronizer synchronizer;
			private readonly FolderInfo folderInfo;
			private RenriVel.AccessControl.PrivilegeMap privilegeMap;
			private RenriVel.AccessControl.Restrictions restrictions;
			private RenriVel.AccessControl.AccessControlList acl;

			public GetAclCommand(Synchronizer synchronizer, FolderInfo folderInfo) {
				this.synchronizer = synchronizer;
				this.folderInfo = folderInfo;
			}

			public override void Execute(Commands.WorkerStatus status) {
				// Collects display names for principals mentioned in the ACL, keyed by URI.
				// WebDavAcl.Create receives them below and may use them when building the ACL.
				ProtocolCommands.AclPrincipalPropSetCommand cmd2 = new ProtocolCommands.AclPrincipalPropSetCommand(GetFullPath(synchronizer.Account, folderInfo.Folder), new ProtocolCommands.PropertyDefinition("DAV:", "displayname"));
				Dictionary<Uri, RenriVel.AccessControl.Principal> principals = new Dictionary<Uri, RenriVel.AccessControl.Principal>();
				using(ProtocolCommands.MultiStatusResponse response2 = (ProtocolCommands.MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd2, CancellationToken)) {
					// Do not fail if this fails, we are running against a non-compliant CalDAV server
					if(response2.Success) {
						foreach(ProtocolCommands.ResponseItem principalResponse in response2.Items.Values) {
							if(principalResponse.Properties.TryGetValue("displayname", out ProtocolCommands.Property displayName) && displayName.PropertyStatus.Status == 200) {
								principals.Add(principalResponse.Uri, new RenriVel.AccessControl.Principal(principalResponse.Uri.OriginalString, displayName.Value));
							}
						}
					}
				}

				// A single depth-0 PROPFIND for all four properties. supported-privilege-set is
				// mandatory, and the others decide which way the ACL is built.
				ProtocolCommands.PropfindCommand cmd = new ProtocolCommands.PropfindCommand(GetFullPath(synchronizer.Account, folderInfo.Folder), 0, new ProtocolCommands.PropertyDefinition("DAV:", "supported-privilege-set"),
					new ProtocolCommands.PropertyDefinition("DAV:", "acl-restrictions"), new ProtocolCommands.PropertyDefinition("DAV:", "acl"),
					new ProtocolCommands.PropertyDefinition("DAV:", "current-user-privilege-set"));

				ProtocolCommands.ResponseItem response;
				using(ProtocolCommands.MultiStatusResponse resp = (ProtocolCommands.MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd, CancellationToken)) {
					if(!(resp.Success && resp.Items.TryGetValue(cmd.Uri.ToString(), out response) && response.Properties.TryGetValue("supported-privilege-set", out ProtocolCommands.Property property) && property.PropertyStatus.Status == 200)) {
						throw new MailExceptions.OperationException(synchronizer.Account, Resources.Protocols.CalDav.Synchronizer.FailedToGetAcl, resp.StatusMessage);
					}

					// When either acl-restrictions or acl is missing or not 200, the ACL is
					// rebuilt from the current user's privilege set and marked ReadOnly. If that
					// property is missing too, the command fails.
					if(!response.Properties.TryGetValue("acl-restrictions", out property) || property.PropertyStatus.Status != 200
						|| !response.Properties.TryGetValue("acl", out property) || property.PropertyStatus.Status != 200) {
						if(response.Properties.TryGetValue("current-user-privilege-set", out property) && property.PropertyStatus.Status == 200) {
							try {
								privilegeMap = AccessControl.WebDavPrivilegeMap.Create(response.Properties["supported-privilege-set"].Value);
								restrictions = new RenriVel.AccessControl.Restrictions(RenriVel.AccessControl.Restriction.ReadOnly);
								acl = AccessControl.WebDavAcl.CreateFromPrivilegeSet(response.Properties["current-user-privilege-set"].Value, privilegeMap);
							} catch(XmlException ex) {
								throw new MailExceptions.OperationException(synchronizer.Account, ex.Message);
							}
						} else {
							throw new MailExceptions.OperationException(synchronizer.Account, Resources.Protocols.CalDav.Synchronizer.FailedToGetAcl, resp.StatusMessage);
						}
					} else {
						// Full ACL path: the server's restrictions apply, and display names
						// gathered earlier are passed in with the privilege map.
						try {
							privilegeMap = AccessControl.WebDavPrivilegeMap.Create(response.Properties["supported-privilege-set"].Value);
							restrictions = AccessControl.WebDavAclRestrictions.Create(response.Properties["acl-restrictions"].Value);
							acl = AccessControl.WebDavAcl.Create(response.Properties["acl"].Value, privilegeMap, principals);
						} catch(XmlException ex) {
							throw new MailExceptions.OperationException(synchronizer.Account, ex.Message);
						}
					}
				}
			}
			public RenriVel.AccessControl.PrivilegeMap PrivilegeMap {
				get { return privilegeMap; }
			}
			public RenriVel.AccessControl.Restrictions Restrictions {
				get { return restrictions; }
			}
			public RenriVel.AccessControl.AccessControlList Acl {
				get { return acl; }
			}
		}

		private partial class PatchFolderPropertiesCommand : Commands.Command {
			private Synchronizer synchronizer;
			private FolderInfo folderInfo;

			/// <summary>
			/// Creating the command clears ModifyFolder on the folder's in-memory flags; nothing
			/// here saves that change.
			/// </summary>
			public PatchFolderPropertiesCommand(Synchronizer synchronizer, FolderInfo folderInfo) {
				this.synchronizer = synchronizer;
				this.folderInfo = folderInfo;

				folderInfo.Folder.dataObject.SynchronizationFlags &= ~(ulong)SynchronizeActions.ModifyFolder;
			}
			/// <summary>
			/// Formats RGB as "#RRGGBB" in uppercase hex and ignores alpha. Example: R=255, G=128,
			/// B=0 gives "#FF8000".
			/// </summary>
			public string ColorToHexValue(System.Drawing.Color color) {
				return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
			}
		}
	}
}
