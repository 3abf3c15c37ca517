/*
 * Offers a palette command for choosing how conversations are shown in the mail view: everywhere,
 * in message detail only, or disabled. A session is built from the conversations mode in
 * CommonSettings at that moment and a freshly built option list. Its step preselects the option
 * matching that mode. Each option also shows the shortcut text of the equivalent main-form menu
 * item, resolved through the resolver given to the constructor. When executed, an option runs a
 * SetConversationsModeUiCommand for its mode.
 */
using RenriVel.Settings;
using RenriVel.UI.CommandPalette.Commands;
using RenriVel.UI.Forms;
using System.Linq;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep
{
    internal sealed class ConversationsModeEntry : CommandPaletteMultiStepEntry
    {
        /// <summary>
        /// Kept because the base receives the resolver for the entry itself, while each mode option
        /// below needs it again to look up its own menu item shortcut.
        /// </summary>
        private readonly ICommandPaletteShortcutResolver optionShortcutResolver;

        public ConversationsModeEntry(ICommandPaletteShortcutResolver shortcutResolver)
            : base(
                shortcutResolver,
                703,
                CommandPaletteCommandIds.SetConversationsMode,
                "Command_SetConversationsMode_Title",
                "Command_SetConversationsMode_Description",
                "Command_SetConversationsMode_Keywords",
                CommandPaletteEntryAvailability.HasMailView,
                RenriVel.MultiResImageResources.ConversationsEverywhere)
        {
            optionShortcutResolver = shortcutResolver;
        }

        protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
        {
            // Reads the setting and rebuilds the options every time a session starts. Both the
            // preselection and the shortcut texts therefore reflect the state at the moment the
            // palette step opens.
            return new ConversationsModeWorkflow(CommonSettings.ConversationsMode, CreateModeOptions());
        }

        private ModeOption[] CreateModeOptions()
        {
            return
            [
                CreateModeOption(
                    "Everywhere",
                    ConversationsModeOptions.Everywhere,
                    RenriVel.MultiResImageResources.ConversationsEverywhere,
                    "menuItem_View_Conversations_ShowInAllViews"),
                CreateModeOption(
                    "MessageDetail",
                    ConversationsModeOptions.MessageDetail,
                    RenriVel.MultiResImageResources.LayoutDetailRight,
                    "menuItem_View_Conversations_InMessageDetailOnly"),
                CreateModeOption(
                    "Disable",
                    ConversationsModeOptions.Disable,
                    RenriVel.MultiResImageResources.ConversationsDisabled,
                    "menuItem_View_Conversations_Disable")
            ];
        }

        /// <summary>
        /// Resource keys come from resourceName, so "Disable" gives
        /// Step_SetConversationsMode_Disable_Title, _Description and _Keywords. The shortcut text
        /// comes from the named formMain menu item, such as menuItem_View_Conversations_Disable.
        /// The command is created inside the lambda, so nothing changes until the transition
        /// delegate is invoked.
        /// </summary>
        private ModeOption CreateModeOption(
            string resourceName,
            ConversationsModeOptions mode,
            RenriVel.Common.UI.ImageList.ImageList imageList,
            string menuItemName)
        {
            return new ModeOption(
                mode,
                new CommandPaletteStepOption(
                    CommandPaletteResources.GetString("Step_SetConversationsMode_" + resourceName + "_Title"),
                    CommandPaletteResources.GetString("Step_SetConversationsMode_" + resourceName + "_Description"),
                    CommandPaletteResources.GetString("Step_SetConversationsMode_" + resourceName + "_Keywords"),
                    imageList,
                    () => new CommandPaletteTransition.ExecuteCommand(new SetConversationsModeUiCommand(mode)),
                    optionShortcutResolver.ResolveShortcutText(
                        CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), menuItemName))));
        }

        private sealed class ConversationsModeWorkflow : ICommandPaletteWorkflowSession
        {
            private readonly ConversationsModeOptions _currentMode;
            private readonly ModeOption[] _modeOptions;

            public ConversationsModeWorkflow(ConversationsModeOptions currentMode, ModeOption[] modeOptions)
            {
                _currentMode = currentMode;
                _modeOptions = modeOptions;
            }

            public CommandPaletteStep CreateInitialStep()
            {
                // Picks the first option whose mode equals the current setting. A setting that
                // matches none of the three modes leaves selectedOption null, so the step opens
                // with nothing selected.
                CommandPaletteStepOption? selectedOption = _modeOptions
                    .Where(modeOption => modeOption.Mode == _currentMode)
                    .Select(modeOption => modeOption.Option)
                    .FirstOrDefault();

                return new CommandPaletteStep(
                    CommandPaletteResources.GetString("Step_SetConversationsMode_Placeholder"),
                    _modeOptions.Select(modeOption => modeOption.Option).ToArray(),
                    selectedOption);
            }
        }

        /// <summary>
        /// Pairs the mode value, used both for matching and for the command, with its display
        /// option.
        /// </summary>
        private sealed record ModeOption(
            ConversationsModeOptions Mode,
            CommandPaletteStepOption Option);
    }
}
