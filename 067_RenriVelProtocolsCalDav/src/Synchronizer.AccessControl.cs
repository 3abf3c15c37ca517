// Access control of the CalDAV Synchronizer (the IAccessControlSynchronizer that 109's Synchronizer.cs
// declares): reads a folder's ACL (WebDAV ACL, RFC 3744), lists or searches principals, and sets the ACL
// through the SetAclCommand there.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Xml;
using RenriVel.Accounts.AccessControl;
using RenriVel.Commands;
using RenriVel.Protocols.CalDav.ProtocolCommands;
using RenriVel.Storage.Application;
using SynchronizerResources = RenriVel.Resources.Protocols.CalDav.Synchronizer;

namespace RenriVel.Protocols.CalDav
{
    public partial class Synchronizer
    {
        /// <summary>Only a server that advertises WebDAV access control has folder ACLs.</summary>
        public bool HasAcl(Folder folder)
        {
            // The answer depends only on the account's DavOptions flags, not on the folder passed
            // in, so every folder of one account gets the same result.
            return (account.CalDavConfiguration.DavOptions & DavOptions.AccessControl) != 0;
        }

        /// <summary>
        /// The results reach the caller only through completed: the privilege map, the restrictions
        /// and the ACL that GetAclCommand filled in. All three are null when the call is aborted
        /// offline or when the command threw before setting them.
        /// </summary>
        public void GetAclAsync(Folder folder, CancellationToken cancellationToken, Action<CompletionEventArgs, PrivilegeMap, Restrictions, AccessControlList> completed)
        {
            // The online check and the enqueue sit in one OnlineLock scope. GoOffline sets queue
            // to null, and this keeps the queue from changing between the IsOnline test and
            // queue.AddCommand.
            using (OnlineLock onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    // When offline, completed runs at once on the caller's thread rather than
                    // later from the queue, so callers must handle both ways of being called back.
                    completed(new CompletionEventArgs(CompletionStatus.Aborted), null, null, null);
                    return;
                }

                GetAclCommand command = new GetAclCommand(this, new FolderInfo(folder));
                // Cancelling the token only calls Abort on the queued command. The completed
                // callback still arrives through the command's Completed event.
                cancellationToken.Register(() => command.Abort());
                // The properties are read when the event fires, not when the handler is attached,
                // so they carry whatever Execute managed to store.
                command.Completed += (sender, eventArgs) => completed(eventArgs, command.PrivilegeMap, command.Restrictions, command.Acl);
                queue.AddCommand(command);
            }
        }

        public void GetPrincipalsAsync(Folder folder, string searchString, CancellationToken cancellationToken, Action<CompletionEventArgs, IList<PrincipalReference>> completed)
        {
            // This overload always searches with applyToPrincipalCollectionSet set to true.
            GetPrincipalsAsync(folder, searchString, true, cancellationToken, completed);
        }

