/*
 * Shows either a stored contact or a bare mail address as an avatar, a column of single-line texts
 * whose first line is bold, and a row of contact action buttons. SetValue rebuilds textToDraw,
 * clears the cached avatar, subscribes to refresh events from the contact's folder and recomputes
 * the layout. OnPaint, OnMouseMove and GetPreferredSize all walk the same list, stacking the lines
 * at textRect.Height, so they stay aligned. When the folder reports that the shown contact
 * changed, Value is assigned again and the display is rebuilt.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application.Contact;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Avatar;
using RenriVel.Storage.Application;
using RenriVel.Storage;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls.DetailControls
{
	public class ControlSidebarContactDetails : ControlBalloonDetail
	{
		#region Constructor
		public ControlSidebarContactDetails()
		{
			InitializeComponent();
			if (!UIUtils.DesignMode)
			{
				// Both stay unset in design mode; doLayout then returns early and textRect stays
				// empty.
				avatarManager = Program.AvatarManager;
				boldFont = FontCache.CreateFont(Font, FontStyle.Bold);
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// The flag makes sure the components are disposed and Value is cleared only once, even
			// if Dispose runs again.
			if (disposing && !alreadyDisposed)
			{
				if (components != null)
				{
					components.Dispose();
				}

				Value = null;

				alreadyDisposed = true;
			}
			base.Dispose(disposing);
		}

		#region Events

		private void ContactItems_RefreshItems(object sender, Storage.ItemPropertyChangedEventArgs<ContactItem> e)
		{

			// The handler is posted to the control's thread, and contact is checked inside the
			// callback because it may change before the callback runs.
			this.SafeBeginInvoke(() =>
			{
				if (contact is null)
					return;

				foreach (ContactItem item in e.Items)
				{
					// Assigning the same contact again rebuilds the texts and avatar; the loop
					// stops at the first match.
					if (item.Equals(contact))
					{
						Value = contact;
						break;
					}
				}
			});
		}
		
		#region OnPaint
		/// <summary>
		/// The image is built once per value, at imageRect's size at that moment, and reused on
		/// every paint until SetValue disposes it.
		/// </summary>
		private System.Drawing.Image getAvatar()
		{
			// for performance (debouncing)
			if (cachedAvatar != null)
			{
				return cachedAvatar;
			}
			using (var av = AvatarHelper.GetAvatarWithFallback(contact, (Value as MailAddress)?.Address ?? (AdditionalInfo as MailAddress)?.Address, avatarManager, (Value as MailAddress)?.Name))
			{
				// The avatar object is disposed here, while the image it returned is kept in
				// cachedAvatar.
				return (cachedAvatar = av.GetImage(imageRect.Size));
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			var img = getAvatar();
			if (img != null)
			{
				AvatarPaintUtils.DrawAvatar(e.Graphics, img, imageRect);
			}

			const TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

			var textDrawRectangle = textRect;

			// Only the first line, normally the caption, is drawn in bold.
			bool boldDispplayed = true;
			foreach (string text in textToDraw)
			{
				Font font = boldDispplayed ? boldFont : Font;
				boldDispplayed = false;

				TextRendererEx.DrawText(e.Graphics, text, font, textDrawRectangle, ForeColor, flags);

				textDrawRectangle.Y += textDrawRectangle.Height;
			}
		}

		private string getFirstLine(string str)
		{
			var index = str.IndexOf('\n');
			if (index < 0) return str;

			return str.Substring(0, index);
		}
		#endregion

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			var showToolTip = false;
			const TextFormatFlags flags = TextFormatFlags.NoPrefix;

			// Only the text column, to the right of the avatar, can trigger a tooltip.
			if (e.Location.X > textRect.X)
			{
				var textDrawRectangle = textRect;

				bool boldDispplayed = true;
				foreach (string text in textToDraw)
				{
					if (textDrawRectangle.Contains(e.Location))
					{
						Font font = boldDispplayed ? boldFont : Font;
						boldDispplayed = false;

						// The text is measured with no width limit; a tooltip is shown only when
						// it is wider than its line, i.e. when the painted line ends in an
						// ellipsis.
						Size size = TextRendererEx.MeasureText(text, font, new Size(int.MaxValue, int.MaxValue), flags);

						if (size.Width > textDrawRectangle.Width)
						{
							var dialogsOwner = FindDialogsOwner();
							if (dialogsOwner != null)
							{
								showToolTip = true;

								if (toolTipHelper == null)
								{
									toolTipHelper = new ToolTipHelper(toolTip_MailAddress, dialogsOwner);
								}
								else if (toolTipHelper.State == ToolTipHelper.TimerState.Shown)
									break;

								// The tooltip sits just below the hovered line, converted into the
								// client coordinates of the dialogs owner.
								Point loc = new Point(textDrawRectangle.X, textDrawRectangle.Bottom);
								Point convertedLocation = dialogsOwner.PointToClient(this.PointToScreen(loc));
								toolTipHelper.Show(text, convertedLocation.X, convertedLocation.Y);
								break;
							}
						}
					}
					textDrawRectangle.Y += textDrawRectangle.Height;
				}
			}

			if (!showToolTip && toolTipHelper != null)
				toolTipHelper.Hide();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			toolTipHelper?.Hide();
		}
		#endregion

		#region GetPreferredSize
		public override Size GetPreferredSize(Size proposedSize)
		{
			// Example: buttons 30, vertical padding 10, avatar 48 and four lines of 21 give 30 +
			// 10 + max(48, 84) = 124.
			return new Size(Common.UI.ScaleUtils.Scale(this, 300),
						contactDetailsButtons.Height
						+ Padding.Vertical
						+ Math.Max(imageRect.Height, textToDraw.Count * textRect.Height));
		}
		#endregion

		#region OnFontChanged
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			boldFont = FontCache.CreateFont(Font, FontStyle.Bold);
		}
		#endregion

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			doLayout();
		}

		private void doLayout()
		{
			// The avatar sits at the top-left corner inside the padding, at the scaled standard
			// avatar size.
			imageRect = new Rectangle(new Point(Padding.Left, Padding.Top), 
				Common.UI.ScaleUtils.Scale(this, AvatarHelper.StandardAvatarSize));

			if (boldFont == null)
				return;

			if (imageRect.IsEmpty)
			{
				textRect = new Rectangle(new Point(Padding.Left, Padding.Top),
					new Size(Width - Padding.Horizontal - Padding.Horizontal, (int)(1.4 * this.boldFont.Height)));
			}
			else
			{
				// The text column starts 8 pixels to the right of the avatar, and each line is 1.4
				// times the bold font height.
				textRect = new Rectangle(new Point(imageRect.Right + 8, Padding.Top),
				new Size(Width - imageRect.Right - 8 - Padding.Horizontal, (int)(1.4 * this.boldFont.Height)));
			}
		}

		#region Private constructors

		#region InitializeComponent

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarContactDetails));
			this.contactDetailsButtons = new RenriVel.UI.Controls.RightSpine.ContactDetailsButtons();
			this.toolTip_MailAddress = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// contactDetailsButtons
			// 
			this.contactDetailsButtons.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.contactDetailsButtons, "contactDetailsButtons");
			this.contactDetailsButtons.Name = "contactDetailsButtons";
			this.Controls.Add(this.contactDetailsButtons);
			// 
			// ControlSidebarContactDetails
			// 
			this.Name = "ControlSidebarContactDetails";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		System.ComponentModel.IContainer components;
		private RenriVel.UI.Controls.RightSpine.ContactDetailsButtons contactDetailsButtons;
		private System.Windows.Forms.ToolTip toolTip_MailAddress;
		#endregion
		#endregion

		#region Private variables

		private readonly List<string> textToDraw = new List<string>();
		private Rectangle imageRect = new Rectangle();
		private Rectangle textRect = new Rectangle();
		private ContactItem contact;
		private Folder contactFolder;
		private Font boldFont;
		private bool alreadyDisposed;
		private System.Drawing.Image cachedAvatar;
		private ToolTipHelper toolTipHelper;
		private readonly DesktopAvatarManager avatarManager;
		#endregion

		public override void SetValue(object value)
		{
			// Unsubscribes from and deactivates the previous folder's contact list before the new
			// value is taken.
			if (contactFolder != null)
			{
				contactFolder.ContactItems.Deactivate(false);
				contactFolder.ContactItems.RefreshItems -= ContactItems_RefreshItems;
				contactFolder = null;
			}

			// Any value that is not a ContactItem leaves contact null, so a mail address takes the
			// branch further down.
			contact = value as ContactItem;

			// Disposing and clearing the cached image makes getAvatar load the avatar for the new
			// value.
			cachedAvatar?.Dispose();
			cachedAvatar = null;

			textToDraw.Clear();

			if (contact != null)
			{
				if ((contactFolder = contact.Folder) != null)
				{
					contactFolder.ContactItems.RefreshItems += ContactItems_RefreshItems;

					contactFolder.ContactItems.Activate(false);
				}

				string caption = getFirstLine(contact.Caption);
				textToDraw.Add(caption);

				// Distribution lists show a group label instead of the name, address and phone
				// lines.
				if (contact.Type == ContactType.DistributionList)
				{
					textToDraw.Add(Controls_base.Group);
				}
				else
				{
					string name = getFirstLine(contact.Name.DisplayName);
					// The display name is skipped when it is empty or repeats the caption.
					if (!string.IsNullOrEmpty(name) && caption != name)
						textToDraw.Add(name);

					// A mail address passed in AdditionalInfo is shown in place of the contact's
					// primary email.
					if (AdditionalInfo is MailAddress)
						textToDraw.Add(((MailAddress)AdditionalInfo).Address);
					else
					{
						if (contact.PrimaryEmail != null)
							textToDraw.Add(contact.PrimaryEmail.Email.Address);
					}

					// Phones are sorted by ascending Preference, and the loop adds only the first
					// one.
					var phones = new List<ContactTelephone>(contact.Telephones.OrderBy(p => p.Preference));

					if (phones.Count > 0)
					{
						foreach (var phone in phones)
						{
							textToDraw.Add(phone.Telephone);
							break;
						}
					}

					if (!string.IsNullOrEmpty(contact.Organization))
						textToDraw.Add(getFirstLine(contact.Organization));

					if (!string.IsNullOrEmpty(contact.Title))
						textToDraw.Add(getFirstLine(contact.Title));
				}

				// The account line appears only when AdditionalInfo is boolean true and the
				// contact has an account id.
				if (AdditionalInfo is bool && ((bool)AdditionalInfo) && contact is object &&
					!string.IsNullOrEmpty(contact.AccountId))
					textToDraw.Add($"{UI_base.Account}: {contact.GetAccountName()}");

				if (AdditionalInfo is MailAddress)
				{
					contactDetailsButtons.SetContactWithMailAddress(contact, (MailAddress)AdditionalInfo);
				}
				else
				{
					contactDetailsButtons.SetContact(contact);
				}
			}
			else if (value is MailAddress)
			{
				// For a bare address, the name is shown when present and the address unless it
				// equals the Invalid placeholder's address.
				var mailAddress = (MailAddress)value;
				if (!string.IsNullOrEmpty(mailAddress.Name))
					textToDraw.Add(mailAddress.Name);

				if (mailAddress.Address != MailAddress.Invalid.Address)
					textToDraw.Add(mailAddress.Address);

				contactDetailsButtons.SetMailAddress(mailAddress);
			}

			// Layout is recomputed here because textRect and imageRect must be current before the
			// next paint and size query.
			doLayout();
			Invalidate();

			base.SetValue(value);
		}
	}
}
