// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which no package registry serves here:
// ExchangeService keeps its settings, but every call to the server fails as an unreachable Exchange server
// (ServiceRequestException), which the callers handle as a connection failure. No network calls, no data.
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

        public FindItemsResults<Item> FindItems(FolderId parentFolderId, ViewBase view) => throw Unreachable();
        public FindItemsResults<Item> FindItems(FolderId parentFolderId, SearchFilter searchFilter, ViewBase view) => throw Unreachable();
        public ServiceResponseCollection<GetItemResponse> GetItems(IEnumerable<ItemId> itemIds, PropertySet propertySet) => throw Unreachable();
        public ServiceResponseCollection<ServiceResponse> DeleteItems(IEnumerable<ItemId> itemIds, DeleteMode deleteMode, SendCancellationsMode? sendCancellationsMode, AffectedTaskOccurrence? affectedTaskOccurrences) => throw Unreachable();
        public ServiceResponseCollection<ServiceResponse> DeleteItems(IEnumerable<ItemId> itemIds, DeleteMode deleteMode, SendCancellationsMode? sendCancellationsMode, AffectedTaskOccurrence? affectedTaskOccurrences, bool suppressReadReceipt) => throw Unreachable();
        public ServiceResponseCollection<ServiceResponse> LoadPropertiesForItems(IEnumerable<Item> items, PropertySet propertySet) => throw Unreachable();
        public NameResolutionCollection ResolveName(string nameToResolve, ResolveNameSearchLocation searchScope, bool returnContactDetails) => throw Unreachable();
        public ChangeCollection<ItemChange> SyncFolderItems(FolderId syncFolderId, PropertySet propertySet, IEnumerable<ItemId> ignoredItemIds, int maxChangesReturned, SyncFolderItemsScope syncScope, string syncState) => throw Unreachable();
        public GetUserAvailabilityResults GetUserAvailability(IEnumerable<AttendeeInfo> attendees, TimeWindow timeWindow, AvailabilityData requestedData) => throw Unreachable();
        public DelegateInformation GetDelegates(Mailbox mailbox, bool includePermissions, params UserId[] userIds) => throw Unreachable();
        public System.Collections.ObjectModel.Collection<DelegateUserResponse> AddDelegates(Mailbox mailbox, MeetingRequestsDeliveryScope? meetingRequestsDeliveryScope, IEnumerable<DelegateUser> delegateUsers) => throw Unreachable();
        public System.Collections.ObjectModel.Collection<DelegateUserResponse> UpdateDelegates(Mailbox mailbox, MeetingRequestsDeliveryScope? meetingRequestsDeliveryScope, IEnumerable<DelegateUser> delegateUsers) => throw Unreachable();
        public System.Collections.ObjectModel.Collection<DelegateUserResponse> RemoveDelegates(Mailbox mailbox, IEnumerable<UserId> userIds) => throw Unreachable();
        public FindFoldersResults FindFolders(FolderId parentFolderId, FolderView view) => throw Unreachable();
    }

}
