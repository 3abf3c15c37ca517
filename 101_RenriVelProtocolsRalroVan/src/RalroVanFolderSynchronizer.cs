using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.RalroVan.Folder.Objects;
using RenriVel.Storage.Application;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading;
using StorageFolder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Protocols.RalroVan
{
    /// <summary>
    /// The folders of a RalroVan account under its account folder: the user's profile gives the account's addresses,
    /// the folder tree (<see cref="Folder.Objects.Folder"/>) gives the calendars (its sub_calendars, nested as the
    /// server nests them), the first of which is the default calendar. The mail folders (sub_folders) have no item
    /// synchronizer in this build and are not listed. A calendar is renamed on the server; new calendars cannot be
    /// created there.
    /// </summary>
    internal class RalroVanFolderSynchronizer : FolderSynchronizer
    {
        private RalroVanAccount RalroVanAccount => (RalroVanAccount)account;

        public RalroVanFolderSynchronizer(RalroVanAccount account)
            : base(account, FolderType.Event)
        {
        }

        protected override bool IsReadOnly => RalroVanAccount.IsReadOnly;

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
            => new GenericRalroVanCommand(RalroVanAccount, action, cancellationToken, errorFormat, errorParams);

        /// <summary>The profile is read before the folders, so the events name the account by its address.</summary>
        public override void GoOnlinePre()
        {
            RunRequest((status, cancellationToken) =>
            {
                var profile = RalroVanAccount.HttpClient.GetFromJsonAsync<Folder.Objects.Profile>("profile", cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                if (profile != null && !string.IsNullOrEmpty(profile.PrimaryEmail))
                    RalroVanAccount.RalroVanAccountConfiguration.UserAddressSet = new[] { profile.PrimaryEmail }.Concat(profile.Aliases).ToArray();
            }, null, string.Empty);

            base.GoOnlinePre();
        }

        protected override StorageFolder[] GetFolderList(StorageFolder homeFolder, CancellationToken cancellationToken)
        {
            var root = RalroVanAccount.HttpClient.GetFromJsonAsync<Folder.Objects.Folder>("folders", cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
            var folders = new List<StorageFolder>();
            if (root != null)
                AddCalendars(folders, root.SubCalendars, 0);

            if (folders.Count > 0)
            {
                var specialFolderIds = RalroVanAccount.RalroVanAccountConfiguration.SpecialFolderIds;
                if (!specialFolderIds.TryGetValue(SpecialFolderType.DefaultCalendar.ToString(), out var defaultId) || !folders.Any(f => Equals(f.dataObject.UniqueId, defaultId)))
                    specialFolderIds[SpecialFolderType.DefaultCalendar.ToString()] = (string)folders[0].dataObject.UniqueId;
            }

            return folders.ToArray();
        }

        /// <summary>Adds the calendars after their parent; a folder's parent is its 1-based place in the list (0: the home folder).</summary>
        private void AddCalendars(List<StorageFolder> folders, List<Folder.Objects.Folder> calendars, ulong parent)
        {
            foreach (var calendar in calendars)
            {
                var folder = new StorageFolder(account, FolderType.Event, calendar.Id);
                folder.dataObject.DisplayName = calendar.Name;
                folder.dataObject.UniqueId = calendar.Id;
                folder.dataObject.VersionId = calendar.Name;
                folder.dataObject.ParentFolderId = parent;
                if (calendar.SharedPermission == SharePermission.Read)
                    folder.Flags |= Storage.FolderFlags.ReadOnly;
                folders.Add(folder);
                AddCalendars(folders, calendar.SubCalendars, (ulong)folders.Count);
            }
        }

        protected override void Upload(FolderUploadContext uploadContext, StorageFolder folder, CancellationToken cancellationToken)
        {
            if (folder.dataObject.UniqueId == null)
            {
                uploadContext.FailedToCreate(string.Format(Resources.Base.FolderCannotBeCreated, folder.DisplayName));
                return;
            }

            var request = new UpdateCalendar { CalendarId = (string)folder.dataObject.UniqueId, CalendarName = folder.DisplayName };
            using var response = RalroVanAccount.HttpClient.PostAsJsonAsync("calendars/update", request, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
            response.EnsureSuccessStatusCode();
            folder.dataObject.VersionId = folder.DisplayName;
            uploadContext.Commit();
        }
    }
}
