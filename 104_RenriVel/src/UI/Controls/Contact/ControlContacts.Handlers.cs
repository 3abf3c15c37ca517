using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Contact;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Query;
using RenriVel.UI.Categories;
using RenriVel.UI.Contacts;
using RenriVel.UI.DataObjects;
using ContactOperations = RenriVel.UI.Contacts.CommonOperations;

namespace RenriVel.UI.Controls.Contact;

/// <summary>
/// The contact list's own part: its views (phone list, by company, ...), the commands on the
/// selected contacts and the handlers of its context and filter menus.
/// </summary>
public partial class ControlContacts
{
    /// <summary>
    /// The column layouts the contact list offers; each has its own default column configuration.
    /// </summary>
    public enum ContactViewType
    {
        Custom,
        PhoneList,
        ByCompany,
        ByLocation,
        AddressBook,
        People,
    }

    private ContactViewType viewType = ContactViewType.PhoneList;

    public ControlContacts()
    {
        InitializeComponent();

        Editable = true;
        NoItemsText = Resources.UI.Controls_base.NoContactsToShow;
        DataGrid.ScrollDownWithNewItems = false;

        if (!UIUtils.DesignMode)
        {
            columnDefaultConfigPair = GetColumnDefaultConfigPair(viewType);
            // The behaviour is created after InitializeComponent, so the grid it subscribes to
            // already exists.
            BehaviourHandler = new ContactItemBehaviour(this);

            menuItem_Context_Tag.SetCategoryGroup(this, ItemType.Contact, true);
            menuItem_GroupHeader_Tag.SetCategoryGroup(this, ItemType.Contact, true);
        }
    }

    public ContactViewType ViewType
    {
        get => viewType;
        set
        {
            // The column defaults change only when the view really changes, and never in design
            // mode.
            if (viewType != value)
            {
                viewType = value;
                if (!UIUtils.DesignMode)
                    ColumnDefaultConfigPair = GetColumnDefaultConfigPair(viewType);
            }
        }
    }

    private static ColumnDefaultConfigPair GetColumnDefaultConfigPair(ContactViewType viewType)
    {
        switch (viewType)
        {
            case ContactViewType.ByCompany:
                return ColumnDefaultConfigPair.ContactsByCompany;
            case ContactViewType.ByLocation:
                return ColumnDefaultConfigPair.ContactsByLocation;
            case ContactViewType.Custom:
                return ColumnDefaultConfigPair.ContactsCustom;
            case ContactViewType.PhoneList:
                return ColumnDefaultConfigPair.ContactsPhoneList;
            case ContactViewType.AddressBook:
                return ColumnDefaultConfigPair.ContactsAddressBook;
            case ContactViewType.People:
                return ColumnDefaultConfigPair.ContactsPeople;
            default:
                throw new ArgumentOutOfRangeException(nameof(viewType));
        }
    }

    public ContactItem? FocusedContact => DataGrid.FocusedItem as ContactItem;

    /// <summary>Raised when the selected contacts change.</summary>
    public event EventHandler? SelectedContactChanged;

    protected override void OnSelectedItemsChanged(EventArgs e)
    {
        base.OnSelectedItemsChanged(e);
        SelectedContactChanged?.Invoke(this, e);
    }

    /// <summary>The detail pane that shows the current contact; selection changes push it there.</summary>
    [DefaultValue(null)]
    public ControlContactDetail? BoundContactDetail { get; set; }

    [DefaultValue(true)]
    public bool AllowContactsMultiSelect
    {
        get => DataGrid.MultiSelect;
        set => DataGrid.MultiSelect = value;
    }

    [DefaultValue(false)]
    public bool ShowAddItemRow
    {
        get => DataGrid.ShowAddItemRow;
        set => DataGrid.ShowAddItemRow = value;
    }

    /// <summary>
    /// Drops the contact's cached avatar and redraws the list, after its picture or name changed.
    /// </summary>
    public void UpdateContactAvatar(ContactItem contact)
    {
        (BehaviourHandler as ContactItemBehaviour)?.RemoveCachedAvatar(contact);
        DataGrid.Invalidate();
    }

    public bool CanPrintAll => DataGrid.DataSource != null && DataGrid.DataSource.Count > 0;

