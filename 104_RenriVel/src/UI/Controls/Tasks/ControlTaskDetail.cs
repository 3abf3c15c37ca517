using System.Windows.Forms;

namespace RenriVel.UI.Controls.Tasks
{
	/// <summary>
	/// The detail pane beside the task list. controlTasks holds it as its BoundTaskDetail, and the
	/// task view shows it only while a task is selected.
	/// </summary>
	public class ControlTaskDetail : UserControl
	{
	}
}
