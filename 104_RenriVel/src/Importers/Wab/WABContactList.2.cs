/*
 * Opens a WAB file, parses every record at once, and enumerates the live records as contacts and
 * groups. The constructor gives each record's reference bytes a new urn:uuid uid. Enumeration
 * yields the contacts first and stores them by uid, then yields the groups, whose members are
 * resolved against the contacts already stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using RenriVel.Contact;
using RenriVel.UI.Contacts;

namespace RenriVel.Importers.Wab
{
	public class WABContactList : IEnumerable<IContact>
	{
		#region Constructors and Destructors

		internal WABContactList(string fileName)
		{
			uidToContact = new Dictionary<string, IContact>();
			recordUid = new Dictionary<string, string>();
			// All records are parsed while the file is open. The index holds parsed WABRecords, so
			// closing the stream here does not affect later enumeration.
			using (FileStream inputStream = new FileStream(
				fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				WABFileHeader header = new WABFileHeader( inputStream );
				index = header.RecordIndex;
				realCount = 0;
				foreach (WABRecord record in index)
				{
					// Deleted is tested first because a deleted record has no property table, and
					// IsFolder would fail on it. Count includes groups.
					if (record.Deleted || IsFolder(record))
						continue;
					realCount++;
					byte[] reference = record[ 0x0FFF ] as byte[];
					if (reference != null)
					{
						String refString = Convert.ToBase64String(reference);
						// Keys are Base64 strings so that equal byte arrays match by content. The
						// GUIDs are fixed for this instance, so repeated enumerations reuse the
						// same uids.
						recordUid[refString] = "urn:uuid:" + Guid.NewGuid();
					}
				}
			}
		}

		#endregion Constructors and Destructors
		#region Public methods

		public uint Count
		{
			get { return realCount; }
		}

		private bool IsFolder(WABRecord record)
		{
			return record[0x800D] is string;
		}

		private bool IsGroup(WABRecord record)
		{
			object addressType = record[ 0x3002 ];
			return addressType is string && (string)addressType == "MAPIPDL";
		}

		private string ReferenceToUid(byte[] reference)
		{
			if (reference == null)
				return null;
			string uid;
			string refString = Convert.ToBase64String(reference);
			recordUid.TryGetValue(refString, out uid);
			return uid;
		}

		private IContact ReferenceToContact(byte[] reference)
		{
			string uid = ReferenceToUid(reference);
			IContact contact;
			if (uid != null && uidToContact.TryGetValue(uid, out contact))
				return contact;
			return null;
		}
		
		public IEnumerator<IContact> GetEnumerator()
		{
			// The contact pass must finish before the group pass, because ReferenceToContact only
			// finds contacts stored here. If the caller stops early, the groups are never
			// produced.
			foreach (WABRecord record in index)
			{
				if (record.Deleted || IsGroup(record) || IsFolder(record))
					continue;
				byte[] reference = record[0x0FFF] as byte[];
				string uid = ReferenceToUid(reference);
				IContact contact = WABContact.ToContact(record, uid);
				if (uid != null)
				{
					uidToContact[uid] = contact;
				}
				yield return contact;
			}
			foreach (WABRecord record in index)
			{
				if (record.Deleted || !IsGroup(record) || IsFolder(record))
					continue;
				yield return WABContact.ToGroup(record, ReferenceToContact);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	

		#endregion Public methods

		#region Private

		private WABRecordIndex index;
		private Dictionary<string, IContact> uidToContact;
		private Dictionary<string, string> recordUid;
		private uint realCount;

		#endregion Private
	}
}
