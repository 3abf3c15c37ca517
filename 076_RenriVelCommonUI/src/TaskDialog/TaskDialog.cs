/*
 * Builds a modal Windows Forms dialog from the settable properties, shows it, and returns the id
 * of the button the user chose. Show first gathers the buttons: custom buttons in array order,
 * then each common button whose flag is set, in a fixed order. It then lays out the icon, the
 * texts, the check box and the button row. A button click, or a click on a drop-down item, writes
 * its id into a local that the handlers capture, then ends the modal loop. Closing the window any
 * other way leaves Cancel. Afterwards the check box state is written back to
 * VerificationFlagChecked, so that property is both input and output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.TaskDialog
{
	/// <summary>
	/// A task dialog: a main instruction above the content, custom and common buttons, an optional
	/// verification check box and expanded information. Show returns the id of the clicked button
	/// (a custom button's id, or for a common button its DialogResult as int). Drawn as a Windows
	/// Forms window, which runs on every platform.
	/// </summary>
	public class TaskDialog
	{
		public string WindowTitle { get; set; }

		public string MainInstruction { get; set; }

		public string Content { get; set; }

		public string ExpandedInformation { get; set; }

		public MessageBoxIcon MainIcon { get; set; }

		/// <summary>Images (one per size) shown in place of the main icon when set.</summary>
		public RenriVel.Common.UI.ImageList.ImageList CustomMainIconList { get; set; }

		public TaskDialogCommonButtons CommonButtons { get; set; }

		public TaskDialogButton[] Buttons { get; set; } = new TaskDialogButton[0];

		public int DefaultButton { get; set; }

		public string VerificationText { get; set; }

		public bool VerificationFlagChecked { get; set; }

		/// <summary>
		/// Whether the user may change the verification check box; it is shown disabled otherwise.
		/// </summary>
		public bool VerificationFlagChangeEnabled { get; set; } = true;

		/// <summary>
		/// With no owner, the window centres on the screen and shows in the taskbar.
		/// </summary>
		public int Show()
		{
			return Show(null);
		}

		public int Show(IWin32Window owner)
		{
			// The entries here give the buttons' left-to-right order. A null Buttons array counts
			// as empty.
			var buttons = new List<(int Id, string Text)>();
			// Keyed by button id, so a later custom button with the same id replaces an earlier
			// button's drop-down list.
			var dropDowns = new Dictionary<int, IList<Tuple<int, string>>>();
			foreach (var button in Buttons ?? new TaskDialogButton[0])
			{
				buttons.Add((button.ButtonId, button.ButtonText));
				// Only a non-empty list makes a drop-down; a button with an empty list acts as a
				// plain button.
				if (button.DropDownItems != null && button.DropDownItems.Count > 0)
					dropDowns[button.ButtonId] = button.DropDownItems;
			}
			AddCommon(buttons, TaskDialogCommonButtons.Ok, DialogResult.OK, "OK");
			AddCommon(buttons, TaskDialogCommonButtons.Yes, DialogResult.Yes, "Yes");
			AddCommon(buttons, TaskDialogCommonButtons.No, DialogResult.No, "No");
			AddCommon(buttons, TaskDialogCommonButtons.Retry, DialogResult.Retry, "Retry");
			AddCommon(buttons, TaskDialogCommonButtons.Abort, DialogResult.Abort, "Abort");
			AddCommon(buttons, TaskDialogCommonButtons.Ignore, DialogResult.Ignore, "Ignore");
			AddCommon(buttons, TaskDialogCommonButtons.Cancel, DialogResult.Cancel, "Cancel");
			// Close and Cancel both return (int)DialogResult.Cancel, so the returned id is the
			// same for either.
			AddCommon(buttons, TaskDialogCommonButtons.Close, DialogResult.Cancel, "Close");
			// With neither custom nor common buttons, a single OK button is added, so the dialog
			// can still be closed by a button; it returns (int)DialogResult.OK, which is 1.
			if (buttons.Count == 0)
				buttons.Add(((int)DialogResult.OK, "OK"));

			// Closing the window without a button gives Cancel, as the system task dialog does.
			int result = (int)DialogResult.Cancel;
			using (var form = new Form())
			{
				form.Text = WindowTitle ?? string.Empty;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = form.MaximizeBox = false;
				// An owned dialog stays off the taskbar and centres on its owner.
				form.ShowInTaskbar = owner == null;
				form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
				// GrowAndShrink fits the form to the layout panel, so the labels' 420-pixel wrap
				// width sets the dialog's width.
				form.AutoSize = true;
				form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

				var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12), WrapContents = false };
				var header = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, AutoSize = true, WrapContents = false };
				// A set CustomMainIconList wins over MainIcon. A MainIcon with no mapped system
				// icon shows no picture.
				Icon icon = GetSystemIcon(MainIcon);
				if (CustomMainIconList != null)
					header.Controls.Add(new PictureBox { Image = CustomMainIconList.GetSuitableImageForSize(new Size(32, 32)), SizeMode = PictureBoxSizeMode.AutoSize });
				else if (icon != null)
					header.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
				var texts = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
				if (!string.IsNullOrEmpty(MainInstruction))
					texts.Controls.Add(new Label { Text = MainInstruction, AutoSize = true, MaximumSize = new Size(420, 0), Font = new Font(form.Font.FontFamily, form.Font.Size * 1.25f, FontStyle.Bold) });
				if (!string.IsNullOrEmpty(Content))
					texts.Controls.Add(new Label { Text = Content, AutoSize = true, MaximumSize = new Size(420, 0) });
				if (!string.IsNullOrEmpty(ExpandedInformation))
					texts.Controls.Add(new Label { Text = ExpandedInformation, AutoSize = true, MaximumSize = new Size(420, 0) });
				header.Controls.Add(texts);
				layout.Controls.Add(header);

				CheckBox verification = null;
				// Without text there is no check box; verification stays null, and
				// VerificationFlagChecked is left as it was.
				if (!string.IsNullOrEmpty(VerificationText))
				{
					verification = new CheckBox { Text = VerificationText, Checked = VerificationFlagChecked, Enabled = VerificationFlagChangeEnabled, AutoSize = true };
					layout.Controls.Add(verification);
				}

				var buttonPanel = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, AutoSize = true, WrapContents = false, Anchor = AnchorStyles.Right };
				foreach (var (id, text) in buttons)
				{
					var button = new Button { Text = text, AutoSize = true, MinimumSize = new Size(75, 23) };
					int buttonId = id;
					if (dropDowns.TryGetValue(id, out var dropDownItems))
					{
						// The button opens its choices; the chosen one closes the dialog with its id.
						var menu = new ContextMenuStrip();
						foreach (var item in dropDownItems)
						{
							int itemId = item.Item1;
							// Each item records its own id and closes the form; the drop-down
							// button itself sets no result.
							menu.Items.Add(item.Item2, null, (s, a) =>
							{
								result = itemId;
								// Setting DialogResult ends ShowDialog. OK only closes the form;
								// the caller's answer is in result.
								form.DialogResult = DialogResult.OK;
							});
						}
						// Opens the menu just below the button's lower-left corner.
						button.Click += (sender, e) => menu.Show(button, new Point(0, button.Height));
						// The menu is not a child of the form, so it is disposed together with the
						// form here.
						form.Disposed += (sender, e) => menu.Dispose();
					}
					else
					{
						button.Click += (sender, e) =>
						{
							result = buttonId;
							form.DialogResult = DialogResult.OK;
						};
					}
					buttonPanel.Controls.Add(button);
					// If several buttons share DefaultButton's id, the last one becomes
					// AcceptButton. If none matches, the left-most button is used.
					if (id == DefaultButton)
						form.AcceptButton = button;
				}
				if (form.AcceptButton == null && buttonPanel.Controls.Count > 0)
					form.AcceptButton = (IButtonControl)buttonPanel.Controls[0];
				layout.Controls.Add(buttonPanel);
				form.Controls.Add(layout);
				// Focus is set on Shown, once the window is visible, so that the accept button has
				// keyboard focus.
				form.Shown += (sender, e) => ((Control)form.AcceptButton)?.Focus();

				form.ShowDialog(owner);
				// Read before the using block disposes the form and its check box.
				if (verification != null)
					VerificationFlagChecked = verification.Checked;
			}
			// Example: clicking custom button 101 returns 101; the common Yes button returns
			// (int)DialogResult.Yes, which is 6.
			return result;
		}

		private void AddCommon(List<(int Id, string Text)> buttons, TaskDialogCommonButtons flag, DialogResult dialogResult, string text)
		{
			// A bitwise test, so combined flags such as Yes | No add both buttons, in the fixed
			// order of the calls above.
			if ((CommonButtons & flag) != 0)
				buttons.Add(((int)dialogResult, text));
		}

		/// <summary>
		/// Only these four values map to a system icon; every other value gives null, and no
		/// picture is shown. Enum aliases such as Hand or Asterisk share values with Error and
		/// Information, so they map as well.
		/// </summary>
		private static Icon GetSystemIcon(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Error: return SystemIcons.Error;
				case MessageBoxIcon.Warning: return SystemIcons.Warning;
				case MessageBoxIcon.Question: return SystemIcons.Question;
				case MessageBoxIcon.Information: return SystemIcons.Information;
				default: return null;
			}
		}
	}
}
