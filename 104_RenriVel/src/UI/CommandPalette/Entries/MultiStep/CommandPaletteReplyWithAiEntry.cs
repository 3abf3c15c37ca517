/*
 * Builds the palette flow for answering the selected mail with an AI reply, as a reply or
 * reply-all chosen by the derived entry. The initial step offers six choices in a fixed order.
 * Three of them run an AI reply style at once, one opens a custom-prompt reply, and two open a
 * second step with two more styles each. Each option's icon and command carry the same replyAll
 * flag, so switching the flag switches the whole tree.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

using System;
using RenriVel.Protocols.AI;
using static RenriVel.MultiResImageResources;
using RenriVel.UI.CommandPalette.Commands;

internal abstract class CommandPaletteReplyWithAiEntry : CommandPaletteMultiStepEntry
{
    /// <summary>
    /// True makes every command in the session reply to all recipients and gives every option the
    /// reply-all AI icon.
    /// </summary>
    private readonly bool replyAll;

    protected CommandPaletteReplyWithAiEntry(ICommandPaletteShortcutResolver shortcutResolver, int order, string id,
        string titleResourceKey, string descriptionResourceKey, string keywordsResourceKey, bool replyAll)
        : base(shortcutResolver, order, id, titleResourceKey, descriptionResourceKey, keywordsResourceKey,
            CommandPaletteEntryAvailability.HasSelectedMail, replyAll ? AIReplyAll : AIReply)
    {
        this.replyAll = replyAll;
    }

    protected sealed override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
    {
        // The session keeps only the reply-all flag; it reads nothing from the context.
        return new ReplyWithAiWorkflow(replyAll);
    }

    private sealed class ReplyWithAiWorkflow(bool replyAll) : ICommandPaletteWorkflowSession
    {
        public CommandPaletteStep CreateInitialStep()
        {
            // The array order here is the order the options appear in the palette.
            return new CommandPaletteStep(CommandPaletteResources.GetString("Step_ReplyWithAi_Placeholder"), [
                CreateAiReplyOption("Step_ReplyWithAi_Reply_Title", ReplyWithAI.Reply),
                CreatePromptOption(),
                CreateAiReplyOption("Step_ReplyWithAi_ThankYou_Title", ReplyWithAI.ThankYou),
                CreateSubstepOption("Step_ReplyWithAi_NotInterested_Title", CreateNotInterestedStep),
                CreateSubstepOption("Step_ReplyWithAi_TellMeMore_Title", CreateTellMeMoreStep),
                CreateAiReplyOption("Step_ReplyWithAi_ResolveWithSomeoneElse_Title", ReplyWithAI.ResolveWithSomeoneElse),
            ]);
        }

        /// <summary>
        /// This step is reached from the "not interested" option and is rebuilt each time that
        /// option is chosen.
        /// </summary>
        private CommandPaletteStep CreateNotInterestedStep()
        {
            return new CommandPaletteStep(CommandPaletteResources.GetString("Step_ReplyWithAi_NotInterested_Placeholder"), [
                CreateAiReplyOption("Step_ReplyWithAi_NotInterestedMaybeNextTime_Title", ReplyWithAI.NotInterestedMaybeNextTime),
                CreateAiReplyOption("Step_ReplyWithAi_NotInterestedNever_Title", ReplyWithAI.NotInterestedNever),
            ]);
        }

        private CommandPaletteStep CreateTellMeMoreStep()
        {
            return new CommandPaletteStep(CommandPaletteResources.GetString("Step_ReplyWithAi_TellMeMore_Placeholder"), [
                CreateAiReplyOption("Step_ReplyWithAi_TellMeMoreInterested_Title", ReplyWithAI.TellMeMoreInterested),
                CreateAiReplyOption("Step_ReplyWithAi_TellMeMoreNotSure_Title", ReplyWithAI.TellMeMoreNotSure),
            ]);
        }

        /// <summary>
        /// Every direct style shares one description. The chosen ReplyWithAI style and the
        /// session's replyAll flag go into a new ReplyWithAiSelectedMailUiCommand, created only on
        /// selection.
        /// </summary>
        private CommandPaletteStepOption CreateAiReplyOption(string titleResourceKey, ReplyWithAI replyStyle)
        {
            return CreateOption(titleResourceKey, "Step_ReplyWithAiStyle_Description",
                () => new CommandPaletteTransition.ExecuteCommand(new ReplyWithAiSelectedMailUiCommand(false, replyAll, replyStyle)));
        }

        /// <summary>
        /// Uses the prompt-based reply command instead of a fixed style, passing replyAll through.
        /// </summary>
        private CommandPaletteStepOption CreatePromptOption()
        {
            return CreateOption("Step_ReplyWithAi_ReplyWithPrompt_Title", "Step_ReplyWithAiPrompt_Description",
                () => new CommandPaletteTransition.ExecuteCommand(MailViewUiCommands.ReplyWithPrompt(replyAll, false)));
        }

        /// <summary>
        /// The delegate is called inside the transition lambda, so the sub-step is built only when
        /// the user picks this option, not when the initial step is built.
        /// </summary>
        private CommandPaletteStepOption CreateSubstepOption(string titleResourceKey, Func<CommandPaletteStep> createStep)
        {
            return CreateOption(titleResourceKey, "Step_ReplyWithAiCategory_Description",
                () => new CommandPaletteTransition.ShowStep(createStep()));
        }

        private CommandPaletteStepOption CreateOption(string titleResourceKey, string descriptionResourceKey,
            Func<CommandPaletteTransition> createTransition)
        {
            // The localized title is used both as the displayed title and as search text.
            var title = CommandPaletteResources.GetString(titleResourceKey);
            return new CommandPaletteStepOption(title, CommandPaletteResources.GetString(descriptionResourceKey), title,
                replyAll ? AIReplyAll : AIReply, createTransition);
        }
    }
}
