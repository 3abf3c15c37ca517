/*
 * Builds the palette flow for replying, or replying to all, with a quick text. The initial step
 * holds one option per quick text, in the order the snippet store's sorted list gives. The
 * placeholder and each option's description switch on the replyAll flag. Choosing an option
 * returns a command that replies using that quick text.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

using System.Collections.Generic;
using static RenriVel.MultiResImageResources;
using RenriVel.Storage.Application.Snippet;
using RenriVel.UI.CommandPalette.Commands;

internal abstract class CommandPaletteReplyWithQuickTextEntry : CommandPaletteMultiStepEntry
{
    private readonly bool replyAll;

    protected CommandPaletteReplyWithQuickTextEntry(ICommandPaletteShortcutResolver shortcutResolver, int order,
        string id, string titleResourceKey, string descriptionResourceKey, string keywordsResourceKey, bool replyAll)
        : base(shortcutResolver, order, id, titleResourceKey, descriptionResourceKey, keywordsResourceKey,
            CommandPaletteEntryAvailability.HasQuickTexts, Quicktext)
    {
        this.replyAll = replyAll;
    }

    protected sealed override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
    {
        return new ReplyWithQuickTextWorkflow(replyAll);
    }

    private sealed class ReplyWithQuickTextWorkflow(bool replyAll) : ICommandPaletteWorkflowSession
    {
        public CommandPaletteStep CreateInitialStep()
        {
            var options = new List<CommandPaletteStepOption>();

            // The list is read each time the initial step is built; with no quick texts the step
            // has no options.
            foreach (var quickText in Program.Snippets.SortedQuickTexts)
            {
                options.Add(CreateQuickTextOption(quickText));
            }

            return new CommandPaletteStep(CommandPaletteResources.GetString(replyAll
                ? "Step_ReplyAllWithQuickText_Placeholder"
                : "Step_ReplyWithQuickText_Placeholder"), options.ToArray());
        }

        private CommandPaletteStepOption CreateQuickTextOption(Snippet quickText)
        {
            // The quick text's name serves as both title and search text, and the command captures
            // that quick text and the replyAll flag.
            return new CommandPaletteStepOption(quickText.Name,
                CommandPaletteResources.GetString(replyAll
                    ? "Step_ReplyAllWithQuickTextOption_Description"
                    : "Step_ReplyWithQuickTextOption_Description"),
                quickText.Name,
                Quicktext,
                () => new CommandPaletteTransition.ExecuteCommand(MailViewUiCommands.ReplyWithQuickText(quickText, replyAll, false)));
        }
    }
}
