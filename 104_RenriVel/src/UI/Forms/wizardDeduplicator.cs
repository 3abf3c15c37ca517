/*
 * Runs a three-page wizard that collects an item type, the folders to scan and what to do with
 * duplicates, and then starts a deduplication run. Leaving the type page rebuilds the action combo
 * and records the combo index of each action offered for that type. Those indices are then shared
 * by the combo's change handler and the finish handler. Changing the type clears the chosen
 * folders and the custom target folder. On finish, a deduplicator for the type is built, its
 * preparation runs behind a progress dialog, and either a "no duplicates" message or a results
 * form is shown before the wizard closes.
 */
using RenriVel.Common.UI;
using RenriVel.Deduplicator;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.UI.Wizard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    public class wizardDeduplicator : BorderlessBaseForm
    {   
        /// <summary>
        /// Folders to scan, shown comma-joined in textFolders; it can be seeded by the public
        /// constructors and is replaced as a whole by the folder picker.
        /// </summary>
        private List<Folder> selectedFolders = new List<Folder>();
        /// <summary>
        /// Target for duplicates when "move to custom folder" is chosen; finishing with that action
        /// while this is null is refused.
        /// </summary>
        private Folder customFolder;
        /// <summary>
        /// True while the type page rebuilds the action combo, so the change handler skips opening
        /// the folder picker for index changes made by code.
        /// </summary>
        private bool updatingCombo;
        /// <summary>
        /// Position of each action in the current combo, or -1 when the current type does not offer
        /// that action; set in wizardTypeSelectPage_CloseFromNext and compared against
        /// SelectedIndex elsewhere.
        /// </summary>
        private int customFolderComboIndex = -1;
        private int deletePermanentlyComboIndex = -1;
        private int moveToTrashComboIndex = -1;
        private int mergeComboIndex = -1;
        /// <summary>
        /// Type in force the last time the type page was left; a different type on the next pass
        /// clears the folder choices. It starts at the enum's default value.
        /// </summary>
        private FolderType oldFolderType;

        private System.ComponentModel.IContainer components;
        private RenriVel.UI.Wizard.Wizard wizard1;
        private RenriVel.UI.Wizard.WizardPage wizardTypeSelectPage;
        private RenriVel.UI.Wizard.Header header_TypeSelect;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_TypeContact;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_TypeTask;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_TypeEvent;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_TypeMail;
        private RenriVel.UI.Wizard.WizardPage wizardFolderSelectPage;
        private RenriVel.UI.Wizard.Header header_FolderSelect;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private RenriVel.Common.UI.Controls.LabelEx labelFolders;
        private RenriVel.Common.UI.Controls.ControlButton buttonSelect;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textFolders;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_SearchOverAll;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_SearchInIndividualFolders;
        private RenriVel.UI.Wizard.WizardPage wizardActionPage;
        private RenriVel.UI.Wizard.Header header_ActionHeader;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel2;
        private RenriVel.Common.UI.Controls.LabelEx labelDuplicateItems;
        private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboDuplicateItemsAction;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel3;
        private RenriVel.Common.UI.Controls.LabelEx label_ItemType;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutWarning;
        private RenriVel.Common.UI.Controls.LabelEx label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private RenriVel.Common.UI.Controls.LabelEx labelCustomFolder;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textCustomFolder;
        private RenriVel.Common.UI.Controls.ControlButton buttonSelectCustom;

        private wizardDeduplicator()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// Checks the radio button for the given type; any other value leaves Mail checked, as set
        /// in InitializeComponent. The warning image is loaded only outside design mode.
        /// </summary>
        private wizardDeduplicator(ItemType type) : this()
        {
            switch (type)
            {
                case ItemType.Mail:
                    radio_TypeMail.Checked = true;
                    break;
                case ItemType.Event:
                    radio_TypeEvent.Checked = true;
                    break;
                case ItemType.Task:
                    radio_TypeTask.Checked = true;
                    break;
                case ItemType.Contact:
                    radio_TypeContact.Checked = true;
                    break;
            }

            if (!UIUtils.DesignMode)
            {
                setImage();
            }
        }

        /// <summary>
        /// Seeds a single starting folder; a null folder leaves the list empty and the text blank.
        /// </summary>
        public wizardDeduplicator(ItemType type, Folder folder)
            : this(type)
        {
            if (folder != null)
            {
                selectedFolders.Add(folder);
            }
            
            updateSelectedFoldersText();
        }

        /// <summary>
        /// Seeds several starting folders; a null sequence leaves the list empty.
        /// </summary>
        public wizardDeduplicator(ItemType type, IEnumerable<Folder> folders)
            : this(type)
        {
            if (folders != null)
            {
                selectedFolders.AddRange(folders);
            }

            updateSelectedFoldersText();
        }

        /// <summary>
        /// Reloads the warning image so it matches the new DPI.
        /// </summary>
        protected override void OnDpiChanged(EventArgs e)
        {
            base.OnDpiChanged(e);
            setImage();
        }

        /// <summary>
        /// Asks for the warning icon variant that suits 16×16 after DPI scaling, for example 32×32
        /// if the form scales by 2.
        /// </summary>
        private void setImage()
        {
            pictureBox1.Image = MultiResImageResources.Warning.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), false);
        }

        /// <summary>
        /// Joins display names with ", ". For example, Inbox and Archive give "Inbox, Archive", and
        /// an empty list gives an empty box.
        /// </summary>
        private void updateSelectedFoldersText()
        {
            StringBuilder folderText = new StringBuilder();
            foreach (Folder folder in selectedFolders)
            {
                if (folderText.Length > 0)
                {
                    folderText.Append(", ");
                }
                folderText.Append(folder.DisplayName);
            }

            textFolders.Text = folderText.ToString();
        }

        /// <summary>
        /// Opens the picker preselected with the current custom folder for the chosen type. Only OK
        /// changes the choice, and a null result clears the text box.
        /// </summary>
        private void selectCustomFolder()
        {
            using (formSelectFolder form = new formSelectFolder(customFolder, getFolderType(), false, false))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    customFolder = form.SelectedFolder;
                    textCustomFolder.Text = customFolder != null ? customFolder.DisplayName : string.Empty;
                }
            }
        }

        /// <summary>
        /// Checks the radios in order, so a later checked one would win. Mail is returned when none
        /// is checked, so the result is always one of the four types the finish handler switches
        /// on.
        /// </summary>
        private FolderType getFolderType()
        {
            FolderType type = FolderType.Mail;

            if (radio_TypeMail.Checked)
            {
                type = FolderType.Mail;
            }

            if (radio_TypeEvent.Checked)
            {
                type = FolderType.Event;
            }

            if (radio_TypeTask.Checked)
            {
                type = FolderType.Task;
            }

            if (radio_TypeContact.Checked)
            {
                type = FolderType.Contact;
            }

            return type;
        }

        /// <summary>
        /// Runs on every index change, including changes made by code, so the custom-folder
        /// controls and the warning keep following the selection. The picker only opens on a change
        /// made by the user.
        /// </summary>
        private void comboDuplicateItemsAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            textCustomFolder.Enabled = labelCustomFolder.Enabled = buttonSelectCustom.Enabled = comboDuplicateItemsAction.SelectedIndex == customFolderComboIndex;
            tableLayoutWarning.Visible = comboDuplicateItemsAction.SelectedIndex == deletePermanentlyComboIndex;

            if (updatingCombo)
            {
                return;
            }

            if (comboDuplicateItemsAction.SelectedIndex == customFolderComboIndex)
            {
                selectCustomFolder();
            }
        }

        /// <summary>
        /// Gives the picker the current list. On OK a fresh copy of its selection replaces the
        /// list, so later changes to the picker's collection do not reach it. Cancel keeps the old
        /// list.
        /// </summary>
        private void buttonSelect_Click(object sender, EventArgs e)
        {
            using (formSelectFolder form = new formSelectFolder(null, this.getFolderType(), true, true))
            {
                form.SelectedFolders = selectedFolders;
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    selectedFolders = new List<Folder>(form.SelectedFolders);
                    updateSelectedFoldersText();
                }
            }
        }

        private void buttonSelectCustom_Click(object sender, EventArgs e)
        {
            selectCustomFolder();
        }

        /// <summary>
        /// Blocks leaving the folder page with nothing chosen by pointing navigation back at the
        /// same page after the message.
        /// </summary>
        private void WizardFolderSelectPage_CloseFromNext(object sender, PageEventArgs e)
        {
            if (selectedFolders.Count == 0)
            {
                Common.UI.MessageBox.Show(this, Resources.UI.Forms.SelectAFolderToDeduplicate, Resources.UI.Forms.NoFolderHasBeenSelectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Page = wizardFolderSelectPage;
            }
        }

        /// <summary>
        /// Maps the selected combo index to an action. An index that matches none of the recorded
        /// positions falls back to MoveToTrash.
        /// </summary>
        private void wizard1_CloseFromFinish(object sender, CancelEventArgs e)
        {
            DuplicatedItemOptions option = DuplicatedItemOptions.MoveToTrash;

            if (comboDuplicateItemsAction.SelectedIndex == moveToTrashComboIndex)
            {
                option = DuplicatedItemOptions.MoveToTrash;
            }
            else if (comboDuplicateItemsAction.SelectedIndex == deletePermanentlyComboIndex)
            {
                option = DuplicatedItemOptions.DeletePermanently;
            }
            else if (comboDuplicateItemsAction.SelectedIndex == customFolderComboIndex)
            {
                option = DuplicatedItemOptions.MoveToCustomFolder;
            }
            else if (comboDuplicateItemsAction.SelectedIndex == mergeComboIndex)
            {
                option = DuplicatedItemOptions.Merge;
            }

            // The custom-folder action needs a target, so the wizard is kept open with e.Cancel
            // instead of starting a run.
            if (option == DuplicatedItemOptions.MoveToCustomFolder && customFolder == null)
            {
                Common.UI.MessageBox.Show(this, Resources.UI.Forms.SelectFolderForDuplicates, Resources.UI.Forms.NoFolderHasBeenSelectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
                return;
            }

            Deduplicator.Deduplicator deduplicator = null;
            FolderType type = getFolderType();

            // getFolderType only returns these four values, so one branch always assigns the
            // deduplicator before it is used below.
            switch (type)
            {
                case FolderType.Mail:
                    deduplicator = new MailDeduplicator(selectedFolders);
                    break;
                case FolderType.Event:
                    deduplicator = new EventDeduplicator(selectedFolders);
                    break;
                case FolderType.Task:
                    deduplicator = new TaskDeduplicator(selectedFolders);
                    break;
                case FolderType.Contact:
                    deduplicator = new ContactDeduplicator(selectedFolders);
                    break;
            }

            deduplicator.DuplicatedOption = option;
            deduplicator.DuplicateItemsCustomFolder = customFolder;
            // With individual-folder search checked, each folder is searched separately; otherwise
            // all folders are searched together.
            deduplicator.FolderSearchMode = radio_SearchInIndividualFolders.Checked ? FolderSearchMode.IndividualFolders : FolderSearchMode.AllFolders;

            // Preparation runs through the progress dialog. If the user cancels there, no result
            // or message is shown and the wizard is not closed from here.
            using (formProgress form = new formProgress(Resources.UI.Forms.Deduplicating, deduplicator.DeduplicatePrepareWorker, true))
            {
                form.ShowDialog(this);
                if (form.Cancelled)
                {
                    return;
                }
            }

            // Hiding is queued to the thread pool and marshalled back through SafeInvoke, so it
            // happens after this handler's synchronous code rather than before the next dialog
            // opens.
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
            {
                this.SafeInvoke(() => Hide());
            });

            // The count filled in by preparation decides between a message and the results form.
            // Both are owned by this wizard's owner because the wizard is being hidden.
            if (deduplicator.DuplicatedItemsCount == 0)
            {
                Common.UI.MessageBox.Show(Owner, Resources.UI.Forms.NoDuplicatesHaveBeenFound, Resources.UI.Forms.NoDuplicates, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                using (FormDeduplicatorResults form = new FormDeduplicatorResults(deduplicator))
                {
                    form.ShowDialog(this.Owner);
                }
            }

            Close();
        }

        /// <summary>
        /// Rebuilds the action list for the chosen type with updatingCombo raised. The trash and
        /// merge indices are reset to -1 first so values from a previous type cannot match.
        /// Resulting layouts: Mail is trash 0, custom 1, delete 2 with 0 selected. Event and Task
        /// are custom 0, delete 1 with 1 selected. Contact is merge 0, custom 1, delete 2 with 0
        /// selected.
        /// </summary>
        private void wizardTypeSelectPage_CloseFromNext(object sender, PageEventArgs e)
        {
            updatingCombo = true;

            comboDuplicateItemsAction.Items.Clear();
            moveToTrashComboIndex = -1;
            mergeComboIndex = -1;

            FolderType type = this.getFolderType();

            // Folders and the custom target chosen for one type are dropped when the type changes.
            if (oldFolderType != type)
            {
                selectedFolders.Clear();
                updateSelectedFoldersText();
                customFolder = null;
                textCustomFolder.Text = string.Empty;
                oldFolderType = type;
            }

            switch (type)
            {
                case FolderType.Mail:
                    comboDuplicateItemsAction.Items.Add(Resources.UI.Forms.MoveToTrash);
                    comboDuplicateItemsAction.Items.Add(Resources.UI.Forms.MoveToCustomFolder);
                    comboDuplicateItemsAction.Items.Add(Resources.UI.Forms.RemovePermanently);
                    comboDuplicateItemsAction.SelectedIndex = 0;
                    moveToTrashComboIndex = comboDuplicateItemsAction.Items.IndexOf(Resources.UI.Forms.MoveToTrash);
                    break;
                case FolderType.Event:
                case FolderType.Task:
                    comboDuplicateItemsAction.Items.Add(Resources.UI.Forms.MoveToCustomFolder);
                    comboDuplicateItemsAction.Items.Add(Resources.UI.Forms.RemovePermanently);
                    comboDuplicateItemsAction.SelectedIndex = 1;
                    break;
                case FolderType.Contact:
                    comboDuplicateItemsAction.Items.Add(Resources.UI.Forms.Merge);
                    comboDuplicateItemsAction.Items.Add(Resources.UI.Forms.MoveToCustomFolder);
                    comboDuplicateItemsAction.Items.Add(Resources.UI.Forms.RemovePermanently);
                    comboDuplicateItemsAction.SelectedIndex = 0;
                    mergeComboIndex = comboDuplicateItemsAction.Items.IndexOf(Resources.UI.Forms.Merge);
                    break;
            }

            // These two are looked up after the selection is set, so any change handler raised by
            // setting SelectedIndex compared against the previous type's values.
            customFolderComboIndex = comboDuplicateItemsAction.Items.IndexOf(Resources.UI.Forms.MoveToCustomFolder);
            deletePermanentlyComboIndex = comboDuplicateItemsAction.Items.IndexOf(Resources.UI.Forms.RemovePermanently);

            updatingCombo = false;

            // Re-evaluates the warning now that deletePermanentlyComboIndex is current. For Event
            // or Task the default selection is permanent removal, so the warning shows.
            tableLayoutWarning.Visible = comboDuplicateItemsAction.SelectedIndex == deletePermanentlyComboIndex;
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three wizard pages in order (type, folders, action) and marks the action page
        /// as the finish page. It wires the page and combo handlers and sets Mail and
        /// individual-folder search as the initial choices.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardDeduplicator));
            this.wizard1 = new RenriVel.UI.Wizard.Wizard();
            this.wizardActionPage = new RenriVel.UI.Wizard.WizardPage();
            this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelDuplicateItems = new RenriVel.Common.UI.Controls.LabelEx();
            this.comboDuplicateItemsAction = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.labelCustomFolder = new RenriVel.Common.UI.Controls.LabelEx();
            this.textCustomFolder = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.buttonSelectCustom = new RenriVel.Common.UI.Controls.ControlButton();
            this.tableLayoutWarning = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new RenriVel.Common.UI.Controls.LabelEx();
            this.header_ActionHeader = new RenriVel.UI.Wizard.Header();
            this.wizardFolderSelectPage = new RenriVel.UI.Wizard.WizardPage();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelFolders = new RenriVel.Common.UI.Controls.LabelEx();
            this.textFolders = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.buttonSelect = new RenriVel.Common.UI.Controls.ControlButton();
            this.radio_SearchInIndividualFolders = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_SearchOverAll = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.header_FolderSelect = new RenriVel.UI.Wizard.Header();
            this.wizardTypeSelectPage = new RenriVel.UI.Wizard.WizardPage();
            this.tableLayoutPanel3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_ItemType = new RenriVel.Common.UI.Controls.LabelEx();
            this.radio_TypeMail = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_TypeEvent = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_TypeTask = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_TypeContact = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.header_TypeSelect = new RenriVel.UI.Wizard.Header();
            this.wizard1.SuspendLayout();
            this.wizardActionPage.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.wizardFolderSelectPage.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.wizardTypeSelectPage.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            resources.ApplyResources(this.wizard1, "wizard1");
            this.wizard1.Controls.Add(this.wizardTypeSelectPage);
            this.wizard1.Controls.Add(this.wizardFolderSelectPage);
            this.wizard1.Controls.Add(this.wizardActionPage);
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new RenriVel.UI.Wizard.WizardPage[] {
            this.wizardTypeSelectPage,
            this.wizardFolderSelectPage,
            this.wizardActionPage});
            this.wizard1.CloseFromFinish += new System.ComponentModel.CancelEventHandler(this.wizard1_CloseFromFinish);
            // 
            // wizardActionPage
            // 
            this.wizardActionPage.Controls.Add(this.tableLayoutPanel2);
            this.wizardActionPage.Controls.Add(this.header_ActionHeader);
            resources.ApplyResources(this.wizardActionPage, "wizardActionPage");
            this.wizardActionPage.IsFinishPage = true;
            this.wizardActionPage.Name = "wizardActionPage";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.labelDuplicateItems, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.comboDuplicateItemsAction, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelCustomFolder, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.textCustomFolder, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.buttonSelectCustom, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutWarning, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // labelDuplicateItems
            // 
            resources.ApplyResources(this.labelDuplicateItems, "labelDuplicateItems");
            this.labelDuplicateItems.Name = "labelDuplicateItems";
            // 
            // comboDuplicateItemsAction
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.comboDuplicateItemsAction, 2);
            resources.ApplyResources(this.comboDuplicateItemsAction, "comboDuplicateItemsAction");
            this.comboDuplicateItemsAction.Name = "comboDuplicateItemsAction";
            this.comboDuplicateItemsAction.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboDuplicateItemsAction_SelectedIndexChanged);
            // 
            // labelCustomFolder
            // 
            resources.ApplyResources(this.labelCustomFolder, "labelCustomFolder");
            this.labelCustomFolder.Name = "labelCustomFolder";
            // 
            // textCustomFolder
            // 
            resources.ApplyResources(this.textCustomFolder, "textCustomFolder");
            this.textCustomFolder.Name = "textCustomFolder";
            this.textCustomFolder.ReadOnly = true;
            // 
            // buttonSelectCustom
            // 
            resources.ApplyResources(this.buttonSelectCustom, "buttonSelectCustom");
            this.buttonSelectCustom.Name = "buttonSelectCustom";
            this.buttonSelectCustom.Click += new System.EventHandler(this.buttonSelectCustom_Click);
            // 
            // tableLayoutWarning
            // 
            resources.ApplyResources(this.tableLayoutWarning, "tableLayoutWarning");
            this.tableLayoutPanel2.SetColumnSpan(this.tableLayoutWarning, 3);
            this.tableLayoutWarning.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutWarning.Controls.Add(this.label2, 1, 0);
            this.tableLayoutWarning.Name = "tableLayoutWarning";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // header_ActionHeader
            // 
            resources.ApplyResources(this.header_ActionHeader, "header_ActionHeader");
            this.header_ActionHeader.CausesValidation = false;
            this.header_ActionHeader.Name = "header_ActionHeader";
            // 
            // wizardFolderSelectPage
            // 
            this.wizardFolderSelectPage.Controls.Add(this.tableLayoutPanel1);
            this.wizardFolderSelectPage.Controls.Add(this.header_FolderSelect);
            resources.ApplyResources(this.wizardFolderSelectPage, "wizardFolderSelectPage");
            this.wizardFolderSelectPage.Name = "wizardFolderSelectPage";
            this.wizardFolderSelectPage.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.WizardFolderSelectPage_CloseFromNext);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelFolders, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textFolders, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonSelect, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.radio_SearchInIndividualFolders, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.radio_SearchOverAll, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelFolders
            // 
            resources.ApplyResources(this.labelFolders, "labelFolders");
            this.labelFolders.Name = "labelFolders";
            // 
            // textFolders
            // 
            resources.ApplyResources(this.textFolders, "textFolders");
            this.textFolders.Name = "textFolders";
            this.textFolders.ReadOnly = true;
            // 
            // buttonSelect
            // 
            resources.ApplyResources(this.buttonSelect, "buttonSelect");
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // radio_SearchInIndividualFolders
            // 
            this.radio_SearchInIndividualFolders.Checked = true;
            this.tableLayoutPanel1.SetColumnSpan(this.radio_SearchInIndividualFolders, 3);
            resources.ApplyResources(this.radio_SearchInIndividualFolders, "radio_SearchInIndividualFolders");
            this.radio_SearchInIndividualFolders.Name = "radio_SearchInIndividualFolders";
            // 
            // radio_SearchOverAll
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.radio_SearchOverAll, 3);
            resources.ApplyResources(this.radio_SearchOverAll, "radio_SearchOverAll");
            this.radio_SearchOverAll.Name = "radio_SearchOverAll";
            // 
            // header_FolderSelect
            // 
            resources.ApplyResources(this.header_FolderSelect, "header_FolderSelect");
            this.header_FolderSelect.CausesValidation = false;
            this.header_FolderSelect.Name = "header_FolderSelect";
            // 
            // wizardTypeSelectPage
            // 
            this.wizardTypeSelectPage.Controls.Add(this.tableLayoutPanel3);
            this.wizardTypeSelectPage.Controls.Add(this.header_TypeSelect);
            resources.ApplyResources(this.wizardTypeSelectPage, "wizardTypeSelectPage");
            this.wizardTypeSelectPage.Name = "wizardTypeSelectPage";
            this.wizardTypeSelectPage.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardTypeSelectPage_CloseFromNext);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.label_ItemType, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.radio_TypeMail, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.radio_TypeEvent, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.radio_TypeContact, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.radio_TypeTask, 0, 4);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label_ItemType
            // 
            resources.ApplyResources(this.label_ItemType, "label_ItemType");
            this.label_ItemType.Name = "label_ItemType";
            // 
            // radio_TypeMail
            // 
            this.radio_TypeMail.Checked = true;
            resources.ApplyResources(this.radio_TypeMail, "radio_TypeMail");
            this.radio_TypeMail.Name = "radio_TypeMail";
            // 
            // radio_TypeEvent
            // 
            resources.ApplyResources(this.radio_TypeEvent, "radio_TypeEvent");
            this.radio_TypeEvent.Name = "radio_TypeEvent";
            // 
            // radio_TypeTask
            // 
            resources.ApplyResources(this.radio_TypeTask, "radio_TypeTask");
            this.radio_TypeTask.Name = "radio_TypeTask";
            // 
            // radio_TypeContact
            // 
            resources.ApplyResources(this.radio_TypeContact, "radio_TypeContact");
            this.radio_TypeContact.Name = "radio_TypeContact";
            // 
            // header_TypeSelect
            // 
            resources.ApplyResources(this.header_TypeSelect, "header_TypeSelect");
            this.header_TypeSelect.CausesValidation = false;
            this.header_TypeSelect.Name = "header_TypeSelect";
            // 
            // wizardDeduplicator
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.wizard1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "wizardDeduplicator";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.wizard1.ResumeLayout(false);
            this.wizard1.PerformLayout();
            this.wizardActionPage.ResumeLayout(false);
            this.wizardActionPage.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutWarning.ResumeLayout(false);
            this.tableLayoutWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.wizardFolderSelectPage.ResumeLayout(false);
            this.wizardFolderSelectPage.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.wizardTypeSelectPage.ResumeLayout(false);
            this.wizardTypeSelectPage.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