    /// <summary>
    /// The contacts a command works on: the selection, or from the context menu on a row outside
    /// the selection only that row.
    /// </summary>
    private List<ContactItem> GetSelectedContacts(bool fromContextMenu)
    {
        if (IsFocusedItemSelected || !fromContextMenu)
        {
            DataGrid.SelectRowsOfSelectedGroupHeaders();
            return SelectedItems.ToList();
        }

        return CurrentItem != null ? new List<ContactItem> { CurrentItem } : new List<ContactItem>();
    }

    public void Open(bool fromContextMenu = false)
    {
        foreach (var contact in GetSelectedContacts(fromContextMenu))
        {
            ContactOperations.OpenContactDetails(contact);
        }
    }

    public void SaveAs(bool fromContextMenu = false)
    {
        var contacts = GetSelectedContacts(fromContextMenu);
        if (contacts.Count > 0)
        {
            ContactOperations.SaveAs(this, contacts);
        }
    }

    public void Print(bool fromContextMenu, bool printPreview)
    {
        Print(GetSelectedContacts(fromContextMenu).Cast<IContact>().ToList(), printPreview);
    }

    public void PrintAll(bool printPreview = false)
    {
        Print(DataGrid.DataSource.Cast<IContact>().ToList(), printPreview);
    }

