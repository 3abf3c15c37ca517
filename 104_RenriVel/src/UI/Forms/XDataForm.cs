using System.Collections.Generic;
using System.Windows.Forms;
using jabber.protocol.x;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Dialog asking for the fields a Jabber server wants at registration: either the server's data
	/// form (XEP-0004) or, for servers without one, the legacy registration fields (XEP-0077) it
	/// names. OK closes with DialogResult.OK; the answers are then read from FillInResponse or the
	/// field properties.
	/// </summary>
	public class XDataForm : Form
	{
		private readonly ControlJabberXForm controlXForm;
		private readonly ControlPredefinedFormFields predefinedFields;

		private XDataForm(string title)
		{
			Text = string.IsNullOrEmpty(title) ? "Jabber" : title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft };
			var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
			var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
			buttons.Controls.Add(buttonCancel);
			buttons.Controls.Add(buttonOk);
			Controls.Add(buttons);
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
		}

		/// <summary>
		/// The server's data form.
		/// </summary>
		public XDataForm(Data form) : this(form.Title)
		{
			controlXForm = new ControlJabberXForm { Dock = DockStyle.Fill, MinimumSize = new System.Drawing.Size(360, 120) };
			controlXForm.LoadForm(form, null);
			Controls.Add(controlXForm);
			controlXForm.BringToFront();
		}

		/// <summary>
		/// The legacy registration fields named in fields (username, nick, password, name, first,
		/// last, email, address, city, state, zip, phone, url, date, misc, text, key).
		/// </summary>
		public XDataForm(string instructions, List<string> fields) : this((string)null)
		{
			var label = new Label { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(3, 3, 3, 6), Text = instructions ?? string.Empty };
			predefinedFields = new ControlPredefinedFormFields(fields) { Dock = DockStyle.Fill };
			Controls.Add(predefinedFields);
			Controls.Add(label);
			predefinedFields.BringToFront();
		}

		public void FillInResponse(Data form)
		{
			controlXForm?.FillInResponse(form);
		}

		public string Username => predefinedFields?.Username ?? string.Empty;

		public string Nick => predefinedFields?.Nick ?? string.Empty;

		public string Password => predefinedFields?.Password ?? string.Empty;

		/// <summary>
		/// The full name field (hides the control's own Name, as the registration calls it so).
		/// </summary>
		public new string Name => predefinedFields?.JName ?? string.Empty;

		public string FirstName => predefinedFields?.FirstName ?? string.Empty;

		public string LastName => predefinedFields?.LastName ?? string.Empty;

		public string Email => predefinedFields?.Email ?? string.Empty;

		public string Address => predefinedFields?.Address ?? string.Empty;

		public string City => predefinedFields?.City ?? string.Empty;

		public string State => predefinedFields?.State ?? string.Empty;

		public string Zip => predefinedFields?.Zip ?? string.Empty;

		public string Phone => predefinedFields?.Phone ?? string.Empty;

		public string Url => predefinedFields?.Url ?? string.Empty;

		public string Date => predefinedFields?.Date ?? string.Empty;

		public string Misc => predefinedFields?.Misc ?? string.Empty;

		public string UserText => predefinedFields?.Text ?? string.Empty;

		public string Key => predefinedFields?.Key ?? string.Empty;
	}
}
