using System;
using System.IO;

namespace RenriVel.Importers.Wab
{
	/// <summary>
	/// Imports a WAB file
	/// </summary>
	class WABImporter : IImporterJob
	{
		private string fileName;
		private RenriVel.Storage.Application.Folder? targetFolder;
		private RenriVel.Categories.ICategory? targetCategory;
		private bool importedToLocalFolders;
		private bool targetFolderIsInLocalFolders;
		
		/// <summary>
		/// Constructs a new WAB importer with the specified file and target folder.
		/// </summary>
		/// <param name="fileName">The Windows Address file to import.</param>
		/// <param name="targetFolder">The target folder to import to.</param>
		public WABImporter(string? fileName, RenriVel.Storage.Application.Folder? targetFolder)
		{
			// With no file given, the path stored in the registry is used. This may still be null.
			this.fileName = fileName ?? GetRootFileName();
			this.targetFolder = targetFolder ?? GetDefaultTargetFolder();
			// This is worked out from the folder as passed in, before it may be swapped for its
			// parent below.
			this.targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders(this.targetFolder);
			
			if (this.targetFolder.AssociatedCategoryName != null)
			{
				RenriVel.Storage.Application.Folder? folder = this.targetFolder.AccountFolder;
				if (folder?.Account is RenriVel.Accounts.IAccountWithFolder)
				{
					//It is within a category, and it is in a supported account.
					//The target folder must be changed to the parent folder.
					this.targetCategory = RenriVel.Categories.CategoriesManager.Instance.GetCategory(this.targetFolder.AssociatedCategoryName, RenriVel.Categories.CategoryParentTypes.Contact);
					// Contacts go into the category folder's parent and are tagged with the
					// category instead, so the category folder itself never receives items.
					this.targetFolder = this.targetFolder.ParentFolder;
				}
			}
		}
		
		/// <summary>
		/// Imports the WAB file to the specified folder.
		/// </summary>
		/// <param name="owner">The owner window of the importer.</param>
		/// <param name="worker">The background worker of the importer task.</param>
		/// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> of the background worker.</param>
		public void ImportDataWorker(System.Windows.Forms.IWin32Window? owner, System.ComponentModel.BackgroundWorker? worker, System.ComponentModel.DoWorkEventArgs? e)
		{
			Utils.CultureChanger.Instance.AddThread(System.Threading.Thread.CurrentThread);
			
			try
			{
				// An empty path, such as a registry value that is present but empty, skips the
				// import and goes straight to the completed report.
				if (!string.IsNullOrEmpty(this.fileName))
				{
					ulong count = 0;
					WABContactList wabList = new WABContactList(this.fileName);
					string status;
				
					foreach (RenriVel.Contact.IContact contact in wabList)
					{
						status = string.Format(Resources.Importers.Wab.ImportingContact0Completed12, contact.Caption, count, wabList.Count);
						// Progress is reported before the add, so the first contact shows 0. For
						// example, 5 done of 20 gives 5 * 100 / 20 = 25.
						worker.ReportProgress((int)(count * 100ul / wabList.Count), status);
						
						// Checking first avoids adding the category twice to a contact that
						// already has it.
						if (this.targetCategory != null && !contact.Categories.Contains(this.targetCategory))
						{
							contact.Categories.Add(this.targetCategory);
						}
						
						this.targetFolder.ContactItems.Add(new RenriVel.Storage.Application.Contact.ContactItem(contact));
						count++;
						
						// The flag is set only once at least one contact has been stored, so an
						// empty file leaves it false.
						if (this.targetFolderIsInLocalFolders)
						{
							this.importedToLocalFolders = true;
						}
						
						// Cancellation is checked only after a contact is added, so the contact in
						// progress is kept and the job stops between contacts.
						if (worker.CancellationPending)
						{
							e.Cancel = true;
							return;
						}
					}
				}
			}
			catch (System.FormatException exc)
			{
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show(exc.Message, Resources.Importers.Wab.CouldNotImportFile, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			catch (FileNotFoundException)
			{
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show(Resources.Importers.Wab.CannotFindWindowsAddress, Resources.Importers.Wab.CouldNotFindFile, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			catch (IOException)
			{
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show(Resources.Importers.Wab.CannotOpenWindowsAddress, Resources.Importers.Wab.CouldNotFindFile, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			catch (ArgumentException)
			{
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show(Resources.Importers.Wab.CannotOpenWindowsAddress, Resources.Importers.Wab.CouldNotFindFile, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			catch (UnauthorizedAccessException)
			{
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show(Resources.Importers.Wab.CannotOpenInsufficientPermissions, Resources.Importers.Wab.CouldNotOpenFile, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			
			// This runs after a normal finish and after a handled error. It does not run after a
			// cancel, because that path returns from inside the loop.
			worker.ReportProgress(100, Resources.Importers.Wab.Completed2);
		}

		/// <summary>
		/// Gets the file path of the WAB file stored in the registry.
		/// </summary>
		public static string? GetRootFileName()
		{
			Microsoft.Win32.RegistryKey? key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\WAB\WAB4\Wab File Name", false);
			
			if (key == null)
			{
				return null;
			}
			else
			{
				// A null name reads the key's default value. If that value is missing, it returns
				// "", which the import then skips.
				return key.GetValue(null, "") as string;
			}
		}
		
		/// <summary>
		/// Gets the default target folder for contacts.
		/// </summary>
		public static RenriVel.Storage.Application.Folder GetDefaultTargetFolder()
		{
			return RenriVel.UI.UIUtils.GetDefaultFolderWithFallback(RenriVel.Accounts.Program.AccountManager.DefaultLocalAccount, RenriVel.Storage.Application.SpecialFolderType.DefaultContacts);
		}
		
		/// <summary>
		/// Gets the name of the task.
		/// </summary>
		public string Name
		{
			get
			{
				return Resources.Importers.Wab.ImportingFromWAB;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the importer imported data to a local folder.
		/// </summary>
		public bool ImportedToLocalFolders
		{
			get
			{
				return this.importedToLocalFolders;
			}
		}
	}
}
