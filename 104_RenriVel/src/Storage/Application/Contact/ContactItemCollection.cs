/*
 * Keeps the contacts of one folder in step with the contact repository and wraps each repository
 * record in a ContactItem. Adding contacts refreshes their instant-messenger statuses from
 * IMManager. Once the base class reports contacts as added, their prototype attachments are saved
 * inside an update bracket. Each search builds a field condition, ANDs it with the folder's own
 * query condition and wraps every repository hit. Trashing sends each folder's group of items
 * either to removal or to a move, and copying resets UIDs and gives the clones their attachments
 * before the base copy steps run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Contact;
using RenriVel.Storage.Application.Attachment;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.Contact
{
	public class ContactItemCollection : CategorizableItemCollection<ContactItem, IContactRepositoryItem>
	{
		internal ContactItemCollection(Folder folder) : base(folder, FolderType.Contact, RepositoryFactory.ContactRepository)
		{
		}

		/// <summary>
		/// Every search below passes its repository records through here, and the folder of each
		/// result comes from GetItemFolder for that record.
		/// </summary>
		protected internal override ContactItem CreateItemObject(IContactRepositoryItem storageItem)
		{
			return new ContactItem(GetItemFolder(storageItem), storageItem);
		}

		public override void Add(ContactItem item)
		{
			// The base add runs first; the current status from IMManager is then written onto each
			// messenger entry of the contact.
			base.Add(item);

			// update IM statuses
			foreach (IContactIM im in item.InstantMessengers)
			{
				im.Status = RenriVel.IM.IMManager.Instance.GetItemStatus(im).Status;
			}
		}
		
		public override void AddRange(IEnumerable<ContactItem> items)
		{
			base.AddRange(items);
			
			// update IM statuses
			foreach (ContactItem contact in items)
			{
				foreach (IContactIM im in contact.InstantMessengers)
				{
					im.Status = RenriVel.IM.IMManager.Instance.GetItemStatus(im).Status;
				}
			}
		}

		protected override void AddedItems(IEnumerable<ContactItem> items)
		{
			base.AddedItems(items);

			foreach (ContactItem item in items)
			{
				// Each contact's prototype attachments are saved between BeginUpdate and
				// EndUpdate, and the cast requires Attachments to be an AttachmentItemCollection
				// or it throws InvalidCastException.
				item.BeginUpdate();
				((AttachmentItemCollection<ContactItem, IContactRepositoryItem>)item.Attachments).SavePrototypeAttachments();
				item.EndUpdate();
			}
		}

		public bool MoveToTrash(ContactItem item)
		{
			return MoveToTrashRange(new ContactItem[] { item });
		}

		public bool MoveToTrashRange(IEnumerable<ContactItem> items)
		{
			// The trash folder is obtained through CreateFolder on every call, and its path is the
			// reference for the prefix test below.
			Folder trashFolder = Folder.LocalFolders.CreateFolder(new Folder(FolderType.Contact, "Trash"));

			// attempt to move the items to the trash folder, verifying to not move those that are already in the trash folder
			ExecutePerFolder(items, delegate(Folder folder1, IEnumerable<ContactItem> items1, RenriVel.Storage.Synchronization.IItemSynchronizer<IContactRepositoryItem> synchronizer1, IEnumerable<IContactRepositoryItem> storageItems1)
				{
					// The delimiter is appended to both sides so only the trash folder and its
					// subfolders match; for example, with path "A/Trash" and delimiter "/",
					// "A/Trash/Old/" starts with "A/Trash/" but "A/Trash2/" does not.
					if ((folder1.Path + folder1.Delimiter).StartsWith(trashFolder.Path + trashFolder.Delimiter))
					{
						//already in trash, remove item
						RemoveRange(items1);
					}
					else
					{
						MoveRange(items1, trashFolder);
					}
				});

			// Returns true in every case, whether the items were moved or removed.
			return true;
		}
		
		public IEnumerable<ContactItem> FindItemsByUin(string uin)
		{
			// Runs lazily, so the repository is queried only when the caller enumerates; the UIN
			// comparison ignores case.
			QueryCondition condition = new FieldQuery("imUin", uin, FieldQuery.QueryMatchType.EqualsIgnoreCase);
			condition = new BooleanQuery(true, condition, folder.Query.Condition);

			foreach (IContactRepositoryItem item in itemRepository.Find(new QueryDefinition(condition)))
			{
				yield return CreateItemObject(item);
			}
		}
		
		public IEnumerable<ContactItem> FindItemsByUinOrMail(string uinOrMail)
		{
			// Yields all UIN matches first, then all address matches, from two separate repository
			// queries, each limited to this folder's condition and ignoring case.
			QueryCondition condition = new FieldQuery("imUin", uinOrMail, FieldQuery.QueryMatchType.EqualsIgnoreCase);
			condition = new BooleanQuery(true, condition, folder.Query.Condition);

			foreach (IContactRepositoryItem item in itemRepository.Find(new QueryDefinition(condition)))
			{
				yield return CreateItemObject(item);
			}
			
			condition = new FieldQuery("address", uinOrMail, FieldQuery.QueryMatchType.EqualsIgnoreCase);
			condition = new BooleanQuery(true, condition, folder.Query.Condition);
			
			foreach (IContactRepositoryItem item in itemRepository.Find(new QueryDefinition(condition)))
			{
				yield return CreateItemObject(item);
			}
		}

		/// <summary>
		/// Finds items that match either a firstName lastName or a nickName.
		/// 
		/// A match on a firstName lastName is guaranteed to be returned earlier than a match on a nickName.
		/// </summary>
		public IEnumerable<ContactItem> FindItemsByName(string fullName, string nickName)
		{
			// first try to look for exact matches of the given name
			string[] names = fullName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// The last word is taken as the last name and the first word as the first name, with
			// middle words ignored: "Mary Ann Lee" gives first "Mary" and last "Lee", while "Cher"
			// gives an empty first name and last "Cher".
			if (names.Length > 0)
			{
				string lastName = names[names.Length - 1];
				string firstName;
				if (names.Length > 1)
				{
					firstName = names[0];
				}
				else
				{
					firstName = string.Empty;
				}

				QueryCondition condition = new FieldQuery("firstName", firstName, FieldQuery.QueryMatchType.EqualsIgnoreCase);
				QueryCondition condition2 = new FieldQuery("lastName", lastName, FieldQuery.QueryMatchType.EqualsIgnoreCase);
				condition = new BooleanQuery(true, condition, condition2, folder.Query.Condition);
				foreach (IContactRepositoryItem item in itemRepository.Find(new QueryDefinition(condition)))
				{
					yield return CreateItemObject(item);
				}

				// then try a looser match: first and last names swapped
				condition = new FieldQuery("firstName", lastName, FieldQuery.QueryMatchType.EqualsIgnoreCase);
				condition2 = new FieldQuery("lastName", firstName, FieldQuery.QueryMatchType.EqualsIgnoreCase);
				condition = new BooleanQuery(true, condition, condition2, folder.Query.Condition);
				foreach (IContactRepositoryItem item in itemRepository.Find(new QueryDefinition(condition)))
				{
					yield return CreateItemObject(item);
				}
			}

			// then try a looser match: nickName
			if (nickName.Length > 0)
			{
				QueryCondition condition = new FieldQuery("nickName", nickName, FieldQuery.QueryMatchType.EqualsIgnoreCase);
				condition = new BooleanQuery(true, condition, folder.Query.Condition);
				foreach (IContactRepositoryItem item in itemRepository.Find(new QueryDefinition(condition)))
				{
					yield return CreateItemObject(item);
				}
			}
		}
		
		public ContactItem FindItemByUid(string uid)
		{
			// Unlike the other searches, the UID comparison uses Equal rather than
			// EqualsIgnoreCase; only the first hit is returned, and null means no record matched.
			QueryCondition condition = new FieldQuery("componentUid", uid, FieldQuery.QueryMatchType.Equal);
			condition = new BooleanQuery(true, condition, folder.Query.Condition);

			foreach (IContactRepositoryItem item in itemRepository.Find(new QueryDefinition(condition)))
			{
				return CreateItemObject(item);
			}
			return null;
		}

		protected override void AdditionalPreCopyActions(Folder sourceFolder, ICollection<KeyValuePair<ContactItem, ContactItem>> itemClones, Folder destinationFolder)
		{
			// reset the UIDs of the copies unless they are copied from one account to another
			if (sourceFolder.AccountFolder == null || destinationFolder.AccountFolder == null || sourceFolder.AccountFolder.Account == destinationFolder.AccountFolder.Account)
			{
				foreach (ContactItem item in itemClones.Select(i => i.Value))
				{
					item.ResetUid();
				}
			}

			// copy the attachments from the original items to their clones
			foreach (var itemPair in itemClones)
			{
				// Key is the original and Value is its clone, so each of the original's
				// attachments is added to the copy.
				foreach (RenriVel.Attachments.IAttachment attachment in itemPair.Key.Attachments)
				{
					itemPair.Value.Attachments.Add(attachment);
				}
			}
			
			// The base actions run last, after the UIDs and attachments of the clones are already
			// set.
			base.AdditionalPreCopyActions(sourceFolder, itemClones, destinationFolder);
		}
	}
}
