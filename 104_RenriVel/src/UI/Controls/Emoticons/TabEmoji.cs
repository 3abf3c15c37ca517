/*
 * Builds and drives the emoji tab of an emoticon picker: one toolbar button per emoji group, plus
 * buttons for recently used and custom emojis, each rendering its set of emojis as HTML in the
 * parent control's embedded CEF browser. Checking a toolbar button triggers Button_CheckedChanged,
 * which routes through setHtml to either createHtml or CreateCustomEmojiHtml. The generated page
 * calls emojiSelected or customEmojiSelected, and these reach webBrowser_JsFunctionCallback. That
 * callback raises OnItemSelected and keeps the recent list, persisted in
 * Program.Settings.RecentEmojis, in most-recent-first order. SetupView must run before any
 * rendering, because it creates the font and buttons and registers the browser callback.
 */
namespace RenriVel.UI.Controls.Emoticons
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Net;
	using System.Text;
	using System.Windows.Forms;
	using RenriVel.Attachments;
	using RenriVel.Common.UI;
	using RenriVel.Common.UI.Controls.ControlToolStrip;
	using RenriVel.Emoji;
	using RenriVel.UI.Controls.Chat;
	using RenriVel.Utils;
	using RenriVel.Utils.Text;
	using Xilium.CefGlue;
	using Xilium.CefGlue.WindowsForms;
	using Emoji = RenriVel.Emoji;
	using ToolStripItem = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem;

	public class TabEmoji : EmoticonTab
	{
		/// <summary>
		/// Tag and Text of the custom emoji tab; compared against the checked button's tag to tell
		/// whether the custom page is showing.
		/// </summary>
		private const string CustomEmojiGroupName = "SlackCustom";

		private bool initialized = false;
		private Font emojiFont;
		/// <summary>
		/// Re-entrancy guard for Button_CheckedChanged, which itself changes Checked on every
		/// button.
		/// </summary>
		private bool checkChanging = false;
		/// <summary>
		/// Emoji sequences, most recent first; stays null until SetupView first runs.
		/// </summary>
		private List<string> recentlyUsedEmojis;
		public const int RECENT_EMOJI_MAX_COUNT = 96;
		private CustomEmojiList customEmojis;

		/// <summary>
		/// Upper bound on Emoji.EmojiVersion; null means no limit.
		/// </summary>
		private double? maxEmojiVersion;

		/// <summary>
		/// Swatch colour for the skin_modifier whose skintone attribute is empty, which selects the
		/// untoned emoji variants.
		/// </summary>
		private string yellowSkinTone = "#FFC83D";
		/// <summary>
		/// Swatch colours per SkinTones value; createHtml indexes this for every value returned by
		/// Enum.GetValues, so each enum member needs an entry.
		/// </summary>
		private Dictionary<SkinTones, string> skinTonesToRGB = new()
		{
			{ SkinTones.Light, "#F7D7C4" },
			{ SkinTones.MediumLight, "#D8B094" },
			{ SkinTones.Medium, "#BB9167" },
			{ SkinTones.MediumDark, "#8E562E" },
			{ SkinTones.Dark, "#613D30" }
		};

		public TabEmoji(ControlEmoticonTabs parent, CustomEmojiList customEmojis, double? maxEmojiVersion) : base(parent)
		{
			this.customEmojis = customEmojis;
			this.maxEmojiVersion = maxEmojiVersion;
			// Both subscriptions are undone in ParentControl_Disposed.
			this.customEmojis.EmojiListChanged += CustomEmojis_EmojiListChanged;
			parentControl.Disposed += ParentControl_Disposed;
		}

		private void CustomEmojis_EmojiListChanged(object? sender, EventArgs e)
		{
			// The checked button's Tag tells which page is showing; group tabs carry an
			// EmojiGroup, so the "as string" cast yields null for them.
			string? code = (parentControl.GroupsToolStrip.Items.OfType<ControlToolStripUnderlinedButton>().FirstOrDefault(itm => itm.Checked)?.Tag as string);

			// Only the custom page depends on the custom list, so other tabs are left as they are;
			// the empty array and false skin-tone flag are ignored when showCustomEmoji is true.
			if (code != null && code == CustomEmojiGroupName)
				setHtml(Array.Empty<Emoji.Emoji>(), false, true);
		}

		private void ParentControl_Disposed(object? sender, EventArgs e)
		{
			customEmojis.EmojiListChanged -= CustomEmojis_EmojiListChanged;
			parentControl.Disposed -= ParentControl_Disposed;
			parentControl.Browser.RemoveMessageReceiveDelegate("FunctionCallback");
		}

		public override void SetupView()
		{
			parentControl.SearchVisible = false;
			parentControl.GroupsVisible = true;

			// First activation builds the tab buttons and loads the recent list; later activations
			// only re-render the checked tab.
			if (!initialized)
			{
				var recents = Program.Settings.RecentEmojis;

				// The setting holds one sequence per line, and blank lines are dropped.
				recentlyUsedEmojis = new List<string>(recents.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));

				var groups = new List<EmojiGroup>() { EmojiGroups.SmileysEmotion, EmojiGroups.PeopleBody, EmojiGroups.AnimalsNature, EmojiGroups.FoodDrink,
					EmojiGroups.TravelPlaces, EmojiGroups.Activities, EmojiGroups.Objects, EmojiGroups.Symbols, EmojiGroups.Flags };
				// Tabs and the font are only created outside the designer.
				bool doBrowserThings = !UIUtils.DesignMode;

				if (doBrowserThings)
				{
					string fontFace = OperatingSystem.IsMacOS() ? "System Font" : "Segoe UI Emoji";
					// emojiFont has to exist before addTab runs, since each button takes it in its
					// initializer.
					emojiFont = FontCache.CreateFont(fontFace, 14);

					parentControl.GroupsToolStrip.SuspendLayout();

					// The recent tab is always added first, so it sits at index 0 and the first
					// group at index 1.
					addTab("🕒", "", "recent");

					foreach (var group in groups)
					{
						string glyph = string.Empty;

						if (group == EmojiGroups.SmileysEmotion)
							glyph = "😀";
						else if (group == EmojiGroups.PeopleBody)
							glyph = "👍";
						else if (group == EmojiGroups.AnimalsNature)
							glyph = "🐒";
						else if (group == EmojiGroups.FoodDrink)
							glyph = "🍉";
						else if (group == EmojiGroups.TravelPlaces)
							glyph = "🌍";
						else if (group == EmojiGroups.Activities)
							glyph = "🎄";
						else if (group == EmojiGroups.Objects)
							glyph = "👠";
						else if (group == EmojiGroups.Symbols)
							glyph = "🚫";
						else if (group == EmojiGroups.Flags)
							glyph = OperatingSystem.IsMacOS() ? "🏳" : "🚩";

						addTab(glyph, group.Name, group);
					}

					if (customEmojis.Enabled)
						addTab("⭐", CustomEmojiGroupName, CustomEmojiGroupName);

					parentControl.GroupsToolStrip.ResumeLayout();
				}

				// Setting Checked fires Button_CheckedChanged, which renders the page; the recent
				// tab is chosen only when it has entries, otherwise the smileys group at index 1.
				initialized = true;
				((ControlToolStripUnderlinedButton)parentControl.GroupsToolStrip.Items[recentlyUsedEmojis.Count > 0 ? 0 : 1]).Checked = true;
				parentControl.Browser.AddMessageReceiveDelegate("FunctionCallback", this.webBrowser_JsFunctionCallback);
			}
			else
			{
				// Re-renders whichever tab was last checked, because another tab may have replaced
				// the browser's document.
				var checkedButton = parentControl.GroupsToolStrip.Items.FirstOrDefault(i => ((ControlToolStripButton)i).Checked);

				if (checkedButton != null)
					setHtml(checkedButton);
				else
					((ControlToolStripUnderlinedButton)parentControl.GroupsToolStrip.Items[recentlyUsedEmojis != null && recentlyUsedEmojis.Count > 0 ? 0 : 1]).Checked = true;
			}

			// Removing before adding keeps one registration of the callback, whichever branch ran
			// above.
			parentControl.Browser.RemoveMessageReceiveDelegate("FunctionCallback");
			parentControl.Browser.AddMessageReceiveDelegate("FunctionCallback", this.webBrowser_JsFunctionCallback);
		}

		public override void Deactivate()
		{
			// Stops this tab from handling browser callbacks while another tab is active.
			parentControl.Browser.RemoveMessageReceiveDelegate("FunctionCallback");
		}

		public override void SetSearch(string searchText)
		{

		}

		private void Button_CheckedChanged(object? sender, EventArgs e)
		{
			// Unchecking the other buttons below raises this event again; the flag makes those
			// nested calls return at once.
			if (checkChanging)
				return;

			checkChanging = true;

			// Makes the buttons act as a radio group: only the sender stays checked.
			foreach (var button in parentControl.GroupsToolStrip.Items.Cast<ControlToolStripUnderlinedButton>())
				button.Checked = button == sender;

			setHtml((ControlToolStripUnderlinedButton)sender);

			checkChanging = false;
		}

		/// <summary>
		/// Chooses the emoji set and page type from the button's Tag: an EmojiGroup, "recent", or
		/// the custom group name.
		/// </summary>
		private void setHtml(ToolStripItem button)
		{
			IEnumerable<Emoji.Emoji> emojis = Array.Empty<Emoji.Emoji>();
			bool showSkinTone = false;
			bool showCustomEmoji = false;

			if (button.Tag is EmojiGroup group)
			{
				// A group matches its own emojis and those of its subgroups, filtered by
				// maxEmojiVersion; skin-tone swatches appear only for the people and body group.
				emojis = Emojis.All.Where(e => (e.Group == group || group.Subgroups.Contains(e.Group)) && IsSupportedEmoji(e));
				showSkinTone = group == EmojiGroups.PeopleBody;
			}
			else if (button.Tag as string == "recent")
			{
				var recentEmojis = new List<Emoji.Emoji>();

				if (recentlyUsedEmojis != null)
					foreach (var recent in recentlyUsedEmojis)
					{
						// Recent entries are looked up by exact sequence; entries that are unknown
						// or above the version limit are skipped.
						var emoji = Emojis.All.FirstOrDefault(e => e.Sequence == recent && IsSupportedEmoji(e));

						if (emoji != null)
						{
							// The copy gets an Unknown group and a Windows flag, so createHtml's
							// Windows-platform filter lets every recent emoji through.
							var recentEmoji = emoji with { Group = new EmojiGroup(EmojiGroupType.Unknown, string.Empty), SupportedPlatform = EmojiSupportedPlatform.Windows | EmojiSupportedPlatform.XBox };

							recentEmojis.Add(recentEmoji);
						}
					}

				emojis = recentEmojis;
			}
			else if (button.Tag as string == CustomEmojiGroupName)
			{
				showCustomEmoji = true;
			}

			// Until the CEF browser exists, rendering is postponed to its LoadEnd event, using the
			// emojis and flags captured here.
			if (((CefWebBrowser)parentControl.Browser).Browser == null)
				((CefWebBrowser)this.parentControl.Browser).LoadEnd += (object? sender2, LoadEndEventArgs e2) => { this.setHtml(emojis, showSkinTone, showCustomEmoji); };
			else
				setHtml(emojis, showSkinTone, showCustomEmoji);
		}

		private bool IsSupportedEmoji(Emoji.Emoji emoji)
		{
			// Example: with a limit of 13.0, an emoji of version 13.1 is filtered out and one of
			// version 12.0 is kept.
			return maxEmojiVersion == null || emoji.EmojiVersion <= maxEmojiVersion.Value;
		}

		private void setHtml(IEnumerable<Emoji.Emoji> emojis, bool showSkinTone, bool showCustomEmoji)
		{
			string html = showCustomEmoji ? CreateCustomEmojiHtml() : createHtml(emojis, showSkinTone);
            // The scroll reset and function registration follow SetDocumentHtml so they apply to
            // the new document.
            parentControl.Browser.SetDocumentHtml(html);

            parentControl.Browser.ExecuteJavaScript("window.scrollTo(0, 0);");

			// These names match the functions the page scripts call, guarded there by typeof
			// checks.
			parentControl.Browser.RegisterFunctionCallback("emojiSelected");
			parentControl.Browser.RegisterFunctionCallback("customEmojiSelected");

		}

		private void webBrowser_JsFunctionCallback(CefProcessMessage? message, CefFrame? frame)
		{
			// Argument 0 is the called function's name; the arguments after it are what the page
			// script passed.
			using var list = message.Arguments.EnsureNotNull();
			string name = list.GetString(0);

			if (name == "emojiSelected")
			{
				// The emoji's innerText, its Unicode sequence, serves as both the item key and its
				// inserted text.
				string emoji = list.GetString(1).EnsureNotNull();

				OnItemSelected(new ItemSelectedEventArgs(ItemKind.Emoji, emoji, emoji));

				//move selected emoji to beginning
				if (recentlyUsedEmojis != null)
				{
					// Remove then Insert moves an existing entry to the front without duplicating
					// it.
					recentlyUsedEmojis.Remove(emoji);
					recentlyUsedEmojis.Insert(0, emoji);

					// The count passed is capped at RECENT_EMOJI_MAX_COUNT; with 100 entries,
					// Math.Min gives 96, though the in-memory list keeps all 100 until the next
					// SetupView reload.
					Program.Settings.RecentEmojis =
						recentlyUsedEmojis.JoinFast(Environment.NewLine, 0, Math.Min(recentlyUsedEmojis.Count, RECENT_EMOJI_MAX_COUNT));
				}
			}
			else if (name == "customEmojiSelected")
			{
				string url = list.GetString(1).EnsureNotNull();
				string shortName = list.GetString(2).EnsureNotNull();

				// Both values come from page attributes and are HTML-encoded before being placed
				// in the 16px image markup that is inserted.
				string html = $"<img style=\"width: 16px; height: 16px;\" src=\"{WebUtility.HtmlEncode(url)}\" emoji=\"{WebUtility.HtmlEncode(shortName)}\"/>";

				OnItemSelected(new ItemSelectedEventArgs(ItemKind.CustomEmoji, shortName, html));
			}
		}

		/// <summary>
		/// Builds a page of clickable images from customEmojis.List, where each Key is the short
		/// name and each Value is the image URL.
		/// </summary>
		private string CreateCustomEmojiHtml()
		{
			var buffer = new StringBuilder();
			// The page background uses the control's colour.
			string bgColorHtml = parentControl.BackColor.ToHtml();

			buffer.AppendLine(@"<html>
			<head>
				<style type='text/css'>
					 .customemoji_container {
						flex-flow: wrap;
						display: flex;
						margin: 10px;
						user-select: none;
					}
					.customemoji {
						padding: 5px;
						height: 1.3em;
						width: 1.3em;
						text-align: center;
					}
					.customemoji:hover {
						background-color: lightgray;
						user-select : none;
					}
				</style>
				<script type='text/javascript'>
					function assignHandlers()
					{
						var customEmojiContainer = document.body.getElementsByClassName('customemoji_container')[0];

						for (var i = 0; i < customEmojiContainer.childElementCount; i++)
						{
							customEmojiContainer.children[i].onclick = function()
							{
								if (typeof(customEmojiSelected) !== 'undefined') {
									customEmojiSelected(event.srcElement.getAttribute('src'), event.srcElement.getAttribute('shortname'));
								}
							}

							customEmojiContainer.children[i].onkeydown = function(e)
							{
								if (e.which==13 || e.which==32)
								{
									if (typeof(customEmojiSelected) !== 'undefined')
										customEmojiSelected(event.srcElement.getAttribute('src'), event.srcElement.getAttribute('shortname'));
									e.preventDefault();
								}
							}
						}
					}
				</script>
			</head>");
			buffer.AppendFormat(@"
			<body onload='assignHandlers()' style='background-color: {0}'>
				<div class='customemoji_container'>", bgColorHtml);
			buffer.AppendLine();

			foreach (var emoji in customEmojis.List)
			{
				// Entries whose value starts with "alias:" are not image URLs, so they get no
				// tile.
				if (!emoji.Value.StartsWith("alias:"))
					buffer.AppendLine($"<img class=\"customemoji\" src=\"{WebUtility.HtmlEncode(emoji.Value)}\" shortname=\"{WebUtility.HtmlEncode(emoji.Key)}\"/>");
			}

			buffer.AppendLine(@"
				</div>
			</body>
			</html>");

			return buffer.ToString();
		}

		/// <summary>
		/// Builds the emoji grid page; when showSkinTone is set, a row of swatches is added that
		/// shows only the emoji variants of one skin tone.
		/// </summary>
		private string createHtml(IEnumerable<Emoji.Emoji> emojis, bool showSkinTone)
		{
			// The cached builder must be returned through GetStringAndRelease at the end.
			var buffer = StringBuilderCache.Acquire(16);

			buffer.AppendLine(@"<html>
			<head>
				<style type='text/css'>
					 .emoji_container, .skin_modifier_container {
						flex-flow: wrap;
						display: flex;
						font-family: 'Segoe UI Emoji';
						font-size: 20px;
						user-select: none;
					}

					.skin_modifier_container {
						margin-bottom: 10px;
					}

					.emoji {
						padding: 5px;
						height: 1.3em;
						width: 1.3em;
						text-align: center;
						outline:none;");

			// Appended between two raw fragments, so this colour becomes the last declaration of
			// the .emoji rule.
			buffer.AppendFormat("background-color: {0}", parentControl.BackColor.ToHtml());

			buffer.AppendLine(@"
					}
					.emoji:hover {
						background-color: lightgray;
						user-select : none;
					}
					.skin_modifier {
						margin: 5px;
						width: 12px;
						height: 12px;
						border: 1px solid transparent;
						border-radius : 4px;
					}
					.skin_modifier : hover {
						border: 1px lightgray transparent;
					}
				</style>
				<script type='text/javascript'>
					function assignHandlers()
					{
						var emojiContainer = document.body.getElementsByClassName('emoji_container')[0];

						for (var i = 0; i < emojiContainer.childElementCount; i++)
						{
							emojiContainer.children[i].onclick = function()
							{
								if (typeof(emojiSelected) !== 'undefined')
									emojiSelected(event.srcElement.innerText);
							}

							emojiContainer.children[i].onkeydown = function(e)
							{
								if (e.which==13 || e.which==32)
								{
									if (typeof(emojiSelected) !== 'undefined')
										emojiSelected(event.srcElement.innerText);
									e.preventDefault();
								}
							}
						}

						var skinToneContainer = document.body.getElementsByClassName('skin_modifier_container')[0];

						if (skinToneContainer)
						{
							for (var i = 0; i < skinToneContainer.childElementCount; i++)
							{
								skinToneContainer.children[i].onclick = function()
								{
									var selectedSkinTone = event.srcElement.getAttribute('skintone');
									changeSkinTone(emojiContainer, selectedSkinTone);
								}

								skinToneContainer.children[i].onkeydown = function(e)
								{
									var selectedSkinTone = event.srcElement.getAttribute('skintone');
									changeSkinTone(emojiContainer, selectedSkinTone);
								}
							}
						}
					}

					function changeSkinTone(emojiContainer, selectedSkinTone)
					{
						for (var i = 0; i < emojiContainer.childElementCount; i++)
						{
							if (emojiContainer.children[i].hasAttribute('skintone'))
							{  
								var skinTone = emojiContainer.children[i].getAttribute('skintone');
								emojiContainer.children[i].style.display = (skinTone == selectedSkinTone ? '' : 'none');
							}
						}
					}
				</script>
			</head>");

			buffer.AppendFormat(@"
			<body onload='assignHandlers()' style='background-color: {0}'> ", parentControl.BackColor.ToHtml());
			buffer.AppendLine();

			if (showSkinTone)
			{
				buffer.AppendLine("\t\t\t\t<div class='skin_modifier_container'>");
				// The yellow swatch has an empty skintone, and it matches the untoned emojis,
				// whose attribute is also empty.
				buffer.AppendFormat("\t\t\t\t\t<div class='skin_modifier' style='background-color:{0}' skintone=''></div>", yellowSkinTone);
				buffer.AppendLine();

				foreach (var skinTone in Enum.GetValues<SkinTones>())
				{
					// The skintone attribute is the enum value as four uppercase hex digits, for
					// example 10 becomes "000A", and it is compared as a string with
					// emoji.SkinTone.
					buffer.AppendFormat("\t\t\t\t\t<div class='skin_modifier' tabindex='0' style='background-color:{0}' skintone='{1}'></div>", skinTonesToRGB[skinTone], ((int)skinTone).ToString("X4"));
					buffer.AppendLine();
				}

				buffer.AppendLine("\t\t\t\t</div>");
			}

			buffer.AppendLine("\t\t\t\t<div class='emoji_container'>");

			foreach (var emoji in emojis)
			{
				// Emojis without the Windows platform flag are left out of the grid.
				if (emoji.SupportedPlatform.HasFlag(EmojiSupportedPlatform.Windows))
				{
					string skinToneSetting = string.Empty;

					// With a null SkinTone no attribute is written, so changeSkinTone never hides
					// the emoji; untoned ones start visible and toned ones start hidden.
					if (showSkinTone && emoji.SkinTone != null)
					{
						if (emoji.SkinTone == string.Empty)
							skinToneSetting = "skintone='" + emoji.SkinTone + "'";
						else
							skinToneSetting = "skintone='" + emoji.SkinTone + "' style='display:none'";
					}

					// The sequence is written as the div text, which the page script sends back
					// through innerText.
					buffer.AppendFormat("<div class='emoji' tabindex='0' {1}>{0}</div>", emoji.Sequence, skinToneSetting);
					buffer.AppendLine();
				}
			}

			buffer.AppendLine(@"
				</div>
			</body>
			</html>");

			return StringBuilderCache.GetStringAndRelease(buffer);
		}

		/// <summary>
		/// Adds a checkable toolbar button; Tag identifies the tab to setHtml and
		/// CustomEmojis_EmojiListChanged.
		/// </summary>
		private void addTab(string glyph, string name, object tag)
		{
			var button = new ControlToolStripUnderlinedButton
			{
				Text = name,
				LineVerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment.Top,
				Tag = tag,
				CheckOnClick = true,
				Style = ButtonDisplayStyle.Text,
				Font = emojiFont,
				AutoSize = true
			};

			// This overwrites the name set in the initializer, so the button shows only the glyph.
			button.Text = glyph;
			parentControl.GroupsToolStrip.Items.Add(button);
			// The handler is attached after the button is added, so adding it raises no check
			// events.
			button.CheckedChanged += Button_CheckedChanged;
		}
	}
}
