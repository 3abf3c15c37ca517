// The CalDAV folder synchronizer that CalDavAccount creates: lists the collections under each home folder
// (PROPFIND or DASL search) for the common FolderSynchronizer, creates (MKCALENDAR / extended MKCOL), patches
// (PROPPATCH) and deletes (DELETE) collections, discovers the principal, its home sets and scheduling
// URLs (bootstrap), and probes the server's options (OPTIONS).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Protocols.CalDav.ProtocolCommands;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using SynchronizerResources = RenriVel.Resources.Protocols.CalDav.Synchronizer;

namespace RenriVel.Protocols.CalDav
{
    internal sealed partial class FolderSynchronizer : Common.FolderSynchronizer
    {
        /// <summary>
        /// Hides the base account field with the CalDAV account type, so CalDavConfiguration,
        /// Connector and Synchronizer are reachable without casts; the constructor sets it once.
        /// </summary>
        private new readonly CalDavAccount account;

        /// <summary>
        /// The base class is told which folder types this synchronizer handles: contacts, events,
        /// tasks and notes.
        /// </summary>
        public FolderSynchronizer(CalDavAccount account)
            : base(account, FolderType.Contact | FolderType.Event | FolderType.Task | FolderType.Note)
        {
            this.account = account;
        }

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            // Each action queued through RunRequest runs inside this CalDAV command, which also
            // carries the error format and parameters.
            return new CalDavGenericCommand(account, action, cancellationToken, errorFormat, errorParams);
        }

        /// <summary>The server keeps the calendar colour (calendar-color).</summary>
        protected override bool SupportsFolderColor => true;

        /// <summary>
        /// Queues a request whose command bootstraps the account before it runs (see
        /// CalDavGenericCommand); the request itself has nothing more to do.
        /// </summary>
        public void EnqueueBootstrap()
        {
            // The action is empty, so the only work done is what the wrapping command does before
            // it runs the action.
            RunRequest((status, cancellationToken) => { }, null, Resources.Synchronizer.FailedToBootstrap);
        }

        public void GetPrincipalsAsync(Folder folder, string searchString, bool applyToPrincipalCollectionSet, CancellationToken cancellationToken, Action<CompletionEventArgs, IList<PrincipalReference>> completed)
        {
            // Forwards the call unchanged to the account's main synchronizer, which is responsible
            // for invoking the completed callback.
            account.Synchronizer.GetPrincipalsAsync(folder, searchString, applyToPrincipalCollectionSet, cancellationToken, completed);
        }

        #region Folder list

        /// <summary>
        /// Collects every collection below the home folder into one flat array, walking the tree on
        /// the server.
        /// </summary>
        protected override Folder[] GetFolderList(Folder homeFolder, CancellationToken cancellationToken)
        {
            List<Folder> folders = new List<Folder>();
            // Starts at the home folder's full server URI and its local path, with parent index 0
            // standing for the home folder itself.
            ListCollections(homeFolder, Synchronizer.GetFullPath(account, homeFolder), homeFolder.Path, 0, folders, cancellationToken);
            return folders.ToArray();
        }

