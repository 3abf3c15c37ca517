/*
 * Maps Google Tasks task lists to task folders and keeps them in step with the service through the
 * Tasks API client in Service. Before going online, it looks up the default task list once, when
 * the configuration holds no default tasks id, and records that id before the base step runs.
 * Listing pages through every task list. Uploads insert or patch a list by title and store the
 * returned id and ETag. Deletes treat a list that is already missing as done. Requests run by the
 * base class are wrapped in a GenericGapiCommand for the account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Google.Apis.Requests;
using Google.Apis.Tasks.v1;
using Google.Apis.Tasks.v1.Data;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Gdata
{
    internal class TaskFolderSynchronizer : Common.FolderSynchronizer
    {
        public TaskFolderSynchronizer(GdataAccount account)
            : base(account, FolderType.Task)
        {
        }

        /// <summary>
        /// Every method here dereferences this client, so it has to be set before any request is
        /// run.
        /// </summary>
        public TasksService Service { get; set; }

        public override void GoOnlinePre()
        {
            RunRequest(
                delegate (WorkerStatus workerStatus, CancellationToken cancellationToken)
                {
                    // The lookup runs only while no id is stored, so later go-online passes skip
                    // the extra call.
                    if (((GdataCalendarAccountConfiguration)account.Configuration).DefaultTasksId == null)
                    {
                        // "@default" is the Tasks API alias for the user's default list; the
                        // list's real id is what gets stored as the default tasks path.
                        var defaultTasksList = Service.Tasklists.Get("@default").FetchWithCancellation(cancellationToken);
                        ((GdataAccount)account).UpdateDefaultPath(SpecialFolderType.DefaultTasks, defaultTasksList.Id);
                    }
                },
                null,
                global::RenriVel.Resources.Protocols.Gdata_base.DefaultTaskListError);

            base.GoOnlinePre(); 
        }

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new GenericGapiCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
        }

        Storage.Application.Folder TaskListToFolder(TaskList taskList)
        {
            // The list id serves as both the constructor id and the UniqueId, and the title
            // becomes the displayName property.
            var folder = new Storage.Application.Folder(null, FolderType.Task, taskList.Id) { dataObject = { Properties = { ["displayName"] = taskList.Title } } };
            folder.dataObject.UniqueId = taskList.Id;
            // Here VersionId takes the list's Updated value, whereas Upload stores the ETag.
            folder.dataObject.VersionId = taskList.Updated;

            return folder;
        }

        protected override Storage.Application.Folder[] GetFolderList(Storage.Application.Folder homeFolder, CancellationToken cancellationToken)
        {
            var request = Service.Tasklists.List();
            var folderList = new List<Storage.Application.Folder>();

            // The loop follows NextPageToken until the service sends none; a page whose Items is
            // null adds nothing but does not end the loop.
            for (;;)
            {
                TaskLists response = request.FetchWithCancellation(cancellationToken);
                if (response.Items != null)
                {
                    folderList.AddRange(response.Items.Select(TaskListToFolder));
                }

                if (response.NextPageToken == null)
                {
                    break;
                }

                request.PageToken = response.NextPageToken;
            }

            return folderList.ToArray();
        }

        protected Storage.Application.Folder GetFolder(Storage.Application.Folder folder)
        {
            // This reads the list again without a cancellation token and converts it the same way
            // listing does.
            return TaskListToFolder(Service.Tasklists.Get((string)folder.dataObject.UniqueId).Fetch());
        }

        protected override void Upload(FolderUploadContext uploadContext, Storage.Application.Folder folder, CancellationToken cancellationToken)
        {
            try
            {
                TaskList result;
                // A folder without a UniqueId has never reached the server, so it is inserted;
                // otherwise only its title is patched onto the existing list.
                if (folder.dataObject.UniqueId == null)
                {
                    var list = new TaskList { Title = folder.DisplayName };
                    result = Service.Tasklists.Insert(list).FetchWithCancellation(
                        cancellationToken);
                }
                else
                {
                    var list = new TaskList { Title = folder.DisplayName };
                    result = Service.Tasklists.Patch(list, (string)folder.dataObject.UniqueId).FetchWithCancellation(
                        cancellationToken);
                }

                // The server's id and ETag are written onto the folder before Commit, so the
                // committed state carries the server identity.
                folder.dataObject.UniqueId = result.Id;
                folder.dataObject.VersionId = result.ETag;

                uploadContext.Commit();
            }
            catch (Google.GoogleApiRequestException exception)
            {
                // A Forbidden answer for a list that already exists leads to a fresh read of that
                // list, and the local folder is reverted to the server copy. Any other error, or a
                // failure on a new folder, is rethrown without a commit.
                if (folder.dataObject.UniqueId != null && exception.HttpStatusCode == System.Net.HttpStatusCode.Forbidden)
                {
                    Storage.Application.Folder actual;
                    if ((actual = GetFolder(folder)) != null)
                    {
                        uploadContext.RevertTo(actual);
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        }

        protected override void Delete(FolderDeleteContext deleteContext, Storage.Application.Folder folder, CancellationToken cancellationToken)
        {
            try
            {
                Service.Tasklists.Delete((string)folder.dataObject.UniqueId).FetchWithCancellation(
                    cancellationToken);
            }
            catch (Google.GoogleApiRequestException exception)
            {
                // A 404 means the list is already gone, so the delete is still committed; any
                // other error propagates and nothing is committed.
                if (exception.HttpStatusCode != System.Net.HttpStatusCode.NotFound)
                {
                    throw;
                }
            }

            deleteContext.Commit();
        }
    }
}
