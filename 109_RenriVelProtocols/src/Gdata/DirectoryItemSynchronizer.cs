/*
 * Pulls a domain's shared directory from the contacts feed into a read-only folder, one page at a
 * time. Synchronize chooses a slow or an incremental pass from the sync token stored on the
 * folder, and falls back to a slow listing when the server answers Gone. Each page's entries go to
 * the context, keyed by edit or self URI and compared by ETag. The feed's new sync token is saved
 * for the next run. A Forbidden or NotFound answer marks the folder NoSelect instead of failing,
 * and a completed pass clears that flag.
 */
using Google.Contacts;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace RenriVel.Protocols.Gdata
{
    using Contact = Google.Contacts.Contact;

    internal class DirectoryItemSynchronizer : ContactItemSynchronizer
    {
        public DirectoryItemSynchronizer(GdataAccount account)
            : base(account, null)
        {
        }

        /// <summary>
        /// The directory can only be read, so Delete and Upload throw NotSupportedException.
        /// </summary>
        protected override bool IsReadOnly
        {
            get { return true; }
        }

        protected override void Delete(IItemDeleteContext<ContactItem> deleteContext, Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        protected override void Upload(IItemUploadContext<ContactItem> uploadContext, Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        protected override void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
        {
            try
            {
                var contactsRequest = CreateContactsRequest();
                var query = new ContactsQuery(ContactsUri);
                SynchronizationType synchronizationType;

                // ContentVersionId holds the token saved by the last successful pass; anything
                // that is not a string, such as null on a first run, means a full listing, and
                // that listing leaves out deleted entries.
                if (!(folder.dataObject.ContentVersionId is string))
                {
                    query.ShowDeleted = false;
                    synchronizationType = SynchronizationType.Slow;
                }
                else
                {
                    // The token is escaped because it is placed in the query string as an extra
                    // parameter.
                    query.ExtraParameters = "sync-token=" + Uri.EscapeDataString((string)folder.dataObject.ContentVersionId);
                    synchronizationType = SynchronizationType.Incremental;
                }

                Feed<Contact> contactsFeed;

                try
                {
                    contactsFeed = contactsRequest.Get<Contact>(query);

                    if (contactsFeed.AtomFeed == null)
                    {
                        // With no feed the method returns without touching the folder's NoSelect
                        // flag.
                        return;
                    }
                }
                catch (GDataRequestException ex)
                {
                    var webException = ex.InnerException as WebException;

                    if (webException != null)
                    {
                        var response = webException.Response as HttpWebResponse;

                        // Gone means the stored token is no longer accepted. The request is
                        // retried once as a slow listing with the token removed. If the retry
                        // fails, the exception reaches the outer handler below.
                        if (response?.StatusCode == HttpStatusCode.Gone)
                        {
                            query.ShowDeleted = false;
                            query.ExtraParameters = null;
                            synchronizationType = SynchronizationType.Slow;
                            contactsFeed = contactsRequest.Get<Contact>(query);

                            if (contactsFeed.AtomFeed == null)
                            {
                                return;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }

                // The estimate comes from the first page's TotalResults only.
                synchronizeContext.ItemCountEstimate = contactsFeed.TotalResults;

                AtomFeed feed = contactsFeed.AtomFeed;
                bool hasNextChunk;

                do
                {
                    // Paging stops when there is no next link or when the next link equals the
                    // page's own link, so the same page is never fetched again.
                    hasNextChunk = feed.NextChunk != null && feed.NextChunk != feed.Self;

                    // Entries are keyed by edit URI, or by self URI when no edit link exists. An
                    // entry counts as changed when its ETag differs from the stored version value.
                    synchronizeContext.Synchronize(
                        synchronizationType,
                        feed.Entries.Select(e => new Contact { AtomEntry = e }),
                        e => (e.ContactEntry.EditUri ?? e.ContactEntry.SelfUri).Content,
                        e => e.ETag,
                        (e, v) => !Equals(e.ETag, v),
                        e => e.Deleted,
                        e => ContactsToItems(e, contactsRequest, cancellationToken)
                    );

                    // A syncToken element becomes the folder's ContentVersionId, so the next run
                    // sends it as sync-token. A glook element with enabled="false" ends paging
                    // after this page.
                    foreach (IExtensionElementFactory extension in contactsFeed.AtomFeed.ExtensionElements)
                    {
                        if (extension.XmlNameSpace == "http://schemas.google.com/gal/2009")
                        {
                            if (extension.XmlName == "syncToken")
                            {
                                var xmlExtension = (XmlExtension)extension;

                                synchronizeContext.ContentVersionId = xmlExtension.Node.InnerText;
                            }
                            else if (extension.XmlName == "glook")
                            {
                                var attribute = ((XmlExtension)extension).Node.Attributes["enabled"];

                                if (attribute != null && attribute.Value == "false")
                                {
                                    hasNextChunk = false;
                                }
                            }
                        }
                    }

                    if (hasNextChunk)
                    {
                        // Page size (-1 means unset) and the OAuth requestor are copied from the
                        // request settings onto the next-page query. The requestor is the user
                        // alone, or user@domain when a domain is set.
                        var nextQuery = new FeedQuery(feed.NextChunk);

                        if (contactsRequest.Settings.PageSize != -1)
                        {
                            nextQuery.NumberToRetrieve = contactsRequest.Settings.PageSize;
                        }

                        if (contactsRequest.Settings.OAuthUser != null)
                        {
                            nextQuery.OAuthRequestorId = contactsRequest.Settings.OAuthUser;

                            if (contactsRequest.Settings.OAuthDomain != null)
                            {
                                nextQuery.OAuthRequestorId += "@" + contactsRequest.Settings.OAuthDomain;
                            }
                        }

                        feed = feed.Service.Query(nextQuery);
                        // Only the first page is handed over with the chosen type; every later
                        // page is passed as incremental.
                        synchronizationType = SynchronizationType.Incremental;
                    }
                }
                while (hasNextChunk);

                // Reached only after every page is processed, so the folder becomes selectable
                // again after an earlier Forbidden or NotFound.
                folder.Flags &= ~FolderFlags.NoSelect;
            }
            catch (GDataRequestException ex)
            {
                var webException = ex.InnerException as WebException;

                if (webException != null)
                {
                    HttpWebResponse response;

                    if ((response = webException.Response as HttpWebResponse) != null)
                    {
                        // Forbidden or NotFound leaves the folder marked NoSelect and ends the
                        // pass quietly. Every other status, or a failure without an HTTP response,
                        // is rethrown.
                        if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.NotFound)
                        {
                            folder.Flags |= FolderFlags.NoSelect;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        }

        protected override string ContactsUri
        {
            // Builds the directory feed address from the account's Domain, using the full
            // projection.
            get { return "https://www.google.com/m8/feeds/gal/" + ((GdataAccount)account).Domain + "/full"; }
        }

        protected override ContactsRequest CreateContactsRequest()
        {
            var r = base.CreateContactsRequest();

            // The request's service is set to protocol major version 1 before it is used for the
            // directory queries.
            r.Service.ProtocolMajor = 1;

            return r;
        }
    }
}
