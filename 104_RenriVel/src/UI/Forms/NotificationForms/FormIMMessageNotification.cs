/*
 * Shows incoming instant messages in a notification popup with an inline reply box. Each time the
 * displayed notification changes, OnDisplayedNotificationChanged sets the title and a round
 * avatar. It also stacks the plain text of the queued messages in list order, within per-message
 * and total line limits. The reply button only raises Reply. The quick-reply button swaps itself
 * and the reply button for a text box and send button. Enter, Alt+S or send raise MessageSent,
 * then show a grey "sent" caption and restart the auto-hide timer. The messageSent flag holds that
 * state until the next displayed change brings back the reply buttons.
 */
using System.ComponentModel;
using Image = System.Drawing.Image;
using System.Drawing;
using System.Drawing.Text;
using RenriVel.Accounts;
using RenriVel.Avatar;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using RenriVel.IM;
using RenriVel.Storage.Application.IM;
using RenriVel.UI.IM;
using RenriVel.UI.Notifications;
using System.Text;
using RenriVel.Protocols;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Utils.Text;

namespace RenriVel.UI.Forms.NotificationForms;

/// <summary>
/// Summary description for FormIMMessageNotification.
/// </summary>
public class FormIMMessageNotification : FormGenericNotification
{
	#region Constants

	/// <summary>
	/// Upper bound on wrapped display lines that one message may add to the content.
	/// </summary>
	private const int MAX_LINES_PER_MESSAGE = 10;

	/// <summary>
	/// Upper bound on wrapped display lines across all stacked messages; older messages are dropped
	/// once it is reached.
	/// </summary>
	private const int MAX_LINES_TOTAL = 15;

	#endregion

	/// <summary>
	/// Set only after InitializeComponent, so OnLayout and OnFontChanged skip their custom work
	/// while the designer code is still creating controls.
	/// </summary>
	private readonly bool loaded;

	private ControlTextBox textAnswer;

	protected bool contentLongerThanRect;

	/// <summary>
	/// True from a successful send until the next displayed notification change; OnPaint then draws
	/// the sent caption where the hidden reply box was.
	/// </summary>
	private bool messageSent;

	#region Events
	public event EventHandler MessageSent;
	public event EventHandler Reply;

	protected virtual void OnMessageSent(EventArgs e)
	{
		MessageSent?.Invoke(this, e);
	}

	protected virtual void OnReply(EventArgs e)
	{
		Reply?.Invoke(this, e);
	}
	#endregion

	#region Properties

	/// <summary>
	/// Keeps the popup from fading out while the user is typing a reply.
	/// </summary>
	protected override bool SuppressFadeout => base.SuppressFadeout || textAnswer.Focused;

	public new IMMessage CurrentNotification => base.CurrentNotification?.Item as IMMessage;

	/// <summary>
	/// MessageSent handlers must read this during the event, because sendMessage clears the box
	/// right after raising it.
	/// </summary>
	public string Message => textAnswer.Text;

	public override IAccount CurrentNotificationAccount
	{
		get
		{
			if (CurrentNotification is { } message)
			{
				return message.Account;
			}
			return base.CurrentNotificationAccount;
		}
	}

	protected override bool CanConfigureAccountNotificationSettings => true;

	protected override string NotificationDisplayName => Resources.UI.Notifications.IMMessage;

	#endregion

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private IContainer components = null;
	private ControlToolStripButton button_QuickReply;
	private ControlToolStripButton button_Reply;
	private ControlToolStripButton button_Send;
	private Font italicFont;
	private readonly DesktopAvatarManager avatarManager;

	public FormIMMessageNotification()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
		// Runs the form's mouse-leave handling when the reply box loses focus.
		textAnswer.LostFocus += textAnswer_LostFocus;
		loaded = true;
		avatarManager = Program.AvatarManager;
		button_Send.ImageList = MultiResImageResources.Forward;

