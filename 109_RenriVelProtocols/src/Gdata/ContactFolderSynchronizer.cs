/*
 * Lists the contact groups of a GData account as read-only contact folders, where upload and
 * delete throw NotSupportedException. GetFolderList builds request settings, queries every group
 * of the default user, and turns each kept group into a Folder through CreateGroupFolder and
 * GetGroupName. It also records the system Contacts group as the account's default contacts path.
 * Requests for the base synchronizer run as GenericGdataCommand instances.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage;
using RenriVel.Storage.Application;

using Google.Contacts;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;
using RenriVel.Protocols.Common;

namespace RenriVel.Protocols.Gdata
{
	/// <summary>
	/// Synchronizes contact group folders of the Gdata account.
	/// </summary>
	internal class ContactFolderSynchronizer: Common.FolderSynchronizer
	{
		private static readonly string productName = "RenriVel.Protocols";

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
			RequestSettings rs;

			// OAuth is used when the account has an OAuth helper, with the access token taken from
			// the credential's password field; otherwise user name and password are sent.
			// AutoPaging lets a query follow every page of the feed.
			if (account.Credentials.OAuthHelper != null)
			{
				rs = new RequestSettings(productName, new OAuth2Parameters() { AccessToken = account.Credentials.Password, ClientId = account.Credentials.OAuthHelper.DeveloperKey, ClientSecret = account.Credentials.OAuthHelper.DeveloperSecret });
			}
			else
			{
				rs = new RequestSettings(productName, account.Credentials.UserName, account.Credentials.Password);
			}

			rs.AutoPaging = true;

			return rs;
		}

		private string GetGroupName(GroupEntry group)
		{
			// System group titles carry the 14-character prefix System Group: followed by a space,
			// which is removed to give the plain name.
			if (group.SystemGroup != null && group.Title.Text.StartsWith("System Group: "))
			{
				return group.Title.Text.Substring(14);
			}

			return group.Title.Text;
		}

		internal Folder CreateGroupFolder(GroupEntry group)
		{
			// The folder name is the escaped group id URI, while the unescaped id becomes the
			// unique id.
			Folder f = new Folder(this.account, FolderType.Contact, Uri.EscapeDataString(group.Id.Uri.Content));

			string name = GetGroupName(group);

			f.dataObject.Properties["displayName"] = name;

			f.AssociatedCategoryName = name;

			f.dataObject.UniqueId = group.Id.Uri.Content;

			return f;
		}

		protected override Folder[] GetFolderList(Folder homeFolder, CancellationToken cancellationToken)
		{
			// Groups are listed only under the home folder named Contacts; any other home folder
			// gets an empty list.
			if (homeFolder.Name != "Contacts")
			{
				return new Folder[0];
			}

			ContactsRequestExt request = new ContactsRequestExt(CreateRequestSettings());

			GroupsQuery query = new ContactsQuery(GroupsQuery.CreateGroupsUri("default"));
			query.StartIndex = 1;
			query.NumberToRetrieve = Int32.MaxValue - 1;

			GroupsFeed feed = request.Service.Query(query);

			List<Folder> result = new List<Folder>();

			// For accounts not marked IsGoogleApps every non-deleted group is kept; otherwise only
			// user groups and the Contacts system group.
			bool mainOnly = !((GdataAccount)account).IsGoogleApps;

			Dictionary<string, bool> foldersAdded = new Dictionary<string, bool>();

			foreach (GroupEntry entry in feed.Entries)
			{
				if (!entry.Deleted)
				{
					if (mainOnly || entry.SystemGroup == null || entry.SystemGroup == "Contacts")
					{
						Folder f = CreateGroupFolder(entry);

						// Groups sharing a name are deduplicated, keeping the first, so a Contacts
						// system group whose name is already taken does not update the default
						// path.
						if (!foldersAdded.ContainsKey(f.AssociatedCategoryName))
						{
							result.Add(f);

							if (entry.SystemGroup == "Contacts")
							{
								((GdataAccount)account).UpdateDefaultPath(SpecialFolderType.DefaultContacts, f.Name);
							}

							foldersAdded[f.AssociatedCategoryName] = true;
						}
					}
				}
			}

			return result.ToArray();
		}

		protected override bool IsReadOnly
		{
			get { return true; }
		}

		#region Not supported

		protected override void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
			throw new NotSupportedException();
		}

		protected override void Delete(FolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
		}

		#endregion
	}
}
