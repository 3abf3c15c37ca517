// Stand-in for Google's classic GData .NET client (Google.GData.Client, .Contacts, .Extensions,
// .Apps.GoogleMailSettings and Google.Contacts), which no package registry serves and whose
// service cannot be reached here. The contact data model (names, e-mails, phones, addresses,
// extensions) holds its values in the entry, like the library's; the contacts requests (feeds,
// retrieve, insert, update, delete, photos) work on the contacts and groups the stand-in keeps
// for the user the OAuth access token names (Contacts.cs, beside the account of
// stubs/Google.Apis.Classic). The mail settings service refuses with a GDataRequestException.
// Only the members the code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Google.GData.Client
{
    public class LoggedException : Exception
    {
        public LoggedException() { }

        public LoggedException(string message) : base(message) { }

        public LoggedException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class GDataRequestException : LoggedException
    {
        /// <summary>
        /// Neither constructor sets ResponseString or Response, so both stay null in this stub,
        /// while the library fills them from the server's error answer.
        /// </summary>
        public GDataRequestException(string message) : base(message) { }

        public GDataRequestException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>The body of the server's answer, if one was read.</summary>
        public string ResponseString { get; protected set; }

        /// <summary>The server's answer, if one was received.</summary>
        public System.Net.WebResponse Response { get; protected set; }

        internal static GDataRequestException ServiceUnavailable()
        {
            return new GDataRequestException("The Google Data API service is not available.");
        }
    }

    public class InvalidCredentialsException : LoggedException
    {
        public InvalidCredentialsException(string message) : base(message) { }
    }

    public class CaptchaRequiredException : LoggedException
    {
        public CaptchaRequiredException(string message) : base(message) { }
    }

    public class AtomUri
    {
        public AtomUri(string uri)
        {
            Content = uri;
        }

        public string Content { get; set; }

        public override string ToString() => Content;
    }

    public class AtomId
    {
        public AtomId(string uri)
        {
            Uri = new AtomUri(uri);
        }

        public AtomUri Uri { get; set; }
    }

    public class AtomTextConstruct
    {
        public string Text { get; set; }
    }

    /// <summary>An element of the feed outside the Atom namespace.</summary>
    public interface IExtensionElementFactory
    {
        string XmlName { get; }

        string XmlNameSpace { get; }
    }

    /// <summary>An extension element kept as its XML node.</summary>
    public class XmlExtension : IExtensionElementFactory
    {
        public XmlExtension(XmlNode node)
        {
            Node = node;
        }

        public XmlNode Node { get; }

        public string XmlName => Node.LocalName;

        public string XmlNameSpace => Node.NamespaceURI;
    }

    /// <summary>An element with a text value, such as gContact:fileAs.</summary>
    public class SimpleElement : IExtensionElementFactory
    {
        public SimpleElement(string name, string prefix, string ns)
        {
            XmlName = name;
            XmlPrefix = prefix;
            XmlNameSpace = ns;
        }

        public SimpleElement(string name, string prefix, string ns, string initValue) : this(name, prefix, ns)
        {
            Value = initValue;
        }

        public string XmlName { get; }

        public string XmlPrefix { get; }

        public string XmlNameSpace { get; }

        public string Value { get; set; }
    }

    public class AtomEntry
    {
        public AtomId Id { get; set; }

        public AtomTextConstruct Title { get; set; } = new AtomTextConstruct();

        public AtomUri EditUri { get; set; }

        public AtomUri SelfUri { get; set; }

        public string Etag { get; set; }

        /// <summary>When the entry last changed on the server.</summary>
        public DateTime Updated { get; set; }

        public List<IExtensionElementFactory> ExtensionElements { get; } = new List<IExtensionElementFactory>();

        public void AddExtension(IExtensionElementFactory factory)
        {
            ExtensionElements.Add(factory);
        }

        /// <summary>The value of the first simple extension element with this name, or null.</summary>
        public string GetExtensionValue(string extension, string ns)
        {
            return ExtensionElements.OfType<SimpleElement>().FirstOrDefault(e => e.XmlName == extension && e.XmlNameSpace == ns)?.Value;
        }

        /// <summary>Sets the value of the first simple extension element with this name, adding one if there is none.</summary>
        public SimpleElement SetExtensionValue(string extension, string ns, string value)
        {
            var element = ExtensionElements.OfType<SimpleElement>().FirstOrDefault(e => e.XmlName == extension && e.XmlNameSpace == ns);
            if (element == null)
            {
                element = new SimpleElement(extension, null, ns);
                ExtensionElements.Add(element);
            }
            element.Value = value;
            return element;
        }
    }

    public interface IService
    {
    }

    public class AtomFeed
    {
        public AtomFeed(Uri uriBase, IService service)
        {
            Self = uriBase?.ToString();
            Service = service as Service;
        }

        /// <summary>Creates an empty entry of the feed's kind.</summary>
        public virtual AtomEntry CreateFeedEntry()
        {
            return new AtomEntry();
        }

        public List<AtomEntry> Entries { get; } = new List<AtomEntry>();

        public string NextChunk { get; set; }

        public string Self { get; set; }

        /// <summary>When the feed last changed.</summary>
        public DateTime Updated { get; set; }

        public List<IExtensionElementFactory> ExtensionElements { get; } = new List<IExtensionElementFactory>();

        public Service Service { get; }
    }

    public class FeedQuery
    {
        public FeedQuery() { }

        public FeedQuery(string baseUri)
        {
            Uri = baseUri;
        }

        public string Uri { get; set; }

        public int NumberToRetrieve { get; set; }

        /// <summary>The 1-based index of the first entry to return.</summary>
        public int StartIndex { get; set; }

        public string OAuthRequestorId { get; set; }

        /// <summary>Only entries updated after this time are returned.</summary>
        public DateTime StartDate { get; set; }

        public string ExtraParameters { get; set; }
    }

    public class OAuth2Parameters
    {
        public string AccessToken { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }
    }

    public enum GDataRequestType
    {
        Query,
        Insert,
        Update,
        Delete,
        Batch
    }

    public interface IGDataRequest
    {
        void Execute();

        System.IO.Stream GetResponseStream();
    }

    public interface IGDataRequestFactory
    {
        IGDataRequest CreateRequest(GDataRequestType type, Uri uriTarget);
    }

    public class GOAuth2RequestFactory : IGDataRequestFactory
    {
        public GOAuth2RequestFactory(string service, string applicationName, OAuth2Parameters parameters)
        {
            Service = service;
            ApplicationName = applicationName;
            Parameters = parameters;
        }

        public string Service { get; }

        public string ApplicationName { get; }

        public OAuth2Parameters Parameters { get; }

        /// <summary>A request of the user's contacts account; only reading a contact's photo is served.</summary>
        public IGDataRequest CreateRequest(GDataRequestType type, Uri uriTarget)
        {
            // Every request type other than Query throws, and a query request always reads a photo
            // from the in-process store, whatever its target address; the library builds a signed
            // HTTP request of any type instead.
            if (type != GDataRequestType.Query)
                throw GDataRequestException.ServiceUnavailable();
            return new ContactsServer.PhotoRequest(ContactsServer.For(Parameters?.AccessToken), uriTarget);
        }
    }

    public class Service : IService
    {
        public Service(string serviceName, string applicationName)
        {
            ServiceName = serviceName;
            ApplicationName = applicationName;
        }

        public string ServiceName { get; }

        public string ApplicationName { get; }

        public int ProtocolMajor { get; set; } = 3;

        public IGDataRequestFactory RequestFactory { get; set; }

        /// <summary>The feed a query names (the user's contacts or groups), from the account its request factory signs in to.</summary>
        public AtomFeed Query(FeedQuery feedQuery)
        {
            // The feed comes from the in-process store of the token's account, with no HTTP
            // request; a missing request factory or access token throws "Login required".
            return ContactsServer.For(RequestFactory).Query(this, feedQuery);
        }

        /// <summary>Deletes the contact or photo at the address.</summary>
        public void Delete(Uri uriTarget, string eTag)
        {
            // The eTag argument is ignored in this stub, so a delete never fails on a stale ETag;
            // the library sends it with the request so that the server can refuse to delete an
            // entry that has changed.
            ContactsServer.For(RequestFactory).Delete(uriTarget);
        }

        protected virtual AtomFeed CreateFeed(Uri uriToUse)
        {
            return new AtomFeed(uriToUse, this);
        }

        /// <summary>The feed of this service's kind for an address (what a query's answer is read into).</summary>
        internal AtomFeed NewFeed(Uri uriToUse) => CreateFeed(uriToUse);
    }

    public class RequestSettings
    {
        public RequestSettings(string applicationName, OAuth2Parameters parameters)
        {
            Application = applicationName;
            OAuth2Parameters = parameters;
        }

        public RequestSettings(string applicationName, string userName, string password)
        {
            Application = applicationName;
            UserName = userName;
            Password = password;
        }

        public string Application { get; }

        public OAuth2Parameters OAuth2Parameters { get; }

        public string UserName { get; }

        public string Password { get; }

        /// <summary>-1 leaves the page size to the server.</summary>
        public int PageSize { get; set; } = -1;

        public string OAuthUser { get; set; }

        public string OAuthDomain { get; set; }

        /// <summary>Whether a query follows the feed's next links and returns every page.</summary>
        public bool AutoPaging { get; set; }
    }

    /// <summary>The base of the typed entries (such as a contact) over an Atom entry.</summary>
    public class Entry
    {
        private AtomEntry atomEntry;

        public virtual AtomEntry AtomEntry
        {
            get => atomEntry ??= new AtomEntry();
            set => atomEntry = value;
        }
    }

    public class GDataCredentials
    {
        public GDataCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; }

        public string Password { get; }
    }

    /// <summary>Signs requests with a ClientLogin token; ClientLogin is no longer served, so no token is ever obtained.</summary>
    public class ClientLoginAuthenticator
    {
        public ClientLoginAuthenticator(string applicationName, string serviceName, GDataCredentials credentials)
        {
            ApplicationName = applicationName;
            ServiceName = serviceName;
            Credentials = credentials;
        }

        public string ApplicationName { get; }

        public string ServiceName { get; }

        public GDataCredentials Credentials { get; }

        public void ApplyAuthenticationToRequest(System.Net.HttpWebRequest request)
        {
            throw new InvalidCredentialsException("Google ClientLogin is not available.");
        }
    }

    /// <summary>A typed view of a feed.</summary>
    public class Feed<T>
    {
        public Feed(AtomFeed atomFeed)
        {
            AtomFeed = atomFeed;
        }

        public AtomFeed AtomFeed { get; }

        public int TotalResults { get; set; }
    }
}

