/*
 * Keeps the contacts of a Gdata account in step with Google Contacts and maps contact categories
 * to Google contact groups in both directions. Each network operation is wrapped in a
 * GenericGdataCommand and queued through RunRequest. Group names and hrefs are cached in two
 * dictionaries that GoOnlinePrehook creates and SynchronizeGroupMapping refills. Both
 * ConvertContact overloads read these maps and refill them on a miss. Groups show up as read-only
 * local folders that filter the first contact home folder by category, and folder-level upload,
 * delete and get are not supported.
 */
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Mail.Streams;
using RenriVel.Protocols.Common;
using RenriVel.Resources.Protocols;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Google.Contacts;
using Google.GData.Contacts;
using Google.GData.Client;
using HttpStatusCode = System.Net.HttpStatusCode;

namespace RenriVel.Protocols.Gdata
{
	/// <summary>
	/// Item-level synchronizer for contacts; the base class drives Synchronize, Upload, Delete and
	/// Modify, and this class supplies the Google-specific requests.
	/// </summary>
	internal class ContactSynchronizer : ItemAndFolderSynchronizer<GdataAccount, ContactItem, IContactRepositoryItem>
	{
		public ContactSynchronizer(GdataAccount account)
			: base(account, FolderType.Contact)
		{ }

		/// <summary>
		/// Set once the group maps have been filled; Upload and SynchronizeInt fetch the groups
		/// first only while this is false.
		/// </summary>
		private bool hasGroupMapping;
		/// <summary>
		/// Group id URI to display name, used when turning server group memberships into local
		/// categories.
		/// </summary>
		private Dictionary<string, string> groupHrefToName;
		/// <summary>
		/// Display name to group id URI, used when turning local categories into group memberships;
		/// if two groups share a name, the last one read wins.
		/// </summary>
		private Dictionary<string, string> groupNameToHref;

		internal override void GoOnlinePrehook()
		{
			// The maps are null until this runs, and SynchronizeGroupMapping calls Clear on them,
			// so going online must happen before any group lookup.
			groupHrefToName = new Dictionary<string, string>();
			groupNameToHref = new Dictionary<string, string>();
			base.GoOnlinePrehook();
		}

		/// <summary>
		/// When called from outside this synchronizer's queue, the command is added under
		/// onlineLock, and if the queue is null, completed gets Aborted instead. Calls already
		/// running on the queue add directly without taking the lock.
		/// </summary>
		private void RunRequest(Action<WorkerStatus, System.Threading.CancellationToken> action, Action<CompletionEventArgs> completed)
		{
			GenericGdataCommand command = new GenericGdataCommand(account, account.Credentials, action);
			if(completed != null)
				command.Completed += (sender, e) => completed(e);
			if(SynchronizationQueue.Current != queue || SynchronizationQueue.Current == null)
			{
				lock(onlineLock)
				{
					if(queue != null)
						queue.AddCommand(command);
					else if(completed != null)
						completed(new CompletionEventArgs(CompletionStatus.Aborted));
				}
			}
			else
				queue.AddCommand(command);
		}

		/// <summary>
		/// Strips the 14-character "System Group: " prefix only for system groups, so "System
		/// Group: Friends" becomes "Friends"; other titles are returned unchanged.
		/// </summary>
		private string GetGroupName(GroupEntry group)
		{
			if(group.SystemGroup != null && group.Title.Text.StartsWith("System Group: "))
				return group.Title.Text.Substring(14);
			else
				return group.Title.Text;
		}

		/// <summary>
		/// Fetches every group in one query, with NumberToRetrieve at Int32.MaxValue, and rebuilds
		/// both maps from scratch while skipping deleted entries.
		/// </summary>
		private void SynchronizeGroupMapping(ContactsRequest contactsRequest)
		{
			GroupsQuery query = new ContactsQuery(GroupsQuery.CreateGroupsUri(account.Credentials.UserName));
			query.NumberToRetrieve = Int32.MaxValue;
			var feed = contactsRequest.Service.Query(query);
			groupHrefToName.Clear();
			groupNameToHref.Clear();
			foreach(GroupEntry entry in feed.Entries)
			{
				if(!entry.Deleted)
				{
					string name = GetGroupName(entry);
					groupHrefToName[entry.Id.Uri.Content] = name;
					groupNameToHref[name] = entry.Id.Uri.Content;
				}
			}
			hasGroupMapping = true;
		}

