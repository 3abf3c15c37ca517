// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which no package registry serves here:
// ExchangeService keeps its settings and answers from the mailbox the stand-in keeps in place of the server
// (ServerMailbox.cs): folders, items, their changes. The directory (ResolveName), free/busy and delegate calls
// still fail as an unreachable Exchange server (ServiceRequestException), which the callers handle as a
// connection failure. No network calls.
using System;
using System.Collections.Generic;
using System.Net;

namespace Microsoft.Exchange.WebServices.Data
{
    public interface ITraceListener
    {
        void Trace(string traceType, string traceMessage);
    }

    public abstract class ExchangeCredentials
    {
        public static implicit operator ExchangeCredentials(NetworkCredential credentials) => new WebCredentials(credentials);
    }

    public class WebCredentials : ExchangeCredentials
    {
        public WebCredentials(ICredentials credentials) { Credentials = credentials; }
        public WebCredentials(string username, string password) : this(new NetworkCredential(username, password)) { }
        public ICredentials Credentials { get; }
    }

    public sealed class ExchangeServerInfo
    {
        public int MajorVersion { get; internal set; }
        public int MinorVersion { get; internal set; }
        public int MajorBuildNumber { get; internal set; }
        public int MinorBuildNumber { get; internal set; }
        public string VersionString { get; internal set; }
    }

    public class ExchangeService
    {
        public ExchangeService() : this(ExchangeVersion.Exchange2013) { }
        public ExchangeService(ExchangeVersion requestedServerVersion) : this(requestedServerVersion, TimeZoneInfo.Local) { }
        public ExchangeService(ExchangeVersion requestedServerVersion, TimeZoneInfo timeZone) { RequestedServerVersion = requestedServerVersion; TimeZone = timeZone; }
        public ExchangeService(TimeZoneInfo timeZone) : this(ExchangeVersion.Exchange2013, timeZone) { }

        public ExchangeVersion RequestedServerVersion { get; }
        public TimeZoneInfo TimeZone { get; }
        public Uri Url { get; set; }
        public ExchangeCredentials Credentials { get; set; }
        public bool UseDefaultCredentials { get; set; }
        public bool PreAuthenticate { get; set; }
        public string UserAgent { get; set; }
        public int Timeout { get; set; } = 100000;
        public bool TraceEnabled { get; set; }
        public bool TraceEnablePrettyPrinting { get; set; }
        public ITraceListener TraceListener { get; set; }
        public TraceFlags TraceFlags { get; set; }
        public IWebProxy WebProxy { get; set; }
        public CookieContainer CookieContainer { get; set; } = new CookieContainer();
        public IDictionary<string, string> HttpHeaders { get; } = new Dictionary<string, string>();
        public ExchangeServerInfo ServerInfo { get; internal set; }
        internal IEwsHttpWebRequestFactory HttpWebRequestFactory { get; set; }

        internal static ServiceRequestException Unreachable() =>
            new ServiceRequestException("The request failed. The Exchange server cannot be reached.");

        internal ServerMailbox Mailbox => ServerMailbox.For(this);

        public FindItemsResults<Item> FindItems(FolderId parentFolderId, ViewBase view) => FindItems(parentFolderId, null, view);
        public FindItemsResults<Item> FindItems(FolderId parentFolderId, SearchFilter searchFilter, ViewBase view)
        {
            var results = new FindItemsResults<Item>();
            foreach (var item in Mailbox.FindItems(this, parentFolderId, searchFilter, view as ItemView))
                results.Items.Add(item);
            // TotalCount here is the number of items returned, whereas the real service reports
            // how many items in the folder match, which can be more than one page of the view.
            results.TotalCount = results.Items.Count;
            return results;
        }

        /// <summary>
        /// The property set is ignored in this stub and each item comes as the mailbox holds it,
        /// whereas the real call loads the requested properties.
        /// </summary>
        public ServiceResponseCollection<GetItemResponse> GetItems(IEnumerable<ItemId> itemIds, PropertySet propertySet)
        {
            var mailbox = Mailbox;
            var responses = new ServiceResponseCollection<GetItemResponse>();
            foreach (var id in itemIds)
            {
                try
                {
                    responses.Add(new GetItemResponse { Result = ServiceResult.Success, Item = mailbox.BindItem(this, id) });
                }
                catch (ServiceResponseException e)
                {
                    responses.Add(new GetItemResponse { Result = ServiceResult.Error, ErrorCode = e.ErrorCode, ErrorMessage = e.Message });
                }
            }
            return responses;
        }

