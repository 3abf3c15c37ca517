/*
 * Wraps an Outlook folder, forwarding simple properties to the COM object and returning new
 * wrappers for its items, store and subfolders.
 */
using System.Collections.Generic;

namespace RenriVel.Importers.Outlook.ComWrappers
{
	class MAPIFolder : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.MAPIFolder>
	{
		public MAPIFolder(Microsoft.Office.Interop.Outlook.MAPIFolder mapiFolder)
			: base(mapiFolder)
		{ }

		public Microsoft.Office.Interop.Outlook.OlItemType DefaultItemType
		{
			get { return ComObject.DefaultItemType; }
		}

		public string FolderPath
		{
			get { return ComObject.FolderPath; }
		}

		public string Name
		{
			get { return ComObject.Name; }
			set { ComObject.Name = value; }
		}

		/// <summary>
		/// Each read creates a fresh Items wrapper over the folder's item collection.
		/// </summary>
		public Items Items
		{
			get { return new Items(ComObject.Items); }
		}

		/// <summary>
		/// Lazily yields wrapped subfolders; the enumerable over the Folders collection is disposed
		/// only when iteration finishes or the caller's enumerator is disposed, so abandoning the
		/// loop without disposing keeps it open.
		/// </summary>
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

		public Store Store
		{
			get { return new Store(ComObject.Store); }
		}
	}
}
