/*
 * Lets the user pick a local IM account, lists the IM contacts stored in that account's contact
 * folders, and pairs each one with an existing address-book contact, a new contact, or nothing.
 * Both constructors run initialize, which builds the grid columns and fills the account combo.
 * Changing the selected account rebuilds the rows through loadIMContacts, which auto-pairs them
 * with findMatchingContacts before binding them to the grid. The pair column's drop-down loads
 * every contact only the first time it opens. Import then writes the pairings back to the contact
 * store.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.Jabber;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.IM;

namespace RenriVel.UI.Forms
{
    public partial class FormIMContactImport : BorderlessBaseForm
    {
        /// <summary>
        /// Decides what findMatchingContacts assigns when no existing contact matches:
        /// ImportAndPair marks the row for a new contact, Pair leaves it at UISelectContact, which
        /// means take no action.
        /// </summary>
        public enum DefaultPairMode
        {
            ImportAndPair,
            Pair
        }

        /// <summary>
        /// Grid rows for the selected account. It stays null until an account is selected, and
        /// import and reset do nothing while it is null.
        /// </summary>
        private List<UIIMContact> listIMContacts;
        /// <summary>
        /// Filled by loadContacts on the first drop-down of the pair column, then reused for every
        /// later drop-down.
        /// </summary>
        private List<UIContact> listContacts;
        private DataGridColumn nameColumn;
        /// <summary>
        /// Kept so controlDataGrid_CellNeedForegroundColor can recognise cells of the pair column.
        /// </summary>
        private DataGridColumn pairColumn;
        /// <summary>
        /// Must be set before an account gets selected, because the selection starts matching, and
        /// matching reads this mode.
        /// </summary>
        private readonly DefaultPairMode defaultPairMode;

        /// <summary>
        /// Uses Pair mode, adds an account-type column to the combo's drop-down grid and selects
        /// the first account.
        /// </summary>
        public FormIMContactImport()
        {
            defaultPairMode = DefaultPairMode.Pair;
            initialize();

            DataGridColumn accountColumn = new DataGridColumn("AccountName", 120);
            accountColumn.EditMode = EditModeType.Editable;
            // The setter is null, so this binding is read-only.
            accountColumn.SetBinding<IIMAccount>(
                delegate (IIMAccount item) { return item.AccountType; }, null);
            comboAccounts.DataGrid.Columns.Add(accountColumn);

            // Setting the index fires comboAccounts_SelectedIndexChanged, which loads that
            // account's contacts. With no accounts the grid stays empty.
            if (comboAccounts.Items.Count > 0)
                comboAccounts.SelectedIndex = 0;
        }

        /// <summary>
        /// A null imAccount selects the last account in the combo; otherwise the given account is
        /// selected. This constructor adds no account-type column.
        /// </summary>
        public FormIMContactImport(IIMAccount imAccount, DefaultPairMode defaultPairMode)
        {
            initialize();

            // Assigned after initialize but before the selection below, which triggers matching
            // that reads this mode.
            this.defaultPairMode = defaultPairMode;

            if (imAccount == null)
            {
                // Select last account
                if (comboAccounts.Items.Count > 0)
                    comboAccounts.SelectedIndex = comboAccounts.Items.Count - 1;
            }
            else
                comboAccounts.SelectedItem = imAccount;
        }

        /// <summary>
        /// Shared by both constructors. Loading accounts is skipped in design mode because it reads
        /// Program.AccountManager.
        /// </summary>
        private void initialize()
        {
            InitializeComponent();

            defineColumns();

            if (!UIUtils.DesignMode)
                loadAccounts();
        }

        /// <summary>
        /// The columns are a status icon, a nickname, and an editable pair-with combo. That combo's
        /// drop-down is a master-detail grid of UIContact rows showing name and folder path.
        /// BeginUpdate and EndUpdate group the additions.
        /// </summary>
        private void defineColumns()
        {
            controlDataGrid.BeginUpdate();

            DataGridColumn statusIconColumn = new DataGridColumn("", 24);
            statusIconColumn.UseFixedWidth = true;
            statusIconColumn.SetBindingImage<UIIMContact>(delegate(UIIMContact item) { return item.StatusImage; });
            statusIconColumn.EditMode = EditModeType.Editable;
            statusIconColumn.ContentVerticalAlign = VerticalAlignment.Center;
            controlDataGrid.Columns.Add(statusIconColumn);

            nameColumn = new DataGridColumn(Resources.UI.Forms.Nickname, 120);
            nameColumn.SetBinding<UIIMContact>(
                delegate(UIIMContact item) { return item.DisplayAs; }, null);
            nameColumn.EditMode = EditModeType.Editable;
            controlDataGrid.Columns.Add(nameColumn);

            pairColumn = new DataGridColumn("pairwith", Resources.UI.Forms.PairWith, 190);

            List<DataGridColumn> masterDetailColumns = new List<DataGridColumn>();

            DataGridColumn masterColumnContactName = new DataGridColumn("contact", 200);
            masterColumnContactName.SetBinding<UIContact>(delegate(UIContact item) { return item.DisplayAs; }, null);
            masterDetailColumns.Add(masterColumnContactName);

            DataGridColumn masterColumnFolderName = new DataGridColumn("folder", 250);
            masterColumnFolderName.ForeColor = SystemColors.ControlDark;
            masterColumnFolderName.SetBinding<UIContact>(delegate(UIContact item) { return item.FolderDisplayPath; }, null);

            masterDetailColumns.Add(masterColumnFolderName);

            pairColumn.MasterDetailMinimumComboWidth = 420;
            pairColumn.MasterDetailMaximumComboHeight = 300;

            pairColumn.EditMode = EditModeType.Editable;
            // The getter goes through ContactPairWith, which returns null for UISelectContact. The
            // setter stores whichever UIContact was chosen in the drop-down.
            pairColumn.SetBinding<UIIMContact>(
                delegate(UIIMContact item) { return item.ContactPairWith; },
                delegate(UIIMContact item, object value) { item.ContactPairWith = (UIContact)value; });

            // The row object itself is the key, and ContactCaption supplies the closed-cell text,
            // for example "Name (Folder path)" for an existing contact.
            pairColumn.SetMasterDetailMode<UIIMContact, UIIMContact>(
                masterDetailColumns,
                delegate(UIIMContact item) { return item; },
                delegate(UIIMContact item) { return item.ContactCaption; });
            pairColumn.EditStyle = EditStyleType.ComboBox;

            controlDataGrid.Columns.Add(pairColumn);

            controlDataGrid.EndUpdate();
        }

        /// <summary>
        /// The combo lists only local IM accounts. loadIMContacts later casts the selected account
        /// to IAccountWithFolder.
        /// </summary>
        private void loadAccounts()
        {
            foreach (IIMAccount acc in RenriVel.Program.AccountManager.LocalIMAccounts)
                comboAccounts.Items.Add(acc);
        }

        /// <summary>
        /// Every account change rebuilds the rows, so pairing choices made for the previous account
        /// are lost.
        /// </summary>
        private void comboAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            menuItem_Context_ShowProfile.Enabled = true;

            loadIMContacts((IIMAccount)comboAccounts.SelectedItem);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Copies every item of the all-contacts view, disposes the view, and sorts the copies by
        /// display name. The two sentinels are inserted after sorting so they stay on top: index 0
        /// is take no action, index 1 is new contact.
        /// </summary>
        private void loadContacts()
        {
            listContacts = new List<UIContact>();
            using (ICollectionView<ContactItem> view = RenriVel.Program.AccountManager.AllContactsFolder
                .CreateContactView(DiscardingUIDispatcher.Instance, default))
            {
                foreach (ContactItem contact in view)
                    listContacts.Add(new UIItemContact(contact));
            }
            listContacts.Sort(new UIContactComparer());

            listContacts.Insert(0, UISelectContact.Instance);
            listContacts.Insert(1, UINewContact.Instance);
        }

        private void loadIMContacts(IIMAccount account)
        {
            listIMContacts = new List<UIIMContact>();

            // An account that is not an IAccountWithFolder throws InvalidCastException here.
            foreach (Folder homeFolder in ((IAccountWithFolder)account).GetHomeSet(FolderType.Contact))
            {
                foreach (IContact contact in homeFolder.CreateFilteredFolder(new ImContactTypeQuery(IMContactType.Contact), false).ContactItems)
                {
                    // Only contacts with exactly one IM entry become rows. The foreach with break
                    // just takes that single entry.
                    if (contact.InstantMessengers.Count == 1)
                        foreach (ContactIM im in contact.InstantMessengers)
                        {
                            UIIMContact ic = new UIIMContact(this, account, contact.Caption, im);
                            listIMContacts.Add(ic);
                            break;
                        }
                }
            }
            // Sorted by display name. Null entries sort first.
            listIMContacts.Sort(new UIIMContactComparer());

            // Matching runs before binding, so the grid opens with its suggested pairings already
            // set.
            findMatchingContacts(listIMContacts);

            BindableList<UIIMContact> bindableList = new BindableList<UIIMContact>(listIMContacts);
            controlDataGrid.SetDataSource(bindableList);
            controlDataGrid.Invalidate();
        }

        /// <summary>
        /// Each IM contact goes through two passes over every mail-capable folder account: first by
        /// UIN or mail, then by name only if the first pass finds nothing. Each break leaves only
        /// the inner loop, so when several accounts match, the last account's hit wins.
        /// </summary>
        private void findMatchingContacts(IList<UIIMContact> list)
        {
            foreach (UIIMContact imContact in list)
            {
                // Match existing IM contact
                ContactItem foundContact = null;
                foreach (IAccountWithFolder account in RenriVel.Program.AccountManager.AccountsWithFolders.Where(a => a.AccountType.HasFlag(AccountType.Mail)))
                {
                    foreach (ContactItem contact in account.FolderCache.AllItemFolder.ContactItems.FindItemsByUinOrMail(imContact.UIN))
                    {
                        foundContact = contact;
                        break;
                    }
                }

                // Match name
                if (foundContact == null)
                {
                    foreach (IAccountWithFolder account in RenriVel.Program.AccountManager.AccountsWithFolders.Where(a => a.AccountType.HasFlag(AccountType.Mail)))
                    {
                        // A null display name is searched as the empty string, together with the
                        // UIN.
                        foreach (ContactItem contact in account.FolderCache.AllItemFolder.ContactItems.FindItemsByName(imContact.DisplayAs ?? string.Empty, imContact.UIN))
                        {
                            foundContact = contact;
                            break;
                        }
                    }
                }

                // An unmatched row keeps UISelectContact in Pair mode.
                if (foundContact != null)
                    imContact.ContactPairWith = new UIItemContact(foundContact);
                else if (defaultPairMode == DefaultPairMode.ImportAndPair)
                    imContact.ContactPairWith = UINewContact.Instance;
            }
        }

        /// <summary>
        /// Raised when the pair combo opens, and acted on only while a row is focused. Each time it
        /// wraps the same cached list in a new BindableList.
        /// </summary>
        private void controlDataGrid_NeedMasterDetailDataSource(object sender, DataGridNeedMasterDetailDataSourceEventArgs e)
        {
            if (controlDataGrid.FocusedItem != null)
            {
                if (listContacts == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    loadContacts();
                    Cursor.Current = Cursors.Default;
                }

                BindableList<UIContact> bindableList = new BindableList<UIContact>(listContacts);
                e.MasterDetailDataGrid.SetDataSource(bindableList);
            }
        }

        /// <summary>
        /// Runs two passes over the rows. The first asks for a target folder once, but only if some
        /// row is marked new. The second creates contacts or merges IM entries. Cancelling the
        /// folder dialog returns before anything is written.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            if (listIMContacts != null)
            {
                int updateCount = 0;
                int insertCount = 0;

                // Default folder for new contacts
                Folder newContactFolder = null;
                string newContactCategory = null;

                foreach (UIIMContact item in listIMContacts)
                {
                    if (item.ContactPairWith is UINewContact)
                    {
                        // Show folder selection form
                        newContactFolder = RenriVel.Program.AccountManager.FallbackMailAccount
                            .GetSpecialFolder(SpecialFolderType.DefaultContacts, true);

                        using (formSelectFolder frm = new formSelectFolder(newContactFolder, FolderType.Contact, false, false))
                        {
                            if (frm.ShowDialog() != DialogResult.OK)
                                return;
                            newContactFolder = frm.SelectedFolder;
                            // A selected folder that maps to a category is replaced by its
                            // account's default contacts folder. New contacts then carry that
                            // category.
                            if (newContactFolder?.AssociatedCategoryName != null)
                            {
                                // Use root folder but assign a category 
                                newContactCategory = newContactFolder.AssociatedCategoryName;
                                newContactFolder = newContactFolder.Account.GetSpecialFolder(SpecialFolderType.DefaultContacts, false);
                            }
                            // Stops after the first new-contact row, so the folder is asked for at
                            // most once.
                            break;
                        }
                    }
                }

                Cursor.Current = Cursors.WaitCursor;

                foreach (UIIMContact item in listIMContacts)
                {
                    // Rows left at take no action read as null through ContactPairWith, so they
                    // match neither branch and are skipped.
                    if (item.ContactPairWith is UINewContact)
                    {
                        string displayAs = item.DisplayAs ?? string.Empty;

                        // The display name fills the caption and two name positions. Every other
                        // field is empty, MinValue or null.
                        ContactComposer ct = new ContactComposer(ContactType.Contact, Gender.Unknown, DateTime.MinValue,
                            new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, displayAs, displayAs, string.Empty, string.Empty),
                            displayAs, string.Empty, string.Empty, string.Empty, null, null, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, null,
                            null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                            string.Empty, string.Empty, DateTime.MinValue, string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue, string.Empty, string.Empty,
                             string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                             ContactClass.None);

                        ct.InstantMessengers.Add(item.ContactIM);
                        if (newContactCategory != null)
                            ct.CategoryNames.Add(newContactCategory);

                        ContactItem cti = new ContactItem(ct);
                        newContactFolder.ContactItems.Add(cti);
                        // updateCount counts created contacts, which is how the message formats
                        // below use it.
                        updateCount++;
                    }
                    else if (item.ContactPairWith is UIItemContact)
                    {
                        UIItemContact uct = (UIItemContact)item.ContactPairWith;
                        // An IM entry already present on the target contact, compared by
                        // SpecificUin, is not added again and is not counted.
                        bool alreadyExists = false;
                        foreach (ContactIM im in uct.Contact.InstantMessengers)
                        {
                            if (im.SpecificUin == item.ContactIM.SpecificUin)
                            {
                                alreadyExists = true;
                                break;
                            }
                        }
                        if (!alreadyExists)
                        {
                            uct.Contact.InstantMessengers.Add(item.ContactIM);
                            insertCount++;
                        }
                    }
                }

                Cursor.Current = Cursors.Default;

                // Picks the message from the two counts. When both are zero, no message is shown.
                if (updateCount > 0 && insertCount > 0)
                    RenriVel.Common.UI.MessageBox.Show(this,
                        string.Format(RenriVel.Resources.UI.Forms.Contacts0WereCreatedAnd1IMContactsWereMerged, updateCount, insertCount),
                        RenriVel.Resources.UI.Forms.ContactImportFinished);
                else if (updateCount > 0)
                    RenriVel.Common.UI.MessageBox.Show(this, string.Format(RenriVel.Resources.UI.Forms.Contacts0WereCreated, updateCount),
                        RenriVel.Resources.UI.Forms.ContactImportFinished);
                else if (insertCount > 0)
                    RenriVel.Common.UI.MessageBox.Show(this, string.Format(RenriVel.Resources.UI.Forms.IM0ContactsWereMergedWithExistingContacts, insertCount),
                        RenriVel.Resources.UI.Forms.ContactImportFinished);
            }
        }

        /// <summary>
        /// The cast relies on grid rows being UIIMContact.
        /// </summary>
        private void contextMenuShowProfile_Click(object sender, EventArgs e)
        {
            if (controlDataGrid.FocusedItem != null)
            {
                UIIMContact currentContact = (UIIMContact)controlDataGrid.FocusedItem;
                IMManager.ShowProfile(currentContact.Account, currentContact.ContactIM.SpecificUin);
            }
        }

        /// <summary>
        /// Every row goes back to take no action. Invalidate redraws the grid, because changing
        /// these fields does not refresh it.
        /// </summary>
        private void buttonResetAll_Click(object sender, EventArgs e)
        {
            if (listIMContacts != null)
            {
                foreach (UIIMContact item in listIMContacts)
                    item.ContactPairWith = UISelectContact.Instance;
                controlDataGrid.Invalidate();
            }
        }

        private void controlDataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
        {
            // Only cells of the pair column are considered for recolouring.
            if (e.Column.Equals(pairColumn))
            {
                if (((UIIMContact)e.BoundObject.EnsureNotNull()).ContactPairWith is UISelectContact)
                    e.Color = SystemColors.ControlDark;
            }
        }

        /// <summary>
        /// Chooses the text for each account row in the combo. IceWarp chat accounts get "
        /// (TeamChat)" appended; Jabber accounts whose binding account is a BindingAccountBase get
        /// " (chat)".
        /// </summary>
        private void comboAccounts_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
        {
            IIMAccount account = e.BoundObject as IIMAccount;
            if (account != null)
            {
                if (account is IceWarpChatAccount)
                    e.Value = account.Configuration.AccountName + " (TeamChat)";
                else if (account is JabberAccount && AccountUtils.GetBindingAccount(account) is BindingAccountBase)
                    e.Value = account.Configuration.AccountName + " (chat)";
                else
                    e.Value = account.Configuration.AccountName;
            }
        }

        /// <summary>
        /// One grid row: a single IM entry from a stored contact, the account it was loaded for,
        /// and the chosen pairing. parentControl is used only to scale the 16x16 status icon.
        /// </summary>
        public class UIIMContact
        {
            private readonly Control parentControl;
            private readonly IIMAccount account;
            private readonly string displayAs;
            private readonly string uin;
            private readonly ContactIM contactIM;
            private UIContact contactPairWith;

            public IIMAccount Account => account;

            public string DisplayAs => displayAs;

            public string UIN => uin;

            /// <summary>
            /// Fetched again on every access.
            /// </summary>
            public Image StatusImage => OnlineStatusManager.GetOnlineStatusBitmap(account, contactIM,
                ScaleUtils.Scale(parentControl, new Size(16, 16)));

            public ContactIM ContactIM => contactIM;

            /// <summary>
            /// The getter hides the UISelectContact sentinel as null, while the field keeps it.
            /// This is why the import code tests only for UINewContact and UIItemContact.
            /// </summary>
            public UIContact ContactPairWith
            {
                get { if (contactPairWith is UISelectContact) return null; else return contactPairWith; }
                set { contactPairWith = value; }
            }

            /// <summary>
            /// Reads the field directly, so the take-no-action state still gets its own caption.
            /// </summary>
            public string ContactCaption
            {
                get
                {
                    if (contactPairWith is UIItemContact)
                    {
                        return string.Format("{0} ({1})",
                            ((UIItemContact)contactPairWith).DisplayAs,
                            ((UIItemContact)contactPairWith).FolderDisplayPath);
                    }

                    if (contactPairWith is UISelectContact)
                        return Resources.UI.Forms.SelectContact;

                    // Covers UINewContact, which shows its own text, and a null field, which shows
                    // as empty.
                    return contactPairWith?.DisplayAs ?? string.Empty;
                }
            }

            public UIIMContact(Control parentControl, IIMAccount account, string displayAs, ContactIM im)
            {
                this.parentControl = parentControl;
                // A null SpecificUin is stored as empty, so the matching searches never receive
                // null.
                uin = im.SpecificUin == null ? string.Empty : im.SpecificUin;
                this.displayAs = displayAs;
                contactIM = im;
                contactPairWith = UISelectContact.Instance;
                this.account = account;
            }
        }

        /// <summary>
        /// Base type for the three pairing choices. ToString returns DisplayAs for any default text
        /// display.
        /// </summary>
        public abstract class UIContact
        {
            public abstract string DisplayAs { get; }
            public abstract string FolderDisplayPath { get; }

            public override string ToString()
            {
                return DisplayAs;
            }
        }

        public class UIItemContact : UIContact
        {
            private readonly ContactItem contact;

            public override string DisplayAs => Contact.Caption;

            /// <summary>
            /// Assumes the contact has a folder.
            /// </summary>
            public override string FolderDisplayPath => Contact.Folder.DisplayPath;

            public ContactItem Contact => contact;

            /// <summary>
            /// Equality follows the wrapped ContactItem. The wrapper made in findMatchingContacts
            /// therefore equals the one made in loadContacts for the same contact.
            /// </summary>
            public override bool Equals(object obj)
            {
                UIItemContact uic = obj as UIItemContact;
                return uic != null && object.Equals(uic.Contact, Contact);
            }

            public override int GetHashCode()
            {
                return Contact.GetHashCode();
            }

            public UIItemContact(ContactItem contact)
            {
                this.contact = contact;
            }
        }

        /// <summary>
        /// Singleton with a private constructor, recognised by type checks rather than by
        /// reference.
        /// </summary>
        public class UISelectContact : UIContact
        {
            public static UISelectContact Instance = new UISelectContact();

            private UISelectContact() { }

            public override string DisplayAs => Resources.UI.Forms.TakeNoAction;

            public override string FolderDisplayPath => string.Empty;
        }

        /// <summary>
        /// Singleton marking a row for creation of a new contact during import.
        /// </summary>
        public class UINewContact : UIContact
        {
            public static UINewContact Instance = new UINewContact();

            private UINewContact() { }

            public override string DisplayAs => Resources.UI.Forms.PairAsNewContact;

            public override string FolderDisplayPath => string.Empty;
        }

        /// <summary>
        /// Null sorts before non-null. Names are compared with the culture-sensitive
        /// string.Compare.
        /// </summary>
        public class UIIMContactComparer : IComparer<UIIMContact>
        {
            public UIIMContactComparer()
            {
            }

            public int Compare(UIIMContact x, UIIMContact y)
            {
                if (x == null && y == null)
                    return 0;
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;

                return string.Compare(x.DisplayAs, y.DisplayAs);
            }
        }

        /// <summary>
        /// Same ordering rule for pairing choices. It runs before the sentinels are inserted, so
        /// they are never sorted.
        /// </summary>
        public class UIContactComparer : IComparer<UIContact>
        {
            public UIContactComparer()
            {
            }

            public int Compare(UIContact x, UIContact y)
            {
                if (x == null && y == null)
                    return 0;
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;

                return string.Compare(x.DisplayAs, y.DisplayAs);
            }
        }
    }
}
