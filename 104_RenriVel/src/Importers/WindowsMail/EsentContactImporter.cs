/*
 * Reads contacts out of a Windows Mail ESENT contacts database and adds them as contact items to a
 * target folder, one database file at a time. StartImport opens each file read-only, finds the
 * table-name suffix, loads the category id-to-name map, then walks the SimpleContact table. For
 * each row it builds a ContactComposer with help from the Add* methods and ValueRetriever.
 * Category names for each contact come from a scan of the CategoryLink table, which stays open
 * across rows and is closed by StartImport. Progress goes to the BackgroundWorker and errors go to
 * message boxes through the main invoke control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.Isam.Esent.Interop;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;

using Int64  = System.Int64;
using DateTime = System.DateTime;
using RenriVel.Attachments;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI;
using RenriVel.UI.Contacts;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Importers.WindowsMail
{
	class EsentContactImporter
	{
		/// <summary>
		/// Rows added so far from the current SimpleContact table. CountItems resets it, and error
		/// messages show it together with totalItemCount.
		/// </summary>
		int importedItemCount;
		int totalItemCount;
		/// <summary>
		/// Category RowId to name. FetchExistingCategories fills it and GetCategoriesForContact
		/// reads it.
		/// </summary>
		readonly Dictionary<Int64, string> categories;
		readonly BackgroundWorker worker;
		readonly List<string> fileNames;
		/// <summary>
		/// Suffix shared by the database's table names, found by GetPostFix; it has to be set
		/// before Postfix builds any table name.
		/// </summary>
		string tablePostfix = string.Empty;
		/// <summary>
		/// Value of importedItemCount at the last progress report, used to space out reports.
		/// </summary>
		int lastImportedItemCount;
		/// <summary>
		/// Cursor on the CategoryLink table, opened on first use by GetCategoriesForContact;
		/// categoryLinkTableOpen tells StartImport whether it needs closing.
		/// </summary>
		JET_TABLEID categoryLinkTableId;
		bool categoryLinkTableOpen;

		/// <summary>
		/// Builds the stored table name: tableName "Category" with tablePostfix "ab" gives
		/// "Category-ab", and an empty suffix leaves a trailing hyphen.
		/// </summary>
		string Postfix(string tableName)
		{
			return string.Format("{0}-{1}", tableName, tablePostfix);
		}

		// Constructor
		public EsentContactImporter(List<string> fileNames, BackgroundWorker worker)
		{
			this.worker = worker;
			this.fileNames = fileNames;
			categories = new Dictionary<long, string>();
		}

		#region Public methods

		/// <summary>
		/// Imports each existing file in fileNames into targetFolder, skipping empty names and
		/// missing files without a message. Each file has its own try block, so after a failure the
		/// loop goes on with the next file. Failures show a message, except missing objects,
		/// invalid table ids and IO errors other than FileNotFound, which are ignored.
		/// </summary>
		public void StartImport(Storage.Application.Folder targetFolder)
		{
			foreach (string fileName in fileNames)
			{
				if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
				{
					try
					{
						int dbPageSize;
						// The ESENT page size is a process-wide setting that must match the
						// database, so it is read from the file header and set before the instance
						// is created.
						Api.JetGetDatabaseFileInfo(fileName, out dbPageSize, JET_DbInfo.PageSize);
						SystemParameters.DatabasePageSize = dbPageSize;

						using (var instance = new Instance("contacts"))
						{
							instance.Parameters.CircularLog = true;

							instance.Init();

							using (var session = new Session(instance))
							{
								// Attached and opened read-only, so the source database is not
								// written.
								Api.JetAttachDatabase(session, fileName, AttachDatabaseGrbit.ReadOnly);

								JET_DBID dbid;
								Api.JetOpenDatabase(session, fileName, null, out dbid, OpenDatabaseGrbit.ReadOnly);

								// Order matters: every table name needs the suffix, and the
								// category map must be complete before contacts look up their
								// categories.
								GetPostFix(session, dbid);
								FetchExistingCategories(session, dbid);

								FetchContacts(session, dbid, targetFolder);

								// GetCategoriesForContact opens the link table lazily, so it is
								// closed only if some contact row opened it.
								if (categoryLinkTableOpen)
								{
									Api.JetCloseTable(session, categoryLinkTableId);
								}

								Api.JetCloseDatabase(session, dbid, CloseDatabaseGrbit.None);
								Api.JetDetachDatabase(session, fileName);
							}

							instance.Close();
						}
					}
					catch (EsentAccessDeniedException)
					{
						// Errors are shown through SafeInvoke on the main invoke control, as the
						// import reports to a BackgroundWorker and may run off the UI thread.
						Marshalling.SafeInvoke(UI.UIUtils.GetMainInvokeControl(), (MethodInvoker)delegate { MessageBox.Show(Resources.Importers.WindowsMail.EsentAccessDeniedException, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error); });
					}
					catch (EsentFileAccessDeniedException)
					{
						Marshalling.SafeInvoke(UI.UIUtils.GetMainInvokeControl(), (MethodInvoker)delegate { MessageBox.Show(Resources.Importers.WindowsMail.EsentErrorSharingViolation, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error); });
					}
					catch (EsentDatabaseCorruptedException)
					{
						Marshalling.SafeInvoke(UI.UIUtils.GetMainInvokeControl(), (MethodInvoker)delegate { MessageBox.Show(Resources.Importers.WindowsMail.EsentDatabaseCorruptedException, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error); });
					}
					catch (EsentObjectNotFoundException)
					{
					}
					catch (EsentInvalidTableIdException)
					{
					}
					catch (EsentErrorException)
					{
						// The general ESENT error message includes how many contacts were imported
						// out of the counted total before the failure.
						Marshalling.SafeInvoke(UI.UIUtils.GetMainInvokeControl(), (MethodInvoker)delegate { MessageBox.Show(string.Format(Resources.Importers.WindowsMail.EsentErrorException, importedItemCount, totalItemCount), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error); });
					}
					catch (IOException ex)
					{
						// Only a missing file gets a message; other IO errors end this file's
						// import silently.
						if (ex is FileNotFoundException)
						{
							Marshalling.SafeInvoke(UI.UIUtils.GetMainInvokeControl(), (MethodInvoker)delegate { MessageBox.Show(Resources.Importers.WindowsMail.EsentFileNotFoundException, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error); });
						}
					}
					catch (Exception)
					{
						Marshalling.SafeInvoke(UI.UIUtils.GetMainInvokeControl(), (MethodInvoker)delegate { MessageBox.Show(string.Format(Resources.Importers.WindowsMail.EsentErrorException, importedItemCount, totalItemCount), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error); });
					}
				}
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Reports at most about once per percent. With 250 rows the step is 250 / 100 = 2, so a
		/// report goes out every 2 rows, and at row 125 the percentage is 125 * 100 / 250 = 50.
		/// Below 100 rows the step is 0 and every row reports. It is only called after a row has
		/// been imported, so totalItemCount is at least 1 when it divides.
		/// </summary>
		void ReportProgress()
		{  
			if (importedItemCount - lastImportedItemCount >= totalItemCount / 100)
			{
				worker.ReportProgress(importedItemCount * 100 / totalItemCount, string.Format(Resources.Importers.WindowsMail.ContactImportProgress, importedItemCount, totalItemCount));
				lastImportedItemCount = importedItemCount;
			}
		}

		/// <summary>
		/// Counts the rows first so progress has a total, then reads each SimpleContact row through
		/// one ValueRetriever bound to the same cursor, so every Get call reads the current row.
		/// Null strings become empty and missing dates become DateTime.MinValue. Each finished
		/// ContactItem is added to targetFolder before the count goes up.
		/// </summary>
		void FetchContacts(Session session, JET_DBID dbid, Storage.Application.Folder targetFolder)
		{
			JET_TABLEID table;
			Api.JetOpenTable(session, dbid, Postfix("SimpleContact"), null, 0, OpenTableGrbit.ReadOnly, out table);

			// CountItems walks the cursor to the end, so TryMoveFirst below has to move it back to
			// the first row.
			CountItems(session, table);

			var retriever = new ValueRetriever(session, table);

			if (Api.TryMoveFirst(session, table))
			{
				do
				{
					var name = new ContactName(string.Empty, retriever.GetString("FirstName") ?? string.Empty, retriever.GetString("MiddleName") ?? string.Empty, retriever.GetString("LastName") ?? string.Empty,
						retriever.GetString("Suffix") ?? string.Empty, 
						string.Empty, retriever.GetString("NickName") ?? string.Empty, string.Empty, string.Empty).WithDefaultDisplayName();

					// This uses the separate CategoryLink cursor, so the contact cursor stays on
					// this row.
					var categoryCollection = GetCategoriesForContact(session, dbid, retriever.GetLong("RowId"));
					var attachmentsCollection = new List<IAttachment>();

					string alias = CommonOperations.ComposeAlias(name, retriever.GetString("CompanyName"));
					var composer = new ContactComposer(ContactType.Unknown, Gender.Unspecified, retriever.GetDateTime("Birthdate"), name, alias, string.Empty, string.Empty, string.Empty,
						null, null, null, null, null, retriever.GetString("Comments") ?? string.Empty, string.Empty,
						retriever.GetString("CompanyName") ?? string.Empty, string.Empty, null, attachmentsCollection, categoryCollection,
						null, retriever.GetString("AssistantName") ?? string.Empty, string.Empty, retriever.GetString("ManagerName") ?? string.Empty, string.Empty, string.Empty, retriever.GetString("SpouseName") ?? string.Empty, 
						string.Empty, retriever.GetDateTime("Anniversary"), string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue, retriever.GetString("JobTitle") ?? string.Empty, string.Empty, string.Empty, ContactClass.None);

					// The mail, phone and address helpers give the first entry in each list
					// preference 1 and later entries 100; AddOther adds web sites with no
					// preference.
					AddMail(composer, retriever);
					AddTelephones(composer, retriever);
					AddAddress(composer, retriever);
					AddOther(composer, retriever);

					var contactItem = new ContactItem(composer);

					targetFolder.ContactItems.Add(contactItem);

					importedItemCount++;

					ReportProgress();
				}
				while (Api.TryMoveNext(session, table));
			}
		}

		/// <summary>
		/// Adds up to three addresses in home, work, other order and skips empty ones. For example,
		/// with no home address the work address comes first and gets 1, and the other address gets
		/// 100. The address string is used as both display name and address.
		/// </summary>
		static void AddMail(ContactComposer composer, ValueRetriever retriever)
		{
			string homeEmail = retriever.GetString("HomeEmail");
			string workEmail = retriever.GetString("WorkEmail");
			string otherEmail = retriever.GetString("OtherEmail");

			if (!string.IsNullOrEmpty(homeEmail))
			{
				composer.Emails.Add(new ContactEmail(new MailAddress(homeEmail, homeEmail), "EMAIL_1", string.Empty, 1));
			}
			if (!string.IsNullOrEmpty(workEmail))
			{
				composer.Emails.Add(new ContactEmail(new MailAddress(workEmail, workEmail), "EMAIL_2", string.Empty, composer.Emails.Count == 0 ? 1 : 100));
			}
			if (!string.IsNullOrEmpty(otherEmail))
			{
				composer.Emails.Add(new ContactEmail(new MailAddress(otherEmail, otherEmail), "EMAIL_3", string.Empty, composer.Emails.Count == 0 ? 1 : 100));
			}
		}

		static void AddTelephones(ContactComposer composer, ValueRetriever retriever)
		{
			// Pairs a phone type label with each column value. Null or empty numbers are skipped
			// in the loop below, and the first number added gets preference 1.
			Dictionary<string, string> telephoneTypes = new Dictionary<string, string>();

			#region Telephones

			telephoneTypes.Add("HOME_1", retriever.GetString("HomePhone"));
			telephoneTypes.Add("WORK_1", retriever.GetString("WorkPhone"));
			telephoneTypes.Add("CELL_1", retriever.GetString("MobilePhone"));
			telephoneTypes.Add("OTHER_1", retriever.GetString("OtherPhone"));
			telephoneTypes.Add("FAXHOME_1", retriever.GetString("HomeFax"));
			telephoneTypes.Add("PAGER_1", retriever.GetString("Pager"));
			#endregion

			foreach (var telephone in telephoneTypes)
			{
				if (!String.IsNullOrEmpty(telephone.Value))
				{
					composer.Telephones.Add(new ContactTelephone(string.Empty, telephone.Value, string.Empty, telephone.Key, string.Empty, composer.Telephones.Count == 0 ? 1 : 100));
				}
			}
		}

		/// <summary>
		/// Adds a home address and then a work address, each only if at least one of its five parts
		/// is non-empty; missing parts become empty strings. If only the work address has data, it
		/// gets preference 1.
		/// </summary>
		static void AddAddress(IContact composer, ValueRetriever retriever)
		{
			string address = retriever.GetString("HomeStreet");
			string city = retriever.GetString("HomeCity");
			string state = retriever.GetString("HomeState");
			string zipCode = retriever.GetString("HomeZipCode");
			string country = retriever.GetString("HomeCountry");

			if (!(string.IsNullOrEmpty(address) && string.IsNullOrEmpty(city) && string.IsNullOrEmpty(state) && string.IsNullOrEmpty(zipCode) && string.IsNullOrEmpty(country)))
			{
				composer.Addresses.Add(new ContactAddress(string.Empty, address ?? string.Empty, city ?? string.Empty, state ?? string.Empty, country ?? string.Empty,
					zipCode ?? string.Empty, "HOME_1", string.Empty, string.Empty, composer.Addresses.Count == 0 ? 1 : 100));
			}

			address = retriever.GetString("WorkStreet");
			city = retriever.GetString("WorkCity");
			state = retriever.GetString("WorkState");
			zipCode = retriever.GetString("WorkZipCode");
			country = retriever.GetString("WorkCountry");

			if (!(string.IsNullOrEmpty(address) && string.IsNullOrEmpty(city) && string.IsNullOrEmpty(state) && string.IsNullOrEmpty(zipCode) && string.IsNullOrEmpty(country)))
			{
				composer.Addresses.Add(new ContactAddress(string.Empty, address ?? string.Empty, city ?? string.Empty, state ?? string.Empty, country ?? string.Empty,
					zipCode ?? string.Empty, "WORK_1", string.Empty, string.Empty, composer.Addresses.Count == 0 ? 1 : 100));
			}
		}

		/// <summary>
		/// Adds the home and work web sites as URL_1 and URL_2 when they are non-empty.
		/// </summary>
		static void AddOther(IContact composer, ValueRetriever retriever)
		{
			var homeWebsite = retriever.GetString("HomeWebSite");
			if (!string.IsNullOrEmpty(homeWebsite))
			{
				composer.URIs.Add(new ContactHomepage(homeWebsite, "URL_1", string.Empty));
			}

			var workWebsite = retriever.GetString("WorkWebSite");
			if (!string.IsNullOrEmpty(workWebsite))
			{
				composer.URIs.Add(new ContactHomepage(workWebsite, "URL_2", string.Empty));
			}
		}

		/// <summary>
		/// Loads every Category row into categories, then closes the table.
		/// </summary>
		void FetchExistingCategories(Session session, JET_DBID dbid)
		{
			JET_TABLEID table;
			Api.JetOpenTable(session, dbid, Postfix("Category"), null, 0, OpenTableGrbit.ReadOnly, out table);

			IDictionary<string, JET_COLUMNID> columns = Api.GetColumnDictionary(session, table);
			JET_COLUMNID RowId = columns["RowId"];
			JET_COLUMNID Name = columns["Name"];
			if (Api.TryMoveFirst(session, table))
			{
				do
				{
					Int64? id = Api.RetrieveColumnAsInt64(session, table, RowId);
					string name = Api.RetrieveColumnAsString(session, table, Name);
					// Rows with a null RowId are skipped. A duplicate RowId makes Add throw, which
					// ends this file through the general catch in StartImport.
					if (id != null)
					{
						categories.Add((long) id, name);
					}
				}
				while (Api.TryMoveNext(session, table));
			}
			Api.JetCloseTable(session, table);
		}

		/// <summary>
		/// Takes the suffix from the name of a SimpleContact- table, with the substring starting
		/// one character past the end of the prefix. If several tables match, the last one listed
		/// wins; if none match, tablePostfix keeps its current value.
		/// </summary>
		void GetPostFix(Session session, JET_DBID dbid)
		{
			foreach (string table in Api.GetTableNames(session, dbid))
			{
				if (table.StartsWith("SimpleContact-"))
				{
					tablePostfix = table.Substring("SimpleContact-".Length + 1);
				}
			}
		}

		/// <summary>
		/// Resets both counters, then counts rows by walking the whole table, leaving the cursor
		/// past the last row.
		/// </summary>
		void CountItems(Session session, JET_TABLEID tableId)
		{
			totalItemCount = importedItemCount = 0;
			if (Api.TryMoveFirst(session, tableId))
			{
				do
				{
					totalItemCount = ++totalItemCount;
				}
				while (Api.TryMoveNext(session, tableId));
			}
		}

		/// <summary>
		/// Scans the whole CategoryLink table for each contact, so the cost grows with contacts
		/// times links. Category ids from matching rows are turned into names, and ids missing from
		/// categories are dropped. Because the comparison is on nullable values, a null contactId
		/// matches link rows whose ContactRowId is also null.
		/// </summary>
		List<string> GetCategoriesForContact(Session session, JET_DBID dbid, Int64? contactId)
		{
			var result = new List<string>();

			if (!categoryLinkTableOpen)
			{
				Api.JetOpenTable(session, dbid, Postfix("CategoryLink"), null, 0, OpenTableGrbit.ReadOnly,
					out categoryLinkTableId);
				categoryLinkTableOpen = true;
			}

			var columns = Api.GetColumnDictionary(session, categoryLinkTableId);

			if (Api.TryMoveFirst(session, categoryLinkTableId))
			{
				do
				{
					var id = Api.RetrieveColumnAsInt64(session, categoryLinkTableId, columns["ContactRowId"]);

					if (id == contactId)
					{
						var categoryId = Api.RetrieveColumnAsInt64(session, categoryLinkTableId, columns["CategoryRowId"]);
						if (categoryId != null && categories.ContainsKey((Int64) categoryId))
						{
							result.Add(categories[(Int64) categoryId]);
						}
					}
				}
				while (Api.TryMoveNext(session, categoryLinkTableId));
			}

			return result;
		}

		#endregion

		#region Nested type: ValueRetriever

		/// <summary>
		/// Reads named columns of the current row under one table cursor. Column ids are looked up
		/// once in the constructor, and an unknown column name throws from the dictionary lookup.
		/// </summary>
		class ValueRetriever
		{
			readonly Session session;
			readonly IDictionary<string, JET_COLUMNID> columns;
			readonly JET_TABLEID tableId;

			public ValueRetriever(Session session, JET_TABLEID tableId)
			{
				this.session = session;
				columns = Api.GetColumnDictionary(session, tableId);
				this.tableId = tableId;
			}

			public string GetString(string columnName)
			{
				return Api.RetrieveColumnAsString(session, tableId, columns[columnName]);
			}

			public Int64? GetLong(string columnName)
			{
				return Api.RetrieveColumnAsInt64(session, tableId, columns[columnName]);
			}

			/// <summary>
			/// A null column becomes DateTime.MinValue, the same value the composer receives for
			/// the dates that are not imported.
			/// </summary>
			public DateTime GetDateTime(string columnName)
			{
				var dateTime = Api.RetrieveColumnAsDateTime(session, tableId, columns[columnName]);
				return dateTime == null ? DateTime.MinValue : (DateTime)dateTime;
			}
		}
		#endregion
	}
}