        /// <summary>A search with applyToPrincipalCollectionSet runs over the server's principal collections.</summary>
        public void GetPrincipalsAsync(Folder folder, string searchString, bool applyToPrincipalCollectionSet, CancellationToken cancellationToken, Action<CompletionEventArgs, IList<PrincipalReference>> completed)
        {
            using (OnlineLock onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    completed(new CompletionEventArgs(CompletionStatus.Aborted), null);
                    return;
                }

                // searchString may be null or empty. GetPrincipalsCommand then lists all
                // principals instead of running a search.
                GetPrincipalsCommand command = new GetPrincipalsCommand(this, new FolderInfo(folder), searchString, applyToPrincipalCollectionSet);
                cancellationToken.Register(() => command.Abort());
                // command.Principals is null when the command failed before building its list.
                command.Completed += (sender, eventArgs) => completed(eventArgs, command.Principals);
                queue.AddCommand(command);
            }
        }

        public void SetAclAsync(Folder folder, AccessControlList acl, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
        {
            using (OnlineLock onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    completed(new CompletionEventArgs(CompletionStatus.Aborted));
                    return;
                }

                // The acl object is handed to SetAclCommand as it is. Its encoding and sending to
                // the server happen in that command.
                SetAclCommand command = new SetAclCommand(this, new FolderInfo(folder), acl);
                cancellationToken.Register(() => command.Abort());
                // Only the completion status is reported; no result data comes back from a set.
                command.Completed += (sender, eventArgs) => completed(eventArgs);
                queue.AddCommand(command);
            }
        }

        /// <summary>
        /// Runs on the synchronizer's queue. Execute stores its result in principals, which the
        /// Completed handler in GetPrincipalsAsync then reads through Principals.
        /// </summary>
        private class GetPrincipalsCommand : Command
        {
            private readonly Synchronizer synchronizer;
            private readonly FolderInfo folderInfo;
            private readonly string searchString;
            private readonly bool applyToPrincipalCollectionSet;
            private IList<PrincipalReference> principals;

            public GetPrincipalsCommand(Synchronizer synchronizer, FolderInfo folderInfo, string searchString, bool applyToPrincipalCollectionSet)
            {
                this.applyToPrincipalCollectionSet = applyToPrincipalCollectionSet;
                this.synchronizer = synchronizer;
                this.folderInfo = folderInfo;
                this.searchString = searchString;
            }

            /// <summary>
            /// Used when there is no search text. It runs a Depth 0 PROPFIND for the folder's
            /// principal-collection-set, then one PROPFIND per listed collection for displayname
            /// and resourcetype. Every principal found goes into the list.
            /// </summary>
            private void GetAllPrincipals(Folder folder, out IList<PrincipalReference> principals)
            {
                // The out parameter here is the command's own principals field, passed in from
                // Execute, so each assignment and each Add changes the field directly. If a later
                // request throws, Principals shows the entries gathered so far.
                principals = null;

                PropfindCommand cmd = new PropfindCommand(GetFullPath(synchronizer.Account, folder), 0, new PropertyDefinition("DAV:", "principal-collection-set"));

                ResponseItem response;
                using (MultiStatusResponse resp = (MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd, CancellationToken))
                {
                    // The item is looked up by the exact string of the request URI. The
                    // principal-collection-set property must have status 200, or the whole call fails.
                    if (!(resp.Success && resp.Items.TryGetValue(cmd.Uri.ToString(), out response) && response.Properties.TryGetValue("principal-collection-set", out ProtocolCommands.Property property) && property.PropertyStatus.Status == HttpStatusCode.OK))
                    {
                        throw new OperationException(synchronizer.Account, SynchronizerResources.FailedToGetPrincipals, resp.StatusMessage);
                    }
                }

                // The list is created only after the first request has passed its checks. When
                // that request fails, principals stays null.
                principals = new List<PrincipalReference>();
                // The property's XML value is parsed into a set of collection URI strings. Each
                // string is resolved against the account by GetAbsolutePath below.
                ICollection<string> principalCollectionSet = AccessControl.WebDavPrincipalCollectionSet.Create(response.Properties["principal-collection-set"].Value);
                foreach (string uri in principalCollectionSet)
                {
                    // Depth Int32.MaxValue asks for the entire tree under each principal collection.
                    // A collection whose request fails is skipped without an error.
                    PropfindCommand cmd2 = new PropfindCommand(GetAbsolutePath(synchronizer.Account, uri), Int32.MaxValue, new PropertyDefinition("DAV:", "displayname"), new PropertyDefinition("DAV:", "resourcetype"));

                    using (MultiStatusResponse resp = (MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd2, CancellationToken))
                    {
                        if (resp.Success)
                        {
                            foreach (KeyValuePair<string, ResponseItem> entry in resp.Items)
                            {
                                // Both properties must be present with status 200. A response item
                                // that has only one of them is left out silently.
                                if (entry.Value.Properties.TryGetValue("displayname", out ProtocolCommands.Property displayName) && displayName.PropertyStatus.Status == HttpStatusCode.OK
                                    && entry.Value.Properties.TryGetValue("resourcetype", out ProtocolCommands.Property resourceType) && resourceType.PropertyStatus.Status == HttpStatusCode.OK)
                                {
                                    // For example, resource types {collection, principal} are
                                    // kept, while {principal, calendar-proxy-read} are dropped by
                                    // the test below.
                                    List<string> resourceTypes = new List<string>(CalDavXml.GetResourceTypes(resourceType.Value));
                                    // Only real principals are listed. The calendar proxy read and write
                                    // groups also carry the principal type, so they are filtered out.
                                    if (resourceTypes.Contains("principal") && !resourceTypes.Contains("calendar-proxy-write") && !resourceTypes.Contains("calendar-proxy-read"))
                                    {
                                        // The principal's identity is the original string of the
                                        // item's URI, and its name is the raw displayname value.
                                        principals.Add(new PrincipalReference(new Principal(entry.Value.Uri.OriginalString, displayName.Value)));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// There are two paths. An empty search lists every principal; otherwise a single
            /// principal search request matches the search string against the chosen properties.
            /// </summary>
            private void GetPrincipals(Folder folder, string searchString, out IList<PrincipalReference> principals)
            {
                // A null or empty search lists every principal instead of running a property search.
                if (String.IsNullOrEmpty(searchString))
                {
                    GetAllPrincipals(folder, out principals);
                    return;
                }

                // As in GetAllPrincipals, this writes straight to the command's field. It stays
                // null if the request throws or reports failure.
                principals = null;

                PropertyDefinition displayNameProperty = new PropertyDefinition("DAV:", "displayname");
                KeyValuePair<PropertyDefinition, string>[] searchProperties;
                // Without the calendarserver principal search option, only displayname is matched.
                // With it, first name, last name and email are matched too.
                if ((synchronizer.Account.CalDavConfiguration.DavOptions & DavOptions.CalendarServerPrincipalPropertySearch) == 0)
                {
                    searchProperties = new KeyValuePair<PropertyDefinition, string>[] { new KeyValuePair<PropertyDefinition, string>(displayNameProperty, searchString) };
                }
                else
                {
                    PropertyDefinition firstNameProperty = new PropertyDefinition("http://calendarserver.org/ns/", "first-name");
                    PropertyDefinition lastNameProperty = new PropertyDefinition("http://calendarserver.org/ns/", "last-name");
                    PropertyDefinition emailAddressProperty = new PropertyDefinition("http://calendarserver.org/ns/", "email-address-set");
                    searchProperties = new KeyValuePair<PropertyDefinition, string>[] {
                        new KeyValuePair<PropertyDefinition, string>(displayNameProperty, searchString),
                        new KeyValuePair<PropertyDefinition, string>(firstNameProperty, searchString),
                        new KeyValuePair<PropertyDefinition, string>(lastNameProperty, searchString),
                        new KeyValuePair<PropertyDefinition, string>(emailAddressProperty, searchString)
                    };
                }

                // The request is made against the folder's server URI. The loop below reads
                // displayname from each result, so displayNameProperty is passed a second time on
                // its own.
                PrincipalSearchCommand cmd = new PrincipalSearchCommand(GetFullPath(synchronizer.Account, folder), applyToPrincipalCollectionSet, searchProperties, displayNameProperty);

                using (MultiStatusResponse response = (MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd, CancellationToken))
                {
                    if (!response.Success)
                    {
                        throw new OperationException(synchronizer.Account, SynchronizerResources.FailedToGetPrincipals, response.StatusMessage);
                    }

                    // A successful response with no items gives an empty list, not null.
                    principals = new List<PrincipalReference>();
                    foreach (ResponseItem item in response.Items.Values)
                    {
                        // Items without a displayname of status 200 are skipped, even if they
                        // matched the search.
                        if (item.Properties.TryGetValue("displayname", out ProtocolCommands.Property displayName) && displayName.PropertyStatus.Status == HttpStatusCode.OK)
                        {
                            principals.Add(new PrincipalReference(new Principal(item.Uri.OriginalString, displayName.Value)));
                        }
                    }
                }
            }

            public override void Execute(WorkerStatus status)
            {
                // Passing the field as the out argument means the result exists only after this
                // call. Principals returns null until then.
                GetPrincipals(folderInfo.Folder, searchString, out principals);
            }

            public IList<PrincipalReference> Principals
            {
                get { return principals; }
            }
        }

        /// <summary>
        /// Two requests are made in order. First an acl-principal-prop-set report collects the
        /// display names of the principals in the ACL. Then a Depth 0 PROPFIND on the folder
        /// fetches the privilege set, restrictions, ACL and the current user's privileges. Results
        /// are stored in the three fields for the Completed handler.
        /// </summary>
        private class GetAclCommand : Command
        {
            private readonly Synchronizer synchronizer;
            private readonly FolderInfo folderInfo;
            private PrivilegeMap privilegeMap;
            private Restrictions restrictions;
            private AccessControlList acl;

            public GetAclCommand(Synchronizer synchronizer, FolderInfo folderInfo)
            {
                this.synchronizer = synchronizer;
                this.folderInfo = folderInfo;
            }

            public override void Execute(WorkerStatus status)
            {
                AclPrincipalPropSetCommand cmd2 = new AclPrincipalPropSetCommand(GetFullPath(synchronizer.Account, folderInfo.Folder), new PropertyDefinition("DAV:", "displayname"));
                // The map is keyed by the principal's Uri. It is passed to WebDavAcl.Create so
                // that ACL entries can carry display names. The read-only path does not use it.
                Dictionary<Uri, Principal> principals = new Dictionary<Uri, Principal>();
                using (MultiStatusResponse response2 = (MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd2, CancellationToken))
                {
                    // Do not fail if this fails, we are running against a non-compliant CalDAV server
                    if (response2.Success)
                    {
                        foreach (ResponseItem principalResponse in response2.Items.Values)
                        {
                            if (principalResponse.Properties.TryGetValue("displayname", out ProtocolCommands.Property displayName) && displayName.PropertyStatus.Status == HttpStatusCode.OK)
                            {
                                // Dictionary.Add throws ArgumentException if the report lists the
                                // same URI twice.
                                principals.Add(principalResponse.Uri, new Principal(principalResponse.Uri.OriginalString, displayName.Value));
                            }
                        }
                    }
                }

                PropfindCommand cmd = new PropfindCommand(GetFullPath(synchronizer.Account, folderInfo.Folder), 0, new PropertyDefinition("DAV:", "supported-privilege-set"),
                    new PropertyDefinition("DAV:", "acl-restrictions"), new PropertyDefinition("DAV:", "acl"),
                    new PropertyDefinition("DAV:", "current-user-privilege-set"));

                ResponseItem response;
                using (MultiStatusResponse resp = (MultiStatusResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, cmd, CancellationToken))
                {
                    // supported-privilege-set is required in every case. Without it there is no
                    // privilege map and the command fails.
                    if (!(resp.Success && resp.Items.TryGetValue(cmd.Uri.ToString(), out response) && response.Properties.TryGetValue("supported-privilege-set", out ProtocolCommands.Property property) && property.PropertyStatus.Status == HttpStatusCode.OK))
                    {
                        throw new OperationException(synchronizer.Account, SynchronizerResources.FailedToGetAcl, resp.StatusMessage);
                    }

                    // If acl or acl-restrictions is missing or not 200, a read-only view is built from
                    // the current user's own privileges. If those are missing too, the call fails.
                    if (!response.Properties.TryGetValue("acl-restrictions", out property) || property.PropertyStatus.Status != HttpStatusCode.OK
                        || !response.Properties.TryGetValue("acl", out property) || property.PropertyStatus.Status != HttpStatusCode.OK)
                    {
                        if (response.Properties.TryGetValue("current-user-privilege-set", out property) && property.PropertyStatus.Status == HttpStatusCode.OK)
                        {
                            try
                            {
                                privilegeMap = AccessControl.WebDavPrivilegeMap.Create(response.Properties["supported-privilege-set"].Value);
                                // This path yields a read-only view: the list holds just the
                                // current user's privileges, not the folder's full ACL.
                                restrictions = new Restrictions(Restriction.ReadOnly);
                                acl = AccessControl.WebDavAcl.CreateFromPrivilegeSet(response.Properties["current-user-privilege-set"].Value, privilegeMap);
                            }
                            catch (XmlException ex)
                            {
                                // Only XmlException is turned into an OperationException, and it
                                // carries the parser's message without the FailedToGetAcl text.
                                // Other exceptions pass through unchanged.
                                throw new OperationException(synchronizer.Account, ex.Message);
                            }
                        }
                        else
                        {
                            throw new OperationException(synchronizer.Account, SynchronizerResources.FailedToGetAcl, resp.StatusMessage);
                        }
                    }
                    else
                    {
                        try
                        {
                            privilegeMap = AccessControl.WebDavPrivilegeMap.Create(response.Properties["supported-privilege-set"].Value);
                            // Here the server's own acl-restrictions are parsed, in contrast to
                            // the fixed ReadOnly of the fallback path.
                            restrictions = AccessControl.WebDavAclRestrictions.Create(response.Properties["acl-restrictions"].Value);
                            // The ACL is parsed against the privilege map, and its principals are
                            // joined with the display names from the first request. Principals not
                            // found in that map get whatever WebDavAcl.Create gives them.
                            acl = AccessControl.WebDavAcl.Create(response.Properties["acl"].Value, privilegeMap, principals);
                        }
                        catch (XmlException ex)
                        {
                            throw new OperationException(synchronizer.Account, ex.Message);
                        }
                    }
                }
            }

            /// <summary>
            /// This property and the two after it are null until Execute has run its chosen branch
            /// without throwing.
            /// </summary>
            public PrivilegeMap PrivilegeMap
            {
                get { return privilegeMap; }
            }

            public Restrictions Restrictions
            {
                get { return restrictions; }
            }

            public AccessControlList Acl
            {
                get { return acl; }
            }
        }
    }
}
