/*
 * Base class for sidebar tabs bound either to a contact or to a bare mail address, never both.
 * Binding a contact subscribes to its folder's contact list and activates it. Rebinding, binding
 * an address, or disposal deactivates and unsubscribes that folder. Every rebinding or relevant
 * refresh ends in the BoundObjectChanged hook that derived tabs override.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Controls.RightSpine;

public class ControlSidebarTab : PreferredSizeControl
{
    protected ContactItem contact;
    protected Folder contactFolder;
    protected MailAddress mailAddress;

    public ContactItem Contact => contact;
    public MailAddress MailAddress => mailAddress;

    [DefaultValue(false)]
    public virtual bool ReadOnly
    {
        get;
        set;
    }
    public virtual ContextMenuStrip ContextMenuOptions => null;

    protected override void Dispose(bool disposing)
    {
        DeactivateContactFolder();
        base.Dispose(disposing);
    }

    private void DeactivateContactFolder()
    {
        if (contactFolder != null)
        {
            contactFolder.ContactItems.Deactivate(false);
            contactFolder.ContactItems.RefreshItems -= ContactItems_RefreshItems;
            contactFolder = null;
        }
    }

    /// <summary>
    /// contact must be non-null, since its Folder is read directly. A contact without a folder is
    /// still bound but gets no refresh notifications.
    /// </summary>
    public void SetContact(ContactItem contact)
    {
        DeactivateContactFolder();

        this.contact = contact;

        contactFolder = contact.Folder;
        if (contactFolder != null)
        {
            contactFolder.ContactItems.RefreshItems += ContactItems_RefreshItems;
            contactFolder.ContactItems.Activate(false);
        }

        mailAddress = null;

        BoundObjectChanged();
    }

    /// <summary>
    /// The check is queued through SafeBeginInvoke, and the hook fires only when the bound contact
    /// is among the refreshed items.
    /// </summary>
    private void ContactItems_RefreshItems(object sender, ItemPropertyChangedEventArgs<ContactItem> e)
    {
        this.SafeBeginInvoke(() =>
        {
            if (e.Items.Contains(contact))
            {
                BoundObjectChanged();
            }
        });
    }

    public void SetMailAddress(MailAddress mailAddress)
    {
        DeactivateContactFolder();

        this.mailAddress = mailAddress;

        contact = null;

        BoundObjectChanged();
    }
    protected virtual void BoundObjectChanged()
    {
    }

    protected override bool ShowFocusCues
    {
        get
        {
            return false;
        }
    }
}
