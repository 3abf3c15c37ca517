/*
 * Balloon that shows either a contact or a bare mail address as an avatar beside stacked text
 * lines, with action buttons below. SetValue rebuilds the list of lines, hooks the contact's
 * folder for refresh notifications and resizes the form to fit. OnLayout sets the avatar and row
 * rectangles that SetValue's height calculation and OnPaint depend on. OnPaint draws the first
 * line in bold and each later line one row lower. The avatar is looked up on the first paint and
 * cached until the next SetValue.
 */
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.BalloonDetail;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.Contact;
using RenriVel.Avatar;
using RenriVel.Common.UI;
using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Contact.Data;
using RenriVel.Mail;
using RenriVel.Resources.UI;

namespace RenriVel.UI.Forms.BalloonForms
{
	public class FormSidebarContactDetails : FormBalloonDetail
	{
		private Rectangle imageRect;
		private Rectangle textRect;
		/// <summary>
		/// Lines painted from top to bottom, rebuilt on every SetValue.
		/// </summary>
		private List<string> textToDraw = new List<string>();
		ContactItem contact;
		Folder contactFolder;
		Font boldFont;
		bool alreadyDisposed = false;
		/// <summary>
		/// Prepared avatar for the current value, disposed and cleared whenever the value changes.
		/// </summary>
		private Image cachedAvatar;
		private Image emptyAvatar;
		private DesktopAvatarManager avatarManager;
		private RenriVel.UI.Controls.ContactDetailsButtons contactDetailsButtons;
		private IContainer components = null;

		public FormSidebarContactDetails()
		{
			boldFont = FontCache.CreateFont(Font, FontStyle.Bold);
			InitializeComponent();
			ClientSize = new Size(
				DisplaySettingsManager.Instance.Scale(ClientSize.Width),
				DisplaySettingsManager.Instance.Scale(ClientSize.Height));
			FormAlignment = BalloonAlignment.Left;

			avatarManager = Program.AvatarManager;

			// The resource image is disposed once a copy scaled to the standard avatar size has
			// been prepared from it.
			using (var img = RenriVel.Properties.Resources.user_gray)
				emptyAvatar = AvatarPaintUtils.PrepareAvatarImage(img, AvatarHelper.ScaledStandardAvatarDimension);
		}

		protected override void Dispose(bool disposing)
		{
			// alreadyDisposed stops a second Dispose call from releasing the placeholder and the
			// components again.
			if (disposing && !alreadyDisposed)
			{
				if (components != null)
					components.Dispose();

				Value = null;
				emptyAvatar?.Dispose();

				alreadyDisposed = true;
			}
			base.Dispose(disposing);
		}

		private void ContactItems_RefreshItems(object sender, ItemPropertyChangedEventArgs<ContactItem> e)
		{
			this.SafeBeginInvoke(new MethodInvoker(() =>
			{
				if (contact == null)
					return;

				// Value is reassigned only when the refreshed batch holds the contact being shown,
				// and the loop stops at the first match.
				foreach (var item in e.Items)
				{
					if (item.Equals(contact))
					{
						Value = contact;
						break;
					}
				}
			}));
		}

		private Image getAvatar()
		{
			if (cachedAvatar != null)
				return cachedAvatar;

			// Address and name are passed only when Value is a MailAddress; otherwise both are
			// null and the lookup depends on contact.
			using (var img = AvatarHelper.GetAvatarWithFallback(contact, (Value as MailAddress)?.Address, avatarManager, (Value as MailAddress)?.Name))
			{
				if (img != null)
				{
					cachedAvatar = AvatarPaintUtils.PrepareAvatarImage(img.Image, AvatarHelper.ScaledStandardAvatarDimension);
					return cachedAvatar;
				}
			}
			// The placeholder is not cached, so a later paint tries the lookup again.
			return emptyAvatar;
		}

		private string getFirstLine(string str)
		{
			int pos;

			// Example: "Ann", newline, "Lee" gives "Ann"; text with no newline comes back whole.
			if ((pos = str.IndexOf('\n')) < 0)
				return str;

			return str.Substring(0, pos);
		}

