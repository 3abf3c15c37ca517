/*
 * Offers a palette command for creating a new item of a chosen kind, and passes the main form's
 * NewItem logical shortcut binding to its base. Its single step always lists seven kinds, from
 * mail through note. It adds chat message and chat channel only when the application's feature
 * flags include Chat. Each option reads its text from the Command_ resource keys for its kind.
 * When executed, it builds its command through the matching CommandPaletteUiCommands factory.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.UI.CommandPalette.Commands;
using System;
using System.Collections.Generic;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep
{
    internal sealed class CreateNewItemEntry : CommandPaletteMultiStepEntry
    {
        public CreateNewItemEntry(ICommandPaletteShortcutResolver shortcutResolver)
            : base(
                shortcutResolver,
                1009,
                "create_new_item",
                "Command_CreateNewItem_Title",
                "Command_CreateNewItem_Description",
                "Command_CreateNewItem_Keywords",
                CommandPaletteEntryAvailability.HasMainForm,
                RenriVel.MultiResImageResources.New,
                CommandPaletteShortcutBinding.FromLogicalName(typeof(RenriVel.UI.Forms.formMain), "NewItem"))
        {
        }

        protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
        {
            return new CreateNewItemWorkflow();
        }

        private sealed class CreateNewItemWorkflow : ICommandPaletteWorkflowSession
        {
            public CommandPaletteStep CreateInitialStep()
            {
                // This order is the order shown, and the seven fixed kinds always come before any
                // chat options. No option is marked as selected or default.
                List<CommandPaletteStepOption> options = new List<CommandPaletteStepOption>
                {
                    CreateItemOption("NewMail", RenriVel.MultiResImageResources.Mail, CommandPaletteUiCommands.CreateNewMail),
                    CreateItemOption("NewCalendarEvent", RenriVel.MultiResImageResources.Day, CommandPaletteUiCommands.CreateNewCalendarEvent),
                    CreateItemOption("NewOnlineMeeting", RenriVel.MultiResImageResources.OnlineMeeting, CommandPaletteUiCommands.CreateNewOnlineMeeting),
                    CreateItemOption("NewContact", RenriVel.MultiResImageResources.UserOutline, CommandPaletteUiCommands.CreateNewContact),
                    CreateItemOption("NewDistributionList", RenriVel.MultiResImageResources.DistributionList, CommandPaletteUiCommands.CreateNewDistributionList),
                    CreateItemOption("NewTask", RenriVel.MultiResImageResources.Task, CommandPaletteUiCommands.CreateNewTask),
                    CreateItemOption("NewNote", RenriVel.MultiResImageResources.Note, CommandPaletteUiCommands.CreateNewNote)
                };

                // Checked each time a step is created, so the list follows the current feature
                // set: seven options without the Chat flag, nine with it.
                if (RenriVel.BrandingUtils.Features.HasFlag(RenriVel.ApplicationFeatures.Chat))
                {
                    options.Add(CreateItemOption("NewChatMessage", RenriVel.MultiResImageResources.Chat, CommandPaletteUiCommands.CreateNewChatMessage));
                    options.Add(CreateItemOption("NewChatChannel", RenriVel.MultiResImageResources.Threads, CommandPaletteUiCommands.CreateNewChatChannel));
                }

                return new CommandPaletteStep(
                    CommandPaletteResources.GetString("Step_CreateNewItem_Placeholder"),
                    options.ToArray());
            }

            /// <summary>
            /// Uses the Command_ prefix rather than Step_, so "NewTask" reads
            /// Command_NewTask_Title, _Description and _Keywords. createCommand is a factory such
            /// as CommandPaletteUiCommands.CreateNewMail. It runs only inside the transition
            /// delegate, so no command exists until the delegate is invoked, and each invocation
            /// makes a new one.
            /// </summary>
            private static CommandPaletteStepOption CreateItemOption(
                string resourceName,
                ImageList imageList,
                Func<CommandPaletteUiCommand> createCommand)
            {
                return new CommandPaletteStepOption(
                    CommandPaletteResources.GetString("Command_" + resourceName + "_Title"),
                    CommandPaletteResources.GetString("Command_" + resourceName + "_Description"),
                    CommandPaletteResources.GetString("Command_" + resourceName + "_Keywords"),
                    imageList,
                    () => new CommandPaletteTransition.ExecuteCommand(createCommand()));
            }
        }
    }
}
