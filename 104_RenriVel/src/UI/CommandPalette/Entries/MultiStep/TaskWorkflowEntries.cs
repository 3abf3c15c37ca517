/*
 * Builds three task palette entries: set status, set due date and set reminder. Each session
 * creates a single step when it starts, and each option executes a TaskViewUiCommands command. The
 * custom due option instead opens a date dialog and returns that dialog's command. Status and due
 * date need CanModifySelectedTasks; the reminder needs CanSetSelectedTaskReminder.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.UI.CommandPalette.Commands;
using RenriVel.UI.Forms;
using RenriVel.UI.Schedule;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal sealed class SetTaskStatusEntry : CommandPaletteMultiStepEntry
{
	private sealed class SetTaskStatusWorkflow : ICommandPaletteWorkflowSession
	{
		public CommandPaletteStep CreateInitialStep()
		{
			// The order is fixed. In progress and completed have their own icons, and the other
			// three share the Task icon.
			return new CommandPaletteStep(CommandPaletteResources.GetString("Step_TaskStatus_Placeholder"), new CommandPaletteStepOption[5]
			{
				CreateStatusOption(ScheduleStatus.InProcess, MultiResImageResources.InProgress),
				CreateStatusOption(ScheduleStatus.Completed, MultiResImageResources.Completed),
				CreateStatusOption(ScheduleStatus.WaitingOnOthers, MultiResImageResources.Task),
				CreateStatusOption(ScheduleStatus.NoStatus, MultiResImageResources.Task),
				CreateStatusOption(ScheduleStatus.Deferred, MultiResImageResources.Task)
			});
		}

		private static CommandPaletteStepOption CreateStatusOption(ScheduleStatus status, ImageList imageList)
		{
			// The mapped status text is the title, the search text and the argument to the
			// description format.
			string taskStatus = CommonOperations.MapScheduleStatusToTaskStatus(status);
			return new CommandPaletteStepOption(taskStatus, string.Format(CultureInfo.CurrentCulture, CommandPaletteResources.GetString("Step_TaskStatus_DescriptionFormat"), taskStatus), taskStatus, imageList, () => new CommandPaletteTransition.ExecuteCommand(TaskViewUiCommands.SetStatus(status)));
		}
	}

	public SetTaskStatusEntry(ICommandPaletteShortcutResolver shortcutResolver)
		: base(shortcutResolver, 501, "set_task_status", "Command_SetTaskStatus_Title", "Command_SetTaskStatus_Description", "Command_SetTaskStatus_Keywords", CommandPaletteEntryAvailability.CanModifySelectedTasks, RenriVel.MultiResImageResources.TaskInProgress)
	{
	}

	protected override ICommandPaletteWorkflowSession? CreateSession(CommandPaletteContext context)
	{
		return new SetTaskStatusWorkflow();
	}
}

internal sealed class SetTaskDueEntry : CommandPaletteMultiStepEntry
{
	private sealed class SetTaskDueWorkflow : ICommandPaletteWorkflowSession
	{
		public CommandPaletteStep CreateInitialStep()
		{
			List<CommandPaletteStepOption> list = new List<CommandPaletteStepOption>();
			CommandPaletteStepOption? openEndedOption = null;
			// Each agenda interval becomes one due option whose date is its upper boundary.
			foreach (RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupInterval item in DateTimeGroupUtils.GetGroupIntervalsForAgenda(false))
			{
				string text = item.Text;
				// A boundary that is null or not a DateTime falls back to DateTime.MinValue.
				CommandPaletteStepOption option = CreateDueOption(text, item.UpperBoundary as DateTime? ?? DateTime.MinValue);
				// The interval with no upper boundary is held back and placed last. If several
				// intervals lack one, only the last is kept.
				if (item.UpperBoundary == null)
				{
					openEndedOption = option;
				}
				else
				{
					list.Add(option);
				}
			}
			// The custom option sits after the bounded intervals and before the open-ended one.
			list.Add(CreateCustomOption());
			if (openEndedOption != null)
			{
				list.Add(openEndedOption);
			}
			return new CommandPaletteStep(CommandPaletteResources.GetString("Step_TaskDue_Placeholder"), list.ToArray());
		}

		private static CommandPaletteStepOption CreateDueOption(string title, DateTime dueDate)
		{
			return new CommandPaletteStepOption(title, string.Format(CultureInfo.CurrentCulture, CommandPaletteResources.GetString("Step_TaskDue_DescriptionFormat"), title), title, RenriVel.MultiResImageResources.TaskUpcoming, () => new CommandPaletteTransition.ExecuteCommand(TaskViewUiCommands.SetDueDate(dueDate)));
		}

		private static CommandPaletteStepOption CreateCustomOption()
		{
			return new CommandPaletteStepOption(Controls_base.CustomDate, CommandPaletteResources.GetString("Step_TaskDueCustom_Description"), Controls_base.CustomDate, RenriVel.MultiResImageResources.TaskUpcoming, () => new CommandPaletteTransition.ShowDialog((System.Windows.Forms.IWin32Window owner) => ShowTaskDueCustomDialog(owner)));
		}

		private static IApplicationCommand? ShowTaskDueCustomDialog(System.Windows.Forms.IWin32Window owner)
		{
			using formDateTimeSelect dialog = new formDateTimeSelect(formDateTimeSelect.DateTimeSelectFormMode.TaskDue);
			if (dialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
			{
				return null;
			}
			// Dialog dates go through SetCustomDueDate, while the presets use SetDueDate.
			return TaskViewUiCommands.SetCustomDueDate(dialog.SelectedDate);
		}
	}

	public SetTaskDueEntry(ICommandPaletteShortcutResolver shortcutResolver)
		: base(shortcutResolver, 502, "set_task_due", "Command_SetTaskDue_Title", "Command_SetTaskDue_Description", "Command_SetTaskDue_Keywords", CommandPaletteEntryAvailability.CanModifySelectedTasks, RenriVel.MultiResImageResources.TaskUpcoming)
	{
	}

	protected override ICommandPaletteWorkflowSession? CreateSession(CommandPaletteContext context)
	{
		return new SetTaskDueWorkflow();
	}
}

internal sealed class SetTaskReminderEntry : CommandPaletteMultiStepEntry
{
	private sealed class SetTaskReminderWorkflow : ICommandPaletteWorkflowSession
	{
		public CommandPaletteStep CreateInitialStep()
		{
			// A TimeSpan of minus one tick stands for "no reminder". CreateReminderOption checks
			// for exactly Ticks == -1 to choose the "none" description.
			List<CommandPaletteStepOption> list = new List<CommandPaletteStepOption>
			{
				CreateReminderOption("Step_TaskReminder_None_Title", new TimeSpan(-1L)),
				CreateReminderOption("Step_TaskReminder_In30Minutes_Title", TimeSpan.FromMinutes(30.0)),
				CreateReminderOption("Step_TaskReminder_In1Hour_Title", TimeSpan.FromHours(1.0)),
				CreateReminderOption("Step_TaskReminder_In3Hours_Title", TimeSpan.FromHours(3.0))
			};
			// 18:00 today is offered only if it is at least an hour away. At 16:30, 18:00 ≥ 17:30,
			// so it is added with an advance of 1h30m. At 17:15, 18:00 < 18:15, so it is skipped.
			DateTime dateTime = DateTime.Now.Date.AddHours(18.0);
			if (dateTime >= DateTime.Now.AddHours(1.0))
			{
				list.Add(CreateReminderOption("Step_TaskReminder_Today_Title", dateTime - DateTime.Now));
			}
			// Tomorrow means exactly 24 hours from now, and the month and three-month options are
			// fixed 30 and 90 day spans.
			list.Add(CreateReminderOption("Step_TaskReminder_Tomorrow_Title", TimeSpan.FromDays(1.0)));
			list.Add(CreateReminderOption("Step_TaskReminder_In3Days_Title", TimeSpan.FromDays(3.0)));
			list.Add(CreateReminderOption("Step_TaskReminder_InAWeek_Title", TimeSpan.FromDays(7.0)));
			list.Add(CreateReminderOption("Step_TaskReminder_InAMonth_Title", TimeSpan.FromDays(30.0)));
			list.Add(CreateReminderOption("Step_TaskReminder_In3Months_Title", TimeSpan.FromDays(90.0)));
			return new CommandPaletteStep(CommandPaletteResources.GetString("Step_TaskReminder_Placeholder"), list.ToArray());
		}

		/// <summary>
		/// reminderAdvance is an offset from now, not an absolute time. The command receives the
		/// span itself.
		/// </summary>
		private static CommandPaletteStepOption CreateReminderOption(string titleResourceKey, TimeSpan reminderAdvance)
		{
			string title = CommandPaletteResources.GetString(titleResourceKey);
			// The description shows now plus the advance, computed when the step is built and
			// formatted "g". The actual reminder time depends on how SetReminder applies the span
			// when the command runs.
			string description = ((reminderAdvance.Ticks == -1) ? CommandPaletteResources.GetString("Step_TaskReminder_None_Description") : string.Format(CultureInfo.CurrentCulture, CommandPaletteResources.GetString("Step_TaskReminder_DescriptionFormat"), (DateTime.Now + reminderAdvance).ToString("g", CultureInfo.CurrentCulture)));
			return new CommandPaletteStepOption(title, description, title, MultiResImageResources.Reminder, () => new CommandPaletteTransition.ExecuteCommand(TaskViewUiCommands.SetReminder(reminderAdvance)));
		}
	}

	public SetTaskReminderEntry(ICommandPaletteShortcutResolver shortcutResolver)
		: base(shortcutResolver, 503, "set_task_reminder", "Command_SetTaskReminder_Title", "Command_SetTaskReminder_Description", "Command_SetTaskReminder_Keywords", CommandPaletteEntryAvailability.CanSetSelectedTaskReminder, MultiResImageResources.Reminder)
	{
	}

	/// <summary>
	/// The context is not used; options depend only on the current clock.
	/// </summary>
	protected override ICommandPaletteWorkflowSession? CreateSession(CommandPaletteContext context)
	{
		return new SetTaskReminderWorkflow();
	}
}
