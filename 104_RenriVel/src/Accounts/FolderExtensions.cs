/*
 * Finds an account's special folder, falling back to the fallback mail account's folder of that
 * type, and uses the lookup to move a folder to trash. Folders with a category name or already
 * under trash or spam are deleted outright instead.
 */
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using System.Threading;

namespace RenriVel.Accounts
{
	public static class FolderExtensions
	{
		public static Folder GetSpecialFolderWithFallback(this Folder sourceFolder, SpecialFolderType type, FolderType folderType)
		{
			var result = sourceFolder.GetSpecialFolderOfType(type, true, folderType);
			if(result == null)
				result = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(type, true);
			
			return result;
		}

		public static void MoveFolderToTrash(this Folder folder, CancellationToken cancellationToken)
		{
			if(folder.AssociatedCategoryName != null || folder.IsTrashSubfolder || folder.IsSpamSubfolder)
			{
				folder.Delete();
			}
			else
			{
				Folder trash = folder.GetSpecialFolderWithFallback(SpecialFolderType.Trash, folder.Type);

				// A virtual trash folder receives only the folder's content, while a real one
				// receives the folder itself.
				if((trash.dataObject.Flags & Storage.FolderFlags.Virtual) != 0)
				{
					folder.MoveContentToTrash(trash);
				}
				else
				{
					folder.Move(trash);
				}

			}
		}
	}
}