		/// <summary>
		/// Deletes each contact by its edit URI, passing the stored ETag as the version. Any error
		/// other than 404, 409 or 412 is rethrown, which stops the loop before the local removal.
		/// </summary>
		protected override void Delete(Folder folder, IEnumerable<IContactRepositoryItem> items)
		{
			RunRequest((status, cancellationToken) =>
			{
				ContactsRequestExt request = new ContactsRequestExt(new RequestSettings(System.Windows.Forms.Application.ProductName, account.Credentials.UserName, account.Credentials.Password) { AutoPaging = true });
				foreach(IContactRepositoryItem item in items)
				{
					if(item.UniqueId == null)
					{
						// We don't have this contact online, so let's just ignore it.
						continue;
					}
					try
					{
						request.Service.Delete(new Uri((string)item.UniqueId), (string)item.VersionId);
					}
					catch(GDataRequestException e)
					{
						if(e.Response == null)
							throw;
						// Not found means the contact is already gone online, and the loop treats
						// that the same as a successful delete.
						HttpStatusCode statusCode = ((System.Net.HttpWebResponse)e.Response).StatusCode;
						if(statusCode == HttpStatusCode.NotFound)
						{
							// The contact has been removed from online
							continue;
						}
						else if(statusCode == HttpStatusCode.PreconditionFailed || statusCode == HttpStatusCode.Conflict)
						{
							// The contact has been modified online, so let's keep the changes.
							Google.Contacts.Contact contact = request.Retrieve<Google.Contacts.Contact>(new Uri((string)item.UniqueId));
							// The server copy is added as a new item, so the local removal below
							// still drops the original entry.
							ContactItem serverItem = new ContactItem(contact.ToContact(), account, contact.ContactEntry.EditUri.Content, contact.ETag);
							folder.ContactItems.Add(serverItem);
							continue;
						}
						else
							throw;
					}
				}
				// Runs only when every item has been processed, and it removes the whole batch,
				// including the items that were skipped.
				RepositoryFactory.ContactRepository.Remove(items);
			}, null);
		}

