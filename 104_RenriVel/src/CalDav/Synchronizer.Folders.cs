/*
 * Lists the child collections of one CalDAV/CardDAV folder on the server, or only the folder
 * itself when selfList is set, and reconciles the local folder store with the result. Execute
 * sends a PROPFIND or DASL search and turns each response item into an unsaved Folder through
 * ResponseItemToFolder. It then merges matches into existing local folders with UpdateFolder,
 * inserts unknown subfolders, and deletes local subfolders the server did not report. Matched and
 * inserted folders go through UpdateDefaultPaths to be offered as default calendar, task or
 * contact folders. folderInfo.synchronizeFoldersCommand is cleared on the early returns and in the
 * finally block, and AbortExecution clears it only while it still holds this command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using MailExceptions;
using RenriVel.Accounts;
using RenriVel.CalDav.ProtocolCommands;
using RenriVel.Commands;
using RenriVel.Contacts;
using RenriVel.Imap.Commands;
using RenriVel.Logging;
using RenriVel.Properties;
using RenriVel.Storage.Application;
using RenriVel.Storage.Container;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.UI;
using Folder = RenriVel.Storage.Application.Folder;
using CRUID = RenriVel.CalDav.ContactRepository.UniqueIdFilter;
using ER = RenriVel.Events.Repository;
using CR = RenriVel.Contacts.Repository;
using SRF = RenriVel.Storage.Data.RepositoryFactory;
using System.Drawing;
using SynchronizerResources = RenriVel.Resources.Protocols.CalDav.Synchronizer;
using Resources_base = RenriVel.Resources.Protocols.CalDav_base;
using RenriVel.Storage.Synchronization;

namespace RenriVel.CalDav
{
    partial class Synchronizer : IFolderSynchronizer, IAccessControlSynchronizer
    {
        private partial class SynchronizeFoldersCommand : Command
        {
            /// <summary>
            /// Failed server responses are reported through status rather than thrown; progress
            /// runs from 0 to 100 in steps of 20, 70 and the maximum.
            /// </summary>
            public override void Execute(WorkerStatus status)
            {
                // The processReminders property marks folders that have already had the one-time
                // reminder setup below; its absence means this is the first run for the folder.
                object processReminders;
                if (!folderInfo.Folder.dataObject.Properties.TryGetValue("processReminders", out processReminders))
                {
                    // Walks up from the folder itself through its ancestors; a folder anywhere
                    // under a shared account root gets reminders and to-do tracking switched off.
                    for (Folder f = folderInfo.Folder; f != null; f = f.ParentFolder)
                    {
                        if (f.SpecialType == SpecialFolderType.SharedAccountRoot)
                        {
                            folderInfo.Folder.ExcludeFromReminders = true;
                            folderInfo.Folder.ExcludeFromToDo = true;
                            break;
                        }
                    }

                    // Records the outcome and persists it, so the ancestor walk does not run again
                    // for this folder.
                    folderInfo.Folder.dataObject.Properties.Add("processReminders", folderInfo.Folder.ExcludeFromReminders);
                    SRF.FolderRepository.ModifyItem(folderInfo.Folder.dataObject, "properties");
                }

                StreamWriter logging = synchronizer.account.LoggingStream;
                if (logging != null)
                {
                    logging.WriteLine("SynchronizeFoldersCommand executing on ( " + folderInfo.Folder.Path + ")");
                }

                // Folders still waiting to be created on the server and folders flagged NoSelect
                // are not listed; the command slot is still cleared before returning.
                if ((folderInfo.Actions & SynchronizeActions.CreateFolder) != 0 || (folderInfo.Folder.dataObject.Flags & FolderFlags.NoSelect) != 0)
                {
                    Interlocked.Exchange(ref folderInfo.synchronizeFoldersCommand, null);
                    return;
                }

                // With SRV bootstrap configured, the account folder itself is not listed.
                if (this.synchronizer.Account.CalDavConfiguration.UseSrvBootstrap && folderInfo.Folder.Equals(this.synchronizer.Account.AccountFolder))
                {
                    Interlocked.Exchange(ref folderInfo.synchronizeFoldersCommand, null);
                    return;
                }

                // Unless a nested-collection option is on, calendar, task and address book folders
                // are treated as leaves and their children are not listed; a selfList run still
                // goes ahead so the folder's own properties are refreshed.
                if ((synchronizer.account.CalDavConfiguration.HackOptions & (HackOptions.NestedCalendars | HackOptions.NestedAddressbooks)) == 0
                    && !selfList && (folderInfo.Folder.Type & (FolderType.Contact | FolderType.Event | FolderType.Task)) != 0)
                {
                    Interlocked.Exchange(ref folderInfo.synchronizeFoldersCommand, null);
                    return;
                }

                try
                {
                    status.UpdateStatus(SynchronizerResources.SynchronizingSubfoldersCaption, string.Format(CultureInfo.InvariantCulture,
                        SynchronizerResources.SynchronizingSubfoldersDetail, string.Empty, folderInfo.Folder.DisplayPath));
                    status.Progress = 0;
                    status.ProgressMaximum = 100;

                    if (!selfList)
                    {
                        // Snapshot of the current local children; each entry matched to a server
                        // item is removed from it below, and whatever remains at the end is
                        // deleted from the database.
                        oldLocalSubfolders = new List<IFolder>(SRF.FolderRepository.Find(new QueryDefinition(
                            new FieldQuery("parentFolderId", folderInfo.Folder.dataObject.Oid))));
                    }

                    Uri requestUri = GetFullPath(synchronizer.account, folderInfo.Folder);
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

                    // When AvoidSupportedReportSet is set, supported-report-set is not requested,
                    // so useSyncReport is never stored for the folders built from this listing.
                    if ((synchronizer.account.CalDavConfiguration.HackOptions & HackOptions.AvoidSupportedReportSet) == 0)
                    {
                        props.Add(new PropertyDefinition("DAV:", "supported-report-set"));
                    }

                    ICommand listCommand;
                    // DASL search is used only for child listings, with depth 1; otherwise
                    // PROPFIND runs with depth 0 for selfList (the folder alone) or depth 1 (the
                    // folder and its direct children).
                    if ((synchronizer.account.CalDavConfiguration.DavOptions & DavOptions.DaslBasicSearch) != 0 && !selfList)
                    {
                        listCommand = new SearchCollectionsCommand(requestUri, 1, props.ToArray());
                    }
                    else
                    {
                        listCommand = new PropfindCommand(requestUri, selfList ? 0 : 1, props.ToArray());
                    }

                    // The result is cast with as, so a response that is not a MultiStatusResponse
                    // comes back as null.
                    MultiStatusResponse response = synchronizer.account.Connector.RunCommand(synchronizer.Account, listCommand, CancellationToken) as MultiStatusResponse;
                    try
                    {
                        // When the Server header starts with YTS/, the first item that reaches the
                        // match below is taken as the requested folder whatever its URL, and the
                        // flag is then cleared.
                        bool yta = response.Server.StartsWith("YTS/");
                        if (response.Success)
                        {
                            status.Progress = 20;

                            foreach (ResponseItem resItem in response.Items.Values)
                            {
                                // Item URIs may be relative, so they are resolved against the
                                // request URI.
                                Uri responseUri = new Uri(listCommand.Uri, resItem.Uri);
                                IFolder virtualFolder = null;
                                string responseUrl = responseUri.ToString();
                                string folderUrl = requestUri.ToString();

                                if (!responseUrl.EndsWith("/"))
                                {
                                    responseUrl += "/";
                                }

                                if (!folderUrl.EndsWith("/"))
                                {
                                    folderUrl += "/";
                                }

                                // Items outside the requested collection are ignored unless the
                                // BrokenBaseUris option is set.
                                if (!responseUrl.StartsWith(folderUrl) && (synchronizer.account.CalDavConfiguration.HackOptions & HackOptions.BrokenBaseUris) == 0)
                                {
                                    continue;
                                }

                                // Null means the item is not a usable collection.
                                Folder serverFolder = ResponseItemToFolder(resItem, responseUri);

                                if (serverFolder == null)
                                {
                                    continue;
                                }

                                // Plain collections (type 0) named attachments or dropbox are
                                // skipped; other plain collections are kept.
                                if ((serverFolder.Name == "attachments" || serverFolder.Name == "dropbox") && serverFolder.Type == 0)
                                {
                                    continue;
                                }

                                // The item for the requested URL itself, compared without trailing
                                // slashes, updates the current folder instead of becoming a child.
                                if (responseUri.ToString().TrimEnd(new char[] { '/' }).Equals(requestUri.ToString().TrimEnd(new char[] { '/' })) || yta)
                                {
                                    virtualFolder = folderInfo.Folder.dataObject;
                                    yta = false;
                                }
                                else if (!this.selfList)
                                {
                                    // Other items are matched to existing children by their
                                    // oldName property when present, else by name, ignoring case;
                                    // a local folder named Work matches a server collection whose
                                    // last segment is work.
                                    virtualFolder = oldLocalSubfolders.Find(folder =>
                                    {
                                        object oldName;
                                        if (!folder.Properties.TryGetValue("oldName", out oldName))
                                        {
                                            oldName = folder.Name;
                                        }

                                        return string.Compare(oldName.ToString(), serverFolder.Name, StringComparison.InvariantCultureIgnoreCase) == 0;
                                    });
                                }

                                if (virtualFolder != null)
                                {
                                    Folder f = Folder.GetFolderObjectByOid(virtualFolder.Oid);
                                    if (f != null)
                                    {
                                        // Type bits already on the local folder are OR-ed into the
                                        // server type, so a sync never drops one: local Contact
                                        // plus server Event gives Contact and Event. The value is
                                        // stored as a long, hence the casts.
                                        serverFolder.dataObject.Properties["type"] = (long)((int)(long)serverFolder.dataObject.Properties["type"] | (int)f.Type);

                                        UpdateFolder(f, serverFolder);
                                    }

                                    Folder f2 = Folder.GetFolderObjectByOid(virtualFolder.Oid);
                                    if (f2 != null)
                                    {
                                        UpdateDefaultPaths(f2);
                                    }
                                }

                                // Only child items of a child listing are kept from deletion or
                                // inserted; the requested folder itself is neither.
                                if (!this.selfList && !responseUri.ToString().TrimEnd(new char[] { '/' }).Equals(requestUri.ToString().TrimEnd(new char[] { '/' })))
                                {
                                    if (virtualFolder != null)
                                    {
                                        // Taking the match out of the snapshot keeps it from being
                                        // deleted at the end of the run.
                                        oldLocalSubfolders.Remove(virtualFolder);

                                        FolderInfo oldFolderInfo = GetFolderInfo(virtualFolder.Path);
                                        // The folder exists on the server, so any pending create
                                        // command for it is aborted and its CreateFolder action
                                        // cleared, taking commandsLock before folderLock.
                                        lock (oldFolderInfo.commandsLock)
                                        {
                                            synchronizer.AbortCommand(ref oldFolderInfo.createFolderCommand, true);

                                            lock (oldFolderInfo.folderLock)
                                            {
                                                oldFolderInfo.Actions &= ~SynchronizeActions.CreateFolder;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // New event folders for which the server sent no color get
                                        // a default chosen from their name.
                                        if ((serverFolder.Type & FolderType.Event) != 0 && !serverFolder.dataObject.Properties.ContainsKey("color"))
                                        {
                                            serverFolder.Color = ColorPreset.GetPseudoRandomDefault(serverFolder.Name).BaseColor;
                                        }

                                        // Lock order here is the folder's instanceLock, then
                                        // folderLock.
                                        lock (folderInfo.Folder.instanceLock)
                                        {
                                            lock (folderInfo.folderLock)
                                            {
                                                // If a local folder already has this exact path,
                                                // Execute returns at once; the finally block still
                                                // runs, but later items, the xmpp-uri check and the
                                                // removal of stale subfolders are skipped for this
                                                // run.
                                                if (SRF.FolderRepository.GetCount(new QueryDefinition(new FieldQuery(
                                                    "path", folderInfo.Folder.Path + folderInfo.Folder.Delimiter + serverFolder.Name))) > 0)
                                                {
                                                    return;
                                                }

                                                // The new folder is attached under the current
                                                // folder before it is inserted.
                                                serverFolder.dataObject.ParentFolderId = folderInfo.Folder.dataObject.Oid;
                                                try
                                                {
                                                    // The last object returned by Add replaces
                                                    // dataObject, so UpdateDefaultPaths works on what
                                                    // Add returned.
                                                    foreach (IFolder f in SRF.FolderRepository.Add(serverFolder.dataObject))
                                                    {
                                                        serverFolder.dataObject = f;
                                                    }
                                                }
                                                catch (System.Data.SQLite.SQLiteException e)
                                                {
                                                    // SQLite result code 19 is a constraint violation;
                                                    // it is reported as a folder that differs only in
                                                    // letter casing, and the loop moves on to the next
                                                    // item. Any other SQLite error is rethrown.
                                                    if (e.ErrorCode == 19)
                                                    {
                                                        status.ReportException(new OperationException(synchronizer.Account, string.Format(
                                                            Resources_base.SynchronizeFoldersCommand_Execute_Subfolder_synchronization_for_folder___0___failed_because_there_is_already_a_folder___1____but_with_different_letter_casing, folderInfo.Folder.DisplayName, serverFolder.Name)));
                                                        continue;
                                                    }

                                                    throw;
                                                }
                                            }

                                            UpdateDefaultPaths(serverFolder);
                                        }
                                    }
                                }

                                Property prop;
                                // A reported xmpp-uri is stored on the account folder, written
                                // only when it differs from the value already there.
                                if (resItem.Properties.TryGetValue("xmpp-uri", out prop) && (int)prop.PropertyStatus.Status == 200)
                                {
                                    string uri = prop.Value;
                                    object oldXmppUri;

                                    if (!this.synchronizer.account.AccountFolder.dataObject.Properties.TryGetValue("xmppUri", out oldXmppUri) ||
                                        !uri.Equals(oldXmppUri as string))
                                    {
                                        synchronizer.account.AccountFolder.dataObject.Properties["xmppUri"] = uri;
                                        SRF.FolderRepository.ModifyItem(this.synchronizer.account.AccountFolder.dataObject, "properties");
                                    }
                                }
                            }

                            status.Progress = 70;

                            if (!selfList)
                            {
                                // Stale children are removed under foldersToResynchronize and then
                                // folderLock, and foldersSynchronized is set in the same critical
                                // section.
                                lock (synchronizer.foldersToResynchronize)
                                {
                                    lock (folderInfo.folderLock)
                                    {
                                        folderInfo.foldersSynchronized = true;

                                        // Every child still in the snapshot matched no server item
                                        // and is deleted from the database.
                                        foreach (IFolder folder in oldLocalSubfolders)
                                        {
                                            synchronizer.RemoveFolderFromDb(folder, AccountUtils.RemoveFolderFlags.Default);
                                        }
                                    }
                                }
                            }
                        }
                        else if ((int)response.StatusCode == 403 && this.synchronizer.Account.BindingAccount is CalDavAccount)
                        {
                            synchronizer.RemoveFolderFromDb(folderInfo.Folder.dataObject, AccountUtils.RemoveFolderFlags.IgnoreActions);
                        }
                        else if (response.StatusMessage != "User does not have a Calendar account.")
                        {
                            status.ReportException(new OperationException(synchronizer.Account, string.Format(SynchronizerResources.SubfolderSynchronizationForFolder,
                                folderInfo.Folder.DisplayName, response.StatusMessage)));
                        }
                    }
                    finally
                    {
                        // The response is disposed whichever branch ran above.
                        if (response != null)
                        {
                            response.Dispose();
                        }
                    }
                }
                finally
                {
                    // Progress is completed and the command slot cleared even when the listing
                    // failed or threw.
                    status.Progress = status.ProgressMaximum;
                    Interlocked.Exchange(ref folderInfo.synchronizeFoldersCommand, null);
                }

                status.Detail = RenriVel.Resources.Commands.Done;

                if (logging != null)
                {
                    logging.WriteLine("SynchronizeFoldersCommand finished on ( " + folderInfo.Folder.Path + ")");
                }
            }

            /// <summary>
            /// Copies onto the local folder every server property that is missing locally or has a
            /// different value; a null server value removes the key instead. Keys present only
            /// locally are kept, and the folder is written once, only if something changed.
            /// </summary>
            private static void UpdateFolder(Folder localFolder, Folder serverFolder)
            {
                bool changed = false;
                foreach (KeyValuePair<string, object> prop in serverFolder.dataObject.Properties)
                {
                    object localValue;

                    if (!localFolder.dataObject.Properties.TryGetValue(prop.Key, out localValue) || !object.Equals(prop.Value, localValue))
                    {
                        if (prop.Value != null)
                        {
                            localFolder.dataObject.Properties[prop.Key] = prop.Value;
                        }
                        else
                        {
                            localFolder.dataObject.Properties.Remove(prop.Key);
                        }

                        changed = true;
                    }
                }

                if (changed)
                {
                    SRF.FolderRepository.ModifyItem(localFolder.dataObject, "properties");
                }
            }

            /// <summary>
            /// Builds an unsaved Folder from one multistatus item, or returns null when
            /// resourcetype is absent or not 200, lacks collection, marks a search address book or
            /// principal collection, or the name cannot be unescaped.
            /// </summary>
            private Folder ResponseItemToFolder(ResponseItem item, Uri itemUri)
            {
                Property res;
                FolderType folderType = (FolderType)0;

                if (!item.Properties.TryGetValue("resourcetype", out res) || (int)res.PropertyStatus.Status != 200)
                {
                    return null;
                }

                List<string> resourceTypes = new List<string>(CalDavXml.GetResourceTypes(res.Value));

                // Remove doubles as the test and leaves only the not-yet-handled resource types in
                // the list.
                if (!resourceTypes.Remove("collection"))
                {
                    return null;
                }

                if (resourceTypes.Contains("searchaddressbook") || resourceTypes.Contains("principal-collection"))
                {
                    return null;
                }

                // For calendars the type comes from supported-calendar-component-set; if that
                // property is absent or holds no comp element, the folder is taken to hold both
                // events and tasks.
                if (resourceTypes.Remove("calendar"))
                {
                    if (item.Properties.TryGetValue("supported-calendar-component-set", out res))
                    {
                        if (!TryGetSupportedCalendarComponents(res, out folderType))
                        {
                            folderType |= FolderType.Event | FolderType.Task;
                        }
                    }
                    else
                    {
                        folderType |= FolderType.Event | FolderType.Task;
                    }
                }

                // A collection can be both a calendar and an address book; the type bits combine.
                if (resourceTypes.Remove("addressbook"))
                {
                    folderType |= FolderType.Contact;
                }

                // The name is the unescaped last URI segment, so /dav/Work%20Cal/ gives Work Cal.
                string newFolder;
                try
                {
                    // use REMOTE path, not local path!
                    newFolder = Uri.UnescapeDataString(itemUri.Segments[itemUri.Segments.Length - 1].TrimEnd(new char[] { '/' }));
                }
                catch (UriFormatException)
                {
                    return null;
                }

                Folder folder = new Folder(folderType, newFolder);
                // The full item URI serves as the folder's unique id.
                folder.dataObject.UniqueId = itemUri.ToString();

                // Resource types not recognized above are kept, comma-separated, under
                // customFolderType.
                if (resourceTypes.Count > 0)
                {
                    folder.dataObject.Properties["customFolderType"] = string.Join(",", resourceTypes.ToArray());
                }

                if (item.Properties.TryGetValue("displayname", out res) && (int)res.PropertyStatus.Status == 200 && !string.IsNullOrEmpty(res.Value))
                {
                    folder.dataObject.Properties["displayName"] = res.Value;
                }

                Color c;
                // calendar-color is stored as an ARGB integer only when it parses.
                if (item.Properties.TryGetValue("calendar-color", out res) && (int)res.PropertyStatus.Status == 200 && TryParseColorProperty(res.Value, out c))
                {
                    folder.dataObject.Properties["color"] = c.ToArgb();
                }

                if ((folderType & FolderType.Contact) != 0 && item.Properties.TryGetValue("supported-address-data", out res))
                {
                    // cardVersion holds a two-part version string such as 3.0 or 4.0.
                    folder.dataObject.Properties["cardVersion"] = GetSupportedCardVersion(res).ToString(2);
                }

                if (item.Properties.TryGetValue("supported-report-set", out res) && IsSyncReportSupported(res))
                {
                    folder.dataObject.Properties["useSyncReport"] = 1;
                }

                // On read-only configurations every folder built here gets the
                // ExcludeFromReminders flag.
                if (synchronizer.account.CalDavConfiguration.ReadOnly)
                {
                    folder.dataObject.Flags |= FolderFlags.ExcludeFromReminders;
                }

                return folder;
            }

            /// <summary>
            /// Accepts #RRGGBB, #RGB and #RRGGBBAA; any other length or a missing # gives false and
            /// the default Color. Characters that are not hex digits make Convert.ToInt32 throw
            /// instead of returning false.
            /// </summary>
            private bool TryParseColorProperty(object newValue, out Color newColor)
            {
                string prefix = newValue as string;
                if ((prefix.Length == 7 || prefix.Length == 4 || prefix.Length == 9) && prefix[0] == '#')
                {
                    if (prefix.Length == 7)
                    {
                        newColor = Color.FromArgb(Convert.ToInt32(prefix.Substring(1, 2), 16), Convert.ToInt32(prefix.Substring(3, 2), 16),
                            Convert.ToInt32(prefix.Substring(5, 2), 16));
                    }
                    else if (prefix.Length == 9 /* #RRGGBBAA */)
                    {
                        // Alpha comes last in the text but first for FromArgb: #11223380 gives A
                        // 0x80, R 0x11, G 0x22, B 0x33.
                        newColor = Color.FromArgb(Convert.ToInt32(prefix.Substring(7, 2), 16), Convert.ToInt32(prefix.Substring(1, 2), 16),
                            Convert.ToInt32(prefix.Substring(3, 2), 16), Convert.ToInt32(prefix.Substring(5, 2), 16));
                    }
                    else
                    {
                        // The short form doubles each digit: #f80 becomes ff, 88, 00.
                        var r = char.ToString(prefix[1]);
                        var g = char.ToString(prefix[2]);
                        var b = char.ToString(prefix[3]);

                        newColor = Color.FromArgb(Convert.ToInt32(r + r, 16), Convert.ToInt32(g + g, 16), Convert.ToInt32(b + b, 16));
                    }

                    return true;
                }

                newColor = default(Color);
                return false;
            }

            /// <summary>
            /// Offers the folder to the account as default calendar, tasks or contacts folder
            /// through UpdateDefaultPath, with a priority that depends on where the folder sits and
            /// what it is called.
            /// </summary>
            private void UpdateDefaultPaths(Folder folder)
            {
                var parentFolder = synchronizer.Account.AccountFolder;

                if (folder == parentFolder) // discovered through bootstrap
                {
                    // The account folder itself is offered with MatchByType for each type it
                    // holds.
                    if ((folder.Type & FolderType.Event) != 0)
                    {
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, DefaultFolderPriority.MatchByType, folder.Path);
                    }
                    if ((folder.Type & FolderType.Task) != 0)
                    {
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultTasks, DefaultFolderPriority.MatchByType, folder.Path);
                    }
                    if ((folder.Type & FolderType.Contact) != 0)
                    {
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultContacts, DefaultFolderPriority.MatchByType, folder.Path);
                    }
                    return;
                }

                DefaultFolderPriority priority;

                // only recognize well-defined homesets or immediate children of well-known base urls
                if (folder.ParentFolder == parentFolder || folder.ParentFolder.dataObject.Properties.ContainsKey("rootType"))
                {
                    // Children of the account folder, or of a folder carrying a rootType property,
                    // get MatchByName when their name qualifies.
                    priority = DefaultFolderPriority.MatchByName;
                }
                else if (folder.ParentFolder.ParentFolder == parentFolder && synchronizer.account.Configuration.Username == folder.ParentFolder.Name)
                {
                    // Grandchildren reached through a folder named after the configured username
                    // get MatchByUserAndName.
                    priority = DefaultFolderPriority.MatchByUserAndName;
                }
                else
                {
                    // Folders deeper or elsewhere are not offered at all.
                    return;
                }

                object value;
                string displayName;
                // The displayname property is used when present, else the folder name.
                if (!folder.dataObject.Properties.TryGetValue("displayname", out value))
                {
                    displayName = folder.Name;
                }
                else
                {
                    displayName = (string)value;
                }

                if ((folder.Type & FolderType.Event) != 0)
                {
                    // Calendar, Events or Home in any case use the position-based priority; any
                    // other event folder is still offered with MatchByType.
                    if (displayName.Equals("Calendar", StringComparison.OrdinalIgnoreCase) ||
                        displayName.Equals("Events", StringComparison.OrdinalIgnoreCase) || 
                        displayName.Equals("Home", StringComparison.OrdinalIgnoreCase))
                    {
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, priority, folder.Path);
                    }
                    else
                    {
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, DefaultFolderPriority.MatchByType, folder.Path);
                    }
                }

                if ((folder.Type & FolderType.Task) != 0)
                {
                    // For tasks, the qualifying names are Calendar and Tasks.
                    if (displayName.Equals("Calendar", StringComparison.OrdinalIgnoreCase) || displayName.Equals("Tasks", StringComparison.OrdinalIgnoreCase))
                    {
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultTasks, priority, folder.Path);
                    }
                    else
                    {
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultTasks, DefaultFolderPriority.MatchByType, folder.Path);
                    }
                }

                if ((folder.Type & FolderType.Contact) != 0)
                {
                    // For contacts, the qualifying names are Contacts and Addressbook.
                    if (displayName.Equals("Contacts", StringComparison.OrdinalIgnoreCase) || displayName.Equals("Addressbook", StringComparison.OrdinalIgnoreCase))
                    {
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultContacts, priority, folder.Path);
                    }
                    else
                    {
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultContacts, DefaultFolderPriority.MatchByType, folder.Path);
                    }
                }
            }

            private bool TryGetSupportedCalendarComponents(Property property, out FolderType folderType)
            {
                // A non-200 status means the set was not reported, so both events and tasks are
                // assumed and true is returned.
                if ((int)property.PropertyStatus.Status == 200)
                {
                    var settings = new XmlReaderSettings { IgnoreWhitespace = true };
                    XmlReader reader = XmlReader.Create(new StringReader(property.Value), settings);

                    bool depFound = false;
                    folderType = (FolderType)0;

                    try
                    {
                        // Each comp element in the CalDAV namespace sets depFound: VEVENT adds
                        // Event, VTODO adds Task, a comp without a name means both, and any other
                        // name adds nothing. A set listing only VJOURNAL therefore returns true
                        // with type 0.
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
                            else if (attr == null)
                            {
                                folderType = FolderType.Event | FolderType.Task;
                            }
                        }
                    }
                    catch
                    {
                    }
                    // XML errors are swallowed and keep the bits gathered so far; false means no
                    // comp element was seen, which makes the caller assume events and tasks.
                    return depFound;
                }
                else
                {
                    folderType = FolderType.Event | FolderType.Task;
                    return true;
                }
            }

            /// <summary>
            /// Returns the highest text/vcard version listed, never below 3.0: entries 3.0 and 4.0
            /// give 4.0. A non-200 status keeps 3.0, and a parse error keeps the maximum found
            /// before it.
            /// </summary>
            private Version GetSupportedCardVersion(Property property)
            {
                var maxVersion = new Version(3, 0);

                if ((int)property.PropertyStatus.Status == 200)
                {
                    var settings = new XmlReaderSettings { IgnoreWhitespace = true };
                    XmlReader reader = XmlReader.Create(new StringReader(property.Value), settings);

                    try
                    {
                        while (reader.ReadToFollowing("address-data-type", "urn:ietf:params:xml:ns:carddav"))
                        {
                            if (reader.GetAttribute("content-type") == "text/vcard")
                            {
                                var version = new Version(reader.GetAttribute("version"));
                                if (version > maxVersion)
                                {
                                    maxVersion = version;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return maxVersion;
            }

            /// <summary>
            /// True when a DAV: sync-collection element appears anywhere in the property value; a
            /// non-200 status or malformed XML gives false.
            /// </summary>
            private bool IsSyncReportSupported(Property property)
            {
                if ((int)property.PropertyStatus.Status == 200)
                {
                    var settings = new XmlReaderSettings { IgnoreWhitespace = true };
                    XmlReader reader = XmlReader.Create(new StringReader(property.Value), settings);

                    try
                    {
                        if (reader.ReadToFollowing("sync-collection", "DAV:"))
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }

                return false;
            }

            public override void AbortExecution(bool inProgress)
            {
                // CompareExchange clears the slot only while it still holds this command, so a
                // different command already stored there is left in place.
                Interlocked.CompareExchange(ref folderInfo.synchronizeFoldersCommand, null, this);
                base.AbortExecution(inProgress);
            }
        }
    }
}
