/*
 * Draws one contact as a chip with an avatar and online-status badge, a bubble holding the display
 * name, optional part-status and additional text, and a remove "X". OnLayout computes the
 * rectangles that OnPaint, the mouse and key handlers and the focus-ring mask all read, so hit
 * testing and drawing follow the last layout pass. The control never removes itself: clicking the
 * X or pressing Back/Delete raises NeedsRemove for the owner to act on. The scaled avatar image is
 * cached and dropped on DPI changes or matching avatar updates, then rebuilt at the next paint.
 * Avatar and IM status events trigger a repaint and are unsubscribed in Dispose.
 */
using RenriVel.Avatar;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.IM;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Controls.Automation;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Used only in mail compose form where users can add contacts
	/// </summary>
	public class ControlDisplayContact : PreferredSizeControl, Common.UI.Controls.IRoundedCornersControl
	{
		/// <summary>
		/// Unscaled gap in pixels, scaled for the current DPI at each use; it sits between the
		/// avatar, name, part status and close areas and appears twice in the preferred height.
		/// </summary>
		private const int TEXT_MARGIN = 4;

		/// <summary>
		/// Cached from Font.Height and refreshed by UpdateFontMetrics; it is the only font input to
		/// the preferred height.
		/// </summary>
		private int fontHeight;
		/// <summary>
		/// The rectangles below are rebuilt by OnLayout and used for painting, hit testing and
		/// tooltip placement.
		/// </summary>
		private Rectangle imgRect;
		private Rectangle mainRect;
		private Rectangle closeRect;
		private Rectangle textRect;
		private Rectangle partStatusTextRect;
		private Rectangle additionalTextRect;
		/// <summary>
		/// Hover flags that pick the highlight colours; they are only set from the mouse while the
		/// control is not read-only.
		/// </summary>
		private bool mouseOverClose;
		private bool mouseOverPartStatus;
		private UIAvatar avatar;
		/// <summary>
		/// Avatar rendered at the current avatar rectangle size and owned by this control; null
		/// means OnPaint will render it again.
		/// </summary>
		private Image scaledAvatar;

		#region Properties

		/// <summary>
		/// Null when the control was built from a display string instead of a contact.
		/// </summary>
		private readonly ContactItem contact;
		/// <summary>
		/// If null pointer is returned, contact doesn't exist in database
		/// </summary>
		public ContactItem Contact
		{
			get { return contact; }
		}

		/// <summary>
		/// When true, clicks and keys no longer remove the control or open the part-status menu,
		/// and OnLayout gives the close area zero size.
		/// </summary>
		private bool readOnly = false;
		/// <summary>
		/// Only displays strings
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		private bool allowRemove = true;
		/// <summary>
		/// Don't display remove option
		/// </summary>
		[DefaultValue(true)]
		public bool AllowRemove
		{
			get { return allowRemove; }
			set { allowRemove = value; }
		}

		private string partStatus = string.Empty;
		/// <summary>
		/// Displays as the part status
		/// </summary>
		[DefaultValue("")]
		public string PartStatus
		{
			get { return partStatus; }
			set
			{
				partStatus = value;
				// Layout runs again because the status width moves the end of the name rectangle.
				PerformLayout();
				Invalidate();
			}
		}

		private string additionalText = string.Empty;
		/// <summary>
		/// Displays as additional text on the right (such as trust level)
		/// </summary>
		[DefaultValue("")]
		public string AdditionalText
		{
			get { return additionalText; }
			set { additionalText = value; }
		}

		/// <summary>
		/// The contact's display name, or the mail address when that is empty; the tooltip only
		/// appears when this differs from the address.
		/// </summary>
		private readonly string displayString = string.Empty;
		internal string DisplayString
		{
			get { return displayString; }
		}

		/// <summary>
		/// When null, clicks and Space on the status do nothing and the status is never highlighted
		/// on hover.
		/// </summary>
		private ContextMenuStrip partStatusContextMenu = null;
		/// <summary>
		/// Context menu displaying part status
		/// </summary>
		[DefaultValue(null)]
		public ContextMenuStrip PartStatusContextMenu
		{
			get { return partStatusContextMenu; }
			set { partStatusContextMenu = value; }
		}

		/// <summary>
		/// Whether to display rounded corners.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowRoundedCorners
		{
			get;
			set;
		} = true;

		/// <inheritdoc/>
		[DefaultValue(0)]
		public int RoundedCornerRadius
		{
			// Zero gives square corners even when AllowRoundedCorners is true.
			get;
			set;
		}

		#endregion

		#region Events

		/// <summary>
		/// Raises when control needs to be removed
		/// </summary>
		public event System.EventHandler NeedsRemove;
		protected virtual void OnNeedsRemove(System.EventArgs e)
		{
			if (NeedsRemove != null)
			{
				NeedsRemove(this, e);
			}
		}

		#endregion

		public ControlDisplayContact()
		{
			// Double-buffered user painting; ResizeRedraw repaints the whole chip on every resize,
			// because every rectangle depends on the size.
			SetStyle(
				ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw
				| ControlStyles.UserPaint,
				true);

			this.fontHeight = Font.Height;
			// Unscaled default; UpdateFontMetrics replaces it with a DPI-scaled copy once the
			// handle exists.
			Padding = new Padding(0, 3, 0, 3);

			// Set here so both constructors get it; the AvatarUpdated subscription is only added
			// once the handle is created.
			avatarManager = Program.AvatarManager;
		}

		private readonly string mailAddress = string.Empty;
		private readonly IMManager imManager;
		private readonly AvatarManager avatarManager;

		public ControlDisplayContact(ContactItem contact, string mailAddress)
			: this()
		{
			this.mailAddress = mailAddress;
			this.contact = contact;
			// Takes the contact's avatar if one is found, otherwise a fallback built from the mail
			// address.
			this.avatar = AvatarHelper.GetAvatarWithFallback(contact, mailAddress, Program.AvatarManager);
			this.displayString = contact.Name.DisplayName;
			if (string.IsNullOrEmpty(this.displayString))
			{
				this.displayString = mailAddress;
			}

			this.imManager = IMManager.Instance;
			// Only this constructor subscribes, so imManager stays null for string-built chips,
			// which is why Dispose checks it.
			this.imManager.IMStatusChanged += this.IMManager_IMStatusChanged;
		}

		public ControlDisplayContact(string displayString, string mailAddress)
			: this()
		{
			this.mailAddress = mailAddress;
			// An empty name falls back to the address; with equal strings no address tooltip is
			// ever shown.
			if (string.IsNullOrEmpty(displayString))
			{
				displayString = mailAddress;
			}

			this.avatar = AvatarHelper.GetAvatarWithFallback(null, mailAddress, Program.AvatarManager, displayString);
			this.displayString = displayString;
		}
		#region Events

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			UpdateDpiMetrics();

			// Not subscribed in design mode; Dispose uses the same test before unsubscribing.
			if (!UIUtils.DesignMode)
			{
				this.avatarManager.AvatarUpdated += this.AvatarManager_AvatarUpdated;
			}
		}

		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				this.DisposeAvatar();

				if (this.imManager != null)
				{
					this.imManager.IMStatusChanged -= this.IMManager_IMStatusChanged;
				}

				this.toolTipAddress?.Dispose();
				
				if (!UIUtils.DesignMode)
				{
					this.avatarManager.AvatarUpdated -= this.AvatarManager_AvatarUpdated;
				}
			}
		}
		#endregion
		protected override System.Windows.Automation.Provider.IRawElementProviderSimple GetUIAutomationProvider()
		{
			return new ControlDisplayContactAutomationProvider(this);
		}

		/// <summary>
		/// Only the scaled copy is freed; the source avatar stays so OnPaint can render it again.
		/// </summary>
		private void DisposeAvatar()
		{
			if (this.scaledAvatar != null)
			{
				this.scaledAvatar.Dispose();
				this.scaledAvatar = null;
			}
		}

		private void UpdateFontMetrics()
		{
			this.fontHeight = Font.Height;
			// Cleared so layout or paint recreates the semibold font from the new Font.
			this.boldFont = null;
			this.Padding = ScaleUtils.Scale(this, new Padding(0, 3, 0, 3));
		}

		private void UpdateDpiMetrics()
		{
			this.UpdateFontMetrics();

			if (this.AutoSize)
			{
				// Width stays fixed and height is unbounded, so only the preferred height is
				// applied.
				this.Height = this.GetPreferredSize(new Size(Width, int.MaxValue)).Height;
			}
		}

		private void AvatarManager_AvatarUpdated(object sender, AvatarUpdatedEventArgs e)
		{
			// Leaves early before marshalling when there is no handle or the control is already
			// gone.
			if (!this.IsHandleCreated || this.IsDisposed)
			{
				return;
			}

			try
			{
				this.SafeInvoke(delegate
				{
					// Checked again inside the delegate because the control can be disposed before
					// the delegate runs.
					if (this.IsDisposed)
					{
						return;
					}

					// Updates that do not list this chip's address are ignored; for a match the
					// cached scaled image is dropped so the next paint rescales the new avatar.
					if (e.Emails.Contains(this.mailAddress))
					{
						this.avatar = UIAvatar.FromDownloadedAvatar(this.mailAddress, e);
						this.scaledAvatar?.Dispose();
						this.scaledAvatar = null;
						this.Invalidate();
					}
				});
			}
			catch (ObjectDisposedException)
			{
				// InvokeRequired access a disposed object?
			}
			catch (InvalidOperationException)
			{
				// Control might be disposed between the Invoke call and when BeginInvoke is actually called.
			}
		}

		/// <summary>
		/// Repaints when any of the contact's IM accounts shares the changed UIN; OnPaint then
		/// reads the status via GetHighestIMOnlineStatus. String-built chips never subscribe.
		/// </summary>
		private void IMManager_IMStatusChanged(object sender, IMContactAndStatusEventArgs e)
		{
			if (this.contact != null)
			{
				foreach (ContactIM im in this.contact.InstantMessengers)
				{
					if (im.SpecificUin == e.ContactIM.SpecificUin)
					{
						this.Invalidate();
						return;
					}
				}
			}
		}


		protected override void OnFontChanged(EventArgs e)
		{
			// Metrics are refreshed before the base handler so anything it triggers sees the new
			// font height.
			this.UpdateFontMetrics();
			base.OnFontChanged(e);
		}

		private ToolTip toolTipAddress;
		private Font boldFont;
		private ToolTipHelper toolTipHelper;

		/// <inheritdoc/>
		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			// Width 0, height = font height + vertical padding + two scaled margins; for example
			// 15 + 6 + 2×4 = 29 at 100% scale.
			return new Size(0, this.fontHeight + this.Padding.Vertical + 2 * ScaleUtils.Scale(this, TEXT_MARGIN));
		}

		/// <inheritdoc/>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			int scaledPadding = ScaleUtils.Scale(this, TEXT_MARGIN);

			// The avatar square spans the full control height at the left edge.
			this.imgRect = new Rectangle(0, 0, Height, Height);
			this.mainRect = new Rectangle(0, Padding.Top, Width, Height - Padding.Vertical);
			// The close area is a square as tall as mainRect at its right end; when hidden, a
			// zero-size rectangle at the right edge never contains the mouse and lets the text
			// reach the edge.
			this.closeRect = !this.readOnly && this.allowRemove ? new Rectangle(this.mainRect.Right - this.mainRect.Height, this.mainRect.Top, this.mainRect.Height, this.mainRect.Height) : new Rectangle(this.mainRect.Right, this.mainRect.Top, 0, 0);

			int endOfTextRect = this.closeRect.Left;
			// The name starts two margins after the avatar square.
			int startOfTextRect = this.imgRect.Right + (2 * scaledPadding);

			if (!string.IsNullOrEmpty(this.partStatus))
			{
				int statusWidth = TextRenderer.MeasureText(this.partStatus, this.Font).Width;
				// Right-aligned one margin before the close area; the name then ends where the
				// status begins.
				this.partStatusTextRect = new Rectangle(this.closeRect.Left - scaledPadding - statusWidth, this.mainRect.Top, statusWidth, this.mainRect.Height);
				endOfTextRect = this.partStatusTextRect.Left;
			}

			if (!string.IsNullOrEmpty(this.additionalText))
			{
				if (this.boldFont == null)
				{
					this.boldFont = FontCache.TryCreateSemiboldFont(this.Font);
				}

				// The smaller end wins: with start 40, a display name 100 wide and margin 4, the
				// first value is 148; with end 300 and additional text 60 wide, the second is 232,
				// so the additional text starts at 148, right after the name. On a narrow chip the
				// second value pushes it left instead.
				int trustWidth = TextRenderer.MeasureText(this.displayString, this.Font).Width;
				int nameWidth = TextRenderer.MeasureText(this.additionalText, this.boldFont).Width;

				endOfTextRect = Math.Min(startOfTextRect + trustWidth + 2 * scaledPadding, endOfTextRect - nameWidth - 2 * scaledPadding);

				this.additionalTextRect = new Rectangle(endOfTextRect, this.mainRect.Top, nameWidth, this.mainRect.Height);
			}

			// The name width takes off two more margins, leaving a gap before whatever follows it.
			this.textRect = new Rectangle(startOfTextRect, this.mainRect.Top, endOfTextRect - startOfTextRect - (2 * scaledPadding), this.mainRect.Height);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Previous hover state is kept so repaints only happen when a flag actually changes.
			bool originalmouseOverClose = this.mouseOverClose;
			bool originalmouseOverPartStatus = this.mouseOverPartStatus;
			
			if (!this.readOnly)
			{
				this.mouseOverClose = this.closeRect.Contains(e.Location);
				this.mouseOverPartStatus = this.partStatusTextRect.Contains(e.Location);

				if (originalmouseOverClose != this.mouseOverClose || originalmouseOverPartStatus != this.mouseOverPartStatus)
				{
					this.Invalidate();
				}
			}
			else
			{
				// Read-only clears both flags without repainting.
				this.mouseOverPartStatus = this.mouseOverClose = false;
			}

			// Checks if mouse is over a contact and whether to display a tooltip
			if (this.textRect.Contains(e.Location) && this.displayString != this.mailAddress)
			{
				// Displays only if there are no existing tooltip
				if (this.toolTipAddress == null)
				{
					// Created once, on the first hover over a name that differs from its address,
					// and reused afterwards.
					this.toolTipAddress = new ToolTip();
					this.toolTipHelper = new ToolTipHelper(this.toolTipAddress, this);
				}

				// Only shown while hidden, so moving inside the name does not restart it.
				if (this.toolTipHelper.State == ToolTipHelper.TimerState.Hidden)
				{
					this.toolTipHelper.Show(this.mailAddress, this.textRect.Left, this.textRect.Bottom);
				}
			}
			else
			{
				this.toolTipHelper?.Hide();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// Remove any existing tooltip
			this.toolTipHelper?.Hide();

			// Clears any hover highlight, since no further move event will arrive.
			if (mouseOverClose || mouseOverPartStatus)
			{
				this.mouseOverClose = this.mouseOverPartStatus = false;
				this.Invalidate();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Read-only chips ignore clicks; the close area is tested before the part status.
			if (this.readOnly)
			{
				return;
			}

			if (this.closeRect.Contains(e.Location))
			{
				this.OnNeedsRemove(e);
			}
			else if (this.partStatusTextRect.Contains(e.Location))
			{
				this.ShowPartStatusContextMenu();
			}
		}

		/// <inheritdoc/>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Space counts as handled only when the menu actually opened, so it passes through
			// when no menu is set.
			if (e.KeyData == Keys.Space && !this.readOnly && !string.IsNullOrEmpty(this.partStatus) && this.ShowPartStatusContextMenu())
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
			else if ((e.KeyData == Keys.Back || e.KeyData == Keys.Delete) && !this.readOnly && this.allowRemove)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				this.RemoveByKeyboard();
			}
		}

		/// <summary>
		/// Removes the control by keyboard shortcut (used by the to, cc and bcc fields).
		/// </summary>
		private void RemoveByKeyboard()
		{
			// Focus moves to the next sibling, or to the previous one when there is none, before
			// NeedsRemove is raised; wrap is off, so focus does not jump to the other end of the
			// list.
			if (Parent != null && !Parent.SelectNextControl(this, forward: true, tabStopOnly: false, nested: false, wrap: false))
			{
				Parent.SelectNextControl(this, forward: false, tabStopOnly: false, nested: false, wrap: false);
			}

			this.OnNeedsRemove(EventArgs.Empty);
		}

		private bool ShowPartStatusContextMenu()
		{
			if (this.partStatusContextMenu == null)
			{
				return false;
			}

			// Opens below the part-status text.
			this.partStatusContextMenu.Show(this, this.partStatusTextRect.X, this.partStatusTextRect.Bottom);

			// Handle closing of contextmenu
			ToolStripDropDownClosedEventHandler handler = null;
			// The handler removes itself on close, so each showing adds exactly one handler; it
			// then clears the hover highlight.
			handler = delegate
			{
				this.mouseOverPartStatus = false;
				this.partStatusContextMenu.Closed -= handler;
				this.Invalidate();
			};
			this.partStatusContextMenu.Closed += handler;
			return true;
		}

		/// <inheritdoc/>
		protected override void OnDpiChangedBeforeParent(EventArgs e)
		{
			base.OnDpiChangedBeforeParent(e);
			// The cached image was made for the old DPI and is rebuilt at the next paint.
			this.DisposeAvatar();
		}

		/// <inheritdoc/>
		protected override void OnDpiChangedAfterParent(EventArgs e)
		{
			base.OnDpiChangedAfterParent(e);
			// Padding, font height and the AutoSize height are recomputed for the new DPI.
			this.UpdateDpiMetrics();
		}

		/// <inheritdoc/>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			var avatarRect = this.GetAvatarRect();
			// Renders the avatar lazily at the avatar rectangle size and keeps it until it is
			// invalidated.
			this.scaledAvatar ??= this.avatar.GetImage(avatarRect.Size);

			var theme = ThemeManager.Instance.GetActiveTheme(this);
			Color colorDarkLine = theme.DarkLine;
			Color colorBackground = theme.TextBoxBackground;
			Color colorForeground = theme.TextBoxForeground;

			using (var darkPen = new Pen(colorDarkLine))
			using (var brush = new SolidBrush(colorBackground))
			{
				var bubbleRect = this.GetBubbleRect();

				if (this.AllowRoundedCorners && this.RoundedCornerRadius > 0)
				{
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					ExtendedGraphics.FillRoundRectangle(e.Graphics, brush, bubbleRect.X, bubbleRect.Y, bubbleRect.Width, bubbleRect.Height, this.RoundedCornerRadius, false, false, true, true);
					ExtendedGraphics.DrawRoundRectangle(e.Graphics, darkPen, bubbleRect.X, bubbleRect.Y, bubbleRect.Width, bubbleRect.Height, this.RoundedCornerRadius, false, false, true, true);
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				}
				else
				{
					e.Graphics.FillRectangle(brush, bubbleRect);
					e.Graphics.DrawRectangle(darkPen, bubbleRect);
				}

				// Offline is used when there is no contact or it has no IM accounts.
				OnlineStatus onlineStatus = OnlineStatus.Offline;
				if (this.contact != null && this.contact.InstantMessengers.Count > 0)
				{
					onlineStatus = this.contact.GetHighestIMOnlineStatus();
				}

				SizeF scaleFactor = ScaleUtils.GetScaleFactor(this);
				AvatarPaintUtils.DrawOnlineStatusWithAvatar(e.Graphics, this.scaledAvatar, onlineStatus, avatarRect, this.BackColor, scaleFactor);
			}

			// Draw the X to remove
			if (!this.readOnly && this.allowRemove)
			{
				using (var darkGrayPen = new Pen(this.mouseOverClose ? Color.Gray : Color.DarkGray, 2))
				{
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					// The X is inset by 2/7 of the close width on each side; for a width of 21 the
					// offset is 6.
					int offset = this.closeRect.Width * 2 / 7;
					e.Graphics.DrawLine(darkGrayPen, this.closeRect.Left + offset, this.closeRect.Top + offset + 1, this.closeRect.Right - offset - 2, this.closeRect.Bottom - offset - 2);
					e.Graphics.DrawLine(darkGrayPen, this.closeRect.Right - offset - 2, this.closeRect.Top + offset + 1, this.closeRect.Left + offset, this.closeRect.Bottom - offset - 2);
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				}
			}

			if (!string.IsNullOrEmpty(this.partStatus))
			{
				// Only drawn in the foreground colour while hovered and a menu exists, hinting
				// that it can be clicked.
				var color = this.mouseOverPartStatus && this.partStatusContextMenu != null
					? colorForeground
					: Color.DarkGray;

				TextRenderer.DrawText(e.Graphics, this.partStatus, this.Font, this.partStatusTextRect, color, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
			}

			if (!string.IsNullOrEmpty(this.additionalText))
			{
				// Also created here because AdditionalText can be set after the last layout
				// without laying out again.
				if (this.boldFont == null)
				{
					this.boldFont = FontCache.TryCreateSemiboldFont(this.Font);
				}

				TextRendererEx.DrawText(e.Graphics, this.additionalText, this.boldFont, this.additionalTextRect, colorForeground, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
			}

			TextRendererEx.DrawText(e.Graphics, this.displayString, this.Font, this.textRect, colorForeground, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

			// The focus rectangle surrounds the avatar and the bubble together.
			if (this.Focused && this.ShowFocusCues)
			{
				CommonPaintUtils.DrawThemedFocusRectangle(
					e.Graphics,
					this,
					Rectangle.Union(this.GetAvatarRect(), this.GetBubbleRect()));
			}
		}

		/// <inheritdoc/>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			this.Invalidate();
		}

		/// <inheritdoc/>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.Invalidate();
		}

		/// <summary>
		/// Gets avatar rectangle.
		/// </summary>
		private Rectangle GetAvatarRect()
		{
			// Shrunk by one pixel so the avatar outline stays inside the control.
			return new(this.imgRect.X, this.imgRect.Y, this.imgRect.Width - 1, this.imgRect.Height - 1);
		}

		/// <summary>
		/// Gets contact rectangle.
		/// </summary>
		private Rectangle GetBubbleRect()
		{
			// The bubble starts at the avatar's horizontal centre, so the avatar covers its left
			// end; for a height of 29, X is 14 and the width shrinks by 15, keeping the right
			// border inside the control.
			var bubbleRect = this.mainRect;
			bubbleRect.Height--;
			bubbleRect.X = this.imgRect.Width / 2;
			bubbleRect.Width -= (this.imgRect.Width / 2) + 1;
			return bubbleRect;
		}

		/// <inheritdoc/>
		protected override void WndProc(ref Message m)
		{
			// WM_PRINTCLIENT is not passed to the base; it only draws the focus-ring mask, and
			// only while focus cues are shown.
			const int WM_PRINTCLIENT = 0x0318;
			if (m.Msg == WM_PRINTCLIENT)
			{
				if (this.ShowFocusCues)
				{
					this.DrawFocusRingMask();
				}

				return;
			}

			base.WndProc(ref m);
		}

		private void DrawFocusRingMask()
		{
			// \__/
			var scaledAvatarRect = this.GetAvatarRect();
			// Inset by one pixel on the right and bottom.
			scaledAvatarRect = CommonUIUtils.Inset(scaledAvatarRect, 0, 0, 1, 1);
			CommonPaintUtils.DrawDefaultFocusRingMaskEllipse(this, scaledAvatarRect);

			// __
			// \/
			var bubbleRect = this.GetBubbleRect();
			// The mask radius is 0 when rounded corners are off.
			CommonPaintUtils.DrawDefaultFocusRingMask(
				this,
				bubbleRect,
				cornerRadius: this.AllowRoundedCorners ? this.RoundedCornerRadius : 0);
		}
	}
}
