/*
 * Shows a modal picker of startup profiles and returns the user's choice through DialogResult,
 * SelectedProfile and Offline. On load it adds a color-swatch column and a name column, fills the
 * grid from ProfileManager.Instance and reselects the profile whose path is stored in the
 * registry. Create, rename and delete change profiles through ProfileManager and then call
 * ReloadProfiles, which rebuilds the grid and resets the selection. The Start button, a
 * double-click and the accept key all close the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Profiles;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources.UI;
using RenriVel.Utils;
using static RenriVel.Resources.UI.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = RenriVel.Common.UI.TaskDialog.TaskDialogButton;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Window for managing startup profiles.
    /// </summary>
    internal class FormProfileManager : BorderlessBaseForm
    {
        /// <summary>
        /// Owns the context menu, which is created with this container, so Dispose releases it
        /// together with the container.
        /// </summary>
        private IContainer components;
        private ControlDataGrid dataGridProfiles;
        private ControlButton buttonStart;
        private ControlButton buttonCancel;
        private ControlButton buttonCreateProfile;
        private TableLayoutPanelEx tableLayoutPanel1;
        private LabelEx label_ProfileManager;
        private ControlCheckBox checkbox_WorkOffline;
        private ContextMenuStripEx contextMenuDatagrid;
        private ToolStripMenuItem contextMenuItem_RenameProfile;
        private ToolStripMenuItem contextMenuItem_DeleteProfile;

        /// <summary>
        /// Gets selected profile.
        /// </summary>
        public StartupProfile SelectedProfile => this.dataGridProfiles.SelectedItems
            .OfType<StartupProfile>()
            .First();

        /// <summary>
        /// Gets a value indicating whether user wanted to work
        /// in offline mode.
        /// </summary>
        public bool Offline => this.checkbox_WorkOffline.Checked;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormProfileManager"/> class.
        /// </summary>
        public FormProfileManager()
        {
            this.InitializeComponent();
            // The title resource is a format string that takes the brand name.
            this.Text = string.Format(FormProfileManagerTitle, BrandingUtils.BrandName);
            this.Icon = BrandingUtils.ApplicationIcon;
            this.TitlebarIcon = BrandingUtils.ApplicationTitlebarIcon;
        }

        /// <summary>
        /// Columns are added between BeginUpdate and EndUpdate. The registry selection is applied
        /// only after the reload, because ReloadProfiles always selects the first row.
        /// </summary>
        private void FormProfileManager_Load(
            object sender,
            EventArgs e)
        {
            this.dataGridProfiles.BeginUpdate();

            // The empty caption and the fixed 40-unit width give a narrow swatch column.
            // CellNeedImage finds this column by the name "Color", so both places must be renamed
            // together.
            DataGridColumn column = new DataGridColumn("Color", string.Empty, 40)
            {
                ContentHorizontalAlign = HorizontalAlignment.Center,
                ContentVerticalAlign = VerticalAlignment.Center,
                UseBindingImages = true,
                UseFixedWidth = true
            };
            this.dataGridProfiles.Columns.Add(column);
            column = new DataGridColumn(Resources.UI.Forms.Name, 100);
            // Rows show the display name from ProfileManager rather than a property read from the
            // profile.
            column.SetBinding(
                (StartupProfile item) => ProfileManager.Instance.GetProfileDisplayName(item));
            this.dataGridProfiles.Columns.Add(column);
            this.ReloadProfiles();
            this.dataGridProfiles.EndUpdate();

            // Select previously selected profile
            string previouslySelectedProfilePath = RegistrySettings.GetValue(
                "LastStartedProfilePath",
                string.Empty);

            // If no path is stored, or it is blank, the first-row selection made by ReloadProfiles
            // stays.
            if (!string.IsNullOrWhiteSpace(previouslySelectedProfilePath))
            {
                if (this.dataGridProfiles.DataSource is not null)
                {
                    // Paths are compared case-insensitively. When no profile matches, the first
                    // row stays selected.
                    StartupProfile? profileToSelect = this.dataGridProfiles.DataSource
                        .OfType<StartupProfile>()
                        .FirstOrDefault(
                            p => p.Path.Equals(
                                previouslySelectedProfilePath,
                                StringComparison.OrdinalIgnoreCase));

                    if (profileToSelect is not null)
                    {
                        this.dataGridProfiles.SelectedItems = [profileToSelect];
                    }
                }
            }
        }

        /// <summary>
        /// Binds a new BindableList built from the manager's current profiles, so later changes in
        /// the manager show only after the next reload.
        /// </summary>
        private void ReloadProfiles()
        {
            this.dataGridProfiles.SetDataSource(
                new BindableList<StartupProfile>(
                    [.. ProfileManager.Instance.Profiles]));

            this.dataGridProfiles.SelectFirst();
            // With an empty profile list nothing can be selected, so Start stays disabled.
            this.buttonStart.Enabled = this.dataGridProfiles.SelectedRows.Count == 1;
        }

        private void buttonStart_Click(
            object sender,
            EventArgs e)
        {
            // The caller reads SelectedProfile and Offline after the dialog closes with OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonAdd_Click(
            object sender,
            EventArgs e)
        {
            // The grid is reloaded however the wizard closed, and a newly added profile then
            // replaces the default first-row selection.
            using (var wizard = new wizardAddProfile())
            {
                wizard.ShowDialog(this);
                this.ReloadProfiles();

                if (wizard.AddedProfile is not null)
                {
                    this.dataGridProfiles.SelectedItems = [wizard.AddedProfile];
                }
            }
        }

        private void contextMenuItem_RenameProfile_Click(
            object sender,
            EventArgs e)
        {
            // Captured once, so every retry renames the same profile and starts again from its
            // original name.
            StartupProfile profile = this.SelectedProfile;
            string? profileName = ProfileManager.Instance.GetProfileName(profile);

            // The input box reopens until the user cancels, leaves the name unchanged, or the
            // rename succeeds. A blank name, a taken name or a thrown error shows a warning and
            // prompts again.
            while (true)
            {
                using var formInput = new FormInputBox(
                    RenameProfileWindowTitle,
                    RenameProfileDescription,
                    profileName,
                    false);
                formInput.SelectResultText();
                if (formInput.ShowDialog(this) == DialogResult.OK)
                {
                    // Uses exact, case-sensitive equality. An identical name closes the loop
                    // without calling Rename.
                    if (formInput.Result == profileName)
                    {
                        break;
                    }
                    else if (string.IsNullOrWhiteSpace(formInput.Result))
                    {
                        MessageBox.Show(
                            this,
                            ProfileNameAndPathRequired,
                            ErrorTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        continue;
                    }
                    else if (ProfileManager.Instance.Profiles
                        .Any(p => p.Name.Equals(
                            formInput.Result,
                            StringComparison.OrdinalIgnoreCase)))
                    {
                        MessageBox.Show(
                            this,
                            ProfileNameExists,
                            ErrorTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        continue;
                    }

                    try
                    {
                        // The reload after a rename moves the selection back to the first row.
                        ProfileManager.Instance.Rename(profile, formInput.Result);
                        this.ReloadProfiles();
                        break;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(
                            this,
                            ex.Message,
                            ErrorTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        continue;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        private void contextMenuItem_DeleteProfile_Click(
            object sender,
            EventArgs e)
        {
            this.DeleteFocusedProfile();
        }

        private void DeleteFocusedProfile()
        {
            // Read before the dialog opens so the question can show the profile's path.
            StartupProfile selectedProfile = this.SelectedProfile;

            int response;

            // The custom ids 100 and 101 tell the keep-data and delete-data buttons apart. The
            // third button returns the Cancel value.
            var dialog = new TaskDialog
            {
                Content = string.Format(ProfilesDeleteQuestion, selectedProfile.Path),
                MainIcon = MessageBoxIcon.Question,
                WindowTitle = DeleteProfile,
                DefaultButton = 102,
                Buttons =
                [
                    new TaskDialogButton(
                        100,
                        ProfilesDeleteQuestionDoNotDeleteData),
                    new TaskDialogButton(
                        101,
                        ProfilesDeleteQuestionDeleteData),
                    new TaskDialogButton(
                        (int)DialogResult.Cancel,
                        Common.UI.Resources.TaskDialog.Cancel)
                ]
            };

            response = dialog.Show(this);
            // Every other result goes on to removal, including 100 and any value besides the three
            // button ids.
            if (response == (int)DialogResult.Cancel)
            {
                return;
            }

            try
            {
                // The second argument is true only for the delete-data button, so 100 removes the
                // profile but asks to keep its data.
                ProfileManager.Instance.Remove(
                    this.SelectedProfile,
                    response == 101);
            }
            catch (Exception ex)
            {
                // The full exception goes to the trace, while the user sees only a localized
                // message with the profile name.
                Trace.TraceError($"Failed to delete profile \"{selectedProfile.Path}\": {ex}");
                MessageBox.Show(
                    this,
                    string.Format(
                        FailedToDeleteProfile,
                        this.SelectedProfile.Name),
                    ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            // Runs after success and after failure alike, so the grid always shows the manager's
            // current list.
            this.ReloadProfiles();
        }

        private void dataGridProfiles_CellDoubleClicked(
            object sender,
            DataGridCellClickedEventArgs e)
        {
            // A double-click on any cell acts exactly like the Start button.
            this.buttonStart_Click(
                this,
                new EventArgs());
        }

        private void dataGridProfiles_CellNeedToolTip(
            object sender,
            DataGridNeedToolTipEventArgs e)
        {
            // The tooltip shows the full profile path instead of the display name.
            if (e.BoundObject is StartupProfile profile)
            {
                e.Action = CustomToolTipAction.Show;
                e.Text = profile.Path;
            }
        }

        private void dataGridProfiles_CellNeedImage(
            object sender,
            DataGridCellNeedValueEventArgs e)
        {
            // Other columns get no image.
            if (e.Column?.Name == "Color")
            {
                if (e.BoundObject is StartupProfile profile)
                {
                    // The padding is scaled for the form's DPI and taken from both sides of the
                    // image. For example, if it scales to 5 and the row height of 24 is less than
                    // the column width of 40, the image is min(40, 24) - 10 = 14.
                    int buttonPadding = ScaleUtils.Scale(this, 5);
                    int imageWidth = Math.Min(
                        e.Column.ScaledWidth,
                        this.dataGridProfiles.CurrentRowHeight) - (buttonPadding * 2);

                    // The theme flag is passed so the manager can render a swatch that suits a
                    // dark or light background.
                    e.Value = ProfileManager.Instance.GetProfileImage(
                        profile.Color,
                        imageWidth,
                        ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
                }
            }
        }

        /// <inheritdoc/>
        protected override bool ProcessCmdKey(
            ref Message msg,
            Keys keyData)
        {
            // The key is handled at form level, so Delete removes the selected profile wherever
            // focus is, and returning true stops further handling of the key.
            if (keyData.Compat() == Keys.Delete)
            {
                this.DeleteFocusedProfile();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <inheritdoc/>
        protected override void Dispose(
            bool disposing)
        {
            // Designer-managed components are released only on explicit disposal, not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The grid, label and checkbox span all four table columns in rows 1, 0
        /// and 2, and the buttons sit in row 3. The Load handler and the Accept and Cancel buttons
        /// are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProfileManager));
            this.buttonStart = new ControlButton();
            this.buttonCancel = new ControlButton();
            this.dataGridProfiles = new ControlDataGrid();
            this.contextMenuDatagrid = new ContextMenuStripEx(this.components);
            this.contextMenuItem_RenameProfile = new ToolStripMenuItem();
            this.contextMenuItem_DeleteProfile = new ToolStripMenuItem();
            this.buttonCreateProfile = new ControlButton();
            this.tableLayoutPanel1 = new TableLayoutPanelEx();
            this.label_ProfileManager = new LabelEx();
            this.checkbox_WorkOffline = new ControlCheckBox();
            this.contextMenuDatagrid.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.DialogResult = DialogResult.OK;
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Click += new EventHandler(this.buttonStart_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // dataGridProfiles
            // 
            this.dataGridProfiles.AutomaticallyResizeColumnsToFit = true;
            resources.ApplyResources(this.dataGridProfiles, "dataGridProfiles");
            this.dataGridProfiles.BorderStyle = BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.dataGridProfiles, 4);
            this.dataGridProfiles.ContentTooltipMode = ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            this.dataGridProfiles.ContextMenuStrip = this.contextMenuDatagrid;
            this.dataGridProfiles.FullRowSelect = true;
            this.dataGridProfiles.Name = "dataGridProfiles";
            this.dataGridProfiles.ShowColumnHeader = false;
            this.dataGridProfiles.CellDoubleClicked += new EventHandler<DataGridCellClickedEventArgs>(this.dataGridProfiles_CellDoubleClicked);
            this.dataGridProfiles.CellNeedImage += new EventHandler<DataGridCellNeedValueEventArgs>(this.dataGridProfiles_CellNeedImage);
            this.dataGridProfiles.CellNeedToolTip += new EventHandler<DataGridNeedToolTipEventArgs>(this.dataGridProfiles_CellNeedToolTip);
            // 
            // contextMenuStripEx1
            // 
            this.contextMenuDatagrid.Items.AddRange(
            [
                this.contextMenuItem_RenameProfile,
                this.contextMenuItem_DeleteProfile
            ]);
            this.contextMenuDatagrid.Name = "contextMenuStripEx1";
            resources.ApplyResources(this.contextMenuDatagrid, "contextMenuDatagrid");
            // 
            // contextMenuItem_RenameProfile
            // 
            this.contextMenuItem_RenameProfile.Name = "contextMenuItem_RenameProfile";
            resources.ApplyResources(this.contextMenuItem_RenameProfile, "contextMenuItem_RenameProfile");
            this.contextMenuItem_RenameProfile.Click += new EventHandler(this.contextMenuItem_RenameProfile_Click);
            // 
            // contextMenuItem_DeleteProfile
            // 
            this.contextMenuItem_DeleteProfile.Name = "contextMenuItem_DeleteProfile";
            resources.ApplyResources(this.contextMenuItem_DeleteProfile, "contextMenuItem_DeleteProfile");
            this.contextMenuItem_DeleteProfile.Click += new EventHandler(this.contextMenuItem_DeleteProfile_Click);
            // 
            // buttonCreateProfile
            // 
            resources.ApplyResources(this.buttonCreateProfile, "buttonCreateProfile");
            this.buttonCreateProfile.Name = "buttonCreateProfile";
            this.buttonCreateProfile.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.dataGridProfiles, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonCreateProfile, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonStart, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.label_ProfileManager, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkbox_WorkOffline, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label_ProfileManager
            // 
            resources.ApplyResources(this.label_ProfileManager, "label_ProfileManager");
            this.tableLayoutPanel1.SetColumnSpan(this.label_ProfileManager, 4);
            this.label_ProfileManager.Name = "label_ProfileManager";
            // 
            // checkbox_WorkOffline
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.checkbox_WorkOffline, 4);
            resources.ApplyResources(this.checkbox_WorkOffline, "checkbox_WorkOffline");
            this.checkbox_WorkOffline.Name = "checkbox_WorkOffline";
            // 
            // FormProfileManager
            // 
            this.AcceptButton = this.buttonStart;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormProfileManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.FormProfileManager_Load);
            this.contextMenuDatagrid.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
