/*
 * Imports contacts from the user's address book SQLite database into a contact target, offering
 * address book groups as selectable folders. GetFolders queries the groups once and caches a
 * placeholder root whose children carry each group's primary key and member count.
 * GetCountEstimate sums the member counts of selected groups. Import opens one connection, which
 * the whole recursive walk shares. For each selected group it reads the member records, builds a
 * ContactComposer from each record and its related rows, and queues the contact in the matching
 * target folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.Contact;
using RenriVel.Logging;

using RenriVel.Mail;

using Microsoft.Data.Sqlite;

using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Import.MailApp
{
	public class ContactImporter : Importer, IImporterWithFolders
	{
		/// <summary>
		/// Cached result of GetFolders, so selection flags on its folders stay visible to counting
		/// and importing.
		/// </summary>
		private ContactImportFolder dummyRootImportFolder;
		private long alreadyDone;
		/// <summary>
		/// Database path, fixed at construction under Library/Application Support/AddressBook.
		/// </summary>
		private string contactdb;
		
		/// <summary>
		/// -1 means not yet computed. Only GetCountEstimate fills it, and ImportFolder reports
		/// progress against whatever value it holds.
		/// </summary>
		long totalCount = -1;
		
		public ContactImporter()
		{
			contactdb = Path.Combine(Path.Combine(Path.Combine(MailAppImporter.GetLibraryFolder(), "Application Support"), "AddressBook"), "AddressBook-v22.abcddb");
		}

		public override long GetCountEstimate()
		{
			if (totalCount < 0) {
				return totalCount = CalculateTotalCount((ContactImportFolder)GetFolders());
			}
			return totalCount;
		}

		public IImportFolder GetFolders()
		{
			if (dummyRootImportFolder != null) {
				return dummyRootImportFolder;
			}
			List<IImportFolder> RootContacts = new List<IImportFolder>();
			
			Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Looking up for contact folders", "MAILAPP");

			// A missing database is logged and yields an empty root rather than an error.
			if (File.Exists(contactdb))
			{
				Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Reading contact folder info from '" + contactdb + "'", "MAILAPP");

				try
				{
					using(SqliteConnection conn = new SqliteConnection("Data Source=" + contactdb))
					{
						conn.Open();
						try
						{
							// Lists groups (z_ent == 18) that appear as parents in the join table,
							// one row per group. Columns are read by position as count, primary
							// key and name. Example: row (12, 5, "Family") becomes folder "Family"
							// with ID 5 and ItemsCount 12.
							using(var command = new SqliteCommand("SELECT count(z_pk), z_pk, zname FROM zabcdrecord JOIN z_22parentgroups ON zabcdrecord.z_pk == z_22parentgroups.z_18parentgroups1 WHERE z_ent == 18 GROUP BY z_pk", conn))
							{
								using (var dr = command.ExecuteReader())
								{
									while (dr.Read())
									{
										RootContacts.Add(new ContactImportFolder(dr.GetString(2), dr.GetInt32(1), dr.GetInt32(0)));
									}
								}
							}
						}
						catch (SqliteException)
						{
							// When the first query raises a SqliteException, the same query is
							// retried against z_21parentgroups on the same open connection.
							using(var command = new SqliteCommand("SELECT count(z_pk), z_pk, zname FROM zabcdrecord JOIN z_21parentgroups ON zabcdrecord.z_pk == z_21parentgroups.z_18parentgroups1 WHERE z_ent == 18 GROUP BY z_pk", conn))
							{
								using (var dr = command.ExecuteReader())
								{
									while (dr.Read())
									{
										RootContacts.Add(new ContactImportFolder(dr.GetString(2), dr.GetInt32(1), dr.GetInt32(0)));
									}
								}
							}
						}
					}
				} catch (Exception e) {
					// Any other failure is logged, and groups added before it stay in the root.
					Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, e.ToString(), "MAILAPP");
				}
			} else {
			Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Contact DB not found in '" + contactdb + "'", "MAILAPP");
			}
			// The root has ID 0 and an ItemsCount left at 0, so it adds nothing to the count
			// itself.
			dummyRootImportFolder =	new ContactImportFolder(
				"dummy",
				0,
				RootContacts
			);
			return dummyRootImportFolder;
		}

		/// <summary>
		/// Sums ItemsCount over a selected folder and its subfolders; an unselected folder and
		/// everything below it count zero. Example: a selected root with groups of 12 and 3, where
		/// only the first is selected, gives 12.
		/// </summary>
		private int CalculateTotalCount(ContactImportFolder folder)
		{
			int count = 0;

			if (folder.Import) {
				count += folder.ItemsCount;
				var subfolders = folder.GetSubfolders();
				foreach (var subfolder in subfolders) {
					count += CalculateTotalCount((ContactImportFolder)subfolder);
				}
			}
			return count;
		}

		public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
		{
			var importFolder = (ContactImportFolder)GetFolders();

			// Progress restarts at zero each run and rises by one per contact read.
			alreadyDone = 0;

			Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Before contact import", "MAILAPP");

			try {
			// One connection serves the whole walk; ImportFolder and CreateContactComposer run all
			// their queries on it.
			using(SqliteConnection conn = new SqliteConnection("Data Source=" + contactdb))
			{
				conn.Open();

				var rootDestinationFolder = target.GetTargetFolder(FolderType.Contact);

				if (rootDestinationFolder != null)
				{
					ImportFolder(cancellationToken, progress, importFolder, rootDestinationFolder, conn);
				}
			}
			} catch (Exception e) {
				// Cancellation propagates to the caller. Every other exception, whatever its
				// cause, is logged with the database-not-found message and ends the import
				// quietly.
				if (e is OperationCanceledException) {
					throw;
				}
				Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Contact DB not found in '" + contactdb + "'", "MAILAPP");
			}
			
			Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "After contact import", "MAILAPP");
		}
		
		/// <summary>
		/// Cancellation is checked before the folder, on each contact row, and after each child
		/// returns.
		/// </summary>
		private void ImportFolder(CancellationToken cancellationToken, IImportProgress progress, ContactImportFolder importFolder, Folder destinationFolder, SqliteConnection connection)
		{
			if (cancellationToken.IsCancellationRequested) {
				throw new OperationCanceledException();
			}

			if (importFolder.Import)
			{
				Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Importing folder " + importFolder.DisplayName, "MAILAPP");
				// One queue per selected folder, disposed once its rows are done.
				using (ImportQueue queue = new ImportTargetFolder(destinationFolder).GetImportQueue(FolderType.Contact))
				{
					// Reads every record linked to this group through the join table, filtering on
					// the group key taken from GetFolders.
					using (SqliteCommand command = new SqliteCommand("SELECT * FROM zabcdrecord JOIN z_22parentgroups ON zabcdrecord.z_pk = z_22parentgroups.z_22contacts WHERE z_22parentgroups.z_18parentgroups1 == @folderid", connection))
					{
						command.Parameters.AddWithValue("@folderid", importFolder.ID);
						using (var dr = command.ExecuteReader())
						{
							while (dr.Read())
							{
								cancellationToken.ThrowIfCancellationRequested();

								var newItem = new ContactItem(CreateContactComposer(connection, dr));
								// With no queue, the contact is still built and counted but not
								// stored.
								if (queue != null)
								{
									queue.Add(newItem, 100);
								}
								alreadyDone++;
								// Reports against the cached totalCount, which is -1 until
								// GetCountEstimate has run; the message reads like "3/12".
								progress.Report(alreadyDone, totalCount, String.Format("{0}/{1}", alreadyDone, totalCount));
							}
						}
					}
				}
			}

			foreach(var subFolder in importFolder.GetSubfolders())
			{
				// A destination subfolder is created only when the group or one of its descendants
				// is selected.
				if (ContainsSomeSelectedFolders(subFolder))
				{
					var subDestinationFolder = destinationFolder.CreateFolder(
						FolderType.Contact, 
						subFolder.DisplayName
					);
					
					ImportFolder(cancellationToken, progress, (ContactImportFolder)subFolder, subDestinationFolder, connection);
					if (cancellationToken.IsCancellationRequested) {
						throw new OperationCanceledException();
					}
				}
			}
		}
		
		/// <summary>
		/// Returns true if the supplied directory is selected, or if any of
		/// its children (recursive) are selected.
		/// </summary>
		private static bool ContainsSomeSelectedFolders(IImportFolder directory)
		{
			if (directory == null) {
				return false;
			}
			if (directory.Import) {
				return true;
			}
			return directory.GetSubfolders().Any(ContainsSomeSelectedFolders);
		}

		/// <summary>
		/// Folder node backed by a database group rather than a directory, so the physical path
		/// given to the base is empty.
		/// </summary>
		private class ContactImportFolder : MailAppImportFolder
		{
			public int ID { get; private set; }
			/// <summary>
			/// Member count from the group query; the root constructor leaves it at 0.
			/// </summary>
			public int ItemsCount { get; private set; }

			public ContactImportFolder(String name, int id, int itemsCount)
			: base(name, "", FolderType.Contact)
			{
				ID = id;
				ItemsCount = itemsCount;
			}
			
			public ContactImportFolder(String name, int id, IList<IImportFolder> subfolders)
			: base(name, "", subfolders, FolderType.Contact)
			{
				ID = id;
			}
		}
		/// <summary>
		/// Builds one contact from the current record row. It then runs a separate query per
		/// related table, each keyed on the record's z_pk, and appends the results to the composer.
		/// </summary>
		private ContactComposer CreateContactComposer(SqliteConnection connection, SqliteDataReader reader)
		{
			// Stays MinValue when neither birthday column holds a value of the expected type.
			DateTime birthday = DateTime.MinValue;
			var birthdayyear = reader["zbirthdayyear"] as long?;
			var birthdayyearless = reader["zbirthdayyearless"] as double?;
			// Starts at 1 January of the stored year, or of the current year when only the
			// yearless value exists, then adds the yearless value as seconds. Example: no year and
			// 86400 gives 2 January of the current year.
			if (birthdayyear != null || birthdayyearless != null) {
				birthday = new DateTime(birthdayyear != null ? (int)birthdayyear.Value : DateTime.Now.Year, 1, 1);

				if (birthdayyearless != null) {
					birthday = birthday.AddSeconds(birthdayyearless.Value);
				}
			}
			
			string firstName = reader["zfirstname"] as string;
			string lastName = reader["zlastname"] as string;
			string middleName = reader["zmiddlename"] as string;
			string nickName = reader["znickname"] as string;
			var title = reader["ztitle"];
			string suffix = reader["zsuffix"] as string;
			
			// Missing name parts become empty strings before the default display name is derived;
			// that display name is also used as FileAs.
			var name = new ContactName(
				String.Empty,
				firstName ?? String.Empty,
				middleName ?? String.Empty,
				lastName ?? String.Empty,
				suffix ?? String.Empty,
				String.Empty,
				nickName ?? String.Empty,
				String.Empty,
				String.Empty).WithDefaultDisplayName();
			
			ContactComposer composer = new ContactComposer(ContactType.Contact);
			composer.Name = name;
			composer.Organization = reader["zorganization"] as string ?? String.Empty;
			composer.Birthday = birthday;
			
			composer.FileAs = name.DisplayName;

			using (var command = new SqliteCommand("SELECT zaddress, zlabel FROM zabcdemailaddress WHERE zowner == @pk", connection))
			{
				command.Parameters.AddWithValue("@pk", reader["z_pk"]);
				using (var dr = command.ExecuteReader())
				{
					while (dr.Read())
					{
						var address = dr["zaddress"] as string;
						var label = dr["zlabel"] as string;
						// Rows with an empty or null address are skipped; a null label becomes an
						// empty purpose.
						if (!String.IsNullOrEmpty(address))
						{
							var sourceEmail = MailAddress.Create(address);
							composer.Emails.Add(new ContactEmail(sourceEmail, LabelToPurpose(label ?? String.Empty), String.Empty));
						}
					}
				}
			}
			using (var command = new SqliteCommand("SELECT zaddress, zlabel, zservice FROM zabcdmessagingaddress WHERE zowner == @pk", connection))
			{
				command.Parameters.AddWithValue("@pk", reader["z_pk"]);
				using (var dr = command.ExecuteReader())
				{
					while (dr.Read())
					{
						var address = dr["zaddress"] as string;
						var label = dr["zlabel"] as string;
						var service = dr["zservice"] as long?;
						if (!String.IsNullOrEmpty(address))
						{
							// The messaging address fills three of the ContactIM fields; a null
							// service maps to IMType.Unknown.
							composer.InstantMessengers.Add(
								new ContactIM(
									address,
									service != null ? ImServiceToIMType(service.Value) : IMType.Unknown,
									address,
									String.Empty,
									address,
									LabelToPurpose(label ?? String.Empty), String.Empty, String.Empty, null, null, 0, IMContactType.Contact, ChatNotificationsType.None, null, null, ChatVisibility.Hide, ContactChatFlags.None, ChatChannelActionType.None));
						}
					}
				}
			}
			using (var command = new SqliteCommand("SELECT * FROM zabcdpostaladdress WHERE zowner == @pk", connection))
			{
				command.Parameters.AddWithValue("@pk", reader["z_pk"]);
				using (var dr = command.ExecuteReader())
				{
					while (dr.Read())
					{
						var label = dr["zlabel"] as string;
						// Postal rows are added without any check, so a row with every field empty
						// still yields an empty address.
						composer.Addresses.Add(
							new ContactAddress(
									String.Empty,
									(dr["zstreet"] as string ?? String.Empty),
									(dr["zcity"] as string ?? String.Empty),
									(dr["zstate"] as string ?? String.Empty),
									(dr["zcountryname"] as string ?? String.Empty),
									(dr["zzipcode"] as string ?? String.Empty),
									LabelToPurpose(label ?? String.Empty),
									String.Empty,
									String.Empty));
					}
				}
			}
			using (var command = new SqliteCommand("SELECT zfullnumber, zlabel FROM zabcdphonenumber WHERE zowner == @pk", connection))
			{
				command.Parameters.AddWithValue("@pk", reader["z_pk"]);
				using (var dr = command.ExecuteReader())
				{
					while (dr.Read())
					{
						var label = dr["zlabel"] as string;
						var phone = dr["zfullnumber"] as string;
						if (!String.IsNullOrEmpty(phone))
						{
							composer.Telephones.Add(
								new ContactTelephone(
										String.Empty,
										phone,
										String.Empty,
										LabelToPurpose(label ?? String.Empty),	String.Empty));
						}
					}
				}
			}
			using (var command = new SqliteCommand("SELECT ztext FROM zabcdnote WHERE zcontact == @pk", connection))
			{
				command.Parameters.AddWithValue("@pk", reader["z_pk"]);
				// ExecuteScalar keeps only the first column of the first note row; an empty or
				// missing note leaves Comment unset.
				var comment = command.ExecuteScalar() as string;
				if (!String.IsNullOrEmpty(comment))
				{
					composer.Comment = comment;
				}
			}
			using (var command = new SqliteCommand("SELECT zurl, zlabel FROM zabcdurladdress WHERE zowner == @pk", connection))
			{
				command.Parameters.AddWithValue("@pk", reader["z_pk"]);
				using (var dr = command.ExecuteReader())
				{
					while (dr.Read())
					{
						string label = dr["zlabel"] as string;
						string url = dr["zurl"] as string;
						if (!String.IsNullOrEmpty(url))
						{
							composer.URIs.Add(new ContactHomepage(url, LabelToPurpose(label ?? String.Empty), String.Empty));
						}
					}
				}
			}
			return composer;
		}
		/// <summary>
		/// When the label has both the "_$!&lt;" prefix and the "&gt;!$_" suffix, strips these
		/// four-character markers, then upper-cases the result. Example: "_$!&lt;Work&gt;!$_" gives
		/// "WORK" and "custom" gives "CUSTOM". The label must not be null; callers substitute an
		/// empty string.
		/// </summary>
		private static string LabelToPurpose(string label)
		{
			if (label.StartsWith("_$!<") && label.EndsWith(">!$_")) {
				label = label.Substring(4, label.Length - 4 - 4);
			}
			return label.ToUpper();
		}
		
		/// <summary>
		/// Maps the stored service code through a fixed table. Two codes map to GoogleTalk, and
		/// code 6 or any unlisted code yields IMType.Unknown.
		/// </summary>
		private static IMType ImServiceToIMType(long imService)
		{
			switch (imService) {
				case 1:
					return IMType.AIM;
				case 2:
					return IMType.GoogleTalk;
				case 4:
					return IMType.MSN;
				case 5:
					return IMType.ICQ;
				case 6:
					return IMType.Unknown;
				case 7:
					return IMType.Skype;
				case 8:
					return IMType.Yahoo;
				case 10:
					return IMType.GoogleTalk;
			}
			return IMType.Unknown;
		}
	}
}
