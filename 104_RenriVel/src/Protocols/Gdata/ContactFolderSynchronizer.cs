/*
 * Exposes a Gdata account's contact groups as read-only contact folders. For the "Contacts" home
 * folder only, GetFolderList reads the groups feed with credential-based request settings. It
 * turns each kept group into a Folder whose restriction query selects contacts in the account's
 * first contact home folder that carry the category named after the group. Requests run inside
 * GenericGdataCommand, and Upload and Delete throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Protocols.Common;
using Google.GData.Client;
using Google.Contacts;
using Google.GData.Contacts;
using RenriVel.Storage.Query;
using RenriVel.Utils;
using System.Windows.Forms;
using RenriVel.Categories;

namespace RenriVel.Protocols.Gdata
{
	class ContactFolderSynchronizer : FolderSynchronizer
	{
		public ContactFolderSynchronizer(GdataAccount account)
			: base(account, FolderType.Contact)
		{
		}

		protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			return new GenericGdataCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
		}

		protected RequestSettings CreateRequestSettings()
		{
			RequestSettings result;
			// For OAuth accounts, the credential's Password field is passed as the access token.
			// Otherwise plain username and password are used.
			if (account.Credentials.IsOAuth)
			{
				result = new RequestSettings(Application.ProductName, new OAuth2Parameters()
				{
					AccessToken = account.Credentials.Password,
					ClientId = account.Credentials.OAuthHelper.DeveloperKey,
					ClientSecret = account.Credentials.OAuthHelper.DeveloperSecret
				});
			}
			else
			{
				result = new RequestSettings(Application.ProductName, account.Credentials.UserName, account.Credentials.Password);
			}
			return result;
		}

		string GetGroupName(GroupEntry group)
		{
			// The 14-character "System Group: " prefix is removed from system group titles only,
			// so "System Group: Friends" becomes "Friends".
			if (group.SystemGroup != null && group.Title.Text.StartsWith("System Group: "))
			{
				return group.Title.Text.Substring(14);
			}
			return group.Title.Text;
		}


		internal Folder CreateGroupFolder(GroupEntry group)
		{
			// The folder name is the escaped group id, and UniqueId keeps the raw id. The category
			// is looked up by the group's display name.
			var homeFolder = new Folder(FolderType.Contact, Uri.EscapeDataString(group.Id.Uri.Content));
			var groupName = GetGroupName(group);
			var category = CategoriesManager.Instance.GetCategory(groupName, CategoryParentTypes.Contact);
			homeFolder.RestrictionQuery = new QueryDefinition(new BooleanQuery(true, new FieldQuery("folder", account.GetHomeSet(FolderType.Contact).First().dataObject.Oid),
																						 new FieldQuery("categoryId", category.ID.ToString(CultureInfo.InvariantCulture))));
			homeFolder.dataObject.Properties["displayName"] = groupName;
			homeFolder.dataObject.Properties["categoryName"] = category.Name;
			homeFolder.dataObject.UniqueId = group.Id.Uri.Content;
			
			return homeFolder;
		}

		protected override Folder[] GetFolderList(Folder homeFolder, CancellationToken cancellationToken)
		{
			// Only the home folder named "Contacts" has groups beneath it; every other home folder
			// gets an empty list.
			if (homeFolder.Name != "Contacts")
				return new Folder[0];

			var settings = CreateRequestSettings();
			var r = new ContactsRequestExt(settings);

			GroupsQuery query = new ContactsQuery(GroupsQuery.CreateGroupsUri("default"));
			query.StartIndex = 1;
			// StartIndex is 1-based, and the near-maximum count asks for all groups in a single
			// query.
			query.NumberToRetrieve = int.MaxValue - 1;
			var feed = r.Service.Query(query);

			var list = new List<Folder>();

			// For Google Apps accounts, only user groups and the "Contacts" system group are kept.
			// Other accounts keep every group that is not deleted.
			bool isNotGoogleAccounts = !((GdataAccount)account).IsGoogleApps;
			Dictionary<string, bool> duplicates = new Dictionary<string, bool>();

			foreach (GroupEntry entry in feed.Entries)
			{
				if (entry.Deleted) continue;

				if (isNotGoogleAccounts || entry.SystemGroup == null || entry.SystemGroup == "Contacts")
				{
					var groupFolder = CreateGroupFolder(entry);

					// Groups that resolve to the same category are de-duplicated, and the first
					// one wins. The default contacts path is updated only when the "Contacts"
					// system group is the one kept.
					if (!duplicates.ContainsKey(groupFolder.AssociatedCategoryName))
					{
						list.Add(groupFolder);
						if (entry.SystemGroup == "Contacts")
							((GdataAccount)account).UpdateDefaultPath(SpecialFolderType.DefaultContacts, groupFolder.Name);
						duplicates[groupFolder.AssociatedCategoryName] = true;
					}
				}
			}

			return list.ToArray();
		}

		protected override bool IsReadOnly
		{
			get { return true; }
		}

		protected override void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		protected override void Delete(FolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}
	}
}
