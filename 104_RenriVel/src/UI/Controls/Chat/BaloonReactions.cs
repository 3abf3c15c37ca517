/*
 * Offers a fixed set of reactions in a small browser-rendered strip and adds the clicked one to a
 * message. The browser first loads a dummy URL, and once its top frame is available
 * OnDocumentChanged writes the page. A click in the page calls back through the CEF message
 * handler into OnItemSelected. That method adds the reaction through the chat control in
 * AdditionalInfo and closes the balloon. SetValue must have stored the message beforehand, or a
 * click only closes the balloon.
 */
using RenriVel.IM;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xilium.CefGlue;
using System;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Utils;
using static RenriVel.Common.UI.ScaleUtils;

namespace RenriVel.UI.Controls.Chat;

internal class BaloonReactions : ControlBalloonDetail
{

	private readonly Panel panelOverlay;
	private readonly CefWebBrowserEx webBrowser;
	private readonly BalloonManager balloonManager;
	private readonly Dictionary<string, string> allowedReactions;

	private IIMMessage? message;

	public BaloonReactions(BalloonManager balloonManager, Dictionary<string, string> allowedReactions)
	{
		webBrowser = new CefWebBrowserEx();
		webBrowser.DocumentChange += OnDocumentChanged;
		webBrowser.Dock = DockStyle.Fill;
		webBrowser.Load(InternetProtocol.MsgProtocol.CreateUniqueDummyUrl());
		webBrowser.AddMessageReceiveDelegate("FunctionCallback", webBrowser_JsFunctionCallback);

		panelOverlay = new Panel();
		panelOverlay.Dock = DockStyle.Fill;

		// Added before the browser so the overlay sits in front of it until the page is on top.
		Controls.Add(panelOverlay);
		Controls.Add(webBrowser);

		this.balloonManager = balloonManager;
		this.allowedReactions = allowedReactions;
	}

	public override Size GetPreferredSize(Size proposedSize)
	{
		base.GetPreferredSize(proposedSize);
		return RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(300, 80));
	}

	public override void SetValue(object? value)
	{
		base.SetValue(value);

		if (value is IIMMessage msg)
		{
			message = msg;
		}
	}

	private void OnDocumentChanged(object? sender, CefWebBrowserEx.DocumentChangeEventArgs e)
	{
		if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.DocumentAvailableOnTopFrame)
		{
			// One div per allowed reaction: the key becomes the reaction attribute, and the value
			// is the text shown and clicked.
			var emojiStr = String.Join(Environment.NewLine, allowedReactions.Select(kvp => $"<div class=\"emoji\" onclick=\"onEmojiClick(this)\" reaction=\"{kvp.Key}\">{kvp.Value}</div>"));

			webBrowser.SetDocumentHtml(@$"<html>
	<head>
		<style type='text/css'>
		body {{
			background-color: {BackColor.ToHtml()};
		}}
		 .emoji_container {{
			flex-flow: wrap;
			display: flex;
			font-family: 'Segoe UI Emoji';
			font-size: 20px;
			user-select: none;
		}}
		.skin_modifier_container {{
			margin-bottom: 10px;
		}}
		.emoji {{
			padding: 5px;
			height: 1.3em;
			width: 1.3em;
			text-align: center;
			outline:none;
		}}
		.emoji:hover {{
			background-color: lightgray;
			user-select : none;
		}}
		</style>
		<script type='text/javascript'>
			function onEmojiClick(e) {{
				if (typeof(emojiSelected) !== 'undefined')
					emojiSelected(event.srcElement.innerText, e.getAttribute(""reaction""));
			}}
		</script>
	</head>
	<body>
		<div class=""emoji_container"">
			{emojiStr}
		</div>
	</body>
</html>");

			// Registered after the page is set; the page script checks that emojiSelected exists
			// before calling it with the clicked text and the reaction key.
			webBrowser.RegisterFunctionCallback("emojiSelected");
		}
		else if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.DocumentOnTopOnHigherFrames)
		{
			panelOverlay.Visible = false;
		}
	}

	private void webBrowser_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
	{
		using var args = message.Arguments.EnsureNotNull();

		// Argument 0 names the called function; 1 and 2 carry the clicked text and the reaction
		// key as the page script passes them.
		if (args.GetString(0) == "emojiSelected")
		{
			var code = args.GetString(1).EnsureNotNull();
			var reaction = args.GetString(2).EnsureNotNull();
			OnItemSelected(code, reaction);
		}
	}

	private async void OnItemSelected(string code, string reaction)
	{
		if (AdditionalInfo is ControlChat chat && message != null)
		{
			await chat.AddMessageReaction(message, code, reaction);
		}

		balloonManager.ForceHideBalloon();
	}
}
