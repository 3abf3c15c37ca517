/*
 * Configures and runs a Google Contacts account built around three home folders: contacts, other
 * contacts, and a directory folder that may be absent. The configuration stores the id of a
 * default contacts sub-folder and creates the account from itself. The account sends each folder
 * to a synchronizer. The root goes to the root synchronizer, the three named children of the
 * account folder go to the contact folder synchronizer, and every other folder goes to the
 * sub-folder synchronizer. Item synchronizers are handed out only for the home folders. Going
 * online first adds or removes the directory folder, then brings the synchronizers online in a
 * fixed order and synchronizes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Commands;
using RenriVel.Collections;
using RenriVel.Protocols.Resources;

using Google.GData;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace RenriVel.Protocols.Gdata
{
	/// <summary>
	/// Serializable account settings for Google Contacts; DefaultContactsId names a sub-folder of
	/// the contacts home folder.
	/// </summary>
	[Serializable]
	public sealed class GdataContactsAccountConfiguration :
		GdataAccountConfiguration
	{
		#region Fields

		/// <summary>
		/// Null means no default contacts folder is set; GetSpecialFolderPath then returns null for
		/// DefaultContacts.
		/// </summary>
		private string defaultContactsId;

		#endregion

		#region Methods

		public GdataContactsAccountConfiguration() { }

		public GdataContactsAccountConfiguration(string accountName, string userName, bool enabled, int priority) :
			base(accountName, userName, enabled, priority)
		{
		}

		public GdataContactsAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority) :
			base(accountName, credentials, enabled, priority)
		{
		}

		#endregion

		#region Properties

		public string DefaultContactsId
		{
			get { return defaultContactsId; }
			// Change notification is raised only when the value really changes, so assigning the
			// same id again is silent.
			set
			{
				if (defaultContactsId != value)
				{
					defaultContactsId = value;
					OnPropertyChanged("DefaultContactsId");
				}
			}
		}

		#endregion

		#region Protocol Overrides

		public override AccountType AccountType
		{
			get { return AccountType.Contact; }
		}

		public override string ProtocolName
		{
			get { return "Google Contacts"; }
		}

		/// <summary>
		/// Builds the account over the local data store, passing this configuration as the
		/// account's configuration.
		/// </summary>
		public override IAccount CreateAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
		{
			return new GdataContactsAccount(localDataStore, bindingAccount, this, interactionController);
		}

		#endregion
	}

	public sealed class GdataContactsAccount :
		GdataAccount
	{
		#region Fields

		Folder contactsHomeFolder;
		/// <summary>
		/// Null when no "/Directory" folder was cached at construction, and set to null again when
		/// going online for an account that is not Google Apps.
		/// </summary>
		Folder directoryHomeFolder;
		Folder otherContactsHomeFolder;

		private readonly FolderSynchronizer rootFolderSynchronizer;
		private readonly FolderSynchronizer subFolderSynchronizer;
		private readonly ContactFolderSynchronizer contactFolderSynchronizer;
		private readonly ContactItemSynchronizer contactItemSynchronizer;
		private readonly DirectoryItemSynchronizer directoryItemSynchronizer;
		private readonly OtherContactsItemSynchronizer otherContactsItemSynchronizer;

		#endregion
		
		public GdataContactsAccount(DataStore dataStore, IBindingAccount bindingAccount, GdataContactsAccountConfiguration configuration, IInteractionController controller) :
			base(dataStore, bindingAccount, configuration, controller)
		{
			// Created before the item synchronizer, because the contact item synchronizer is given
			// it as an argument.
			this.contactFolderSynchronizer = new ContactFolderSynchronizer(this);
			this.contactItemSynchronizer = new ContactItemSynchronizer(this, contactFolderSynchronizer);
			this.directoryItemSynchronizer = new DirectoryItemSynchronizer(this);
			this.otherContactsItemSynchronizer = new OtherContactsItemSynchronizer(this);

			// The root synchronizer is given the three top-level folder names it manages; any other
			// folder goes through the plain sub-folder synchronizer.
			this.rootFolderSynchronizer = new FolderSynchronizer("Contacts", "Directory", "Other contacts");
			this.subFolderSynchronizer = new FolderSynchronizer();

			// The contacts and other-contacts home folders are obtained through the account folder
			// on every construction; the directory folder is handled differently below.
			contactsHomeFolder = AccountFolder.CreateFolder(new Folder(this, FolderType.Contact, "Contacts"));
			// The home folders carry an empty unique id, so they are told apart from
			// server-backed sub-folders by object identity, not by id.
			contactsHomeFolder.dataObject.UniqueId = "";
			otherContactsHomeFolder = AccountFolder.CreateFolder(new Folder(this, FolderType.Contact, "Other contacts"));
			otherContactsHomeFolder.dataObject.UniqueId = "";

			// The directory folder is only looked up in the folder cache here; GoOnlineInt creates
			// it when the account is Google Apps.
			directoryHomeFolder = FolderCache.GetFolder("/Directory");

			if (directoryHomeFolder != null)
			{
				directoryHomeFolder.dataObject.UniqueId = "";
			}
		}

		#region Methods

		public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
		{
			// The type is a flag set, so any folder whose type includes Root goes to the root
			// synchronizer. For example, "Contacts" directly under the account folder gets
			// contactFolderSynchronizer, while a "Work" folder under "Contacts" gets
			// subFolderSynchronizer.
			if ((folder.Type & FolderType.Root) != 0)
			{
				return rootFolderSynchronizer;
			}
			else if(Equals(AccountFolder, folder.ParentFolder))
			{
				if (folder.Name == "Contacts"
					|| folder.Name == "Directory"
					|| folder.Name == "Other contacts")
				{
					return contactFolderSynchronizer;
				}
			}

			return subFolderSynchronizer;
		}

		public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
		{
			// Item synchronizers exist only for the three home folders; every other folder, and
			// every other resource type, gets null. The cast also yields null if T does not match.
			if (resourceType == FolderType.Contact && Equals(folder, contactsHomeFolder))
			{
				var typedConverter = contactItemSynchronizer as IItemSynchronizer<T>;
				return typedConverter;
			}
			else if (resourceType == FolderType.Contact && Equals(folder, directoryHomeFolder))
			{
				var typedConverter = directoryItemSynchronizer as IItemSynchronizer<T>;
				return typedConverter;
			}
			else if (resourceType == FolderType.Contact && Equals(folder, otherContactsHomeFolder))
			{
				return otherContactsItemSynchronizer as IItemSynchronizer<T>;
			}

			return null;
		}

		public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
		{
			// The contacts and other-contacts folders are skipped once the account is disposed, but
			// the directory folder is still returned whenever it exists, whatever folder type was
			// asked for.
			if ((folderType & FolderType.Contact) != 0
				&& !IsDisposed)
			{
				yield return contactsHomeFolder;
				yield return otherContactsHomeFolder;
			}

			if (directoryHomeFolder != null)
			{
				yield return directoryHomeFolder;
			}
		}

		public override string GetSpecialFolderPath(SpecialFolderType type)
		{
			var configuration = (GdataContactsAccountConfiguration)Configuration;

			// With home path P, delimiter D and default id X, the result is P + D + X. If no
			// default id is set, the DefaultContacts request matches none of the branches and
			// returns null.
			if (type == SpecialFolderType.DefaultContacts && configuration.DefaultContactsId != null)
			{
				return contactsHomeFolder.Path + contactsHomeFolder.Delimiter + configuration.DefaultContactsId;
			}
			else if(type == SpecialFolderType.AccountRoot)
			{
				return contactsHomeFolder.Path;
			}
			else if (type == SpecialFolderType.OtherContacts)
			{
				return otherContactsHomeFolder.Path;
			}

			return null;
		}

		public override SpecialFolderType GetSpecialFolderType(Folder folder)
		{
			var configuration = (GdataContactsAccountConfiguration)Configuration;

			// The default-folder test comes first, so a folder under the contacts home whose name
			// equals DefaultContactsId is reported as DefaultContacts. The home folders themselves
			// are matched by equality afterwards.
			if (Equals(folder.ParentFolder, contactsHomeFolder) && folder.Name == configuration.DefaultContactsId)
			{
				return SpecialFolderType.DefaultContacts;
			}
			else if (folder.Equals(contactsHomeFolder))
			{
				return SpecialFolderType.AccountRoot;
			}
			else if (folder.Equals(otherContactsHomeFolder))
			{
				return SpecialFolderType.OtherContacts;
			}

			return SpecialFolderType.Undefined;
		}

		/// <summary>
		/// Only DefaultContacts is handled. The id is updated and OnSpecialFolderPathChanged is
		/// raised only when the id actually changes. Any other type, or an unchanged id, returns
		/// without raising the event.
		/// </summary>
		protected internal override void UpdateDefaultPath(SpecialFolderType specialFolderType, string id)
		{
			var configuration = (GdataContactsAccountConfiguration)Configuration;

			string oldPath = null;
            string newPath = null;
			if (specialFolderType == SpecialFolderType.DefaultContacts)
			{
				if (configuration.DefaultContactsId != id)
				{
					// The old path must be built before the id is overwritten on the next lines.
					// If there was no previous id, the null concatenates as empty and the old path
					// ends with the delimiter.
					oldPath = contactsHomeFolder.Path + contactsHomeFolder.Delimiter + configuration.DefaultContactsId;
                    newPath = contactsHomeFolder.Path + contactsHomeFolder.Delimiter + id;
					configuration.DefaultContactsId = id;
				}
				else
				{
					return;
				}
			}
			else
			{
				return;
			}

			OnSpecialFolderPathChanged(specialFolderType, oldPath, newPath);
			return;
		}

		public
		bool SupportsAttachments(ItemType itemType)
		{
			// Always false, whatever the item type.
			return false; // Not supported by Gdata
		}

		#endregion

		#region Overrides

		protected override void GoOnlineInt()
		{
			// The directory folder is reconciled first: created for Google Apps accounts if
			// missing, otherwise deleted and cleared. This keeps GetHomeSet and
			// GetItemSynchronizer consistent with the account kind.
			if (IsGoogleApps)
			{
				if (directoryHomeFolder == null)
				{
					directoryHomeFolder = AccountFolder.CreateFolder(FolderType.Contact, "Directory");
					directoryHomeFolder.dataObject.UniqueId = "";
				}
			}
			else
			{
				if (directoryHomeFolder != null)
				{
					directoryHomeFolder.Delete();
				}
				directoryHomeFolder = null;
			}

			// The contact item synchronizer goes online between the folder synchronizer's pre and
			// post steps. The directory and other-contacts item synchronizers follow, and a
			// background synchronization runs last.
			contactFolderSynchronizer.GoOnlinePre();
			contactItemSynchronizer.GoOnline();
			contactFolderSynchronizer.GoOnlinePost();

			directoryItemSynchronizer.GoOnline();
			otherContactsItemSynchronizer.GoOnline();

			Synchronize(SynchronizationPriority.Background);
		}

		protected override void GoOfflineInt(OfflineReason reason)
		{
			// Items are taken offline before the contact folder synchronizer, the reverse of the
			// order used when going online.
			contactItemSynchronizer.GoOffline();
			contactFolderSynchronizer.GoOffline();
			directoryItemSynchronizer.GoOffline();
			otherContactsItemSynchronizer.GoOffline();
		}

		public override AccountType AccountType
		{
			get { return AccountType.Contact; }
		}

		public override void Synchronize(SynchronizationPriority priority)
		{
			((IFolderSynchronizer)contactFolderSynchronizer).SynchronizeSubfolders(contactsHomeFolder, SynchronizationPriority.Foreground, null);
			contactsHomeFolder.Synchronize(false, false);
			otherContactsHomeFolder.Synchronize(false, false);

			if (directoryHomeFolder != null)
			{
				directoryHomeFolder.Synchronize(false, false);
			}
		}

		#endregion
	}
}
