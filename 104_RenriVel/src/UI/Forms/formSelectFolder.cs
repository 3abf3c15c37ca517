/*
 * Builds a modal dialog for picking one folder or checking several from a folder tree, with a
 * filter box above the tree and OK, Cancel and New Folder buttons below. The options constructor
 * picks and configures the tree control before `init()` runs the layout code, which expects
 * `controlFolders1` to exist already. Selection or check events from the tree turn the OK and New
 * Folder buttons on or off. OK or a double-click runs `ConfirmSelection`, which can keep the
 * dialog open by resetting `DialogResult`. A confirmed folder is also recorded in static per-type
 * properties, and expanded tree paths are loaded from and saved to program settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.RestoreState;
using RenriVel.Resources.UI;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.TextBox;

using AccountUtils = RenriVel.Accounts.AccountUtils;
using IAccount = RenriVel.Accounts.IAccount;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public class formSelectFolder : BorderlessBaseForm

    {
        #region Nested

        /// <summary>
        /// Values are bit flags, so they can be combined; for example Tags | Search is 5, and the
        /// constructor tests each bit on its own.
        /// </summary>
        [Flags]
        public enum SpecialFoldersType
        {
            None = 0,
            Tags = 1,
            Favorites = 2,
            Search = 4
        }

        /// <summary>
        /// Settings read once by the options constructor; changing them after the form is built has
        /// no effect.
        /// </summary>
        public record FormSelectFolderOptions
        {
            /// <summary>
            /// Options for checking the folders of an item type to search in.
            /// </summary>
            public static FormSelectFolderOptions CreateForFolders(ItemType itemType) => new FormSelectFolderOptions { FolderType = (FolderType)itemType, Checkboxes = true, CheckSubfolders = true, DefaultTypeOnly = true };

            public Folder Folder { get; set; }
            public FolderType FolderType { get; set; }
            public bool Checkboxes { get; set; }
            public bool ShowAccountNodes { get; set; } = true;
            public bool IgnoreCheckboxColor { get; set; }
            public bool AllowNewItemContextMenu { get; set; } = true;
            public bool ShowExpandCollapseArrows { get; set; } = true;
            public bool CheckSubfolders { get; set; }
            public bool DefaultTypeOnly { get; set; }
            public bool ShowArchive { get; set; }
            public bool ShowReadOnlyAccounts { get; set; }
            public bool AllowRootAccountSelection { get; set; }
            public bool PhysicalFoldersOnly { get; set; }
            public SpecialFoldersType? SpecialFoldersType { get; set; }
            public Func<IAccount, bool> AccountPredicate { get; set; }
            public bool ShowOnlyAccountNodes { get; set; }
            public bool ShowOnlyMailAccountTreeNodes { get; set; }
            public bool AllowEmptySelection { get; set; }
            public string DialogTitle { get; set; }
            public string SelectionCaption { get; set; }
        }

        #endregion
        #region Data Members

        private Folder selectedFolder;
        /// <summary>
        /// When true, picking a folder outside the default folder type is rejected in
        /// `ConfirmSelection`.
        /// </summary>
        private readonly bool defaultTypeOnly;
        /// <summary>
        /// Consulted only by the `SelectedFolders` getter.
        /// </summary>
        private readonly bool AllowRootAccountSelection;
        /// <summary>
        /// Lets OK stay enabled with nothing checked or selected.
        /// </summary>
        private readonly bool allowEmptySelection;

        #endregion
        #region Properties

        /// <summary>
        /// Static, so the values are shared by every instance of the dialog and last for the whole
        /// process; they are set only when `ConfirmSelection` succeeds.
        /// </summary>
        public static Folder LastSelectedNoteFolder { get; private set; }
        public static Folder LastSelectedMailFolder { get; private set; }
        public static Folder LastSelectedEventFolder { get; private set; }
        public static Folder LastSelectedTaskFolder { get; private set; }
        public static Folder LastSelectedContactFolder { get; private set; }

        public Folder SelectedFolder
        {
            // Holds the folder passed in options until a confirmation replaces it with the
            // substituted folder from the tree.
            get { return selectedFolder; }
        }

        /// <summary>
        /// Read live from the tree control, so it can differ from `SelectedFolder`, which is only
        /// updated on confirmation.
        /// </summary>
        public string SelectedFolderVirtualPath
        {
            get { return this.controlFolders1.SelectedFolderVirtualPath; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IEnumerable<Folder> SelectedFolders
        {
            // Lazy iterator: the tree is read each time the sequence is enumerated, not when the
            // property is accessed.
            get
            {
                // return selected folders if there are any
                //  otherwise return currently selected folder

                int count = 0;

                foreach (Folder folder in controlFolders1.CheckedFolders)
                {
                    // The condition as a whole is true only when the type is not Root, so
                    // Root-type checked folders are never yielded.
                    if (
                        (
                            folder.Type != FolderType.Root ||
                            AllowRootAccountSelection
                        ) &&
                        folder.Type != FolderType.Root
                    )
                    {
                        yield return folder;

                        count++;
                    }
                }

                if (count == 0)
                {
                    // The fallback applies only without checkboxes; in checkbox mode an empty
                    // check list yields an empty sequence.
                    if (!controlFolders1.ShowCheckboxes && selectedFolder != null)
                    {
                        yield return selectedFolder;
                    }
                }
            }
            set
            {
                // The sequence is enumerated twice, once by the control and once by the loop
                // below, so it should be one that can be enumerated again.
                controlFolders1.CheckedFolders = value;

                foreach (var folder in value)
                {
                    // Expands the tree down to each checked folder so it is visible when the
                    // dialog opens.
                    controlFolders1.ExpandToFolder(folder);
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<Folder> Folders
        {
            get
            {
                foreach (Folder folder in controlFolders1.Folders)
                {
                    yield return folder;
                }
            }
        }

        #endregion
        #region Constructor
        /// <summary>
        /// The tree control must be assigned before `init()`, because `InitializeComponent` sets
        /// its properties and adds it to the layout table.
        /// </summary>
        private formSelectFolder()
        {
            controlFolders1 = new controlFolders();

            init();
        }

        /// <summary>
        /// Convenience overload that always restricts the selection to the default type and shows
        /// archive folders.
        /// </summary>
        public formSelectFolder(Folder folder, FolderType folderType, bool checkboxes = false, bool checkSubfolders = false)
            : this(
                new FormSelectFolderOptions
                {
                    Folder = folder,
                    FolderType = folderType,
                    Checkboxes = checkboxes,
                    CheckSubfolders = checkSubfolders,
                    DefaultTypeOnly = true,
                    ShowArchive = true
                })
        { }

        public formSelectFolder(FormSelectFolderOptions options)
        {
            // The indexed-attachment tree skips all of the special-folder and display setup below
            // and does not restore saved expanded paths.
            if (options.FolderType == FolderType.IndexedAttachment)
            {
                this.controlFolders1 = new controlIndexedAttachmentFolders();
            }
            else
            {
                // The Favorites bit picks the mail-user tree with smart folders. For example, Tags
                // | Search is 5; 5 & Favorites (2) is 0, so a plain `controlFolders` is built.
                var sf = options.SpecialFoldersType is not null && (
                             options.SpecialFoldersType & SpecialFoldersType.Favorites) is not SpecialFoldersType.None
                             ? new controlMailUserFolders
                             {
                                 UseCommonSettingsForFoldersVisibility = false, ShowSmartFolders = true
                             }
                             : new controlFolders();

                if (options.SpecialFoldersType is not null &&
                    (options.SpecialFoldersType & SpecialFoldersType.Search) is not SpecialFoldersType.None)
                {
                    // With no folder type given, search folders default to mail items; otherwise
                    // the folder type is cast to an item type.
                    sf.SearchFolderItemType = options.FolderType == FolderType.None ? ItemType.Mail : (ItemType)options.FolderType;
                    sf.ShowSearchFolders = true;
                }

                if (options.SpecialFoldersType is not null &&
                    (options.SpecialFoldersType & SpecialFoldersType.Tags) is not SpecialFoldersType.None)
                {
                    sf.CategoryTypes = options.FolderType == FolderType.None ? ItemType.Mail : (ItemType)options.FolderType;
                    sf.ShowCategoryFolders = true;
                }

                // Restores the expanded nodes saved by `OnClosed`, falling back to the control's
                // own default when nothing is stored.
                sf.ExpandedPathsSerialization =
                    Program.Settings.GetSelectFolderFolders(sf.DefaultExpandedPathsSerialization);

                sf.NodeInfoboxRightMargin = 0;
                sf.ShouldHideNonSpecialFoldersByDefault = false;
                sf.ShowContextMenu = false;
                sf.ShowArchive = options.ShowArchive;
                sf.ShowReadonlyFolders = options.ShowReadOnlyAccounts;
                // Trash in local accounts is shown only when the dialog is selecting mail folders.
                sf.ShowTrashInLocalAccounts = options.FolderType == FolderType.Mail;
                sf.AllowNewItemContextMenu = options.AllowNewItemContextMenu;
                sf.IgnoreCheckboxColor = options.IgnoreCheckboxColor;
                sf.ShowExpandCollapseArrows = options.ShowExpandCollapseArrows;
                this.controlFolders1 = sf;
            }

            init();

            // Creating a folder needs a normal folder node to act as parent, so the button is
            // hidden whenever ordinary account folders are not listed.
            if (!options.ShowAccountNodes || options.ShowOnlyAccountNodes || options.ShowOnlyMailAccountTreeNodes)
            {
                this.buttonNewFolder.Visible = false;
            }

            this.controlFolders1.ShowAccountNodes = options.ShowAccountNodes;
            // Mail-only account nodes imply account-only nodes, so either option turns this on.
            this.controlFolders1.ShowOnlyAccountNodes = options.ShowOnlyAccountNodes || options.ShowOnlyMailAccountTreeNodes;
            this.controlFolders1.ShowOnlyMailAccountTreeNodes = options.ShowOnlyMailAccountTreeNodes;
            this.controlFolders1.AllowFolderContextMenu = false;
            // Account groups can be switched off only on `controlFolders` and its subclasses; the
            // pattern test skips the indexed-attachment tree.
            if (this.controlFolders1 is controlFolders cfs) cfs.ShowAccountGroups = false;
            // Attached here rather than in the designer because the tree instance is chosen at run
            // time.
            this.controlFolders1.TreeView.NodeDoubleClicked += TreeView_NodeDoubleClicked;

            this.selectedFolder = options.Folder;
            this.controlFolders1.DefaultFolderType = options.FolderType;
            this.controlFolders1.AccountPredicate = options.AccountPredicate;
            // Filtering by type is turned on for any folder type other than None.
            this.controlFolders1.FilterFolderType = (uint)options.FolderType != 0;
            this.controlFolders1.SelectedFolder = this.selectedFolder;
            this.controlFolders1.PhysicalFoldersOnly = options.PhysicalFoldersOnly;
            this.AllowRootAccountSelection = options.AllowRootAccountSelection;
            this.allowEmptySelection = options.AllowEmptySelection;

            if (options.Checkboxes)
            {
                this.Text = Resources.UI.Forms.SelectFolderS;
                this.labelPleaseSelect.Text = Resources.UI.Forms.SelectFolderS2;
                // Checkbox mode switches the title and caption text to the plural wording; custom
                // texts set below still override them.
                this.controlFolders1.ShowCheckboxes = true;
                this.controlFolders1.CheckSubfolders = options.CheckSubfolders;

                this.buttonNewFolder.Visible = false;
            }

            if (options.DialogTitle != null)
            {
                Text = options.DialogTitle;
            }

            if (options.SelectionCaption != null)
            {
                this.labelPleaseSelect.Text = options.SelectionCaption;
            }

            // OK starts disabled unless an empty selection is allowed; the FolderSelect and
            // FolderCheck handlers enable it later.
            this.buttonOk.Enabled = options.AllowEmptySelection;

            refreshNewFolderButton();

            this.defaultTypeOnly = options.DefaultTypeOnly;

            // Nodes are loaded before `EnsureVisible` so the preselected folder has a node to
            // scroll to.
            this.controlFolders1.ForceLoadNodes();

            if (this.selectedFolder != null)
            {
                this.controlFolders1.EnsureVisible();
            }
        }

        private void init()
        {
            InitializeComponent();

            // Skipped in the designer so the placeholder text is only loaded from resources at run
            // time.
            if (!UIUtils.DesignMode)
            {
                this.controlSearchTextBox.SearchString = Resources.UI.Controls_base.Filter;
            }
        }
        #endregion

        #region Event Handlers
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // store expanded nodes
            Program.Settings.SetSelectFolderFolders(this.controlFolders1.ExpandedPathsSerialization);
        }
        private void buttonOk_Click(object sender, EventArgs e)
        {
          // The return value is not needed here: on failure `ConfirmSelection` sets `DialogResult`
          // to None, which stops the OK button's own `DialogResult.OK` from closing the form.
          ConfirmSelection();
        }

        /// <summary>
        /// Returns false and leaves the dialog open when the choice is rejected. With no selection,
        /// or with no default folder type, it returns true without any checks.
        /// </summary>
        private bool ConfirmSelection()
        {
            selectedFolder = controlFolders1.SelectedFolder;

            if (selectedFolder != null)
            {
                // find account root folder so we are 100% sure we have mail folder,
                //  not archive, search etc.

                // also root can have different path prefix (e.g. Mail/ instead of Accounts/)
                selectedFolder = AccountUtils.GetSubstituteFolder(selectedFolder, controlFolders1.DefaultFolderType);
            }

            if (selectedFolder != null && controlFolders1.DefaultFolderType != FolderType.None)
            {
                bool wrongFolder = false;
                bool rootSelected = false;

                if (controlFolders1.ShowCheckboxes)
                {
                    // Each checked folder must share a bit with the default type. For example,
                    // with default Mail, a checked Task folder gives Task & Mail = 0 and is marked
                    // wrong.
                    foreach (Folder folder in SelectedFolders)
                    {
                        if (
                            (
                                // it's not default folder type
                                (folder.Type & controlFolders1.DefaultFolderType) == 0 &&

                                // and it's not account folder
                                folder.Type != FolderType.Root &&

                                // and it's not root folder (which doesn't have any type)
                                folder.Type != FolderType.Root
                            ))
                        {
                            wrongFolder = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (
                        (
                            // it's not default folder type
                            (selectedFolder.Type & controlFolders1.DefaultFolderType) == 0
                        )
                    )
                    {
                        wrongFolder = true;
                    }
                }

                // A virtual path starting with "AccountGroup/" means a group node is selected,
                // which is rejected even when `defaultTypeOnly` is false.
                if (controlFolders1.SelectedFolderVirtualPath?.StartsWith("AccountGroup/") is true)
                {
                    rootSelected = true;
                }

                // `&&` binds tighter than `||`, so this reads (wrongFolder && defaultTypeOnly) ||
                // rootSelected.
                if (wrongFolder && defaultTypeOnly || rootSelected)
                {
                    MessageBox.Show(this, Resources.UI.Forms.TheFolderYourSelected, Resources.UI.Forms.ErrorTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DialogResult = DialogResult.None;
                    return false;
                }

                // A folder whose type has several bits set updates every matching last-selected
                // property.
                if ((selectedFolder.Type & FolderType.Mail) != 0)
                {
                    LastSelectedMailFolder = selectedFolder;
                }

                if ((selectedFolder.Type & FolderType.Event) != 0)
                {
                    LastSelectedEventFolder = selectedFolder;
                }

                if ((selectedFolder.Type & FolderType.Task) != 0)
                {
                    LastSelectedTaskFolder = selectedFolder;
                }

                if ((selectedFolder.Type & FolderType.Contact) != 0)
                {
                    LastSelectedContactFolder = selectedFolder;
                }

                if ((selectedFolder.Type & FolderType.Note) != 0)
                {
                    LastSelectedNoteFolder = selectedFolder;
                }
            }

            return true;
        }

        private void buttonNewFolder_Click(object sender, EventArgs e)
        {
            if (controlFolders1.SelectedFolder != null)
            {
                // Clears the Root bit, so Mail | Root becomes Mail; a default of Root alone
                // becomes None, and the new-folder dialog is then shown without a type.
                FolderType folderType = controlFolders1.DefaultFolderType & (~FolderType.Root);

                Folder folder;

                if (folderType != FolderType.None)
                {
                    folder = formNewFolder.Show(this, controlFolders1.SelectedFolder, folderType);
                }
                else
                {
                    folder = formNewFolder.Show(this, controlFolders1.SelectedFolder);
                }

                // The new folder is selected only if its type shares a bit with the default type;
                // with a default of None it is never selected.
                if (folder != null && (folder.Type & controlFolders1.DefaultFolderType) > 0)
                {
                    controlFolders1.SelectedFolder = folder;
                    // Moves focus to OK so Enter confirms the new folder straight away.
                    buttonOk.Focus();
                }
            }
        }

        private void controlFolders1_FolderSelect(object sender, FolderChangeEventArgs e)
        {
            // Ignored in checkbox mode, where `controlFolders1_FolderCheck` controls the OK
            // button.
            if (!controlFolders1.ShowCheckboxes)
            {
                buttonOk.Enabled = (controlFolders1.SelectedFolder != null);

                refreshNewFolderButton();
            }
        }

        private void controlFolders1_FolderCheck(object sender, FolderChangeEventArgs e)
        {
            if (controlFolders1.ShowCheckboxes)
            {
                // In checkbox mode, OK is enabled when at least one folder is checked or an empty
                // selection is allowed.
                buttonOk.Enabled = allowEmptySelection || controlFolders1.CheckedFolders.Any();

                refreshNewFolderButton();
            }
        }

        private void TreeView_NodeDoubleClicked(object sender, RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeEventArgs e)
        {
            // Double-click confirms only in single-select mode; setting `DialogResult` to OK
            // closes the modal dialog.
            if (!controlFolders1.ShowCheckboxes && this.ConfirmSelection())
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void refreshNewFolderButton()
        {
            buttonNewFolder.Enabled = (controlFolders1.SelectedFolder != null);
        }
        #endregion

        #region Methods

        private void controlSearchTextBox1_FilterChanged(object sender, EventArgs e)
        {
            // Filters the tree by the text typed in the search box as it changes.
            this.controlFolders1.TreeView.FilterNodes(this.controlSearchTextBox.Text);
        }

        private void ControlSearchTextBox_FilterClear(object sender, ControlSearchTextBox.FilterClearEventArgs e)
        {
            // Clears the tree filter when the search box is reset, so every node is shown again.
            this.controlFolders1.TreeView.FilterNodes(string.Empty);
        }

        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Up from the tree and Down from the search box move focus between the two, and
            // returning true consumes the key.
            if (keyData == Keys.Up && controlFolders1.TreeView.Focused)
            {
                this.controlSearchTextBox.Focus();
                return true;
            }
            else if (keyData == Keys.Down && this.controlSearchTextBox.Focused)
            {
                this.controlFolders1.Focus();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Designer

        private System.ComponentModel.IContainer components;
        private ControlButton buttonOk;
        private ControlButton buttonCancel;
        private LabelEx labelPleaseSelect;
        private ControlButton buttonNewFolder;
        private RealPosition realPosition1;
        protected OkSaveCancelTableLayoutPanel tableLayoutPanel1;
        private ControlSearchTextBox controlSearchTextBox;
        private ControlFoldersBase controlFolders1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Does not create `controlFolders1`; the constructors assign it before calling `init()`,
        /// and this method only configures it and places it in the table.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formSelectFolder));
            this.buttonOk = new ControlButton();
            this.buttonCancel = new ControlButton();
            this.labelPleaseSelect = new LabelEx();
            this.buttonNewFolder = new ControlButton();
            this.realPosition1 = new RealPosition(this.components);
            this.tableLayoutPanel1 = new OkSaveCancelTableLayoutPanel();
            this.controlSearchTextBox = new ControlSearchTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // labelPleaseSelect
            // 
            resources.ApplyResources(this.labelPleaseSelect, "labelPleaseSelect");
            this.tableLayoutPanel1.SetColumnSpan(this.labelPleaseSelect, 3);
            this.labelPleaseSelect.Name = "labelPleaseSelect";
            // 
            // buttonNewFolder
            // 
            resources.ApplyResources(this.buttonNewFolder, "buttonNewFolder");
            this.buttonNewFolder.Name = "buttonNewFolder";
            this.buttonNewFolder.Click += new System.EventHandler(this.buttonNewFolder_Click);
            // 
            // realPosition1
            // 
            this.realPosition1.Parent = this;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.controlSearchTextBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelPleaseSelect, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.controlFolders1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonNewFolder, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonOk, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 2, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // controlSearchTextBox
            // 
            this.controlSearchTextBox.AllowEnterKey = true;
            this.controlSearchTextBox.AllowQuestionMark = false;
            this.controlSearchTextBox.AllowSuggestions = false;
            this.controlSearchTextBox.AutoSearch = true;
            this.controlSearchTextBox.AutoselectSuggestion = false;
            this.tableLayoutPanel1.SetColumnSpan(this.controlSearchTextBox, 3);
            resources.ApplyResources(this.controlSearchTextBox, "controlSearchTextBox");
            this.controlSearchTextBox.DontShowContextMenuIfMouseOutOfPadding = true;
            this.controlSearchTextBox.Name = "controlSearchTextBox";
            this.controlSearchTextBox.SearchedItemType = ItemType.None;
            this.controlSearchTextBox.ResetSearchOnEsc = true;
            this.controlSearchTextBox.FilterChanged += new System.EventHandler(this.controlSearchTextBox1_FilterChanged);
            this.controlSearchTextBox.FilterClear += new System.EventHandler<ControlSearchTextBox.FilterClearEventArgs>(this.ControlSearchTextBox_FilterClear);
            // 
            // controlFolders1
            // 
            this.controlFolders1.AllowDragDrop = false;
            this.controlFolders1.BorderStyle = BorderStyle.FixedSingle;
            this.controlFolders1.CheckSubfolders = false;
            this.tableLayoutPanel1.SetColumnSpan(this.controlFolders1, 3);
            resources.ApplyResources(this.controlFolders1, "controlFolders1");
            this.controlFolders1.HideSelection = false;
            this.controlFolders1.Name = "controlFolders1";
            this.controlFolders1.SelectedFolder = null;
            this.controlFolders1.SelectedFolderAlwaysChecked = false;
            this.controlFolders1.ShowCheckboxes = false;
            this.controlFolders1.ShowInAutomationControlView = false;
            this.controlFolders1.FolderSelect += new System.EventHandler<FolderChangeEventArgs>(this.controlFolders1_FolderSelect);
            this.controlFolders1.FolderCheck += new System.EventHandler<FolderChangeEventArgs>(this.controlFolders1_FolderCheck);
            // 
            // formSelectFolder
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formSelectFolder";
            this.realPosition1.SetRestoreLocation(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
