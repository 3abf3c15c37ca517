using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.Chat;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// The status message of a chat account: the user's own text and emoji, set on the account when
	/// the dialog is confirmed, or (opened for a contact) the contact's message, shown read-only.
	/// </summary>
	public class FormIMChangeStatusMessage : BorderlessBaseForm
	{
		private readonly IIMAccount account;
		private readonly OnlineStatus status;
		private readonly BalloonManager balloonManager;
		private TableLayoutPanel tableLayout;
		private TextBox textStatus;
		private Button buttonEmoji;
		private Button buttonOk;
		private Button buttonCancel;
		private string selectedEmoji;

		private FormIMChangeStatusMessage(IIMAccount account)
		{
			this.account = account;
			InitializeComponent();
			balloonManager = new BalloonManager(this);
		}

		/// <summary>
		/// Edits the account's own message, to be set together with <paramref name="status"/>; the
		/// current text and emoji are filled in.
		/// </summary>
		public FormIMChangeStatusMessage(IIMAccount account, OnlineStatus status) : this(account)
		{
			this.status = status;
			Text = account.Configuration.AccountName;
			if (account.MaxStatusTextLength > 0)
				textStatus.MaxLength = account.MaxStatusTextLength;
			textStatus.Text = account.Status?.Text ?? string.Empty;
			SelectedEmoji = account.Status?.Emoji;
		}

		/// <summary>
		/// Shows the status message of a contact of the account; nothing can be changed.
		/// </summary>
		public FormIMChangeStatusMessage(IIMAccount account, ContactIM contactIM) : this(account)
		{
			var contactStatus = account.GetUinOnlineStatus(contactIM);
			status = contactStatus.Status;
			Text = Resources.UI.Controls_base.ShowOnlineStatusMessage;
			textStatus.Text = contactStatus.Text ?? string.Empty;
			textStatus.ReadOnly = true;
			SelectedEmoji = contactStatus.Emoji;
			buttonEmoji.Enabled = false;
			buttonOk.Visible = false;
			buttonCancel.Text = Resources.UI.Forms.Close;
		}

		public string StatusText
		{
			get => textStatus.Text;
			set => textStatus.Text = value ?? string.Empty;
		}

		/// <summary>The emoji shown before the text; a custom emoji is given as ":name:".</summary>
		public string SelectedEmoji
		{
			get => selectedEmoji;
			set
			{
				selectedEmoji = value;
				buttonEmoji.Text = string.IsNullOrEmpty(value) ? "☺" : value;
			}
		}

		public string SelectedEmojiShortName { get; set; }

		private void buttonEmoji_Click(object sender, EventArgs e)
		{
			// The emoji balloon hands the picked emoji back through SelectedEmoji.
			var balloon = new BalloonEmoji(new CustomEmojiList(account.CustomEmoji), account.MaxEmojiVersion, balloonManager);
			balloonManager.ShowBalloon(balloon, this, buttonEmoji, new Rectangle(0, buttonEmoji.Height, 0, 0), BalloonAlignment.Bottom, this);
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			account.Status = new ExtendedOnlineStatus(status, textStatus.Text) { Emoji = string.IsNullOrEmpty(selectedEmoji) ? null : selectedEmoji };
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			tableLayout = new TableLayoutPanel();
			textStatus = new TextBox();
			buttonEmoji = new Button();
			buttonOk = new Button();
			buttonCancel = new Button();
			tableLayout.SuspendLayout();
			SuspendLayout();

			tableLayout.ColumnCount = 3;
			tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			tableLayout.RowCount = 2;
			tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayout.Dock = DockStyle.Fill;
			tableLayout.Padding = new Padding(8);
			tableLayout.Controls.Add(buttonEmoji, 0, 0);
			tableLayout.Controls.Add(textStatus, 1, 0);
			tableLayout.SetColumnSpan(textStatus, 2);
			tableLayout.Controls.Add(buttonOk, 1, 1);
			tableLayout.Controls.Add(buttonCancel, 2, 1);

			buttonEmoji.Size = new Size(32, 23);
			buttonEmoji.Click += buttonEmoji_Click;
			textStatus.Dock = DockStyle.Fill;
			buttonOk.Text = Resources.UI.Controls_base.Ok;
			buttonOk.Anchor = AnchorStyles.Right;
			buttonOk.Click += buttonOk_Click;
			buttonCancel.Text = Resources.UI.Controls_base.Cancel;
			buttonCancel.DialogResult = DialogResult.Cancel;

			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			ClientSize = new Size(360, 80);
			Controls.Add(tableLayout);
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			Name = "FormIMChangeStatusMessage";
			tableLayout.ResumeLayout(false);
			ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				balloonManager.Dispose();
			base.Dispose(disposing);
		}
	}
}
