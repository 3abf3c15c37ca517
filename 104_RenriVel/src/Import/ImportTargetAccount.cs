using System.Linq;
using RenriVel.Accounts;
using RenriVel.Storage.Application;

namespace RenriVel.Import
{
	/// <summary>
	/// Imports into the folders of an account: special folders go to the account's special
	/// folders, other items to the account's home folder of their type, a source folder path
	/// becoming subfolders under it.
	/// </summary>
	public class ImportTargetAccount : IImportTarget
	{
		private readonly IAccountWithFolder account;

		public ImportTargetAccount(IAccountWithFolder account)
		{
			this.account = account;
		}

		public ImportQueue GetImportQueue(SpecialFolderType specialFolderType)
		{
			return new ImportQueue(GetTargetFolder(specialFolderType), 1000, 1000 * 1000, 100);
		}

		public ImportQueue GetImportQueue(FolderType type, params string[] sourcePath)
		{
			return new ImportQueue(GetTargetFolder(type, sourcePath), 1000, 1000 * 1000, 100);
		}

		/// <summary>The account's special folder of the type, made when missing; null for a folder of no special type.</summary>
		public Folder GetTargetFolder(SpecialFolderType specialFolderType)
		{
			return specialFolderType == SpecialFolderType.Undefined ? null : account.GetSpecialFolder(specialFolderType, true);
		}

		public Folder GetTargetFolder(FolderType type, params string[] sourcePath)
		{
			return ImportTarget.GetOrCreatePath(account.GetHomeSet(type).FirstOrDefault(), type, sourcePath);
		}
	}
}
