// The contacts and contact groups of a Google account, kept in this process in place of Google's contacts service
// (which cannot be reached here), for the user the OAuth access token names (the account of
// stubs/Google.Apis.Classic/Server.cs): the GData client's feeds, retrieve, insert, update, delete and photo requests
// work on them. Each change gets a new ETag and the server's time, so a feed asked for changes since a time returns
// what changed; a deleted contact stays in the feed as deleted. A request without an access token is refused.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Apis;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace Google.GData.Client
{
    internal sealed class ContactsServer
    {
        /// <summary>
        /// Contacts and groups live only in this process's memory, one store per account, and are
        /// gone when the process ends, unlike those kept by Google's contacts service.
        /// </summary>
        private static readonly Dictionary<GoogleServer, ContactsServer> Servers = new Dictionary<GoogleServer, ContactsServer>();
        private readonly Dictionary<string, ContactEntry> contacts = new Dictionary<string, ContactEntry>();
        private readonly Dictionary<string, GroupEntry> groups = new Dictionary<string, GroupEntry>();
        private readonly Dictionary<string, byte[]> photos = new Dictionary<string, byte[]>();
        private readonly string user;
        private DateTime lastChange = DateTime.MinValue;

        private ContactsServer(string user)
        {
            this.user = user;
            var myContacts = new GroupEntry { Title = new AtomTextConstruct { Text = "System Group: My Contacts" }, SystemGroup = "Contacts" };
            // The system group's id is Google's own ("6" for My Contacts), the same at each start: a client keeps its folder.
            Add(myContacts, "groups", GroupsQuery.CreateGroupsUri(user), "6");
        }

        internal static ContactsServer For(IGDataRequestFactory factory) => For((factory as GOAuth2RequestFactory)?.Parameters?.AccessToken);

        internal static ContactsServer For(string accessToken)
        {
            if (string.IsNullOrEmpty(accessToken))
                throw new GDataRequestException("Login required: the request has no access token.");
            GoogleServer account = GoogleServer.ForToken(accessToken);
            lock (Servers)
            {
                if (!Servers.TryGetValue(account, out var server))
                    Servers.Add(account, server = new ContactsServer(account.User));
                return server;
            }
        }

        private DateTime NextChange()
        {
            DateTime now = DateTime.UtcNow;
            lastChange = now > lastChange ? now : lastChange.AddTicks(TimeSpan.TicksPerMillisecond);
            return lastChange;
        }

        private static bool IsGroups(string address) => address.Contains("/m8/feeds/groups/");

        private static string IdOf(Uri address) => address.AbsolutePath.Substring(address.AbsolutePath.LastIndexOf('/') + 1);

        private void Add(AtomEntry entry, string kind, string feed, string? id = null)
        {
            id ??= Guid.NewGuid().ToString("N").Substring(0, 16);
            string baseFeed = feed.Substring(0, feed.LastIndexOf('/'));
            entry.Id = new AtomId(baseFeed + "/base/" + id);
            entry.EditUri = new AtomUri(baseFeed + "/full/" + id);
            entry.SelfUri = entry.EditUri;
            Stamp(entry);
            if (kind == "groups")
                groups[id] = (GroupEntry)entry;
            else
                contacts[id] = (ContactEntry)entry;
        }

        private void Stamp(AtomEntry entry)
        {
            entry.Updated = NextChange();
            entry.Etag = "\"" + entry.Updated.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"";
        }

        /// <summary>The user's contacts or groups feed (a query's address names which), changed after its start date.</summary>
        internal AtomFeed Query(Service service, FeedQuery query)
        {
            lock (this)
            {
                var address = new Uri(query.Uri);
                bool showDeleted = (query as GroupsQuery)?.ShowDeleted == true;
                IEnumerable<AtomEntry> entries = IsGroups(query.Uri) ? groups.Values : contacts.Values.Cast<AtomEntry>();
                // Every matching entry comes back in one feed: NumberToRetrieve, StartIndex and
                // ExtraParameters are not applied and NextChunk stays null, where the contacts
                // service pages a feed by max-results and start-index.
                if (query.StartDate != default)
                    entries = entries.Where(e => e.Updated >= query.StartDate.ToUniversalTime());
                if (!showDeleted)
                    entries = entries.Where(e => !(e is ContactEntry { Deleted: true } || e is GroupEntry { Deleted: true }));

                AtomFeed feed = service.NewFeed(address);
                feed.Updated = lastChange;
                feed.Entries.AddRange(entries.Select(Copy));
                return feed;
            }
        }

        internal AtomEntry Retrieve(Uri address)
        {
            lock (this)
            {
                return Copy(Find(address));
            }
        }

        private AtomEntry Find(Uri address)
        {
            string id = IdOf(address);
            if (IsGroups(address.AbsoluteUri))
            {
                if (groups.TryGetValue(id, out var group))
                    return group;
            }
            else if (contacts.TryGetValue(id, out var contact))
            {
                return contact;
            }
            throw new GDataRequestException("Not found: " + address);
        }

        internal AtomEntry Insert(Uri address, AtomEntry entry)
        {
            lock (this)
            {
                AtomEntry stored = Copy(entry);
                Add(stored, IsGroups(address.AbsoluteUri) ? "groups" : "contacts", address.AbsoluteUri);
                return Copy(stored);
            }
        }

        /// <summary>Replaces the entry at its edit address; an ETag other than the stored one is a conflict.</summary>
        internal AtomEntry Update(AtomEntry entry)
        {
            lock (this)
            {
                var address = new Uri(entry.EditUri.Content);
                AtomEntry existing = Find(address);
                // An entry sent with no ETag, or with "*", replaces the stored one without a
                // conflict check.
                if (entry.Etag != null && entry.Etag != "*" && entry.Etag != existing.Etag)
                    throw new GDataRequestException("Precondition failed: the entry changed on the server.");
                AtomEntry stored = Copy(entry);
                stored.Id = existing.Id;
                stored.EditUri = existing.EditUri;
                stored.SelfUri = existing.SelfUri;
                if (stored is ContactEntry contact && existing is ContactEntry before)
                {
                    contact.PhotoUri = before.PhotoUri;
                    contact.PhotoEtag = before.PhotoEtag;
                    contacts[IdOf(address)] = contact;
                }
                else
                {
                    groups[IdOf(address)] = (GroupEntry)stored;
                }
                Stamp(stored);
                return Copy(stored);
            }
        }

        /// <summary>Deletes a contact (it stays in the feed as deleted), a group, or a contact's photo.</summary>
        internal void Delete(Uri address)
        {
            lock (this)
            {
                if (address.AbsolutePath.Contains("/m8/feeds/photos/"))
                {
                    string id = IdOf(address);
                    if (!photos.Remove(id) || !contacts.TryGetValue(id, out var owner))
                        throw new GDataRequestException("Not found: " + address);
                    owner.PhotoUri = null;
                    owner.PhotoEtag = null;
                    Stamp(owner);
                    return;
                }

                AtomEntry entry = Find(address);
                if (entry is ContactEntry contact)
                    contact.Deleted = true;
                else
                    ((GroupEntry)entry).Deleted = true;
                Stamp(entry);
            }
        }

        internal void SetPhoto(ContactEntry contact, byte[] photo)
        {
            lock (this)
            {
                var stored = (ContactEntry)Find(new Uri(contact.EditUri.Content));
                string id = IdOf(new Uri(stored.EditUri.Content));
                photos[id] = photo;
                stored.PhotoUri = new Uri("https://www.google.com/m8/feeds/photos/media/" + Uri.EscapeDataString(user) + "/" + id);
                stored.PhotoEtag = "\"" + NextChange().Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"";
                Stamp(stored);
            }
        }

        private byte[] Photo(Uri address)
        {
            lock (this)
            {
                return photos.TryGetValue(IdOf(address), out var photo) ? photo : throw new GDataRequestException("Not found: " + address);
            }
        }

        /// <summary>Reads a contact's photo.</summary>
        internal sealed class PhotoRequest(ContactsServer server, Uri address) : IGDataRequest
        {
            private byte[] photo = null!;

            public void Execute() => photo = server.Photo(address);

            public System.IO.Stream GetResponseStream() => new System.IO.MemoryStream(photo, false);
        }

        /// <summary>A copy of an entry, so that neither side changes the other's.</summary>
        private static AtomEntry Copy(AtomEntry entry)
        {
            AtomEntry copy;
            if (entry is ContactEntry contact)
            {
                var c = new ContactEntry
                {
                    Nickname = contact.Nickname,
                    Birthday = contact.Birthday,
                    Deleted = contact.Deleted,
                    Name = JsonCopy(contact.Name),
                    Content = contact.Content,
                    Summary = contact.Summary,
                    PhotoEtag = contact.PhotoEtag,
                    PhotoUri = contact.PhotoUri
                };
                c.ExtendedProperties.AddRange(JsonCopy(contact.ExtendedProperties));
                c.Websites.AddRange(JsonCopy(contact.Websites));
                c.Relations.AddRange(JsonCopy(contact.Relations));
                c.Emails.AddRange(JsonCopy(contact.Emails));
                c.Phonenumbers.AddRange(JsonCopy(contact.Phonenumbers));
                c.PostalAddresses.AddRange(JsonCopy(contact.PostalAddresses));
                c.IMs.AddRange(JsonCopy(contact.IMs));
                c.Organizations.AddRange(JsonCopy(contact.Organizations));
                c.GroupMembership.AddRange(JsonCopy(contact.GroupMembership));
                copy = c;
            }
            else if (entry is GroupEntry group)
            {
                copy = new GroupEntry { SystemGroup = group.SystemGroup, Deleted = group.Deleted };
            }
            else
            {
                copy = new AtomEntry();
            }

            copy.Id = entry.Id == null ? null : new AtomId(entry.Id.Uri?.Content);
            copy.Title = new AtomTextConstruct { Text = entry.Title?.Text };
            copy.EditUri = entry.EditUri == null ? null : new AtomUri(entry.EditUri.Content);
            copy.SelfUri = entry.SelfUri == null ? null : new AtomUri(entry.SelfUri.Content);
            copy.Etag = entry.Etag;
            copy.Updated = entry.Updated;
            copy.ExtensionElements.AddRange(entry.ExtensionElements.Select(e => e is SimpleElement simple ? new SimpleElement(simple.XmlName, simple.XmlPrefix, simple.XmlNameSpace, simple.Value) : e));
            return copy;
        }

        private static T JsonCopy<T>(T value) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Newtonsoft.Json.JsonConvert.SerializeObject(value));
    }
}
