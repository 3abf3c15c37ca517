/*
 * Keeps the general application settings in a key-value table and upgrades older stored data to
 * the current schema version when the object is built. The upgrade steps run in order, and each
 * one records its version once it finishes. The properties read and write named keys with
 * defaults, and they also serve as the security, language and live-backup views of the same store.
 */
using RenriVel.Common;
using RenriVel.Schedule;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;
using RenriVel.UI.Security.PassphraseSource;
using System;
using System.Threading;

namespace RenriVel.Settings
{
	/// <summary>
	/// Opens the "GeneralSettings" table in "settings.dat" with key and value columns, at schema
	/// version 5.
	/// </summary>
	public class Settings : KeyValueStore, ILiveBackupCapable, ISecuritySettingsReader, ILanguageSettings
	{
		private const int HeadUserVersion = 5;
        public Settings(DataStore dataStore)
			: base(dataStore, "settings.dat", "GeneralSettings", "key",
			"value", HeadUserVersion)
		{
			try
			{
				UpgradeStore();
			}
			catch (DatabaseHasNewerVersionException)
			{
				// A store written by a newer schema is disposed before the exception is passed on,
				// so the caller is not left holding an open store.
				Dispose();
				throw;
			}
		}

		private void UpgradeStore()
		{
			int userVersion = GetUserVersion();
			// Each step runs only when the version equals the step before it. A store at 3 runs
			// the version 4 and version 5 steps, and a store at 5 runs none.
			if (userVersion > HeadUserVersion)
				throw new DatabaseHasNewerVersionException(HeadUserVersion, userVersion, null);

			if (userVersion == 0)
			{
				UpgradeToVersion2_UpdateChineseSimplifiedCode();
				userVersion = 2;
			}

			if (userVersion == 2)
			{
				UpgradeToVersion3_RenameAttachSignatureToExternalMails();
				userVersion = 3;
			}

			if (userVersion == 3)
			{
				UpgrateToVersion4_AutofillTaskDates();
				userVersion = 4;
			}

			if (userVersion == 4)
			{
				UpgradeToVersion5_CategorySearchFoldersVisibility();
				userVersion = 5;
			}
		}

		private void UpgradeToVersion5_CategorySearchFoldersVisibility()
		{
			// A missing key reads as true, so the new flag is set and the old key is deleted. If
			// the old key is stored as false, it stays in place.
			if (GetValue("ShowGlobalRoot_Category", true))
			{
				SetValue("ShowCategoryFolders", true);
				DeleteValue("ShowGlobalRoot_Category");
			}

			if (GetValue("ShowGlobalRoot_Custom", true))
			{
				SetValue("ShowSearchFolders", true);
				DeleteValue("ShowGlobalRoot_Custom");
			}

			ForceSave(false);
			SetUserVersion(HeadUserVersion);
		}

		private void UpgrateToVersion4_AutofillTaskDates()
		{
			SetValue("TasksAutofillStart", true);
			SetValue("TasksAutofillSend", true);

			ForceSave(false);
			SetUserVersion(4);
		}

		private void UpgradeToVersion3_RenameAttachSignatureToExternalMails()
		{
			bool applyTemplateSignatureToExternalMails;
			// Copies the old key's value under the new name and deletes the old key, saving only
			// when the key existed.
			if (TryGetValue("AttachSignatureToExternalMails", out applyTemplateSignatureToExternalMails))
			{
				SetValue("ApplyTemplateSignatureToExternalMails", applyTemplateSignatureToExternalMails);

				DeleteValue("AttachSignatureToExternalMails");
				ForceSave(false);
			}
            SetUserVersion(3);
		}

		private void UpgradeToVersion2_UpdateChineseSimplifiedCode()
		{
			string value;
			if (TryGetValue<string>("DefaultTranslateActions", out value))
			{
				string translateActionValues
					= value.Replace("-zh)", "-zh-Hans)");

				SetValue("DefaultTranslateActions", translateActionValues);
			}

			SetUserVersion(2);
		}

		public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
		{
			// The progress tracker is not used, and TotalSize reports 0.
			Backup(targetDataStore, token);
		}

		public long TotalSize => 0;
		#region Mail

		public event EventHandler PGPPassphraseRememberChanged;

		public bool EncryptByDefault
		{
			get { return GetValue("EncryptByDefault", false); }
			set { SetValue("EncryptByDefault", value); }
		}

		public bool SignByDefault
		{
			get { return GetValue("SignByDefault", false); }
			set { SetValue("SignByDefault", value); }
		}

		public bool IncludeCertificatesByDefault
		{
			get { return GetValue("IncludeCertificatesByDefault", true); }
			set { SetValue("IncludeCertificatesByDefault", value); }
		}

        #endregion

        #region Security

	
		public PassphraseStoragePolicy PGPPassphraseRemember
		{
			get
			{
				var intValue = GetValue("PGPPassphraseRemember", 0);

				// A stored integer that matches no enum member falls back to SingleRun.
				if (Enum.IsDefined(typeof(PassphraseStoragePolicy), intValue))
					return (PassphraseStoragePolicy)intValue;
				else
					return PassphraseStoragePolicy.SingleRun;
			}
			set
			{
				var oldValue = PGPPassphraseRemember;
				// The event fires only on a real change, and it is raised with a null sender.
				if (value != oldValue)
				{
					SetValue("PGPPassphraseRemember", (int)value);
					PGPPassphraseRememberChanged?.Invoke(null, EventArgs.Empty);
				}
			}
		}

		public string Culture
		{
			// Without a stored value, the current thread's culture name is returned.
			get { return GetValue("Culture", Thread.CurrentThread.CurrentCulture.Name); }
			set { SetValue("Culture", value); }
		}
		#endregion
		
		public CloudStorageAttachmentPasteAction CloudStorageAttachmentPasteAction
		{
			get
			{
				// The stored integers are cast without checking that they are defined, unlike
				// PGPPassphraseRemember.
				return (CloudStorageAttachmentPasteAction)GetValue("CloudStorageAttachmentPasteAction", (int)CloudStorageAttachmentPasteAction.AlwaysAsk);
			}
			set
			{
				SetValue("CloudStorageAttachmentPasteAction", (int)value);
			}
		}
		
		public SendLaterOption SendLater
		{
			get
			{
				return (SendLaterOption)GetValue("SendLater", (int)SendLaterOption.AlwaysAsk);
			}
			set
			{
				SetValue("SendLater", (int)value);
			}
		}
	}
}