        /// <summary>
        /// Lists the child collections of one server collection into folders; ParentFolderId is the
        /// 1-based index of the parent in folders (0 for the home folder). Calendars and address books
        /// are only listed further when a nesting option allows it.
        /// </summary>
        private void ListCollections(Folder homeFolder, Uri requestUri, string localPath, int parentIndex, List<Folder> folders, CancellationToken cancellationToken)
        {
            // Per child: getetag becomes VersionId, resourcetype decides whether it is a folder,
            // the component set and address data fix its type and vCard version, xmpp-uri is kept
            // on the account folder, and calendar-color becomes the folder colour.
            List<PropertyDefinition> props = new List<PropertyDefinition>(new PropertyDefinition[]
            {
                new PropertyDefinition("DAV:", "getetag"),
                new PropertyDefinition("DAV:", "displayname"),
                new PropertyDefinition("DAV:", "resourcetype"),
                new PropertyDefinition("urn:ietf:params:xml:ns:caldav", "supported-calendar-component-set"),
                new PropertyDefinition("urn:ietf:params:xml:ns:carddav", "supported-address-data"),
                new PropertyDefinition("http://calendarserver.org/ns/", "xmpp-uri"),
                new PropertyDefinition("http://apple.com/ns/ical/", "calendar-color")
            });

            // When AvoidSupportedReportSet is set, this property is not requested, so
            // ResponseItemToFolder never marks a folder with useSyncReport.
            if ((account.CalDavConfiguration.HackOptions & HackOptions.AvoidSupportedReportSet) == 0)
            {
                props.Add(new PropertyDefinition("DAV:", "supported-report-set"));
            }

            ICommand listCommand;
            // Both commands use depth 1, so the reply holds the requested collection and its
            // direct children only; DASL search is used when the configuration says the server
            // offers it.
            if ((account.CalDavConfiguration.DavOptions & DavOptions.DaslBasicSearch) != 0)
            {
                listCommand = new SearchCollectionsCommand(requestUri, 1, props.ToArray());
            }
            else
            {
                listCommand = new PropfindCommand(requestUri, 1, props.ToArray());
            }

            // The connector's reply is cast to a multistatus response and disposed when the
            // listing of this level ends.
            using (MultiStatusResponse response = (MultiStatusResponse)account.Connector.RunCommand(account, listCommand, cancellationToken))
            {
                if (!response.Success)
                {
                    // A delegated account whose access was withdrawn lists nothing, so its folders
                    // go; a server without a calendar for the user is left as it is, untold.
                    if (response.StatusCode == HttpStatusCode.Forbidden && account.BindingAccount is CalDavAccount)
                    {
                        return;
                    }
                    if (response.StatusMessage == "User does not have a Calendar account.")
                    {
                        throw new CommandAbortedException();
                    }
                    // Any other failure stops the whole listing with an error naming the home
                    // folder and the server's status message.
                    throw new OperationException(account, string.Format(CultureInfo.InvariantCulture, SynchronizerResources.SubfolderSynchronizationForFolder,
                        homeFolder.DisplayName, response.StatusMessage));
                }

                // With this server, the first response item is the requested folder itself, even
                // when its URL differs.
                bool yta = response.Server.StartsWith("YTS/");
                string folderUrl = requestUri.ToString();
                if (!folderUrl.EndsWith("/"))
                {
                    folderUrl += "/";
                }

                foreach (ResponseItem resItem in response.Items.Values)
                {
                    // Item URIs may be relative and are resolved against the URI the command was
                    // sent to.
                    Uri responseUri = new Uri(listCommand.Uri, resItem.Uri);
                    string responseUrl = responseUri.ToString();
                    if (!responseUrl.EndsWith("/"))
                    {
                        responseUrl += "/";
                    }

                    // Items outside the requested collection are dropped, unless BrokenBaseUris is
                    // set; in that case every item passes and repeats are removed further down by
                    // unique id.
                    if (!responseUrl.StartsWith(folderUrl) && (account.CalDavConfiguration.HackOptions & HackOptions.BrokenBaseUris) == 0)
                    {
                        continue;
                    }

                    // The xmpp-uri is written to the account folder only when it is new or differs
                    // from the stored value, which saves a repository write for every item.
                    if (resItem.Properties.TryGetValue("xmpp-uri", out ProtocolCommands.Property xmpp) && xmpp.PropertyStatus.Status == HttpStatusCode.OK &&
                        (!account.AccountFolder.dataObject.Properties.TryGetValue("xmppUri", out object oldXmppUri) || !xmpp.Value.Equals(oldXmppUri as string)))
                    {
                        account.AccountFolder.dataObject.Properties["xmppUri"] = xmpp.Value;
                        account.ItemRepositories.FolderRepository.ModifyItem(account.AccountFolder.dataObject, "properties");
                    }

                    // A null result means no folder: a missing or failed resourcetype, a
                    // non-collection, a search address book, a principal collection, or a last
                    // segment that cannot be unescaped.
                    Folder serverFolder = ResponseItemToFolder(resItem, responseUri);
                    if (serverFolder == null)
                    {
                        continue;
                    }

                    // Typeless collections named attachments or dropbox are skipped entirely, so
                    // nothing below them is listed either.
                    if ((serverFolder.Name == "attachments" || serverFolder.Name == "dropbox") && serverFolder.Type == 0)
                    {
                        continue;
                    }

                    // The home collection reports on itself: its type and properties update the home folder.
                    if (responseUrl.Equals(folderUrl) || yta)
                    {
                        // Clearing the flag means only the first item is taken as the folder
                        // itself on that server.
                        yta = false;
                        // The self entry updates the home folder only at the top level; in nested
                        // calls it is simply skipped, since the parent call has already added it.
                        // Type bits are ORed, so the home folder keeps its own type, and its local
                        // name and VersionId are copied in rather than the server's.
                        if (parentIndex == 0)
                        {
                            serverFolder.dataObject.Properties["type"] = (long)((int)serverFolder.Type | (int)homeFolder.Type);
                            serverFolder.dataObject.Name = homeFolder.Name;
                            serverFolder.dataObject.VersionId = homeFolder.dataObject.VersionId;
                            UpdateFolder(homeFolder, serverFolder);
                            // The home folder itself is offered as a default candidate that
                            // matches by type.
                            UpdateDefaultPaths(homeFolder.Path, homeFolder.Type, homeFolder.Name, DefaultFolderPriority.MatchByType);
                        }
                        continue;
                    }

                    // A collection reported twice (servers with broken base URIs) is listed once.
                    if (folders.Any(folder => Equals(folder.dataObject.UniqueId, serverFolder.dataObject.UniqueId)))
                    {
                        continue;
                    }

                    // ParentFolderId is 0 for children of the home folder; otherwise it is the
                    // 1-based position of the parent in folders.
                    serverFolder.dataObject.ParentFolderId = (ulong)parentIndex;
                    folders.Add(serverFolder);
                    // The local path is the parent's local path, the home folder's delimiter and
                    // the server segment name, e.g. "Home" + "/" + "work" gives "Home/work".
                    string path = localPath + homeFolder.Delimiter + serverFolder.Name;
                    // Only well-defined home sets and their immediate children, or the children of a
                    // folder named after the user right below the account folder, are default candidates.
                    Folder parent = parentIndex == 0 ? homeFolder : folders[parentIndex - 1];
                    // The home folder counts as a well-defined home set when it is the account
                    // folder itself or carries a rootType property.
                    bool parentIsHome = parentIndex == 0 && (ReferenceEquals(homeFolder, account.AccountFolder) || homeFolder.dataObject.Properties.ContainsKey("rootType"));
                    // A parent named after the user qualifies at the top level when the home
                    // folder sits directly under the account folder, and below that only when the
                    // home folder is the account folder and the parent is one of its top-level
                    // children.
                    bool parentIsUser = parent.Name == account.Credentials?.UserName &&
                        (parentIndex == 0 ? ReferenceEquals(homeFolder.ParentFolder, account.AccountFolder) : ReferenceEquals(homeFolder, account.AccountFolder) && parent.dataObject.ParentFolderId == 0);
                    if (parentIsHome || parentIsUser)
                    {
                        // The server's display name is preferred over the segment name when
                        // matching well-known names such as "Calendar".
                        UpdateDefaultPaths(path, serverFolder.Type, (serverFolder.dataObject.Properties.TryGetValue("displayName", out object displayName) ? displayName as string : null) ?? serverFolder.Name,
                            parentIsHome ? DefaultFolderPriority.MatchByName : DefaultFolderPriority.MatchByUserAndName);
                    }

                    // Plain collections below the requested one are listed further; calendars and
                    // address books only when a nesting option allows it.
                    if (responseUrl.StartsWith(folderUrl) &&
                        ((serverFolder.Type & (FolderType.Contact | FolderType.Event | FolderType.Task | FolderType.Note)) == 0 ||
                        (account.CalDavConfiguration.HackOptions & (HackOptions.NestedCalendars | HackOptions.NestedAddressbooks)) != 0))
                    {
                        // folders.Count is the 1-based index of the folder just added, so its
                        // children point back to it. For example, with two folders already listed,
                        // adding this one makes the count 3, and its children get ParentFolderId
                        // 3, which is folders[2].
                        ListCollections(homeFolder, responseUri, path, folders.Count, folders, cancellationToken);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an unsaved Folder from one response item; its type comes from the resource types
        /// and the calendar component set.
        /// </summary>
        private Folder ResponseItemToFolder(ResponseItem item, Uri itemUri)
        {
            ProtocolCommands.Property res;
            FolderType folderType = (FolderType)0;

            // An item whose resourcetype is absent or did not come back with status 200 is not
            // treated as a folder.
            if (!item.Properties.TryGetValue("resourcetype", out res) || res.PropertyStatus.Status != HttpStatusCode.OK)
            {
                return null;
            }

            List<string> resourceTypes = new List<string>(CalDavXml.GetResourceTypes(res.Value));

            // "collection" is removed as it is checked, and "calendar" and "addressbook" are
            // removed below, so whatever is left counts as a custom type.
            if (!resourceTypes.Remove("collection"))
            {
                return null;
            }

            if (resourceTypes.Contains("searchaddressbook") || resourceTypes.Contains("principal-collection"))
            {
                return null;
            }

            if (resourceTypes.Remove("calendar"))
            {
                // If the component set is missing, or TryGetSupportedCalendarComponents finds no
                // comp element, its out value is 0 and the OR leaves Event | Task.
                if (!item.Properties.TryGetValue("supported-calendar-component-set", out res) ||
                    !TryGetSupportedCalendarComponents(res, (account.CalDavConfiguration.HackOptions & HackOptions.SupportsNotes) != 0, out folderType))
                {
                    folderType |= FolderType.Event | FolderType.Task;
                }
            }

            if (resourceTypes.Remove("addressbook"))
            {
                folderType |= FolderType.Contact;
            }

            string newFolder;
            try
            {
                // use REMOTE path, not local path!
                newFolder = Uri.UnescapeDataString(itemUri.Segments[itemUri.Segments.Length - 1].TrimEnd(new char[] { '/' }));
            }
            catch (UriFormatException)
            {
                // A segment that cannot be unescaped drops the item.
                return null;
            }

            Folder folder = new Folder(folderType, newFolder);
            // The unique id is the absolute URI; the duplicate check in ListCollections compares
            // it, and Create stores ids in the same form.
            folder.dataObject.UniqueId = itemUri.ToString();
            folder.dataObject.VersionId = item.Etag;

            if (resourceTypes.Count > 0)
            {
                // Leftover resource types, e.g. "schedule-inbox", are stored comma-joined.
                folder.dataObject.Properties["customFolderType"] = string.Join(",", resourceTypes.ToArray());
            }

            if (item.Properties.TryGetValue("displayname", out res) && res.PropertyStatus.Status == HttpStatusCode.OK && !string.IsNullOrEmpty(res.Value))
            {
                folder.dataObject.Properties["displayName"] = res.Value;
            }

            if (item.Properties.TryGetValue("calendar-color", out res) && res.PropertyStatus.Status == HttpStatusCode.OK && TryParseColorProperty(res.Value, out Color c))
            {
                // The colour is stored as an ARGB integer.
                folder.dataObject.Properties["color"] = c.ToArgb();
            }

            // The vCard version is only recorded for folders typed as contacts, even when the
            // server sends address data for others.
            if ((folderType & FolderType.Contact) != 0 && item.Properties.TryGetValue("supported-address-data", out res))
            {
                // The highest advertised vCard version is stored as two parts, e.g. "4.0".
                folder.dataObject.Properties["cardVersion"] = GetSupportedCardVersion(res).ToString(2);
            }

            if (item.Properties.TryGetValue("supported-report-set", out res) && IsSyncReportSupported(res))
            {
                // Set when the server's report set includes sync-collection.
                folder.dataObject.Properties["useSyncReport"] = 1;
            }

            if (account.CalDavConfiguration.ReadOnly)
            {
                // Every folder of a read-only account is kept out of reminders.
                folder.dataObject.Flags |= FolderFlags.ExcludeFromReminders;
            }

            return folder;
        }

        /// <summary>
        /// Accepts "#RGB", "#RRGGBB" and "#RRGGBBAA". In the last form alpha comes last.
        /// </summary>
        private static bool TryParseColorProperty(string prefix, out Color newColor)
        {
            // Only strings of length 4, 7 or 9 that start with '#' are parsed. Anything else, e.g.
            // "red" or "#12345", gives default(Color) and false.
            if ((prefix.Length == 7 || prefix.Length == 4 || prefix.Length == 9) && prefix[0] == '#')
            {
                if (prefix.Length == 7)
                {
                    newColor = Color.FromArgb(Convert.ToInt32(prefix.Substring(1, 2), 16), Convert.ToInt32(prefix.Substring(3, 2), 16),
                        Convert.ToInt32(prefix.Substring(5, 2), 16));
                }
                else if (prefix.Length == 9 /* #RRGGBBAA */)
                {
                    // "#11223380" gives alpha 0x80, red 0x11, green 0x22 and blue 0x33.
                    newColor = Color.FromArgb(Convert.ToInt32(prefix.Substring(7, 2), 16), Convert.ToInt32(prefix.Substring(1, 2), 16),
                        Convert.ToInt32(prefix.Substring(3, 2), 16), Convert.ToInt32(prefix.Substring(5, 2), 16));
                }
                else
                {
                    var r = char.ToString(prefix[1]);
                    var g = char.ToString(prefix[2]);
                    var b = char.ToString(prefix[3]);

                    // Each digit is doubled: "#F0A" gives red 0xFF, green 0x00 and blue 0xAA, with
                    // full opacity.
                    newColor = Color.FromArgb(Convert.ToInt32(r + r, 16), Convert.ToInt32(g + g, 16), Convert.ToInt32(b + b, 16));
                }

                return true;
            }

            newColor = default(Color);
            return false;
        }

        /// <summary>
        /// Offers a folder as a candidate default calendar, task list or contact folder. A well-known
        /// display name gets the given priority, any other name only a match by type.
        /// </summary>
        private void UpdateDefaultPaths(string path, FolderType type, string displayName, DefaultFolderPriority priority)
        {

            // A folder with both Event and Task bits is offered for both defaults, and "Calendar"
            // counts as a well-known name for tasks too.
            if ((type & FolderType.Event) != 0)
            {
                account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar,
                    displayName.Equals("Calendar", StringComparison.OrdinalIgnoreCase) || displayName.Equals("Events", StringComparison.OrdinalIgnoreCase) ||
                    displayName.Equals("Home", StringComparison.OrdinalIgnoreCase) ? priority : DefaultFolderPriority.MatchByType, path);
            }

            if ((type & FolderType.Task) != 0)
            {
                account.UpdateDefaultPath(SpecialFolderType.DefaultTasks,
                    displayName.Equals("Calendar", StringComparison.OrdinalIgnoreCase) || displayName.Equals("Tasks", StringComparison.OrdinalIgnoreCase) ? priority : DefaultFolderPriority.MatchByType, path);
            }

            if ((type & FolderType.Contact) != 0)
            {
                account.UpdateDefaultPath(SpecialFolderType.DefaultContacts,
                    displayName.Equals("Contacts", StringComparison.OrdinalIgnoreCase) || displayName.Equals("Addressbook", StringComparison.OrdinalIgnoreCase) ? priority : DefaultFolderPriority.MatchByType, path);
            }
        }

        /// <summary>
        /// Reads the CalDAV component list. Returns false when no "comp" element is found. A comp with
        /// no name means both types. A non-200 status is treated as supporting both. VJOURNAL counts as
        /// notes where the account keeps notes on the server.
        /// </summary>
        private static bool TryGetSupportedCalendarComponents(ProtocolCommands.Property property, bool supportsNotes, out FolderType folderType)
        {
            // A non-200 status returns true with Event | Task, so the caller adds nothing.
            if (property.PropertyStatus.Status != HttpStatusCode.OK)
            {
                folderType = FolderType.Event | FolderType.Task;
                return true;
            }

            XmlReader reader = XmlReader.Create(new StringReader(property.Value), new XmlReaderSettings { IgnoreWhitespace = true });
            bool depFound = false;
            folderType = (FolderType)0;

            try
            {
                // Every caldav comp element anywhere in the value is read, and the types are
                // accumulated.
                while (reader.ReadToFollowing("comp", "urn:ietf:params:xml:ns:caldav"))
                {
                    var attr = reader.GetAttribute("name");
                    depFound = true;

                    if (attr == "VEVENT")
                    {
                        folderType |= FolderType.Event;
                    }
                    else if (attr == "VTODO")
                    {
                        folderType |= FolderType.Task;
                    }
                    else if (attr == "VJOURNAL" && supportsNotes)
                    {
                        folderType |= FolderType.Note;
                    }
                    else if (attr == null)
                    {
                        // A nameless comp sets both types and replaces bits found earlier,
                        // including Note; a later VJOURNAL can add Note back.
                        folderType = FolderType.Event | FolderType.Task;
                    }
                }
            }
            catch (XmlException)
            {
            }
            // Malformed XML ends the scan and keeps what was found so far. The result is true once
            // any comp was seen, even one with an unknown name such as VFREEBUSY alone, which
            // leaves folderType 0.
            return depFound;
        }

        /// <summary>Returns the highest text/vcard version listed, never lower than 3.0.</summary>
        private static Version GetSupportedCardVersion(ProtocolCommands.Property property)
        {
            // 3.0 is returned when the property failed, lists no text/vcard entry, or lists only
            // lower versions.
            var maxVersion = new Version(3, 0);

            if (property.PropertyStatus.Status == HttpStatusCode.OK)
            {
                XmlReader reader = XmlReader.Create(new StringReader(property.Value), new XmlReaderSettings { IgnoreWhitespace = true });
                try
                {
                    while (reader.ReadToFollowing("address-data-type", "urn:ietf:params:xml:ns:carddav"))
                    {
                        if (reader.GetAttribute("content-type") == "text/vcard")
                        {
                            // A missing or malformed version attribute throws one of the caught
                            // exceptions, which ends the scan with the highest version found so
                            // far.
                            var version = new Version(reader.GetAttribute("version"));
                            if (version > maxVersion)
                            {
                                maxVersion = version;
                            }
                        }
                    }
                }
                catch (Exception ex) when (ex is XmlException || ex is FormatException || ex is ArgumentException)
                {
                }
            }

            return maxVersion;
        }

        private static bool IsSyncReportSupported(ProtocolCommands.Property property)
        {
            if (property.PropertyStatus.Status == HttpStatusCode.OK)
            {
                XmlReader reader = XmlReader.Create(new StringReader(property.Value), new XmlReaderSettings { IgnoreWhitespace = true });
                try
                {
                    // True when a DAV: sync-collection element appears anywhere in the report set;
                    // malformed XML gives false.
                    return reader.ReadToFollowing("sync-collection", "DAV:");
                }
                catch (XmlException)
                {
                }
            }

            return false;
        }

        #endregion

        #region Create, patch, delete

        /// <summary>
        /// A folder without a unique id is created on the server (MKCALENDAR, or extended MKCOL for
        /// address books); an existing one gets its display name and colour sent with PROPPATCH.
        /// </summary>
        protected override void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
            // A folder without a unique id has never been created on the server.
            if (folder.dataObject.UniqueId == null)
            {
                Create(uploadContext, folder, cancellationToken);
                return;
            }

            Uri address = Synchronizer.GetFullPath(account, folder);
            List<ProppatchItem> items = new List<ProppatchItem>();
            // Only a string displayName is sent.
            if (folder.dataObject.Properties.TryGetValue("displayName", out object displayName) && displayName is string)
            {
                items.Add(new ProppatchItem("displayname", "DAV:", (string)displayName));
            }
            if (folder.Color.HasValue)
            {
                int color = folder.Color.Value;
                // The low byte of the stored colour goes first, then bits 8–15, then bits 16–23,
                // and alpha is not sent; 0x00112233 becomes "#332211".
                items.Add(new ProppatchItem("calendar-color", "http://apple.com/ns/ical/",
                    '#' + (color & 0xff).ToString("X2") + ((color >> 8) & 0xff).ToString("X2") + ((color >> 16) & 0xff).ToString("X2")));
            }

            // With nothing to patch, no request is sent, but the upload is still committed.
            if (items.Count > 0)
            {
                using (MultiStatusResponse response = (MultiStatusResponse)account.Connector.RunCommand(account, new ProppatchCommand(address, items.ToArray(), null), cancellationToken))
                {
                    // A multistatus or 204 No Content (Exchange) counts as done.
                    if (!response.Success && response.StatusCode != HttpStatusCode.NoContent)
                    {
                        throw new OperationException(account, string.Format(CultureInfo.InvariantCulture,
                            SynchronizerResources.RenameFailedDueToError, string.Empty, folder.DisplayPath, response.StatusMessage, response.StatusCode));
                    }
                }
            }

            uploadContext.Commit();
        }

        private void Create(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
            // The loop repeats only after a rename on a name clash.
            while (true)
            {
                // The URI is recomputed on each pass because SetFolderNameGuid changes the folder
                // name it is built from.
                Uri uri = Synchronizer.GetFullPath(account, folder);
                List<string> supportedCalendarComponents = new List<string>();
                if ((folder.Type & FolderType.Event) != 0)
                {
                    supportedCalendarComponents.Add("VEVENT");
                }
                if ((folder.Type & FolderType.Task) != 0)
                {
                    supportedCalendarComponents.Add("VTODO");
                }
                if ((folder.Type & FolderType.Note) != 0)
                {
                    supportedCalendarComponents.Add("VJOURNAL");
                }

                ICommand command;
                // Contact folders use extended MKCOL with the addressbook resource type, adding
                // the calendar type when any component is wanted; all other folders use MKCALENDAR
                // with the component list.
                if ((folder.Type & FolderType.Contact) != 0)
                {
                    //http://tools.ietf.org/html/rfc6352#section-6.3.1
                    Dictionary<string, string> resourceTypes = new Dictionary<string, string>();
                    resourceTypes.Add("urn:ietf:params:xml:ns:carddav", "addressbook");
                    if (supportedCalendarComponents.Count > 0)
                    {
                        resourceTypes.Add("urn:ietf:params:xml:ns:caldav", "calendar");
                    }
                    command = new MkColCommand(uri, folder.DisplayName, resourceTypes, supportedCalendarComponents);
                }
                else
                {
                    //http://tools.ietf.org/html/rfc4791#section-5.3.1
                    command = new MkCalendarCommand(uri, folder.DisplayName, supportedCalendarComponents);
                }

                // Both commands are read as MkCalendarResponse, which carries the precondition
                // ErrorName checked below.
                using (MkCalendarResponse response = (MkCalendarResponse)account.Connector.RunCommand(account, command, cancellationToken))
                {
                    bool success = response.Success;
                    // The name already exists on the server. A compatible collection is taken over;
                    // otherwise an ordinary folder is renamed to a new GUID and creation is retried.
                    if (!success && response.ErrorName == "resource-must-be-null")
                    {
                        // An existing collection is accepted when it has the types this folder
                        // needs.
                        success = CheckByPropFind(command.Uri, folder.Type, cancellationToken);
                        // Special folders, such as defaults, are never renamed; a clash on them
                        // falls through to the failure report.
                        if (!success && folder.SpecialType == SpecialFolderType.Undefined)
                        {
                            SetFolderNameGuid(folder);
                            continue;
                        }
                    }

                    if (!success)
                    {
                        // The failure is reported through the upload context with the display
                        // name, server message and status code.
                        uploadContext.FailedToCreate(string.Format(CultureInfo.InvariantCulture, SynchronizerResources.CannotCreateFolder,
                            folder.DisplayName, response.StatusMessage, response.StatusCode));
                    }
                }

                // The id is stored in the same absolute URI form that the listing uses, so the
                // next listing matches this folder.
                folder.dataObject.UniqueId = command.Uri.ToString();
                uploadContext.Commit();
                return;
            }
        }

        private static void SetFolderNameGuid(Folder folder)
        {
            // Name is the server segment, so a new GUID gives a new URI on the next attempt.
            string displayName = folder.Name;
            folder.dataObject.Name = Guid.NewGuid().ToString();
            // The original name is saved as displayName only the first time.
            if (!folder.dataObject.Properties.ContainsKey("displayName"))
            {
                folder.dataObject.Properties["displayName"] = displayName;
                // Both the name and the saved display name are written to the repository.
                folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, new[] { "name", "properties" });
            }
            else
            {
                folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "name");
            }
        }

