using System.Windows.Forms;

namespace RenriVel.Common.UI.TaskDialog
{
	/// <summary>
	/// The ids a task dialog returns for its standard commands (the DialogResult values), for custom
	/// buttons that stand for them.
	/// </summary>
	public static class TaskDialogButtonCommand
	{
		public const int Cancel = (int)DialogResult.Cancel;

		public const int Yes = (int)DialogResult.Yes;

		public const int No = (int)DialogResult.No;
	}
}
