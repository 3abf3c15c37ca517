namespace RenriVel.UI.Controls.ControlSidebar
{
    using System;
    using System.Windows.Forms;

    using RenriVel.Mail;
    using RenriVel.Storage.Application.Contact;
    using RenriVel.Common.UI;

    /// <summary>
    /// A sidebar tab control.
    /// </summary>
    public class ControlSidebarTab : UserControl
    {
        #region Protected Fields

        /// <summary>
        /// Bound contact.
        /// </summary>
        protected ContactItem contact;

        /// <summary>
        /// Bound contact folder.
        /// </summary>
        protected Storage.Application.Folder contactFolder;

        /// <summary>
        /// Bound mail address.
        /// </summary>
        protected MailAddress mailAddress;

        #endregion Protected Fields

        #region Public Properties

        /// <summary>
        /// Gets bound contact.
        /// </summary>
        public ContactItem Contact
        {
            get
            {
                return contact;
            }
        }

        /// <summary>
        /// Gets bound mail address.
        /// </summary>
        public MailAddress MailAddress
        {
            get
            {
                return mailAddress;
            }
        }

        /// <summary>
        /// Get the context menu options.
        /// </summary>
        public virtual ContextMenuStrip ContextMenuOptions
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            DeactivateContactFolder();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Deactivation is paired with the Activate in SetContact, and the handler is removed so a
        /// folder that outlives this control no longer calls back into it.
        /// </summary>
        private void DeactivateContactFolder()
        {
            if (contactFolder != null)
            {
                contactFolder.ContactItems.Deactivate();
                contactFolder.ContactItems.RefreshItems -= ContactItems_RefreshItems;
                contactFolder = null;
            }
        }

        /// <summary>
        /// Sets the bound contact.
        /// </summary>
        /// <param name="contact">
        /// Bound contact.
        /// </param>
        public void SetContact(ContactItem contact)
        {
            DeactivateContactFolder();

            this.contact = contact;

            // A contact with no folder is still bound but receives no refresh notifications. The
            // contact must not be null here; clearing goes through SetMailAddress.
            if ((contactFolder = contact.Folder) != null)
            {
                contactFolder.ContactItems.RefreshItems += ContactItems_RefreshItems;
                contactFolder.ContactItems.Activate();
            }

            // Contact and mail address are exclusive: setting one always clears the other.
            mailAddress = null;

            BoundObjectChanged();
        }

        private void ContactItems_RefreshItems(object sender, RenriVel.Storage.ItemPropertyChangedEventArgs<ContactItem> e)
        {
            // Refresh events may arrive off the UI thread, so the check and update are marshalled
            // to it. Only refreshes that include the bound contact trigger a rebuild.
            this.SafeBeginInvoke(new MethodInvoker(() =>
                {
                    if (e.Items.Contains(contact))
                        BoundObjectChanged();
                }));
        }

        /// <summary>
        /// Sets the bound mail address.
        /// </summary>
        /// <param name="mailAddress">
        /// Bound mail address.
        /// </param>
        public void SetMailAddress(MailAddress mailAddress)
        {
            // Releases any folder subscription left from a previously bound contact.
            DeactivateContactFolder();

            this.mailAddress = mailAddress;
            contact = null;

            BoundObjectChanged();
        }

        /// <summary>
        /// Called when bound object changed.
        /// </summary>
        protected virtual void BoundObjectChanged()
        {
        }

        /// <summary>
        /// Gets a value indicating that should control show focus.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        #endregion Public Properties
    }
}
