/*
 * Base toolstrip for sidebar selectors. It gives buttons a common setup (primary colour style,
 * image and text, 20x20 images, the strip's invert setting), colours them from the active theme,
 * and passes each button's Paint on through ItemPaint. Subclasses call SetButtonProperties and
 * SetColors when they create buttons, and call ItemsChanged after changing Items so that overflow
 * into the More menu is recomputed from MaxVisibleVerticalItems.
 */
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Common.UI.Themes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class ControlSidebarSelectorBase : ControlToolStrip
	{
		private readonly Size imageSize = new Size(20, 20);

		#region Events

		public event PaintEventHandler ItemPaint;

		#endregion
		#region Properties

		[DefaultValue(5)]
		public int MaxVisibleVerticalItems { get; set; } = 5;

		[DefaultValue(LeftRightAlignment.Left)]

		public LeftRightAlignment Alignment
		{
			get;
			set;
		}

		[DefaultValue(true)]
		public bool AllowImageInvert { get; set; } = true;

		#endregion

		#region Constructors

		public ControlSidebarSelectorBase()
		{
			if (!UIUtils.DesignMode) 
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
		}

		#endregion

		#region Protected Instance Methods

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
		}

		#endregion

		#region Event Handlers

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			// Recolours child controls that are ControlToolStripButton when the theme changes.
			foreach (Control control in Controls)
			{
				if (control is ControlToolStripButton)
					SetColors((ControlToolStripButton) control);
			}
		}

		#endregion

		#region Protected Instance Methods

		protected void SetColors(ControlToolStripButton button)
		{
			var colors = ThemeManager.Instance.GetActiveTheme(this).SidebarSelectorButtonColors;
			button.ApplyColors(colors);

			if (colors != null)
			{
				// The cast is unchecked, so the theme's selector colours must also implement
				// IButtonUnderlinedColors; only underlined buttons get these extra colours.
				var underlinedColors = (IButtonUnderlinedColors)colors;
				var underlinedButton = button as ControlToolStripUnderlinedButton;
				if (underlinedButton != null)
					underlinedButton.ApplyColors(underlinedColors);
			}
		}

		protected void SetButtonProperties(ControlToolStripButton button)
		{
			button.ColorStyle = ColorStyle.Primary;
			button.Style = ButtonDisplayStyle.ImageAndText;
			button.ImageSize = imageSize;
			button.AllowImageInvert = AllowImageInvert;

			button.Paint += Button_Paint;
		}

		protected override void CustomizeMoreButton(ControlToolStripButton moreButton)
		{
			moreButton.Margin = Padding.Empty;
			moreButton.DropDownArrowVisible = false;
			SetButtonProperties(moreButton);
			SetColors(moreButton);
		}

		#endregion

		#region Event Handlers

		private void Button_Paint(object sender, PaintEventArgs e)
		{
			if (ItemPaint != null) 
				ItemPaint(sender, e);
		}

		#endregion

		#region Protected Instance Methods

		protected void ItemsChanged()
		{
			// A negative maximum turns off overflow entirely.
			bool showMoreButton = MaxVisibleVerticalItems >= 0 && Items.Count > MaxVisibleVerticalItems;

			for (int i = Items.Count - 1; i >= 0; i--)
			{
				var item = Items[i];

				var maxVisibleCount = MaxVisibleVerticalItems;

				// With a maximum of 5 and 7 items, showMoreButton is true and indices 4 to 6 go
				// under More, which leaves four in the strip plus a slot for the More button. With
				// exactly 5 items, all five stay in the strip.
				item.Position = maxVisibleCount >= 0 && (showMoreButton ? i >= maxVisibleCount - 1 : i >= maxVisibleCount) ?
					ToolStripItemPosition.ShowUnderMore : ToolStripItemPosition.ShowInToolStrip;
			}

			PerformLayout();
		}

		#endregion
	}
}
