/*
 * Lays out a running task's text, a marquee progress bar and a Cancel button in a one-column,
 * three-row table. Text writes through to the label, OnVisibleChanged starts and stops the bar
 * with the control's visibility, and a Cancel click is passed on as CancelButtonClicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Shows that a task is running: its text, a moving progress bar while the control is
	/// visible, and a Cancel button that raises CancelButtonClicked.
	/// </summary>
	public class ControlWorkingTask : UserControl
	{
		#region Fields...

		private readonly TableLayoutPanel tableLayoutMain;
		private readonly Label labelText;
		private readonly ProgressBar progressWorking;
		private readonly Button buttonCancel;

		#endregion Fields

		#region Constructors...

		public ControlWorkingTask()
		{
			labelText = new Label { AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Right };
			// Speed 0 keeps the marquee still until OnVisibleChanged gives it a speed.
			progressWorking = new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Fill, MarqueeAnimationSpeed = 0 };
			buttonCancel = new Button { AutoSize = true, Text = "Cancel", Anchor = AnchorStyles.Right };
			buttonCancel.Click += buttonCancel_Click;

			// The label and button rows size to their content, and the bar's row is fixed at 20
			// pixels.
			tableLayoutMain = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3, BackColor = Color.Transparent };
			tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayoutMain.Controls.Add(labelText, 0, 0);
			tableLayoutMain.Controls.Add(progressWorking, 0, 1);
			tableLayoutMain.Controls.Add(buttonCancel, 0, 2);
			Controls.Add(tableLayoutMain);
		}

		#endregion Constructors

		#region Events...

		public event EventHandler<EventArgs> CancelButtonClicked;

		#endregion Events

		#region Properties...

		/// <summary>
		/// The description of the running task.
		/// </summary>
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				// The label mirrors base.Text, so set Text rather than the label, or the two drift
				// apart.
				labelText.Text = value;
			}
		}

		#endregion Properties

		#region Methods...

		/// <summary>
		/// The bar moves only while the control is shown.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Visible is read after the base call, so the speed follows the new state: 30 moves
			// the marquee, 0 stops it.
			progressWorking.MarqueeAnimationSpeed = Visible ? 30 : 0;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// The sender is this control, not the inner button.
			CancelButtonClicked?.Invoke(this, EventArgs.Empty);
		}

		#endregion Methods
	}
}
