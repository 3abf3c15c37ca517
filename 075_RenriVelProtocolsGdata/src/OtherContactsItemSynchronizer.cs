/*
 * Downloads the account's "other contacts" through the People API and keeps them in read-only
 * form. Synchronize picks a new or continuation run from the sync token stored on the folder, and
 * FetchPages lazily walks the result pages while recording a new sync token. If Google rejects an
 * old token, the sync is repeated from scratch.
 */
using Google.Apis.Kiota.Models;
using Google.Apis.Kiota.People.Models;
using Google.Apis.Kiota.People.V1.OtherContacts;
using System;
using System.Collections.Generic;
using System.Threading;

namespace RenriVel.Protocols.Gdata;

/// <summary>
/// Downloads "Other contacts", i.e. contacts automatically added when writing to.
/// Google provides a metadata API for reading the other-contacts, thus a
/// synchronization mechanism, which allows device suitable incremental updates.
/// Hence no unnecessary network traffic and less stress on storage.
/// </summary>
/// <remarks>
/// For details see
/// https://developers.google.com/people/contacts-other
/// for details.
/// </remarks>
internal class OtherContactsItemSynchronizer : ContactItemSynchronizer
{
    public OtherContactsItemSynchronizer(GdataAccount account) : base(account)
    {
    }

    /// <summary>
    /// People API requests run as Google API commands, which renew the token on 401 and retry throttled requests.
    /// </summary>
    protected override Commands.Command CreateRequestCommand(Action<Commands.WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
    {
        return new GenericGapiCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
    }

    /// <summary>
    /// Because the folder is read-only, Delete and Upload both throw NotSupportedException if they
    /// are called.
    /// </summary>
    protected override bool IsReadOnly => true;

    protected override void Delete(Common.IItemDeleteContext<Storage.Application.Contact.ContactItem> deleteContext, Storage.Application.Folder folder, IEnumerable<Storage.Application.Contact.ContactItem> items, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    protected override void Upload(Common.IItemUploadContext<Storage.Application.Contact.ContactItem> uploadContext, Storage.Application.Folder folder, IEnumerable<Storage.Application.Contact.ContactItem> items, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// This is a lazy iterator, so each page is requested only when the consumer enumerates that
    /// far. It also changes queryParameters.PageToken, and the caller shares that object.
    /// </summary>
    private IEnumerable<Person> FetchPages(OtherContactsRequestBuilder.OtherContactsRequestBuilderGetQueryParameters queryParameters,
        Common.IItemSynchronizeContext<Storage.Application.Contact.ContactItem> synchronizeContext,
        CancellationToken cancellationToken)
    {
        // The estimate is reset here and grows by one page at a time. After two pages of 100
        // contacts it reads 200, even if more pages are still to come.
        synchronizeContext.ItemCountEstimate = 0;
        while (true)
        {
            var task = PeopleApiClient.V1.OtherContacts.GetAsync(p => p.QueryParameters = queryParameters, cancellationToken);
            var listResponse = FetchHelper.FetchWithRetry(task);

            if (listResponse?.OtherContacts != null)
            {
                synchronizeContext.ItemCountEstimate += listResponse.OtherContacts.Count;

                foreach (var contact in listResponse.OtherContacts)
                {
                    yield return contact;
                }
            }

            // A missing NextPageToken marks the last page. If the response was null, the stored
            // token becomes null, so the next run is a full synchronization.
            if (listResponse?.NextPageToken == null)
            {
                synchronizeContext.ContentVersionId = listResponse?.NextSyncToken;
                break;
            }

            // Carrying the page token in the shared parameters is why the retry path must clear it
            // before starting over.
            queryParameters.PageToken = listResponse.NextPageToken;
        }
    }

    protected override void Synchronize(Common.IItemSynchronizeContext<Storage.Application.Contact.ContactItem> synchronizeContext, Storage.Application.Folder folder, CancellationToken cancellationToken)
    {
        var queryParameters = new OtherContactsRequestBuilder.OtherContactsRequestBuilderGetQueryParameters
        {
            RequestSyncToken = true,
            ReadMask = "emailAddresses,names,phoneNumbers,photos,metadata"
        };
        Common.SynchronizationType synchronizationType;
        // The continuation token is only present if an earlier run finished its last page and
        // saved NextSyncToken.
        if (folder.dataObject.ContentVersionId is string token)
        {
            // Add previously stored continuation token for incremental synchronization.
            queryParameters.SyncToken = token;
            synchronizationType = Common.SynchronizationType.Continuation;
        }
        else
        {
            synchronizationType = Common.SynchronizationType.New;
        }

        try
        {
            // Contacts are matched by ResourceName and compared by Etag. Entries whose metadata is
            // flagged deleted are passed as deletions, and the rest are converted with
            // ContactsToItems.
            synchronizeContext.Synchronize(synchronizationType, FetchPages(queryParameters, synchronizeContext, cancellationToken),
                e => e.ResourceName, e => e.Etag, null, e => e.Metadata?.Deleted == true, e => ContactsToItems(e, true, cancellationToken));
        }
        catch (GoogleApiException ex) when (ex.Error?.Code == 400 && FetchHelper.GetFirstError(ex) is "failedPrecondition" or "FAILED_PRECONDITION" && queryParameters.SyncToken != null)
        {
            // Perform full synchronization if the token is too old (expired).
            queryParameters.PageToken = null;
            // PageToken may still hold a page from the failed continuation, so it is cleared along
            // with SyncToken. Without this, the full run would resume mid-listing with a stale
            // token.
            queryParameters.SyncToken = null;
            synchronizationType = Common.SynchronizationType.New;

            synchronizeContext.Synchronize(synchronizationType, FetchPages(queryParameters, synchronizeContext, cancellationToken), e => e.ResourceName, e => e.Etag,
                null, e => e.Metadata?.Deleted == true, e => ContactsToItems(e, true, cancellationToken));
        }
    }
}
