using System.ComponentModel;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.UI.Controls.Chat;

namespace RenriVel.UI.Controls.Emoticons;

/// <summary>
/// The emoji picker: a strip of group buttons, an optional search box and a browser that shows
/// the active tab's page. Each tab (<see cref="EmoticonTab"/>) fills the strip and the page and
/// reports picks, which are passed on through <see cref="ItemSelected"/>.
/// </summary>
/// <remarks>
/// The emoji tab is the only tab of this source: <see cref="ShowStickers"/> and
/// <see cref="ShowGifs"/> are kept for the sticker and GIF tabs, which did not come with it, and
/// no classic emoticon tab raises <see cref="EmoticonSelected"/>.
/// </remarks>
[DesignerCategory("code")]
public class ControlEmoticonTabs : UserControl
{
	private readonly System.Windows.Forms.TextBox textSearch;
	private readonly List<EmoticonTab> tabs = new List<EmoticonTab>();
	private EmoticonTab? activeTab;

	public ControlEmoticonTabs(CustomEmojiList? customEmojis, double? maxEmojiVersion)
	{
		Browser = new CefWebBrowserEx { Dock = DockStyle.Fill };
		GroupsToolStrip = new ControlToolStrip { Dock = DockStyle.Top };
		textSearch = new System.Windows.Forms.TextBox { Dock = DockStyle.Top, Visible = false };
		textSearch.TextChanged += (s, e) => activeTab?.SetSearch(textSearch.Text);

		// Docked in reverse: the browser fills what the search box and the strip leave.
		Controls.Add(Browser);
		Controls.Add(textSearch);
		Controls.Add(GroupsToolStrip);

		var emojiTab = new TabEmoji(this, customEmojis ?? new CustomEmojiList(new Dictionary<string, string>()), maxEmojiVersion);
		emojiTab.ItemSelected += (s, e) => ItemSelected?.Invoke(this, e);
		tabs.Add(emojiTab);
	}

	/// <summary>
	/// The browser that shows the active tab's page.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public CefWebBrowserEx Browser { get; }

	/// <summary>
	/// The strip of group buttons the active tab fills.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public ControlToolStrip GroupsToolStrip { get; }

	[DefaultValue(true)]
	public bool GroupsVisible
	{
		get => GroupsToolStrip.Visible;
		set => GroupsToolStrip.Visible = value;
	}

	[DefaultValue(false)]
	public bool SearchVisible
	{
		get => textSearch.Visible;
		set => textSearch.Visible = value;
	}

	[DefaultValue(true)]
	public bool ShowStickers { get; set; } = true;

	[DefaultValue(true)]
	public bool ShowGifs { get; set; } = true;

	public event EventHandler<ItemSelectedEventArgs>? ItemSelected;

	public event EventHandler<EmoticonSelectedEventArgs>? EmoticonSelected;

	protected virtual void OnEmoticonSelected(EmoticonSelectedEventArgs e)
	{
		EmoticonSelected?.Invoke(this, e);
	}

	/// <summary>
	/// Shows <paramref name="tab"/>: the previous tab lets go of the browser first.
	/// </summary>
	private void ActivateTab(EmoticonTab tab)
	{
		if (activeTab == tab)
			return;
		activeTab?.Deactivate();
		activeTab = tab;
		tab.SetupView();
	}

	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);
		if (activeTab == null && tabs.Count > 0)
			ActivateTab(tabs[0]);
	}
}
