/*
 * Discovers the account's DAV principal and reads its properties during bootstrap, storing the
 * results in the account's CalDAV configuration and creating internal folders for the schedule
 * inbox and the home sets. UpdatePrincipalUri must run before UpdatePrincipalProperties, which
 * reads PrincipalUri and on a 404 clears it and calls UpdatePrincipalUri again.
 * UpdateDefaultCalendar depends on ScheduleInboxUri, which UpdatePrincipalProperties fills in.
 * RenameFolderCommand pushes a local folder rename to the server and rolls it back on failure.
 * ItemSynchronizer is the per-item-type base that walks a folder tree and queues copy and upload
 * commands.
 */
namespace RenriVel.CalDav
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;
    using RenriVel.AccessControl;
    using RenriVel.Accounts;
    using RenriVel.Collections;
    using RenriVel.CommandQueue;
    using RenriVel.Commands;
    using RenriVel.Connectors;
    using RenriVel.CrossPlatform.Sql;
    using RenriVel.Extensions;
    using RenriVel.ICalCard.Components;
    using RenriVel.CalDav.ProtocolCommands;
    using RenriVel.Storage;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Data;
    using RenriVel.Storage.Fts;
    using RenriVel.Storage.Mail;
    using RenriVel.Storage.Notes;
    using RenriVel.Storage.Query;
    using RenriVel.Storage.Synchronization;
    using Encoding = RenriVel.Mime.Encoding;

    internal partial class Synchronizer : IFolderSynchronizer, IAccessControlSynchronizer
    {
        private partial class BootstrapCommand : Command
        {
            /// <summary>
            /// Sets PrincipalUri from a depth-0 PROPFIND on baseUri. The response resource itself
            /// is taken as the principal when its resourcetype is principal or
            /// principal-collection, or when it carries a principal property; only otherwise is the
            /// current-user-principal href used. If nothing is found and the server header matches
            /// the prefix tested below, DAV:owner is asked for as a last resort. A change in
            /// UseSrvBootstrap between entry and exit wipes stored account data.
            /// </summary>
            private void UpdatePrincipalUri(Uri baseUri)
            {
                ICalDavAccountConfiguration accountConfiguration = synchronizer.account.CalDavConfiguration;
                // Captured before any change so the check at the end can detect a switch of
                // bootstrap mode made by this call.
                bool useSrvBootstrap = accountConfiguration.UseSrvBootstrap;

                bool foundPrincipalInSetupResponse = false;
                bool kerio = false;
                var properties = new List<PropertyDefinition>();
                properties.Add(new PropertyDefinition("DAV:", "current-user-principal"));
                // resourcetype is requested only when baseUri could itself be a principal. A
                // well-known path or the bare root "/" skips it, while a path such as
                // "/dav/principals/user/" includes it.
                if (!baseUri.AbsolutePath.StartsWith("/.well-known/") && baseUri.AbsolutePath != "/")
                    properties.Add(new PropertyDefinition("DAV:", "resourcetype"));
                var command = new PropfindCommand(baseUri, 0, properties.ToArray());
                using (MultiStatusResponse multiStatusResponse = synchronizer.account.Connector.RunCommand(synchronizer.Account, command, CancellationToken) as MultiStatusResponse)
                {
                    if (multiStatusResponse.Success)
                    {
                        ResponseItem item;
                        // Prefers the item keyed by the URI that actually answered, then falls
                        // back to the first item of any kind. With no items, nothing is read and
                        // PrincipalUri keeps its current value.
                        if (multiStatusResponse.Items.TryGetValue(multiStatusResponse.ResponseUri.ToString(), out item) ||
                            (item = multiStatusResponse.Items.Values.FirstOrDefault()) != null)
                        {
                            Property property;
                            if (item.Properties.TryGetValue("resourcetype", out property) &&
                                property.PropertyStatus.Status == 200)
                            {
                                string[] resourceTypes = CalDavXml.GetResourceTypes(property.Value);
                                if (Array.Find(resourceTypes, (resourceType) => (resourceType == "principal" || resourceType == "principal-collection")) != null)
                                {
                                    // item.Uri is resolved against the response URI, so a relative
                                    // href becomes absolute before it is stored.
                                    accountConfiguration.PrincipalUri = new Uri(multiStatusResponse.ResponseUri, item.Uri).OriginalString;
                                    accountConfiguration.UseSrvBootstrap = true;
                                    foundPrincipalInSetupResponse = true;
                                }
                            }
                            if (item.Properties.TryGetValue("principal", out property) &&
                                property.PropertyStatus.Status == 200)
                            {
                                accountConfiguration.PrincipalUri = new Uri(multiStatusResponse.ResponseUri, item.Uri).OriginalString;
                                accountConfiguration.UseSrvBootstrap = true;
                                foundPrincipalInSetupResponse = true;
                            }
                            // current-user-principal only counts when the queried resource was not
                            // itself recognised as the principal, so a direct hit always wins.
                            if (!foundPrincipalInSetupResponse &&
                                item.Properties.TryGetValue("current-user-principal", out property) &&
                                property.PropertyStatus.Status == 200)
                            {
                                string hrefValue = CalDavXml.GetHrefValue(property.Value);
                                Uri uri;
                                if (hrefValue != null && Uri.TryCreate(hrefValue, UriKind.RelativeOrAbsolute, out uri))
                                {
                                    accountConfiguration.PrincipalUri = new Uri(multiStatusResponse.ResponseUri, uri).OriginalString;
                                    // Here UseSrvBootstrap is turned on only for well-known or
                                    // root bases. For any other base it keeps its current value.
                                    if (baseUri.AbsolutePath.StartsWith("/.well-known/") || baseUri.AbsolutePath == "/")
                                        accountConfiguration.UseSrvBootstrap = true;
                                }
                            }
                        }
                    }
                    // Read outside the Success check, so the header test runs even when the
                    // PROPFIND failed.
                    kerio = multiStatusResponse.Server.StartsWith("Kerio ", StringComparison.OrdinalIgnoreCase);
                }

                // Fallback for servers whose Server header starts with the tested prefix. It runs
                // only while PrincipalUri is still null after the first request.
                if (kerio && accountConfiguration.PrincipalUri == null)
                {
                    command = new PropfindCommand(baseUri, 0, new PropertyDefinition("DAV:", "owner"));
                    using (MultiStatusResponse multiStatusResponse = synchronizer.account.Connector.RunCommand(synchronizer.Account, command, CancellationToken) as MultiStatusResponse)
                    {
                        // Unlike the first request, the item is looked up only by baseUri's exact
                        // string, with no first-item fallback.
                        if (multiStatusResponse.Success && multiStatusResponse.Items.TryGetValue(baseUri.ToString(), out var item))
                        {
                            if (item.Properties.TryGetValue("owner", out var property) &&
                                property.PropertyStatus.Status == 200)
                            {
                                string hrefValue = CalDavXml.GetHrefValue(property.Value);
                                Uri uri;
                                if (hrefValue != null && Uri.TryCreate(hrefValue, UriKind.RelativeOrAbsolute, out uri))
                                {
                                    accountConfiguration.PrincipalUri = new Uri(multiStatusResponse.ResponseUri, uri).OriginalString;
                                }
                            }
                        }
                    }
                }

                // Folder layout depends on the bootstrap mode, so a mode switch deletes the
                // account's stored data. Emptying HomeSet makes UpdatePrincipalProperties recreate
                // home-set folders, because it only does so when HomeSet has length 0.
                if (useSrvBootstrap != accountConfiguration.UseSrvBootstrap)
                {
                    AccountUtils.DeleteAccountData(synchronizer.account.AccountFolder, false);
                    accountConfiguration.HomeSet = new string[0];
                }
            }

            /// <summary>
            /// Fetches the principal's properties and hands the single response item to the
            /// overload below. With a known PrincipalUri it sends a depth-0 PROPFIND there; without
            /// one it sends a principal-match request at baseUri. A 403 on a delegated account
            /// removes that account's data, takes it offline and aborts. A 404 rediscovers the
            /// principal once: the recursive call passes false, so a second 404 cannot recurse
            /// again.
            /// </summary>
            private void UpdatePrincipalProperties(Uri baseUri, bool retryOnNotFound)
            {
                ICalDavAccountConfiguration accountConfiguration = synchronizer.account.CalDavConfiguration;
                // Mixes standard DAV, CalDAV and CardDAV properties with non-standard
                // default-folder ones. A property the server lacks comes back with a non-200
                // status, which the overload ignores.
                var properties = new List<PropertyDefinition>() {
                    new PropertyDefinition("DAV:", "displayname"),
                    new PropertyDefinition("urn:ietf:params:xml:ns:caldav", "schedule-inbox-URL"),
                    new PropertyDefinition("urn:ietf:params:xml:ns:caldav", "schedule-outbox-URL"),
                    new PropertyDefinition("urn:ietf:params:xml:ns:caldav", "calendar-user-address-set"),
                    new PropertyDefinition("http://icewarp.com/ns/", "default-calendar-URL"),
                    new PropertyDefinition("http://icewarp.com/ns/", "default-tasks-URL"),
                    new PropertyDefinition("http://icewarp.com/ns/", "default-contacts-URL"),
                    new PropertyDefinition("urn:ietf:params:xml:ns:caldav", "calendar-home-set"),
                    new PropertyDefinition("urn:ietf:params:xml:ns:carddav", "addressbook-home-set")
                };
                ICommand command;
                ResponseItem item = null;
                Uri principalBaseUri;
                if (accountConfiguration.PrincipalUri != null)
                {
                    principalBaseUri = GetAbsolutePath(synchronizer.account, accountConfiguration.PrincipalUri);
                    command = new PropfindCommand(principalBaseUri, 0, properties.ToArray());
                    using (MultiStatusResponse multiStatusResponse = synchronizer.account.Connector.RunCommand(synchronizer.Account, command, CancellationToken) as MultiStatusResponse)
                    {
                        // Forbidden is handled this way only when the binding account is itself a
                        // CalDavAccount. Any other account falls through to the checks below.
                        if (multiStatusResponse.StatusCode == System.Net.HttpStatusCode.Forbidden && synchronizer.Account.BindingAccount is CalDavAccount)
                        {
                            // The exception stops the whole bootstrap after the delegated data is
                            // removed and the account is set offline.
                            AccountUtils.DeleteAccountData(synchronizer.Account.GetHomeSet(FolderType.Root).First(), false);
                            synchronizer.Account.ChangeOnlineStateAsync(false, OfflineReason.ConfigurationChanged);
                            throw new MailExceptions.AbortedException("Removed delegated account");
                        }
                        if (multiStatusResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
                        {
                            // Without retryOnNotFound, a 404 is not special-cased. The response
                            // goes on to the Success and count check below.
                            if (retryOnNotFound)
                            {
                                // Clearing PrincipalUri first matters: it allows
                                // UpdatePrincipalUri's fallback paths, and it makes the retried
                                // call use the newly discovered URI.
                                accountConfiguration.PrincipalUri = null;
                                principalBaseUri = null;
                                UpdatePrincipalUri(baseUri);
                                UpdatePrincipalProperties(baseUri, false);
                                return;
                            }
                        }

                        // Exactly one response item is required. Zero or several leave the
                        // configuration untouched.
                        if (!multiStatusResponse.Success || multiStatusResponse.Items.Count != 1)
                            return;
                        // With the count fixed at one, this loop just picks out that single item.
                        foreach (ResponseItem responseItem in multiStatusResponse.Items.Values)
                            item = responseItem;

                        // The server-type flag tells the overload to accept schedule URLs sent as
                        // bare element text without an href.
                        UpdatePrincipalProperties(item, multiStatusResponse.Server.StartsWith("Kerio ", StringComparison.OrdinalIgnoreCase), multiStatusResponse.ResponseUri);
                    }
                }
                else
                { 
                    // Without a stored principal, the server is asked for matching principals
                    // directly at baseUri. Again only a single-item answer is used.
                    command = new PrincipalMatchCommand(baseUri, new PrincipalReference(PrincipalReferenceType.Owner), properties.ToArray());
                    using (MultiStatusResponse multiStatusResponse = synchronizer.account.Connector.RunCommand(synchronizer.Account, command, CancellationToken) as MultiStatusResponse)
                    {
                        if (!multiStatusResponse.Success || multiStatusResponse.Items.Count != 1)
                            return;
                        foreach (ResponseItem responseItem in multiStatusResponse.Items.Values)
                            item = responseItem;

                        UpdatePrincipalProperties(item, multiStatusResponse.Server.StartsWith("Kerio ", StringComparison.OrdinalIgnoreCase), multiStatusResponse.ResponseUri);
                    }
                }
            }

            
            /// <summary>
            /// Appends a missing trailing slash so a collection written with or without one maps to
            /// the same key. For example "/cal/user" becomes "/cal/user/" and "/cal/user/" is
            /// unchanged. Evaluation is lazy.
            /// </summary>
            private IEnumerable<string> FixupUriSlashes(IEnumerable<string> uris)
            {
                foreach (var uri in uris)
                {
                    if (!uri.EndsWith("/"))
                        yield return uri + "/";
                    else
                        yield return uri;
                }
            }

            /// <summary>
            /// Copies each property that came back with status 200 into the configuration: display
            /// name, home sets, schedule inbox and outbox, user address set and default folders.
            /// Calendar and contact properties are also gated by DavOptionsMask. baseUri resolves
            /// relative hrefs and may be replaced by the home-set hack.
            /// </summary>
            private void UpdatePrincipalProperties(ResponseItem item, bool kerio, Uri baseUri)
            {
                ICalDavAccountConfiguration accountConfiguration = synchronizer.account.CalDavConfiguration;
                if (item.Properties.TryGetValue("displayname", out var property) &&
                    property.PropertyStatus.Status == 200)
                {
                    accountConfiguration.DisplayName = property.Value;
                }

                // Maps each home-set URI to the folder types it hosts. If the calendar and
                // address-book homes share "/dav/u/", that key ends up as Event | Task | Contact.
                var homesetMapping = new Dictionary<string, FolderType>();
                if (item.Properties.TryGetValue("calendar-home-set", out property) &&
                    property.PropertyStatus.Status == 200 &&
                    (accountConfiguration.DavOptionsMask & DavOptions.CalendarAccess) != 0)
                {
                    foreach (var uri in FixupUriSlashes(CalDavXml.GetHrefValues(property.Value)))
                        homesetMapping[uri] = FolderType.Event | FolderType.Task;
                }
                if (item.Properties.TryGetValue("addressbook-home-set", out property) &&
                    property.PropertyStatus.Status == 200 &&
                    (accountConfiguration.DavOptionsMask & DavOptions.Addressbook) != 0)
                {
                    foreach (var uri in FixupUriSlashes(CalDavXml.GetHrefValues(property.Value)))
                    {
                        // When the URI is absent, old stays at its default of 0, so the OR yields
                        // Contact alone.
                        homesetMapping.TryGetValue(uri, out FolderType old);
                        homesetMapping[uri] = old | FolderType.Contact;
                    }
                }
                // Keeps only the scheme, host and port of the first home-set key, with path "/".
                // Later inbox and outbox hrefs are then resolved against that root instead of the
                // response URI.
                if ((accountConfiguration.HackOptions & HackOptions.HomesetAsBaseUri) != 0 && homesetMapping.Count > 0)
                    baseUri = new Uri(new Uri(homesetMapping.Keys.First()), "/");
                if (item.Properties.TryGetValue("schedule-inbox-URL", out property) &&
                    property.PropertyStatus.Status == 200)
                {
                    var hrefValue = CalDavXml.GetHrefValue(property.Value);
                    // Some servers send the inbox URL as plain element text. For a server of the
                    // tested type, the first element's text content is read instead.
                    if (hrefValue == null)
                    {
                        if (kerio)
                        {
                            var settings = new XmlReaderSettings { IgnoreWhitespace = true };
                            var reader = XmlReader.Create(new StringReader(property.Value), settings);
                            // Read moves to the first element (whitespace is ignored).
                            // ReadElementContentAsString then returns its text.
                            reader.Read();
                            hrefValue = reader.ReadElementContentAsString();
                        }
                    }
                    accountConfiguration.ScheduleInboxUri = new Uri(baseUri, hrefValue).ToString();

                    // In SRV bootstrap mode the inbox becomes a local internal folder for events
                    // and tasks, keyed by the inbox URI.
                    if (accountConfiguration.UseSrvBootstrap && accountConfiguration.ScheduleInboxUri != null)
                    {
                        Folder accountFolder = synchronizer.Account.AccountFolder;
                        var folder = new Folder(FolderType.Event | FolderType.Task, "inbox");
                        folder.dataObject.Flags = FolderFlags.Internal;
                        folder.dataObject.UniqueId = accountConfiguration.ScheduleInboxUri;
                        folder = accountFolder.CreateFolder(folder);
                        // CreateFolder can hand back a folder whose UniqueId differs from the one
                        // set. The id is then rewritten and persisted so the folder stays tied to
                        // the current inbox URI.
                        if (!object.Equals(folder.dataObject.UniqueId, accountConfiguration.ScheduleInboxUri))
                        {
                            folder.dataObject.UniqueId = accountConfiguration.ScheduleInboxUri;
                            RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "uniqueId");
                        }

                        // Registers the inbox folder's path as the invitation box at
                        // server-default priority.
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.InvitationBox, DefaultFolderPriority.ServerDefault, folder.Path);
                    }
                }

                if (item.Properties.TryGetValue("schedule-outbox-URL", out property) &&
                    property.PropertyStatus.Status == 200)
                {
                    var hrefValue = CalDavXml.GetHrefValue(property.Value);
                    if (hrefValue == null)
                    {
                        if (kerio)
                        {
                            var settings = new XmlReaderSettings { IgnoreWhitespace = true };
                            var reader = XmlReader.Create(new StringReader(property.Value), settings);
                            reader.Read();
                            hrefValue = reader.ReadElementContentAsString();
                        }
                    }
                    accountConfiguration.ScheduleOutboxUri = new Uri(baseUri, hrefValue).ToString();
                }
                if (item.Properties.TryGetValue("calendar-user-address-set", out property) &&
                    property.PropertyStatus.Status == 200)
                {
                    // The account's userAddresses list is locked while the address set is replaced
                    // and the list emptied.
                    lock (synchronizer.account.userAddresses)
                    {
                        accountConfiguration.CalendarUserAddressSet = new List<String>(CalDavXml.GetHrefValues(property.Value)).ToArray();
                        synchronizer.account.userAddresses.Clear();
                        var account = synchronizer.account.BindingAccount as MailAccount;
                        if (accountConfiguration.CalendarUserAddressSet.Length > 0 &&
                            account != null && String.IsNullOrEmpty(account.MailConfiguration.Address))
                        {
                            // Fills an empty mail address from the first "mailto:" entry.
                            // Substring(7) drops the seven-character scheme, so "mailto:a@b" gives
                            // "a@b".
                            var mailtoAddress = accountConfiguration.CalendarUserAddressSet.FirstOrDefault(x => x.StartsWith("mailto:"));
                            if (!String.IsNullOrEmpty(mailtoAddress))
                                account.MailConfiguration.Address = mailtoAddress.Substring(7);
                        }
                    }
                }
                // In SRV bootstrap mode, home sets are stored once. Folders are created only when
                // HomeSet is empty, for example after a mode switch cleared it. In the other mode,
                // HomeSet is simply replaced on every call and no folders are made.
                if (accountConfiguration.UseSrvBootstrap)
                {
                    if (accountConfiguration.HomeSet.Length == 0)
                    {
                        Folder accountFolder = synchronizer.Account.AccountFolder;
                        int seed = 0;
                        foreach (KeyValuePair<string, FolderType> pair in homesetMapping)
                        {
                            // Each home set gets an internal folder under the account folder,
                            // named by a running counter "0", "1" and so on. The folder is keyed
                            // by the home URI, and its rootType holds the FolderType bits as a
                            // long.
                            var folder = new Folder(0, seed++.ToString());
                            folder.dataObject.UniqueId = pair.Key;
                            folder.dataObject.ParentFolderId = accountFolder.dataObject.Oid;
                            folder.dataObject.Flags = FolderFlags.Internal;
                            folder.dataObject.Properties.Add("rootType", (long)pair.Value);
                            // The repository returns the stored folder objects; the last one
                            // replaces the in-memory data object.
                            foreach (IFolder folderObject in RepositoryFactory.FolderRepository.Add(folder.dataObject))
                                folder.dataObject = folderObject;
                        }
                        accountConfiguration.HomeSet = homesetMapping.Keys.ToArray();
                    }
                }
                else
                {
                    accountConfiguration.HomeSet = homesetMapping.Keys.ToArray();
                }
                // Only the first href is considered. The loop breaks after it whether or not
                // GetFolderPathFromUri found a local folder, and null means no matching folder is
                // known.
                if (item.Properties.TryGetValue("default-calendar-URL", out property) &&
                    property.PropertyStatus.Status == 200 &&
                    (accountConfiguration.DavOptionsMask & DavOptions.CalendarAccess) != 0)
                {
                    foreach (var value in CalDavXml.GetHrefValues(property.Value))
                    {
                        var folderPath = GetFolderPathFromUri(synchronizer.account, value);
                        if (folderPath == null) break;
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, DefaultFolderPriority.ServerDefault, folderPath);
                        break;
                    }
                }
                // Same first-href rule as the default calendar, applied to the tasks default.
                if (item.Properties.TryGetValue("default-tasks-URL", out property) &&
                    property.PropertyStatus.Status == 200 &&
                    (accountConfiguration.DavOptionsMask & DavOptions.CalendarAccess) != 0)
                {
                    foreach (var value in CalDavXml.GetHrefValues(property.Value))
                    {
                        var folderPath = GetFolderPathFromUri(synchronizer.account, value);
                        if (folderPath == null) break;
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultTasks, DefaultFolderPriority.ServerDefault, folderPath);
                        break;
                    }
                }
                // Same first-href rule, gated by the Addressbook option instead of CalendarAccess.
                if (item.Properties.TryGetValue("default-contacts-URL", out property) &&
                    property.PropertyStatus.Status == 200 &&
                    (accountConfiguration.DavOptionsMask & DavOptions.Addressbook) != 0)
                {
                    foreach (var value in CalDavXml.GetHrefValues(property.Value))
                    {
                        var folderPath = GetFolderPathFromUri(synchronizer.account, value);
                        if (folderPath == null) break;
                        synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultContacts, DefaultFolderPriority.ServerDefault, folderPath);
                        break;
                    }
                }
            }

            /// <summary>
            /// Runs only when DavOptions includes CalendarAutoSchedule. It asks the schedule inbox
            /// for its default calendar and tasks URLs and maps the first href of each to a local
            /// folder path. It requires ScheduleInboxUri to have been filled in already.
            /// </summary>
            private void UpdateDefaultCalendar()
            {
                ICalDavAccountConfiguration accountConfiguration = synchronizer.account.CalDavConfiguration;
                if ((accountConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0)
                {
                    ICommand command = new PropfindCommand(GetAbsolutePath(synchronizer.account, accountConfiguration.ScheduleInboxUri), 0, new PropertyDefinition[] {
                        new PropertyDefinition("urn:ietf:params:xml:ns:caldav", "schedule-default-calendar-URL"),
                        new PropertyDefinition("http://calendarserver.org/ns/", "schedule-default-tasks-URL")
                    });
                    using (MultiStatusResponse multiStatusResponse = synchronizer.account.Connector.RunCommand(synchronizer.Account, command, CancellationToken) as MultiStatusResponse)
                    {
                        ResponseItem item = null;
                        // As with the principal lookup, anything other than exactly one item
                        // returns without changes.
                        if (!multiStatusResponse.Success || multiStatusResponse.Items.Count != 1)
                            return;
                        foreach (ResponseItem responseItem in multiStatusResponse.Items.Values)
                            item = responseItem;

                        if (item.Properties.TryGetValue("schedule-default-calendar-URL", out Property property) &&
                            property.PropertyStatus.Status == 200)
                        {
                            foreach (var value in CalDavXml.GetHrefValues(property.Value))
                            {
                                var folderPath = GetFolderPathFromUri(synchronizer.account, value);
                                if (folderPath == null) break;
                                synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, DefaultFolderPriority.ServerDefault, folderPath);
                                break;
                            }
                        }
                        if (item.Properties.TryGetValue("schedule-default-tasks-URL", out property) &&
                            property.PropertyStatus.Status == 200)
                        {
                            foreach (var value in CalDavXml.GetHrefValues(property.Value))
                            {
                                var folderPath = GetFolderPathFromUri(synchronizer.account, value);
                                if (folderPath == null) break;
                                synchronizer.account.UpdateDefaultPath(SpecialFolderType.DefaultTasks, DefaultFolderPriority.ServerDefault, folderPath);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends a folder's current DisplayName to the server as a DAV displayname PROPPATCH. The
        /// local rename is already applied, with the previous name kept in the "oldName" property.
        /// Success discards that property, and failure copies it back into displayName. Either way
        /// the "oldName" entry is removed and the change persisted.
        /// </summary>
        private class RenameFolderCommand : Command
        {
            private Synchronizer synchronizer;
            private FolderInfo folderInfo;

            public RenameFolderCommand(Synchronizer synchronizer, FolderInfo folderInfo)
            {
                this.synchronizer = synchronizer;
                this.folderInfo = folderInfo;
            }

            public override void Execute(WorkerStatus status)
            {
                // folderLock is held for the whole request and rollback, so other users of the
                // same lock see the folder either before or after the exchange.
                lock (folderInfo.folderLock)
                {
                    Uri requestUri = GetFullPath(synchronizer.account, folderInfo.Folder);

                    ICommand command = new ProppatchCommand(requestUri, new ProppatchItem[] {
                            new ProppatchItem("displayname", "DAV:", folderInfo.Folder.DisplayName)
                        }, null);
                    using (MultiStatusResponse multiStatusResponse = synchronizer.account.Connector.RunCommand(synchronizer.Account, command, CancellationToken) as MultiStatusResponse)
                    {
                        Property property;
                        // Success is either a 200 propstat for displayname on the item keyed by
                        // the request URI, or a bare 204 No Content reply.
                        if ((multiStatusResponse.Success && multiStatusResponse.Items.TryGetValue(requestUri.ToString(), out ResponseItem value) && value.Properties.TryGetValue("displayname", out property) && property.PropertyStatus.Status == 200) ||
                                        multiStatusResponse.StatusCode == System.Net.HttpStatusCode.NoContent)
                        {
                            folderInfo.Folder.dataObject.Properties.Remove("oldName");
                            RepositoryFactory.FolderRepository.ModifyItem(folderInfo.Folder.dataObject, "properties");
                        }
                        else
                        {
                            // Rolls the local rename back by copying the saved name into
                            // displayName before reporting the error.
                            folderInfo.Folder.dataObject.Properties["displayName"] = folderInfo.Folder.dataObject.Properties["oldName"];
                            folderInfo.Folder.dataObject.Properties.Remove("oldName");
                            RepositoryFactory.FolderRepository.ModifyItem(folderInfo.Folder.dataObject, "properties");

                            // The error message receives an empty first argument, the folder's
                            // display path, the server status message and its code.
                            status.ReportException(new MailExceptions.OperationException(synchronizer.Account, String.Format(
                                CultureInfo.InvariantCulture,
                                Resources.Protocols.CalDav.Synchronizer.RenameFailedDueToError,
                                String.Empty,
                                folderInfo.Folder.DisplayPath,
                                multiStatusResponse.StatusMessage,
                                multiStatusResponse.StatusCode)));
                        }
                    }
                }
                // Clears the folder's pending-rename slot only if it still points at this command.
                // A newer rename queued in the meantime is therefore left in place.
                Interlocked.CompareExchange(ref folderInfo.renameFolderCommand, null, this);
            }

            public override void AbortExecution(bool inProgress)
            {
                // The same conditional clear on abort, done before the base class handles the
                // abort.
                Interlocked.CompareExchange(ref folderInfo.renameFolderCommand, null, this);
                base.AbortExecution(inProgress);
            }
        }

        private abstract partial class ItemSynchronizer<TStorageItem> : IItemSynchronizer<TStorageItem>
            where TStorageItem : class, ISynchronizableRepositoryItem, IRepositoryItemWithFolder, IRepositoryItemWithAccount
        {
            /// <summary>
            /// Owning synchronizer; its queue receives the copy and upload commands built here.
            /// </summary>
            protected Synchronizer synchronizer;
            private CalDavAccount account;
            /// <summary>
            /// FolderType bits this synchronizer handles. Folders whose Type shares no bit with it
            /// are skipped, though their subfolders are still visited.
            /// </summary>
            protected FolderType resourceType;

            public abstract IRepository<TStorageItem> Repository { get; }

            public abstract void DeleteItem(TStorageItem item);

            public abstract void DeleteItems(ulong[] itemIds);

            public abstract string GetPayloadUid(TStorageItem item);

            public abstract string GetPayload(Folder folder, TStorageItem item, out string contentType);

            public abstract string GetSuffix(TStorageItem item);

            public abstract string GetTitle(TStorageItem item);

            internal abstract IEnumerable<TStorageItem> CreateItem(Folder folder, GetResponse getResponse, CancellationToken cancellationToken);

            internal abstract IEnumerable<TStorageItem> CreateItem(Folder folder, RenriVel.iCalendar.Component componentPayload, Uri uri, string eTag, CancellationToken cancellationToken);

            internal List<Folder> watchedFolders = new List<Folder>();

            protected ItemSynchronizer(Synchronizer synchronizer, CalDavAccount account, FolderType resourceType)
            {
                this.synchronizer = synchronizer;
                this.account = account;
                this.resourceType = resourceType;
            }

            public CalDavAccount Account => account;

            /// <summary>
            /// Recursively walks a folder and all its subfolders. For each folder of a matching
            /// type it queues at most one CopyCommand and at most one UploadCommand. Nothing is
            /// queued for a folder when its queries return no items.
            /// </summary>
            public void ResynchronizeUploadAndCopy(Folder folder)
            {
                // Folder info is fetched for every folder, before the type check.
                Synchronizer.FolderInfo folderInfo = GetFolderInfo(folder);
                if ((folder.Type & resourceType) != 0)
                {
                    QueryDefinition queryDefinition;
                    // commandsLock is held across both queries and both AddCommand calls, so the
                    // two commands for a folder are queued together.
                    lock (folderInfo.commandsLock)
                    {
                        // Copy candidates: items of this folder with a non-zero syncFolder and a
                        // non-null uniqueId.
                        queryDefinition = new QueryDefinition(new BooleanQuery(true,
                        new FieldQuery("folder", folderInfo.Folder.dataObject.Oid),
                        new NotQuery(new FieldQuery("syncFolder", 0U)),
                            new NotQuery(new FieldQuery("uniqueId", (string)null))));
                        List<TStorageItem> sourceItems = new List<TStorageItem>(Repository.Find(queryDefinition));
                        if (sourceItems.Count > 0)
                        {
                            Command command = new CopyCommand<TStorageItem>(this, folderInfo, sourceItems);
                            synchronizer.queue.AddCommand(command);
                        }

                        // Upload candidates: items of this folder marked for upload or still
                        // lacking a uniqueId, excluding deleted ones. The set is merged with
                        // GetIsPrimaryQuery to narrow the result further.
                        queryDefinition = QueryDefinition.Merge(new QueryDefinition(new BooleanQuery(true,
                            new FieldQuery("folder", folderInfo.Folder.dataObject.Oid),
                            new BooleanQuery(false,
                                new FlagsQuery("syncFlags", ChangeTrackingFlags.MarkedForUpload),
                                new FieldQuery("uniqueId", (string)null)),
                            new NotQuery(new FlagsQuery(ChangeTrackingFlags.Deleted)))),
                            GetIsPrimaryQuery());
                        List<TStorageItem> changedItems = new List<TStorageItem>(Repository.Find(queryDefinition));
                        if (changedItems.Count > 0)
                        {
                            Command command = new UploadCommand<TStorageItem>(this, folderInfo, changedItems);
                            synchronizer.queue.AddCommand(command);
                        }
                    }
                }
                // Recursion does not depend on the parent's type, so a matching folder below a
                // non-matching one is still processed.
                foreach (Folder subfolder in folder.Subfolders)
                {
                    ResynchronizeUploadAndCopy(subfolder);
                }
            }
        }
    }
}
