/*
 * A WinForms user control that shows a row of action buttons for either a stored contact or a bare
 * mail address. SetContact, SetContactWithMailAddress and SetMailAddress store the target, dispose
 * old dropdown items, choose which buttons are visible and then force a layout. OnLayout places
 * the visible buttons along the bottom and removes text from them, rightmost first, until the row
 * fits. The click handlers act on the stored contact and address. The setters dereference
 * menuBuilder, which is only created in OnLoad, so they need the control loaded first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.IM;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.RightSpine
{
	public class ContactDetailsButtons : UserControl
	{
		/// <summary>
		/// Created in OnLoad. Its FocusedContact is kept in step with the setters, and it fills the
		/// IM and mail dropdowns.
		/// </summary>
		private Contact.ContactContextMenuBuilder menuBuilder;
		private ContactItem contact;
		private MailAddress mailAddress;
		/// <summary>
		/// Internal contact reference. May be null if just an e-mail address was set.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ContactItem Contact
		{
			get { return contact; }
		}

		/// <summary>
		/// Returns the contact e-mail address. May be null.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MailAddress MailAddress
		{
			get { return mailAddress; }
		}

		public ContactDetailsButtons()
		{
			// WinForms rejects Color.Transparent as BackColor unless this style is enabled first,
			// so the order of these two lines matters.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;

			InitializeComponent();

			// This is removed again in Dispose; otherwise the singleton would keep a reference to
			// this control through the handler.
			CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;

			toolStripLookButtonContactDetail.ImageList = MultiResImageResources.Details;
			toolStripLookButtonAddToContacts.ImageList = MultiResImageResources.NewContact;
			toolStripLookButtonSendMail.ImageList = MultiResImageResources.Mail;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			// Rereads the localized labels of the IM, send mail and contact detail buttons for the
			// new culture, using an empty string when a resource is missing.
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactDetailsButtons));
			toolStripLookButtonIM.Text = resources.GetString("toolStripLookButtonIM.Text") ?? string.Empty;
			toolStripLookButtonSendMail.Text = resources.GetString("toolStripLookButtonSendMail.Text") ?? string.Empty;
			toolStripLookButtonContactDetail.Text = resources.GetString("toolStripLookButtonContactDetail.Text") ?? string.Empty;
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			// Every pass starts with all buttons in image-and-text style, so a wider control can
			// get back text that an earlier, narrower layout removed.
			List<ControlToolStripButton> buttons = [toolStripLookButtonContactDetail, toolStripLookButtonSendMail, toolStripLookButtonIM, toolStripLookButtonAddToContacts];
			buttons.ForEach(b => b.Style = ButtonDisplayStyle.ImageAndText);

			base.OnLayout(e);

			ControlToolStripButton firstVisibleButton = buttons.FirstOrDefault();
			if (firstVisibleButton != null)
				UIUtils.CenterVertically(firstVisibleButton, buttons);

			// This is the rightmost shown button, used for the fit test; the contact detail button
			// is the fallback when none is shown.
			ControlToolStripButton lastVisibleButton = buttons.LastOrDefault(b => b.Visibility == ToolStripItemVisibility.Show) ?? toolStripLookButtonContactDetail;
			// Each pass lines up the shown buttons and checks the fit. When the row is too wide,
			// the rightmost shown button that still has text becomes image-only and is shrunk to
			// its preferred width. One button loses its text per pass, so the loop ends once the
			// row fits or no text is left.
			while (true)
			{
				ControlToolStripButton lastButton = null;
				foreach (ControlToolStripButton button in buttons)
				{
					if (button.Visibility == ToolStripItemVisibility.Show)
					{
						// The gap is the larger of the two facing margins; for example, a previous
						// Right of 80, a right margin of 3 and a left margin of 5 give Left = 85.
						button.Left = (lastButton != null) ? (lastButton.Right + Math.Max(lastButton.Margin.Right, button.Margin.Left)) : (button.Margin.Left);
						button.Top = (Height - button.Height) - Padding.Bottom;
						lastButton = button;
					}
				}

				ControlToolStripButton lastVisibleButtonWithTextStyle = buttons.LastOrDefault(b => b.Style == ButtonDisplayStyle.ImageAndText && b.Visibility == ToolStripItemVisibility.Show);
				if (lastVisibleButton.Right + lastVisibleButton.Margin.Right < Width || lastVisibleButtonWithTextStyle == null || lastVisibleButtonWithTextStyle.Style != ButtonDisplayStyle.ImageAndText)
					break;

				lastVisibleButtonWithTextStyle.Style = ButtonDisplayStyle.Image;
				lastVisibleButtonWithTextStyle.Width = lastVisibleButtonWithTextStyle.GetPreferredSize(Size.Empty).Width;
			}
		}

		/// <summary>
		/// Sets the control's buttons to contact.
		/// </summary>
		public void SetContact(ContactItem contact)
		{
			// A null contact gives a null address; the call then only clears the menus and leaves
			// button visibility as it was.
			SetContactWithMailAddress(contact, contact?.PrimaryEmail?.Email);
		}

		public void SetContactWithMailAddress(ContactItem contact, MailAddress address)
		{
			this.mailAddress = address;
			this.contact = contact;
			menuBuilder.FocusedContact = contact;

			// Old dropdown items are disposed before anything is rebuilt, even when the new
			// contact is null.
			CommonUIUtils.ClearAndDispose(toolStripLookButtonSendMail.DropDownItems);
			CommonUIUtils.ClearAndDispose(toolStripLookButtonIM.DropDownItems);

			if (contact == null)
				return;

			// Layout is suspended so the visibility changes are batched, and PerformLayout then
			// runs OnLayout once for the final state.
			SuspendLayout();

			setButtonVisible(toolStripLookButtonContactDetail, true);

			setButtonVisible(toolStripLookButtonSendMail, contact.Emails.Count > 0);
			// The placeholder only gives the button a dropdown. The real entries are built when
			// the dropdown opens, and that handler clears the placeholder.
			if (contact.Emails.Count > 1 && contact.Type == RenriVel.Contact.ContactType.Contact)
				toolStripLookButtonSendMail.DropDownItems.Add("dummy");

			setButtonVisible(toolStripLookButtonAddToContacts, false);

			setButtonVisible(toolStripLookButtonIM, contact.InstantMessengers.Count > 0);
			var primaryIM = contact.InstantMessengers.FirstOrDefault();
			if (primaryIM != null)
			{
				// The button's images follow the online status of the contact's first IM entry.
				toolStripLookButtonIM.ImageList = OnlineStatusManager.GetOnlineStatusImageList(contact, primaryIM);

				int index = 0;
				menuBuilder.CreateIMContextMenu(contact, toolStripLookButtonIM.DropDownItems, null, ref index);

				// The button is hidden when the builder produced no entries, even though the
				// contact has IM entries.
				if (toolStripLookButtonIM.DropDownItems.Count == 0)
					setButtonVisible(toolStripLookButtonIM, false);
			}
			ResumeLayout();
			PerformLayout();
		}

		/// <summary>
		/// Sets the control's buttons to mail address. 
		/// </summary>
		public void SetMailAddress(MailAddress address)
		{
			// With contact cleared, the detail and IM click handlers do nothing. A null address
			// returns after clearing the menus and leaves visibility unchanged.
			contact = null;
			mailAddress = address;
			menuBuilder.FocusedContact = null;

			CommonUIUtils.ClearAndDispose(toolStripLookButtonSendMail.DropDownItems);
			CommonUIUtils.ClearAndDispose(toolStripLookButtonIM.DropDownItems);

			if (mailAddress == null)
				return;

			setButtonVisible(toolStripLookButtonSendMail, true);
			setButtonVisible(toolStripLookButtonContactDetail, false);
			setButtonVisible(toolStripLookButtonAddToContacts, true);
			setButtonVisible(toolStripLookButtonIM, false);
			PerformLayout();
		}

		private void setButtonVisible(ControlToolStripButton button, bool visible)
		{
			// Both properties are set: OnLayout reads Visibility, while Visible controls whether
			// the button is actually shown.
			button.Visibility = visible ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
			button.Visible = visible;
		}

		#region Event Handling

		private void toolStripLookButtonContactDetail_ButtonClicked(object sender, EventArgs e)
		{
			if (contact != null)
				Contacts.CommonOperations.OpenContactDetails(contact);
		}

		private void toolStripLookButtonSendMail_ButtonClicked(object sender, EventArgs e)
		{
			try
			{
				// The account comes from the selected mail folder of the main forms, or the
				// default local account when there is none. An explicit address wins over the
				// contact, and an InvalidOperationException makes the click do nothing.
				var folder = UIUtils.GetSelectedFolderAmongAllMainForms(FolderType.Mail, UIUtils.FindMainForm(this));
				var account = folder != null ? AccountUtils.GetBindingAccount<Accounts.Mail.MailAccount>(folder.Account) : Program.AccountManager.DefaultLocalAccount;
				if (mailAddress != null)
					UI.Forms.formSendMail.CreateNew(mailAddress, account, null).Show();
				else if (contact != null && contact.PrimaryEmail != null)
					UI.Forms.formSendMail.CreateNew(contact, account, null).Show();
			}
			catch (InvalidOperationException)
			{ }
		}

		private void toolStripLookButtonIM_ButtonClicked(object sender, EventArgs e)
		{
			if (contact != null && contact.PrimaryIM != null)
			{
				// A chat starts only when both a suitable IM account and a matching contact are
				// found.
				var account = RenriVel.IM.Common.GetSuitableIMAccount(contact, contact.PrimaryIM, out var suitableContact);
				if (account != null && suitableContact != null)
					RenriVel.IM.IMManager.Instance.StartChat(this, account, suitableContact);
			}
		}

		#endregion Event Handling

		#region Context Menus Handling
		private Control FindDialogsOwner()
		{
			var p = FindForm()?.Owner;
			// Walks up the Owner chain past FormPopup forms. It returns null when the control has
			// no form or the chain ends.
			while (p != null && p is UI.Forms.FormPopup)
				p = p.Owner;
			return p;
		}

		/// <summary>
		/// Uses MailAddress.Invalid when no address is stored.
		/// </summary>
		private void toolStripLookButtonAddToContacts_ButtonClicked(object sender, EventArgs e)
		{
			// do not set to mainform as owner - would block editors for contacts, which is also handled via the context menu of addressControl used and needs to be used there.
			Contacts.CommonOperations.ShowContactFromMailAddress(FindDialogsOwner(), mailAddress ?? MailAddress.Invalid);
		}
		private void toolStripLookButtonSendMail_DropDownOpening(object sender, CancelEventArgs e)
		{
			int index = 0;
			CommonUIUtils.ClearAndDispose(toolStripLookButtonSendMail.DropDownItems);
			// Replaces the placeholder with entries for the contact's addresses. The dropdown
			// exists only after a contact was set, which is why contact is dereferenced here.
			menuBuilder.CreateMailContextMenu(contact.Emails, toolStripLookButtonSendMail.DropDownItems, ref index);
		}
		#endregion Context Menus Handling

		#region Control Initialization
		protected override void OnLoad(EventArgs e)
		{
			// The owner lookup needs the control to be placed in a form, which is why the builder
			// is created on load rather than in the constructor.
			menuBuilder = new Contact.ContactContextMenuBuilder(FindDialogsOwner());
		}

		/// <summary>
		/// Adds the buttons to Controls in the order detail, mail, IM, add, which is the same order
		/// OnLayout uses. Only the send mail button also hooks DropDownOpening.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactDetailsButtons));
			this.toolStripLookButtonContactDetail = new ControlToolStripButton();
			this.toolStripLookButtonAddToContacts = new ControlToolStripButton();
			this.toolStripLookButtonIM = new ControlToolStripButton();
			this.toolStripLookButtonSendMail = new ControlToolStripButton();
			this.SuspendLayout();
			// 
			// toolStripLookButtonContactDetail
			// 
			resources.ApplyResources(this.toolStripLookButtonContactDetail, "toolStripLookButtonContactDetail");
			this.toolStripLookButtonContactDetail.Focusable = true;
			this.toolStripLookButtonContactDetail.Name = "toolStripLookButtonContactDetail";
			this.toolStripLookButtonContactDetail.Click += this.toolStripLookButtonContactDetail_ButtonClicked;
			// 
			// toolStripLookButtonAddToContacts
			// 
			resources.ApplyResources(this.toolStripLookButtonAddToContacts, "toolStripLookButtonAddToContacts");
			this.toolStripLookButtonAddToContacts.Focusable = true;
			this.toolStripLookButtonAddToContacts.Name = "toolStripLookButtonAddToContacts";
			this.toolStripLookButtonAddToContacts.Click += this.toolStripLookButtonAddToContacts_ButtonClicked;
			// 
			// toolStripLookButtonIM
			// 
			this.toolStripLookButtonIM.AllowImageInvert = false;
			resources.ApplyResources(this.toolStripLookButtonIM, "toolStripLookButtonIM");
			this.toolStripLookButtonIM.Focusable = true;
			this.toolStripLookButtonIM.Name = "toolStripLookButtonIM";
			this.toolStripLookButtonIM.Click += this.toolStripLookButtonIM_ButtonClicked;
			// 
			// toolStripLookButtonSendMail
			// 
			resources.ApplyResources(this.toolStripLookButtonSendMail, "toolStripLookButtonSendMail");
			this.toolStripLookButtonSendMail.Focusable = true;
			this.toolStripLookButtonSendMail.Name = "toolStripLookButtonSendMail";
			this.toolStripLookButtonSendMail.DropDownOpening += this.toolStripLookButtonSendMail_DropDownOpening;
			this.toolStripLookButtonSendMail.Click += this.toolStripLookButtonSendMail_ButtonClicked;
			// 
			// ContactDetailsButtons
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.toolStripLookButtonContactDetail);
			this.Controls.Add(this.toolStripLookButtonSendMail);
			this.Controls.Add(this.toolStripLookButtonIM);
			this.Controls.Add(this.toolStripLookButtonAddToContacts);
			this.DoubleBuffered = true;
			this.Name = "ContactDetailsButtons";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

#pragma warning disable CA2213
		/// <summary>
		/// The buttons are children in Controls and are disposed with the control, which is why the
		/// analyzer warning is suppressed.
		/// </summary>
		private ControlToolStripButton toolStripLookButtonContactDetail;
		private ControlToolStripButton toolStripLookButtonSendMail;
		private ControlToolStripButton toolStripLookButtonAddToContacts;
		private ControlToolStripButton toolStripLookButtonIM;
		private IContainer components;
#pragma warning restore CA2213
		#endregion Control Initialization
	}
}