		public override bool SetValue(object value)
		{
			// The old folder is deactivated and unsubscribed before any new one is hooked, so its
			// refresh events stop reaching this balloon.
			if (contactFolder != null)
			{
				contactFolder.ContactItems.Deactivate();
				contactFolder.ContactItems.RefreshItems -= ContactItems_RefreshItems;
				contactFolder = null;
			}

			contact = value as ContactItem;

			if (cachedAvatar != null)
				cachedAvatar.Dispose();

			cachedAvatar = null;
			textToDraw.Clear();

			if (contact != null)
			{
				if ((contactFolder = contact.Folder) != null)
				{
					contactFolder.ContactItems.RefreshItems += ContactItems_RefreshItems;
					contactFolder.ContactItems.Activate();
				}

				var name = getFirstLine(contact.Caption);
				textToDraw.Add(name);

				if (contact.Type == ContactType.DistributionList)
				{
					textToDraw.Add(Controls_base.Group);
				}
				else
				{
					var displayName = getFirstLine(contact.Name.DisplayName);

					// The display name is added only when it differs from the caption line, so the
					// same row is not shown twice.
					if (!string.IsNullOrEmpty(displayName) && name != displayName)
						textToDraw.Add(displayName);

					// An address passed in AdditionalInfo takes precedence over the contact's
					// primary email.
					if (AdditionalInfo is MailAddress)
						textToDraw.Add(((MailAddress)AdditionalInfo).Address);
					else if (contact.PrimaryEmail != null)
						textToDraw.Add(contact.PrimaryEmail.Email.Address);

					// Phones are sorted by descending Preference, and only the first is shown.
					var telephones = new List<ContactTelephone>(contact.Telephones.OrderByDescending(p => p.Preference));
					if (telephones.Count > 0)
					{
						foreach (var t in telephones)
						{
							textToDraw.Add(t.Telephone);
							break;
						}
					}

					if (!string.IsNullOrEmpty(contact.Organization))
						textToDraw.Add(getFirstLine(contact.Organization));

					if (!string.IsNullOrEmpty(contact.Title))
						textToDraw.Add(getFirstLine(contact.Title));
				}

				// AdditionalInfo set to true adds an account line, but only for contacts that have
				// an account id.
				if ((AdditionalInfo is bool) && ((bool)AdditionalInfo))
				{
					if (contact != null && contact.AccountId != null)
						textToDraw.Add(string.Format("{0}: {1}", RenriVel.Resources.UI_base.Account, contact.GetAccountName()));
				}
				
				if (AdditionalInfo is MailAddress)
					contactDetailsButtons.SetContactWithMailAddress(contact, new MailAddress(((MailAddress)AdditionalInfo).Address));
				else
					contactDetailsButtons.SetContact(contact);
			}
			else if (value is MailAddress) {
				MailAddress mailAddress = (MailAddress)value;

				if (!string.IsNullOrEmpty(mailAddress.Name))
					textToDraw.Add(mailAddress.Name);

				// An address equal to MailAddress.Invalid's is hidden, which leaves only the name
				// if there is one.
				if (mailAddress.Address != MailAddress.Invalid.Address)
					textToDraw.Add(mailAddress.Address);

				contactDetailsButtons.SetMailAddress(mailAddress);
			}

			// Layout runs first so imageRect and textRect are current. Example: with row height 21
			// and four lines the text needs 84, which beats a 48 avatar; with 30 for the buttons
			// and 16 of padding the height is 130.
			PerformLayout();
			ClientSize = new Size(
				ClientSize.Width,
				contactDetailsButtons.Height + ClientPadding.Vertical + Math.Max(imageRect.Height, textToDraw.Count * textRect.Height));
			Invalidate();
			return base.SetValue(value);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var avatar = getAvatar();

			if (avatar != null)
			{
				AvatarPaintUtils.DrawAvatar(e.Graphics, avatar, imageRect);
			}

			var textFlags = TextFormatFlags.VerticalCenter |
							TextFormatFlags.Left |
							TextFormatFlags.NoPrefix |
							TextFormatFlags.EndEllipsis;

			var rect = textRect;
			var first = true;

			foreach (var text in textToDraw)
			{
				var font = first ? boldFont : Font;
				first = false;

				TextRendererEx.DrawText(e.Graphics, text, font, rect, ForeColor, textFlags);
				rect.Y += rect.Height;
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			imageRect = new Rectangle(
				Padding.Left,
				Padding.Top,
				AvatarHelper.ScaledStandardAvatarSize.Width,
				AvatarHelper.ScaledStandardAvatarSize.Height);

			// Without the bold font no row height can be worked out, so textRect keeps its
			// previous value.
			if (boldFont == null)
				return;

			// Rows are 1.4 times the bold font height, so 15 gives 21. An empty avatar size starts
			// the text at the left padding instead of 8 pixels to the right of the image.
			if (imageRect.IsEmpty)
				textRect = new Rectangle(
					new Point(Padding.Left, Padding.Top),
					new Size(Width - Padding.Horizontal - ClientPadding.Horizontal, (int)(1.4 * boldFont.Height)));
			else
				textRect = new Rectangle(
					new Point(imageRect.Right + 8, Padding.Top),
					new Size(Width - imageRect.Right - 8 - ClientPadding.Horizontal, (int)(1.4 * boldFont.Height)));
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSidebarContactDetails));
            this.contactDetailsButtons = new RenriVel.UI.Controls.ContactDetailsButtons();
            this.SuspendLayout();
            // 
            // contactDetailsButtons
            // 
            this.contactDetailsButtons.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.contactDetailsButtons, "contactDetailsButtons");
            this.contactDetailsButtons.Name = "contactDetailsButtons";
            // 
            // FormSidebarContactDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientPadding = new System.Windows.Forms.Padding(8);
            this.Controls.Add(this.contactDetailsButtons);
            this.Name = "FormSidebarContactDetails";
            this.ResumeLayout(false);

		}
	}
}
