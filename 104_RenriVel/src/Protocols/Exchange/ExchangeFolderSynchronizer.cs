using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;
using Folder = RenriVel.Storage.Application.Folder;
using EwsFolder = Microsoft.Exchange.WebServices.Data.Folder;

namespace RenriVel.Protocols.Exchange
{
	/// <summary>
	/// The folder tree of an Exchange account over EWS: lists the mailbox folders (or, for the public
	/// folder account, the subscribed public folders), creates and renames folders, and reads and
	/// changes the mailbox delegates.
	/// </summary>
	internal class ExchangeFolderSynchronizer : FolderSynchronizer
	{
		private readonly ExchangeAccount exchangeAccount;

		public ExchangeFolderSynchronizer(ExchangeAccount account) : base(account, FolderType.Root | FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task)
		{
			this.exchangeAccount = account;
		}

		protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			return new ExchangeGenericCommand(exchangeAccount, action, cancellationToken, errorFormat, errorParams);
		}

		/// <summary>The mailbox the account works on: the delegator's for a delegated account, else the user's own.</summary>
		private Mailbox GetMailbox()
		{
			return new Mailbox(exchangeAccount.ExchangeConfiguration.MailboxId ?? exchangeAccount.UserAddresses.First().OriginalString.Substring("mailto:".Length));
		}

		private static FolderType GetFolderType(string folderClass)
		{
			// A folder without a class holds mail, as the mailbox root's subfolders do.
			if (folderClass == null || folderClass.StartsWith("IPF.Note", StringComparison.OrdinalIgnoreCase))
				return FolderType.Mail;
			if (folderClass.StartsWith("IPF.Appointment", StringComparison.OrdinalIgnoreCase))
				return FolderType.Event;
			if (folderClass.StartsWith("IPF.Contact", StringComparison.OrdinalIgnoreCase))
				return FolderType.Contact;
			if (folderClass.StartsWith("IPF.Task", StringComparison.OrdinalIgnoreCase))
				return FolderType.Task;
			return FolderType.None;
		}

		private static string GetFolderClass(FolderType type)
		{
			if ((type & FolderType.Event) != 0)
				return "IPF.Appointment";
			if ((type & FolderType.Contact) != 0)
				return "IPF.Contact";
			if ((type & FolderType.Task) != 0)
				return "IPF.Task";
			return "IPF.Note";
		}

		/// <summary>
		/// The mailbox's well-known folders become the account's special folders, so new mail, events, contacts and
		/// tasks go there. They sit right under the mailbox root, so their name is their path in the account.
		/// </summary>
		private void ChangeSpecialFolders(ExchangeService service)
		{
			var wellKnown = new Dictionary<WellKnownFolderName, SpecialFolderType>
			{
				{ WellKnownFolderName.Inbox, SpecialFolderType.Inbox }, { WellKnownFolderName.SentItems, SpecialFolderType.Sent },
				{ WellKnownFolderName.Drafts, SpecialFolderType.Draft }, { WellKnownFolderName.DeletedItems, SpecialFolderType.Trash },
				{ WellKnownFolderName.JunkEmail, SpecialFolderType.Spam }, { WellKnownFolderName.Contacts, SpecialFolderType.DefaultContacts },
				{ WellKnownFolderName.Calendar, SpecialFolderType.DefaultCalendar }, { WellKnownFolderName.Tasks, SpecialFolderType.DefaultTasks },
			};
			foreach (var pair in wellKnown)
			{
				try
				{
					exchangeAccount.ChangeSpecialFolder(pair.Value, EwsFolder.Bind(service, new FolderId(pair.Key, GetMailbox())).DisplayName);
				}
				catch (ServiceResponseException)
				{
					// The mailbox has no such folder: the special folder keeps its path.
				}
			}
		}

