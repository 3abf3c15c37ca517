/*
 * Shows up to four buttons for either a stored contact or a bare mail address: contact details,
 * send mail, instant message and add to contacts. SetContact, SetContactWithMailAddress or
 * SetMailAddress stores the target and picks which buttons are visible. For buttons that need a
 * drop-down arrow, the setter adds a placeholder item, then forces a layout. OnLayout lines the
 * buttons up left to right along the bottom edge. While the rightmost visible button overflows the
 * width, it switches buttons to image-only, one at a time from the right. Real drop-down items are
 * built only when a menu opens, through the shared ContextMenuBuilder, whose FocusedContact
 * follows the current contact.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;
using RenriVel.UI.Forms;
using RenriVel.UI.IM;
using RenriVel.Utils;
using RenriVel.UI.Controls.RightSpine;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Buttons for opening contact details, sending mail, starting a chat and adding an address to contacts
    /// </summary>
    public class ContactDetailsButtons : UserControl
    {
        /// <summary>
        /// Created in the constructor with this control as its owner; both setters keep its
        /// FocusedContact in step with the contact field, and SetMailAddress sets it to null.
        /// </summary>
        private ContextMenuBuilder menuBuilder;

        /// <summary>
        /// Event raised when drop down context menu collapses
        /// </summary>
        public event ToolStripDropDownClosedEventHandler DropDownContextMenuClosed;

        /// <summary>
        /// Raises the <see cref="DropDownContextMenuClosed" /> event.
        /// </summary>
        /// <param name="e">A <see cref="ToolStripDropDownClosedEventArgs" /> that contains the event data.</param>
        protected virtual void OnDropDownContextMenuClosed(ToolStripDropDownClosedEventArgs e)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // snapshot, even if a handler unsubscribes in between.
            var handler = DropDownContextMenuClosed;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Both stay null until a setter runs; SetContactWithMailAddress can hold both at once,
        /// while SetMailAddress always clears the contact.
        /// </summary>
        ContactItem contact;
        MailAddress mailAddress;
        private ControlToolStripButton toolStripLookButtonContactDetail;
        private ControlToolStripButton toolStripLookButtonSendMail;
        private IContainer components;
        private ControlToolStripButton toolStripLookButtonAddToContacts;
        private ControlToolStripButton toolStripLookButtonIM;

        /// <summary>
        /// The contact assigned with the control
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public ContactItem Contact
        {
            get { return contact; }
        }

        /// <summary>
        /// The mail address assigned with the control
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public MailAddress MailAddress
        {
            get { return mailAddress; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactDetailsButtons" /> class.
        /// </summary>
        public ContactDetailsButtons()
        {
            // A transparent BackColor is accepted only after SupportsTransparentBackColor is
            // enabled; Control throws ArgumentException otherwise, so these two lines must stay in
            // this order.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            InitializeComponent();
            // Subscribes to a singleton; Dispose removes the handler so the singleton does not
            // keep a disposed control reachable.
            CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged; ;
            menuBuilder = new ContextMenuBuilder(this);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged; ;
                
            }
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        void CultureChanger_CultureChanged(object sender, EventArgs e)
        {
            // Only the Text of the IM, send-mail and details buttons is re-read from resources;
            // images, visibility and positions stay as they were.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ContactDetailsButtons));
            this.toolStripLookButtonIM.Text = resources.GetString("toolStripLookButtonIM.Text");
            this.toolStripLookButtonSendMail.Text = resources.GetString("toolStripLookButtonSendMail.Text");
            this.toolStripLookButtonContactDetail.Text = resources.GetString("toolStripLookButtonContactDetail.Text");
        }

        /// <summary>
        /// Each button first takes its localized properties from resources, then gets images at
        /// seven sizes from 16 to 128 pixels. The IM button gets no images here;
        /// SetContactWithMailAddress replaces its ImageList with online-status images. Positions
        /// are not fixed here, because OnLayout computes them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ContactDetailsButtons));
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
            this.toolStripLookButtonContactDetail.ImageList.AddImage(Resources_MultiResImages.Details_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
            this.toolStripLookButtonContactDetail.ImageList.AddImage(Resources_MultiResImages.Details_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
            this.toolStripLookButtonContactDetail.ImageList.AddImage(Resources_MultiResImages.Details_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
            this.toolStripLookButtonContactDetail.ImageList.AddImage(Resources_MultiResImages.Details_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
            this.toolStripLookButtonContactDetail.ImageList.AddImage(Resources_MultiResImages.Details_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
            this.toolStripLookButtonContactDetail.ImageList.AddImage(Resources_MultiResImages.Details_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
            this.toolStripLookButtonContactDetail.ImageList.AddImage(Resources_MultiResImages.Details_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
            this.toolStripLookButtonContactDetail.Name = "toolStripLookButtonContactDetail";
            this.toolStripLookButtonContactDetail.Click += new EventHandler(this.toolStripLookButtonContactDetail_ButtonClicked);
            // 
            // toolStripLookButtonAddToContacts
            // 
            resources.ApplyResources(this.toolStripLookButtonAddToContacts, "toolStripLookButtonAddToContacts");
            this.toolStripLookButtonAddToContacts.Focusable = true;
            this.toolStripLookButtonAddToContacts.ImageList.AddImage(Resources_MultiResImages.AddUser_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
            this.toolStripLookButtonAddToContacts.ImageList.AddImage(Resources_MultiResImages.AddUser_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
            this.toolStripLookButtonAddToContacts.ImageList.AddImage(Resources_MultiResImages.AddUser_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
            this.toolStripLookButtonAddToContacts.ImageList.AddImage(Resources_MultiResImages.AddUser_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
            this.toolStripLookButtonAddToContacts.ImageList.AddImage(Resources_MultiResImages.AddUser_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
            this.toolStripLookButtonAddToContacts.ImageList.AddImage(Resources_MultiResImages.AddUser_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
            this.toolStripLookButtonAddToContacts.ImageList.AddImage(Resources_MultiResImages.AddUser_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
            this.toolStripLookButtonAddToContacts.Name = "toolStripLookButtonAddToContacts";
            this.toolStripLookButtonAddToContacts.Click += new EventHandler(this.toolStripLookButtonAddToContacts_ButtonClicked);
            // 
            // toolStripLookButtonIM
            // 
            this.toolStripLookButtonIM.AllowImageInvert = false;
            resources.ApplyResources(this.toolStripLookButtonIM, "toolStripLookButtonIM");
            this.toolStripLookButtonIM.Focusable = true;
            this.toolStripLookButtonIM.Name = "toolStripLookButtonIM";
            this.toolStripLookButtonIM.DropDownOpening += new CancelEventHandler(this.toolStripLookButtonIM_DropDownOpening);
            this.toolStripLookButtonIM.Click += new EventHandler(this.toolStripLookButtonIM_ButtonClicked);
            // 
            // toolStripLookButtonSendMail
            // 
            resources.ApplyResources(this.toolStripLookButtonSendMail, "toolStripLookButtonSendMail");
            this.toolStripLookButtonSendMail.Focusable = true;
            this.toolStripLookButtonSendMail.ImageList.AddImage(Resources_MultiResImages.Mail_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
            this.toolStripLookButtonSendMail.ImageList.AddImage(Resources_MultiResImages.Mail_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
            this.toolStripLookButtonSendMail.ImageList.AddImage(Resources_MultiResImages.Mail_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
            this.toolStripLookButtonSendMail.ImageList.AddImage(Resources_MultiResImages.Mail_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
            this.toolStripLookButtonSendMail.ImageList.AddImage(Resources_MultiResImages.Mail_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
            this.toolStripLookButtonSendMail.ImageList.AddImage(Resources_MultiResImages.Mail_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
            this.toolStripLookButtonSendMail.ImageList.AddImage(Resources_MultiResImages.Mail_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
            this.toolStripLookButtonSendMail.Name = "toolStripLookButtonSendMail";
            this.toolStripLookButtonSendMail.DropDownOpening += new CancelEventHandler(this.toolStripLookButtonSendMail_DropDownOpening);
            this.toolStripLookButtonSendMail.Click += new EventHandler(this.toolStripLookButtonSendMail_ButtonClicked);
            // 
            // ContactDetailsButtons
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.toolStripLookButtonContactDetail);
            this.Controls.Add(this.toolStripLookButtonSendMail);
            this.Controls.Add(this.toolStripLookButtonIM);
            this.Controls.Add(this.toolStripLookButtonAddToContacts);
            this.DoubleBuffered = true;
            this.Name = "ContactDetailsButtons";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Raises the <see cref="Control.Layout" /> event and arranges the buttons.
        /// </summary>
        /// <param name="e">A <see cref="LayoutEventArgs" /> that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            ControlToolStripButton pureButton, sendMailButton;
            sendMailButton = toolStripLookButtonSendMail; pureButton = toolStripLookButtonContactDetail;
            // All four buttons are bottom-aligned using the details button's height, so they share
            // one row whatever the control's height is.
            toolStripLookButtonIM.Top = toolStripLookButtonAddToContacts.Top = sendMailButton.Top = pureButton.Top = this.Height - pureButton.Height;
            {
                // Every layout pass restores text on all buttons first, so widening the control
                // brings labels back before the shrinking loop runs again.
                toolStripLookButtonIM.Style = toolStripLookButtonAddToContacts.Style = ButtonDisplayStyle.ImageAndText;
                sendMailButton.Style = pureButton.Style = ButtonDisplayStyle.ImageAndText;
                // The last visible button in the order details, send mail, IM, add to contacts
                // decides overflow; the details button is the fallback even when hidden.
                var mostRightButton = toolStripLookButtonContactDetail;
                if (toolStripLookButtonSendMail.Visible) mostRightButton = toolStripLookButtonSendMail;
                if (toolStripLookButtonIM.Visible) mostRightButton = toolStripLookButtonIM;
                if (toolStripLookButtonAddToContacts.Visible) mostRightButton = toolStripLookButtonAddToContacts;
                bool refreshLayout;
                // Each pass places the buttons and collapses at most one button to image-only. The
                // loop ends once the row fits or no candidate still shows text, so it runs at most
                // five passes.
                do
                {
                    refreshLayout = false;
                    // Each Left chains from the nearest visible button to its left, adding that
                    // button's right margin and a left margin. With nothing visible before it, a
                    // button takes the details button's Left.
                    toolStripLookButtonSendMail.Left = toolStripLookButtonContactDetail.Visible ? toolStripLookButtonContactDetail.Right + toolStripLookButtonContactDetail.Margin.Right + toolStripLookButtonSendMail.Margin.Left : toolStripLookButtonContactDetail.Left;
                    if (toolStripLookButtonSendMail.Visible)
                        toolStripLookButtonIM.Left = toolStripLookButtonSendMail.Right + toolStripLookButtonSendMail.Margin.Right + toolStripLookButtonIM.Margin.Left;
                    else
                        toolStripLookButtonIM.Left = toolStripLookButtonContactDetail.Visible ? toolStripLookButtonContactDetail.Right + toolStripLookButtonContactDetail.Margin.Right + toolStripLookButtonSendMail.Margin.Left : toolStripLookButtonContactDetail.Left;
                    if (toolStripLookButtonIM.Visible)
                        toolStripLookButtonAddToContacts.Left = toolStripLookButtonIM.Right + toolStripLookButtonIM.Margin.Right + toolStripLookButtonAddToContacts.Margin.Left;
                    else if (toolStripLookButtonSendMail.Visible)
                        toolStripLookButtonAddToContacts.Left = toolStripLookButtonSendMail.Right + toolStripLookButtonSendMail.Margin.Right + toolStripLookButtonAddToContacts.Margin.Left;
                    else
                        toolStripLookButtonAddToContacts.Left = toolStripLookButtonContactDetail.Visible ? toolStripLookButtonContactDetail.Right + toolStripLookButtonContactDetail.Margin.Right + toolStripLookButtonAddToContacts.Margin.Left : toolStripLookButtonContactDetail.Left;

                    // This ends as the rightmost visible button still showing text; the details
                    // button is counted whether or not it is visible. Example with all four
                    // visible and too narrow: successive passes collapse add to contacts, then IM,
                    // then send mail, then details.
                    ControlToolStripButton firstMayHideableButton = null;
                    if (toolStripLookButtonContactDetail.Style == ButtonDisplayStyle.ImageAndText)
                        firstMayHideableButton = toolStripLookButtonContactDetail;
                    if (toolStripLookButtonSendMail.Visible && toolStripLookButtonSendMail.Style == ButtonDisplayStyle.ImageAndText)
                        firstMayHideableButton = toolStripLookButtonSendMail;
                    if (toolStripLookButtonIM.Visible && toolStripLookButtonIM.Style == ButtonDisplayStyle.ImageAndText)
                        firstMayHideableButton = toolStripLookButtonIM;
                    if (toolStripLookButtonAddToContacts.Visible && toolStripLookButtonAddToContacts.Style == ButtonDisplayStyle.ImageAndText)
                        firstMayHideableButton = toolStripLookButtonAddToContacts;
                    
                    if (mostRightButton.Right + mostRightButton.Margin.Right >= this.Width && firstMayHideableButton != null && firstMayHideableButton.Style == ButtonDisplayStyle.ImageAndText)
                    {
                        firstMayHideableButton.Style = ButtonDisplayStyle.Image;
                        // Shrinking the width to the image-only preferred size moves every later
                        // button left on the next pass.
                        firstMayHideableButton.Width = firstMayHideableButton.GetPreferredSize(Size.Empty).Width;
                        refreshLayout = true;
                    }
                } while (refreshLayout);
            }
        }

        /// <summary>
        /// Sets the contact to be displayed by the control
        /// </summary>
        /// <param name="contact">The contact to display in the control</param>
        public void SetContact(ContactItem contact)
        {
            // A null contact, or one without a primary email, passes a null address.
            this.SetContactWithMailAddress(contact, contact != null && contact.PrimaryEmail != null ? contact.PrimaryEmail.Email : null);
        }

        /// <summary>
        /// Sets the contact to be displayed by the control
        /// </summary>
        /// <param name="contact">The contact to display in the control</param>
        /// <param name="address">The email address to send mail to in the control</param>
        public void SetContactWithMailAddress(ContactItem contact, MailAddress address)
        {
            this.mailAddress = address;
            this.contact = contact;
            menuBuilder.FocusedContact = contact;
            toolStripLookButtonSendMail.DropDownItems.Clear();
            toolStripLookButtonIM.DropDownItems.Clear();
            // With a null contact, the fields, drop-downs and menu builder are reset, but button
            // visibility is left as before and no layout is requested.
            if (Contact == null) return;

            this.toolStripLookButtonContactDetail.Visible = true;
            // emails
            this.toolStripLookButtonSendMail.Visible = (contact.Emails.Count > 0);
            if (contact.Emails.Count > 1 && contact.Type == RenriVel.Contact.ContactType.Contact)
                toolStripLookButtonSendMail.DropDownItems.Add("dummy");

            // The target is already a stored contact, so there is nothing to add.
            this.toolStripLookButtonAddToContacts.Visible = false;

            // im
            this.toolStripLookButtonIM.Visible = (contact.InstantMessengers.Count > 0);
            if (contact.InstantMessengers.Count > 0)
            {
                // Only the first messenger entry is used to choose visibility and the status
                // images.
                RenriVel.Contact.ContactIM im = new List<RenriVel.Contact.ContactIM>(contact.InstantMessengers.AsEnumerable())[0];
                // A lone Yahoo entry hides the button; the placeholder below is still added.
                if (im.IMType == RenriVel.Contact.IMType.Yahoo && contact.InstantMessengers.Count == 1)
                    toolStripLookButtonIM.Visible = false;
                else
                    toolStripLookButtonIM.ImageList = OnlineStatusManager.GetOnlineStatusImageList(contact, im);

                toolStripLookButtonIM.DropDownItems.Add("dummy");
            }

            // OnLayout recomputes this position anyway when PerformLayout runs next.
            this.toolStripLookButtonIM.Left = !toolStripLookButtonSendMail.Visible ? toolStripLookButtonSendMail.Left : toolStripLookButtonSendMail.Right + toolStripLookButtonSendMail.Margin.Right + toolStripLookButtonIM.Margin.Left;

            this.PerformLayout();
        }

        /// <summary>
        /// Sets the mail address to be displayed by the control
        /// </summary>
        /// <param name="address">The mail address to display in the control</param>
        public void SetMailAddress(MailAddress address)
        {
            // A null address returns after the reset with visibility unchanged. Otherwise only
            // send mail and add to contacts are shown. The send-mail drop-down stays empty, so
            // that button shows no arrow.
            this.contact = null;
            this.mailAddress = address;
            menuBuilder.FocusedContact = null;
            toolStripLookButtonSendMail.DropDownItems.Clear();
            toolStripLookButtonIM.DropDownItems.Clear();
            if (mailAddress == null) return;

            this.toolStripLookButtonSendMail.Visible = true;
            this.toolStripLookButtonContactDetail.Visible = false;
            this.toolStripLookButtonAddToContacts.Visible = true;
            this.toolStripLookButtonIM.Visible = false;
            this.PerformLayout();
        }

        private void toolStripLookButtonContactDetail_ButtonClicked(object sender, EventArgs e)
        {
            if (contact != null)
                CommonOperations.OpenContactDetails(contact);
        }

        private void toolStripLookButtonSendMail_ButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // The mail address wins over the contact. Because SetContact passes the primary
                // email, the contact branch runs only when no address was set. An
                // InvalidOperationException from any of these calls is swallowed, and the click
                // then does nothing.
                MailAccount currentlySelectedMailAccount = UIUtils.FindMainForm().GetCurrentlySelectedMailAccount();
                if (mailAddress != null)
                {
                    formSendMail.CreateNew(mailAddress, currentlySelectedMailAccount).Show();
                }
                else if (contact != null && contact.PrimaryEmail != null)
                {
                    formSendMail.CreateNew(contact, currentlySelectedMailAccount).Show();
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void toolStripLookButtonIM_ButtonClicked(object sender, EventArgs e)
        {
            // Only the primary IM is used. GetSuitableIMAccount returns the account and, through
            // the out parameter, the contact item to chat with. No chat starts when no account is
            // found.
            if (contact != null && contact.PrimaryIM != null)
            {
                RenriVel.Storage.Application.Contact.ContactItem contactProvider;
                var account = RenriVel.IM.Common.GetSuitableIMAccount(contact, contact.PrimaryIM, out contactProvider);
                if (account != null)
                    RenriVel.IM.IMManager.Instance.StartChat(account, contactProvider);
            }
        }

        private void toolStripLookButtonAddToContacts_ButtonClicked(object sender, EventArgs e)
        {
            // The single stored address is wrapped in a one-element array; this button is made
            // visible only by SetMailAddress with a non-null address.
            Contacts.CommonOperations.CreateContactInFolder(this, new[] { mailAddress });
        }

        private void menuEmail_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            OnDropDownContextMenuClosed(e);
        }

        private void menuIM_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            OnDropDownContextMenuClosed(e);
        }

        private void toolStripLookButtonSendMail_DropDownOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int counter = 0;
            // The placeholder is replaced on every opening, so the items always reflect the
            // contact's current addresses; counter starts at zero and is passed by reference.
            toolStripLookButtonSendMail.DropDownItems.Clear();
            menuBuilder.CreateMailContextMenu(contact.Emails, toolStripLookButtonSendMail.DropDownItems, ref counter);
        }

        private void toolStripLookButtonIM_DropDownOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int counter = 0;
            // Rebuilt on each opening like the mail menu, with null for the third argument.
            toolStripLookButtonIM.DropDownItems.Clear();
            menuBuilder.CreateIMContextMenu(contact, toolStripLookButtonIM.DropDownItems, null, ref counter);
        }
    }
}