		/// <summary>
		/// Creates or updates each contact online and then syncs its avatar. The group map is
		/// loaded first, because ConvertContact needs it to build group memberships.
		/// </summary>
		protected override void Upload(Folder folder, IEnumerable<IContactRepositoryItem> items)
		{
			RunRequest((status, cancellationToken) =>
			{
				ContactsRequestExt request = new ContactsRequestExt(new RequestSettings(System.Windows.Forms.Application.ProductName, account.Credentials.UserName, account.Credentials.Password) { AutoPaging = true });
				if(!hasGroupMapping)
					SynchronizeGroupMapping(request);
				foreach(IContactRepositoryItem item in items)
				{
					ContactItem localItem = new ContactItem(folder, item);
					// Cleared before the request; the catch below sets the New flag again if
					// anything throws, so a failed upload is tried again later.
					item.SynchronizationFlags &= ~(ulong)SynchronizationFlags.New;
					Google.Contacts.Contact contact;
					try
					{
						// Repeats until an insert or update succeeds. After a UseLocal resolution
						// the loop sends the local data again, this time with the server's newer
						// ETag.
						for(;;)
						{
							Google.Contacts.Contact c = ConvertContact(localItem, request);
							if(item.UniqueId != null)
							{
								try
								{
									// Sending the stored ETag makes the server reject the update
									// with 412 or 409 if the contact changed online since the last
									// sync.
									c.ETag = (string)item.VersionId;
									c.ContactEntry.EditUri = new AtomUri((string)item.UniqueId);
									contact = request.Update(c);
									break;
								}
								catch(GDataRequestException e)
								{
									if(e.Response == null)
										throw;
									HttpStatusCode statusCode = ((System.Net.HttpWebResponse)e.Response).StatusCode;
									if(statusCode == HttpStatusCode.PreconditionFailed || statusCode == HttpStatusCode.Conflict)
									{
										// This way we ensure the group mapping are updated if required.
										SynchronizeGroupMapping(request);

										Google.Contacts.Contact onlineContact2 = request.Retrieve<Google.Contacts.Contact>(new Uri((string)item.UniqueId));
										ContactItem serverItem = new ContactItem(ConvertContact(onlineContact2, request), account, onlineContact2.ContactEntry.EditUri.Content, onlineContact2.ETag);
										switch(ConflictResolver.ResolveConflict(status, localItem, serverItem))
										{
											case ConflictResolver.AskUserResult.Cancel:
												throw new MailExceptions.AbortedException(String.Empty);
											case ConflictResolver.AskUserResult.UseLocal:
												// Taking the server ETag lets the next pass of the
												// loop overwrite the online version with the local
												// data.
												item.VersionId = serverItem.DataObject.VersionId;
												break;
											case ConflictResolver.AskUserResult.UseRemote:
												folder.ContactItems.Remove(localItem);
												folder.ContactItems.Add(serverItem);
												// The return leaves the whole request lambda, so any
												// items after this one in the batch are not handled
												// in this call.
												return;
										}
										continue;
									}
									else
										throw;
								}
							}
							// Items without a UniqueId have never been uploaded, so they are
							// inserted into the default contacts feed.
							contact = request.Insert(new Uri(ContactsQuery.CreateContactsUri("default")), c);
							break;
						}
					}
					catch
					{
						item.SynchronizationFlags |= (ulong)SynchronizationFlags.New;
						throw;
					}

					// The edit URI and ETag become the local identity and version, and they are
					// saved together with the cleared New flag.
					item.UniqueId = contact.ContactEntry.EditUri.Content;
					item.VersionId = contact.ETag;
					RepositoryFactory.ContactRepository.ModifyItem(item, new[] { "uniqueId", "versionId", "syncFlags" });

					// Photo errors are swallowed, so a failed avatar update never undoes the
					// contact upload already saved above.
					try
					{
						Image avatar = localItem.Avatar;
						bool updatePerformed = false;
						if(avatar != null)
						{
							// We should update the avatar image
							ScatteredMemoryStream stream = Utils.Utils.GetStreamFromImage(avatar);
							stream.Position = 0;
							request.SetPhoto(contact, stream);
							updatePerformed = true;
						}
						else if(contact.PhotoEtag != null)
						{
							// The local contact doesn't have an avatar, but the online one does. Thus we have to remove it.
							request.Service.Delete(contact.PhotoUri, contact.PhotoEtag);
							updatePerformed = true;
						}
						if(updatePerformed)
						{
							contact = request.Retrieve<Google.Contacts.Contact>(contact); // Retrieve the contact again so we have an updated ETag.
							item.VersionId = contact.ETag;
							RepositoryFactory.ContactRepository.ModifyItem(item, "versionId");
						}
					}
					catch
					{ }
				}
			}, null);
		}

		/// <summary>
		/// Returns early when every changed field is "status", or when no fields are given, because
		/// status changes alone are not sent online.
		/// </summary>
		public override void Modify(Folder folder, IEnumerable<RepositoryItemPair<IContactRepositoryItem>> items, IEnumerable<string> fields)
		{
			bool nonStatus = false;
			foreach(string field in fields)
			{
				if(field != "status")
				{
					nonStatus = true;
					break;
				}
			}
			if(!nonStatus)
				return;
			base.Modify(folder, items, fields);
		}

		/// <summary>
		/// Converts a local contact to a Google contact and adds one group membership per category.
		/// An unknown category name triggers a group refresh, and if the name is still missing, a
		/// new online group and a matching local group folder are created.
		/// </summary>
		private Google.Contacts.Contact ConvertContact(IContact contact, ContactsRequest contactsRequest)
		{
			Google.Contacts.Contact res = ContactConvert.ToGoogleContact(contact);
			foreach(ICategory category in contact.Categories)
			{
				string href;
				if(!groupNameToHref.TryGetValue(category.Name, out href))
				{
					SynchronizeGroupMapping(contactsRequest);
					if(!groupNameToHref.TryGetValue(category.Name, out href))
					{
						// The group doesn't exists online, let's create it
						Google.Contacts.Group newGroup = new Google.Contacts.Group();
						newGroup.Title = category.Name; // The Title property belongs to the Entry base class of Group
						newGroup = contactsRequest.Insert(new Uri(GroupsQuery.CreateGroupsUri(account.Credentials.UserName)), newGroup);
						href = newGroup.GroupEntry.Id.Uri.Content;
						groupHrefToName[href] = category.Name;
						groupNameToHref[category.Name] = href;

						// We clone the contact folder because the category filtering will otherwise not work for the group.
						account.GetHomeSet(FolderType.Contact).First().CreateFolder(CreateGroupFolder(newGroup.GroupEntry));
					}
				}
				GroupMembership grpmem = new GroupMembership();
				grpmem.HRef = href;
				res.GroupMembership.Add(grpmem);
			}
			return res;
		}