namespace Google.GData.Extensions
{
    public class Name
    {
        public string NamePrefix { get; set; }

        public string GivenName { get; set; }

        public string AdditionalName { get; set; }

        public string FamilyName { get; set; }

        public string NameSuffix { get; set; }

        public string FullName { get; set; }
    }

    public class EMail
    {
        public EMail() { }

        public EMail(string address)
        {
            Address = address;
        }

        public string Address { get; set; }

        public string Rel { get; set; }

        public string Label { get; set; }

        public bool Primary { get; set; }
    }

    public class PhoneNumber
    {
        public PhoneNumber() { }

        public PhoneNumber(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public string Rel { get; set; }

        public string Label { get; set; }

        public bool Primary { get; set; }
    }

    public class IMAddress
    {
        public IMAddress() { }

        public IMAddress(string address)
        {
            Address = address;
        }

        public string Address { get; set; }

        public string Rel { get; set; }

        public string Label { get; set; }

        public string Protocol { get; set; }

        public bool Primary { get; set; }
    }

    public class StructuredPostalAddress
    {
        public string Housename { get; set; }

        public string Street { get; set; }

        public string City { get; set; }

        public string Region { get; set; }

        public string Postcode { get; set; }

        public string Country { get; set; }

        public string Rel { get; set; }

