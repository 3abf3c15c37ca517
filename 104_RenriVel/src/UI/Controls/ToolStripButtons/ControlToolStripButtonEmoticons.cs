/*
 * Toolbar button whose drop-down shows an emoticon tab control, plus a menu-item form of the same
 * picker for overflow menus. The drop-down control is created once and cached. Each menu item gets
 * a new control. Every control is wired to the same two handlers, which raise this button's
 * events. ShowStickers and ShowGifs are copied into each control when it is created, and later
 * changes are pushed only to the cached drop-down control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.UI.Controls.Chat;
using RenriVel.UI.Controls.Emoticons;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public class ControlToolStripButtonEmoticons : ControlToolStripButtonDropDownBase
	{
		/// <summary>
		/// Created on the first CreateDropDownControl call and then reused. It stays null until
		/// then, which is why the property setters check it.
		/// </summary>
		private ControlEmoticonTabs emoticonControl;

		private bool showStickers = true;

		[DefaultValue(true)]
		public bool ShowStickers 
		{
			get { return showStickers; }
			set
			{ 
				if (showStickers != value)
				{
					showStickers = value;
					if (emoticonControl != null)
						emoticonControl.ShowStickers = showStickers;
				}
			}
		}

		private bool showGifs = true;

		[DefaultValue(true)]
		public bool ShowGifs 
		{
			get { return showGifs; }
			set
			{ 
				if (showGifs != value)
				{
					showGifs = value;
					if (emoticonControl != null)
						emoticonControl.ShowGifs = showGifs;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShouldSetFocus
		{
			// Forwards to the popupHelper inherited from the base class, so no local field stores
			// this value.
			get { return popupHelper.ShouldSetFocus; }
			set { popupHelper.ShouldSetFocus = value; }
		}

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public event EventHandler<EmoticonSelectedEventArgs> EmoticonSelected;

		/// <summary>
		/// The same instance is handed to every ControlEmoticonTabs created here, so entries added
		/// through CustomEmojis are seen by both the drop-down and the menu-item controls.
		/// </summary>
		private readonly CustomEmojiList customEmojis = new(new Dictionary<string, string>());

		public CustomEmojiList CustomEmojis => customEmojis;

		/// <summary>
		/// Read only when a control is built, so a change after the first drop-down is shown
		/// affects only menu items created later.
		/// </summary>
		[DefaultValue((string)null)]
		public double? MaxEmojiVersion { get; set; }

		protected override Control CreateDropDownControl()
		{
			if (emoticonControl == null)
			{
				emoticonControl = new ControlEmoticonTabs(CustomEmojis, MaxEmojiVersion);
				emoticonControl.ItemSelected += EmoticonControl_ItemSelected;
				emoticonControl.EmoticonSelected += emoticonControl_EmoticonSelected;
				emoticonControl.ShowStickers = showStickers;
				emoticonControl.ShowGifs = showGifs;
			}

			return emoticonControl;
		}

		private void EmoticonControl_ItemSelected(object sender, ItemSelectedEventArgs e)
		{
			// The original sender, the tab control, is passed on unchanged, unlike
			// EmoticonSelected, which reports this button.
			ItemSelected?.Invoke(sender, e);
		}

		private void emoticonControl_EmoticonSelected(object sender, EmoticonSelectedEventArgs e)
		{
			EmoticonSelected?.Invoke(this, e);			
			// Closing after raising the event lets handlers run while the drop-down is still open.
			// The null check covers a selection made from a menu-item control when no drop-down
			// exists.
			DropDown?.Close();
		}

		protected override System.Windows.Forms.ToolStripItem CreateDropDownMenuItem()
		{
			// A new control is created on every call instead of reusing emoticonControl, because
			// one control cannot be parented both to the drop-down and to a menu item.
			ControlEmoticonTabs control = new(CustomEmojis, MaxEmojiVersion);
			control.ItemSelected += EmoticonControl_ItemSelected;
			control.EmoticonSelected += emoticonControl_EmoticonSelected;
			control.ShowStickers = showStickers;
			control.ShowGifs = showGifs;

			var res = new RenriVel.Common.UI.Controls.ToolStripMenuItems.ToolStripMenuItemWithControl(control);
			res.Text = Text;
			res.Name = Name;
			res.Image = Image;
			res.ImageList = ImageList;

			return res;
		}
	}
}
