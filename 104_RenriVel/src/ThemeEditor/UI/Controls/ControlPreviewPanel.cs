/*
 * Centers its child controls and sizes itself to fit the largest one, and hides itself when it has
 * no children. Adding or removing a child, or any change in a child's size, recomputes size and
 * visibility.
 */
using System.ComponentModel;
using System.Windows.Forms.Layout;

using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Controls
{
	public class ControlPreviewPanel : AutomationViewPanel
	{

		private bool drawBorder;
		private bool useFormBorderColor;
		
		public ControlPreviewPanel()
		{
		}

		/// <summary>
		/// Centers each child: a 200-wide child in a 300-wide panel lands at x 50, and a child
		/// wider than the panel gets a negative offset.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			foreach (Control control in Controls)
				control.Location = new Point((Width - control.Width)/2, (Height - control.Height)/2);
		}

		[DefaultValue(false)]
		public bool DrawBorder
		{
			get => drawBorder;
			set => drawBorder = value;
		}

		[DefaultValue(false)]
		public bool UseFormBorderColor
		{
			get => useFormBorderColor;
			set => useFormBorderColor = value;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			e.Control.EnsureNotNull().SizeChanged += Control_SizeChanged;
			updateSizeAdnVisibility();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);

			e.Control.EnsureNotNull().SizeChanged -= Control_SizeChanged;
			updateSizeAdnVisibility();
		}

		private void Control_SizeChanged(object sender, EventArgs e)
		{
			updateSizeAdnVisibility();
		}

		/// <summary>
		/// Width and height are maxima taken separately, so children of 100×40 and 60×80 give
		/// 100×80. Padding is added unless the single-maximized-form case below applies.
		/// </summary>
		private void updateSizeAdnVisibility()
		{
			Visible = Controls.Count > 0;

			Size size = Size.Empty;

			foreach(Control c in Controls)
				size = new Size(Math.Max(size.Width, c.Width), Math.Max(size.Height, c.Height));

			//HACK: Otherwise items are used as virtual list. This happens only at Preview panel
			if(Controls.Count == 1
				&& this.Controls[0] is Form form
					&& form.WindowState == FormWindowState.Maximized)
			{
				Size = size;
				return;
			}

			Size = size + Padding.Size;
		}
	}
}