        public string Label { get; set; }

        public bool Primary { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public string Rel { get; set; }

        public bool Primary { get; set; }
    }

    public class ExtendedProperty
    {
        public ExtendedProperty() { }

        public ExtendedProperty(string value, string name)
        {
            Value = value;
            Name = name;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}

namespace Google.GData.Contacts
{
    using Google.GData.Client;
    using Google.GData.Extensions;

    public class Website
    {
        public string Href { get; set; }

        public string Rel { get; set; }

        public string Label { get; set; }

        public bool Primary { get; set; }
    }

    public class Relation
    {
        public string Rel { get; set; }

        public string Value { get; set; }
    }

    public class ContactEntry : AtomEntry
    {
        public string Nickname { get; set; }

        public string Birthday { get; set; }

        public List<ExtendedProperty> ExtendedProperties { get; } = new List<ExtendedProperty>();

        public List<Website> Websites { get; } = new List<Website>();

        public List<Relation> Relations { get; } = new List<Relation>();

        public bool Deleted { get; set; }

        public Name Name { get; set; } = new Name();

        public List<EMail> Emails { get; } = new List<EMail>();

        public List<PhoneNumber> Phonenumbers { get; } = new List<PhoneNumber>();

        public List<StructuredPostalAddress> PostalAddresses { get; } = new List<StructuredPostalAddress>();

