using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CommunityToolkit.Maui.Views;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Categories;
using RenriVel.Accounts.Push;
using RenriVel.Categories;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Legacy;
using RenriVel.Linq;
using RenriVel.Logging;
using RenriVel.Mobile.Effects;
using RenriVel.Mobile.Legacy;
using RenriVel.Mobile.Services;
using RenriVel.Mobile.UI.Commands;
using RenriVel.Mobile.UI.Controls;
using RenriVel.Mobile.UI.Views.Controls;
using RenriVel.Mobile.UI.Views.Settings;
using RenriVel.Mobile.UI.Views.Settings.Categories;
using RenriVel.Schedule;
using RenriVel.Storage.Application;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Queue;
using RenriVel.Storage.Schedule;
using RenriVel.Threading;
using RenriVel.Workers.Mimics;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using RenriVel.Mobile.Resources;
using RenriVel.Mobile.UI.Controllers;
using RenriVel.Resources.Categories;
using RenriVel.Security;
using RenriVel.Security.Cryptography;
using RenriVel.Settings.Core;
using RenriVel.Settings.Core.AppTheme;
using RenriVel.Settings.Core.Legacy;
using RenriVel.Storage.Mail.Legacy;
using RenriVel.UI.Categories;
using RenriVel.Workers.Legacy;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using CategoryItem = RenriVel.Accounts.Folders.CategoryItem;

namespace RenriVel.Mobile.UI.Views.FoldersView;

/// <summary>
/// Implements folders view.
/// </summary>
public partial class FolderView : CollectionViewEx
{
	#region interfaces

	/// <summary>
	/// Represent checkbox state.
	/// </summary>
	public enum CheckState
	{
		/// <summary>
		/// Checked
		/// </summary>
		Checked,

		/// <summary>
		/// Unchecked
		/// </summary>
		Unchecked,

		/// <summary>
		/// Intermediate / partially selected
		/// </summary>
		Intermediate
	}

	/// <summary>
	/// Provides additional PageInfo functionality for loading.
	/// </summary>
	protected interface ILoadContext
	{
		/// <summary>
		/// Gets folders that are visible.
		/// </summary>
		IReadOnlyList<FolderNode> AllFolders { get; }

		/// <summary>
		/// Inserts ordered folder.
		/// </summary>
		/// <param name="folderNode">Folder node.</param>
		/// <param name="comparer">Comparer.</param>
		void InsertOrdered(FolderNode folderNode, IComparer<FolderNode> comparer);

		/// <summary>
		/// True if filtering is on.
		/// </summary>
		bool IsFiltered { get; }

		/// <summary>
		/// Gets a value indicating whether the context should allow more loading. This property will be true when a new
		/// notification was received while the context was loading content.
		/// </summary>
		bool AllowMore { get; }

		/// <summary>
		/// Determines whether the folder passes the filter.
		/// </summary>
		/// <param name="folder">Folder.</param>
		/// <returns>True if the folder passes the filter.</returns>
		bool Filter(Folder folder);

		/// <summary>
		/// Inserts at precise location folder node (without sorting).
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="folderNode">Folder node.</param>
		void Insert(int index, FolderNode folderNode);

		/// <summary>
		/// Is folder node expanded.
		/// </summary>
		/// <param name="folderNode">Folder node.</param>
		/// <returns></returns>
		bool IsNodeExpanded(FolderNode folderNode);

		/// <summary>
		/// Throws if the operation has been canceled.
		/// </summary>
		/// <exception cref="OperationCanceledException"></exception>
		void ThrowIfCancellationRequested();
	}
	#endregion

