/*
 * Imports a selected Thunderbird folder tree into target folders, one folder at a time, with
 * progress reported across the whole tree. Import first totals the item counts of the selected
 * folders through messageCount. It then walks the tree depth-first through ImportFolder, which
 * picks a target folder, runs that folder's own importer and advances the shared alreadyDone
 * counter. containsSomeSelectedFolders skips subtrees with nothing selected.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading;
using RenriVel.Import;
using RenriVel.Logging;
using RenriVel.Storage.Application;

namespace RenriVel.Import.Thunderbird {
	
	internal class ThunderbirdFolderImporter : Importer, IImporterWithFolders {
		private readonly ThunderbirdImportFolder importFolder;

		/// <summary>
		/// Items finished so far across all folders; Import resets it, and it serves as the offset
		/// for each folder's progress chain.
		/// </summary>
		private long alreadyDone;
		/// <summary>
		/// Tree-wide total from GetCountEstimate; inside ImportFolder it is read as this.totalCount
		/// because a local variable of the same name holds the current folder's count.
		/// </summary>
		private long totalCount;

		public ThunderbirdFolderImporter(ThunderbirdImportFolder importFolder) {
			this.importFolder = importFolder;
		}
		
		public override long GetCountEstimate() {
			return messageCount(importFolder);
		}
		
		public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress) {
			alreadyDone = 0;
			totalCount = GetCountEstimate();
			
			ImportFolder(cancellationToken, target, progress, importFolder, new string[] { });
		}
		
		private void ImportFolder(CancellationToken cancellationToken, IImportTarget target,
			IImportProgress progress, ThunderbirdImportFolder folder, string[] basePath) {
			if (folder.Import && folder.FolderType != FolderType.None) {
				Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"Before import folder {folder.FolderName}", "THUNDERBIRD");

				Folder targetFolder = null;
				
				var specialType = folder.SpecialType;
				
				// Spam (bulk mail) never maps to a special target folder; it falls through to the
				// address-book checks and then to a regular folder by type and path.
				if (specialType != SpecialFolderType.Spam) {
					targetFolder = target.GetTargetFolder(specialType);
				}
				
				// Special return-folders
				if (targetFolder == null) {
					// Address-book files in the profile directory are matched by full path,
					// ignoring case, and routed to the default contacts or to the recipients
					// history.
					if (string.Equals(folder.FolderPath, System.IO.Path.Combine(folder.Account.Profile.Path, "abook.mab"), System.StringComparison.OrdinalIgnoreCase)) {
						targetFolder = target.GetTargetFolder(SpecialFolderType.DefaultContacts);
					} else if (string.Equals(folder.FolderPath, System.IO.Path.Combine(folder.Account.Profile.Path, "history.mab"), System.StringComparison.OrdinalIgnoreCase)) {
						targetFolder = Program.AccountManager.RecipientsHistoryFolder;
					}
				}
				
				if (targetFolder == null) {
					targetFolder = target.GetTargetFolder(folder.FolderType, basePath);
				}

				long totalCount;
				// A result of -1 from the profile means no stored count, so the folder computes
				// its own instead.
				if (folder.Account.Profile.GetFolderItemsCount(folder.FolderPath) != -1) {
					// No need to calculate the folder count. We already have that!
					totalCount = folder.Account.Profile.GetFolderItemsCount(folder.FolderPath);
				} else {
					totalCount = folder.GetItemsCount();
				}
				// Example: with a tree total of 300 and 100 items already done, a 200-item folder
				// reports through a chain offset by 100 out of 300, and alreadyDone then becomes
				// 300.
				folder.GetImporter()?.Import(cancellationToken, new ImportTargetFolder(targetFolder), new ImportProgressChain(progress, alreadyDone, this.totalCount, totalCount));

				alreadyDone += totalCount;
				progress.Report(alreadyDone, this.totalCount, targetFolder?.DisplayName ?? string.Empty);

				Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After import folder", "THUNDERBIRD");
			}

			foreach (var f in folder.Subfolders) {
				if (containsSomeSelectedFolders(f)) {
					ImportFolder(cancellationToken, target, progress, f, basePath.Concat(new string[] { f.FolderName }).ToArray());
					// Cancellation is checked only between subfolders, after each one finishes.
					cancellationToken.ThrowIfCancellationRequested();
				}
			}
		}

		/// <summary>
		/// True when the folder itself or any descendant is marked for import; null gives false.
		/// </summary>
		private bool containsSomeSelectedFolders(ThunderbirdImportFolder searchfolder) {
			if (searchfolder == null) {
				return false;
			}

			if (searchfolder.Import) {
				return true;
			}

			foreach (var folder in searchfolder.Subfolders) {
				if (containsSomeSelectedFolders(folder)) {
					return true;
				}
			}

			return false;
		}

		private long messageCount(ThunderbirdImportFolder folder) {
			long result = 0;

			if (folder.Import) {
				if (folder.Account.Profile.GetFolderItemsCount(folder.FolderPath) != -1) {
					// No need to calculate the folder count. We already have that!
					result += folder.Account.Profile.GetFolderItemsCount(folder.FolderPath);
				} else {
					result += folder.GetItemsCount();
				}
			}
			
			foreach (ThunderbirdImportFolder f in folder.Subfolders) {
				result += messageCount(f);
			}
			
			return result;
		}

		public IImportFolder GetFolders() {
			return importFolder;
		}
	}
}