        public List<IMAddress> IMs { get; } = new List<IMAddress>();

        public List<Organization> Organizations { get; } = new List<Organization>();

        public List<GroupMembership> GroupMembership { get; } = new List<GroupMembership>();

        public string Content { get; set; }

        public string Summary { get; set; }

        public string PhotoEtag { get; set; }

        public Uri PhotoUri { get; set; }
    }

    public class GroupEntry : AtomEntry
    {
        /// <summary>The system group id ("Contacts", "Friends", ...), null for a user's own group.</summary>
        public string SystemGroup { get; set; }

        public bool Deleted { get; set; }
    }

    public class ContactsFeed : AtomFeed
    {
        public ContactsFeed(Uri uriBase, IService service) : base(uriBase, service) { }

        public override AtomEntry CreateFeedEntry()
        {
            return new ContactEntry();
        }
    }

    /// <summary>A contact's membership in a group, by the group's href.</summary>
    public class GroupMembership
    {
        public string HRef { get; set; }

        public string Deleted { get; set; }
    }

    public class GroupsFeed : AtomFeed
    {
        public GroupsFeed(Uri uriBase, IService service) : base(uriBase, service) { }
    }

    public class GroupsQuery : FeedQuery
    {
        public GroupsQuery(string baseUri) : base(baseUri) { }

        public bool ShowDeleted { get; set; }

        public static string CreateGroupsUri(string userEmailAddress)
        {
            return "https://www.google.com/m8/feeds/groups/" + System.Uri.EscapeDataString(userEmailAddress) + "/full";
        }
    }

    public class ContactsQuery : GroupsQuery
    {
        public ContactsQuery(string baseUri) : base(baseUri) { }

        public static string CreateContactsUri(string userEmailAddress)
        {
            return "https://www.google.com/m8/feeds/contacts/" + System.Uri.EscapeDataString(userEmailAddress) + "/full";
        }
    }

    public class ContactsService : Service
    {
        public ContactsService(string applicationName) : base("cp", applicationName) { }

        /// <summary>A groups feed for a groups address, a contacts feed otherwise.</summary>
        protected override AtomFeed CreateFeed(Uri uriToUse)
        {
            return uriToUse.AbsolutePath.Contains("/m8/feeds/groups/") ? new GroupsFeed(uriToUse, this) : new ContactsFeed(uriToUse, this);
        }

        public GroupsFeed Query(GroupsQuery feedQuery)
        {
            return (GroupsFeed)ContactsServer.For(RequestFactory).Query(this, feedQuery);
        }
    }
}

namespace Google.Contacts
{
    using Google.GData.Client;
    using Google.GData.Contacts;
    using Google.GData.Extensions;

    /// <summary>A contact over its Atom entry.</summary>
    public class Contact : Entry
    {
        private ContactEntry entry = new ContactEntry();

        public override AtomEntry AtomEntry
        {
            get => entry;
            set => entry = value as ContactEntry ?? new ContactEntry { Id = value?.Id, Title = value?.Title ?? new AtomTextConstruct(), EditUri = value?.EditUri, SelfUri = value?.SelfUri, Etag = value?.Etag };
        }

        public ContactEntry ContactEntry => entry;

        public string Id => entry.Id?.Uri?.Content;

        public string Title
        {
            get => entry.Title?.Text;
            set => entry.Title = new AtomTextConstruct { Text = value };
        }

        public string ETag
        {
            get => entry.Etag;
            set => entry.Etag = value;
        }

        /// <summary>The photo's ETag; null when the contact has no photo.</summary>
        public string PhotoEtag { get => entry.PhotoEtag; set => entry.PhotoEtag = value; }

