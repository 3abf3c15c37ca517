/*
 * Builds the two-step palette flow that moves or copies the selected mail into a folder chosen
 * from a list. The entry is offered only when mail is selected, and it creates a fresh workflow
 * session each time it is invoked. That session's initial step lists folders from the move or copy
 * history first, in history order. It then lists every other selectable mail folder from all mail
 * accounts, sorted by display path, and a shared set keeps any folder from appearing twice.
 * Choosing a folder returns a command that moves or copies the selection there; when moving, the
 * folder open in the mail view is left out.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Common.UI.ImageList;
using static RenriVel.MultiResImageResources;
using RenriVel.Storage.Application;
using RenriVel.UI.CommandPalette.Commands;

internal abstract class CommandPaletteMoveOrCopyToFolderEntry : CommandPaletteMultiStepEntry
{
    /// <summary>
    /// True selects the move history, placeholder, icon and move command; false selects the copy
    /// counterparts throughout the session.
    /// </summary>
    private readonly bool move;

    protected CommandPaletteMoveOrCopyToFolderEntry(ICommandPaletteShortcutResolver shortcutResolver, int order, string id,
        string titleResourceKey, string descriptionResourceKey, string keywordsResourceKey, bool move)
        : base(shortcutResolver, order, id, titleResourceKey, descriptionResourceKey, keywordsResourceKey,
            CommandPaletteEntryAvailability.HasSelectedMail, move ? RenriVel.UI.MultiResImageResources.MoveToFolder : RenriVel.UI.MultiResImageResources.CopyToFolder)
    {
        this.move = move;
    }

    protected sealed override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
    {
        return new MoveOrCopyToFolderWorkflow(move, context);
    }

    private sealed class MoveOrCopyToFolderWorkflow(bool move, CommandPaletteContext context) : ICommandPaletteWorkflowSession
    {
        /// <summary>
        /// Captured once, when the session is created. It is null when the context has no mail view
        /// or the view has no current folder, and then no folder is excluded for a move.
        /// </summary>
        private readonly Folder currentFolder = context.MailView?.CurrentFolder;

        public CommandPaletteStep CreateInitialStep()
        {
            var options = new List<CommandPaletteStepOption>();
            // CreateFolderOptions is a lazy iterator, so the history and all folder trees are
            // actually read here, while AddRange drains it.
            options.AddRange(CreateFolderOptions());

            return new CommandPaletteStep(CommandPaletteResources.GetString(move
                ? "Step_MoveToFolder_Placeholder"
                : "Step_CopyToFolder_Placeholder"), options.ToArray());
        }

        private IEnumerable<CommandPaletteStepOption> CreateFolderOptions()
        {
            // Shared by both loops so a folder already listed from history is skipped in the full
            // list. A folder repeated within the history itself keeps only its first position.
            var usedFolders = new HashSet<Folder>();
            var history = move ? Program.MoveToFolderHistory : Program.CopyToFolderHistory;

            // History folders go through the same selectability test as tree folders and keep the
            // order the history returns.
            foreach (var folder in history.GetFolderHistory(FolderType.Mail))
            {
                if (IsSelectableFolder(folder) && usedFolders.Add(folder))
                {
                    yield return CreateFolderOption(folder, CommandPaletteResources.GetString("Step_FolderHistory_Description"));
                }
            }

            // Tree folders are already filtered inside EnumerateFolders, so only the duplicate
            // check is needed here. Sorting uses the current culture and ignores case, so
            // "archive" and "Archive" sort together.
            foreach (var folder in GetAllMailFolders().OrderBy(folder => folder.DisplayPath, StringComparer.CurrentCultureIgnoreCase))
            {
                if (usedFolders.Add(folder))
                {
                    yield return CreateFolderOption(folder, folder.Path ?? folder.DisplayPath);
                }
            }
        }

        private CommandPaletteStepOption CreateFolderOption(Folder folder, string description)
        {
            // The display path serves as both title and search text. The command is built only
            // when the option is chosen, with this folder captured by the lambda.
            return new CommandPaletteStepOption(folder.DisplayPath,
                                               description,
                                               folder.DisplayPath,
                                               GetFolderImage(folder, move),
                                               () => new CommandPaletteTransition.ExecuteCommand(move
                                                   ? MailViewUiCommands.MoveToFolder(folder)
                                                   : MailViewUiCommands.CopyToFolder(folder)),
                                               acceptingInput: false);
        }

        /// <summary>
        /// Special folders get the image list that UIUtils returns for their special type; when
        /// that returns null, the generic folder image is used.
        /// </summary>
        private static ImageList GetFolderImage(Folder folder, bool move)
        {
            return UIUtils.GetSpecialFolderImageList(folder.SpecialType) ?? MultiResImageResources.Folder;
        }

        private IEnumerable<Folder> GetAllMailFolders()
        {
            // AccountType is a flag set, so any account whose flags include Mail qualifies, even
            // if it has other types too.
            foreach (var account in Program.AccountManager.AccountsWithFolders.Where(account => (account.AccountType & AccountType.Mail) != 0))
            {
                foreach (var rootFolder in account.GetHomeSet(FolderType.Mail))
                {
                    foreach (var folder in EnumerateFolders(rootFolder))
                    {
                        yield return folder;
                    }
                }
            }
        }

        /// <summary>
        /// Walks depth-first, yielding a parent before its subfolders. An unselectable folder is
        /// still descended into, so its selectable children are offered.
        /// </summary>
        private IEnumerable<Folder> EnumerateFolders(Folder folder)
        {
            if (IsSelectableFolder(folder))
            {
                yield return folder;
            }

            foreach (var subfolder in folder.Subfolders)
            {
                foreach (var childFolder in EnumerateFolders(subfolder))
                {
                    yield return childFolder;
                }
            }
        }

        private bool IsSelectableFolder(Folder folder)
        {
            // A folder needs a physical data object, must not be a ghost, needs a non-null Path
            // and must have the Mail type flag. For a move it must also differ from the current
            // folder, while a copy may target the current folder.
            return folder.HasPhysicalDataObject
                && !folder.IsGhost
                && folder.Path != null
                && (folder.Type & FolderType.Mail) != 0
                && (!move || currentFolder is null || !folder.Equals(currentFolder));
        }
    }
}
