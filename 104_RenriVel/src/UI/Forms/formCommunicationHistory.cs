/*
 * Shows the communication history of one contact or mail address, with filtering done by the
 * embedded history control. Each of the four toggle buttons starts from a value in
 * Program.Settings. Clicking one writes the new state back to the settings and applies it to the
 * control. The search box passes its text through as a text filter. The avatar and contact button
 * are rebuilt by loadPersonalDetails on load, whenever the control's history owner changes, and
 * whenever the avatar manager reports new avatars for one of the owner's addresses.
 */
using RenriVel.Accounts;
using RenriVel.Avatar;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Controls.Contact;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.History;
using System;
using System.Windows.Forms;
using HistoryOwner = RenriVel.UI.History.HistoryOwner;

namespace RenriVel.UI.Forms
{
    public partial class formCommunicationHistory : BorderlessBaseForm
    {
        /// <summary>
        /// Set only outside design mode, so every use of it in subscribe and unsubscribe is guarded
        /// by the same DesignMode check.
        /// </summary>
        private readonly DesktopAvatarManager avatarManager;

        /// <summary>
        /// Shared setup for both public constructors; the HistoryOwnerChanged handler is attached
        /// here, before those constructors call SetOwner.
        /// </summary>
        private formCommunicationHistory()
        {
            InitializeComponent();
            this.controlCommunicationHistory.HistoryOwnerChanged += ControlCommunicationHistory_HistoryOwnerChanged;

            if (!UIUtils.DesignMode)
            {
                 this.toolStripLookButtonShowIncoming.CanUseNativeControl = this.toolStripLookButtonShowOutgoing.CanUseNativeControl = this.toolStripLookButtonShowIM.CanUseNativeControl = this.toolStripLookButtonShowMails.CanUseNativeControl = false;

                // The saved settings seed the buttons; the click handlers below keep settings and
                // control in step afterwards.
                this.toolStripLookButtonShowIncoming.Checked = Program.Settings.FormCommunicationHistoryShowIncoming;
                this.toolStripLookButtonShowOutgoing.Checked = Program.Settings.FormCommunicationHistoryShowOutgoing;
                this.toolStripLookButtonShowIM.Checked = Program.Settings.FormCommunicationHistoryShowIM;
                this.toolStripLookButtonShowMails.Checked = Program.Settings.FormCommunicationHistoryShowMails;

                this.Icon = BrandingUtils.ApplicationIcon;
                this.AllowIconInvert = false;

                 this.avatarManager = Program.AvatarManager;


                this.toolStripLookButtonContactDetail.ImageList = MultiResImageResources.Details;
            }
        }


        /// <summary>
        /// Sets the owner from a contact and puts the contact's caption into the window title.
        /// </summary>
        public formCommunicationHistory(ContactItem contact) : this()
        {
            this.controlCommunicationHistory.SetOwner(contact, true);
            this.Text = string.Format(Resources.UI.Forms.CommunicationHistoryTitle, contact.Caption);
        }


