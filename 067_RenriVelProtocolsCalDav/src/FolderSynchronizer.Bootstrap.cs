// Server discovery of the CalDAV FolderSynchronizer: the OPTIONS probe (DAV classes, allowed methods, server
// quirks), the principal URI, the principal's home sets, scheduling inbox/outbox, user addresses and server
// default folders.
using System;
using System.Collections.Generic;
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
using RenriVel.Schedule;
using RenriVel.Storage;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.CalDav
{
    internal sealed partial class FolderSynchronizer
    {
        /// <summary>
        /// Probes the options and finds the principal on the first run; later runs only refresh the
        /// principal properties. The final options come from the home sets (SRV bootstrap) or the
        /// principal URI.
        /// </summary>
        public void Bootstrap(WorkerStatus status, CancellationToken cancellationToken)
        {
            // Bootstrap works in a fixed order: it normalizes the host, finds or refreshes the
            // principal, probes the options again on the final locations, and reads the inbox
            // defaults. Every later URI is built from baseUri, so the host is settled first.
            CalDavAccountConfiguration configuration = account.CalDavConfiguration;
            Uri baseUri;
            var host = configuration.Host.Trim();
            if (!host.StartsWith("http://") && !host.StartsWith("https://"))
            {
                configuration.Host = "http://" + host;
            }
            try
            {
                // An unparsable host throws UriFormatException, which derives from
                // FormatException, so the catch below turns it into a ConnectionException with the
                // invalid-host text.
                baseUri = new Uri(configuration.Host);
            }
            catch (FormatException)
            {
                throw new ConnectionException(account, RenriVel.Resources.Protocols.CalDav.Synchronizer.InvalidHostOrPath);
            }

            // A null PrincipalUri marks a first run. The options are probed on the base URI, the
            // principal is found, and its properties are read with retryOnNotFound false, because
            // a principal that was just discovered is not rediscovered.
            if (configuration.PrincipalUri == null)
            {
                UpdateOptions(new[] { baseUri }, account.Synchronizer, cancellationToken);
                UpdatePrincipalUri(baseUri, cancellationToken);
                UpdatePrincipalProperties(baseUri, false, cancellationToken);
            }
            else
            {
                // When the principal is already known, a 404 on it is allowed one rediscovery
                // through retryOnNotFound.
                UpdatePrincipalProperties(baseUri, true, cancellationToken);
            }

            // The options are probed again on the locations that sync uses: each home set under
            // SRV bootstrap, otherwise the principal URI. UpdateOptions starts from zero, so this
            // result replaces the one from the first probe.
            if (configuration.HomeSet.Length > 0 && configuration.UseSrvBootstrap)
            {
                UpdateOptions(configuration.HomeSet.Select((home) => Synchronizer.GetAbsolutePath(account, home)).ToArray(), account.Synchronizer, cancellationToken);
            }
            else
            {
                UpdateOptions(new[] { Synchronizer.GetAbsolutePath(account, configuration.PrincipalUri) }, account.Synchronizer, cancellationToken);
            }
            // This runs last because it depends on the CalendarAutoSchedule flag and on
            // ScheduleInboxUri, which the steps above set.
            UpdateDefaultCalendar(cancellationToken);
        }

        /// <summary>
        /// Rebuilds the account's DAV, Allow and hack options from OPTIONS on each URI; with a
        /// synchronizer, its schedule and contact conversion options are rebuilt as well.
        /// </summary>
        public void UpdateOptions(Uri[] baseUris, Synchronizer synchronizer, CancellationToken cancellationToken)
        {
            // Each flag set is rebuilt from the servers' answers and written back to the
            // configuration at the end of this method.
            var configuration = account.CalDavConfiguration;
            // All flags start from zero and are rebuilt on each call. When several URIs are
            // probed, their flags are combined.
            HackOptions hackOptions = 0;
            DavOptions davOptions = 0;
            AllowOptions allowOptions = 0;
            ScheduleConvertOptions scheduleConvertOptions = 0;
            // Contact conversion options start from PreserveOptions instead of zero, so that flag
            // is always in the result.
            ContactConvertOptions contactConvertOptions = ContactConvertOptions.PreserveOptions;
            foreach (var baseUri in baseUris)
            {
                // For this one host no OPTIONS request is sent; fixed flags are assigned instead.
                if (baseUri.Host != "caldav.secureserver.net")
                {
                    // One OPTIONS request is sent per URI. The Server header and the other headers
                    // of its response decide the quirk flags below, and the response is disposed
                    // after the checks.
                    using (var response = (OptionsResponse)account.Connector.RunCommand(account, new OptionsCommand(baseUri), cancellationToken, false))
                    {
                        // Server products are recognized by prefixes of the Server header. These
                        // tests ignore case, but the eGroupWare test below compares
                        // case-sensitively.
                        bool hasCommunigate = response.Server.StartsWith("CommuniGatePro", StringComparison.OrdinalIgnoreCase);
                        bool hasGarageSync = response.Server.StartsWith("GSE", StringComparison.OrdinalIgnoreCase);
                        bool hasIceWarp = response.Server.StartsWith("IceWarp/", StringComparison.OrdinalIgnoreCase);
                        bool hasKerioConnect = response.Server.StartsWith("Kerio ", StringComparison.OrdinalIgnoreCase);
                        bool hasEgroupware = response.Server.StartsWith("eGroupWare");
                        // Yahoo is recognized from the probed host name, not from the response.
                        bool isYahoo = baseUri.Host.EndsWith("yahoo.com");
                        // Sabre is recognized by the presence of its version header, whatever its
                        // value.
                        bool hasSabre = response.Headers.ContainsKey("X-Sabre-Version");
                        if (hasIceWarp)
                        {
                            try
                            {
                                // The version follows the 8-character "IceWarp/" prefix.
                                Version iceWarpVersion = new Version(response.Server.Substring(8));
                                // Worked example: "IceWarp/10.2.1" parses to 10.2, so it gets
                                // IceWarpTypes but not XOutlookBusyStatus; "IceWarp/10.1" gets
                                // both; "IceWarp/11.0" gets neither. A tail that throws
                                // FormatException skips every IceWarp conversion flag, because
                                // they are all set inside the try after the parse.
                                if (iceWarpVersion.Major < 10 || (iceWarpVersion.Major == 10 && iceWarpVersion.Minor <= 2))
                                    contactConvertOptions |= ContactConvertOptions.IceWarpTypes;
                                if (iceWarpVersion.Major < 10 || (iceWarpVersion.Major == 10 && iceWarpVersion.Minor <= 1))
                                    scheduleConvertOptions |= ScheduleConvertOptions.XOutlookBusyStatus;
                                // These three flags apply to every IceWarp version that parses.
                                contactConvertOptions |= ContactConvertOptions.IceWarpGroups;
                                scheduleConvertOptions |= ScheduleConvertOptions.AllDayAsDate;
                                scheduleConvertOptions |= ScheduleConvertOptions.AvoidRelativeTaskAlarms;
                            }
                            catch (FormatException) { }
                        }
                        // The iCloud flags depend only on the host, so they are set even when the
                        // OPTIONS request failed.
                        if (baseUri.Host.EndsWith(".icloud.com"))
                        {
                            contactConvertOptions |= ContactConvertOptions.ICloudTypes;
                            scheduleConvertOptions |= ScheduleConvertOptions.AvoidAcknowledgedFutureValue | ScheduleConvertOptions.RenameTimezonesToOlson;
                            hackOptions |= HackOptions.HomesetAsBaseUri;
                        }
                        // Only a successful response adds DAV and Allow flags. The product quirks
                        // after this block apply whatever the status.
                        if (response.Success)
                        {
                            davOptions |= response.DavOptions;
                            foreach (var method in response.Dasl)
                            {
                                // A DASL entry counts only on an exact ordinal match of
                                // "<DAV:basicsearch>".
                                if (method.Equals("<DAV:basicsearch>", StringComparison.Ordinal))
                                    davOptions |= DavOptions.DaslBasicSearch;
                            }
                            // IceWarp is given CalendarSchedule even when its DAV header does not
                            // list it.
                            if (hasIceWarp)
                                davOptions |= DavOptions.CalendarSchedule;
                            allowOptions |= response.AllowOptions;
                        }
                        // IceWarp and Kerio servers are treated as allowing calendars and address
                        // books nested inside other collections.
                        if (hasIceWarp || hasKerioConnect)
                            hackOptions |= HackOptions.NestedCalendars | HackOptions.NestedAddressbooks;
                        if (hasEgroupware)
                            hackOptions |= HackOptions.AvoidSupportedReportSet;
                        if (hasGarageSync || hasCommunigate)
                            scheduleConvertOptions |= ScheduleConvertOptions.LastAckInMainComponent;
                        if (hasGarageSync)
                            scheduleConvertOptions |= ScheduleConvertOptions.AllDayAsDate;
                        if (isYahoo)
                        {
                            hackOptions |= HackOptions.BrokenBaseUris;
                            scheduleConvertOptions |= ScheduleConvertOptions.RenameTimezonesToOlson;
                        }
                        if (hasSabre)
                        {
                            scheduleConvertOptions |= ScheduleConvertOptions.RenameTimezonesToOlson;
                        }
                    }
                }
                else
                {
                    // GoDaddy requires authentication, but the account need not be the CalDAV one.
                    davOptions = DavOptions.CalendarAccess | DavOptions.CalendarAutoSchedule;
                    // This branch assigns instead of OR-ing, so it discards the DAV and hack flags
                    // gathered from URIs probed earlier in the loop. The schedule and contact
                    // options are left as they are.
                    hackOptions = HackOptions.GoDaddy | HackOptions.BrokenBaseUris;
                }
            }
            // Options that are not learned from the probe (notes support, prompts, ...) are kept.
            const HackOptions probedOptions = HackOptions.NestedCalendars | HackOptions.NestedAddressbooks | HackOptions.AvoidSupportedReportSet |
                HackOptions.GoDaddy | HackOptions.NoAddressLookup | HackOptions.HomesetAsBaseUri | HackOptions.BrokenBaseUris;
            // Example: if the stored value holds HomesetAsBaseUri plus a bit outside
            // probedOptions, and this probe found only NestedCalendars, the result is
            // NestedCalendars plus that outside bit. A probed bit survives only when this call set
            // it, and no branch here sets NoAddressLookup.
            configuration.HackOptions = hackOptions | (configuration.HackOptions & ~probedOptions);
            // DavOptionsMask limits which advertised features are used. For example, a mask
            // without Addressbook drops Addressbook even when the server lists it.
            configuration.DavOptions = davOptions & configuration.DavOptionsMask;
            configuration.AllowOptions = allowOptions;
            // With no synchronizer, only the configuration is updated, and the conversion options
            // computed above are dropped.
            if (synchronizer != null)
            {
                synchronizer.scheduleConvertOptions = scheduleConvertOptions;
                synchronizer.contactConvertOptions = contactConvertOptions;
            }
        }

        /// <summary>
        /// Finds the principal URI from a depth-0 PROPFIND on the base URI and records whether
        /// discovery-style (SRV) bootstrap applies.
        /// </summary>
        private void UpdatePrincipalUri(Uri baseUri, CancellationToken cancellationToken)
        {
            CalDavAccountConfiguration configuration = account.CalDavConfiguration;
            // The bootstrap mode on entry is kept so that a change of mode can be detected at the
            // end.
            bool useSrvBootstrap = configuration.UseSrvBootstrap;

            bool foundPrincipalInSetupResponse = false;
            bool kerio;
            var properties = new List<PropertyDefinition>();
            // current-user-principal is always requested. A depth-0 PROPFIND (1070) asks about the
            // base resource only.
            properties.Add(new PropertyDefinition("DAV:", "current-user-principal"));
            // The resource type is only asked for on a concrete path.
            if (!baseUri.AbsolutePath.StartsWith("/.well-known/") && baseUri.AbsolutePath != "/")
                properties.Add(new PropertyDefinition("DAV:", "resourcetype"));
            var command = new PropfindCommand(baseUri, 0, properties.ToArray());
            using (MultiStatusResponse multiStatusResponse = (MultiStatusResponse)account.Connector.RunCommand(account, command, cancellationToken, false))
            {
                if (multiStatusResponse.Success)
                {
                    // Prefers the entry for the URI the server answered at (which may differ after
                    // a redirect), else takes any entry.
                    if (multiStatusResponse.Items.TryGetValue(multiStatusResponse.ResponseUri.ToString(), out ResponseItem item) ||
                        (item = multiStatusResponse.Items.Values.FirstOrDefault()) != null)
                    {
                        ProtocolCommands.Property property;
                        // When the base URI is itself a principal or a principal collection, it
                        // becomes PrincipalUri and bootstrap is switched on.
                        if (item.Properties.TryGetValue("resourcetype", out property) &&
                            property.PropertyStatus.Status == HttpStatusCode.OK &&
                            CalDavXml.GetResourceTypes(property.Value).Any((resourceType) => resourceType == "principal" || resourceType == "principal-collection"))
                        {
                            // item.Uri is resolved against the URI the server answered at, so a
                            // relative href such as "/principals/u/" becomes absolute on that
                            // host.
                            configuration.PrincipalUri = new Uri(multiStatusResponse.ResponseUri, item.Uri).OriginalString;
                            configuration.UseSrvBootstrap = true;
                            foundPrincipalInSetupResponse = true;
                        }
                        // A successful "principal" property has the same effect as the resource
                        // type test above.
                        if (item.Properties.TryGetValue("principal", out property) &&
                            property.PropertyStatus.Status == HttpStatusCode.OK)
                        {
                            configuration.PrincipalUri = new Uri(multiStatusResponse.ResponseUri, item.Uri).OriginalString;
                            configuration.UseSrvBootstrap = true;
                            foundPrincipalInSetupResponse = true;
                        }
                        // current-user-principal is used only when neither check above found the
                        // principal.
                        if (!foundPrincipalInSetupResponse &&
                            item.Properties.TryGetValue("current-user-principal", out property) &&
                            property.PropertyStatus.Status == HttpStatusCode.OK)
                        {
                            string hrefValue = CalDavXml.GetHrefValue(property.Value);
                            // When the href is missing or does not parse as a URI, PrincipalUri is
                            // left unchanged.
                            if (hrefValue != null && Uri.TryCreate(hrefValue, UriKind.RelativeOrAbsolute, out Uri uri))
                            {
                                configuration.PrincipalUri = new Uri(multiStatusResponse.ResponseUri, uri).OriginalString;
                                // Only discovery from a well-known or root URI switches on bootstrap.
                                if (baseUri.AbsolutePath.StartsWith("/.well-known/") || baseUri.AbsolutePath == "/")
                                    configuration.UseSrvBootstrap = true;
                            }
                        }
                    }
                }
                // The Kerio test reads the Server header whether or not the PROPFIND succeeded.
                kerio = multiStatusResponse.Server.StartsWith("Kerio ", StringComparison.OrdinalIgnoreCase);
            }

            // Fallback for Kerio servers that gave no principal: the owner href of the base URI.
            if (kerio && configuration.PrincipalUri == null)
            {
                // The owner is looked up under baseUri.ToString(), not under the response URI used
                // above.
                command = new PropfindCommand(baseUri, 0, new PropertyDefinition("DAV:", "owner"));
                using (MultiStatusResponse multiStatusResponse = (MultiStatusResponse)account.Connector.RunCommand(account, command, cancellationToken, false))
                {
                    if (multiStatusResponse.Success && multiStatusResponse.Items.TryGetValue(baseUri.ToString(), out var item) &&
                        item.Properties.TryGetValue("owner", out var property) && property.PropertyStatus.Status == HttpStatusCode.OK)
                    {
                        string hrefValue = CalDavXml.GetHrefValue(property.Value);
                        if (hrefValue != null && Uri.TryCreate(hrefValue, UriKind.RelativeOrAbsolute, out Uri uri))
                        {
                            configuration.PrincipalUri = new Uri(multiStatusResponse.ResponseUri, uri).OriginalString;
                        }
                    }
                }
            }

            // Switching between root-based and discovery bootstrap changes the local folder
            // layout, so the account data is wiped and the home set cleared.
            if (useSrvBootstrap != configuration.UseSrvBootstrap)
            {
                // Clearing HomeSet matters for the next step: UpdatePrincipalProperties creates
                // the home-set root folders only when HomeSet is empty, so they are rebuilt for
                // the new mode.
                AccountUtils.DeleteAccountData(account.AccountFolder, false);
                configuration.HomeSet = new string[0];
            }
        }

        /// <summary>
        /// Reads the principal's properties, from the known principal URI or by a principal-match
        /// against the base URI. On a 404 it rediscovers the principal once.
        /// </summary>
        private void UpdatePrincipalProperties(Uri baseUri, bool retryOnNotFound, CancellationToken cancellationToken)
        {
            CalDavAccountConfiguration configuration = account.CalDavConfiguration;
            // The requested properties are the display name, the scheduling inbox and outbox, the
            // user address set, IceWarp's default folder URLs, and the calendar and address book
            // home sets.
            var properties = new PropertyDefinition[] {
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
            // When the principal is known, a depth-0 PROPFIND is sent to it. Otherwise a
            // principal-match for the owner is sent to the base URI.
            ICommand command = configuration.PrincipalUri != null
                ? new PropfindCommand(Synchronizer.GetAbsolutePath(account, configuration.PrincipalUri), 0, properties)
                : new PrincipalMatchCommand(baseUri, new PrincipalReference(PrincipalReferenceType.Owner), properties);
            using (MultiStatusResponse multiStatusResponse = (MultiStatusResponse)account.Connector.RunCommand(account, command, cancellationToken, false))
            {
                // The 403 and 404 handling applies only when a principal URI was already stored.
                if (configuration.PrincipalUri != null)
                {
                    // A 403 on a delegated account's principal means access was withdrawn: its
                    // local data is removed, the account goes offline, and the bootstrap aborts.
                    if (multiStatusResponse.StatusCode == HttpStatusCode.Forbidden && account.BindingAccount is CalDavAccount)
                    {
                        AccountUtils.DeleteAccountData(account.AccountFolder, false);
                        // GoOffline is started on a separate task that is not awaited, so the
                        // abort below is thrown without waiting for it.
                        System.Threading.Tasks.Task.Run(() => account.GoOffline(OfflineReason.ConfigurationChanged));
                        throw new AbortedException("Removed delegated account");
                    }
                    // The retry clears the principal, rediscovers it, and calls this method again
                    // with retryOnNotFound false. That bounds it to one retry: a second 404 falls
                    // through to the success check and returns.
                    if (multiStatusResponse.StatusCode == HttpStatusCode.NotFound && retryOnNotFound)
                    {
                        configuration.PrincipalUri = null;
                        UpdatePrincipalUri(baseUri, cancellationToken);
                        UpdatePrincipalProperties(baseUri, false, cancellationToken);
                        return;
                    }
                }

                // Exactly one response entry is required. With none or several, the configuration
                // is left unchanged.
                if (!multiStatusResponse.Success || multiStatusResponse.Items.Count != 1)
                    return;

                // The response URI is passed on as the base for relative scheduling hrefs,
                // together with whether the server is Kerio.
                UpdatePrincipalProperties(multiStatusResponse.Items.Values.First(), multiStatusResponse.Server.StartsWith("Kerio ", StringComparison.OrdinalIgnoreCase),
                    multiStatusResponse.ResponseUri);
            }
        }

        /// <summary>Appends a trailing slash where missing, so both spellings map to one home-set key.</summary>
        private static IEnumerable<string> FixupUriSlashes(IEnumerable<string> uris)
        {
            foreach (var uri in uris)
            {
                // For example, "/cal/home" becomes "/cal/home/", and "/cal/home/" is kept as it
                // is.
                yield return uri.EndsWith("/") ? uri : uri + "/";
            }
        }

        /// <summary>Kerio may return a scheduling URL as plain element text instead of an href.</summary>
        private static string GetUrlValue(ProtocolCommands.Property property, bool kerio)
        {
            var hrefValue = CalDavXml.GetHrefValue(property.Value);
            if (hrefValue == null && kerio)
            {
                // The first Read moves to the property element, and its text content is taken as
                // the URL.
                var reader = XmlReader.Create(new StringReader(property.Value), new XmlReaderSettings { IgnoreWhitespace = true });
                reader.Read();
                hrefValue = reader.ReadElementContentAsString();
            }
            // For a server that is not Kerio and gives no href, the result is null.
            return hrefValue;
        }

        /// <summary>
        /// Applies one principal's properties to the configuration: the display name, the home sets
        /// and their root folders, the scheduling URIs, the user addresses and the server default
        /// folders.
        /// </summary>
        private void UpdatePrincipalProperties(ResponseItem item, bool kerio, Uri baseUri)
        {
            CalDavAccountConfiguration configuration = account.CalDavConfiguration;
            if (item.Properties.TryGetValue("displayname", out var property) && property.PropertyStatus.Status == HttpStatusCode.OK)
            {
                configuration.DisplayName = property.Value;
            }

            // Maps each home-set URI to the folder types it holds. Being a dictionary, it merges a
            // URI listed twice.
            var homesetMapping = new Dictionary<string, FolderType>();
            // The calendar home set is used only when the mask allows CalendarAccess.
            if (item.Properties.TryGetValue("calendar-home-set", out property) && property.PropertyStatus.Status == HttpStatusCode.OK &&
                (configuration.DavOptionsMask & DavOptions.CalendarAccess) != 0)
            {
                foreach (var uri in FixupUriSlashes(CalDavXml.GetHrefValues(property.Value)))
                    homesetMapping[uri] = FolderType.Event | FolderType.Task;
            }
            if (item.Properties.TryGetValue("addressbook-home-set", out property) && property.PropertyStatus.Status == HttpStatusCode.OK &&
                (configuration.DavOptionsMask & DavOptions.Addressbook) != 0)
            {
                foreach (var uri in FixupUriSlashes(CalDavXml.GetHrefValues(property.Value)))
                {
                    // A URI present in both home sets gets the types combined. For example,
                    // "/dav/u/" in both ends up as Event | Task | Contact.
                    homesetMapping.TryGetValue(uri, out FolderType old);
                    homesetMapping[uri] = old | FolderType.Contact;
                }
            }
            // With this option, relative inbox and outbox hrefs resolve against the root of the
            // first home set's host.
            if ((configuration.HackOptions & HackOptions.HomesetAsBaseUri) != 0 && homesetMapping.Count > 0)
                baseUri = new Uri(new Uri(homesetMapping.Keys.First()), "/");
            if (item.Properties.TryGetValue("schedule-inbox-URL", out property) && property.PropertyStatus.Status == HttpStatusCode.OK)
            {
                // The inbox URI is stored as an absolute string, resolved against the base chosen
                // above.
                configuration.ScheduleInboxUri = new Uri(baseUri, GetUrlValue(property, kerio)).ToString();

                // Under SRV bootstrap, an internal "inbox" folder for events and tasks is kept,
                // keyed by the inbox URI.
                if (configuration.UseSrvBootstrap)
                {
                    var folder = new Folder(FolderType.Event | FolderType.Task, "inbox");
                    folder.dataObject.Flags = FolderFlags.Internal;
                    folder.dataObject.UniqueId = configuration.ScheduleInboxUri;
                    folder = account.AccountFolder.CreateFolder(folder);
                    // The folder CreateFolder returns can carry another UniqueId. When it does,
                    // the new inbox URI is set and only the uniqueId field is saved.
                    if ((string)folder.dataObject.UniqueId != configuration.ScheduleInboxUri)
                    {
                        folder.dataObject.UniqueId = configuration.ScheduleInboxUri;
                        account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "uniqueId");
                    }
                }
            }

            if (item.Properties.TryGetValue("schedule-outbox-URL", out property) && property.PropertyStatus.Status == HttpStatusCode.OK)
            {
                configuration.ScheduleOutboxUri = new Uri(baseUri, GetUrlValue(property, kerio)).ToString();
            }
            if (item.Properties.TryGetValue("calendar-user-address-set", out property) && property.PropertyStatus.Status == HttpStatusCode.OK)
            {
                // The lock keeps readers of userAddresses from seeing the cleared list while the
                // address set is replaced; UserAddresses rebuilds it from the new set.
                lock (account.userAddresses)
                {
                    // The address set is replaced and the cached addresses are emptied, so they
                    // are rebuilt from the new set.
                    configuration.CalendarUserAddressSet = CalDavXml.GetHrefValues(property.Value).ToArray();
                    account.userAddresses.Clear();
                }
            }
            if (configuration.UseSrvBootstrap)
            {
                // Home-set root folders are created only when the home set is empty (first
                // bootstrap or after a mode switch); they are named "0", "1", ... and carry their
                // real type in "rootType".
                if (configuration.HomeSet.Length == 0)
                {
                    // The folders are numbered in the order of homesetMapping. HomeSet is filled
                    // from the same dictionary at 1291, so folder "0" matches HomeSet[0], which is
                    // the index GetFolderPathFromUri relies on.
                    int seed = 0;
                    foreach (KeyValuePair<string, FolderType> pair in homesetMapping)
                    {
                        // The folder is created with type 0; its real types go into "rootType"
                        // (1287) as a number.
                        var folder = new Folder(0, seed++.ToString());
                        folder.dataObject.UniqueId = pair.Key;
                        folder.dataObject.ParentFolderId = account.AccountFolder.dataObject.Oid;
                        folder.dataObject.Flags = FolderFlags.Internal;
                        folder.dataObject.Properties.Add("rootType", (long)pair.Value);
                        // The stored folder objects that FolderRepository.Add returns replace the
                        // local dataObject.
                        foreach (Storage.Data.IFolder folderObject in account.ItemRepositories.FolderRepository.Add(new[] { folder.dataObject }))
                            folder.dataObject = folderObject;
                    }
                    configuration.HomeSet = homesetMapping.Keys.ToArray();
                }
            }
            else
            {
                // Without SRV bootstrap, HomeSet is refreshed on every call and no folders are
                // created.
                configuration.HomeSet = homesetMapping.Keys.ToArray();
            }

            // The IceWarp default folder URLs are applied one by one, each only when the mask
            // allows its feature.
            UpdateServerDefault(item, "default-calendar-URL", DavOptions.CalendarAccess, SpecialFolderType.DefaultCalendar);
            UpdateServerDefault(item, "default-tasks-URL", DavOptions.CalendarAccess, SpecialFolderType.DefaultTasks);
            UpdateServerDefault(item, "default-contacts-URL", DavOptions.Addressbook, SpecialFolderType.DefaultContacts);
        }

        /// <summary>
        /// The first href of the property becomes the server default of the special folder; when it
        /// maps to no local folder path the default is left unchanged.
        /// </summary>
        private void UpdateServerDefault(ResponseItem item, string propertyName, DavOptions davOption, SpecialFolderType specialFolderType)
        {
            if (item.Properties.TryGetValue(propertyName, out var property) && property.PropertyStatus.Status == HttpStatusCode.OK &&
                (account.CalDavConfiguration.DavOptionsMask & davOption) != 0)
            {
                // Only the first href is used. An empty property leaves the default unchanged.
                var value = CalDavXml.GetHrefValues(property.Value).FirstOrDefault();
                var folderPath = value == null ? null : GetFolderPathFromUri(value);
                if (folderPath != null)
                {
                    // The path is recorded with ServerDefault priority.
                    account.UpdateDefaultPath(specialFolderType, DefaultFolderPriority.ServerDefault, folderPath);
                }
            }
        }

        /// <summary>
        /// Reads the scheduling defaults from the inbox, only when the server advertises
        /// auto-schedule.
        /// </summary>
        private void UpdateDefaultCalendar(CancellationToken cancellationToken)
        {
            // DavOptions has already been limited by the mask in UpdateOptions, so a masked-out
            // auto-schedule skips this request.
            if ((account.CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0)
            {
                // The inbox is asked for the default calendar (CalDAV namespace) and the default
                // task list (calendarserver namespace).
                ICommand command = new PropfindCommand(Synchronizer.GetAbsolutePath(account, account.CalDavConfiguration.ScheduleInboxUri), 0,
                    new PropertyDefinition("urn:ietf:params:xml:ns:caldav", "schedule-default-calendar-URL"),
                    new PropertyDefinition("http://calendarserver.org/ns/", "schedule-default-tasks-URL"));
                using (MultiStatusResponse multiStatusResponse = (MultiStatusResponse)account.Connector.RunCommand(account, command, cancellationToken, false))
                {
                    // As for the principal, exactly one response entry is required.
                    if (!multiStatusResponse.Success || multiStatusResponse.Items.Count != 1)
                        return;
                    ResponseItem item = multiStatusResponse.Items.Values.First();

                    // Each property is paired with the special folder it sets, and both are
                    // handled the same way.
                    foreach (var pair in new[] { ("schedule-default-calendar-URL", SpecialFolderType.DefaultCalendar), ("schedule-default-tasks-URL", SpecialFolderType.DefaultTasks) })
                    {
                        if (item.Properties.TryGetValue(pair.Item1, out ProtocolCommands.Property property) && property.PropertyStatus.Status == HttpStatusCode.OK)
                        {
                            var value = CalDavXml.GetHrefValues(property.Value).FirstOrDefault();
                            var folderPath = value == null ? null : GetFolderPathFromUri(value);
                            if (folderPath != null)
                            {
                                account.UpdateDefaultPath(pair.Item2, DefaultFolderPriority.ServerDefault, folderPath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The local folder path of a server URI: under SRV bootstrap "index/rest" below the home set
        /// the URI lies in, else the path below Host. Null when the URI lies under neither.
        /// </summary>
        private string GetFolderPathFromUri(string uri)
        {
            // Both sides end in exactly one '/', so the prefix test works on whole segments.
            string absoluteUri = Synchronizer.GetAbsolutePath(account, uri).AbsoluteUri.TrimEnd('/') + '/';
            // Under SRV bootstrap, paths are built below the numbered home-set folders. Otherwise
            // they are built below Host.
            if (account.CalDavConfiguration.UseSrvBootstrap)
            {
                // index follows HomeSet order, matching the folder names "0", "1", … created
                // during bootstrap.
                int index = 0;
                foreach (string homeSetPath in account.CalDavConfiguration.HomeSet)
                {
                    string homeSetUri = Synchronizer.GetAbsolutePath(account, homeSetPath).AbsoluteUri.TrimEnd('/') + '/';
                    if (absoluteUri.StartsWith(homeSetUri, StringComparison.OrdinalIgnoreCase))
                    {
                        return account.AccountFolder.Path + '/' + index + '/' + Uri.UnescapeDataString(absoluteUri.Substring(homeSetUri.Length).TrimEnd('/'));
                    }
                    ++index;
                }
            }
            else if (absoluteUri.StartsWith(account.CalDavConfiguration.Host, StringComparison.OrdinalIgnoreCase))
            {
                // The remainder after Host, unescaped and without its trailing slash, is appended
                // to the account folder path after a '/'.
                return account.AccountFolder.Path + '/' + Uri.UnescapeDataString(absoluteUri.Substring(account.CalDavConfiguration.Host.Length).TrimEnd('/'));
            }
            // The callers treat null as "no local folder" and leave the default path unchanged.
            return null;
        }
    }
}
