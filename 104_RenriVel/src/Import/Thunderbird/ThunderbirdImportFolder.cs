/*
 * Represents one folder found in a Thunderbird profile and builds the matching importer for it on
 * first use. GetImporter picks the importer from FolderType: mail folders get an mbox reader plus
 * the ".msf" summary beside the file, contacts get a SQLite or Mork reader, and events or tasks
 * get an ICS or calendar reader. The importer is cached in a field, so later calls reuse it.
 * SpecialType maps well-known paths under the account directory to Inbox, Sent, Trash, Outbox or
 * Draft.
 */
using RenriVel.Import.Mbox;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Linq;
using System.Security.AccessControl;

namespace RenriVel.Import.Thunderbird
{
	internal class ThunderbirdImportFolder : IImportFolder
	{
		/// <summary>
		/// Created lazily by GetImporter and reused afterwards, so changing IsIcs after the first
		/// call has no effect.
		/// </summary>
		private Importer importer;

		public string FolderPath { get; private set; }
		public string FolderName { get; private set; }
		/// <summary>
		/// Set to true in the constructor, so every folder starts selected for import.
		/// </summary>
		public bool Import { get; set; }


		/// <summary>
		/// Starts empty; GetSubfolders exposes this list as IImportFolder.
		/// </summary>
		public List<ThunderbirdImportFolder> Subfolders { get; private set; }

		public FolderType FolderType { get; private set; }

		public ThunderbirdImportAccount Account { get; private set; }

		//Thunderbird storage ICS files as folders, by default
		public bool IsIcs { get; set; }

		public ThunderbirdImportFolder(string folderpath, string foldername, FolderType type, ThunderbirdImportAccount account)
		{
			FolderPath = folderpath;
			FolderName = foldername;
			FolderType = type;
			Account = account;

			Import = true;
			Subfolders = new List<ThunderbirdImportFolder>();
		}

		public long GetItemsCount()
		{
			// A missing file returns 0 without creating an importer.
			if (!File.Exists(FolderPath))
				return 0;

			return GetImporter().GetCountEstimate();
		}

		public Importer GetImporter()
		{
			if (FolderType == FolderType.Mail)
			{
				// The summary path is the folder path plus ".msf", e.g. "Mail/INBOX" gives
				// "Mail/INBOX.msf".
				return importer ?? (importer = new ThunderbirdMailImport(FolderPath, $"{FolderPath}.msf"));
			}
			else if (FolderType == FolderType.Contact)
			{
				if (importer == null)
				{
					//Thunderbird 115 introduced sqlite based abook.sqlite.
					if (Path.GetExtension(FolderPath) == ".sqlite")
					{
						importer = new ThunderbirdSqlContactImporter(FolderPath);
					}
					else
					{
						importer = new ThunderbirdMorkContactImporter(FolderPath);
					}
				}

				return importer;
			}
			else if ((FolderType & (FolderType.Event | FolderType.Task)) > 0)
			{
				if (IsIcs)
				{
					return importer ?? (importer = new RenriVel.Import.Ics.IcsImport(FolderPath));
				}
				else
				{
					// This reader takes the profile path as well as the folder path.
					return importer ?? (importer = new ThunderbirdCalendarImport(Account.Profile.Path, FolderPath));
				}
			}
			// Other folder types get no importer, so callers must handle null.
			return null;
		}

		public IEnumerable<IImportFolder> GetSubfolders()
		{
			return Subfolders.Cast<IImportFolder>();
		}

		public SpecialFolderType SpecialType
		{
			get
			{
				// Matching is whole-path, case-insensitive and uses the system's separator, so a
				// nested folder with one of these names stays None.
				if (string.Equals(FolderPath, System.IO.Path.Combine(Account.AccountData.Directory, "INBOX"), StringComparison.OrdinalIgnoreCase))
					return SpecialFolderType.Inbox;
				if (string.Equals(FolderPath, System.IO.Path.Combine(Account.AccountData.Directory, "Sent"), StringComparison.OrdinalIgnoreCase))
					return SpecialFolderType.Sent;
				if (string.Equals(FolderPath, System.IO.Path.Combine(Account.AccountData.Directory, "Trash"), StringComparison.OrdinalIgnoreCase))
					return SpecialFolderType.Trash;
				if (string.Equals(FolderPath, System.IO.Path.Combine(Account.AccountData.Directory, "Unsent Messages"), StringComparison.OrdinalIgnoreCase))
					return SpecialFolderType.Outbox;
				if (string.Equals(FolderPath, System.IO.Path.Combine(Account.AccountData.Directory, "Drafts"), StringComparison.OrdinalIgnoreCase))
					return SpecialFolderType.Draft;

				return SpecialFolderType.Undefined;
			}
		}

		public string DisplayName => FolderName;
	}
}
