using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Forms;
using RenriVel.Contact;
using ChatStrings = RenriVel.Resources.UI.Chat;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// The pending chat authorization requests (contacts asking to see the user's presence), one
	/// window for the whole application: each request can be granted (and the contact subscribed
	/// back) or denied.
	/// </summary>
	public class FormIMContactSubscription : BaseForm
	{
		private static FormIMContactSubscription instance;

		private readonly ListView listRequests;
		private readonly Button buttonGrant;
		private readonly Button buttonDeny;

		/// <summary>
		/// The single window; a new one is made when the last was closed.
		/// </summary>
		public static FormIMContactSubscription Instance
		{
			get
			{
				if (instance == null || instance.IsDisposed)
					instance = new FormIMContactSubscription();
				return instance;
			}
		}

		public FormIMContactSubscription()
		{
			this.Text = ChatStrings.AuthorizationRequestsFormTitle;
			this.Size = new Size(480, 360);
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;

			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2, Padding = new Padding(8) };
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

			this.listRequests = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
			this.listRequests.Columns.Add(ChatStrings.AuthorizationRequestsColumnContact, 260);
			this.listRequests.Columns.Add(ChatStrings.AuthorizationRequestsColumnAccount, 170);
			this.listRequests.SelectedIndexChanged += (s, e) => this.updateButtons();

			var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
			var buttonClose = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Forms.Close };
			buttonClose.Click += (s, e) => this.Close();
			this.buttonDeny = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Forms.Deny, Enabled = false };
			this.buttonDeny.Click += (s, e) => this.answerSelected(false);
			this.buttonGrant = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Controls_base.GrantAuthorization, Enabled = false };
			this.buttonGrant.Click += (s, e) => this.answerSelected(true);
			buttons.Controls.Add(buttonClose);
			buttons.Controls.Add(this.buttonDeny);
			buttons.Controls.Add(this.buttonGrant);

			layout.Controls.Add(this.listRequests, 0, 0);
			layout.Controls.Add(buttons, 0, 1);
			this.Controls.Add(layout);
			this.CancelButton = buttonClose;
		}

		/// <summary>
		/// Adds the request of <paramref name="contactIM"/> to <paramref name="account"/> (once per
		/// contact and account) and shows the window.
		/// </summary>
		public void AddContactAndShow(ContactIM contactIM, IIMAccount account)
		{
			foreach (ListViewItem existing in this.listRequests.Items)
			{
				var request = ((ContactIM, IIMAccount))existing.Tag;
				if (request.Item2 == account && string.Equals(request.Item1.SpecificUin, contactIM.SpecificUin, StringComparison.OrdinalIgnoreCase))
				{
					this.Activate();
					return;
				}
			}
			string name = string.IsNullOrEmpty(contactIM.DisplayName) || contactIM.DisplayName == contactIM.SpecificUin
				? contactIM.SpecificUin
				: contactIM.DisplayName + " <" + contactIM.SpecificUin + ">";
			this.listRequests.Items.Add(new ListViewItem(new[] { name, account.Configuration.AccountName }) { Tag = (contactIM, account) });
			if (this.Visible)
				this.Activate();
			else
				this.Show();
		}

		/// <summary>
		/// Closing by the user only hides the window, so requests still unanswered stay listed.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		private void answerSelected(bool grant)
		{
			foreach (ListViewItem item in this.listRequests.SelectedItems)
			{
				var (contactIM, account) = ((ContactIM, IIMAccount))item.Tag;
				if (grant)
					account.GrantAuthorization(contactIM, true);
				else
					account.RemoveAuthorization(contactIM);
				this.listRequests.Items.Remove(item);
			}
			this.updateButtons();
		}

		private void updateButtons()
		{
			this.buttonGrant.Enabled = this.buttonDeny.Enabled = this.listRequests.SelectedItems.Count > 0;
		}
	}
}