        public ServiceResponseCollection<ServiceResponse> DeleteItems(IEnumerable<ItemId> itemIds, DeleteMode deleteMode, SendCancellationsMode? sendCancellationsMode, AffectedTaskOccurrence? affectedTaskOccurrences) =>
            DeleteItems(itemIds, deleteMode, sendCancellationsMode, affectedTaskOccurrences, false);
        /// <summary>
        /// The cancellation, task-occurrence and read-receipt arguments are ignored in this stub
        /// and only the delete mode reaches the mailbox, whereas the real call sends them all to
        /// the server.
        /// </summary>
        public ServiceResponseCollection<ServiceResponse> DeleteItems(IEnumerable<ItemId> itemIds, DeleteMode deleteMode, SendCancellationsMode? sendCancellationsMode, AffectedTaskOccurrence? affectedTaskOccurrences, bool suppressReadReceipt)
        {
            var mailbox = Mailbox;
            var responses = new ServiceResponseCollection<ServiceResponse>();
            foreach (var id in itemIds)
            {
                try
                {
                    mailbox.DeleteItem(id, deleteMode);
                    responses.Add(new ServiceResponse { Result = ServiceResult.Success });
                }
                catch (ServiceResponseException e)
                {
                    responses.Add(new ServiceResponse { Result = ServiceResult.Error, ErrorCode = e.ErrorCode, ErrorMessage = e.Message });
                }
            }
            return responses;
        }

        public ServiceResponseCollection<ServiceResponse> LoadPropertiesForItems(IEnumerable<Item> items, PropertySet propertySet)
        {
            var mailbox = Mailbox;
            var responses = new ServiceResponseCollection<ServiceResponse>();
            foreach (var item in items)
            {
                responses.Add(mailbox.TryLoad(item)
                    ? new ServiceResponse { Result = ServiceResult.Success }
                    : new ServiceResponse { Result = ServiceResult.Error, ErrorCode = ServiceError.ErrorItemNotFound, ErrorMessage = "The specified object was not found in the store." });
            }
            return responses;
        }

        /// <summary>
        /// This always throws, as do the availability and delegate calls below, where the real
        /// service would send the request to the server.
        /// </summary>
        public NameResolutionCollection ResolveName(string nameToResolve, ResolveNameSearchLocation searchScope, bool returnContactDetails) => throw Unreachable();
        /// <summary>
        /// The property set, ignored item ids and sync scope are dropped in this stub, whereas the
        /// real call applies them.
        /// </summary>
        public ChangeCollection<ItemChange> SyncFolderItems(FolderId syncFolderId, PropertySet propertySet, IEnumerable<ItemId> ignoredItemIds, int maxChangesReturned, SyncFolderItemsScope syncScope, string syncState) =>
            Mailbox.SyncFolderItems(this, syncFolderId, maxChangesReturned, syncState);
        public GetUserAvailabilityResults GetUserAvailability(IEnumerable<AttendeeInfo> attendees, TimeWindow timeWindow, AvailabilityData requestedData) => throw Unreachable();
        public DelegateInformation GetDelegates(Mailbox mailbox, bool includePermissions, params UserId[] userIds) => throw Unreachable();
        public System.Collections.ObjectModel.Collection<DelegateUserResponse> AddDelegates(Mailbox mailbox, MeetingRequestsDeliveryScope? meetingRequestsDeliveryScope, IEnumerable<DelegateUser> delegateUsers) => throw Unreachable();
        public System.Collections.ObjectModel.Collection<DelegateUserResponse> UpdateDelegates(Mailbox mailbox, MeetingRequestsDeliveryScope? meetingRequestsDeliveryScope, IEnumerable<DelegateUser> delegateUsers) => throw Unreachable();
        public System.Collections.ObjectModel.Collection<DelegateUserResponse> RemoveDelegates(Mailbox mailbox, IEnumerable<UserId> userIds) => throw Unreachable();
        public FindFoldersResults FindFolders(FolderId parentFolderId, FolderView view)
        {
            var results = new FindFoldersResults();
            foreach (var folder in Mailbox.FindFolders(this, parentFolderId, view))
                results.Folders.Add(folder);
            results.TotalCount = results.Folders.Count;
            return results;
        }
    }

}
