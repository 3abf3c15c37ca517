/*
 * Builds a palette entry offering one option per quick action, read from the quick actions manager
 * each time the step is built. Choosing an option executes MailViewUiCommands.RunQuickAction for
 * that action. Each option shows the action's shortcut sequence when it is valid. The entry is
 * available only under HasQuickActions.
 */
using static RenriVel.Program;
using RenriVel.QuickActions;
using RenriVel.UI.CommandPalette.Commands;
using RenriVel.UI.Shortcuts;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal sealed class RunQuickActionEntry : CommandPaletteMultiStepEntry
{
	private sealed class RunQuickActionWorkflow : ICommandPaletteWorkflowSession
	{
		public CommandPaletteStep CreateInitialStep()
		{
			List<CommandPaletteStepOption> list = new List<CommandPaletteStepOption>();
			// The list is read fresh for each step, so added or removed actions appear the next
			// time the palette opens. With no actions the step has no options.
			foreach (IQuickAction quickAction in Program.QuickActionsManager.GetQuickActions())
			{
				list.Add(CreateQuickActionOption(quickAction));
			}
			return new CommandPaletteStep(CommandPaletteResources.GetString("Step_RunQuickAction_Placeholder"), list.ToArray());
		}

		private static CommandPaletteStepOption CreateQuickActionOption(IQuickAction quickAction)
		{
			// The action's Name serves as both title and search text. Every option shares one
			// resource description and the QuickAction image.
			return new CommandPaletteStepOption(quickAction.Name, CommandPaletteResources.GetString("Step_RunQuickActionOption_Description"), quickAction.Name, RenriVel.MultiResImageResources.QuickAction, () => new CommandPaletteTransition.ExecuteCommand(MailViewUiCommands.RunQuickAction(quickAction)), GetShortcutText(quickAction));
		}

		private static string GetShortcutText(IQuickAction quickAction)
		{
			string sequenceString = ShortcutManager.GetSequenceString(quickAction.Shortcut, out var isValid);
			// An invalid shortcut shows as blank rather than as a partial sequence string.
			if (!isValid)
			{
				return string.Empty;
			}
			return sequenceString;
		}
	}

	public RunQuickActionEntry(ICommandPaletteShortcutResolver shortcutResolver)
		: base(shortcutResolver, 144, "run_quick_action", "Command_RunQuickAction_Title", "Command_RunQuickAction_Description", "Command_RunQuickAction_Keywords", CommandPaletteEntryAvailability.HasQuickActions, RenriVel.MultiResImageResources.QuickAction)
	{
	}

	protected override ICommandPaletteWorkflowSession? CreateSession(CommandPaletteContext context)
	{
		// The context is not used; the session reads everything from Program when the step is
		// built.
		return new RunQuickActionWorkflow();
	}
}
