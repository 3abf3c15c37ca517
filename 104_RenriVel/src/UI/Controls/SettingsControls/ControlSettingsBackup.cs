namespace RenriVel.UI.Controls.SettingsControls
{
	using RenriVel.UI.Backup;
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// Manages the backup settings that can be changed from the settings form.
	/// </summary>
	public partial class ControlSettingsBackup : ControlSettingsBase
	{
		#region Variables

		/// <summary>
		/// A list of the original values of the settings before they were changed.
		/// </summary>
		private Dictionary<string, object> backupOriginalValues = new Dictionary<string, object>();

		private readonly BackupManager backupManager = Program.BackupManager;

		#endregion Variables

		#region Constructor

		/// <summary>
		/// Initializes the backup controls.
		/// </summary>
		public ControlSettingsBackup()
		{
			InitializeComponent();

			if (!UIUtils.DesignMode)
			{
				setComboBoxItems();
			}
		}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// Loads the settings and updates the UI.
		/// </summary>
		public override void LoadSettings()
		{
			loadBackupSettings();
		}

		/// <summary>
		/// Saves the backup settings.
		/// </summary>
		public override void SaveSettingsInternal()
		{
			saveBackupSettings();
		}

		/// <summary>
		/// Reloads the control.
		/// </summary>
		public override void Reload()
		{
			setComboBoxItems();
		}

		#endregion Methods

		#region Private Methods

		/// <summary>
		/// Sets the item list of the combo boxes.
		/// </summary>
		private void setComboBoxItems()
		{
			int index = combo_Backup_Frequency.SelectedIndex;

			combo_Backup_Frequency.Items.Clear();
			combo_Backup_Frequency.Items.Add(Resources.UI.Forms.BackupFrequency1Day);
			combo_Backup_Frequency.Items.Add(Resources.UI.Forms.BackupFrequency3Days);
			combo_Backup_Frequency.Items.Add(Resources.UI.Forms.BackupFrequency1Week);
			combo_Backup_Frequency.Items.Add(Resources.UI.Forms.BackupFrequency2Weeks);
			combo_Backup_Frequency.Items.Add(Resources.UI.Forms.BackupFrequency1Month);
			combo_Backup_Frequency.Items.Add(Resources.UI.Forms.BackupFrequency2Months);
			combo_Backup_Frequency.Items.Add(Resources.UI.Forms.BackupFrequency3Months);
			combo_Backup_Frequency.Items.Add(Resources.UI.Forms.BackupFrequency6Months);

			// Restores the previous selection after the lists are rebuilt. An index of -1, meaning
			// nothing selected, also passes and stays unselected.
			if (index < combo_Backup_Frequency.Items.Count)
			{
				combo_Backup_Frequency.SelectedIndex = index;
			}

			index = combo_Backup_Preserve.SelectedIndex;

			combo_Backup_Preserve.Items.Clear();
			combo_Backup_Preserve.Items.Add(Resources.UI.Forms.OneBackup);

			// Adds the entries for 2 to 5 backups, making 5 items in total.
			for (int i = 2; i < 6; i++)
			{
				combo_Backup_Preserve.Items.Add(string.Format(Resources.UI.Forms.TwoOrMoreBackups, i));
			}

			if (index < combo_Backup_Preserve.Items.Count)
			{
				combo_Backup_Preserve.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Initializes the backup original values with the current control values.
		/// </summary>
		private void InitOriginalValues()
		{
			backupOriginalValues.Clear();
			backupOriginalValues.Add("BackupTargetDirectory", text_Backup_TargetDirectory.Text);
			backupOriginalValues.Add("BackupFreq", combo_Backup_Frequency.SelectedIndex);
			backupOriginalValues.Add("BackupPreserveNumber", combo_Backup_Preserve.SelectedIndex);
			backupOriginalValues.Add("BackupIsEnabled", check_PeriodicBackup_Enabled.Checked);
		}

		/// <summary>
		/// Loads the Backup settings from the backup manager and updates the UI.
		/// </summary>
		private void loadBackupSettings()
		{
			label_Backup_LastBackupDateValue.Text = backupManager.BackupLastDate;
			text_Backup_TargetDirectory.Text = backupManager.BackupTargetDirectory;
			combo_Backup_Frequency.SelectedIndex = Math.Min(backupManager.BackupFrequency, combo_Backup_Frequency.Items.Count - 1);
			// The stored count is one-based, the index zero-based. Values past the list pick the
			// last item: a count of 8 gives 7, clamped to 4, meaning 5 backups.
			combo_Backup_Preserve.SelectedIndex = Math.Min(backupManager.BackupPreserveCount - 1, combo_Backup_Preserve.Items.Count - 1);
			check_PeriodicBackup_Enabled.Checked = backupManager.BackupEnabled;

			// Must run before the server checks below, which AND with the Enabled state set here.
			// Reversed, the checkbox would re-enable locked controls.
			changeBackupControlStates();

			#region Server Settings

			check_PeriodicBackup_Enabled.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("Backup_PeriodicBackup");
			combo_Backup_Frequency.Enabled = combo_Backup_Frequency.Enabled && ServerSettings.Instance.IsSettingAllowedToEdit("Backup_BackupFrequency");
			combo_Backup_Preserve.Enabled = combo_Backup_Preserve.Enabled && ServerSettings.Instance.IsSettingAllowedToEdit("Backup_PreserveLatestBackups");

			#endregion Server Settings

			// Runs last so the baseline holds the values just loaded.
			InitOriginalValues();
		}

		/// <summary>
		/// Saves the Backup settings to the backup manager and reschedules the backup if they changed.
		/// </summary>
		private void saveBackupSettings()
		{
			bool needsToSave = true;

			backupManager.BackupTargetDirectory = text_Backup_TargetDirectory.Text;
			backupManager.BackupFrequency = combo_Backup_Frequency.SelectedIndex;
			// Item index 0 means one backup, so the count is the index plus one; index 4 gives 5
			// backups.
			backupManager.BackupPreserveCount = combo_Backup_Preserve.SelectedIndex + 1;
			backupManager.BackupEnabled = check_PeriodicBackup_Enabled.Checked;

			// Non-short-circuit & checks every value. The result is true only when all four still
			// match their originals, so the reschedule below runs only when at least one setting
			// changed.
			needsToSave &=
				backupOriginalValues["BackupTargetDirectory"].Equals(text_Backup_TargetDirectory.Text) &
				backupOriginalValues["BackupFreq"].Equals(combo_Backup_Frequency.SelectedIndex) &
				backupOriginalValues["BackupPreserveNumber"].Equals(combo_Backup_Preserve.SelectedIndex) &
				backupOriginalValues["BackupIsEnabled"].Equals(check_PeriodicBackup_Enabled.Checked);

			if (!needsToSave)
			{
				try
				{
					backupManager.ScheduleBackup();
					// The baseline is reset only after scheduling succeeds. After a failure it
					// stays old, so the next save tries again.
					InitOriginalValues();
				}
				catch (SystemException ex)
				{
					// Only SystemException is caught. It is reported without user interaction and
					// then shown with its message.
					Program.ErrorReporterFactory.Create().ReportException(ex, ErrorReporter.ReporterMode.Silent);
					Common.UI.MessageBox.Show(ParentForm,
						string.Format(Resources.UI.Forms.BackupTaskNotCreatedWithReason, BrandingUtils.BrandName, ex.Message),
						Resources.UI.Forms.ErrorTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}
		}

		#endregion Private Methods

		#region EventHandlers

		/// <summary>
		/// Opens the dialog to pick the backup destination directory.
		/// </summary>
		private void button_Backup_TargetDirectory_Click(object sender, EventArgs e)
		{
			// The path text box is read-only, so this dialog is the only way to change the target.
			using (var fbd = new UI.FileFolderBrowserDialogEx.FolderBrowserDialogEx())
			{
				fbd.SelectedPath = text_Backup_TargetDirectory.Text;

				if (fbd.ShowDialog(ParentForm) == DialogResult.OK)
				{
					text_Backup_TargetDirectory.Text = fbd.SelectedPath;
				}
			}
		}

		/// <summary>
		/// Disables the controls if the backup mode is turned off.
		/// </summary>
		private void changeBackupControlStates()
		{
			// Locked controls are left alone, so toggling the checkbox never re-enables them.
			if (ServerSettings.Instance.IsSettingAllowedToEdit("Backup_BackupFrequency"))
			{
				combo_Backup_Frequency.Enabled = check_PeriodicBackup_Enabled.Checked;
			}

			if (ServerSettings.Instance.IsSettingAllowedToEdit("Backup_PreserveLatestBackups"))
			{
				combo_Backup_Preserve.Enabled = check_PeriodicBackup_Enabled.Checked;
			}
		}

		/// <summary>
		/// Calls <see cref="changeBackupControlStates"/> to change the controls state when the backup mode is turned on or off.
		/// </summary>
		private void check_Backup_Enabled_CheckedChanged(object sender, EventArgs e)
		{
			changeBackupControlStates();
		}

		#endregion EventHandlers
	}
}
