/*
 * Provides the settings page where the user views and rebinds keyboard shortcuts in a grouped,
 * read-only grid. Loading builds the columns, then a BackgroundWorker fetches every shortcut; the
 * completion handler binds them grouped by group name and snapshots each shortcut's Data into
 * originalShortcutsData. Key presses in the grid or input box go through changeCurrentShortcut,
 * which checks the new keystroke against conflicts, then edits Data in memory and sets IsDirty.
 * Saving settles duplicate keystrokes inside each group, compares every shortcut against the
 * snapshot and hands the changed ones to ShortcutManager. In Data, -1 marks a cleared shortcut and
 * 0 means the DefaultData applies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.QuickActions;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Resources.UI;
using RenriVel.UI.Shortcuts;
using RenriVel.Utils;
using RenriVel.Categories;
using Shortcut = RenriVel.UI.Shortcuts.Shortcut;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.SettingsControls
{
    public class ControlSettingsShortcuts : ControlSettingsBase
    {
        #region Variables

        /// <summary>
        /// Set to true once the worker's result has been bound to the grid.
        /// </summary>
        private bool tabShortcutsAlreadyShown;

        /// <summary>
        /// Data of each shortcut as it was when last bound; saveShortcuts compares against it to
        /// find edits. Rebuilt on every bind.
        /// </summary>
        private Dictionary<Shortcut, int> originalShortcutsData = new Dictionary<Shortcut, int>();
        /// <summary>
        /// The only text the input box may show; the TextChanged handler puts the box back to this
        /// value, so code that changes the box must set it too.
        /// </summary>
        private string lastShortcutString = string.Empty;
        #endregion

        #region Constructors + destructor

        public ControlSettingsShortcuts()
        {
            InitializeComponent();

            _ = this.tabShortcutsAlreadyShown;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the columns, then starts the asynchronous load; the grid stays empty until the
        /// worker completes.
        /// </summary>
        public override void LoadSettings()
        {
            loadShortcuts();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!UIUtils.DesignMode)
            {
                // Equalize the width of the two buttons
                BorderlessForm.EqualizeButtonWidths(button_Shortcuts_ResetToDefaults, button_Shortcuts_ResetAllToDefault);
            }
        }

        /// <summary>
        /// Rebinding after the save reloads from ShortcutManager and retakes the snapshot, so the
        /// next save compares against the values just stored.
        /// </summary>
        public override void SaveSettingsInternal()
        {
            saveShortcuts();
            BindShortcutsData();
        }

        /// <summary>
        /// Pending edits are saved first (saveShortcuts acts only when IsDirty), because
        /// loadShortcuts rebinds and would otherwise drop them.
        /// </summary>
        public override void Reload()
        {
            base.Reload();

            saveShortcuts();
            loadShortcuts();
        }

        /// <summary>
        /// Left empty: this page sets IsDirty itself in its key, remove and reset handlers.
        /// </summary>
        protected override void HandleSettingsChanged(Control.ControlCollection controls)
        {
        }

        protected override void ReleaseSettingsChanged(Control.ControlCollection controls)
        {
        }

        /// <summary>
        /// Columns are cleared first so that repeated calls, as from Reload, do not stack duplicate
        /// columns. Both columns are read-only; shortcuts change only through key presses and the
        /// buttons.
        /// </summary>
        private void loadShortcuts()
        {
            dataGrid_Shortcuts.BeginUpdate();
            dataGrid_Shortcuts.Columns.Clear();

            var shortcutColumName =
                new DataGridColumn(RenriVel.Resources.UI.Forms.Name, 350);

            shortcutColumName.SetBinding<Shortcut>(item => item.Name);

            shortcutColumName.EditMode = EditModeType.ReadOnly;

            dataGrid_Shortcuts.Columns.Add(shortcutColumName);

            var shortcutColumShortcut =
                new DataGridColumn(RenriVel.Resources.UI.Forms.Shortcut, 100);

            shortcutColumShortcut.SetBinding<Shortcut>(item => item.SequenceString);

            shortcutColumShortcut.EditMode = EditModeType.ReadOnly;

            dataGrid_Shortcuts.Columns.Add(shortcutColumShortcut);

            dataGrid_Shortcuts.EndUpdate();

            BindShortcutsData();
        }

        /// <summary>
        /// Shows the waiting indicator and starts a new worker on each call. The DoWork handler
        /// runs off the UI thread; the completion handler binds the result.
        /// </summary>
        private void BindShortcutsData()
        {
            controlWaiting_Shortcuts.Visible = true;

            var worker = new BackgroundWorker();
            worker.DoWork += workerShortcuts_DoWork;
            worker.RunWorkerCompleted += workerShortcuts_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        private void workerShortcuts_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // ReSharper disable once PossibleNullReferenceException
                Thread.CurrentThread.CurrentUICulture = CultureChanger.Instance.CurrentCulture;
                e.Result = ShortcutManager.GetAllShortcuts();
            }
            catch (Exception ex)
            {
                // On failure an empty list is returned, so the completion handler's cast and
                // binding still work and the grid simply shows no rows.
                e.Result = new BindableList<Shortcut>();
                Trace.TraceError("Failed loading shortcuts: " + ex);
            }
        }

        private void workerShortcuts_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The page may be closed before the worker finishes; touching its controls after
            // disposal would fail.
            if (Disposing || IsDisposed)
                return;

            // Cleared before refilling so that shortcuts from a previous bind are not compared on
            // the next save.
            originalShortcutsData.Clear();

            // ReSharper disable once PossibleNullReferenceException
            var allShortcuts = (BindableList<Shortcut>)e.Result;

            controlWaiting_Shortcuts.Visible = false;
            this.tabShortcutsAlreadyShown = true;

            dataGrid_Shortcuts.BeginUpdate();
            // Group order is not sorted by the grid, so groups appear in the order produced by the
            // in-place Sort below.
            dataGrid_Shortcuts.SetGroupBinding<Shortcut>(item => item.GroupName);
            dataGrid_Shortcuts.SortGroups = false;

            allShortcuts.Sort();

            dataGrid_Shortcuts.SetDataSource(allShortcuts);
            dataGrid_Shortcuts.SelectFirst();
            dataGrid_Shortcuts.EndUpdate();

            // Taken after binding, recording Data exactly as loaded.
            foreach (var shortcut in allShortcuts)
            {
                originalShortcutsData.Add(shortcut, shortcut.Data);
            }
        }

        /// <summary>
        /// When dirty, first settles duplicates inside each group. Cleared shortcuts (-1) are
        /// ignored, and the rest are grouped by their effective key: Data, or DefaultData when Data
        /// is 0. Within a shared key, up to count-1 shortcuts holding a custom non-default Data
        /// revert to default. Example: A uses its default Ctrl+K (Data 0); B and C were both set to
        /// Ctrl+K. Count is 3, so B and C are reset and A keeps Ctrl+K. With only B and C sharing,
        /// Take(1) resets B and C keeps the key.
        /// </summary>
        private void saveShortcuts()
        {
            if (IsDirty)
            {
                var shortcutsChanged = new List<Shortcut>();

                // Yields no groups while nothing is bound yet, so only the snapshot comparison
                // below can find changes.
                var groups = dataGrid_Shortcuts.DataSource?.Cast<Shortcut>().GroupBy(s => s.Group) ?? [];

                foreach (var group in groups)
                {
                    var tmpShortcuts =
                        from s in @group
                        where s.Data > -1
                        group s by (s.Data != 0 ? s.Data : s.DefaultData) into g
                        select g;

                    foreach (var shortcuts in tmpShortcuts)
                    {
                        if (shortcuts.Count() > 1)
                        {
                            foreach (var shortcut in shortcuts.Where(s => s.Data != 0 && s.Data != s.DefaultData).Take(shortcuts.Count() - 1))
                            {
                                shortcut.Data = shortcut.DefaultData;
                                shortcutsChanged.Add(shortcut);
                            }
                        }
                    }
                }

                // Adds every shortcut whose Data differs from the value it had when bound.
                foreach (var shortcutData in originalShortcutsData)
                {
                    if (shortcutData.Key.Data != shortcutData.Value)
                        shortcutsChanged.Add(shortcutData.Key);
                }

                foreach (var shortcut in shortcutsChanged)
                {
                    // Shortcuts now at their default go to ResetShortcutData; all others are
                    // stored with SaveShortcutData.
                    if (shortcut.Data == shortcut.DefaultData)
                    {
                        ShortcutManager.ResetShortcutData(shortcut);
                    }
                    else
                    {
                        ShortcutManager.SaveShortcutData(shortcut);
                    }
                }

                // Listeners are notified only when at least one shortcut changed.
                if (shortcutsChanged.Count > 0)
                {
                    ShortcutManager.OnShortcutsChanged(shortcutsChanged);
                }
            }
        }

        private void dataGridShortcuts_SelectedIndicesChanged(object sender, EventArgs e)
        {
            updateTextBox();
        }

        /// <summary>
        /// Acts only with exactly one selected row; setting lastShortcutString along with the text
        /// keeps the TextChanged handler from reverting it.
        /// </summary>
        private void updateTextBox()
        {
            if (dataGrid_Shortcuts.SelectedItems != null && dataGrid_Shortcuts.SelectedItems.Count() == 1)
            {
                var selectedShortcut = (Shortcut?)dataGrid_Shortcuts.SelectedItems.First();
                text_Shortcuts_Input.Text = lastShortcutString = selectedShortcut != null ? selectedShortcut.SequenceString : string.Empty;
            }
        }

        /// <summary>
        /// Any typed or pasted text is replaced by lastShortcutString, so the box only shows what
        /// the code has set.
        /// </summary>
        private void text_Shortcuts_Input_TextChanged(object sender, RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
        {
            // Prevent user from entering any text
            ((RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox)sender).Text = lastShortcutString;
        }

        private void text_Shortcuts_Input_KeyDown(object sender, KeyEventArgs e)
        {
            changeCurrentShortcut(e);
        }

        private void dataGridShortcuts_KeyDown(object sender, KeyEventArgs e)
        {
            changeCurrentShortcut(e);
        }

        /// <summary>
        /// A null argument comes from the remove button and clears the selected shortcut to -1.
        /// Otherwise the keystroke is converted with GetSequenceString. Only when recurrent comes
        /// back true is it checked, in order, against the same group (the user may confirm an
        /// overwrite), quick actions for the General group, and categories. Only then is the
        /// conflicting shortcut cleared and the selected one assigned. Cancelling or hitting a
        /// blocking conflict returns with nothing changed.
        /// </summary>
        private void changeCurrentShortcut(KeyEventArgs? e)
        {
            if (dataGrid_Shortcuts.SelectedItems.Count() == 1)
            {
                var selectedShortcut = (Shortcut)dataGrid_Shortcuts.SelectedItems.First();

                if (e == null)
                {
                    selectedShortcut.Data = -1;
                    text_Shortcuts_Input.Text = lastShortcutString = string.Empty;
                    IsDirty = true;
                    dataGrid_Shortcuts.Refresh();
                    return;
                }

                bool recurrent;
                var sequenceString = ShortcutManager.GetSequenceString((int)e.KeyData, out recurrent);

                if (recurrent)
                {
                    Shortcut? conflictedShortcut = null;

                    if (IsKeystrokeInUseInCurrentGroup(selectedShortcut, (int)e.KeyData, ref conflictedShortcut))
                    {
                        if (!ConfirmOverwriteShortcut(conflictedShortcut!))
                            return;
                    }

                    // Trimmed, case-insensitive compare on the invariant group name, so only the
                    // General group is checked against quick actions.
                    if (selectedShortcut.GroupNameInvariant.Trim().Equals("General", StringComparison.OrdinalIgnoreCase))
                    {
                        var existingQuickAction = IsKeystrokeInUseInQuickActions((int)e.KeyData);

                        if (existingQuickAction != null)
                        {
                            MessageBox.Show(
                                ParentForm,
                                string.Format(RenriVel.Resources.UI.Shortcuts.ErrorDuplicateShortcutQuickAction, existingQuickAction.Name),
                                RenriVel.Resources.UI.Shortcuts.ErrorDuplicateShortcutTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);

                            return;
                        }
                    }

                    // make sure it's not used by a category

                    var categoryItem = Program.CategoryManager
                                              .GetInstanceList()
                                              .FirstOrDefault(c => (c.Shortcut | (int)Keys.Control) == (int)e.KeyData);

                    if (categoryItem != null)
                    {
                        MessageBox.Show(
                            ParentForm,
                            string.Format(RenriVel.Resources.UI.Shortcuts.ErrorDuplicateShortcutTag, categoryItem.Name),
                            RenriVel.Resources.UI.Shortcuts.ErrorDuplicateShortcutTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);

                        return;
                    }

                    // Set only when the user confirmed overwriting; the other shortcut becomes
                    // cleared (-1).
                    conflictedShortcut?.Data = -1;
                    selectedShortcut.Data = (int)e.KeyData;
                    text_Shortcuts_Input.Text = lastShortcutString = sequenceString;
                    IsDirty = true;
                    dataGrid_Shortcuts.Refresh();
                }
                else
                {
                    // A press of only Ctrl, Shift or Alt shows no warning, so the user can hold
                    // modifiers while building a chord.
                    if (!IsModifierOrNone(e.KeyCode))
                    {
                        MessageBox.Show(
                            ParentForm,
                            RenriVel.Resources.UI.Shortcuts.ErrorNotAllowedShortcut3,
                            RenriVel.Resources.UI.Shortcuts.ErrorNotAllowedShortcutTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
            }
            else
            {
                // With no single selection the stored text is cleared, so the TextChanged handler
                // keeps the box empty.
                lastShortcutString = string.Empty;
            }
        }

        /// <summary>
        /// True for Keys.None and for the generic Control, Shift and Alt (Keys.Menu) key codes;
        /// only these four values match.
        /// </summary>
        public static bool IsModifierOrNone(Keys code)
        {
            return code == Keys.None ||
                   code == Keys.ControlKey ||
                   code == Keys.ShiftKey ||
                   code == Keys.Menu;
        }

        /// <summary>
        /// Compares each other shortcut's effective key (Data, or DefaultData when Data is 0) with
        /// the raw KeyData and returns the first match through conflictedShortcut. Cleared
        /// shortcuts (-1) never match a key press. With no data bound it returns false.
        /// </summary>
        private bool IsKeystrokeInUseInCurrentGroup(Shortcut selectedShortcut, int keyData, ref Shortcut? conflictedShortcut)
        {
            var shortcuts = dataGrid_Shortcuts.DataSource?.Cast<Shortcut>()
                .Where(s => s.Group == selectedShortcut.Group);

            foreach (var shortcut in shortcuts ?? [])
            {
                if (shortcut != selectedShortcut)
                {
                    int mergedData = shortcut.Data != 0 ? shortcut.Data : shortcut.DefaultData;

                    if (mergedData == keyData)
                    {
                        conflictedShortcut = shortcut;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the custom Overwrite button (id 100) is chosen; Cancel or closing
        /// the dialog returns false.
        /// </summary>
        private bool ConfirmOverwriteShortcut(Shortcut conflictedShortcut)
        {
            var dialog = new TaskDialog
            {
                WindowTitle = RenriVel.Resources.UI.Shortcuts.ErrorDuplicateShortcutTitle,
                MainInstruction = string.Format(RenriVel.Resources.UI.Shortcuts.ErrorDuplicateShortcut, conflictedShortcut.Name),
                Content = string.Format(RenriVel.Resources.UI.Shortcuts.ErrorDuplicateShortcutOverwriteQuestion, conflictedShortcut.Name),
                MainIcon = MessageBoxIcon.Warning,
                CommonButtons = TaskDialogCommonButtons.Cancel,
                Buttons =
                [
                    new TaskDialogButton(100, RenriVel.Resources.UI.Mail.Overwrite),
                ],
                DefaultButton = 2
            };

            var result = dialog.Show(ParentForm);

            return result == 100;
        }

        /// <summary>
        /// Returns the first quick action whose Shortcut equals keyData exactly, modifiers
        /// included, or null if none does.
        /// </summary>
        public static IQuickAction? IsKeystrokeInUseInQuickActions(int keyData)
        {
            foreach (var qa in Program.QuickActionsManager.GetQuickActions())
            {
                if (qa.Shortcut == keyData)
                    return qa;
            }

            return null;
        }

        /// <summary>
        /// Disposes the designer's component container before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsShortcuts));
            this.group_Shortcuts_Shortcuts = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.controlWaiting_Shortcuts = new RenriVel.Common.UI.Controls.ControlWaiting();
            this.table_Shortcuts = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_Shortcuts_PressShortcut = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_Shortcuts_Input = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.flowPanel_ResetToDefault = new System.Windows.Forms.FlowLayoutPanel();
            this.button_Shortcuts_ResetToDefaults = new RenriVel.Common.UI.Controls.ControlButton();
            this.button_Shortcuts_ResetAllToDefault = new RenriVel.Common.UI.Controls.ControlButton();
            this.dataGrid_Shortcuts = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.text_Shortcuts_Removable = new ControlWithRemoveButton(this.text_Shortcuts_Input);
            this.group_Shortcuts_Shortcuts.SuspendLayout();
            this.table_Shortcuts.SuspendLayout();
            this.flowPanel_ResetToDefault.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_Shortcuts_Shortcuts
            // 
            this.group_Shortcuts_Shortcuts.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Firefox;
            this.group_Shortcuts_Shortcuts.Controls.Add(this.controlWaiting_Shortcuts);
            this.group_Shortcuts_Shortcuts.Controls.Add(this.table_Shortcuts);
            resources.ApplyResources(this.group_Shortcuts_Shortcuts, "group_Shortcuts_Shortcuts");
            this.group_Shortcuts_Shortcuts.Name = "group_Shortcuts_Shortcuts";
            // 
            // controlWaiting_Shortcuts
            // 
            resources.ApplyResources(this.controlWaiting_Shortcuts, "controlWaiting_Shortcuts");
            this.controlWaiting_Shortcuts.Name = "controlWaiting_Shortcuts";
            this.controlWaiting_Shortcuts.ShowInAutomationContentView = false;
            this.controlWaiting_Shortcuts.TabStop = false;
            // 
            // table_Shortcuts
            // 
            resources.ApplyResources(this.table_Shortcuts, "table_Shortcuts");
            this.table_Shortcuts.Controls.Add(this.label_Shortcuts_PressShortcut, 0, 1);
            this.table_Shortcuts.Controls.Add(this.text_Shortcuts_Removable, 1, 1);
            this.table_Shortcuts.Controls.Add(this.flowPanel_ResetToDefault, 0, 2);
            this.table_Shortcuts.Controls.Add(this.dataGrid_Shortcuts, 0, 0);
            this.table_Shortcuts.Name = "table_Shortcuts";
            // 
            // label_Shortcuts_PressShortcut
            // 
            resources.ApplyResources(this.label_Shortcuts_PressShortcut, "label_Shortcuts_PressShortcut");
            this.label_Shortcuts_PressShortcut.Name = "label_Shortcuts_PressShortcut";
            // 
            // text_Shortcuts_Input
            // 
            resources.ApplyResources(this.text_Shortcuts_Input, "text_Shortcuts_Input");
            this.text_Shortcuts_Input.Name = "text_Shortcuts_Input";
            this.text_Shortcuts_Input.BorderStyle = BorderStyle.None;
            this.text_Shortcuts_Input.TextChanged += new EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.text_Shortcuts_Input_TextChanged);
            this.text_Shortcuts_Input.KeyDown += new System.Windows.Forms.KeyEventHandler(this.text_Shortcuts_Input_KeyDown);
            // 
            // flowPanel_ResetToDefault
            // 
            resources.ApplyResources(this.flowPanel_ResetToDefault, "flowPanel_ResetToDefault");
            this.table_Shortcuts.SetColumnSpan(this.flowPanel_ResetToDefault, 2);
            this.flowPanel_ResetToDefault.Controls.Add(this.button_Shortcuts_ResetToDefaults);
            this.flowPanel_ResetToDefault.Controls.Add(this.button_Shortcuts_ResetAllToDefault);
            this.flowPanel_ResetToDefault.Name = "flowPanel_ResetToDefault";
            // 
            // button_Shortcuts_ResetToDefaults
            // 
            resources.ApplyResources(this.button_Shortcuts_ResetToDefaults, "button_Shortcuts_ResetToDefaults");
            this.button_Shortcuts_ResetToDefaults.Name = "button_Shortcuts_ResetToDefaults";
            this.button_Shortcuts_ResetToDefaults.Click += new System.EventHandler(this.button_Shortcuts_ResetToDefaults_Click);
            // 
            // button_Shortcuts_ResetAllToDefault
            // 
            resources.ApplyResources(this.button_Shortcuts_ResetAllToDefault, "button_Shortcuts_ResetAllToDefault");
            this.button_Shortcuts_ResetAllToDefault.Name = "button_Shortcuts_ResetAllToDefault";
            this.button_Shortcuts_ResetAllToDefault.Click += new System.EventHandler(this.button_Shortcuts_ResetAllToDefault_Click);
            // 
            // dataGrid_Shortcuts
            // 
            this.dataGrid_Shortcuts.AllowGroupHeaderSelection = false;
            this.dataGrid_Shortcuts.AutomaticallyResizeColumnsToFit = true;
            this.dataGrid_Shortcuts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.table_Shortcuts.SetColumnSpan(this.dataGrid_Shortcuts, 2);
            resources.ApplyResources(this.dataGrid_Shortcuts, "dataGrid_Shortcuts");
            this.dataGrid_Shortcuts.FullRowSelect = true;
            this.dataGrid_Shortcuts.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
            this.dataGrid_Shortcuts.HandleGroupsAutomatically = true;
            this.dataGrid_Shortcuts.Name = "dataGrid_Shortcuts";
            this.dataGrid_Shortcuts.UseGroups = true;
            this.dataGrid_Shortcuts.SelectedIndicesChanged += new EventHandler<EventArgs>(this.dataGridShortcuts_SelectedIndicesChanged);
            this.dataGrid_Shortcuts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridShortcuts_KeyDown);
            // 
            // text_Shortcuts_Removable
            // 
            resources.ApplyResources(this.text_Shortcuts_Removable, "text_Shortcuts_Removable");
            this.text_Shortcuts_Removable.Name = "text_Shortcuts_Removable";
            this.text_Shortcuts_Removable.ButtonClicked += new System.EventHandler(this.text_Shortcuts_Removable_ButtonClicked);
            this.text_Shortcuts_Removable.AllowRemove = false;
            this.text_Shortcuts_Removable.ButtonVisible = true;
            // 
            // ControlSettingsShortcuts
            // 
            this.Controls.Add(this.group_Shortcuts_Shortcuts);
            this.Name = "ControlSettingsShortcuts";
            resources.ApplyResources(this, "$this");
            this.group_Shortcuts_Shortcuts.ResumeLayout(false);
            this.table_Shortcuts.ResumeLayout(false);
            this.table_Shortcuts.PerformLayout();
            this.flowPanel_ResetToDefault.ResumeLayout(false);
            this.flowPanel_ResetToDefault.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private SeparatorBox group_Shortcuts_Shortcuts;
        private ControlWaiting controlWaiting_Shortcuts;
        private ControlDataGrid dataGrid_Shortcuts;
        private TableLayoutPanelEx table_Shortcuts;
        private LabelEx label_Shortcuts_PressShortcut;
        private ControlButton button_Shortcuts_ResetAllToDefault;
        private ControlButton button_Shortcuts_ResetToDefaults;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_Shortcuts_Input;
        private FlowLayoutPanel flowPanel_ResetToDefault;

        /// <summary>
        /// Resets only the single selected shortcut. Because Data then equals DefaultData, the next
        /// save sends it through ResetShortcutData. updateTextBox then shows the default sequence.
        /// </summary>
        private void button_Shortcuts_ResetToDefaults_Click(object sender, EventArgs e)
        {
            if (dataGrid_Shortcuts.SelectedItems.Count() == 1)
            {
                var selectedShortcut = (Shortcut)dataGrid_Shortcuts.SelectedItems.First();
                selectedShortcut.Data = selectedShortcut.DefaultData;
                IsDirty = true;
                dataGrid_Shortcuts.Refresh();
                updateTextBox();
            }
        }

        /// <summary>
        /// Sets every bound shortcut back to its default. IsDirty, Refresh and updateTextBox run
        /// once per shortcut, so with nothing bound the page is not marked dirty.
        /// </summary>
        private void button_Shortcuts_ResetAllToDefault_Click(object sender, EventArgs e)
        {
            foreach (Shortcut shortcut in dataGrid_Shortcuts.DataSource ?? Array.Empty<Shortcut>())
            {
                shortcut.Data = shortcut.DefaultData;
                IsDirty = true;
                dataGrid_Shortcuts.Refresh();
                updateTextBox();
            }
        }
        private ControlWithRemoveButton text_Shortcuts_Removable;

        /// <summary>
        /// Passes null, which changeCurrentShortcut treats as clearing the selected shortcut.
        /// </summary>
        private void text_Shortcuts_Removable_ButtonClicked(object sender, EventArgs e)
        {
            changeCurrentShortcut(null);
        }

        /// <summary>
        /// Supplies settings-search keywords as the lower-cased names of all shortcuts.
        /// GetAllShortcuts is called synchronously each time the sequence is enumerated.
        /// </summary>
        public class SearchProvider : ISettingsControlSearchProvider
        {
            public IEnumerable<string> GetKeywords()
            {
                foreach (var shortcut in ShortcutManager.GetAllShortcuts())
                    yield return shortcut.Name.ToLower();
            }
        }

        #endregion
    }
}
