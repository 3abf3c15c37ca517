/*
 * Shows an emoji picker (stickers and GIFs hidden) in a detail balloon and sends the picked emoji
 * to whatever opened it. OnItemSelected picks the target: a reaction on the stored message through
 * the chat control in AdditionalInfo, else a text box or a status-message form held in Value. It
 * then closes the balloon through the shared BalloonManager. A blank panel covers the picker until
 * its browser reports that its document is on top.
 */
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.IM;
using RenriVel.Storage.Application;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Controls.Emoticons;
using RenriVel.UI.Forms;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using static RenriVel.Common.UI.ScaleUtils;

namespace RenriVel.UI.Controls.Chat;

internal class BalloonEmoji : ControlBalloonDetail
{

	private IIMMessage? message;
	private readonly BalloonManager balloonManager;
	private readonly Panel panelOverlay;
	private readonly ControlEmoticonTabs emoticonTabs;

	public BalloonEmoji(CustomEmojiList? customEmoji, double? maxEmojiVersion, BalloonManager balloonManager)
	{
		emoticonTabs = new ControlEmoticonTabs(customEmoji, maxEmojiVersion);
		emoticonTabs.ShowStickers = false;
		emoticonTabs.ShowGifs = false;
		emoticonTabs.Dock = DockStyle.Fill;
		emoticonTabs.ItemSelected += OnItemSelected;
		emoticonTabs.Browser.DocumentChange += OnDocumentChanged;

		panelOverlay = new Panel();
		panelOverlay.Dock = DockStyle.Fill;

		// The overlay is added first so it sits in front of the picker, since both fill the
		// control.
		Controls.Add(panelOverlay);
		Controls.Add(emoticonTabs);

		this.balloonManager = balloonManager;
		Size = RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(500, 300));
	}

	private async void OnDocumentChanged(object? sender, CefWebBrowserEx.DocumentChangeEventArgs e)
	{
		if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.DocumentOnTopOnHigherFrames)
		{
			await Task.Delay(50);
			panelOverlay.Visible = false;
		}
	}

	public override void SetValue(object? value)
	{
		base.SetValue(value);

		if (value is IIMMessage msg)
		{
			message = msg;
		}
	}

	public override Size GetPreferredSize(Size proposedSize)
	{
		base.GetPreferredSize(proposedSize);
		return RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(500, 300));
	}

	private async void OnItemSelected(object? sender, ItemSelectedEventArgs e)
	{
		if (AdditionalInfo is ControlChat chat && message != null)
		{
			// A custom emoji is passed as the reaction name with an empty code; any other item is
			// passed as the code with no name.
			await chat.AddMessageReaction(message, (e.Kind == ItemKind.CustomEmoji) ? String.Empty : e.ItemText, (e.Kind == ItemKind.CustomEmoji) ? e.ItemText : null);
		}
		else if(Value is Common.UI.Controls.ControlTextBox.ControlTextBox tb)
		{
			tb.Text = e.ItemText;
		}
		else if(Value is FormIMChangeStatusMessage f)
		{
			var emoji = e.ItemText;
			if (e.Kind == ItemKind.CustomEmoji)
			{
				// Custom names are wrapped in colons, so party becomes :party:.
				emoji = ":" + emoji + ":";
			}
			f.SelectedEmoji = emoji;
			f.SelectedEmojiShortName = emoji;
		}

		balloonManager.ForceHideBalloon();
	}
}