	/// <summary>
	/// Asks for a new name and renames the folder, category or favorite represented by the node.
	/// </summary>
	/// <param name="node">Folder node.</param>
	private async Task RenameFolderAsync(FolderNode node)
	{
		var folder = node.Folder;
		var oldName = folder.DisplayName;
		// Categories and favourites carry their own names, which can differ from the folder's
		// display name, so the prompt starts from those.
		if (node is CategoryFolderNode categoryNode)
		{
			oldName = categoryNode.Category.Name;
		}
		else if (node is FavoriteFolderNode favoriteNode)
		{
			oldName = favoriteNode.Name;
		}

		var config = new PromptConfig
		{
			Message = RenriVel.Mobile.Resources.UI.Views.RenameFolder,
			Text = oldName
		};
		var result = await UserDialogs.Instance.PromptAsync(config);
		// A cancelled prompt or empty text leaves everything unchanged.
		if (!result.Ok || StringExtensions.IsNullOrEmpty(result.Text))
		{
			return;
		}

		var newName = result.Text.Trim();
		if (newName.StartsWith(" ") && !oldName.StartsWith(" "))
		{
			newName = newName.TrimStart(' ');
		}
		if (newName.EndsWith(" ") && !oldName.EndsWith(" "))
		{
			newName = newName.TrimEnd(' ');
		}

		try
		{
			// The comparison ignores case, so a rename that only changes letter case counts as no
			// change and nothing is saved.
			if (newName.Equals(oldName, StringComparison.CurrentCultureIgnoreCase))
			{
				return;
			}

			if (node is CategoryFolderNode categoryFolderNode)
			{
				// Names the validity check rejects, such as those with commas or semicolons, never
				// reach ModifyCategory.
				if (!BaseCommonOperations.IsValidCategoryName(newName))
				{
					await UserDialogs.Instance.AlertAsync(Categories_UI.CategoryBoxCommaOrSemicolonInName, Categories_UI.CategoryBoxEmptyCaption);
					return;
				}

				try
				{
					var category = categoryFolderNode.Category;
					// The category is found by its old name. Colour, shortcut, priority and parent
					// types are passed unchanged, so only the name changes.
					category.Account.ModifyCategory(category.Name, newName, category.Color, category.Shortcut, category.Priority, category.ParentTypes);
				}
				catch (CategoryNameException ex)
				{
					// A rejected category name is reported to the user and the method ends without
					// retrying.
					await UserDialogs.Instance.AlertAsync(ex.Message, RenriVel.Mobile.Resources.UI.Settings.Error);
				}
			}
			else if (node is FavoriteFolderNode favoriteFolderNode)
			{
				favoriteFolderNode.DisplayName = newName;
				// Favourites are matched by path (Item1). The stored display name (Item2) is
				// replaced and Item3 is carried over unchanged.
				var favoriteIndex = favoriteFoldersPaths.FindIndex(fn => fn.Item1.Equals(favoriteFolderNode.Path));
				if (favoriteIndex >= 0)
				{
					favoriteFoldersPaths[favoriteIndex] = (favoriteFolderNode.Path, newName, favoriteFoldersPaths[favoriteIndex].Item3);
				}
				// The favourites list is saved even when no entry matched, so the saved list
				// always reflects the current in-memory list.
				SaveFavoriteFoldersPaths();
			}
			else
			{
				// The sibling path is built from the parent path, the delimiter and the new name.
				// For example, "Inbox" with "/" and "Work" gives "Inbox/Work".
				var newPath = folder.ParentFolder.Path + folder.Delimiter + newName;
				var existingFolder = App.AccountManager.GetFolder(newPath);
				if (existingFolder != null)
				{
					// If the existing folder shares any type flag with this one, the clash counts
					// as the same kind of folder. Otherwise the different-type message is shown.
					if ((existingFolder.Type & folder.Type) != 0)
					{
						throw new OperationException(RenriVel.Mobile.Resources.UI.Views.SubfolderOfTheSameNameAlreadyExists);
					}
					throw new OperationException(RenriVel.Mobile.Resources.UI.Views.SubfolderWithSameNameButDifferentTypeExists);
				}

				// The favourites entry is looked up before the name is set, so the match uses the
				// folder path as it stands before the rename.
				var index = favoriteFoldersPaths.FindIndex(fn => fn.Item1.Equals(folder.Path));
				var previousName = folder.Name;
				folder.Name = newName;
				if (index >= 0)
				{
					// The stored path is refreshed to the folder's new path. A custom favourite
					// name is kept, and the old folder name is used when none was stored.
					favoriteFoldersPaths[index] = (folder.Path ?? "", favoriteFoldersPaths[index].Item2 ?? previousName, favoriteFoldersPaths[index].Item3);
					SaveFavoriteFoldersPaths();
				}
			}
		}
		catch (OperationException ex)
		{
			// Name clashes raised above end here as an alert, and the folder is left unrenamed.
			await UserDialogs.Instance.AlertAsync(ex.Message);
		}
	}
}
