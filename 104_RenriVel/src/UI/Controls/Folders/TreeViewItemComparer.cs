/*
 * Orders folder-tree nodes through a chain of tie-breakers in Compare. The chain runs:
 * priority-less nodes last, account groups by priority sign, node priority, categories, then
 * folder nodes by archive status, owning account, search status, default-type rank, root kind and
 * text.
 */
using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Categories;
using RenriVel.Common.UI.Controls.ControlTreeView;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using RenriVel.Protocols.Pop3;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.Folders
{
	public class TreeViewItemComparer : IComparer<TreeNode>
	{
		private IComparer<IAccount> accountComparer;
		private ControlFoldersBase controlFolders;

		public TreeViewItemComparer(ControlFoldersBase controlFolders)
		{
			this.controlFolders = controlFolders;
			accountComparer = AccountComparer.Instance;
		}

		/// <summary>
		/// Root folders rank 3 for an unset or fallback account, 2 for data-file accounts, 0 for
		/// the default local account's binding and 1 otherwise. Other folders use their
		/// special-type value.
		/// </summary>
		private static int GetType(object folder)
		{
			Folder f = (Folder)folder;

			if ((f.Type & FolderType.Root) != 0)
			{
				if (!f.Account.IsSet() || f.Account.Equals(Program.AccountManager.FallbackMailAccount))
				{
					return 3;
				}

				if (f.Account is DataFileAccount)
				{
					return 2;
				}

				if (f.Account.GetBindingAccount<MailAccount>() == Program.AccountManager.DefaultLocalAccount)
				{
					return 0;
				}

				return 1;
			}

			return (int) f.SpecialType;
		}

		/// <summary>
		/// Gets highest bit set in parameter n.
		/// </summary>
		/// <returns>Highest bit index or -1 if parameter n equals 0.</returns>
		private static int GetHighestBit(ulong n)
		{
			// Halving search: each step tests the upper half of the remaining width and shifts it
			// down. For n = 0x50, the 0xF0 test gives n=5 and 4, the 0xC test gives n=1 and 6, and
			// the 0x2 test fails, so the result is 6.
			int highestBit = 0;

			if (n == 0) return -1;

			if ((n & 0xFFFFFFFF00000000) > 0)
			{
				n >>= 32;
				highestBit += 32;
			}

			if ((n & 0x00000000FFFF0000) > 0)
			{
				n >>= 16;
				highestBit += 16;
			}

			if ((n & 0x000000000000FF00) > 0)
			{
				n >>= 8;
				highestBit += 8;
			}

			if ((n & 0x00000000000000F0) > 0)
			{
				n >>= 4;
				highestBit += 4;
			}

			if ((n & 0x000000000000000C) > 0)
			{
				n >>= 2;
				highestBit += 2;
			}

			if ((n & 0x0000000000000002) > 0)
			{
				n >>= 1;
				highestBit += 1;
			}

			return highestBit;
		}

		private int getFolderTypePriority(FolderType folderType)
		{
			// The rank uses the bits shared with the control's default folder type, and Drafts
			// counts as Mail. With no shared bit, the type is moved 8 bits higher before taking
			// its highest bit. Lower ranks sort first.
			FolderType correctType = folderType & controlFolders.DefaultFolderType;

			int priority = (int)(correctType != FolderType.None ? correctType : folderType);

			if ((priority & (int) FolderType.Drafts) != 0)
			{
				priority = (priority & ~(int) FolderType.Drafts) | (int) FolderType.Mail;
			}

			if (correctType == FolderType.None) // No default folder.
			{
				priority <<= 8;
			}

			return GetHighestBit((ulong) priority);
		}

		public virtual int Compare(TreeNode x, TreeNode y)
		{
			IPriorityTreeNode p1 = x as IPriorityTreeNode;
			IPriorityTreeNode p2 = y as IPriorityTreeNode;

			// Nodes that are not IPriorityTreeNode go last; two such nodes compare equal.
			if (p1 == null && p2 == null) return 0;
			if (p1 == null) return 1;
			if (p2 == null) return -1;

			AccountGroupTreeNode a1 = x as AccountGroupTreeNode;
			AccountGroupTreeNode a2 = y as AccountGroupTreeNode;

			if (a1 != null && a2 != null)
			{
				// Two account groups never compare equal: the lower priority goes first, and on a
				// tie x goes after y.
				return a1.Priority >= a2.Priority ? 1 : -1;
			}
			else if (a1 != null && a2 == null)
			{
				// An account group goes before a node whose priority is 0 or more, and after one
				// with a negative priority.
				return p2.Priority >= 0 ? -1 : 1;
			}
			else if (a1 == null && a2 != null)
			{
				return p1.Priority >= 0 ? 1 : -1;
			}

			// For example, Mail (0) against Task (2) gives -2, so Mail comes first.
			int priorityResult = p1.Priority - p2.Priority;

			// Check priorities first.
			if (priorityResult != 0)
			{
				return priorityResult;
			}

			CategorySpecialFolderTreeNode c1 = x as CategorySpecialFolderTreeNode;

			if (c1 != null)
			{
				CategoryItem cat1 = c1.Category;

				if (cat1 != null)
				{
					CategorySpecialFolderTreeNode c2 = y as CategorySpecialFolderTreeNode;

					if (c2 != null)
					{
						CategoryItem cat2 = c2.Category;

						// Two category nodes that both carry categories are ordered by
						// CategoryComparer alone.
						if (cat2 != null) return CategoryComparer.Instance.Compare(cat1, cat2);
					}
				}
			}

			FolderTreeNode f1 = x as FolderTreeNode;
			FolderTreeNode f2 = y as FolderTreeNode;

			if (f1 == null && f2 == null)
			{
				return 0;
			}
			else if (f1 == null)
			{
				// A non-folder node goes after a folder node, except that a data-file node goes
				// before folders of the fallback mail account or the archive account.
				if (x is DataFileFolderTreeNode)
				{
					if (f2.Folder.Account == Program.AccountManager.FallbackMailAccount ||
						f2.Folder.Account == Program.AccountManager.ArchiveAccount)
					{
						return -1;
					}
				}
				return 1;
			}
			else if (f2 == null)
			{
				if (y is DataFileFolderTreeNode)
				{
					if (f1.Folder.Account == Program.AccountManager.FallbackMailAccount || 
						f1.Folder.Account == Program.AccountManager.ArchiveAccount)
					{
						return 1;
					}
				}
				return -1;
			}

			var folder1 = f1.Folder;
			var folder2 = f2.Folder;

			// Archive folders go after non-archive folders.
			if (Program.AccountManager.IsArchiveFolder(folder1) !=
				Program.AccountManager.IsArchiveFolder(folder2))
			{
				if (!Program.AccountManager.IsArchiveFolder(folder1))
				{
					return -1;
				}

				return 1;
			}

			// Mail accounts with a separate folder tree are compared through getNodeOnlineAccount.
			var folder1Account = getNodeOnlineAccount(folder1.Account);
			var folder2Account = getNodeOnlineAccount(folder2.Account);

			// Check folder account.
			int accountResult = accountComparer.Compare(folder1Account, folder2Account);

			if (accountResult != 0)
			{
				return accountResult;
			}

			SpecialFolderType type1 = folder1.SpecialType;
			SpecialFolderType type2 = folder2.SpecialType;

			if ((type1 == SpecialFolderType.Search) != (type2 == SpecialFolderType.Search))
			{
				// Keep Search Folders below normal folders.
				if (type1 != SpecialFolderType.Search) return -1;

				return 1;
			}

			int folder1Priority = getFolderTypePriority(folder1.Type);
			int folder2Priority = getFolderTypePriority(folder2.Type);

			if (folder1Priority != folder2Priority)
			{
				return folder1Priority - folder2Priority;
			}

			// Root-kind ranking applies only when both folders are the same runtime class.
			if (folder1.GetType().Equals(folder2.GetType()))
			{
				// Keep Search folders on bottom.
				int folderSpecialTypeResult = GetType(folder1) - GetType(folder2);
				if (folderSpecialTypeResult != 0) return folderSpecialTypeResult;
			}

			return f1.Text.CompareTo(f2.Text);
		}

		/// <summary>
		/// Returns null for the three listed configurations and the first POP3 child when there is
		/// one. Otherwise it returns the account itself, which covers non-mail accounts and mail
		/// accounts without a separate tree.
		/// </summary>
		private static IAccount getNodeOnlineAccount(IAccount account)
		{
			var mailAccount = account as MailAccount;

			if (mailAccount != null && mailAccount.MailConfiguration.UseSeparateFolderTree)
			{
			    if (((BindingAccountBase)mailAccount).Configuration.ConfigurationUID == "Local Folders" ||
                    ((BindingAccountBase)mailAccount).Configuration.ConfigurationUID == "Search Folders" ||
                    ((BindingAccountBase)mailAccount).Configuration.ConfigurationUID == "Archive")
			    {
			        return null;
			    }

                foreach (IAccount childAccount in ((BindingAccountBase)mailAccount).Accounts)
				{
					if (childAccount is RenriVel.Protocols.Pop3.Pop3Account)
					{
						return childAccount;
					}
				}
			}

			return account;
		}
	}


}