		if (!UIUtils.DesignMode)
		{
			setFont();
			button_QuickReply.Visible = Program.Settings.ShowQuickAnswerInNotification;
		}
	}

	#region Component Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	[MemberNotNull(nameof(components), nameof(textAnswer), nameof(button_QuickReply), nameof(button_Reply), nameof(button_Send))]
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIMMessageNotification));
		this.textAnswer = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
		this.button_QuickReply = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
		this.button_Reply = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
		this.button_Send = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
		((System.ComponentModel.ISupportInitialize)this).BeginInit();
		this.SuspendLayout();
		// 
		// textAnswer
		// 
		resources.ApplyResources(this.textAnswer, "textAnswer");
		this.textAnswer.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.textAnswer.Name = "textAnswer";
		this.textAnswer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textAnswer_KeyDown);
		this.textAnswer.KeyPress += textAnswer_KeyPress;
		// 
		// button_QuickReply
		// 
		resources.ApplyResources(this.button_QuickReply, "button_QuickReply");
		this.button_QuickReply.Name = "button_QuickReply";
		this.button_QuickReply.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
		this.button_QuickReply.ToolStripStyle = false;
		this.button_QuickReply.Click += button_QuickReply_Click;
		// 
		// button_Reply
		// 
		resources.ApplyResources(this.button_Reply, "button_Reply");
		this.button_Reply.IsHighlighted = true;
		this.button_Reply.Name = "button_Reply";
		this.button_Reply.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
		this.button_Reply.ToolStripStyle = false;
		this.button_Reply.Click += new System.EventHandler(Action_Reply);
		// 
		// button_Send
		// 

		resources.ApplyResources(button_Send, "button_Send");
		this.button_Send.IsHighlighted = true;
		this.button_Send.Name = "button_Send";
		this.button_Send.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
		this.button_Send.ToolStripStyle = false;
		this.button_Send.Click += button_Send_Click;
		// 
		// FormIMMessageNotification
		// 
		resources.ApplyResources(this, "$this");
		this.Controls.Add(this.button_Send);
		this.Controls.Add(this.button_QuickReply);
		this.Controls.Add(this.button_Reply);
		this.Controls.Add(this.textAnswer);
		this.HandCursorOverText = true;
		this.Name = "FormIMMessageNotification";
		((System.ComponentModel.ISupportInitialize)this).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion

	private void textAnswer_LostFocus(object sender, EventArgs e)
	{ 
		OnMouseLeave(e);
	}

	private void textAnswer_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		// Enter or Alt+S sends; Handled keeps the key from also being processed by the text box.
		if (e.KeyCode == System.Windows.Forms.Keys.Enter || (e.KeyCode == System.Windows.Forms.Keys.S && e.Alt))
		{
			sendMessage();
			e.Handled = true;
		}
	}

	private void textAnswer_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		// Swallows the carriage return that Enter produces, so sending adds no character to the
		// box.
		if (e.KeyChar == '\r')
		{
			e.Handled = true;
		}
	}
	#region Menu

	protected override void menu_customizeNotificationsForAccount_Click(object sender, System.EventArgs e)
	{
		UISettingsManager.ShowChatSettingsOnNotifications(CurrentNotificationAccount);
	}

	protected override void menu_CustomizeNotifications_Click(object sender, EventArgs e)
	{
		UISettingsManager.ShowChatSettingsOnNotifications(null);
	}

	#endregion

	protected override void OnDisplayedNotificationChanged(EventArgs e)
	{
		if (CurrentNotification == null)
		{
			return;
		}

		// Falls back to the raw UIN when the sender is not known as a contact.
		Title = CurrentNotification.Sender != null ? CurrentNotification.Sender.Caption : CurrentNotification.UserUIN;

		var lines = 0;

		// Height of one rendered line, used to turn measured text heights into wrapped line
		// counts.
		var height = System.Windows.Forms.TextRenderer.MeasureText("Xy", Font).Height;
		var sb = new StringBuilder();

		// Walks from the end of the list and prepends each block, so the text reads in list order
		// while the total limit drops entries nearest the start.
		for (var i = notifications.Count - 1; i >= 0; i--)
		{
			var item = notifications[i].Item as IIMMessage;
			var msg = GetMessageText(item);
			if (item == null || string.IsNullOrEmpty(msg))
			{
				continue;
			}

			var lns = msg.Split(["\r\n", "\r", "\n"], StringSplitOptions.None);
			// Remaining budget for this message; with 12 lines already used, maxLines = min(10, 3)
			// = 3. It is at least 1, because the loop stops once 15 lines are used.
			var maxLines = Math.Min(MAX_LINES_PER_MESSAGE, MAX_LINES_TOTAL - lines);
			var linesForMessage = 0;
			var sbMsg = new StringBuilder();

			for (var j = 0; j < Math.Min(lns.Length, maxLines); j++)
			{
				var ln = lns[j];

				var sz = System.Windows.Forms.TextRenderer.MeasureText(ln, Font, contentRect.Size, System.Windows.Forms.TextFormatFlags.EndEllipsis | System.Windows.Forms.TextFormatFlags.WordBreak | System.Windows.Forms.TextFormatFlags.NoPadding);

				// Wrapped lines for this source line; a measured height of 45 with a line height
				// of 15 gives 3.
				var houLineForLn = (int)Math.Ceiling(sz.Height / (float)height);
				if (houLineForLn > MAX_LINES_PER_MESSAGE)
				{
					// super long line, probably just text file without line breaks
					ln = ln[..(ln.Length / (houLineForLn / maxLines+1))];
					houLineForLn = MAX_LINES_PER_MESSAGE;
				}
				if (sbMsg.Length > 0)
				{
					sbMsg.Append(Environment.NewLine);
				}
				sbMsg.Append(ln);
				lines += houLineForLn;

				linesForMessage += houLineForLn;
				// The last line is added whole before this check, so a message can go past its
				// per-message budget.
				if (linesForMessage >= MAX_LINES_PER_MESSAGE)
				{
					break;
				}
			}

			// Blocks are separated by a single newline.
			if (sb.Length > 0)
			{
				sb.Insert(0, Environment.NewLine);
			}
			sb.Insert(0, sbMsg);


			if (lines >= MAX_LINES_TOTAL)
			{
				break;
			}
		}

		Content = sb.ToString();

		var sender = CurrentNotification.Sender;
		var size = new Size(ImageHeight, ImageHeight);
		// The fetched avatar is disposed here; only the round copy stays on the form.
		using (var image = AvatarHelper.GetAvatarWithFallback(sender, null, avatarManager))
		{
			Image = image.GetRoundImage(size);
		}

		// After a send, the next displayed message restores the reply buttons and clears the sent
		// caption.
		if (messageSent)
		{
			messageSent = false;
			button_Reply.Visible = button_QuickReply.Visible = true;
			Invalidate();
		}

		base.OnDisplayedNotificationChanged(e);
	}

	/// <summary>
	/// Converts the HTML body to plain text and puts each attachment filename on its own line;
	/// returns null for a null message.
	/// </summary>
	private static string GetMessageText(IIMMessage msg)
	{
		if (msg == null)
			return null;

		var text = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(msg.Message, false);
		
		var sb = StringBuilderCache.Acquire(text.Length);
		sb.Append(text);
		if (msg.HasAttachments)
		{
			foreach (var attachment in msg.Attachments)
			{
				// A newline is added only when text already precedes, so a bodiless message starts
				// with its first filename.
				if (sb.Length > 0)
					sb.AppendLine();
				sb.Append(attachment.Filename);
			}
		}

		return sb.GetStringAndRelease();
	}

	/// <summary>
	/// Lays out the bottom row. Quick reply and reply sit on the bottom padding, and the content
	/// area ends at their top. The send button is a square the height of reply, sharing reply's
	/// right edge. The reply box fills from the left padding to 5 pixels short of send.
	/// </summary>
	protected override void OnLayout(LayoutEventArgs levent)
	{
		base.OnLayout(levent);

		if (loaded && !UIUtils.DesignMode)
		{
			int y;
			button_Reply.Top = y = Height - Padding.Bottom - button_QuickReply.Height;
			button_QuickReply.Top = y;

			contentRect.Height = button_QuickReply.Top - contentRect.Top;

			int s;
			button_Send.Height = s = button_Reply.Height;
			button_Send.Width = s;
			button_Send.Top = button_Reply.Top;
			button_Reply.Left = Width - Padding.Right - button_Reply.Width - 1;
			button_Send.Left = Width - Padding.Right - button_Send.Width - 1;

			button_QuickReply.Left = button_Reply.Left - 5 - button_QuickReply.Width;

			textAnswer.Left = Padding.Left + 1;
			textAnswer.Width = button_Send.Left - 5 - textAnswer.Left;
			textAnswer.Height = button_QuickReply.Height - 2;
			textAnswer.Top = button_QuickReply.Top + 1;
		}
	}

	protected override void OnFontChanged(EventArgs e)
	{
		base.OnFontChanged(e);

		if (!UIUtils.DesignMode && loaded)
		{
			setFont();
		}
	}

	/// <summary>
	/// Italic variant of the form font, used for the sent caption.
	/// </summary>
	private void setFont()
	{
		italicFont = RenriVel.Common.UI.FontCache.CreateFont(Font, FontStyle.Italic);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);

		// Rounded border drawn one pixel outside the reply box on every side.
		if (textAnswer.Visible)
		{
			// border for response textbox

			using var pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).NotificationWindowHeaderBorder);
			ExtendedGraphics.DrawRoundRectangle(e.Graphics, pen, textAnswer.Left - 1, textAnswer.Top - 1, textAnswer.Width + 1, textAnswer.Height + 1, 2);
		}
		else if (messageSent)
		{
			// The caption takes the hidden box's bounds, moved one pixel left.
			var rct = textAnswer.Bounds;
			rct.X -= 1;
			TextRendererEx.DrawText(e.Graphics, Resources.UI.Forms.QuickMessageSent, italicFont, rct, Color.FromArgb(100, 100, 100), TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding);
		}
	}

	/// <summary>
	/// Switches to typing mode and stops auto-hide, so the popup waits for the reply instead of
	/// timing out.
	/// </summary>
	private void button_QuickReply_Click(object sender, System.EventArgs e)
	{
		button_QuickReply.Visible = button_Reply.Visible = false;
		button_Send.Visible = textAnswer.Visible = true;
		textAnswer.Focus();

		Invalidate();

		autoHide = false;
		timer.Stop();
	}

	private void button_Send_Click(object sender, System.EventArgs e)
	{
		sendMessage();
	}

	private void sendMessage()
	{
		// Empty text does nothing, leaving the box open.
		if (!string.IsNullOrEmpty(textAnswer.Text))
		{
			// Raised before the box is cleared, so handlers can still read Message.
			OnMessageSent(EventArgs.Empty);

			textAnswer.Text = string.Empty;

			messageSent = true;

			textAnswer.Visible = button_Send.Visible = false;
			// Moves focus off the now hidden box, so SuppressFadeout no longer holds the popup
			// open.
			ActiveControl = null;

			autoHide = true;
			// Restarts the full display time before the popup hides.
			timer.Interval = timeToStay;
			timer.Start();

			Invalidate();
		}
	}

	protected void Action_Reply(object sender, EventArgs e)
	{
		OnReply(EventArgs.Empty);
	}

	/// <summary>
	/// Fills the box and sends through the same path, so an empty response is ignored.
	/// </summary>
	protected void Action_QuickReply(string response)
	{
		textAnswer.Text = response;

		sendMessage();
	}
}
