/*
 * Shows who reacted to a message with one reaction: the emoji image above a list of the reacting
 * contacts' names. SetValue takes an (account, message, reaction name) tuple. LoadReactionUsers
 * resolves the emoji and the users from the message's reactions and the account's contacts.
 * Initialize then fills the picture and the label once an emoji is known, and GetPreferredSize
 * sizes the balloon around the label text.
 */
using RenriVel.Abstractions;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Emoji.Slack;
using RenriVel.IM;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Controls.DetailControls;
using Program = RenriVel.Program;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Chat;

internal partial class BalloonReactionsDetail : ControlBalloonDetail
{

	private readonly Font emojiFont;
	private readonly Brush emojiBrush;

	private IIMAccount? account;
	private IIMMessage? message;
	private string? reaction;
	private SlackEmojiParser.SlackEmoji? emoji;
	private string? customEmoji;

	private readonly List<ContactItem> reactionUsers = new List<ContactItem>();

	public BalloonReactionsDetail()
	{
		InitializeComponent();
		emojiFont = new Font("Segoe UI Emoji", 60f);
		emojiBrush = new SolidBrush(ForeColor);
	}

	/// <summary>
	/// Width is the text's single-line width clamped to 120..200 scaled units, plus padding and
	/// margin; at 100% scale a 300 px line gives 200 plus those extras. The text is measured again,
	/// wrapped at that width, to get the height added under the picture.
	/// </summary>
	public override Size GetPreferredSize(Size proposedSize)
	{
		var minWidth = ScaleUtils.Scale(this, 120f);
		var maxWidth = ScaleUtils.Scale(this, 200f);

		var height = pictureBoxEx1.Height + pictureBoxEx1.Margin.Vertical + tableLayoutPanelEx1.Margin.Vertical + Margin.Vertical + Padding.Vertical;

		var preferedSizeOnOneLine = TextRenderer.MeasureText(labelEx1.Text, labelEx1.Font, new Size(int.MaxValue, int.MaxValue));
		var width = Math.Max(Math.Min(preferedSizeOnOneLine.Width, maxWidth), minWidth) + Padding.Horizontal + Margin.Horizontal;

		var preferedSizeTextBound = TextRenderer.MeasureText(labelEx1.Text, labelEx1.Font, new Size((int)width, int.MaxValue));
		height += preferedSizeTextBound.Height;

		return new Size((int)width, height);
	}

	public override void SetValue(object? value)
	{
		base.SetValue(value);

		// Any value that is not a three-item tuple of these types only reaches the base class.
		if (value is ITuple { Length: 3 } t
			&& t[0] is IIMAccount account
			&& t[1] is IIMMessage message
			&& t[2] is string reaction)
		{
			this.account = account;
			this.message = message;
			this.reaction = reaction;

			LoadReactionUsers();

			if (emoji != null || customEmoji != null)
			{
				Initialize();
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing)
		{
			emojiFont.Dispose();
			emojiBrush.Dispose();
		}
	}

	private void LoadReactionUsers()
	{
		if (account == null || message == null || reaction == null)
		{
			return;
		}

		var reactions = message.Reactions.Where(r => r.Name == reaction);
		var first = reactions.FirstOrDefault();
		if (first == null)
		{
			return;
		}

		// A standard short name wins; only otherwise is the account's custom emoji table
		// consulted, and Initialize downloads its value as the image.
		emoji = SlackEmojiParser.Instance.GetEmojiByShortName(first.Name);
		if (emoji == null && account.CustomEmoji.ContainsKey(first.ShortName))
		{
			customEmoji = account.CustomEmoji[first.ShortName];
		}

		// First throws if the account has no contact home set; reacting users not found there are
		// dropped by OfType.
		var contacs = account.GetHomeSet(FolderType.Contact).First().ContactItems;
		var contacts = reactions.Select(r => contacs.FindItemByUniqueId(r.UserUin)).OfType<ContactItem>();
		reactionUsers.Clear();
		reactionUsers.AddRange(contacts);
	}

	private async Task Initialize()
	{
		var maxUsers = 10;
		// The first ten reacting users in message order are taken and then sorted by name; with 12
		// users, ten names are shown followed by an ellipsis line.
		labelEx1.Text = String.Join("\r\n", reactionUsers.Take(maxUsers).Select(u => u.FileAs).Order());

		if (reactionUsers.Count > maxUsers)
		{
			labelEx1.Text += "\r\n…";
		}

		if (emoji != null)
		{
			var image = EmojiRenderer.Instance.GetEmojiImage(emoji.ToString(), 64);
			pictureBoxEx1.Image = image;
		}
		else if(customEmoji != null)
		{
			using var client = Program.InteractionController.CreateHttpClient(null);
			using var s = await client.GetStreamAsync(customEmoji);
			var bmp = new Bitmap(s);
			pictureBoxEx1.Image = bmp;
		}
	}
}
