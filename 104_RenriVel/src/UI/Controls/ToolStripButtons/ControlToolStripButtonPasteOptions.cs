/*
 * Toolbar button whose drop-down lists paste formats to choose from. The options control is
 * created on first use and kept. Its format choice and default-option request are raised again as
 * this button's own events, with this button as sender. AvailableFormats is stored locally and
 * pushed into the control whenever it exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public class ControlToolStripButtonPasteOptions : ControlToolStripButtonDropDownBase
	{
		private ControlPasteOptions controlPasteOptions;

		/// <summary>
		/// Used to seed the options control when it is first created, and kept so values set before
		/// that are not lost.
		/// </summary>
		private HtmlEditorControl.PasteFormat availableFormats = HtmlEditorControl.PasteFormat.PASTE_FORMAT_HTML;

		[DefaultValue(HtmlEditorControl.PasteFormat.PASTE_FORMAT_HTML)]
		public HtmlEditorControl.PasteFormat AvailableFormats
		{
			get
			{
				return availableFormats;
			}
			set
			{
				// There is no equality check, so every assignment is pushed to an existing
				// control.
				availableFormats = value;
				if (controlPasteOptions != null)
				{
					controlPasteOptions.AvailableFormats = value;
				}
			}
		}

		#region Events

		public class FormatSelectedEventArgs : EventArgs
		{
			private HtmlEditorControl.PasteFormat format;

			public HtmlEditorControl.PasteFormat Format
			{
				get { return format; }
				set { format = value; }
			}
		}

		public event EventHandler<FormatSelectedEventArgs> FormatSelected;

		public event EventHandler SettingDefaultOptionNeeded;

		#endregion

		public ControlToolStripButtonPasteOptions() : base()
		{
			// Relies on the base constructor having already created popupHelper.
			popupHelper.Opened += PopupHelper_Opened;
		}
		
		protected override Control CreateDropDownControl()
		{
			if (controlPasteOptions == null)
			{
				// Created only once. Later calls return the same instance with its handlers
				// already attached.
				controlPasteOptions = new ControlPasteOptions(availableFormats);
				controlPasteOptions.FormatSelected += new EventHandler<ControlPasteOptions.FormatSelectedEventArgs>(ControlPasteOptions_FormatSelected);
				controlPasteOptions.SettingDefaultOptionNeeded += new EventHandler(ControlPasteOptions_SettingDefaultOptionNeeded);
			}
			
			return controlPasteOptions;
		}

		#region Event handlers

		private void PopupHelper_Opened(object sender, EventArgs e)
		{
			// Focus moves into the options list when the popup opens. The null check covers an
			// open that happens before the control has been created.
			controlPasteOptions?.Focus();
		}

		private void ControlPasteOptions_SettingDefaultOptionNeeded(object sender, EventArgs e)
		{
			if (SettingDefaultOptionNeeded != null)
			{
				SettingDefaultOptionNeeded(this, EventArgs.Empty);
			}
		}

		private void ControlPasteOptions_FormatSelected(object sender, ControlPasteOptions.FormatSelectedEventArgs e)
		{
			// The drop-down is hidden before subscribers run, so a handler that pastes or moves
			// focus sees the popup already gone.
			DropDown?.Hide();

			if (FormatSelected != null)
			{
				// A new argument object is built, so subscribers get this class's
				// FormatSelectedEventArgs type and not the inner control's.
				FormatSelected(this, new FormatSelectedEventArgs() { Format = e.Format });
			}
		}
		#endregion

		protected override void OnColorsApplied()
		{
			base.OnColorsApplied();
			// Applied after the base colors, so it takes precedence over any border color those
			// set.
			BorderColor = getDropDownBorderColor();
		}
	}
}
