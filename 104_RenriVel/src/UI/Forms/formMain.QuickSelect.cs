using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Forms
{
	// The quick move, copy and switch of the main form: a folder picked in formQuickSelect by its name.
	public partial class formMain
	{
		private void menuItem_Actions_QuickMove_Click(object sender, EventArgs e)
		{
			QuickMoveOrCopy(true, menuItem_Actions_QuickMove.Text);
		}

		private void menuItem_Actions_QuickCopy_Click(object sender, EventArgs e)
		{
			QuickMoveOrCopy(false, menuItem_Actions_QuickCopy.Text);
		}

		/// <summary>
		/// Moves or copies the selected items of the active view to a folder picked by name; the
		/// picked folder is offered first the next time (shared with the mail windows).
		/// </summary>
		private void QuickMoveOrCopy(bool move, string title)
		{
			_ = LastQuickMoveCopyFolder.TryGetValue(activatedItemType, out Folder lastQuickMoveFolder);
			var provider = CreateQuickMoveCopySuggestionProvider(() => activeControlFolders, move ? Program.MoveToFolderHistory : Program.CopyToFolderHistory, currentlySelectedFolder);
			using (var f = new formQuickSelect(provider, title.RemoveMnemonic(), MultiResImageResources.Folder, lastQuickMoveFolder))
			{
				if (f.ShowDialog(this) == DialogResult.OK && f.SelectedValue is Folder folder)
				{
					LastQuickMoveCopyFolder[activatedItemType] = folder;
					activeViewControl?.PerformCommand(move ? FormMainCommand.MoveToFolder : FormMainCommand.CopyToFolder, folder);
				}
			}
		}

		private void menuItem_Actions_RemoveAllTags_Click(object sender, EventArgs e)
		{
			var categorizableControl = getCategorizableControl();
			if (categorizableControl is not null)
				Categories.CommonOperations.RemoveAllCategories(categorizableControl);
		}

		/// <summary>
		/// The folders of the tree whose name holds the typed text (at most 10).
		/// </summary>
		private static Func<string, Suggestion[]> CreateQuickSwitchSuggestionProvider(Func<ControlFoldersBase> getControlFolders)
		{
			return text => (getControlFolders()?.Folders ?? Enumerable.Empty<Folder>())
				.Where(f => f.DisplayName?.Contains(text ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) == true)
				.Take(10)
				.Select(f => new Suggestion(f.DisplayName, f.DisplayPath, f, 0d))
				.ToArray();
		}

		/// <summary>
		/// The targets of a quick move or copy: the recent targets of <paramref name="recentHistory"/>
		/// first, then the other folders of the tree, whose name holds the typed text (at most 10); the
		/// source folder is left out.
		/// </summary>
		internal static Func<string, Suggestion[]> CreateQuickMoveCopySuggestionProvider(Func<ControlFoldersBase> getControlFolders, FolderHistoryBase recentHistory, Folder sourceFolder)
		{
			return text =>
			{
				var controlFolders = getControlFolders();
				var folders = controlFolders?.Folders ?? Enumerable.Empty<Folder>();
				var recent = controlFolders != null && recentHistory != null ? recentHistory.GetFolderHistory(controlFolders.DefaultFolderType) : Enumerable.Empty<Folder>();
				return recent.Concat(folders).Distinct()
					.Where(f => f != sourceFolder && f.DisplayName?.Contains(text ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) == true)
					.Take(10)
					.Select(f => new Suggestion(f.DisplayName, f.DisplayPath, f, 0d))
					.ToArray();
			};
		}
	}
}