        /// <summary>Whether the collection at the URI is a collection of the folder's type.</summary>
        private bool CheckByPropFind(Uri uri, FolderType folderType, CancellationToken cancellationToken)
        {
            // Depth 0 asks about the target collection alone.
            PropfindCommand command = new PropfindCommand(uri, 0,
                new PropertyDefinition("DAV:", "resourcetype"),
                new PropertyDefinition("DAV:", "supported-calendar-component-set"),
                new PropertyDefinition("DAV:", "displayname"));

            using (MultiStatusResponse response = (MultiStatusResponse)account.Connector.RunCommand(account, command, cancellationToken))
            {
                // Anything other than exactly one item in the reply counts as no match.
                if (response.Items.Count != 1)
                {
                    return false;
                }

                ResponseItem item = response.Items.Values.First();
                if (!item.Properties.TryGetValue("resourcetype", out ProtocolCommands.Property props) || props.PropertyStatus.Status != HttpStatusCode.OK
                    || !item.Properties.ContainsKey("supported-calendar-component-set")
                    || !item.Properties.ContainsKey("displayname"))
                {
                    return false;
                }

                List<string> resourceTypes = new List<string>(CalDavXml.GetResourceTypes(props.Value));
                // A collection is required, plus addressbook for contact folders and calendar for
                // event or task folders; a notes-only folder therefore accepts any collection.
                return resourceTypes.Contains("collection") &&
                    ((folderType & FolderType.Contact) == 0 || resourceTypes.Contains("addressbook")) &&
                    ((folderType & (FolderType.Event | FolderType.Task)) == 0 || resourceTypes.Contains("calendar"));
            }
        }

        /// <summary>
        /// Deletes the collection; a folder that never reached the server is removed locally anyway.
        /// </summary>
        protected override void Delete(IFolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
        {
            // Sends DELETE to the folder's full server path.
            using (DeleteFolderResponse response = (DeleteFolderResponse)account.Connector.RunCommand(account,
                new ProtocolCommands.DeleteFolderCommand(Synchronizer.GetFullPath(account, folder)), cancellationToken))
            {
                // A folder flagged FailedToCreate is committed as deleted even when the server
                // refuses, since it may not exist there.
                if (response.Success || (folder.dataObject.Flags & FolderFlags.FailedToCreate) != 0)
                {
                    deleteContext.Commit();
                }
                else
                {
                    // The local deletion is reverted before the error is raised, so the folder
                    // stays.
                    deleteContext.Revert();
                    throw new OperationException(account, response.StatusMessage);
                }
            }
        }

        #endregion
    }
}
