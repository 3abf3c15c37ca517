/*
 * Shows a contact picker dialog. It lists contacts from a chosen folder, narrowed in turn by the
 * list's filter menu, an optional caller query, the search box text and, in mail modes, a rule
 * that keeps only distribution lists or contacts with a primary email. The SelectContactType given
 * to the constructor decides which recipient text boxes are visible and where addMail copies the
 * list selection on OK or double-click. Every change to the folder, the menu filter, the search
 * text or ListFilter goes through AssignFolderToList, which rebuilds the filtered folder chain and
 * hands it to the list. The loaded flag, set in OnLoad, separates settings stored before the form
 * is shown from settings applied at once afterwards.
 */
namespace RenriVel.UI.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using RenriVel.Common.UI;
    using RenriVel.Common.UI.Controls.ControlDataGrid;
    using RenriVel.Common.UI.Controls.ControlTextBox;
    using RenriVel.Common.UI.Controls.Renderer;
    using RenriVel.Common.UI.Themes;
    using RenriVel.RestoreState;
    using RenriVel.Storage;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Application.Contact;
    using RenriVel.Storage.Contact.Query;
    using RenriVel.Storage.Filter;
    using RenriVel.Storage.Query;
    using RenriVel.Storage.Query.TextConversion;
    using RenriVel.UI.Controls.Contact;
    using RenriVel.UI.DataObjects;
    using CheckBoxRenderer = RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer;
    using MessageBox = RenriVel.Common.UI.MessageBox;

    /// <summary>
    /// Callers read the outcome through DialogResult, SelectedContact, SelectedContacts or the
    /// public recipient text boxes, and can fill those boxes before showing the form.
    /// </summary>
    public class formSelectContact : BorderlessBaseForm
    {
        /// <summary>
        /// Picks which of textTo, textCC or textBCC receives contacts in SendMail mode when OK is
        /// pressed or a contact is double-clicked without checkboxes; the To, CC and Bcc buttons
        /// update it.
        /// </summary>
        public enum ActiveMailField
        {
            To,
            CC,
            Bcc
        }

        public delegate void SelectContactCallback(ContactItem contact);

        /// <summary>
        /// Fixed once in the constructor and kept in the readonly type field. Apart from control
        /// visibility, it decides whether AssignFolderToList applies the email rule, whether
        /// IsContactOk lets contacts without a primary email through, and where Confirm and the
        /// double-click handler send the selection.
        /// </summary>
        public enum SelectContactType
        {
            /// <summary>
            /// In this dialog are all To, CC and BCC fields visible.
            /// The MouseDoubleClick event fire to active mail field.
            /// Contact must have primary mail.
            /// </summary>
            SendMail,

            /// <summary>
            /// Mail section of this dialog is not visible.
            /// The MouseDoubleClick event fire to mail section.
            /// Contact must have primary mail.
            /// </summary>
            ChooseEmail,

            /// <summary>
            /// Mail section of this dialog is not visible.
            /// The MouseDoubleClick event fire to mail section.
            /// Contact doesn't have primary mail.
            /// </summary>
            ChooseContact,

            /// <summary>
            /// Mail controls are not visible. Standard ControlContacts is displayed.
            /// MouseDoubleClick event fire to ContactList.
            /// </summary>
            BrowseList,

            /// <summary>
            /// This mode is for selecting one or more emails.
            /// Variants: one or more contacts has more email addresses, one or more contacts has no email address.
            /// Insert only email address.
            /// </summary>
            ChooseEmailAddressOnly
        }

        /// <summary>
        /// Filter last reported by the list's filter menu through FilterChanged, and null until
        /// then. AssignFolderToList applies its Query first and passes its Name to SetFolderAsync.
        /// </summary>
        RenriVel.Storage.Filter.Filter filter;
        /// <summary>
        /// Folder currently listed. It comes from the constructor and is replaced on every folder
        /// combo change, so it can become null when the combo has no selection.
        /// </summary>
        RenriVel.Storage.Application.Folder folder;
        /// <summary>
        /// Caller-supplied condition that is layered on after the menu filter; see ListFilter.
        /// </summary>
        RenriVel.Storage.Query.QueryCondition listFilter;
        /// <summary>
        /// When true, every folder change is written to Settings.AddressBookFolder. GetLastFolder
        /// reads that setting so the next dialog opens on the same folder.
        /// </summary>
        private bool persistSelectedFolder = true;

        /// <summary>
        /// Defaults to To, the first enum value, until a recipient button is pressed or the caller
        /// sets it.
        /// </summary>
        public ActiveMailField ActiveField;

        private readonly SelectContactType type;

        /// <summary>
        /// Set if users changed something in the dialog.
        /// </summary>
        private bool somethingChanged;

        /// <summary>
        /// Run by the optional extra button. When it is null, clicking the button does nothing.
        /// </summary>
        private readonly Action otherAction;

        /// <summary>
        /// Set at the start of OnLoad. Before then, ShowCheckboxes and ListFilter only store their
        /// value and OnLoad applies it. Afterwards, both take effect immediately.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// When true, Confirm asks the user before accepting, using ConfirmationText as the prompt.
        /// </summary>
        private bool requiresConfirmation;
        private string confirmationText = string.Empty;

        /// <summary>
        /// Check-box glyphs drawn for the current theme and DPI by createImages and freed by
        /// ReleaseImages. They are rebuilt on load, on theme change and on DPI change.
        /// </summary>
        private Bitmap bitmapCheck;
        private Bitmap bitmapCheckMixed;
        private Bitmap bitmapCheckOff;
        private Bitmap bitmapCheckOffDisabled;

        private bool showCheckboxes;

        /// <summary>
        /// Setting it to true after load switches the grid into select mode at once. Setting it to
        /// false never leaves select mode. Before load, OnLoad enters select mode instead. With
        /// checkboxes on, a double-click toggles the contact in textUsers and skips the per-type
        /// routing.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowCheckboxes
        {
            get => this.showCheckboxes;
            set
            {
                if (this.showCheckboxes != value)
                {
                    this.showCheckboxes = value;
                    if (this.loaded && this.showCheckboxes)
                    {
                        this.EnterSelectMode();
                    }
                }
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool RequiresConfirmation
        {
            get => this.requiresConfirmation;
            set => this.requiresConfirmation = value;
        }

        /// <summary>
        /// Used as a string.Format pattern with one argument, the number of contacts with addresses
        /// in textUsers, so any placeholder above {0} makes string.Format throw.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Localizable(true)]
        public string ConfirmationText
        {
            get => this.confirmationText;
            set => this.confirmationText = value;
        }

        /// <summary>
        /// When true, a double-click confirms and closes the dialog, but only when checkboxes are
        /// off, no handler is attached to ContactDoubleClicked, and BrowseList did not just open
        /// the contact's properties.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool SelectByDoubleClick { set; get; }

        /// <summary>
        /// Keeps the list from selecting a row by itself: OnLoad turns ShouldSelectRow off, OnShown
        /// clears the selected rows, and AssignFolderToList skips auto-selecting a lone item.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool ClearInitialSelection { set; get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ButtonAddContactVisible
        {
            get => this.toolStripLookButtonAddContact.Visible;
            set => this.toolStripLookButtonAddContact.Visible = value;
        }

        /// <summary>
        /// Disabling the combo keeps the list on the folder passed to the constructor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FolderSelectionEnabled
        {
            get => this.comboSelectFolder.Enabled;
            set => this.comboSelectFolder.Enabled = value;
        }
        
        /// <summary>
        /// Extra query applied after the menu filter and before the search text. Setting it after
        /// load rebuilds the list immediately; before load, the value is only stored.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QueryCondition ListFilter
        {
            get => this.listFilter;
            set
            {
                this.listFilter = value;
                if (this.loaded)
                {
                    this.AssignFolderToList();
                }
            }
        }

        [System.ComponentModel.DefaultValue(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PersistSelectedFolder
        {
            get => this.persistSelectedFolder;
            set => this.persistSelectedFolder = value;
        }

        /// <summary>
        /// Raised with the double-clicked contact, and also by Confirm: with all selected items in
        /// ChooseEmail modes, and with the focused contact in BrowseList. While any handler is
        /// attached, BrowseList no longer opens contact properties and SelectByDoubleClick no
        /// longer closes the dialog.
        /// </summary>
        [System.ComponentModel.Category("ContactList")]
        public event System.EventHandler<ItemEventArgs<ContactItem>> ContactDoubleClicked;

        /// <summary>
        /// The list's current item, which can differ from the checked contacts or the contacts
        /// placed in the text boxes.
        /// </summary>
        public ContactItem SelectedContact
        {
            get
            {
                return this.controlContacts1.CurrentItem;
            }
        }

        public IEnumerable<ContactItem> SelectedContacts => this.controlContacts1.SelectedItems;

        /// <summary>
        /// Shared setup run first by every public constructor. It builds the controls, removes five
        /// entries from the list's filter menu, and subscribes to FilterChanged so menu choices
        /// feed AssignFolderToList.
        /// </summary>
        private formSelectContact()
        {
            this.InitializeComponent();

            var grid = this.controlContacts1.DataGrid;
            grid.BorderStyle = BorderStyle.FixedSingle;

            // The filter menu may be absent, so its entries are removed only when it exists.
            if (this.controlContacts1.FilterContextMenuStrip is not null)
            {
                this.controlContacts1.FilterContextMenuStrip.Items.Remove(this.controlContacts1.menuItem_Filter_WithAttachments);
                this.controlContacts1.FilterContextMenuStrip.Items.Remove(this.controlContacts1.menuItem_Filter_EmailAddress);
                this.controlContacts1.FilterContextMenuStrip.Items.Remove(this.controlContacts1.menuItem_Filter_TelephoneNumber);
                this.controlContacts1.FilterContextMenuStrip.Items.Remove(this.controlContacts1.menuItem_Filter_PostAddress);
                this.controlContacts1.FilterContextMenuStrip.Items.Remove(this.controlContacts1.menuItem_Filter_Separator2);
            }


            this.toolStripLookButtonAddContact.ImageList = RenriVel.MultiResImageResources.NewContact;
            this.controlContacts1.FilterChanged += this.ControlContacts_FilterChanged;
        }

        /// <summary>
        /// Stores the chosen menu filter and rebuilds the list. The search text and listFilter
        /// still apply on top of it.
        /// </summary>
        void ControlContacts_FilterChanged(object sender, Filter e)
        {
            this.filter = e;
            this.AssignFolderToList();
        }

        /// <summary>
        /// Opens on the folder saved in settings from the last use. The main constructor swaps in
        /// the all-contacts folder when nothing is saved or the saved folder holds no contacts.
        /// </summary>
        public formSelectContact(formSelectContact.SelectContactType type, bool multiSelect)
            : this(type, multiSelect, GetLastFolder(), null, null)
        { }

        public formSelectContact(formSelectContact.SelectContactType type, bool multiSelect, RenriVel.Storage.Application.Folder folder)
            : this(type, multiSelect, folder, null, null)
        { }

        /// <summary>
        /// When otherText is not null, the extra button is shown with that caption; otherAction
        /// runs when it is clicked.
        /// </summary>
        public formSelectContact(formSelectContact.SelectContactType type, bool multiSelect, RenriVel.Storage.Application.Folder folder, string otherText, Action otherAction)
            : this()
        {
            // In design mode all mode setup is skipped, so type keeps its default SendMail and
            // folder stays null.
            if (!UIUtils.DesignMode)
            {
                // A missing folder, or one that holds no contacts, is replaced with the
                // all-contacts folder. This way the list always starts on a contacts source.
                if (folder is null || (folder.Type & RenriVel.Storage.Application.FolderType.Contact) == 0)
                {
                    folder = RenriVel.Program.AccountManager.AllContactsFolder;
                }

                // Matches the folder combo height to the search box so the header row lines up.
                this.comboSelectFolder.Height = this.textSearch.Height;

                // Removed again in Dispose so the shared ThemeManager instance does not keep a
                // closed form referenced.
                ThemeManager.Instance.ThemeChanged += this.Instance_ThemeChanged;


                // Each mode hides the boxes it does not use. SendMail keeps To, CC and BCC.
                // ChooseEmail and ChooseEmailAddressOnly keep only textUsers. ChooseContact and
                // BrowseList hide all four.
                switch (type)
                {
                    case formSelectContact.SelectContactType.SendMail:
                        this.textUsers.Visible = false;
                        this.buttonUsers.Visible = false;
                        break;
                    case formSelectContact.SelectContactType.ChooseEmail:
                        this.textTo.Visible = false;
                        this.buttonTo.Visible = false;
                        this.textCC.Visible = false;
                        this.buttonCC.Visible = false;
                        this.textBCC.Visible = false;
                        this.buttonBCC.Visible = false;

                        if (multiSelect)
                        {
                            // loaded is still false here, so this only stores the flag; OnLoad
                            // later enters select mode.
                            this.ShowCheckboxes = true;
                        }

                        this.controlContacts1.ShouldSelectRow = false;
                        break;
                    case formSelectContact.SelectContactType.ChooseContact:
                        this.textUsers.Visible = false;
                        this.buttonUsers.Visible = false;
                        this.textTo.Visible = false;
                        this.buttonTo.Visible = false;
                        this.textCC.Visible = false;
                        this.buttonCC.Visible = false;
                        this.textBCC.Visible = false;
                        this.buttonBCC.Visible = false;

                        // OK starts disabled and is enabled by
                        // controlContacts1_SelectedContactChanged once a contact is selected.
                        this.buttonOk.Enabled = false;

                        if (multiSelect)
                        {
                            this.ShowCheckboxes = true;
                        }
                        break;
                    case formSelectContact.SelectContactType.BrowseList:
                        this.textUsers.Visible = false;
                        this.buttonUsers.Visible = false;
                        this.textTo.Visible = false;
                        this.buttonTo.Visible = false;
                        this.textCC.Visible = false;
                        this.buttonCC.Visible = false;
                        this.textBCC.Visible = false;
                        this.buttonBCC.Visible = false;

                        // Cancel is hidden, and OK, relabelled Close, takes its place.
                        this.buttonCancel.Visible = false;
                        this.buttonOk.Text = RenriVel.Resources.UI.Forms.Close;
                        this.buttonOk.Location = this.buttonCancel.Location;
                        break;

                    case formSelectContact.SelectContactType.ChooseEmailAddressOnly:
                        this.textTo.Visible = false;
                        this.buttonTo.Visible = false;
                        this.textCC.Visible = false;
                        this.buttonCC.Visible = false;
                        this.textBCC.Visible = false;
                        this.buttonBCC.Visible = false;

                        // Switches textUsers to the AddressOnly insert style.
                        this.textUsers.EmailInsert = RenriVel.UI.Controls.TextBox.ControlContactTextBox.EmailInsertStyle.AddressOnly;

                        if (multiSelect)
                        {
                            this.ShowCheckboxes = true;
                        }
                        break;
                }

                this.controlContacts1.AllowContactsMultiSelect = multiSelect;
                this.type = type;
                this.folder = folder;



                this.controlContacts1.DataGrid.UseGroups = RenriVel.Program.Settings.UseGroupsInContactsView;
            }

            if (otherText != null)
            {
                this.buttonOther.Text = otherText;
                this.buttonOther.Visible = true;
            }

            this.otherAction = otherAction;
        }

        /// <summary>
        /// Reads the folder path saved by comboSelectFolder_SelectedFolderChanged. An empty setting
        /// gives null, which the main constructor replaces with the all-contacts folder.
        /// </summary>
        private static RenriVel.Storage.Application.Folder GetLastFolder()
        {
            string lastFolder = RenriVel.Program.Settings.AddressBookFolder;
            if (lastFolder != string.Empty)
            {
                return RenriVel.Program.AccountManager.GetFolder(lastFolder);
            }
            return null;
        }

        /// <summary>
        /// Walks every item of the all-contacts folder, whichever folder is shown, and adds all
        /// items that IsContactOk accepts to textUsers in a single call. The view uses a discarding
        /// UI dispatcher and no cancellation token, and it is disposed once the loop ends.
        /// </summary>
        public void SelectAllContactsPossible()
        {
            List<ContactItem> c = new List<ContactItem>();
            using (var view = RenriVel.Program.AccountManager.AllContactsFolder.CreateContactView(Storage.Views.DiscardingUIDispatcher.Instance, System.Threading.CancellationToken.None))
            {
                foreach (ContactItem item in view)
                {
                    if (this.IsContactOk(item))
                    {
                        c.Add(item);
                    }
                }
            }
            this.textUsers.AddContactsWithCheck(c, false);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ButtonOkText
        {
            get => this.buttonOk.Text;
            set => this.buttonOk.Text = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ButtonUsersText
        {
            get => this.buttonUsers.Text;
            set => this.buttonUsers.Text = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ButtonUsersVisible
        {
            get => this.buttonUsers.Visible;
            set => this.buttonUsers.Visible = value;
        }

        /// <summary>
        /// Refreshes both theme-dependent parts of the form: the search error bar colours and the
        /// check-box bitmaps.
        /// </summary>
        private void Instance_ThemeChanged(object sender, EventArgs e)
        {
            this.refreshInfoColor();
            this.createImages();
        }

        /// <summary>
        /// Gives the search error bar the active theme's information bar colours.
        /// </summary>
        private void refreshInfoColor()
        {
            var theme = ThemeManager.Instance.GetActiveTheme(this);
            this.panelSearchError.BackColor = theme.InformationBarBackground;
            this.labelSearchError.ForeColor = theme.InformationBarForeground;
        }

        /// <summary>
        /// ChooseContact accepts any contact; every other mode accepts distribution lists and
        /// contacts with a primary email. Example: a person with no primary email passes in
        /// ChooseContact but fails in SendMail.
        /// </summary>
        private bool IsContactOk(ContactItem contact)
        {
            return this.type == formSelectContact.SelectContactType.ChooseContact
                       || contact.Type == RenriVel.Contact.ContactType.DistributionList 
                       || contact.PrimaryEmail != null;
        }

        /// <summary>
        /// Copies the list selection into the given text box. With exactly one item selected that
        /// fails IsContactOk, it shows a message and adds nothing. With several selected, no
        /// message appears and only the qualifying items are added. Example: three selected and one
        /// without email gives two added silently.
        /// </summary>
        private void addMail(RenriVel.UI.Controls.TextBox.ControlContactTextBox tb)
        {
            bool show_warning = false;

            // Any(x => true) tests for a first item and ElementAtOrDefault(1) == null for the lack
            // of a second, so this branch runs only for a single selection.
            if (this.controlContacts1.SelectedItems.Any(x => true)
                && this.controlContacts1.SelectedItems.ElementAtOrDefault(1) == null)
            {
                // The loop body breaks on its first pass either way, so only that one item is
                // checked.
                foreach (ContactItem contact in this.controlContacts1.SelectedItems)
                {
                    if (this.IsContactOk(contact))
                    {
                        break;
                    }
                    else
                    {
                        MessageBox.Show(this,
                            RenriVel.Resources.UI.Forms.ThisContactCannotBeAdded,
                            RenriVel.Resources.UI.Forms.NoPrimaryEmail,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        show_warning = true;
                        break;
                    }
                }
            }
            if (!show_warning)
            {
                List<ContactItem> a = new List<ContactItem>();
                foreach (ContactItem contact in this.controlContacts1.SelectedItems)
                {
                    // Unlike IsContactOk, this test has no ChooseContact exception: only
                    // distribution lists and contacts with a primary email are added.
                    if (contact.Type == RenriVel.Contact.ContactType.DistributionList || contact.PrimaryEmail != null)
                    {
                        a.Add(contact);
                    }
                }
                tb.AddContactsWithCheck(a, false);
            }
        }

        /// <summary>
        /// Runs after every layout so the add-contact button stays at least as tall as the search
        /// box, whose height can change with DPI or font.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            this.toolStripLookButtonAddContact.MinimumSize = new System.Drawing.Size(0, this.textSearch.Height);
        }

        /// <summary>
        /// Sets loaded first so that later ShowCheckboxes and ListFilter changes apply immediately.
        /// It then attaches the grid handlers, shows the folder in the combo, enters select mode if
        /// requested, and applies the list style settings.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.loaded = true;
            
            if (this.ClearInitialSelection)
            {
                this.controlContacts1.ShouldSelectRow = false;
            }

            this.createImages();

            this.controlContacts1.DataGrid.CellDoubleClicked += this.DataGrid_CellDoubleClicked;
            this.controlContacts1.DataGrid.KeyDown += this.DataGrid_KeyDown;

            
            // Shows the constructor's folder in the folder combo.
            this.comboSelectFolder.SelectedFolder = this.folder;

            this.refreshInfoColor();

            if (this.ShowCheckboxes)
            {
                this.EnterSelectMode();
            }

            this.controlContacts1.DataGrid.UseOddItemBackColor = RenriVel.Program.Settings.UseAlternatingColorInLists;

            if (RenriVel.Program.Settings.ShowGridLinesInLists)
            {
                this.controlContacts1.DataGrid.GridStyle = ControlDataGrid.GridStyleFormat.RowsAndColumns;
            }
            else
            {
                this.controlContacts1.DataGrid.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.None;
            }

            // Change tracking is attached only now, so text the caller puts into the boxes before
            // the form loads does not count as a user change in Confirm.
            this.textTo.TextChanged += this.text_TextChanged;
            this.textCC.TextChanged += this.text_TextChanged;
            this.textBCC.TextChanged += this.text_TextChanged;
            this.textUsers.ContactsChanged += this.textUsers_ContactsChanged;
        }

        /// <summary>
        /// The clearing is posted with BeginInvoke, so it runs after the messages already queued,
        /// once the list has had a chance to select a row.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            
            if (this.ClearInitialSelection)
            {
                this.BeginInvoke(this.ClearContactSelection);
            }
        }
        
        /// <summary>
        /// Also disables OK in ChooseContact, because no contact is selected afterwards.
        /// </summary>
        private void ClearContactSelection()
        {
            this.controlContacts1.DataGrid.SelectedRows.Clear();

            if (this.type == formSelectContact.SelectContactType.ChooseContact)
            {
                this.buttonOk.Enabled = false;
            }
        }

        /// <summary>
        /// Redraws the check-box glyphs at the glyph size for the new DPI.
        /// </summary>
        protected override void OnDpiChanged(EventArgs e)
        {
            base.OnDpiChanged(e);
            this.createImages();
        }

        /// <summary>
        /// Both keys are consumed here and never reach the base class. Escape closes the form
        /// directly, and Enter runs the same path as clicking OK.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }
            else if (keyData == Keys.Enter)
            {
                this.buttonOk_Click(this, EventArgs.Empty);
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Frees the old bitmaps first, then draws four glyphs (checked, unchecked, mixed,
        /// unchecked-disabled) at this form's glyph size in the active theme's colours.
        /// </summary>
        private void createImages()
        {
            this.ReleaseImages();

            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            Size size = CheckBoxRenderer.GetGlyphSize(this);
            this.bitmapCheck = this.CreateCheckBoxImage(size, theme.CheckBoxColors, CheckBoxState.CheckedNormal);
            this.bitmapCheckOff = this.CreateCheckBoxImage(size, theme.CheckBoxColors, CheckBoxState.UncheckedNormal);
            this.bitmapCheckMixed = this.CreateCheckBoxImage(size, theme.CheckBoxColors, CheckBoxState.MixedNormal);
            this.bitmapCheckOffDisabled = this.CreateCheckBoxImage(size, theme.CheckBoxColors, CheckBoxState.UncheckedDisabled);
        }

        /// <summary>
        /// Skips null entries, so it is harmless before the first createImages. Nulling the fields
        /// afterwards keeps a second call, such as from Dispose, from disposing twice.
        /// </summary>
        private void ReleaseImages()
        {
            foreach (var image in new[] { this.bitmapCheck, this.bitmapCheckOff, this.bitmapCheckMixed, this.bitmapCheckOffDisabled })
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }

            this.bitmapCheck = this.bitmapCheckOff = this.bitmapCheckMixed = this.bitmapCheckOffDisabled = null;
        }

        /// <summary>
        /// The caller owns the returned bitmap; only the Graphics is disposed here.
        /// </summary>
        private Bitmap CreateCheckBoxImage(Size size, ICheckBoxColors colors, CheckBoxState state)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                CheckBoxRenderer.DrawCheckBox(g, new Rectangle(Point.Empty, size), colors, state);
            }

            return bmp;
        }

        private void EnterSelectMode()
        {
            this.controlContacts1.DataGrid.EnterSelectMode();
        }

        /// <summary>
        /// Acts only in checkbox mode. A double-click toggles the contact in textUsers: it is
        /// removed if present, added if IsContactOk accepts it, and otherwise a message says it has
        /// no primary email.
        /// </summary>
        private void DataGrid_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            if (this.ShowCheckboxes)
            {
                // The cast assumes every row is bound to a ContactItem.
                ContactItem contact = (ContactItem)e.BoundObject.EnsureNotNull();
                if (this.textUsers.ContainsContact(contact))
                {
                    this.textUsers.RemoveContact(contact);
                }
                else if(this.IsContactOk(contact))
                {
                    this.textUsers.AddContactWithCheck(contact, false);
                }
                else
                {
                    MessageBox.Show(this,
                        RenriVel.Resources.UI.Forms.ThisContactCannotBeAdded,
                        RenriVel.Resources.UI.Forms.NoPrimaryEmail,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                        );
                }
            }
        }

        /// <summary>
        /// With N and a modifier state that passes HasDisjointWithoutAltModifier, it opens a new
        /// contact form in FolderNew, or a new distribution list when Shift is held. The key is
        /// marked handled even when FolderNew is null. Select-all keys select every list item but
        /// are left unhandled.
        /// </summary>
        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Handled)
            {
                if (e.Modifiers.HasDisjointWithoutAltModifier() && e.KeyCode == Keys.N)
                {
                    if (this.controlContacts1.FolderNew != null)
                    {
                        if (e.Shift)
                        {
                            FormDistributionList.ShowDistributionListForm(this, this.controlContacts1.FolderNew);
                        }
                        else
                        {
                            formContact.ShowContactForm(this, this.controlContacts1.FolderNew);
                        }
                    }
                    e.Handled = true;
                }
                else if (e.KeyData.IsSelectAll())
                {
                    this.controlContacts1.SelectAll();
                }
            }
        }

        /// <summary>
        /// null hides the bar; any other string, even an empty one, shows the bar with that text.
        /// </summary>
        private void SetSearchErrorMessage(string error)
        {
            if (error != null)
            {
                this.panelSearchError.Visible = true;
                this.labelSearchError.Text = error;
            }
            else
            {
                this.panelSearchError.Visible = false;
            }
        }
        
        /// <summary>
        /// Builds the listed source as a chain of filtered folders, each wrapping the one before
        /// it: menu filter, then listFilter, then the parsed search text, then the email rule in
        /// mail modes. Example: SendMail with search text and no menu filter gives folder, then
        /// search filter, then email filter.
        /// </summary>
        private void AssignFolderToList()
        {
            // A new ColumnConfig is made on every rebuild, from the default columns and the
            // settings stored under the formSelectContact_ prefix, which OnFormClosing writes
            // back.
            this.controlContacts1.ColumnConfig = new ColumnConfig
            (
                this.controlContacts1.GetDefaultFolderColumnConfig(false, true),
                Program.Settings,
                "formSelectContact_"
            );

            // New contacts can only go into a physical or category folder. Otherwise FolderNew is
            // null and the add button is disabled, which also turns the new-contact shortcut into
            // a no-op.
            this.controlContacts1.FolderNew = this.folder is not null && this.folder.IsPhysicalOrCategory ? this.folder : null;
            this.toolStripLookButtonAddContact.Enabled = this.folder is not null && this.folder.IsPhysicalOrCategory;

            var contactsFolder = this.filter is not null && this.folder is not null ? this.folder.CreateFilteredFolder(this.filter.Query) : this.folder;
            if (this.listFilter != null && contactsFolder != null)
            {
                contactsFolder = contactsFolder.CreateFilteredFolder(this.listFilter, false);
            }

            // When the search text fails to parse, its message appears in the error bar and no
            // search filter is added. A successful parse clears the bar.
            if (this.textSearch.IsFiltered)
            {
                try
                {
                    bool regExp;
                    var filter = QueryTextConverter.StringToQuery(this.textSearch.Text, ItemType.Contact, out regExp);
                    this.SetSearchErrorMessage(null);
                    contactsFolder = contactsFolder.CreateFilteredFolder(filter.Condition, false);
                }
                catch (QueryTextConverter.QueryConversionException ex)
                {
                    this.SetSearchErrorMessage(ex.Message);
                }
            }
            else
            {
                this.SetSearchErrorMessage(null);
            }

            // Apply filter which removes wrong contacts:
            if (this.type == formSelectContact.SelectContactType.ChooseEmail || this.type == formSelectContact.SelectContactType.ChooseEmailAddressOnly || this.type == formSelectContact.SelectContactType.SendMail)
            {
                // Keeps distribution lists and contacts whose primary email is not empty, the same
                // rule addMail applies.
                if (contactsFolder is not null)
                {
                    contactsFolder = contactsFolder.CreateFilteredFolder(BooleanQuery.MatchAny
                    (
                        new ContactTypeQuery(Contact.ContactType.DistributionList),
                        new NotQuery(new EmptyPrimaryEmailQuery())
                    ), false);
                }
            }

            // The menu filter's name is passed along, or null when no menu filter is set.
            this.controlContacts1.SetFolderAsync(contactsFolder, this.filter?.Name);

            // When nothing is current and exactly one item is listed, that item is selected.
            // Otherwise, in ChooseContact, OK is disabled until the user picks a contact.
            if (!this.ClearInitialSelection && this.controlContacts1.CurrentItem is null && this.controlContacts1.ItemsCount == 1)
            {
                this.controlContacts1.SelectFirst();
            }
            else if (this.type == formSelectContact.SelectContactType.ChooseContact)
            {
                this.buttonOk.Enabled = false;
            }
        }

        /// <summary>
        /// Saves the column layout under the same prefix that AssignFolderToList reads from.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            controlContacts1.ColumnConfig.SaveToSettings(Program.Settings, "formSelectContact_");
            base.OnFormClosing(e);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.Confirm();
        }

        /// <summary>
        /// If the user has changed nothing, the current list selection is first copied into the
        /// relevant text box, so pressing OK right after picking a contact still yields a
        /// recipient. DialogResult is then set, after a prompt when one is required. Cancelling the
        /// prompt leaves the dialog open. A modeless form closes itself, since setting DialogResult
        /// alone closes only modal dialogs.
        /// </summary>
        private void Confirm()
        {
            if (!this.somethingChanged)
            {
                // You can select email even from panel down the list:
                switch (this.type)
                {
                    case formSelectContact.SelectContactType.ChooseEmail:
                    case formSelectContact.SelectContactType.ChooseEmailAddressOnly:
                        this.addMail(this.textUsers);
                        if (this.ContactDoubleClicked != null)
                        {
                            this.ContactDoubleClicked(this, new ItemEventArgs<ContactItem>(this.controlContacts1.SelectedItems));
                        }
                        break;
                    case formSelectContact.SelectContactType.SendMail:
                        switch (this.ActiveField)
                        {
                            case formSelectContact.ActiveMailField.To:
                                this.addMail(this.textTo);
                                break;
                            case formSelectContact.ActiveMailField.CC:
                                this.addMail(this.textCC);
                                break;
                            case formSelectContact.ActiveMailField.Bcc:
                                this.addMail(this.textBCC);
                                break;
                        }
                        break;
                    case formSelectContact.SelectContactType.BrowseList:

                        // In BrowseList, OK with the grid focused acts like a double-click on the
                        // focused contact and returns without closing. From elsewhere, it falls
                        // through and closes.
                        if (this.controlContacts1.DataGrid.Focused)
                        {
                            if(this.ContactDoubleClicked == null)
                            {
                                this.controlContacts1.ShowContactProperties();
                            }
                            else
                            {
                                var focusedContact = this.controlContacts1.FocusedContact;
                                if (focusedContact != null)
                                {
                                    this.ContactDoubleClicked(this, new ItemEventArgs<ContactItem>(focusedContact));
                                }
                            }
                            return;
                        }
                        break;
                }
            }

            if (this.requiresConfirmation)
            {
                // Example: ConfirmationText "Send to {0} contacts?" with three addressed contacts
                // in textUsers shows "Send to 3 contacts?".
                if (MessageBox.Show(this, string.Format(this.confirmationText, this.textUsers.GetContactsWithAddresses().Count()), RenriVel.BrandingUtils.BrandName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    return;
                }
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }

            if (!this.Modal)
            {
                this.Close();
            }
        }

        /// <summary>
        /// For a modal dialog, setting DialogResult closes the form. The button is also the form's
        /// CancelButton and carries DialogResult.Cancel itself.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Adds the selection to To and makes To the target for later OK presses and double-clicks.
        /// The CC and BCC handlers below do the same for their fields.
        /// </summary>
        private void btTo_Click(object sender, EventArgs e)
        {
            this.addMail(this.textTo);
            this.ActiveField = formSelectContact.ActiveMailField.To;
        }

        private void btCC_Click(object sender, EventArgs e)
        {
            this.addMail(this.textCC);
            this.ActiveField = formSelectContact.ActiveMailField.CC;
        }

        private void btBCC_Click(object sender, EventArgs e)
        {
            this.addMail(this.textBCC);
            this.ActiveField = formSelectContact.ActiveMailField.Bcc;
        }

        /// <summary>
        /// Adds to textUsers without changing ActiveField.
        /// </summary>
        private void btUsers_Click(object sender, EventArgs e)
        {
            this.addMail(this.textUsers);
        }

        /// <summary>
        /// A null selection or a null Path saves an empty string, which GetLastFolder treats as no
        /// saved folder.
        /// </summary>
        private void comboSelectFolder_SelectedFolderChanged(object sender, EventArgs e)
        {
            string route = string.Empty;
            this.folder = this.comboSelectFolder.SelectedFolder;
            if (this.folder is not null)
            {
                route = this.folder.Path;
            }

            if (this.persistSelectedFolder)
            {
                Program.Settings.AddressBookFolder = route ?? string.Empty;
            }

            this.AssignFolderToList();
        }

        /// <summary>
        /// Without checkboxes, it routes the selection the same way Confirm does; with checkboxes,
        /// that routing is skipped. The event is raised whenever it has handlers. The change flag
        /// is set in every case, so a later OK does not add the same contacts again.
        /// </summary>
        private void controlContacts1_ContactDoubleClicked(object sender, ContactDoubleClickedEventArgs e)
        {
            bool doNotInvokeBecauseShowed = false;

            if (!this.ShowCheckboxes)
            {
                switch (this.type)
                {
                    case formSelectContact.SelectContactType.ChooseEmail:
                        {
                            this.addMail(this.textUsers);
                            break;
                        }
                    case formSelectContact.SelectContactType.ChooseEmailAddressOnly:
                        {
                            this.addMail(this.textUsers);
                            break;
                        }
                    case formSelectContact.SelectContactType.SendMail:
                        {
                            switch (this.ActiveField)
                            {
                                case formSelectContact.ActiveMailField.To:
                                    this.addMail(this.textTo);
                                    break;
                                case formSelectContact.ActiveMailField.CC:
                                    this.addMail(this.textCC);
                                    break;
                                case formSelectContact.ActiveMailField.Bcc:
                                    this.addMail(this.textBCC);
                                    break;
                            }
                            break;
                        }
                    case formSelectContact.SelectContactType.BrowseList:
                        {
                            if (this.ContactDoubleClicked == null)
                            {
                                this.controlContacts1.ShowContactProperties();
                                // Records that properties were opened so the auto-confirm below
                                // does not also close the dialog.
                                doNotInvokeBecauseShowed = true;
                            }
                        }
                        break;
                }
            }

            if (this.ContactDoubleClicked != null)
            {
                this.ContactDoubleClicked(this, new ItemEventArgs<ContactItem>(e.Contact));
            }

            this.somethingChanged = true;

            if (!doNotInvokeBecauseShowed && this.SelectByDoubleClick && !this.ShowCheckboxes && this.ContactDoubleClicked == null)
            {
                this.Confirm();
            }
        }

        /// <summary>
        /// Enables OK in ChooseContact on any selection change; ClearContactSelection and
        /// AssignFolderToList disable it again.
        /// </summary>
        private void controlContacts1_SelectedContactChanged(object sender, EventArgs e)
        {
            if (this.type == formSelectContact.SelectContactType.ChooseContact)
            {
                this.buttonOk.Enabled = true;
            }
        }

        /// <summary>
        /// Same action as the new-contact shortcut without Shift; it does nothing when the folder
        /// cannot hold new contacts.
        /// </summary>
        private void toolStripLookButtonAddContact_Click(object sender, EventArgs e)
        {
            if (this.controlContacts1.FolderNew != null)
            {
                formContact.ShowContactForm(this, this.controlContacts1.FolderNew);
            }
        }

        private void buttonOther_Click(object sender, EventArgs e)
        {
            if (this.otherAction != null)
            {
                this.otherAction();
            }
        }
        
        /// <summary>
        /// In mail modes, it refuses a drop when none of the dragged contacts has any email
        /// address; one contact with at least one email keeps the current effect. It counts all
        /// emails, not just the primary one.
        /// </summary>
        private void text_Drag(object sender, DragEventArgs e)
        {
            if (this.type == formSelectContact.SelectContactType.ChooseEmail || this.type == formSelectContact.SelectContactType.ChooseEmailAddressOnly || this.type == formSelectContact.SelectContactType.SendMail)
            {
                bool hasMail = false;
                IDataObject dataObject = e.Data;
                foreach (RenriVel.Contact.IContact contact in ContactDataObject.GetContacts(dataObject))
                {
                    if (contact.Emails.Count > 0)
                    {
                        hasMail = true;
                        break;
                    }
                }

                if (!hasMail)
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        private void textUsers_ContactsChanged(object sender, EventArgs e)
        {
            this.somethingChanged = true;
        }

        /// <summary>
        /// Shared by the To, CC and BCC boxes.
        /// </summary>
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.somethingChanged = true;
        }

        /// <summary>
        /// Clearing and changing the search both rebuild the list; IsFiltered then decides in
        /// AssignFolderToList whether the text is used.
        /// </summary>
        private void textSearch_FilterClear(object sender, UI.Controls.TextBox.ControlSearchTextBox.FilterClearEventArgs e)
        {
            this.AssignFolderToList();
        }

        private void textSearch_FilterChanged(object sender, EventArgs e)
        {
            this.AssignFolderToList();
        }

        /// <summary>
        /// Enter applies the search at once and moves focus to the list. Escape empties the search,
        /// marks it unfiltered and moves focus to the list. Both keys are marked handled.
        /// </summary>
        private void textSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Handled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        {
                            // user pressed enter -> focus first position in list:
                            this.textSearch.Filter();
                            this.controlContacts1.Focus();
                            e.Handled = true;
                        }
                        break;
                    case Keys.Escape:
                        this.textSearch.Text = "";
                        this.textSearch.IsFiltered = false;
                        this.controlContacts1.Focus();
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the theme manager and frees the check-box bitmaps together with the
        /// designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ThemeManager.Instance.ThemeChanged -= this.Instance_ThemeChanged;

                if (this.components != null)
                {
                    this.components.Dispose();
                }

                this.ReleaseImages();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout and captions come from resources. The wiring set here includes text_Drag on
        /// DragEnter and DragOver of textTo, textCC and textUsers, OK as AcceptButton and Cancel as
        /// CancelButton, KeyPreview on, and realPosition1 restoring the window under the
        /// formSelectContact settings path.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formSelectContact));
            this.textSearch = new RenriVel.UI.Controls.TextBox.ControlSearchTextBox();
            this.comboSelectFolder = new RenriVel.UI.Controls.ComboSelectContactFolder();
            this.realPosition1 = new RenriVel.RestoreState.RealPosition(this.components);
            this.textTo = new RenriVel.UI.Controls.TextBox.ControlContactTextBox();
            this.textCC = new RenriVel.UI.Controls.TextBox.ControlContactTextBox();
            this.textUsers = new RenriVel.UI.Controls.TextBox.ControlContactTextBox();
            this.textBCC = new RenriVel.UI.Controls.TextBox.ControlContactTextBox();
            this.tableLayoutPanelMain = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.tableLayoutPanelHeader = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelEnterName = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelContactFolder = new RenriVel.Common.UI.Controls.LabelEx();
            this.toolStripLookButtonAddContact = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.panelSearchError = new System.Windows.Forms.Panel();
            this.labelSearchError = new RenriVel.Common.UI.Controls.LabelEx();
            this.controlContacts1 = new RenriVel.UI.Controls.Contact.ControlContacts();
            this.tableLayoutPanelUsers = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.buttonTo = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonCC = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonBCC = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonUsers = new RenriVel.Common.UI.Controls.ControlButton();
            this.tableLayoutPanel_Bottom = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            this.buttonOther = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelHeader.SuspendLayout();
            this.panelSearchError.SuspendLayout();
            this.tableLayoutPanelUsers.SuspendLayout();
            this.tableLayoutPanel_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // textSearch
            // 
            this.textSearch.AllowEnterKey = true;
            this.textSearch.AllowSuggestionWidthExceed = true;
            this.textSearch.AutoSearch = true;
            this.textSearch.AutoselectSuggestion = false;
            this.textSearch.DontShowContextMenuIfMouseOutOfPadding = true;
            resources.ApplyResources(this.textSearch, "textSearch");
            this.textSearch.MaxEntries = 20;
            this.textSearch.MaxSuggestionWidth = 498;
            this.textSearch.Name = "textSearch";
            this.textSearch.SearchedItemType = RenriVel.Storage.Application.ItemType.Contact;
            this.textSearch.FilterChanged += new System.EventHandler(this.textSearch_FilterChanged);
            this.textSearch.FilterClear += new System.EventHandler<RenriVel.UI.Controls.TextBox.ControlSearchTextBox.FilterClearEventArgs>(this.textSearch_FilterClear);
            this.textSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textSearch_KeyDown);
            // 
            // comboSelectFolder
            // 
            resources.ApplyResources(this.comboSelectFolder, "comboSelectFolder");
            this.comboSelectFolder.DropDownAutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.comboSelectFolder.Name = "comboSelectFolder";
            this.comboSelectFolder.ShowAllItemFolders = true;
            this.comboSelectFolder.SelectedFolderChanged += new System.EventHandler<System.EventArgs>(this.comboSelectFolder_SelectedFolderChanged);
            // 
            // realPosition1
            // 
            this.realPosition1.Parent = this;
            this.realPosition1.SettingsPath = "formSelectContact";
            // 
            // textTo
            // 
            this.textTo.AllowDrop = true;
            this.textTo.ClipboardNewLineReplaceString = "; ";
            resources.ApplyResources(this.textTo, "textTo");
            this.textTo.Name = "textTo";
            this.textTo.ShowExpandableDistributionLists = false;
            this.textTo.ShowOnlineStatuses = false;
            this.textTo.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_Drag);
            this.textTo.DragOver += new System.Windows.Forms.DragEventHandler(this.text_Drag);
            // 
            // textCC
            // 
            this.textCC.AllowDrop = true;
            this.textCC.ClipboardNewLineReplaceString = "; ";
            resources.ApplyResources(this.textCC, "textCC");
            this.textCC.Name = "textCC";
            this.textCC.ShowExpandableDistributionLists = false;
            this.textCC.ShowOnlineStatuses = false;
            this.textCC.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_Drag);
            this.textCC.DragOver += new System.Windows.Forms.DragEventHandler(this.text_Drag);
            // 
            // textUsers
            // 
            this.textUsers.AllowDrop = true;
            this.textUsers.ClipboardNewLineReplaceString = "; ";
            resources.ApplyResources(this.textUsers, "textUsers");
            this.textUsers.Name = "textUsers";
            this.textUsers.ShowExpandableDistributionLists = false;
            this.textUsers.ShowOnlineStatuses = false;
            this.textUsers.DragEnter += new System.Windows.Forms.DragEventHandler(this.text_Drag);
            this.textUsers.DragOver += new System.Windows.Forms.DragEventHandler(this.text_Drag);
            // 
            // textBCC
            // 
            this.textBCC.AllowDrop = true;
            resources.ApplyResources(this.textBCC, "textBCC");
            this.textBCC.Name = "textBCC";
            this.textBCC.ShowExpandableDistributionLists = false;
            this.textBCC.ShowOnlineStatuses = false;
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.panelSearchError, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.controlContacts1, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelUsers, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel_Bottom, 0, 4);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // tableLayoutPanelHeader
            // 
            resources.ApplyResources(this.tableLayoutPanelHeader, "tableLayoutPanelHeader");
            this.tableLayoutPanelHeader.Controls.Add(this.labelEnterName, 0, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.textSearch, 0, 1);
            this.tableLayoutPanelHeader.Controls.Add(this.labelContactFolder, 1, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.comboSelectFolder, 1, 1);
            this.tableLayoutPanelHeader.Controls.Add(this.toolStripLookButtonAddContact, 2, 1);
            this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
            // 
            // labelEnterName
            // 
            resources.ApplyResources(this.labelEnterName, "labelEnterName");
            this.labelEnterName.Name = "labelEnterName";
            // 
            // labelContactFolder
            // 
            resources.ApplyResources(this.labelContactFolder, "labelContactFolder");
            this.labelContactFolder.Name = "labelContactFolder";
            // 
            // toolStripLookButtonAddContact
            // 
            resources.ApplyResources(this.toolStripLookButtonAddContact, "toolStripLookButtonAddContact");
            this.toolStripLookButtonAddContact.Name = "toolStripLookButtonAddContact";
            this.toolStripLookButtonAddContact.Click += new System.EventHandler(this.toolStripLookButtonAddContact_Click);
            // 
            // panelSearchError
            // 
            resources.ApplyResources(this.panelSearchError, "panelSearchError");
            this.panelSearchError.Controls.Add(this.labelSearchError);
            this.panelSearchError.Name = "panelSearchError";
            // 
            // labelSearchError
            // 
            resources.ApplyResources(this.labelSearchError, "labelSearchError");
            this.labelSearchError.Name = "labelSearchError";
            // 
            // controlContacts1
            // 
            this.controlContacts1.AllowContactsMultiSelect = false;
            this.controlContacts1.AllowDrop = true;
            this.controlContacts1.AutomaticallyResizeColumnsToFit = true;
            resources.ApplyResources(this.controlContacts1, "controlContacts1");
            this.controlContacts1.Editable = false;
            this.controlContacts1.FirstColumn = null;
            this.controlContacts1.FullRowSelect = true;
            this.controlContacts1.GridRowHeight = 24;
            this.controlContacts1.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.RowsAndColumns;
            this.controlContacts1.HighLightedFontStyle = RenriVel.UI.FontStyleEx.Bold;
            this.controlContacts1.Name = "controlContacts1";
            this.controlContacts1.ShowInAutomationControlView = false;
            this.controlContacts1.ViewType = RenriVel.UI.Controls.Contact.ControlContacts.ContactViewType.AddressBook;
            this.controlContacts1.ContactDoubleClicked += new System.EventHandler<RenriVel.UI.Controls.Contact.ContactDoubleClickedEventArgs>(this.controlContacts1_ContactDoubleClicked);
            this.controlContacts1.SelectedContactChanged += new System.EventHandler(this.controlContacts1_SelectedContactChanged);
            // 
            // tableLayoutPanelUsers
            // 
            resources.ApplyResources(this.tableLayoutPanelUsers, "tableLayoutPanelUsers");
            this.tableLayoutPanelUsers.Controls.Add(this.buttonTo, 0, 0);
            this.tableLayoutPanelUsers.Controls.Add(this.textTo, 1, 0);
            this.tableLayoutPanelUsers.Controls.Add(this.buttonCC, 0, 1);
            this.tableLayoutPanelUsers.Controls.Add(this.textCC, 1, 1);
            this.tableLayoutPanelUsers.Controls.Add(this.buttonBCC, 0, 2);
            this.tableLayoutPanelUsers.Controls.Add(this.textBCC, 1, 2);
            this.tableLayoutPanelUsers.Controls.Add(this.buttonUsers, 0, 3);
            this.tableLayoutPanelUsers.Controls.Add(this.textUsers, 1, 3);
            this.tableLayoutPanelUsers.Name = "tableLayoutPanelUsers";
            // 
            // buttonTo
            // 
            resources.ApplyResources(this.buttonTo, "buttonTo");
            this.buttonTo.Name = "buttonTo";
            this.buttonTo.Click += new System.EventHandler(this.btTo_Click);
            // 
            // buttonCC
            // 
            resources.ApplyResources(this.buttonCC, "buttonCC");
            this.buttonCC.Name = "buttonCC";
            this.buttonCC.Click += new System.EventHandler(this.btCC_Click);
            // 
            // buttonBCC
            // 
            resources.ApplyResources(this.buttonBCC, "buttonBCC");
            this.buttonBCC.Name = "buttonBCC";
            this.buttonBCC.Click += new System.EventHandler(this.btBCC_Click);
            // 
            // buttonUsers
            // 
            resources.ApplyResources(this.buttonUsers, "buttonUsers");
            this.buttonUsers.Name = "buttonUsers";
            this.buttonUsers.Click += new System.EventHandler(this.btUsers_Click);
            // 
            // tableLayoutPanel_Bottom
            // 
            resources.ApplyResources(this.tableLayoutPanel_Bottom, "tableLayoutPanel_Bottom");
            this.tableLayoutPanel_Bottom.Controls.Add(this.buttonOther, 0, 0);
            this.tableLayoutPanel_Bottom.Controls.Add(this.buttonOk, 1, 0);
            this.tableLayoutPanel_Bottom.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanel_Bottom.Name = "tableLayoutPanel_Bottom";
            // 
            // buttonOther
            // 
            resources.ApplyResources(this.buttonOther, "buttonOther");
            this.buttonOther.Name = "buttonOther";
            this.buttonOther.Click += new System.EventHandler(this.buttonOther_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // formSelectContact
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Controls.Add(this.tableLayoutPanelHeader);
            this.DoubleBuffered = true;
            this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formSelectContact";
            this.realPosition1.SetRestoreLocation(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.tableLayoutPanelHeader.ResumeLayout(false);
            this.tableLayoutPanelHeader.PerformLayout();
            this.panelSearchError.ResumeLayout(false);
            this.panelSearchError.PerformLayout();
            this.tableLayoutPanelUsers.ResumeLayout(false);
            this.tableLayoutPanelUsers.PerformLayout();
            this.tableLayoutPanel_Bottom.ResumeLayout(false);
            this.tableLayoutPanel_Bottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private RenriVel.UI.Controls.TextBox.ControlSearchTextBox textSearch;
        private RenriVel.RestoreState.RealPosition realPosition1;
        private RenriVel.UI.Controls.ComboSelectContactFolder comboSelectFolder;
        /// <summary>
        /// The recipient boxes are public so callers can fill them before the dialog opens and read
        /// the chosen recipients after it closes.
        /// </summary>
        public UI.Controls.TextBox.ControlContactTextBox textTo;
        public UI.Controls.TextBox.ControlContactTextBox textCC;
        public UI.Controls.TextBox.ControlContactTextBox textBCC;
        public UI.Controls.TextBox.ControlContactTextBox textUsers;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelMain;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelUsers;
        private System.Windows.Forms.Panel panelSearchError;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelHeader;
        private RenriVel.Common.UI.Controls.LabelEx labelContactFolder;
        private RenriVel.Common.UI.Controls.LabelEx labelEnterName;
        private RenriVel.Common.UI.Controls.ControlButton buttonCC;
        private RenriVel.Common.UI.Controls.ControlButton buttonUsers;
        private RenriVel.Common.UI.Controls.ControlButton buttonBCC;
        private RenriVel.Common.UI.Controls.ControlButton buttonTo;
        private RenriVel.Common.UI.Controls.LabelEx labelSearchError;
        /// <summary>
        /// The contact list whose selection, filter menu and grid this form drives throughout.
        /// </summary>
        private RenriVel.UI.Controls.Contact.ControlContacts controlContacts1;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonAddContact;
        private RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutPanel_Bottom;
        private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
        private RenriVel.Common.UI.Controls.ControlButton buttonOk;
        private RenriVel.Common.UI.Controls.ControlButton buttonOther;
        private IContainer components = null;

        #endregion
    }
}
