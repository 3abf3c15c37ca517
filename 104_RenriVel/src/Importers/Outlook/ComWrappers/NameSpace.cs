/*
 * Wraps an Outlook session namespace: logon, logoff and default-folder lookup forward to the COM
 * object, and the folder, category and account collections are exposed as lazy sequences of
 * wrappers. Each sequence holds its underlying collection in a using block, so that collection is
 * released once iteration completes or the enumerator is disposed. Session and GetDefaultFolder
 * return new wrappers on every call.
 */
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Importers.Outlook.ComWrappers
{
	class NameSpace : AutoReleaseComObject<Microsoft.Office.Interop.Outlook._NameSpace>
	{
		public NameSpace(Microsoft.Office.Interop.Outlook._NameSpace nameSpace)
			: base(nameSpace)
		{ }

		public MAPIFolder GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders folderType)
		{
			return new MAPIFolder(ComObject.GetDefaultFolder(folderType));
		}

		/// <summary>
		/// Arguments are passed through as objects unchanged, so callers choose the values the COM
		/// Logon method expects.
		/// </summary>
		public void Logon(object profile, object password, object showDialog, object newSession)
		{
			ComObject.Logon(profile, password, showDialog, newSession);
		}

		public void Logoff()
		{
			ComObject.Logoff();
		}

		public NameSpace Session
		{
			get { return new NameSpace(ComObject.Session); }
		}

		public string CurrentProfileName
		{
			get { return ComObject.CurrentProfileName; }
		}

		public IEnumerable<MAPIFolder> Folders
		{
			get
			{
				Microsoft.Office.Interop.Outlook.Folders folders = ComObject.Folders;

				AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Folders, MAPIFolder>.CreateEnumeratedItem createFolder =
					folder => new MAPIFolder((Microsoft.Office.Interop.Outlook.MAPIFolder)folder);

				using (AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Folders, MAPIFolder> folderEnumerable = new AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Folders, MAPIFolder>(folders, createFolder))
				{
					foreach (MAPIFolder folder in folderEnumerable)
					{
						yield return folder;
					}
				}
			}
		}

		/// <summary>
		/// Each category comes back as a CategoryCom wrapper built by the factory below.
		/// </summary>
		public IEnumerable<CategoryCom> Categories
		{
			get
			{
				Microsoft.Office.Interop.Outlook.Categories categories = ComObject.Categories;
				
				AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Categories, CategoryCom>.CreateEnumeratedItem createCategory =
					category => new CategoryCom((Microsoft.Office.Interop.Outlook.Category)category);

				using (AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Categories, CategoryCom> categoryEnumerable = new AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Categories, CategoryCom>(categories, createCategory))
				{
					foreach (CategoryCom category in categoryEnumerable)
					{
						yield return category;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the other collections, accounts are enumerated directly through the COM object's
		/// IEnumerable and each account is wrapped in a plain AutoReleaseComObject; the Accounts
		/// collection wrapper is disposed when the loop ends.
		/// </summary>
		public IEnumerable<AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Account>> Accounts
		{
			get
			{
				using (AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Accounts> accounts = new AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Accounts>(ComObject.Accounts))
				{
					foreach (Microsoft.Office.Interop.Outlook.Account outlookAccount in (IEnumerable)accounts.ComObject)
					{
						yield return new AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Account>(outlookAccount);
					}
				}
			}
		}
	}
}
