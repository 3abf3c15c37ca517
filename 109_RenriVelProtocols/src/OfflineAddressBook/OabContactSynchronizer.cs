/*
 * Turns a locally stored offline address book file into contacts for a read-only folder.
 * Synchronize opens the .oab file named after the folder's unique id and compares the version in
 * its header with the content version recorded on the last run. When they differ, it streams every
 * record through RecordToContact and ContactsToItems into a slow synchronization. The files are
 * downloaded and kept current by OabFolderSynchronizer; if the file does not exist yet,
 * Synchronize returns without changes. Delete and Upload reject every call with
 * NotSupportedException.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Commands;
using RenriVel.Importers.Mapi;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Protocols.OfflineAddressBook
{
	internal class OabContactSynchronizer : ItemSynchronizer<ContactItem, Storage.Contact.Data.IContactRepositoryItem>
	{
		public OabContactSynchronizer(OabAccount account)
			: base(account)
		{
		}

		protected override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		protected override Command CreateRequestCommand(System.Action<WorkerStatus, System.Threading.CancellationToken> action, System.Threading.CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			return new OabGenericCommand((OabAccount)account, action, cancellationToken, errorFormat, errorParams);
		}

		protected override void Delete(IItemDeleteContext<ContactItem> deleteContext, RenriVel.Storage.Application.Folder folder, System.Collections.Generic.IEnumerable<ContactItem> items, System.Threading.CancellationToken cancellationToken)
		{
			throw new System.NotSupportedException();
		}

		IEnumerable<ContactItem> ContactsToItems(IEnumerable<RenriVel.Contact.IContact> contacts)
		{
			foreach (RenriVel.Contact.IContact contact in contacts)
			{
				// Null entries are skipped rather than wrapped; each remaining contact becomes an
				// item keyed by its component uid.
				if (contact == null) continue;
				yield return new ContactItem(contact, contact.ComponentUid, 0);
			}
			yield break;
		}

		static RenriVel.Contact.IContact RecordToContact(IEnumerable<MapiProperty> record)
		{
			// A record that fails conversion with InvalidDataException yields null instead of
			// aborting the whole file, and Synchronize filters those nulls out before the records
			// reach the context.
			try
			{
				return MapiContactConvert.ToContact(record);
			}
			catch (System.IO.InvalidDataException)
			{
				return null;
			}
		}

		protected override void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext, RenriVel.Storage.Application.Folder folder, System.Threading.CancellationToken cancellationToken)
		{
			string fileName = Path.Combine(account.ItemRepositories.Path, folder.dataObject.UniqueId + ".oab");

			// Stays -1 when the header has no property with the id and type checked below.
			int currentVersion = -1;
            if (!File.Exists(fileName)) {
                return;
            }
			using (var reader = new OabReader(File.OpenRead(fileName)))
			{
				foreach (MapiProperty property in reader.ReadHeader())
				{
					if (property.Id == 0x6801 && property.Type == MapiPropertyDataType.Long)
					{
						currentVersion = (int)(uint)property.Value;
					}
				}
				// A null ContentVersionId means no earlier pass has been recorded. Otherwise the
				// stored value is the header version saved at the end of the previous run: stored
				// 12 with header 13 reloads every record, while 13 with 13 skips reading the
				// records.
				if (synchronizeContext.ContentVersionId == null || System.Convert.ToInt32(synchronizeContext.ContentVersionId) != currentVersion)
				{
					synchronizeContext.ItemCountEstimate = (int)reader.TotalRecords;
					synchronizeContext.Synchronize(SynchronizationType.Slow, reader.ReadAllRecords().Select(RecordToContact).Where(c => c != null), new System.Func<RenriVel.Contact.IContact, RenriVel.Storage.Data.UniqueId>(c => c.ComponentUid), c => null, (c, v) => true, c => false, ContactsToItems);
					// Recorded only after Synchronize returns, so an exception during the pass
					// leaves the old value and the next run tries again.
					synchronizeContext.ContentVersionId = currentVersion;
				}
			}
		}

		protected override void Upload(IItemUploadContext<ContactItem> uploadContext, RenriVel.Storage.Application.Folder folder, System.Collections.Generic.IEnumerable<ContactItem> items, System.Threading.CancellationToken cancellationToken)
		{
			throw new System.NotSupportedException();
		}
	}
}