		/// <summary>
		/// Converts a Google contact to a local contact. Memberships marked deleted are skipped,
		/// and each unknown href triggers one group refresh; a name still unknown after that
		/// refresh gets no category.
		/// </summary>
		private IContact ConvertContact(Google.Contacts.Contact contact, ContactsRequest contactsRequest)
		{
			IContact c = contact.ToContact();
			foreach(GroupMembership grpmem in contact.GroupMembership)
			{
				if(grpmem.Deleted == "true")
					continue; // This contact no longer belongs to this group.
				string name;
				if(!groupHrefToName.TryGetValue(grpmem.HRef, out name))
				{
					// A new group may have been shared, let's try to synchronize and see if it helps.
					SynchronizeGroupMapping(contactsRequest);
					groupHrefToName.TryGetValue(grpmem.HRef, out name);
					// If it's still null it means that the group can't be found so we can't make any sense of it.
				}
				if(name != null)
				{
					ICategory category = CategoriesManager.Instance.GetCategory(name, CategoryParentTypes.Contact);
					c.Categories.Add(category);
				}
			}
			// The photo is fetched only when the contact has a photo ETag, and download or decode
			// errors leave the avatar unset.
			try
			{
				if(contact.PhotoEtag != null)
				{
					IGDataRequest request = contactsRequest.Service.RequestFactory.CreateRequest(GDataRequestType.Query, contact.PhotoUri);
					request.Execute();
					c.Avatar = new Bitmap(request.GetResponseStream());
				}
			}
			catch
			{}
			return c;
		}