		protected override Folder[] GetFolderList(Folder homeFolder, CancellationToken cancellationToken)
		{
			ExchangeService service = exchangeAccount.ExchangeService;
			List<EwsFolder> serverFolders = new List<EwsFolder>();
			string[] listedFolderIds = exchangeAccount.ExchangeConfiguration.ListedFolderIds;
			if (listedFolderIds != null && listedFolderIds.Length > 0)
			{
				// The public folder account lists only the subscribed folders, each at the top.
				foreach (string id in listedFolderIds)
				{
					serverFolders.Add(EwsFolder.Bind(service, new FolderId(id)));
				}
			}
			else
			{
				FolderView view = new FolderView(int.MaxValue) { Traversal = FolderTraversal.Deep };
				serverFolders.AddRange(service.FindFolders(new FolderId(WellKnownFolderName.MsgFolderRoot, GetMailbox()), view));
				ChangeSpecialFolders(service);
			}

			List<Folder> folders = new List<Folder>();
			Dictionary<string, int> keys = new Dictionary<string, int>();
			Queue<KeyValuePair<string, Folder>> foldersWithParents = new Queue<KeyValuePair<string, Folder>>();
			HashSet<string> serverIds = new HashSet<string>(serverFolders.Select(f => f.Id.UniqueId));
			foreach (EwsFolder serverFolder in serverFolders)
			{
				FolderType type = GetFolderType(serverFolder.FolderClass);
				if (type == FolderType.None)
				{
					continue;
				}

				string serverId = serverFolder.Id.UniqueId;
				Folder f = new Folder(type, serverFolder.DisplayName);
				f.dataObject.Properties["displayName"] = serverFolder.DisplayName;
				f.dataObject.UniqueId = serverId;
				f.dataObject.VersionId = null;
				// A folder whose parent is not listed is placed at the top.
				string parentId = serverFolder.ParentFolderId?.UniqueId;
				if (parentId != null && serverIds.Contains(parentId))
				{
					foldersWithParents.Enqueue(new KeyValuePair<string, Folder>(parentId, f));
				}
				else
				{
					keys.Add(serverId, folders.Count);
					folders.Add(f);
				}
			}

			// Children are placed after their parents; the parent is given by its one-based index
			// in the returned array.
			bool anythingCreated;
			do
			{
				anythingCreated = false;
				int count = foldersWithParents.Count;
				for (int i = 0; i < count; i++)
				{
					var f = foldersWithParents.Dequeue();
					if (keys.TryGetValue(f.Key, out int index))
					{
						f.Value.dataObject.ParentFolderId = (ulong)index + 1;
						keys.Add((string)f.Value.dataObject.UniqueId, folders.Count);
						folders.Add(f.Value);
						anythingCreated = true;
					}
					else
					{
						foldersWithParents.Enqueue(f);
					}
				}
			}
			while (anythingCreated && foldersWithParents.Count > 0);

			return folders.ToArray();
		}

		protected override void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
		{
			ExchangeService service = exchangeAccount.ExchangeService;
			if (folder.dataObject.UniqueId == null)
			{
				EwsFolder serverFolder = new EwsFolder(service) { DisplayName = folder.DisplayName, FolderClass = GetFolderClass(folder.Type) };
				// A folder under the account folder is created under the mailbox root.
				string parentId = (string)folder.ParentFolder?.dataObject.UniqueId;
				serverFolder.Save(parentId != null ? new FolderId(parentId) : new FolderId(WellKnownFolderName.MsgFolderRoot, GetMailbox()));
				folder.dataObject.UniqueId = serverFolder.Id.UniqueId;
			}
			else
			{
				EwsFolder serverFolder = EwsFolder.Bind(service, new FolderId((string)folder.dataObject.UniqueId));
				serverFolder.DisplayName = folder.DisplayName;
				serverFolder.Update();
			}
			uploadContext.Commit();
		}

		public void GetPublicFoldersAsync(ExchangePublicFolder parentFolder, CancellationToken cancellationToken, Action<CompletionEventArgs, ExchangePublicFolder[]> completed)
		{
			ExchangePublicFolder[] result = null;
			RunRequest((status, ct) =>
			{
				// A folder counts as subscribed when the public folder account lists it.
				HashSet<string> subscribed = new HashSet<string>(exchangeAccount.Accounts.OfType<ExchangeAccount>()
					.Where(a => a.ExchangeConfiguration.MailboxId == null)
					.SelectMany(a => a.ExchangeConfiguration.ListedFolderIds));
				FolderId parentId = parentFolder == null ? new FolderId(WellKnownFolderName.PublicFoldersRoot) : new FolderId(parentFolder.UniqueId);
				result = exchangeAccount.ExchangeService.FindFolders(parentId, new FolderView(int.MaxValue))
					.Select(f => new ExchangePublicFolder(f.Id.UniqueId, f.DisplayName, f.ChildFolderCount > 0, subscribed.Contains(f.Id.UniqueId)))
					.ToArray();
			}, cancellationToken, e => completed(e, result), Resources.Exchange_base.PrefetchFailedError);
		}

		public void GetDelegatesAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, DelegateInformation> completed)
		{
			DelegateInformation result = null;
			RunRequest((status, ct) =>
			{
				result = exchangeAccount.ExchangeService.GetDelegates(GetMailbox(), true);
			}, cancellationToken, e => completed(e, result), Resources.Exchange_base.PrefetchFailedError);
		}

		public void UpdateDelegatesAsync(CancellationToken cancellationToken, List<UserId> removedDelegates, List<DelegateUser> updatedDelegates, List<DelegateUser> addedDelegates)
		{
			RunRequest((status, ct) =>
			{
				ExchangeService service = exchangeAccount.ExchangeService;
				Mailbox mailbox = GetMailbox();
				// Removals go first, so a delegate removed and added again ends up added.
				if (removedDelegates.Count > 0)
				{
					service.RemoveDelegates(mailbox, removedDelegates);
				}
				if (updatedDelegates.Count > 0)
				{
					service.UpdateDelegates(mailbox, null, updatedDelegates);
				}
				if (addedDelegates.Count > 0)
				{
					service.AddDelegates(mailbox, null, addedDelegates);
				}
			}, cancellationToken, null, Resources.Exchange_base.HttpResponseError);
		}
	}
}
