/*
 * Keeps a folder of contacts in step with a Google account, mainly through the GData Contacts
 * feed: Synchronize pulls entries either fully or incrementally from a stored timestamp, while
 * Upload and Delete push local changes and settle version conflicts. Google groups map to local
 * category names through two dictionaries. SynchronizeGroupMapping rebuilds them the first time
 * they are needed and again whenever a lookup misses, and outbound conversion can create a missing
 * group on Google along with its local folder. GoOnline has to run before the other methods,
 * because it creates the dictionaries that they later clear and fill. A second conversion path
 * turns People API persons into contact items, using a lazily built Kiota client that subclasses
 * reach through PeopleApiClient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;

using Google.Contacts;
using Google.GData.Client;
using Google.GData.Contacts;

using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Categories;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using System.Drawing;
using RenriVel.Utils;
using RenriVel.Accounts;
using Google.Apis.Kiota.People;
using Microsoft.Kiota.Http.HttpClientLibrary;

namespace RenriVel.Protocols.Gdata
{
    using Contact = Google.Contacts.Contact;
    using People = Google.Apis.Kiota.People.Models;

    // Warning: Google does only provide a partial ordering of updated, if you specify it explicitly!
    //  => Work around it by requesting the query with to updated recent 29 days
    internal class ContactItemSynchronizer : ItemSynchronizer<ContactItem, RenriVel.Storage.Contact.Data.IContactRepositoryItem>
    {
        /// <summary>
        /// Set once the group maps have been filled. Upload and Synchronize fetch the mapping only
        /// while this is false, and GoOnline does not reset it, so after a later GoOnline the
        /// emptied maps are refilled only when a lookup misses.
        /// </summary>
        private bool hasGroupMapping;
        /// <summary>
        /// Maps a group's Atom id URI to its display name, used when incoming memberships are
        /// turned into category names.
        /// </summary>
        private Dictionary<string, string> groupHrefToName;
        /// <summary>
        /// Reverse map from a group name to its id URI, used when category names become outgoing
        /// memberships; if two groups share a name, the one read last wins.
        /// </summary>
        private Dictionary<string, string> groupNameToHref;
        /// <summary>
        /// Builds the local folder for a group that ConvertContact creates on Google; the protected
        /// constructor leaves it unset.
        /// </summary>
        private readonly ContactFolderSynchronizer folderSynchronizer;
        private HttpClient httpClient;
        private PeopleApiClient peopleApiClient;

        public ContactItemSynchronizer(GdataAccount account, ContactFolderSynchronizer folderSynchronizer)
            : base(account)
        {
            this.folderSynchronizer = folderSynchronizer;
        }

        /// <summary>
        /// For the People API synchronizers, which create no contact groups and so need no folder synchronizer.
        /// </summary>
        protected ContactItemSynchronizer(GdataAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// The HTTP client of the People API requests and photo downloads, made on first use: Kiota's default pipeline,
        /// whose retry handler repeats throttled (429) and unavailable (503, 504) answers after the server's Retry-After.
        /// </summary>
        private HttpClient HttpClient => httpClient ??= KiotaClientFactory.Create();

        /// <summary>
        /// The People API client of the account, made on first use, signed with the account's OAuth token.
        /// </summary>
        protected PeopleApiClient PeopleApiClient => peopleApiClient ??= new PeopleApiClient(new HttpClientRequestAdapter(new OAuth2Authenticator(account.Credentials), httpClient: HttpClient));

        /// <summary>
        /// Both group maps are replaced with empty instances before the base class goes online, so
        /// a stale mapping from an earlier session is dropped.
        /// </summary>
        public override void GoOnline()
        {
            groupHrefToName = new Dictionary<string, string>();
            groupNameToHref = new Dictionary<string, string>();
            
            base.GoOnline();
        }

        /// <summary>
        /// Each Delete, Upload and Synchronize call gets settings built from the account's current
        /// credentials.
        /// </summary>
        protected RequestSettings CreateRequestSettings()
        {
            RequestSettings settings;
            if (account.Credentials.IsOAuth)
            {
                // Under OAuth the stored password is used as the access token, and the client id
                // and secret come from the account's OAuth helper.
                settings = new RequestSettings(System.Windows.Forms.Application.ProductName, new OAuth2Parameters() {
                    AccessToken = account.Credentials.Password,
                    ClientId = account.Credentials.OAuthHelper.DeveloperKey,
                    ClientSecret = account.Credentials.OAuthHelper.DeveloperSecret
                });
            }
            else
            {
                // Without OAuth the library signs requests with plain user name and password.
                settings = new RequestSettings(System.Windows.Forms.Application.ProductName,
                                               account.Credentials.UserName,
                                               account.Credentials.Password);
            }

            // AutoPaging lets the library follow next links on its own; FetchEntries walks the
            // pages explicitly and reuses these settings for page size and requestor.
            settings.AutoPaging = true;

            return settings;
        }

        /// <summary>
        /// Virtual, so a derived synchronizer can supply another request type; the base uses
        /// ContactsRequestExt over fresh settings.
        /// </summary>
        protected virtual ContactsRequest CreateContactsRequest()
        {
            return new ContactsRequestExt(CreateRequestSettings());
        }

        /// <summary>
        /// Points at the contacts feed of "default", the user the request is signed as; a subclass
        /// can override it to query another feed.
        /// </summary>
        protected virtual string ContactsUri
        {
            get { return ContactsQuery.CreateContactsUri("default"); }
        }

        /// <summary>
        /// Every request action runs inside a GenericGdataCommand bound to this account. The cast
        /// holds because the public constructor takes only a GdataAccount.
        /// </summary>
        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new GenericGdataCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
        }

        /// <summary>
        /// Titles of system groups that start with "System Group: " lose those 14 characters, so
        /// "System Group: Friends" becomes "Friends"; every other title is returned as is.
        /// </summary>
        private string GetGroupName(GroupEntry group)
        {
            if ((group.SystemGroup != null) && group.Title.Text.StartsWith("System Group: "))
            {
                // Fix some GMail system groups
                return group.Title.Text.Substring(14);
            }

            return group.Title.Text;
        }

        /// <summary>
        /// Fetches the whole group list in one query and rebuilds both maps from it. Groups flagged
        /// Deleted are skipped, so memberships in them no longer resolve to a name.
        /// </summary>
        private void SynchronizeGroupMapping(ContactsRequest contactsRequest)
        {
            GroupsQuery groupsQuery = new ContactsQuery(ContactsQuery.CreateGroupsUri("default"));
            groupsQuery.StartIndex = 1;
            // A page size near int.MaxValue makes the server return every group in this single
            // query, since nothing here follows further pages.
            groupsQuery.NumberToRetrieve = int.MaxValue - 1; // Workaround for Google

            GroupsFeed groupsFeed = contactsRequest.Service.Query(groupsQuery);

            // The maps are cleared only after the query returns, so a failed query leaves the
            // previous mapping in place.
            groupHrefToName.Clear();
            groupNameToHref.Clear();

            string name;
            foreach (GroupEntry group in groupsFeed.Entries)
            {
                if (!group.Deleted)
                {
                    name = GetGroupName(group);

                    groupHrefToName[group.Id.Uri.Content] = name;
                    groupNameToHref[name] = group.Id.Uri.Content;
                }
            }

            hasGroupMapping = true;
        }

        /// <summary>
        /// Deletes each item by its edit URI and etag, and commits it on success. A 404 means the
        /// contact is already gone and is committed too. A 412 or 409 means the server copy
        /// changed: the current remote contact is fetched and added back to the folder, and the
        /// item stays uncommitted. Any other status, or a failure with no response, is rethrown and
        /// ends the loop.
        /// </summary>
        protected override void Delete(IItemDeleteContext<ContactItem> deleteContext,
                                       Folder folder,
                                       IEnumerable<ContactItem> items,
                                       CancellationToken cancellationToken)
        {
            ContactsRequest contactsRequest = CreateContactsRequest();

            foreach (var item in items)
            {
                // Cancellation is checked before each item, so items handled before the abort stay
                // committed.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new CommandAbortedException();
                }

                try
                {
                    // Passing the known etag makes the delete conditional; a newer server version
                    // answers with 412 instead of being removed.
                    contactsRequest.Service.Delete(new Uri((string)item.DataObject.UniqueId), (string)item.DataObject.VersionId);
                    deleteContext.Commit(item);
                }
                catch (GDataRequestException Ex)
                {
                    if (Ex.Response == null)
                    {
                        throw;
                    }

                    // The status is read by treating the response as an HTTP response, the kind a
                    // GData request fails with.
                    HttpStatusCode statusCode = ((HttpWebResponse)Ex.Response).StatusCode;
                    if (statusCode == HttpStatusCode.NotFound)
                    {
                        deleteContext.Commit(item);
                    }
                    else if ((statusCode == HttpStatusCode.PreconditionFailed) || (statusCode == HttpStatusCode.Conflict))
                    {
                        Contact remoteGoogleContact = contactsRequest.Retrieve<Contact>(new Uri((string)item.DataObject.UniqueId));
                        // This copy is built by ContactConvert.ToContact alone, not by the
                        // ConvertContact overload that also adds group categories and the avatar.
                        ContactItem remoteContact = new ContactItem(ContactConvert.ToContact(remoteGoogleContact, account.Controller), account, remoteGoogleContact.ContactEntry.EditUri.Content, remoteGoogleContact.ETag);

                        folder.ContactItems.Add(remoteContact);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the contact when it already has a UniqueId (its edit URI) and inserts it
        /// otherwise. The loop repeats only after a version conflict that the user resolved in
        /// favour of the local copy. It then stores the server's edit URI and etag, pushes or
        /// removes the photo, and commits the item.
        /// </summary>
        private void UploadItem(IItemUploadContext<ContactItem> uploadContext,
                                ContactItem contactItem,
                                CancellationToken cancellationToken,
                                ContactsRequest contactsRequest)
        {
            Contact entry;

            while (true)
            {
                // Fill in the data for the contact
                Contact createdContact = ConvertContact(contactItem, contactsRequest);

                if (contactItem.DataObject.UniqueId != null)
                {
                    try
                    {
                        // Push the changed entry to the node using the Service
                        createdContact.ETag = (string)contactItem.DataObject.VersionId;
                        // The edit URI tells Update where to send the entry, and the etag makes
                        // the update fail with 412 or 409 when the server copy has moved on.
                        createdContact.AtomEntry.EditUri = new AtomUri((string)contactItem.DataObject.UniqueId);

                        entry = contactsRequest.Update<Contact>(createdContact);
                    }
                    catch (GDataRequestException Ex)
                    {
                        if (Ex.Response == null)
                        {
                            throw;
                        }

                        HttpStatusCode statusCode = ((HttpWebResponse)Ex.Response).StatusCode;
                        if ((statusCode == HttpStatusCode.PreconditionFailed) || (statusCode == HttpStatusCode.Conflict))
                        {
                            // The mapping is refreshed before the remote copy is converted, so its
                            // memberships resolve to category names in the conflict dialog.
                            SynchronizeGroupMapping(contactsRequest); // Apparently no notification...
                            Contact remoteGoogleContact = contactsRequest.Retrieve<Contact>(new Uri((string)contactItem.DataObject.UniqueId));
                            ContactItem remoteContact = new ContactItem(ConvertContact(remoteGoogleContact, contactsRequest, cancellationToken),
                                                                        account,
                                                                        remoteGoogleContact.ContactEntry.EditUri.Content,
                                                                        remoteGoogleContact.ETag);

							// Handle the conflict and check the result
                            ConflictResolver.AskUserResult resolveResult = ConflictResolver.ResolveConflict(WorkerStatus.ThreadInstance, contactItem, remoteContact);
                            // Cancel aborts the whole upload. UseLocal takes the remote etag and
                            // loops, so the next update overwrites the server copy. UseRemote
                            // reverts the local item to the remote one and returns without
                            // committing or touching the photo.
                            switch (resolveResult)
                            {
                                case ConflictResolver.AskUserResult.Cancel:
                                    // The user aborted the dialog
                                    throw new RenriVel.Accounts.AbortedException(String.Empty);
                                case ConflictResolver.AskUserResult.UseLocal:
                                    // Continue with the changes at hand, but update the version tag of the remote contact we are using as a baseline
                                    contactItem.DataObject.VersionId = remoteContact.DataObject.VersionId;
                                    break;
                                case ConflictResolver.AskUserResult.UseRemote:
                                    // Revert the changes and store the remote version locally
                                    uploadContext.Revert(contactItem, i => remoteContact);

									// Return out, we don't want to save the changes
                                    return;
                            }

                            // Retry the failed transfer
                            continue;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else
                {
                    // Insert a new entry into the feed
                    entry = contactsRequest.Insert<Contact>(new Uri(ContactsQuery.CreateContactsUri("default")), createdContact);
                }

                // Reached after a successful update or insert; only the conflict branch goes round
                // again.
                break;
            }

            // From here the server's edit URI and etag become the item's identity, so later
            // updates and deletes target this entry even if the photo step below fails.
            contactItem.DataObject.UniqueId = entry.ContactEntry.EditUri.Content;
            contactItem.DataObject.VersionId = entry.ETag;

            // A local avatar is uploaded; with no avatar, an existing server photo is deleted.
            // Either change alters the contact's etag, so the entry is fetched again and its new
            // etag stored. Failures here are swallowed, leaving the etag from the update, and the
            // item is committed either way.
            try
            {
                byte[] avatar = contactItem.Avatar;
                bool hasPhotoChange = false;

                if (avatar != null)
                {
                    var resizedStream = new System.IO.MemoryStream(avatar);

                    resizedStream.Position = 0;
                    contactsRequest.SetPhoto(entry, resizedStream);
                    hasPhotoChange = true;
                }
                else if (entry.PhotoEtag != null)
                {
                    // delete the existing photo, if we have one
                    contactsRequest.Service.Delete(entry.PhotoUri, entry.PhotoEtag);
                    hasPhotoChange = true;
                }

                if (hasPhotoChange)
                {
                    entry = contactsRequest.Retrieve<Contact>(entry);
                    contactItem.DataObject.VersionId = entry.ETag;
                }
            }
            catch
            {
                // Try again later...
            }

            uploadContext.Commit(contactItem);
        }

        /// <summary>
        /// Ensures the group mapping exists, then uploads the items one at a time over a single
        /// shared request. Items flagged Deleted are skipped here.
        /// </summary>
        protected override void Upload(IItemUploadContext<ContactItem> uploadContext,
                                       RenriVel.Storage.Application.Folder folder,
                                       IEnumerable<ContactItem> items,
                                       CancellationToken cancellationToken)
        {
            ContactsRequest contactsRequest = CreateContactsRequest();

            if (!hasGroupMapping)
            {
                SynchronizeGroupMapping(contactsRequest);
            }

            foreach (var item in items)
            {
                if (!item.Flags.HasFlag(ItemFlags.Deleted))
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new CommandAbortedException();
                    }

                    UploadItem(uploadContext, item, cancellationToken, contactsRequest);
                }
            }
        }

        /// <summary>
        /// Builds the Google contact and adds one group membership per category name. A name
        /// missing from the map triggers a refresh. If it is still missing, the group is created on
        /// Google, recorded in both maps, and given a folder in the account's first contact home
        /// set. So a new local category becomes a Google group the first time a contact carrying it
        /// is uploaded.
        /// </summary>
        private Contact ConvertContact(RenriVel.Contact.IContact contact,
                                       ContactsRequest contactsRequest)
        {
            var createdContact = ContactConvert.ToGoogleContact(contact, account.Controller);
            foreach (var category in contact.CategoryNames)
            {
                string groupHref;
                if (!groupNameToHref.TryGetValue(category, out groupHref))
                {
                    // May not be up-to-date? Try again after requerying
                    SynchronizeGroupMapping(contactsRequest);

                    // retry
                    if (!groupNameToHref.TryGetValue(category, out groupHref))
                    {
                        // We need to add a group since it does not exist yet
                        Group newGroup = new Group();
                        newGroup.Title = category;

                        // Send the group & query for the href the service produced
                        Group createdGroup = contactsRequest.Insert<Group>(new Uri(GroupsQuery.CreateGroupsUri("default")), newGroup);
                        // The id the server assigned to the new group becomes the membership href,
                        // and is stored in both maps so later contacts with this category find it
                        // without a query.
                        groupHref = createdGroup.GroupEntry.Id.Uri.Content;

                        groupHrefToName[groupHref] = category;
                        groupNameToHref[category] = groupHref;

                        // Add folder
                        this.account.GetHomeSet(FolderType.Contact).First().CreateFolder(folderSynchronizer.CreateGroupFolder(createdGroup.GroupEntry));
                    }
                }

                // Add group membership
                var groupMembership = new GroupMembership();
                groupMembership.HRef = groupHref;

                createdContact.GroupMembership.Add(groupMembership);
            }

            return createdContact;
        }

        /// <summary>
        /// Converts the GData contact, then turns each non-deleted membership into a category name,
        /// refreshing the mapping once on a miss; hrefs that still do not resolve are dropped.
        /// Finally it downloads the photo when the contact has a photo etag, retrying only on 503.
        /// </summary>
        private RenriVel.Contact.IContact ConvertContact(Contact contact,
                                                           ContactsRequest contactsRequest,
                                                           CancellationToken cancellationToken)
        {
            var result = ContactConvert.ToContact(contact, account.Controller);

            // Add groups
            foreach (GroupMembership group in contact.GroupMembership)
            {
                if ((group.Deleted != "true") && (group.HRef != null))
                {
                    string name;
                    if (!groupHrefToName.TryGetValue(group.HRef, out name))
                    {
                        // May not be up-to-date? Try again after requerying
                        SynchronizeGroupMapping(contactsRequest);

                        // Retry, ignore the case that we hit another reset
                        groupHrefToName.TryGetValue(group.HRef, out name);
                    }

                    if (name != null)
                    {
                        // The contact stores the Name of the first category the manager returns
                        // for the group title, not the raw title.
                        var category = Program.CategoryManager.GetCategories(new[] { name })[0];

                        result.CategoryNames.Add(category.Name);
                    }
                }
            }

            // Fetch avatar
            int attempts = 0;
            // Only a 503 while the attempt count stays below 3 loops back, so the photo is
            // requested at most three times. Cancellation during the wait, any other error, or a
            // third 503 leaves the avatar unset.
            while (true)
            {
                try
                {
                    // Quick kill - do not try if there is nothing to fetch
                    if (contact.PhotoEtag != null)
                    {
                        IGDataRequest request = contactsRequest.Service.RequestFactory.CreateRequest(GDataRequestType.Query, contact.PhotoUri);
                        // The photo is fetched through the service's own request factory, then its
                        // response stream is copied into memory.
                        request.Execute();

                        var avatarStream = new System.IO.MemoryStream();
                        request.GetResponseStream().CopyTo(avatarStream);
                        result.Avatar = avatarStream.ToArray();
                    }
                }
                catch (GDataRequestException Ex)
                {
                    WebException innerEx = Ex.InnerException as WebException;
                    if (innerEx != null)
                    {
                        HttpWebResponse response = innerEx.Response as HttpWebResponse;

                        if ((response != null) && (response.StatusCode == HttpStatusCode.ServiceUnavailable) && (++attempts < 3))
                        {
                            // Wait a growing, randomized delay before retrying
                            if (!cancellationToken.WaitHandle.WaitOne((1 << (attempts - 1)) * 1000 + new Random().Next(1000), false))
                            {
                                continue;
                            }
                        }
                    }
                }
                catch
                {
                    // The avatar is optional
                }

                break;
            }

            return result;
        }

        #region Synchronize

        /// <summary>
        /// Converts contacts lazily, one per enumeration step, checking cancellation before each.
        /// The item key is the edit URI, or the self URI when there is no edit link, matching the
        /// key selector Synchronize passes, so converted items line up with their entries.
        /// </summary>
        protected IEnumerable<ContactItem> ContactsToItems(IEnumerable<Contact> contacts,
                                                           ContactsRequest contactsRequest,
                                                           CancellationToken cancellationToken)
        {
            foreach (var contact in contacts)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new CommandAbortedException();
                }

                yield return new ContactItem(ConvertContact(contact, contactsRequest, cancellationToken),
                                             account,
                                             (contact.ContactEntry.EditUri ?? contact.ContactEntry.SelfUri).Content,
                                             contact.ETag);
            }
        }

        /// <summary>
        /// Converts People API persons to contact items, keyed by resource name and etag.
        /// </summary>
        /// <param name="fetchPhotos">Whether the photo of each person is downloaded into the avatar.</param>
        protected IEnumerable<ContactItem> ContactsToItems(IEnumerable<People.Person> persons,
                                                           bool fetchPhotos,
                                                           CancellationToken cancellationToken)
        {
            // Uses the resource name as the unique id and the etag as the version; photos are
            // downloaded only when fetchPhotos is set.
            foreach (var person in persons)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new CommandAbortedException();
                }

                yield return new ContactItem(ConvertContact(person, fetchPhotos), account, person.ResourceName, person.Etag);
            }
        }

        /// <summary>
        /// Maps a People API type of an e-mail address or phone number to our purpose keyword; a custom type is
        /// kept as its label, "other" and a missing type yield defaultPurpose.
        /// </summary>
        private static string TypeToPurpose(string type, string defaultPurpose)
        {
            // For example, a phone typed "mobile" becomes CELL, a custom label "Boat" stays
            // "Boat", and an untyped phone falls back to the caller's "OTHER".
            switch (type)
            {
                case "home": return "HOME";
                case "work": return "WORK";
                case "mobile": return "CELL";
                case "homeFax": return "FAXHOME";
                case "workFax": return "FAXWORK";
                case "otherFax": return "FAXOTHER";
                case "pager": return "PAGER";
                case null:
                case "other": return defaultPurpose;
                default: return type;
            }
        }

        /// <summary>
        /// Converts a People API person (names, e-mail addresses, phone numbers, photo) to our contact.
        /// </summary>
        private RenriVel.Contact.IContact ConvertContact(People.Person person, bool fetchPhotos)
        {
            // The primary name is used, else the first one.
            var name = person.Names?.FirstOrDefault(n => n.Metadata?.Primary == true) ?? person.Names?.FirstOrDefault();
            // Missing name parts become empty strings, and the last three fields are always empty.
            // FileAs is composed by the account's controller from this name.
            var contactName = new RenriVel.Contact.ContactName(name?.HonorificPrefix ?? string.Empty, name?.GivenName ?? string.Empty,
                name?.MiddleName ?? string.Empty, name?.FamilyName ?? string.Empty, name?.HonorificSuffix ?? string.Empty,
                name?.DisplayName ?? string.Empty, string.Empty, string.Empty, string.Empty);
            var result = new RenriVel.Contact.ContactComposer(RenriVel.Contact.ContactType.Contact)
            {
                Name = contactName,
                FileAs = account.Controller.ComposeAlias(contactName, string.Empty)
            };

            // The primary entry gets preference 1 and all others 100, as in ContactConvert.
            PurposeCounter countEmails = new PurposeCounter();
            foreach (var email in person.EmailAddresses ?? new List<People.EmailAddress>())
            {
                // E-mail addresses without a value are skipped. Phones are always kept, taking
                // Value, else CanonicalForm, else an empty string.
                if (email.Value != null)
                {
                    result.Emails.Add(new RenriVel.Contact.ContactEmail(new RenriVel.Mail.MailAddress(email.DisplayName ?? string.Empty, email.Value),
                        countEmails.GetPurposeWithCounter(TypeToPurpose(email.Type, "EMAIL")), string.Empty, email.Metadata?.Primary == true ? 1 : 100));
                }
            }

            PurposeCounter countPhones = new PurposeCounter();
            foreach (var phoneNumber in person.PhoneNumbers ?? new List<People.PhoneNumber>())
            {
                result.Telephones.Add(new RenriVel.Contact.ContactTelephone(string.Empty, phoneNumber.Value ?? phoneNumber.CanonicalForm ?? string.Empty, string.Empty,
                    countPhones.GetPurposeWithCounter(TypeToPurpose(phoneNumber.Type, "OTHER")), string.Empty, phoneNumber.Metadata?.Primary == true ? 1 : 100));
            }

            // Google's generated letter picture is marked Default and not fetched.
            var photo = person.Photos?.FirstOrDefault(p => p.Default != true && p.Url != null);
            // The download blocks on HttpClient. Only HTTP failures and cancellation or timeout
            // are ignored; any other exception propagates to the caller.
            if (fetchPhotos && photo != null)
            {
                try
                {
                    result.Avatar = HttpClient.GetByteArrayAsync(photo.Url).ConfigureAwait(false).GetAwaiter().GetResult();
                }
                catch (Exception e) when (e is HttpRequestException or System.Threading.Tasks.TaskCanceledException)
                {
                    // The avatar is optional
                }
            }

            return result;
        }

        /// <summary>
        /// Walks the feed page by page, lazily. The next link is read before a page's entries are
        /// yielded, and the next page is queried only once the consumer has taken all of them,
        /// keeping the page size and OAuth requestor from the settings.
        /// </summary>
        protected IEnumerable<T> FetchEntries<T>(Feed<T> feed, RequestSettings settings) where T : Entry, new()
        {
            AtomFeed atomFeed = feed.AtomFeed;

            while (atomFeed != null)
            {
                // A next link equal to the page's own link ends the walk, so the same page is not
                // fetched again endlessly.
                bool hasNext = atomFeed.NextChunk != null && atomFeed.NextChunk != atomFeed.Self;

                foreach (AtomEntry atomEntry in atomFeed.Entries)
                {
                    T entry = new T();
                    if (entry != null)
                    {
                        entry.AtomEntry = atomEntry;
                        yield return entry;
                    }
                }

                if (hasNext)
                {
                    // Query next chunk
                    var nextQuery = new FeedQuery(atomFeed.NextChunk);

                    // Make sure the paging size is preserved across query instances
                    if (settings.PageSize != -1)
                    {
                        nextQuery.NumberToRetrieve = settings.PageSize;
                    }
                    // Preserve the OAuth requestor across query instances
                    if (settings.OAuthUser != null)
                    {
                        nextQuery.OAuthRequestorId = settings.OAuthUser;

                        if (settings.OAuthDomain != null)
                        {
                            nextQuery.OAuthRequestorId += "@" + settings.OAuthDomain;
                        }
                    }

                    atomFeed = atomFeed.Service.Query(nextQuery);
                }
                else
                {
                    // We are done
                    atomFeed = null;
                }
            }
        }

        /// <summary>
        /// Chooses a full or incremental pass from the folder's stored timestamp and hands the
        /// lazily paged entries to the context. The context gets selectors for key, version,
        /// changed check and deleted flag, plus the converter to items. The feed's Updated time is
        /// then stored as the folder's new ContentVersionId.
        /// </summary>
        protected override void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext,
                                            Folder folder,
                                            CancellationToken cancellationToken)
        {
            ContactsRequest contactsRequest = CreateContactsRequest();
            ContactsQuery contactsQuery = new ContactsQuery(ContactsUri);

            if (!hasGroupMapping)
            {
                SynchronizeGroupMapping(contactsRequest);
            }

            // Determine the synchronization type
            // Note: Since google uses tricks, the update flag is not set on first retrieval, so we do not need to check the item revision!
            SynchronizationType syncType;
            // The stored value is UTC ticks. One 30 days old fails the 29-day test and forces a
            // slow pass; one 10 days old gives an incremental query starting at that time.
            if ((folder.dataObject.ContentVersionId == null) || (new DateTime((long)folder.dataObject.ContentVersionId, DateTimeKind.Utc).AddDays(29) < DateTime.UtcNow))
            {
                // Either we haven't synchronized this stuff yet, or we have some items pending that are older than 30 days and google might ommit them if restricted by timestamp!
                syncType = SynchronizationType.Slow;
                // Deleted entries are requested only in incremental mode, where the Deleted flag
                // is the only sign of contacts removed since the start date.
                contactsQuery.ShowDeleted = false;
            }
            else
            {
                // Make sure the request does not cover the most recent entry (no real need, but might help with NOT_MODIFIED response)
                contactsQuery.StartDate = new DateTime((long)folder.dataObject.ContentVersionId, DateTimeKind.Utc).ToUniversalTime();
                contactsQuery.ShowDeleted = true;
                syncType = SynchronizationType.Incremental;
            }

            Feed<Contact> contactsFeed = contactsRequest.Get<Contact>(contactsQuery);
            // TotalResults is taken from the first page and serves only as an estimate of the item
            // count.
            synchronizeContext.ItemCountEstimate = contactsFeed.TotalResults;
            // Warning: Do not use Query on contactsRequest or contactsFeed, since it removes paging information for future procession!
            synchronizeContext.Synchronize(syncType,
                                           FetchEntries<Contact>(contactsFeed, contactsRequest.Settings),
                                           e => (e.ContactEntry.EditUri ?? e.ContactEntry.SelfUri).Content,
                                           e => e.ETag,
                                           (e, v) => !object.Equals(e.ETag, v),
                                           e => e.Deleted,
                                           e => ContactsToItems(e, contactsRequest, cancellationToken));
            // Stored as UTC ticks, the unit read back on the next pass. It is assigned only after
            // the context has consumed the feed, so an exception during synchronization leaves the
            // old timestamp.
            synchronizeContext.ContentVersionId = contactsFeed.AtomFeed.Updated.ToUniversalTime().Ticks;
        }

        #endregion
    }
}
