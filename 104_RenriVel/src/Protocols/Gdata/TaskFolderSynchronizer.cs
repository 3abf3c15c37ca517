/*
 * Maps Google Tasks task lists onto local Task folders for the common FolderSynchronizer base.
 * Every request runs through a GenericGapiCommand made by CreateRequestCommand, so all calls share
 * its retry and credential handling. Going online first looks up the default task list id if none
 * is stored. Listing pages through all task lists, and upload inserts or patches a list's title.
 * Delete removes a list and treats an already missing one as done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Google.Apis.Tasks.v1;
using Google.Apis.Tasks.v1.Data;
using Google.Apis.Util;
using Google;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Resources.Protocols;

namespace RenriVel.Protocols.Gdata {
	class TaskFolderSynchronizer: RenriVel.Protocols.Common.FolderSynchronizer {
		/// <summary>
		/// Must be assigned before any request runs, because every method dereferences it.
		/// </summary>
		public TasksService Service { get; set; }

		public TaskFolderSynchronizer(GdataAccount account) : base(account, FolderType.Task) {
		}
		
		public override void GoOnlinePre() {
			RunRequest((workerStatus, cancellationToken) => {
			   // "@default" asks the Tasks API for the user's default list. The lookup runs only
			   // once, when no id has been stored yet.
			   if(((GdataAccount)account).GdataConfiguration.DefaultTasksId == null) {
				   var defaultTaskList = Service.Tasklists.Get("@default").FetchWithCancellation(cancellationToken);
				   ((GdataAccount)account).UpdateDefaultPath(SpecialFolderType.DefaultTasks, defaultTaskList.Id);
			   }
		   }, null, Gdata_base.DefaultTaskListError);
			base.GoOnlinePre();
		}

		protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams) {
			return new GenericGapiCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
		}

		Folder TaskListToFolder(TaskList taskList) {
		  var folder = new Folder(FolderType.Task, taskList.Id);
			// The title becomes displayName, the id is both name and UniqueId, and VersionId comes
			// from the list's Updated value.
			folder.dataObject.Properties["displayName"] = taskList.Title;
			folder.dataObject.UniqueId = taskList.Id;
		  folder.dataObject.VersionId = taskList.Updated;
			return folder;
		}

		protected override Folder[] GetFolderList(Folder homeFolder, CancellationToken cancellationToken) {
			TasklistsResource.ListRequest request = Service.Tasklists.List();
			var list = new List<Folder>();
			// Fetches page after page until NextPageToken is null; a page with null Items adds
			// nothing.
			do {
				var response = request.FetchWithCancellation(cancellationToken);
			  if(response.Items != null) {
				  list.AddRange(response.Items.Select(TaskListToFolder));
			  }

				if(response.NextPageToken == null) {
					break;
				}
				request.PageToken = response.NextPageToken;
			} while(true);

			return list.ToArray();
		}

		protected Folder GetFolder(Folder folder) {
			// Unlike the other requests, this fetch takes no cancellation token.
			var response = Service.Tasklists.Get((string)folder.dataObject.UniqueId).Fetch();
			return TaskListToFolder(response);
		}

		protected override void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken) {
			try {
				TaskList response;
				// A null UniqueId means the list is not on the server yet, so it is inserted;
				// otherwise only its title is patched.
				if(folder.dataObject.UniqueId == null)
					response = Service.Tasklists.Insert(new TaskList() { Title = folder.DisplayName }).FetchWithCancellation(cancellationToken);
				else
					response = Service.Tasklists.Patch(new TaskList() { Title = folder.DisplayName }, (string)folder.dataObject.UniqueId).FetchWithCancellation(cancellationToken);
				folder.dataObject.UniqueId = response.Id;
				folder.dataObject.VersionId = response.ETag;
				uploadContext.Commit();
			} catch(GoogleApiRequestException e) {
				// When the server refuses a change to an existing list with 403, the local folder
				// is reverted to the server's copy instead of failing.
				if(folder.dataObject.UniqueId != null && e.HttpStatusCode == System.Net.HttpStatusCode.Forbidden) {
					Folder ret;
					if((ret = GetFolder(folder)) != null) {
						uploadContext.RevertTo(ret);
						return;
					}
				}
				throw;
			}
		}

		protected override void Delete(FolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken) {
			try {
				Service.Tasklists.Delete((string)folder.dataObject.UniqueId).FetchWithCancellation(cancellationToken);
			} catch(GoogleApiRequestException e) {
				// A 404 means the list is already gone, so the delete is still committed.
				if(e.HttpStatusCode != System.Net.HttpStatusCode.NotFound) {
					throw;
				}
			}
			deleteContext.Commit();
		}
	}
}