		/// <summary>
		/// The folder's VersionId holds the ticks of the last feed's Updated time in UTC;
		/// Synchronize is handed the new value.
		/// </summary>
		protected override void SynchronizeInt(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
		{
			RunRequest((status, cancellationToken) =>
			{
				RequestSettings settings = new RequestSettings(System.Windows.Forms.Application.ProductName, account.Credentials.UserName, account.Credentials.Password);
				settings.AutoPaging = true;
				ContactsRequestExt contactsRequest = new ContactsRequestExt(settings);
				ContactsQuery query = new ContactsQuery(ContactsQuery.CreateContactsUri("default"));

				if(!hasGroupMapping)
					SynchronizeGroupMapping(contactsRequest);

				query.NumberToRetrieve = Int32.MaxValue;
				SynchronizationType syncType;
				// If the last sync was 10 days ago, 10 + 29 days is still after now, so the sync
				// is incremental. If it was 30 days ago, the check fails and a slow full sync runs
				// instead.
				if(folder.dataObject.VersionId != null &&
				   new DateTime((long)folder.dataObject.VersionId, DateTimeKind.Utc).AddDays(29) >= DateTime.UtcNow)
				{
					// Do an incremental synchronization because the last sync was sufficiently recent.
					var lastSync = new DateTime((long)folder.dataObject.VersionId, DateTimeKind.Utc);
					query.StartDate = lastSync.ToUniversalTime();
					// Deleted entries are requested only in incremental mode, so Synchronize can
					// remove local contacts that were deleted online since StartDate.
					query.ShowDeleted = true;
					syncType = SynchronizationType.Incremental;
				}
				else
				{
					query.ShowDeleted = false;
					syncType = SynchronizationType.Slow;
				}
				status.UpdateStatus(RenriVel.Resources.Protocols.Gdata_base.SynchronizeContacts, String.Empty);
				var feed = contactsRequest.Get<Google.Contacts.Contact>(query);
				status.ProgressMaximum = feed.TotalResults;
				status.Progress = 0;
				// Items are keyed by edit URI. An item counts as changed when its ETag differs
				// from the stored version, and entries flagged as deleted are removed.
				this.Synchronize(syncType,
				                 folder, feed.Entries, feed.AtomFeed.Updated.ToUniversalTime().Ticks,
				                 e => e.ContactEntry.EditUri.Content,
				                 (e, v) => e.ETag != (string)v,
				                 e => e.Deleted,
				                 RemoveItems,
				                 (f, e) =>
				                 StoreItems(f, e,
				                            entries =>
				                            {
					                            var items = new List<ContactItem>();
					                            foreach(Google.Contacts.Contact contact in entries)
					                            {
						                            // Cancellation is checked before each contact, and
						                            // throwing here ends the whole synchronization
						                            // through the command.
						                            if(cancellationToken.IsCancellationRequested)
							                            throw new CommandAbortedException();
						                            items.Add(new ContactItem(ConvertContact(contact, contactsRequest), account, contact.ContactEntry.EditUri.Content, contact.ETag));
					                            }
					                            // Progress grows by the size of each batch and is
					                            // measured against the feed's TotalResults.
					                            status.Progress += entries.Length;
					                            return items.ToArray();
				                            }),
				                 null);
			}, completed);
		}

		/// <summary>
		/// The folder id is the escaped group URI. Its restriction query combines a match on the
		/// home contact folder's oid with a match on the category id of the group's name.
		/// </summary>
		private Folder CreateGroupFolder(GroupEntry group)
		{
			Folder folder = new Folder(FolderType.Contact, Uri.EscapeDataString(group.Id.Uri.Content));
			string groupName = GetGroupName(group);
			ICategory category = CategoriesManager.Instance.GetCategory(groupName, CategoryParentTypes.Contact);
			folder.RestrictionQuery = new QueryDefinition(
				new BooleanQuery(true,
				                 new FieldQuery("folder", account.GetHomeSet(FolderType.Contact).First().dataObject.Oid),
				                 new FieldQuery("categoryId", category.ID.ToString())));
			folder.dataObject.Properties["displayName"] = groupName;
			folder.dataObject.Properties["categoryName"] = category.Name;
			folder.dataObject.UniqueId = group.Id.Uri.Content;
			return folder;
		}

		/// <summary>
		/// Lists groups as folders, keeping only non-deleted user groups and the "Contacts" system
		/// group.
		/// </summary>
		protected override void GetFolderList(Action<FolderListCompletionEventArgs> completed)
		{
			RunRequest((status, cancellationToken) =>
			{
				RequestSettings settings = new RequestSettings(System.Windows.Forms.Application.ProductName, account.Credentials.UserName, account.Credentials.Password);
				settings.AutoPaging = true;
				ContactsRequestExt contactsRequest = new ContactsRequestExt(settings);
				GroupsQuery query = new ContactsQuery(GroupsQuery.CreateGroupsUri(account.Credentials.UserName));
				query.NumberToRetrieve = Int32.MaxValue;
				var feed = contactsRequest.Service.Query(query);
				List<Folder> folders = new List<Folder>();
				foreach(GroupEntry entry in feed.Entries)
				{
					if(!entry.Deleted && (entry.SystemGroup == null || entry.SystemGroup == "Contacts"))
						folders.Add(CreateGroupFolder(entry));
				}
				// On success, completed is called from inside the request; the completion handler
				// below calls it only for outcomes other than success, so each outcome reports
				// once.
				if(completed != null)
					completed(new FolderListCompletionEventArgs(folders.ToArray()));
			}, (completionEventArgs) =>
			    {
			    	if(completionEventArgs.CompletionStatus != CompletionStatus.Success)
			    	{
			    		if(completed != null)
			    			completed(new FolderListCompletionEventArgs(completionEventArgs));
			    	}
			    });
		}

		protected override void GetFolder(Folder folder, Action<FolderGetCompletionEventArgs> completed)
		{
			// Always reports Aborted, because single group folders are not fetched from the
			// server.
			if(completed != null)
				completed(new FolderGetCompletionEventArgs(new CompletionEventArgs(CompletionStatus.Aborted)));
			return;
		}

		/// <summary>
		/// Group folders are defined by the server, so local folder changes are refused.
		/// </summary>
		protected override bool AreFoldersReadOnly
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Folder upload is not supported for this account type.
		/// </summary>
		protected override void Upload(Folder folder, Action prepare, Action<FolderUploadCompletionEventArgs> completed)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Folder deletion is not supported either.
		/// </summary>
		protected override void Delete(Folder folder, Action prepare, Action<FolderDeleteCompletionEventArgs> completed)
		{
			throw new NotSupportedException();
		}
	}
}