        public Uri PhotoUri { get => entry.PhotoUri; set => entry.PhotoUri = value; }

        public List<GroupMembership> GroupMembership => entry.GroupMembership;

        public bool Deleted => entry.Deleted;

        public Name Name { get => entry.Name; set => entry.Name = value; }

        public List<EMail> Emails => entry.Emails;

        public List<PhoneNumber> Phonenumbers => entry.Phonenumbers;

        public List<StructuredPostalAddress> PostalAddresses => entry.PostalAddresses;

        public List<IMAddress> IMs => entry.IMs;

        public List<Organization> Organizations => entry.Organizations;

        public List<ExtendedProperty> ExtendedProperties => entry.ExtendedProperties;

        /// <summary>The entry's content (the contact's notes).</summary>
        public string Content { get => entry.Content; set => entry.Content = value; }

        /// <summary>The entry's summary.</summary>
        public string Summary { get => entry.Summary; set => entry.Summary = value; }
    }

    public class ContactsRequest
    {
        public ContactsRequest(RequestSettings settings)
        {
            Settings = settings;
            Service = new ContactsService(settings.Application);
            PrepareService();
        }

        public RequestSettings Settings { get; }

        public ContactsService Service { get; protected set; }

        /// <summary>Applies the settings to the service.</summary>
        protected void PrepareService()
        {
            // Settings made with a user name and password get no request factory here, so every
            // request then fails with "Login required", where the library would sign in with
            // ClientLogin.
            if (Settings.OAuth2Parameters != null)
            {
                Service.RequestFactory = new GOAuth2RequestFactory("cp", Settings.Application, Settings.OAuth2Parameters);
            }
        }

        private ContactsServer Server => ContactsServer.For(Settings.OAuth2Parameters?.AccessToken);

        public Feed<T> Get<T>(FeedQuery query) where T : Entry, new()
        {
            AtomFeed feed = Server.Query(Service, query);
            // TotalResults is the count of entries returned, and Settings.PageSize and AutoPaging
            // are not read, so one call always returns the whole result.
            return new Feed<T>(feed) { TotalResults = feed.Entries.Count };
        }

        public T Retrieve<T>(Uri uri) where T : Entry, new()
        {
            return new T { AtomEntry = Server.Retrieve(uri) };
        }

        public T Retrieve<T>(T entry) where T : Entry, new()
        {
            return Retrieve<T>(new Uri((entry.AtomEntry.EditUri ?? entry.AtomEntry.SelfUri).Content));
        }

        public T Insert<T>(Uri address, T entry) where T : Entry, new()
        {
            return new T { AtomEntry = Server.Insert(address, entry.AtomEntry) };
        }

        public T Update<T>(T entry) where T : Entry, new()
        {
            return new T { AtomEntry = Server.Update(entry.AtomEntry) };
        }

        public void SetPhoto(Contact contact, System.IO.Stream photo)
        {
            var data = new System.IO.MemoryStream();
            photo.CopyTo(data);
            Server.SetPhoto(contact.ContactEntry, data.ToArray());
        }
    }

    /// <summary>A contact group over its Atom entry.</summary>
    public class Group : Entry
    {
        private GroupEntry entry = new GroupEntry();

        public override AtomEntry AtomEntry
        {
            get => entry;
            set => entry = value as GroupEntry ?? new GroupEntry { Id = value?.Id, Title = value?.Title ?? new AtomTextConstruct(), EditUri = value?.EditUri, SelfUri = value?.SelfUri, Etag = value?.Etag };
        }

        public GroupEntry GroupEntry => entry;

        public string Title
        {
            get => entry.Title?.Text;
            set => entry.Title = new AtomTextConstruct { Text = value };
        }
    }
}

namespace Google.GData.Apps.GoogleMailSettings
{
    using Google.GData.Client;

    public class GoogleMailSettingsService : Service
    {
        public GoogleMailSettingsService(string domain, string applicationName) : base("apps", applicationName)
        {
            Domain = domain;
        }

        public string Domain { get; }

        public AtomEntry RetrieveVacation(string userName)
        {
            // Always throws in this stub; the library asks the mail settings service for the
            // user's vacation responder.
            throw GDataRequestException.ServiceUnavailable();
        }
    }
}
