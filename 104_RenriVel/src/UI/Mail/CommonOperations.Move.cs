using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage;
using RenriVel.UI.Commands;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        #region archive, spam, inbox

        /// <summary>Moves the mails into their accounts' archive folders (undoable).</summary>
        public static void MoveToArchive(IEnumerable<MailItem> mails)
        {
            MoveToArchiveCommandFactory.Create(mails).SetUndoIfPossibleAndExecute();
        }

        /// <summary>
        /// Moves the mails into the spam folder (undoable); <paramref name="type"/> also blacklists
        /// the senders' addresses or domains. <paramref name="owner"/> is the window acting.
        /// </summary>
        public static void MoveToSpam(IWin32Window owner, IEnumerable<MailItem> mails, MoveToSpamCommand.MoveToSpamType type)
        {
            MoveToSpamCommandFactory.Create(mails, type).SetUndoIfPossibleAndExecute();
        }

        /// <summary>
        /// Moves mails out of the spam folder into their inboxes (undoable); <paramref name="type"/>
        /// also takes the senders' addresses or domains off the blacklist.
        /// </summary>
        public static void MoveToInbox(IEnumerable<MailItem> mails, MoveOutFromSpamCommand.MoveToInboxType type)
        {
            MoveOutFromSpamCommandFactory.CreateForMoveToInbox(mails, type).SetUndoIfPossibleAndExecute();
        }

        /// <summary>
        /// Moves the selected mails of <paramref name="messages"/> that are not in spam into the spam
        /// folder; <paramref name="value"/> may be the MoveToSpamType to use (else they are just moved).
        /// </summary>
        public static void MoveSelectedMailToJunk(object? value, RenriVel.UI.Controls.MainViewControls.controlMessagesContainer messages, IWin32Window owner)
            => messages.MoveToJunk(false, value as MoveToSpamCommand.MoveToSpamType? ?? MoveToSpamCommand.MoveToSpamType.JustMove);

        /// <summary>
        /// Moves the selected mails of <paramref name="messages"/> that are in spam into their inboxes;
        /// <paramref name="value"/> may be the MoveToInboxType to use (else they are just moved).
        /// </summary>
        public static void MoveSelectedMailToInbox(object? value, RenriVel.UI.Controls.MainViewControls.controlMessagesContainer messages, IWin32Window owner)
            => messages.MoveToInbox(false, value as MoveOutFromSpamCommand.MoveToInboxType? ?? MoveOutFromSpamCommand.MoveToInboxType.JustMove);

        /// <summary>
        /// Moves those of the mails that are not in a spam folder yet into the spam folder; returns
        /// whether any was.
        /// </summary>
        public static bool MoveMessagesToSpam(IWin32Window owner, IEnumerable<MailItem> mails)
        {
            var toMove = mails.Where(m => !m.Folder.IsFolderSpamFolder()).ToList();
            if (toMove.Count == 0)
                return false;

            MoveToSpam(owner, toMove, MoveToSpamCommand.MoveToSpamType.JustMove);
            return true;
        }

        /// <summary>
        /// Moves those of the mails that are in a spam folder into their inboxes; returns whether
        /// any was.
        /// </summary>
        public static bool MoveMessagesToInbox(IWin32Window owner, IEnumerable<MailItem> mails)
        {
            var toMove = mails.Where(m => m.Folder.IsFolderSpamFolder()).ToList();
            if (toMove.Count == 0)
                return false;

            MoveToInbox(toMove, MoveOutFromSpamCommand.MoveToInboxType.JustMove);
            return true;
        }

        /// <summary>
        /// Moves (undoable) or copies the mails into <paramref name="targetFolder"/>; without one the
        /// user picks it. A move out of a category's folder takes that category off the mails, so
        /// they do not come back under it. <paramref name="animation"/> then tells of the move
        /// (with an undo link); <paramref name="copy"/> does the copying.
        /// </summary>
        public static void MoveOrCopyToFolder(IWin32Window owner, IList<MailItem> mails, Folder? targetFolder, bool move, Folder? sourceFolder,
            Action<bool>? animation, Action<IReadOnlyList<MailItem>, Folder, CancellationToken> copy)
        {
            if (mails.Count == 0)
                return;

            if (targetFolder == null)
            {
                using (var dialog = new formSelectFolder(formSelectFolder.LastSelectedMailFolder, FolderType.Mail, false, false))
                {
                    if (dialog.ShowDialog(owner) == DialogResult.OK)
                        targetFolder = dialog.SelectedFolder;
                }

                if (targetFolder == null)
                    return;
            }

            if (move)
            {
                var categoryNames = sourceFolder?.AssociatedCategoryName is { } categoryName ? new List<string> { categoryName } : null;
                BaseMoveToFolderCommandFactory.Create(mails, targetFolder, categoryNames!, Program.AccountManager, Program.Settings,
                    Program.LongOperationService).SetUndoIfPossibleAndExecute();
                animation?.Invoke(true);
            }
            else
            {
                var target = targetFolder;
                Program.LongOperationService.InitOperation(RenriVel.Resources.UI.Forms.CopyingItems,
                    cancellationToken => copy(mails.ToList(), target, cancellationToken));
            }
        }

        /// <summary>
        /// Asked when the mails of <paramref name="sourceFolderName"/> are to go to the trash but its
        /// account has no folder <paramref name="trashFolderName"/>: true deletes them for good.
        /// </summary>
        public static bool TrashFolderNotFoundDialog(IWin32Window owner, string sourceFolderName, string trashFolderName)
        {
            string text = string.Format(
                "The folder \"{0}\" was not found for the items of \"{1}\". Delete the items permanently?",
                trashFolderName, sourceFolderName);
            return RenriVel.Common.UI.MessageBox.Show(owner, text, RenriVel.Resources.UI.Forms.MoveToTrash,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        /// <summary>
        /// Which spam moves the mails allow: Item1, moving out to the inbox (some mail is in a spam
        /// folder); Item2, moving to the spam folder (some mail is not). With no mails, the
        /// folder shown tells.
        /// </summary>
        public static (bool, bool) GetSpamMoveMenuVisibility(IEnumerable<MailItem> mails, Folder? folder)
        {
            bool anyInSpam = false, anyOutsideSpam = false, any = false;
            foreach (var mail in mails)
            {
                any = true;
                if (mail.Folder.IsFolderSpamFolder())
                    anyInSpam = true;
                else
                    anyOutsideSpam = true;

                if (anyInSpam && anyOutsideSpam)
                    break;
            }

            if (!any)
            {
                bool spamFolder = folder.IsFolderSpamFolder();
                return (spamFolder, !spamFolder);
            }

            return (anyInSpam, anyOutsideSpam);
        }

        #endregion
    }
}
