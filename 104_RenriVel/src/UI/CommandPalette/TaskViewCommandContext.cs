using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Controls.Tasks;

namespace RenriVel.UI.CommandPalette;

/// <summary>
/// What a palette command sees of the task view: the view, its task list, its form and the
/// selected task folder.
/// </summary>
public sealed class TaskViewCommandContext(
    ControlMainViewTask activeTaskView,
    controlTasks tasks,
    Form? formMain,
    Folder? folder
  ) : CommandExecutionContext
{
    public ControlMainViewTask ActiveTaskView { get; } = activeTaskView;

    public controlTasks Tasks { get; } = tasks;

    public Form? FormMain { get; } = formMain;

    public Folder? Folder { get; } = folder;

    /// <summary>The view the task list shows, as stored for the task view.</summary>
    public string CurrentView => Program.Settings.GetTasksDefaultView(ControlMainViewTask.View_DetailList);
}
