/*
 * Builds the drop-down lists of recently used move-to or copy-to folders for menu items and
 * toolbar buttons, and keeps them in step with the history. The constructor loads the saved
 * history for its kind from settings, and reports bad data instead of throwing. The Setup*Events
 * methods hook an item's events once. Before a drop-down opens, its old entries are disposed and
 * rebuilt from the current history, with one entry per folder showing an account avatar and a
 * path. A blank placeholder entry is added or removed so that the drop-down arrow shows only while
 * history exists. Menu items refresh that arrow when their parent menu opens and buttons do so on
 * HistoryChanged, and both unhook their handlers when disposed.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.ImageList;
using RenriVel.Accounts;
using RenriVel.ErrorReporter;
using RenriVel.Resources;
using RenriVel.Resources.UI.Controls;
using RenriVel.Settings;
using RenriVel.Storage.Application;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace RenriVel.UI
{
    public class FolderHistory : FolderHistoryBase
    {
        private readonly IErrorReporterFactory errorReporterFactory;

        public FolderHistory(int maxCount, Settings.Settings settings, IErrorReporterFactory errorReporterFactory, AccountManager accountManager, FolderHistoryType folderHistoryType)
            : base(maxCount, settings, accountManager, folderHistoryType)
        {
            this.errorReporterFactory = errorReporterFactory;

            // Only Move and Copy have a stored history, so any other kind fails construction at
            // once.
            switch (folderHistoryType)
            {
                case FolderHistoryType.Move:
                    Deserialize(settings.MoveToFolderHistory);
                    break;
                case FolderHistoryType.Copy:
                    Deserialize(settings.CopyToFolderHistory);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(folderHistoryType));
            }
        }

        /// <summary>
        /// Wraps loading so that corrupt stored text cannot stop construction. The failing string
        /// is attached to the exception's Data for the report, the error form is shown, and the
        /// exception is not rethrown.
        /// </summary>
        protected override void Deserialize(string serialized)
        {
            try
            {
                base.Deserialize(serialized);
            }
            catch (Exception ex)
            {
                ex.Data["serialized"] = serialized;
                errorReporterFactory.Create().ReportException(ex, ReporterMode.ShowForm);
            }
        }

        public override void AddOrMoveToTop(FolderType folderType, Folder folder)
        {
            base.AddOrMoveToTop(folderType, folder);
        }

        /// <summary>
        /// Returns null when no entry for the type exists. Callers treat null like an empty list.
        /// </summary>
        public ToolStripItem[] GetMenuItems(FolderType type, SizeF scaleFactor, Action<Folder> onClick)
        {
            if (!history.ContainsKey(type))
                return null;

            return GetMenuItems(type, history[type], scaleFactor, onClick);
        }

        private ToolStripItem[] GetMenuItems(FolderType type, List<Folder> history, SizeF scaleFactor, Action<Folder> onClick)
        {
            if (history == null || history.Count == 0)
                return null;

            // The history is pruned before the menu is built. When Prune reports a change,
            // listeners such as the button arrow handlers are told.
            if (Prune(type, history))
                OnHistoryChanged();

            // The folder type value is cast directly to an account type flag.
            AccountType accountType = (AccountType)type;
            // The account root is shown only when more than one account of this type exists, not
            // counting the fallback, archive and search-folder accounts. For example, with two
            // mail accounts the paths include the root, and with one they omit it.
            bool showAccount = Program.AccountManager.Accounts.Count(a => a.AccountType.HasFlag(accountType)
                && a != Program.AccountManager.FallbackMailAccount
                && a != Program.AccountManager.ArchiveAccount
                && a != Program.AccountManager.SearchFolderAccount) > 1;

            return history.Select(f => CreateFolderItem(f, showAccount, scaleFactor, onClick)).ToArray();
        }

        private static ToolStripItem CreateFolderItem(Folder f, bool showAccount, SizeF scaleFactor, Action<Folder> onClick)
        {
            // ToolStrip text treats an ampersand as a mnemonic marker, so the path goes through
            // EscapeAmpersand first. The click handler captures this folder.
            var item = new ToolStripMenuItemEx(
                (showAccount ? f.DisplayPath : f.DisplayPathWithoutRoot).EscapeAmpersand(),
                null,
                (_, _) =>
                {
                    onClick(f);
                });
                
            // Two image slots at logical sizes 16 and 32 are filled with avatars fetched at those
            // sizes scaled by scaleFactor, so that they stay sharp on high-DPI displays.
            var imageList = new Common.UI.ImageList.ImageList();
            imageList.AddImageCustomSize(AccountAvatarCache.GetAccountImage(f.Account, ScaleUtils.Scale(scaleFactor, new Size(16, 16))), new Size(16, 16));
            imageList.AddImageCustomSize(AccountAvatarCache.GetAccountImage(f.Account, ScaleUtils.Scale(scaleFactor, new Size(32, 32))), new Size(32, 32));
            item.ImageList = imageList;
            item.CanUseImageAsTemplate = false;
            item.AllowImageInvert = false;

            return item;
        }

        public void UpdateMenuItemDropDownArrow(ToolStripMenuItem item, FolderType type)
        {
            bool any = Any(type);

            // Nothing changes when the arrow state already matches the history.
            if (item.HasDropDownItems == any)
                return;

            if (!any)
            {
                item.DropDownItems.ClearAndDispose();
                return;
            }

            // A blank placeholder makes WinForms draw the drop-down arrow and raise
            // DropDownOpening. The real entries replace it in UpdateMenuItemDropDownItems.
            item.DropDownItems.Add("");
        }

        public void UpdateStripButtonDropDownArrow(ControlToolStripButton item, FolderType type)
        {
            bool any = Any(type);

            if (item.HasDropDownItems == any)
                return;

            if (!any)
                item.DropDownItems.ClearAndDispose();
            else
                item.DropDownItems.Add("");

            // Repaints the button so that the changed arrow state shows.
            item.Invalidate();
        }

        public void UpdateMenuItemDropDownItems(ToolStripMenuItemEx item, FolderType type, Action<Folder> onClick)
        {
            // Clears the placeholder and the previous entries, so each opening shows the current
            // history and the old items are released.
            item.DropDownItems.ClearAndDispose();

            var items = GetMenuItems(type, item.GetCurrentParent().GetScaleFactor(), onClick);

            // With an empty history the drop-down stays empty, and no separator or choose-folder
            // entry is added.
            if (items != null && items.Length > 0)
            {
                item.DropDownItems.AddRange(items);

                // Add separator
                item.DropDownItems.Add(new ToolStripSeparator());

                // Add choose folder item
                var moreItem = CreateChooseFolderItem(item);
                item.DropDownItems.Add(moreItem);
            }
        }

        private static ToolStripMenuItemEx CreateChooseFolderItem(ToolStripMenuItemEx item)
        {
            // Copies the parent's Tag and shortcut so the entry reads like the parent command.
            var moreItem = new ToolStripMenuItemEx
            {
                Text = ToolStripControls_base.ChooseFolder,
                Tag = item.Tag,
                ShortcutKeys = item.ShortcutKeys
            };

            moreItem.Click += (_, _) =>
            {
                // Choosing this entry runs the parent item's own click action, which is the normal
                // folder-picking path.
                item.PerformClick();
            };

            return moreItem;
        }

        public void UpdateStripButtonDropDownItems(ControlToolStripButton button, FolderType type, Action<Folder> onClick)
        {
            button.DropDownItems.ClearAndDispose();

            var items = GetMenuItems(type, button.GetScaleFactor(), onClick);

            if (items != null && items.Length > 0)
                button.DropDownItems.AddRange(items);
        }

        /// <summary>
        /// Wraps a fixed type in a delegate for the general overload.
        /// </summary>
        public void SetupMenuItemEvents(ToolStripMenuItemEx parent, FolderType type, Action<Folder> onClick)
            => SetupMenuItemEvents(parent, () => type, onClick);

        /// <summary>
        /// getType is called on every event, so the folder kind can change after setup. The parent
        /// menu is found now, so an item not yet placed in a ToolStripDropDown gets no arrow
        /// refresh on parent opening.
        /// </summary>
        public void SetupMenuItemEvents(ToolStripMenuItemEx item, Func<FolderType> getType, Action<Folder> onClick)
        {
            void OnItemDropDownOpening(object sender, EventArgs e)
            {
                UpdateMenuItemDropDownItems(item, getType(), onClick);
            }

            void OnParentOpening(object sender, EventArgs e)
            {
                UpdateMenuItemDropDownArrow(item, getType());
            }

            void OnItemDisposed(object sender, EventArgs e)
            {
                item.Disposed -= OnItemDisposed;
                item.DropDownOpening -= OnItemDropDownOpening;

                // The parent is looked up again at dispose time to remove the Opening handler.
                if ((item.GetCurrentParent() ?? item.Owner) is ToolStripDropDown toolStripDropDown)
                {
                    toolStripDropDown.Opening -= OnParentOpening;
                }
            }

            // Unhooks from a parent menu that is disposed before the item.
            void OnParentDisposed(object sender, EventArgs e)
            {
                if (sender is ToolStripDropDown toolStripDropDown)
                {
                    toolStripDropDown.Disposed -= OnParentDisposed;
                    toolStripDropDown.Opening -= OnParentOpening;
                }
            }

            item.Disposed += OnItemDisposed;

            item.DropDownOpening += OnItemDropDownOpening;

            if ((item.GetCurrentParent() ?? item.Owner) is ToolStripDropDown toolStripDropDown2)
            {
                toolStripDropDown2.Disposed += OnParentDisposed;

                toolStripDropDown2.Opening += OnParentOpening;
            }
        }

        public void SetupStripButtonEvents(ControlToolStripButton button, FolderType type, Action<Folder> onClick)
            => SetupStripButtonEvents(button, () => type, onClick);

        /// <summary>
        /// Buttons refresh their arrow on HistoryChanged instead of on a parent menu opening.
        /// </summary>
        public void SetupStripButtonEvents(ControlToolStripButton button, Func<FolderType> getType, Action<Folder> onClick)
        {
            void OnButtonDropDownOpening(object sender, EventArgs e)
            {
                UpdateStripButtonDropDownItems(button, getType(), onClick);
            }

            void OnHistoryChanged(object sender, EventArgs e)
            {
                UpdateStripButtonDropDownArrow(button, getType());
            }

            void OnButtonDisposed(object sender, EventArgs e)
            {
                button.Disposed -= OnButtonDisposed;
                button.DropDownOpening -= OnButtonDropDownOpening;
                // Removes the handler from this history so it no longer updates a disposed button.
                HistoryChanged -= OnHistoryChanged;
            }

            button.Disposed += OnButtonDisposed;

            button.DropDownOpening += OnButtonDropDownOpening;

            // Sets the arrow right away, because no event has fired yet.
            UpdateStripButtonDropDownArrow(button, getType());

            HistoryChanged += OnHistoryChanged;
        }
    }
}