    private void Print(List<IContact> contacts, bool printPreview)
    {
        if (contacts.Count == 0)
            return;

        try
        {
            RenriVel.Printing.Contact.ContactPrinter.PrintMultiple(this, contacts, new RenriVel.Printing.Contact.ContactPhoneListView(), printPreview);
        }
        catch (System.Drawing.Printing.InvalidPrinterException ex)
        {
            Common.UI.MessageBox.Show(this, string.Format(Resources.UI.Forms.CannotPrint, ex.Message), Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    public void MoveToFolder(Folder? targetFolder, bool fromContextMenu = false) => MoveOrCopyToFolder(targetFolder, true, fromContextMenu);

    public void CopyToFolder(Folder? targetFolder, bool fromContextMenu = false) => MoveOrCopyToFolder(targetFolder, false, fromContextMenu);

    /// <summary>
    /// With no target folder the user is asked for one.
    /// </summary>
    private void MoveOrCopyToFolder(Folder? targetFolder, bool move, bool fromContextMenu)
    {
        var contacts = GetSelectedContacts(fromContextMenu);
        if (contacts.Count > 0)
        {
            ContactOperations.MoveOrCopyToFolder(this, contacts, targetFolder!, move, Folder as Folder);
        }
    }

    #region Drag and drop

    /// <summary>
    /// A mail dropped on a contact offers to add its sender's address to the contact. Contacts
    /// dropped on a contact in a grid grouped by company, name part, job title, profession,
    /// office, gender or tag take that value of the target; contacts dropped on a distribution
    /// list become its members.
    /// </summary>
    private void ControlContacts_DragDrop(object sender, DragEventArgs e)
    {
        try
        {
            if (MailDataObject.IsMailDataObject(e.Data, false))
            {
                var dropItem = DataGrid.GetItem(DataGrid.PointToClient(new Point(e.X, e.Y))) as ContactItem;
                var mails = MailDataObject.GetMails(e.Data).ToList();

                // Pairing works only when exactly one mail is dropped on a contact, and only after
                // the user agrees. The address taken is the sender address of that mail.
                if (dropItem != null && mails.Count == 1 && Common.UI.MessageBox.Show(string.Format(Resources.UI.Controls_base.DoYouWantToPairMailAddress, mails[0].Envelope.From.Address, dropItem.Caption), Resources.UI.Controls_base.PairEmailWithContact, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (!dropItem.Emails.Any(email => email.Email.Address == mails[0].Envelope.From.Address))
                    {
                        dropItem.Emails.Add(new ContactEmail(new RenriVel.Mail.MailAddress(mails[0].Envelope.From.Address), "EMAIL_1", string.Empty));
                    }
                }
            }
            else if (ContactDataObject.IsContactDataObject(e.Data))
            {
                var draggedContacts = ContactDataObject.GetContacts(e.Data).OfType<ContactItem>().ToList();
                if (draggedContacts.Count == 0)
                    return;

                var dropItem = DataGrid.GetItem(DataGrid.PointToClient(new Point(e.X, e.Y)), true) as ContactItem;
                if (dropItem == null)
                    return;

                bool dragInOneFolder = draggedContacts.All(c => c.Folder == FolderNew);
                string? groupColumn = DataGrid.UseGroups ? DataGrid.SortColumn?.Name : null;
                // Without Alt (key state 8 is Ctrl) a drop inside one folder on a grouped grid
                // copies the group value of the target.
                if (dragInOneFolder && (e.KeyState & 8) == 0 && groupColumn != null && SetGroupValue(groupColumn, draggedContacts, dropItem))
                {
                    return;
                }

                if (FolderNew != null && dropItem.Type == ContactType.DistributionList && !draggedContacts.Contains(dropItem))
                {
                    string question = draggedContacts.Count == 1
                        ? string.Format(Resources.UI.Controls_base.DoYouWantToAddContactToDistributionList, draggedContacts[0].Caption, dropItem.Caption)
                        : string.Format(Resources.UI.Controls_base.DoYouWantToAddSelectedContactsToDistributionList, dropItem.Caption);
                    if (Common.UI.MessageBox.Show(question, Resources.UI.Controls_base.MergeContacts, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;

                    // The member list starts with the list's existing members; a member already
                    // present is not added twice, and a dropped list gives its members.
                    var members = ContactOperations.GetDistributionMembers(dropItem).ToList();
                    foreach (var dragged in draggedContacts)
                    {
                        var newMembers = dragged.Type == ContactType.DistributionList
                            ? ContactOperations.GetDistributionMembers(dragged)
                            : new[] { new DistributionMember(dragged) };
                        members.AddRange(newMembers.Where(m => !members.Contains(m)).ToList());
                    }

                    ContactOperations.SaveMembersToDistributionList(dropItem, members, dropItem.Folder);
                    e.Effect = DragDropEffects.None;
                }
            }
        }
        catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is OperationException opEx)
        {
            Common.UI.MessageBox.Show(opEx.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        catch (OperationException ex)
        {
            Common.UI.MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Gives the dragged contacts the value of the grouping column of the contact they were
    /// dropped on; false when the grid is grouped by another column.
    /// </summary>
    private static bool SetGroupValue(string groupColumn, List<ContactItem> contacts, ContactItem target)
    {
        Action<ContactItem> set;
        switch (groupColumn)
        {
            case "Company": set = c => c.Organization = target.Organization; break;
            case "Prefix": set = c => c.Name = new ContactName(target.Name.Prefix, c.Name.FirstName, c.Name.MiddleName, c.Name.LastName, c.Name.Suffix, c.Name.DisplayName, c.Name.NickName, c.Name.Initials, c.Name.Salutation); break;
            case "Given Name": set = c => c.Name = new ContactName(c.Name.Prefix, target.Name.FirstName, c.Name.MiddleName, c.Name.LastName, c.Name.Suffix, c.Name.DisplayName, c.Name.NickName, c.Name.Initials, c.Name.Salutation); break;
            case "Surname": set = c => c.Name = new ContactName(c.Name.Prefix, c.Name.FirstName, c.Name.MiddleName, target.Name.LastName, c.Name.Suffix, c.Name.DisplayName, c.Name.NickName, c.Name.Initials, c.Name.Salutation); break;
            case "Suffix": set = c => c.Name = new ContactName(c.Name.Prefix, c.Name.FirstName, c.Name.MiddleName, c.Name.LastName, target.Name.Suffix, c.Name.DisplayName, c.Name.NickName, c.Name.Initials, c.Name.Salutation); break;
            case "Job Title": set = c => c.Title = target.Title; break;
            case "Profession": set = c => c.Profession = target.Profession; break;
            case "Office": set = c => c.Office = target.Office; break;
            case "Gender": set = c => c.Gender = target.Gender; break;
            case "Category":
                RenriVel.UI.Categories.CommonOperations.SetCategories(contacts.Cast<ICategorizableItem>().ToList(), target.CategoryNames.ToList());
                return true;
            default:
                return false;
        }

        foreach (var contact in contacts)
            set(contact);
        return true;
    }

    #endregion

    #region Context menu

    private void menuStripContext_Opening(object sender, CancelEventArgs e)
    {
        // Send Mail is shown only with a focused contact; it is enabled when at least one active
        // contact has an address.
        menuItem_Context_SendMail.Visible = FocusedContact != null;
        menuItem_Context_SendMail.Enabled = ActiveItems.Any(c => c.Emails.Count > 0 || c.Type == ContactType.DistributionList);
        // Creating a distribution list needs a target folder.
        menuItem_Context_CreateDistributionList.Visible = FolderNew != null;
        menuItem_GroupHeader_CreateDistributionList.Visible = FolderNew != null;
    }

    private void menuStripNoDataLocationContext_Opening(object sender, CancelEventArgs e)
    {
        // New items need a target folder, so both entries are disabled without one.
        menuItem_NoData_NewContact.Enabled = FolderNew != null;
        menuItem_NoData_NewDistributionList.Enabled = FolderNew != null;
    }

    private void menuItem_NoData_NewContact_Click(object sender, EventArgs e)
    {
        ContactOperations.ShowNewContact(this, FolderNew);
    }

    private void menuItem_NoData_NewDistributionList_Click(object sender, EventArgs e)
    {
        ContactOperations.ShowNewDistributionList(this, FolderNew);
    }

    private void menuItem_Context_Open_Click(object sender, EventArgs e)
    {
        Open(true);
    }

    private void menuItem_Context_SendContact_Click(object sender, EventArgs e)
    {
        ContactOperations.SendContacts(GetSelectedContacts(true));
    }

    private void menuItem_Context_SendMail_Click(object sender, EventArgs e)
    {
        ContactOperations.SendEmail(ActiveItems, FocusedContact!, null!);
    }

    private void menuItem_Context_SendEventInvitation_Click(object sender, EventArgs e)
    {
        var contacts = GetSelectedContacts(true);
        if (contacts.Count > 0)
        {
            ContactOperations.SendEventInvitation(contacts);
        }
    }

    /// <summary>
    /// A new distribution list in the current folder, with the active contacts as members; it is
    /// stored and opened so the user can name it.
    /// </summary>
    private void menuItem_Context_CreateDistributionList_Click(object sender, EventArgs e)
    {
        if (FolderNew == null)
            return;

        var list = new ContactItem(new ContactComposer(ContactType.DistributionList));
        ContactOperations.SaveMembersToDistributionList(list, ActiveItems.Select(c => new DistributionMember(c)).ToList(), FolderNew);
        FolderNew.ContactItems.Add(list);
        ContactOperations.OpenContactDetails(list);
    }

    private void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
    {
        SaveAs(true);
    }

    private void menuItem_Context_Delete_Click(object sender, EventArgs e)
    {
        Delete(false, true, UIUtils.IsFusePressed);
    }

    private void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
    {
        MoveToFolder(null, true);
    }

    private void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
    {
        CopyToFolder(null, true);
    }

    private void menuItem_Context_Print_Click(object sender, EventArgs e)
    {
        PrintAll(true);
    }

    private void menuItem_Context_PrintSelected_Click(object sender, EventArgs e)
    {
        Print(true, true);
    }

    private void menuItem_Context_CommunicationHistory_Click(object sender, EventArgs e)
    {
        if (CurrentItem != null)
        {
            ContactOperations.ShowCommunicationHistory(CurrentItem);
        }
    }

    private void menuItem_Context_AttachmentHistory_Click(object sender, EventArgs e)
    {
        if (CurrentItem != null)
        {
            ContactOperations.ShowAttachmentHistory(CurrentItem);
        }
    }

    private void menuItem_Context_Export_ExportToCSV_Click(object sender, EventArgs e)
    {
        ExportWithGUI(Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.CSV, true);
    }

    private void menuItem_Context_Export_ExportToHTML_Click(object sender, EventArgs e)
    {
        ExportWithGUI(Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.HTML, true);
    }

    private void toolStripGroupMenuItemExportToCSV_Click(object sender, EventArgs e)
    {
        ExportWithGUI(Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.CSV, true);
    }

    private void toolStripGroupMenuItemExportToHTML_Click(object sender, EventArgs e)
    {
        ExportWithGUI(Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.HTML, true);
    }

    private void menuItem_Context_Properties_Click(object sender, EventArgs e)
    {
        if (CurrentItem != null)
        {
            ContactOperations.ShowContactProperties(this, CurrentItem);
        }
    }

    private void menuItem_Context_ShowAsVCard_Click(object sender, EventArgs e)
    {
        if (CurrentItem != null)
        {
            UI.Forms.formSource.CreateVCardView(CurrentItem).Show();
        }
    }

    private void menuItem_GroupHeader_CollapseAll_Click(object sender, EventArgs e)
    {
        DataGrid.CollapseAll();
    }

    private void menuItem_GroupHeader_ExpandAll_Click(object sender, EventArgs e)
    {
        DataGrid.ExpandAll();
    }

    private void menuItem_GroupHeader_SendMail_Click(object sender, EventArgs e)
    {
        ContactOperations.SendEmail(ActiveItems, FocusedContact!, null!);
    }

    private void menuItem_GroupHeader_CreateDistributionList_Click(object sender, EventArgs e)
    {
        menuItem_Context_CreateDistributionList_Click(sender, e);
    }

    #endregion

    #region Filter menu

    private void menuStripFilterContext_Opening(object sender, CancelEventArgs e)
    {
        // The tag filter lists the categories of the accounts of the shown folder.
        menuItem_Filter_Tag.RefreshSubmenu();
    }

    /// <summary>
    /// Each fixed filter is a toggle: a click on the checked item clears the filter, otherwise all
    /// filter items are unchecked before this one is checked, so one filter is active at a time.
    /// The filter is named after the menu item's text.
    /// </summary>
    private void ApplyFilter(ToolStripMenuItem menuItem, QueryCondition query)
    {
        if (menuItem.Checked)
        {
            DismissFilter();
            return;
        }

        ResetFilterContextChecked();
        menuItem.Checked = true;
        ChangeFilter(new Filter(query, menuItem.GetToolStripMenuItemExText()));
    }

    private void menuItem_Filter_WithAttachments_Click(object sender, EventArgs e)
    {
        ApplyFilter(menuItem_Filter_WithAttachments, new ItemFlagsQuery(ItemFlags.HasAttachments));
    }

    private void menuItem_Filter_EmailAddress_Click(object sender, EventArgs e)
    {
        ApplyFilter(menuItem_Filter_EmailAddress, new WithEmailAddressQuery());
    }

    private void menuItem_Filter_TelephoneNumber_Click(object sender, EventArgs e)
    {
        ApplyFilter(menuItem_Filter_TelephoneNumber, new WithPhoneNumberQuery());
    }

    private void menuItem_Filter_PostAddress_Click(object sender, EventArgs e)
    {
        ApplyFilter(menuItem_Filter_PostAddress, new WithAddressQuery());
    }

    private void menuItem_Filter_Contacts_Click(object sender, EventArgs e)
    {
        ApplyFilter(menuItem_Filter_Contacts, new ContactTypeQuery(ContactType.Contact));
    }

    private void menuItem_Filter_DistributionLists_Click(object sender, EventArgs e)
    {
        ApplyFilter(menuItem_Filter_DistributionLists, new ContactTypeQuery(ContactType.DistributionList));
    }

    private void menuItem_Filter_Tag_CategoriesChanged(object sender, EventArgs e)
    {
        OnMenuItem_Filter_Tag_CategoriesChanged(menuItem_Filter_Tag, e);
    }

    /// <summary>
    /// Picking a category is handled by the categories-changed event; a click here only clears an
    /// already active tag filter, closing the menu first.
    /// </summary>
    private void menuItem_Filter_Tag_Click(object sender, EventArgs e)
    {
        if (menuItem_Filter_Tag.Checked)
        {
            menuStripFilterContext?.Close();
            DismissFilter();
        }
    }

    #endregion

    #region Open and selection

    /// <summary>
    /// Raised for each selected contact when a contact is opened (double click or Enter); while
    /// it has handlers, they replace opening the contact.
    /// </summary>
    public event EventHandler<ContactDoubleClickedEventArgs>? ContactDoubleClicked;

    /// <summary>
    /// Whether the list selects a row by itself once its contacts are shown.
    /// </summary>
    [System.ComponentModel.DefaultValue(true)]
    public bool ShouldSelectRow { get; set; } = true;

    /// <summary>
    /// Shows the properties of the current contact.
    /// </summary>
    public void ShowContactProperties()
    {
        if (CurrentItem != null)
        {
            ContactOperations.ShowContactProperties(this, CurrentItem);
        }
    }

    /// <summary>
    /// When handlers are subscribed, they replace the built-in form. Each selected contact
    /// raises its own event. Otherwise the selected contacts are opened.
    /// </summary>
    private void HandleBehaviourOnOpen()
    {
        if (ContactDoubleClicked != null)
        {
            foreach (ContactItem item in SelectedItems)
            {
                ContactDoubleClicked(this, new ContactDoubleClickedEventArgs(item));
            }
        }
        else
        {
            Open(false);
        }
    }

    #endregion
}
