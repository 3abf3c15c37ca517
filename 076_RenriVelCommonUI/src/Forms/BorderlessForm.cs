using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Profiles;
using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI.Forms
{
	/// <summary>
	/// Themed form with an own caption band. The band (title, additional caption buttons, header
	/// colours) is drawn in the client area when the form has no system border; with a border the
	/// system caption is kept. Applies the active theme and touch sizing to all its controls.
	/// </summary>
	public class BorderlessForm : BaseForm
	{
		#region CaptionButtonInfo
		/// <summary>
		/// A button shown in the caption band next to the title.
		/// </summary>
		public class CaptionButtonInfo
		{
			private bool visible = true;
			private bool isChecked;
			private RenriVel.Common.UI.ImageList.ImageList imageList;

			internal BorderlessForm Owner { get; set; }

			public string Tag { get; set; }
			public string ToolTipCaption { get; set; }
			public Rectangle ButtonRect { get; internal set; }

			public RenriVel.Common.UI.ImageList.ImageList ImageList
			{
				get { return imageList; }
				set { imageList = value; Owner?.invalidateCaption(); }
			}

			public bool Checked
			{
				get { return isChecked; }
				set { isChecked = value; Owner?.invalidateCaption(); }
			}

			public bool Visible
			{
				get { return visible; }
				set { visible = value; Owner?.PerformLayout(); Owner?.invalidateCaption(); }
			}

			public event EventHandler Click;

			internal void PerformClick()
			{
				Click?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Keeps the buttons' owner set so changes repaint the caption.
		/// </summary>
		public class CaptionButtonCollection : System.Collections.ObjectModel.Collection<CaptionButtonInfo>
		{
			private readonly BorderlessForm owner;

			internal CaptionButtonCollection(BorderlessForm owner)
			{
				this.owner = owner;
			}

			protected override void InsertItem(int index, CaptionButtonInfo item)
			{
				item.Owner = owner;
				base.InsertItem(index, item);
				owner.PerformLayout();
				owner.invalidateCaption();
			}

			protected override void SetItem(int index, CaptionButtonInfo item)
			{
				item.Owner = owner;
				base.SetItem(index, item);
				owner.invalidateCaption();
			}

			protected override void RemoveItem(int index)
			{
				this[index].Owner = null;
				base.RemoveItem(index);
				owner.PerformLayout();
				owner.invalidateCaption();
			}

			protected override void ClearItems()
			{
				foreach (CaptionButtonInfo item in this)
					item.Owner = null;
				base.ClearItems();
				owner.invalidateCaption();
			}
		}
		#endregion

		#region DrawCaptionEventArgs
		/// <summary>
		/// Passed to <see cref="OnDrawCaption"/>; setting Handled stops the default caption drawing.
		/// </summary>
		public class DrawCaptionEventArgs : EventArgs
		{
			public DrawCaptionEventArgs(Graphics graphics, Rectangle bounds)
			{
				Graphics = graphics;
				Bounds = bounds;
			}

			public Graphics Graphics { get; }
			public Rectangle Bounds { get; }
			public bool Handled { get; set; }
		}
		#endregion

		#region WindowStateChangingEventArgs
		/// <summary>
		/// Raised before the window state changes; Cancel keeps the current state.
		/// </summary>
		public class WindowStateChangingEventArgs : CancelEventArgs
		{
			public WindowStateChangingEventArgs(FormWindowState oldState, FormWindowState newState)
			{
				OldState = oldState;
				NewState = newState;
			}

			public FormWindowState OldState { get; }
			public FormWindowState NewState { get; }
		}
		#endregion

		private const int captionButtonWidth = 40;

		private readonly CaptionButtonCollection additionalButtons;
		private readonly ToolTip captionToolTip = new ToolTip();
		private CaptionButtonInfo hotButton;
		private CaptionButtonInfo pressedButton;
		private SystemButton? hotSystemButton;
		private SystemButton? pressedSystemButton;
		private Point dragStart;
		private bool dragging;
		private FormWindowState lastWindowState;
		private StartupProfile profile;

		public BorderlessForm()
		{
			additionalButtons = new CaptionButtonCollection(this);
			lastWindowState = WindowState;
			DrawBorder = true;
			AllowCaptionMouseEvents = true;
			ActiveHeaderColor = SystemColors.ActiveCaption;
			InactiveHeaderColor = SystemColors.InactiveCaption;
			ActiveHeaderForeColor = SystemColors.ActiveCaptionText;
			InactiveHeaderForeColor = SystemColors.InactiveCaptionText;
			DarkButtonColor = Color.FromArgb(64, 64, 64);
			LightButtonColor = Color.White;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}

		#region Properties
		/// <summary>Buttons drawn in the caption band besides the title.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CaptionButtonCollection AdditionalButtons
		{
			get { return additionalButtons; }
		}

		/// <summary>When false, the caption band ignores the mouse (no clicks, no dragging).</summary>
		[DefaultValue(true)]
		public bool AllowCaptionMouseEvents { get; set; }

		/// <summary>Draws a one pixel frame around a form without system border.</summary>
		[DefaultValue(true)]
		public bool DrawBorder { get; set; }

		/// <summary>When true, the active theme is not applied to the form's controls.</summary>
		[DefaultValue(false)]
		public bool IgnoreTheme { get; set; }

		/// <summary>Tool strip shown in the caption; it gets the header colours.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControlToolStrip CaptionToolStrip { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color ActiveHeaderColor { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color InactiveHeaderColor { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color ActiveHeaderForeColor { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color InactiveHeaderForeColor { get; set; }

		/// <summary>Caption button background under the mouse; null uses the theme's.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color? MouseOverColor { get; set; }

		/// <summary>Caption button background while pressed; null uses the theme's.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color? MousePressColor { get; set; }

		/// <summary>Background of a checked caption button; null uses the theme's.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color? CheckedColor { get; set; }

		/// <summary>Button glyph colour on light headers.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color DarkButtonColor { get; set; }

		/// <summary>Button glyph colour on dark headers.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color LightButtonColor { get; set; }

		/// <summary>Icon shown in the caption on dark headers; null uses <see cref="Form.Icon"/>.</summary>
		[DefaultValue(null)]
		public Icon IconLight { get; set; }

		/// <summary>Icon shown in the caption instead of the form icon; null uses the form icon.</summary>
		[DefaultValue(null)]
		public Icon TitlebarIcon { get; set; }

		/// <summary>On dark headers without <see cref="IconLight"/>, the icon is drawn inverted.</summary>
		[DefaultValue(true)]
		public bool AllowIconInvert { get; set; } = true;

		/// <summary>Shows the close button in the caption band.</summary>
		[DefaultValue(true)]
		public bool ShowCloseButton { get; set; } = true;

		/// <summary>Draws a line between the caption band and the form's contents.</summary>
		[DefaultValue(true)]
		public bool DrawHorizontalLine { get; set; } = true;

		/// <summary>Alignment of the title in the caption band.</summary>
		[DefaultValue(HorizontalAlignment.Center)]
		public HorizontalAlignment TextAlignment { get; set; } = HorizontalAlignment.Center;

		/// <summary>The profile whose colours the header shows.</summary>
		protected StartupProfile Profile
		{
			get { return profile; }
		}

		/// <summary>Height of the caption band drawn in the client area (0 with a system border).</summary>
		protected int CaptionHeight
		{
			get { return requestedHeaderHeight ?? (FormBorderStyle == FormBorderStyle.None ? SystemInformation.CaptionHeight + 4 : 0); }
		}

		/// <summary>A header height a form asks for in place of the one its border style gives.</summary>
		protected int? requestedHeaderHeight;

		/// <summary>Width in pixels of the window frame on each side of the client area.</summary>
		protected int getCurrentBorderSize() => (Width - ClientSize.Width) / 2;

		/// <summary>Height of the header band at the top of the client area; see <see cref="CaptionHeight"/>.</summary>
		public int HeaderHeight => CaptionHeight;
		#endregion

		public event EventHandler<WindowStateChangingEventArgs> WindowStateChanging;

		/// <summary>
		/// Makes the given buttons as wide as the widest of them.
		/// </summary>
		public static void EqualizeButtonWidths(params ControlButton[] buttons)
		{
			int width = 0;
			foreach (ControlButton button in buttons)
				width = Math.Max(width, Math.Max(button.Width, button.GetPreferredSize(Size.Empty).Width));

			foreach (ControlButton button in buttons)
				button.Width = width;
		}

		/// <summary>
		/// Shows the form again in normal state if it was minimized and brings it to front.
		/// </summary>
		public void Restore()
		{
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
			if (!Visible)
				Show();
			Activate();
		}

		/// <summary>
		/// Shows the form if it is hidden and brings it to front.
		/// </summary>
		public void ShowIfNotVisible()
		{
			if (!Visible)
				Show();
			Restore();
		}

		#region Theme and touch
		protected override void OnLoad(EventArgs e)
		{
			if (!CommonUIUtils.DesignMode)
			{
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
				CommonTouchManager.TouchInputEnabledChanged += CommonTouchManager_TouchInputEnabledChanged;

				if (ThemeManager.Instance.ProfilesProvider != null)
				{
					ThemeManager.Instance.ProfilesProvider.CurrentProfileChanged += ProfilesProvider_CurrentProfileChanged;
					SetProfile(ThemeManager.Instance.ProfilesProvider.CurrentProfile);
				}

				setTheme(ThemeManager.Instance.GetActiveTheme(this));
				setTouch(this);
				setButtonToolTips();
			}

			base.OnLoad(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
				CommonTouchManager.TouchInputEnabledChanged -= CommonTouchManager_TouchInputEnabledChanged;
				if (ThemeManager.Instance.ProfilesProvider != null)
					ThemeManager.Instance.ProfilesProvider.CurrentProfileChanged -= ProfilesProvider_CurrentProfileChanged;
				captionToolTip.Dispose();
			}
			base.Dispose(disposing);
		}

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			setTheme(ThemeManager.Instance.GetActiveTheme(this));
			Invalidate(true);
		}

		private void CommonTouchManager_TouchInputEnabledChanged(object sender, EventArgs e)
		{
			setTouch(this);
			PerformLayout();
		}

		private void ProfilesProvider_CurrentProfileChanged(object sender, IProfilesProvider.StartupProfileEventArgs e)
		{
			SetProfile(e.Profile);
			ApplyHeaderColors(ThemeManager.Instance.GetActiveTheme(this));
			invalidateCaption();
		}

		/// <summary>
		/// Applies the theme to the form, its header and every control it holds.
		/// </summary>
		protected virtual void setTheme(IColorTheme theme)
		{
			BackColor = theme.FormBackground;
			ForeColor = theme.FormForeground;
			ApplyHeaderColors(theme);
			applyThemeRecursive(this, theme);
			invalidateCaption();
		}

		private void applyThemeRecursive(Control control, IColorTheme theme)
		{
			foreach (Control child in control.Controls)
			{
				setThemeForControl(child, theme);
				applyThemeRecursive(child, theme);
			}
		}

		/// <summary>
		/// Applies the theme to the children of a control added after the form was themed.
		/// </summary>
		protected void setThemeForChildControl(Control control, IColorTheme theme) => applyThemeRecursive(control, theme);

		/// <summary>
		/// Applies the theme to one control (children are visited by the caller).
		/// </summary>
		protected virtual void setThemeForControl(Control control, IColorTheme theme)
		{
			if (IgnoreTheme || control is Controls.ControlWaiting { IgnoreTheme: true })
				return;
			control.BackColor = theme.FormBackground;
			control.ForeColor = theme.FormForeground;
		}

		private void setTouch(Control control)
		{
			setTouchForControl(control);
			foreach (Control child in control.Controls)
				setTouch(child);
		}

		/// <summary>
		/// Applies touch sizing to one control (children are visited by the caller).
		/// </summary>
		protected virtual void setTouchForControl(Control control)
		{
			CommonTouchManager.SetTouchForControl(control);
		}

		/// <summary>
		/// Sets the profile whose colours the header shows.
		/// </summary>
		protected virtual void SetProfile(StartupProfile profile)
		{
			this.profile = profile;
		}

		/// <summary>
		/// Sets the caption band colours from the theme.
		/// </summary>
		protected virtual void ApplyHeaderColors(IColorTheme theme)
		{
			ActiveHeaderColor = theme.FormHeaderActive;
			InactiveHeaderColor = theme.FormHeader;
			ActiveHeaderForeColor = theme.FormHeaderActiveForeground;
			InactiveHeaderForeColor = theme.FormHeaderForeground;
			MouseOverColor = null;
			MousePressColor = null;
			CheckedColor = null;
		}

		/// <summary>
		/// Sets the tool tips of the caption buttons (called again when the UI language changes).
		/// </summary>
		protected virtual void setButtonToolTips()
		{
			captionToolTip.RemoveAll();
			hotButton = null;
		}
		#endregion

		#region Caption band
		protected override void OnLayout(LayoutEventArgs levent)
		{
			layoutCaptionButtons();
			base.OnLayout(levent);
		}

		private void layoutCaptionButtons()
		{
			int height = CaptionHeight;
			int right = ClientSize.Width - systemButtonCount() * captionButtonWidth;
			foreach (CaptionButtonInfo button in additionalButtons)
			{
				if (!button.Visible)
				{
					button.ButtonRect = Rectangle.Empty;
					continue;
				}
				right -= captionButtonWidth;
				button.ButtonRect = new Rectangle(right, 0, captionButtonWidth, height > 0 ? height : SystemInformation.CaptionHeight);
			}
		}

		private enum SystemButton { Close, Maximize, Minimize }

		/// <summary>
		/// Close, maximize and minimize are drawn in the band (right to left) when the form has no
		/// system border.
		/// </summary>
		private int systemButtonCount()
		{
			if (CaptionHeight == 0 || !ControlBox)
				return 0;
			int count = ShowCloseButton ? 1 : 0;
			if (MaximizeBox || MinimizeBox)
				count += 2;
			return count;
		}

		private Rectangle systemButtonRect(SystemButton button)
		{
			int index = (int)button - (ShowCloseButton ? 0 : 1);
			return new Rectangle(ClientSize.Width - (index + 1) * captionButtonWidth, 0, captionButtonWidth, CaptionHeight);
		}

		private SystemButton? systemButtonAt(Point point)
		{
			int count = systemButtonCount();
			if (count == 0 || point.Y >= CaptionHeight)
				return null;
			foreach (SystemButton button in new[] { SystemButton.Close, SystemButton.Maximize, SystemButton.Minimize })
			{
				if (button == SystemButton.Close && !ShowCloseButton)
					continue;
				if (button != SystemButton.Close && !(MaximizeBox || MinimizeBox))
					continue;
				if (systemButtonRect(button).Contains(point))
					return button;
			}
			return null;
		}

		private void performSystemButton(SystemButton button)
		{
			switch (button)
			{
				case SystemButton.Close:
					Close();
					break;
				case SystemButton.Maximize:
					if (MaximizeBox)
						WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
					break;
				case SystemButton.Minimize:
					if (MinimizeBox)
						WindowState = FormWindowState.Minimized;
					break;
			}
		}

		private void drawIcon(Graphics graphics, Rectangle bounds, bool darkHeader)
		{
			Icon icon = TitlebarIcon ?? (darkHeader && IconLight != null ? IconLight : Icon);
			if (!ShowIcon || icon == null)
				return;

			int size = Math.Min(bounds.Height - 4, (int)(16 * ScaleFactor.Height));
			Rectangle iconRect = new Rectangle(bounds.Left + 6, bounds.Top + (bounds.Height - size) / 2, size, size);
			using (Bitmap bitmap = new Icon(icon, size, size).ToBitmap())
			{
				if (darkHeader && IconLight == null && TitlebarIcon == null && AllowIconInvert)
				{
					var matrix = new System.Drawing.Imaging.ColorMatrix(new[]
					{
						new float[] { -1, 0, 0, 0, 0 },
						new float[] { 0, -1, 0, 0, 0 },
						new float[] { 0, 0, -1, 0, 0 },
						new float[] { 0, 0, 0, 1, 0 },
						new float[] { 1, 1, 1, 0, 1 }
					});
					using (var attributes = new System.Drawing.Imaging.ImageAttributes())
					{
						attributes.SetColorMatrix(matrix);
						graphics.DrawImage(bitmap, iconRect, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
					}
				}
				else
				{
					graphics.DrawImage(bitmap, iconRect);
				}
			}
		}

		internal void invalidateCaption()
		{
			if (CaptionHeight > 0)
				Invalidate(new Rectangle(0, 0, ClientSize.Width, CaptionHeight));
		}

		/// <summary>
		/// Draws the caption band; a handler that sets Handled replaces the default drawing.
		/// </summary>
		protected virtual void OnDrawCaption(DrawCaptionEventArgs args)
		{
			if (args.Handled)
				return;

			bool active = ContainsFocus && ActiveHeaderColor.A > 0;
			Color back = active ? ActiveHeaderColor : InactiveHeaderColor;
			Color fore = active ? ActiveHeaderForeColor : InactiveHeaderForeColor;

			if (back.A > 0)
			{
				using (SolidBrush brush = new SolidBrush(back))
					args.Graphics.FillRectangle(brush, args.Bounds);
			}

			int textRight = args.Bounds.Right;
			foreach (CaptionButtonInfo button in additionalButtons)
			{
				if (!button.Visible || button.ButtonRect.IsEmpty)
					continue;
				textRight = Math.Min(textRight, button.ButtonRect.Left);

				Color? buttonBack = button == pressedButton ? MousePressColor ?? ControlPaint.Dark(back)
					: button == hotButton ? MouseOverColor ?? ControlPaint.Light(back)
					: button.Checked ? CheckedColor ?? ControlPaint.LightLight(back)
					: (Color?)null;
				if (buttonBack.HasValue)
				{
					using (SolidBrush brush = new SolidBrush(buttonBack.Value))
						args.Graphics.FillRectangle(brush, button.ButtonRect);
				}

				if (button.ImageList != null)
				{
					int size = Math.Min(16 * (int)Math.Round(ScaleFactor.Width), button.ButtonRect.Height);
					Image image = button.ImageList.GetSuitableImageForSize(new Size(size, size), false);
					if (image != null)
					{
						args.Graphics.DrawImage(image, new Rectangle(button.ButtonRect.Left + (button.ButtonRect.Width - size) / 2,
							button.ButtonRect.Top + (button.ButtonRect.Height - size) / 2, size, size));
					}
				}
			}

			if (systemButtonCount() > 0)
			{
				textRight = Math.Min(textRight, ClientSize.Width - systemButtonCount() * captionButtonWidth);
				foreach (SystemButton button in new[] { SystemButton.Close, SystemButton.Maximize, SystemButton.Minimize })
				{
					if (button == SystemButton.Close ? !ShowCloseButton : !(MaximizeBox || MinimizeBox))
						continue;
					Rectangle rect = systemButtonRect(button);
					if (button == hotSystemButton)
					{
						using (SolidBrush brush = new SolidBrush(button == SystemButton.Close ? Color.FromArgb(232, 17, 35) : MouseOverColor ?? ControlPaint.Light(back)))
							args.Graphics.FillRectangle(brush, rect);
					}
					string glyph = button == SystemButton.Close ? "\u2715" : button == SystemButton.Maximize ? (WindowState == FormWindowState.Maximized ? "\u2750" : "\u25A1") : "\u2013";
					Color glyphColor = (button == SystemButton.Maximize && !MaximizeBox) || (button == SystemButton.Minimize && !MinimizeBox)
						? Color.FromArgb(128, fore) : fore;
					TextRenderer.DrawText(args.Graphics, glyph, SystemFonts.CaptionFont, rect, glyphColor,
						TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				}
			}

			bool darkHeader = back.A > 0 && back.GetBrightness() < 0.5f;
			drawIcon(args.Graphics, args.Bounds, darkHeader);

			int textLeft = args.Bounds.Left + (ShowIcon && (TitlebarIcon ?? Icon) != null ? 10 + (int)(16 * ScaleFactor.Width) : 8);
			Rectangle textBounds = new Rectangle(textLeft, args.Bounds.Top, Math.Max(0, textRight - textLeft), args.Bounds.Height);
			TextFormatFlags alignment = TextAlignment == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter
				: TextAlignment == HorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left;
			TextRenderer.DrawText(args.Graphics, Text, SystemFonts.CaptionFont, textBounds, fore,
				TextFormatFlags.VerticalCenter | alignment | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);

			if (DrawHorizontalLine)
			{
				using (Pen pen = new Pen(ControlPaint.Dark(back)))
					args.Graphics.DrawLine(pen, args.Bounds.Left, args.Bounds.Bottom - 1, args.Bounds.Right, args.Bounds.Bottom - 1);
			}
		}

		/// <summary>
		/// Draws the form's own border (when it has no system border) over what was painted in
		/// <paramref name="clipRectangle"/>, in the active or the inactive header colour.
		/// </summary>
		protected void drawNonClient(Graphics graphics, Rectangle clipRectangle, bool active)
		{
			if (DrawBorder && FormBorderStyle == FormBorderStyle.None && clipRectangle.Width > 0 && clipRectangle.Height > 0)
			{
				using (Pen pen = new Pen(active ? ActiveHeaderColor : InactiveHeaderColor))
					graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			int height = CaptionHeight;
			if (height > 0)
				OnDrawCaption(new DrawCaptionEventArgs(e.Graphics, new Rectangle(0, 0, ClientSize.Width, height)));

			if (DrawBorder && FormBorderStyle == FormBorderStyle.None)
			{
				using (Pen pen = new Pen(ContainsFocus ? ActiveHeaderColor : InactiveHeaderColor))
					e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			invalidateCaption();
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			invalidateCaption();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			invalidateCaption();
		}

		private CaptionButtonInfo buttonAt(Point point)
		{
			foreach (CaptionButtonInfo button in additionalButtons)
			{
				if (button.Visible && button.ButtonRect.Contains(point))
					return button;
			}
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!AllowCaptionMouseEvents || e.Button != MouseButtons.Left || e.Y >= CaptionHeight)
				return;

			pressedSystemButton = systemButtonAt(e.Location);
			pressedButton = pressedSystemButton == null ? buttonAt(e.Location) : null;
			if (pressedButton == null && pressedSystemButton == null && WindowState == FormWindowState.Normal)
			{
				dragging = true;
				dragStart = e.Location;
			}
			invalidateCaption();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragging)
			{
				Location = new Point(Location.X + e.X - dragStart.X, Location.Y + e.Y - dragStart.Y);
				return;
			}
			if (!AllowCaptionMouseEvents)
				return;

			SystemButton? systemButton = systemButtonAt(e.Location);
			if (systemButton != hotSystemButton)
			{
				hotSystemButton = systemButton;
				invalidateCaption();
			}

			CaptionButtonInfo button = e.Y < CaptionHeight ? buttonAt(e.Location) : null;
			if (button != hotButton)
			{
				hotButton = button;
				if (button != null && !string.IsNullOrEmpty(button.ToolTipCaption))
					captionToolTip.Show(button.ToolTipCaption, this, button.ButtonRect.Left, button.ButtonRect.Bottom);
				else
					captionToolTip.Hide(this);
				invalidateCaption();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragging = false;
			SystemButton? pressedSystem = pressedSystemButton;
			pressedSystemButton = null;
			if (pressedSystem != null && systemButtonAt(e.Location) == pressedSystem)
			{
				performSystemButton(pressedSystem.Value);
				return;
			}
			CaptionButtonInfo pressed = pressedButton;
			pressedButton = null;
			if (pressed != null)
			{
				invalidateCaption();
				if (pressed.ButtonRect.Contains(e.Location))
					pressed.PerformClick();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			hotSystemButton = null;
			if (hotButton != null)
			{
				hotButton = null;
				captionToolTip.Hide(this);
				invalidateCaption();
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (AllowCaptionMouseEvents && MaximizeBox && e.Y < CaptionHeight && buttonAt(e.Location) == null && systemButtonAt(e.Location) == null)
				WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
		}
		#endregion

		#region Window state
		protected override void OnResize(EventArgs e)
		{
			if (WindowState != lastWindowState)
			{
				WindowStateChangingEventArgs args = new WindowStateChangingEventArgs(lastWindowState, WindowState);
				WindowStateChanging?.Invoke(this, args);
				if (args.Cancel)
				{
					WindowState = lastWindowState;
					return;
				}
				lastWindowState = WindowState;
			}
			base.OnResize(e);
		}
		#endregion
	}
}
