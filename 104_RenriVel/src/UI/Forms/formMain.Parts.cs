using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Small helpers of the main window: the categorizable view, the window state for activation,
	/// the folder trees of the left spine and the splitter lines.
	/// </summary>
	public partial class formMain
	{
		/// <summary>The active view when it can tag its items, otherwise null.</summary>
		private ICategoryGroupEditable? getCategorizableControl()
		{
			return activeViewControl as ICategoryGroupEditable;
		}

		/// <summary>The window state as the window has it when an activation message arrives.</summary>
		private FormWindowState GetHwndState()
		{
			return WindowState;
		}

		/// <summary>Every folder tree the window holds, in the left spine's boxes or elsewhere.</summary>
		private IEnumerable<ControlFoldersBase> GetAllControlFolders()
		{
			var pending = new Stack<Control>();
			pending.Push(this);
			while (pending.Count > 0)
			{
				Control control = pending.Pop();
				if (control is ControlFoldersBase controlFolders)
					yield return controlFolders;
				foreach (Control child in control.Controls)
					pending.Push(child);
			}
		}

		private void splitterLeft_Paint(object sender, PaintEventArgs e)
		{
			using var pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine);
			e.Graphics.DrawLine(pen, 0, 0, 0, splitterLeft.Height);
		}

		private void splitterRight_Paint(object sender, PaintEventArgs e)
		{
			using var pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine);
			e.Graphics.DrawLine(pen, 0, 0, 0, splitterRight.Height);
		}
	}
}