        /// <summary>
        /// Sets the owner from a bare mail address and uses its string form in the window title.
        /// </summary>
        public formCommunicationHistory(MailAddress mailaddress) : this()
        {
            this.controlCommunicationHistory.SetOwner(mailaddress, true);
            this.Text = string.Format(Resources.UI.Forms.CommunicationHistoryTitle, mailaddress.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                this.components.Dispose();
                if (!UIUtils.DesignMode)
                {
                     // Detaches from the application-wide avatar manager, which would otherwise
                     // keep a reference to this form after disposal.
                     this.avatarManager.AvatarUpdated -= this.AvatarManager_AvatarUpdated;
                }
            }
            base.Dispose(disposing);
        }


        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!UIUtils.DesignMode)
            {
                 // Subscribes once a handle exists, because the handler marshals work through
                 // BeginInvoke on this form.
                 this.avatarManager.AvatarUpdated += this.AvatarManager_AvatarUpdated;
            }
        }


        protected override bool ProcessDialogKey(Keys keyData)
        {
             var key = new KeyEventArgs(keyData);
            // Escape closes the window; returning true marks the key as handled so base processing
            // is skipped.
            if (key.KeyCode == Keys.Escape)
            {
                this.Close();
                return true;
            }

             return base.ProcessDialogKey(keyData);
        }

        #region AvatarManager

        private void AvatarManager_AvatarUpdated(object sender, AvatarUpdatedEventArgs e)
        {
            // The event can arrive after the form has closed or before it is shown; without a live
            // handle there is nothing to marshal to.
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }

            try
            {
                 // Moves the work to the UI thread. IsDisposed is checked again inside because the
                 // form can close between queueing and running.
                 Marshalling.SafeBeginInvoke(this,
                                      () =>
                                      {
                                          // Reloads only when the updated addresses overlap the
                                          // addresses of the current history owner.
                                          if (!this.IsDisposed && this.controlCommunicationHistory.HistoryOwner.ContainsAnyOfEmailAddresses(e.Emails))
                                          {
                                              loadPersonalDetails();
                                      }
                                      });
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        #endregion


        private void ControlCommunicationHistory_HistoryOwnerChanged(object sender, EventArgs e)
        {
             loadPersonalDetails();
        }


        /// <summary>
        /// Refreshes the avatar picture and the contact button from the control's current history
        /// owner.
        /// </summary>
        private void loadPersonalDetails()
        {
             var owner = this.controlCommunicationHistory.HistoryOwner;
            // The avatar is requested at the picture box's size; a null owner yields a null
            // avatar.
            var avatar = owner?.GetAvatar(this.avatarManager, this.pictureBoxAvatar.Size);


            // With no avatar the picture box is hidden, and its previous image stays assigned.
            this.pictureBoxAvatar.Visible = avatar != null;
            if (avatar != null)
            {
                 this.pictureBoxAvatar.Image = avatar;
            }

            // The button shows the contact caption only when the owner has a contact, and is
            // hidden otherwise, for example when the owner came from a bare mail address.
            if (this.controlCommunicationHistory.HistoryOwner?.Contact != null)
            {
                var contact = this.controlCommunicationHistory.HistoryOwner.Contact;
                this.toolStripLookButtonContactDetail.Text = contact.Caption;
            }
            else
            {
                 this.toolStripLookButtonContactDetail.Visible = false;
            }
        }


        private void formCommunicationHistory_Load(object sender, EventArgs e)
        {
            loadPersonalDetails();
        }


        /// <summary>
        /// Opens the contact form on its General page only when the owner's contact is a
        /// ContactItem.
        /// </summary>
        private void toolStripLookButtonContactDetail_ButtonClicked(object sender, EventArgs e)
        {
            var uiContact = this.controlCommunicationHistory.HistoryOwner?.Contact as ContactItem;
            if (uiContact != null)
            {
                formContact.ShowContactForm(uiContact, null, formContact.UIContactPage.General);
            }
        }

        private void toolStripLookButtonShowIncoming_ButtonClicked(object sender, EventArgs e)
        {
             // The new state is saved to settings first and then applied to the history control.
             Program.Settings.FormCommunicationHistoryShowIncoming = this.toolStripLookButtonShowIncoming.Checked;
            this.controlCommunicationHistory.ShowIncoming = this.toolStripLookButtonShowIncoming.Checked;
        }

        private void toolStripLookButtonShowOutgoing_ButtonClicked(object sender, EventArgs e)
        {
             Program.Settings.FormCommunicationHistoryShowOutgoing = this.toolStripLookButtonShowOutgoing.Checked;
            this.controlCommunicationHistory.ShowOutgoing = this.toolStripLookButtonShowOutgoing.Checked;
        }


        private void toolStripLookButtonShowIM_ButtonClicked(object sender, EventArgs e)
        {
            Program.Settings.FormCommunicationHistoryShowIM = this.toolStripLookButtonShowIM.Checked;
            this.controlCommunicationHistory.ShowIM = this.toolStripLookButtonShowIM.Checked;
        }


        private void toolStripLookButtonShowMails_ButtonClicked(object sender, EventArgs e)
        {
            Program.Settings.FormCommunicationHistoryShowMails = this.toolStripLookButtonShowMails.Checked;
            this.controlCommunicationHistory.ShowEmails = this.toolStripLookButtonShowMails.Checked;
        }


        private void textBoxFilter_FilterChanged(object sender, EventArgs e)
        {
            this.controlCommunicationHistory.TextFilter = this.textBoxFilter.Text;
        }

        /// <summary>
        /// Clearing reuses the same path as a change, passing the box's current text to the
        /// control.
        /// </summary>
        private void textBoxFilter_FilterClear(object sender, ControlSearchTextBox.FilterClearEventArgs e)
        {
            this.controlCommunicationHistory.TextFilter = this.textBoxFilter.Text;
        }
    }
}
