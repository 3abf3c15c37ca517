/*
 * Builds the snooze entry for selected mail. Its single step offers an unsnooze option, five
 * preset times and a custom date option that opens a dialog. A preset whose time cannot be
 * computed is left out. Preset times are computed when the step is built, so the time shown in an
 * option's description is the same instant its command uses. All options share the Snooze image,
 * and the entry needs HasSelectedMail.
 */
using RenriVel.Common.UI.ImageList;
using static RenriVel.Program;
using RenriVel.UI.CommandPalette.Commands;
using RenriVel.UI.Forms;
using RenriVel.UI.Schedule;
using RenriVel.Resources.UI;
using RenriVel.Settings;
using RenriVel.Utils;
using System;
using System.Globalization;
using System.Linq;
using static RenriVel.Reminders.Common;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal sealed class SnoozeSelectedMailEntry : CommandPaletteMultiStepEntry
{
	private sealed class SnoozeWorkflow : ICommandPaletteWorkflowSession
	{
		public CommandPaletteStep CreateInitialStep()
		{
			// Only CreateSnoozeOption can return null, so the filtered step holds between two and
			// seven options.
			CommandPaletteStepOption[] options = new CommandPaletteStepOption[7]
			{
				CreateUnsnoozeOption(),
				CreateSnoozeOption(SnoozeOptions.In15Minutes),
				CreateSnoozeOption(SnoozeOptions.In1Hour),
				CreateSnoozeOption(SnoozeOptions.InThreeHours),
				CreateSnoozeOption(SnoozeOptions.Tomorrow),
				CreateSnoozeOption(SnoozeOptions.NextWeek),
				CreateCustomOption()
			}.Where((CommandPaletteStepOption option) => option != null).ToArray();
			return new CommandPaletteStep(CommandPaletteResources.GetString("Step_Snooze_Placeholder"), options);
		}

		private static CommandPaletteStepOption CreateUnsnoozeOption()
		{
			// The title comes from SnoozeOptions.None and the command is given null instead of a
			// time. The search text is a fixed English string.
			return new CommandPaletteStepOption(SnoozeOptions.None.GetSnoozeText(), CommandPaletteResources.GetString("Step_Unsnooze_Description"), "unsnooze remove clear snooze", MultiResImageResources.Snooze, () => new CommandPaletteTransition.ExecuteCommand(MailViewUiCommands.Snooze(null)));
		}

		private static CommandPaletteStepOption? CreateSnoozeOption(SnoozeOptions option)
		{
			DateTime? until = option.GetSnoozeTimeFromOption();
			// A preset with no computable time is omitted from the step instead of being shown
			// without a date.
			if (!until.HasValue)
			{
				return null;
			}
			// The value is captured here, so choosing the option later still snoozes to the time
			// shown, not one recomputed at selection. "g" formats it as the culture's short date
			// and short time.
			DateTime snoozeUntil = until.Value;
			return new CommandPaletteStepOption(option.GetSnoozeText(), string.Format(CultureInfo.CurrentCulture, CommandPaletteResources.GetString("Step_SnoozeUntil_DescriptionFormat"), snoozeUntil.ToString("g", CultureInfo.CurrentCulture)), option.GetSnoozeText(), MultiResImageResources.Snooze, () => new CommandPaletteTransition.ExecuteCommand(MailViewUiCommands.Snooze(snoozeUntil)));
		}

		private static CommandPaletteStepOption CreateCustomOption()
		{
			// Instead of running a command directly, this returns a ShowDialog transition whose
			// callback receives the owner window and may yield a command.
			return new CommandPaletteStepOption(CommandPaletteResources.GetString("Step_SnoozeCustom_Title"), CommandPaletteResources.GetString("Step_SnoozeCustom_Description"), "custom date time snooze", MultiResImageResources.Snooze, () => new CommandPaletteTransition.ShowDialog((System.Windows.Forms.IWin32Window owner) => ShowSnoozeCustomDialog(owner)));
		}

		private static IApplicationCommand? ShowSnoozeCustomDialog(System.Windows.Forms.IWin32Window owner)
		{
			using formDateTimeSelect dialog = new formDateTimeSelect(formDateTimeSelect.DateTimeSelectFormMode.Snooze);
			// Any result other than OK, including cancel, produces no command.
			if (dialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
			{
				return null;
			}
			return MailViewUiCommands.Snooze(dialog.SelectedDate);
		}
	}

	public SnoozeSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
		: base(shortcutResolver, 134, "snooze_selected_mail", "Command_SnoozeSelectedMail_Title", "Command_SnoozeSelectedMail_Description", "Command_SnoozeSelectedMail_Keywords", CommandPaletteEntryAvailability.HasSelectedMail, MultiResImageResources.Snooze)
	{
	}

	/// <summary>
	/// The context is not used; the session needs no selection data to build its options.
	/// </summary>
	protected override ICommandPaletteWorkflowSession? CreateSession(CommandPaletteContext context)
	{
		return new SnoozeWorkflow();
	}
}
