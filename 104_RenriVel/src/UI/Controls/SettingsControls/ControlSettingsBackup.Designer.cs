namespace RenriVel.UI.Controls.SettingsControls
{
	partial class ControlSettingsBackup
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			#region Winforms Designer(Desktop)

			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsBackup));
			this.group_Backup = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.table_Backup = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_Backup_TargetDirectory = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_Backup_TargetDirectory = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_Backup_TargetDirectory = new RenriVel.Common.UI.Controls.ControlButton();
			this.check_PeriodicBackup_Enabled = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.label_Backup_LastBackupDate = new RenriVel.Common.UI.Controls.LabelEx();
			this.label_Backup_LastBackupDateValue = new RenriVel.Common.UI.Controls.LabelEx();
			this.label_Backup_Frequency = new RenriVel.Common.UI.Controls.LabelEx();
			this.combo_Backup_Frequency = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			this.label_Backup_Preserve = new RenriVel.Common.UI.Controls.LabelEx();
			this.combo_Backup_Preserve = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			this.group_Backup.SuspendLayout();
			this.table_Backup.SuspendLayout();
			this.SuspendLayout();
			//
			// group_Backup
			//
			resources.ApplyResources(this.group_Backup, "group_Backup");
			this.group_Backup.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.TitleLineContent;
			this.group_Backup.Controls.Add(this.table_Backup);
			this.group_Backup.Name = "group_Backup";
			//
			// table_Backup
			//
			resources.ApplyResources(this.table_Backup, "table_Backup");
			this.table_Backup.Controls.Add(this.label_Backup_TargetDirectory, 0, 0);
			this.table_Backup.Controls.Add(this.text_Backup_TargetDirectory, 1, 0);
			this.table_Backup.Controls.Add(this.button_Backup_TargetDirectory, 2, 0);
			this.table_Backup.Controls.Add(this.check_PeriodicBackup_Enabled, 0, 1);
			this.table_Backup.Controls.Add(this.label_Backup_LastBackupDate, 0, 2);
			this.table_Backup.Controls.Add(this.label_Backup_LastBackupDateValue, 1, 2);
			this.table_Backup.Controls.Add(this.label_Backup_Frequency, 0, 3);
			this.table_Backup.Controls.Add(this.combo_Backup_Frequency, 1, 3);
			this.table_Backup.Controls.Add(this.label_Backup_Preserve, 0, 4);
			this.table_Backup.Controls.Add(this.combo_Backup_Preserve, 1, 4);
			this.table_Backup.Name = "table_Backup";
			//
			// label_Backup_TargetDirectory
			//
			resources.ApplyResources(this.label_Backup_TargetDirectory, "label_Backup_TargetDirectory");
			this.label_Backup_TargetDirectory.Name = "label_Backup_TargetDirectory";
			//
			// text_Backup_TargetDirectory
			//
			resources.ApplyResources(this.text_Backup_TargetDirectory, "text_Backup_TargetDirectory");
			this.text_Backup_TargetDirectory.Name = "text_Backup_TargetDirectory";
			this.text_Backup_TargetDirectory.ReadOnly = true;
			//
			// button_Backup_TargetDirectory
			//
			resources.ApplyResources(this.button_Backup_TargetDirectory, "button_Backup_TargetDirectory");
			this.button_Backup_TargetDirectory.Name = "button_Backup_TargetDirectory";
			this.button_Backup_TargetDirectory.Click += new System.EventHandler(this.button_Backup_TargetDirectory_Click);
			//
			// check_PeriodicBackup_Enabled
			//
			this.table_Backup.SetColumnSpan(this.check_PeriodicBackup_Enabled, 3);
			resources.ApplyResources(this.check_PeriodicBackup_Enabled, "check_PeriodicBackup_Enabled");
			this.check_PeriodicBackup_Enabled.Name = "check_PeriodicBackup_Enabled";
			this.check_PeriodicBackup_Enabled.CheckedChanged += new System.EventHandler(this.check_Backup_Enabled_CheckedChanged);
			//
			// label_Backup_LastBackupDate
			//
			resources.ApplyResources(this.label_Backup_LastBackupDate, "label_Backup_LastBackupDate");
			this.label_Backup_LastBackupDate.Name = "label_Backup_LastBackupDate";
			//
			// label_Backup_LastBackupDateValue
			//
			resources.ApplyResources(this.label_Backup_LastBackupDateValue, "label_Backup_LastBackupDateValue");
			this.label_Backup_LastBackupDateValue.Name = "label_Backup_LastBackupDateValue";
			//
			// label_Backup_Frequency
			//
			resources.ApplyResources(this.label_Backup_Frequency, "label_Backup_Frequency");
			this.label_Backup_Frequency.Name = "label_Backup_Frequency";
			//
			// combo_Backup_Frequency
			//
			resources.ApplyResources(this.combo_Backup_Frequency, "combo_Backup_Frequency");
			this.combo_Backup_Frequency.Name = "combo_Backup_Frequency";
			//
			// label_Backup_Preserve
			//
			resources.ApplyResources(this.label_Backup_Preserve, "label_Backup_Preserve");
			this.label_Backup_Preserve.Name = "label_Backup_Preserve";
			//
			// combo_Backup_Preserve
			//
			resources.ApplyResources(this.combo_Backup_Preserve, "combo_Backup_Preserve");
			this.combo_Backup_Preserve.Name = "combo_Backup_Preserve";
			//
			// ControlSettingsBackup
			//
			this.Controls.Add(this.group_Backup);
			this.Name = "ControlSettingsBackup";
			resources.ApplyResources(this, "$this");
			this.group_Backup.ResumeLayout(false);
			this.group_Backup.PerformLayout();
			this.table_Backup.ResumeLayout(false);
			this.table_Backup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

			#endregion Winforms Designer(Desktop)
		}

		#endregion

		private Common.UI.Controls.SeparatorBox group_Backup;
		private Common.UI.Controls.TableLayoutPanelEx table_Backup;
		private Common.UI.Controls.LabelEx label_Backup_LastBackupDate;
		private Common.UI.Controls.LabelEx label_Backup_TargetDirectory;
		private Common.UI.Controls.ControlTextBox.ControlTextBox text_Backup_TargetDirectory;
		private Common.UI.Controls.LabelEx label_Backup_Frequency;
		private Common.UI.Controls.LabelEx label_Backup_Preserve;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Backup_Frequency;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Backup_Preserve;
		private Common.UI.Controls.LabelEx label_Backup_LastBackupDateValue;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_PeriodicBackup_Enabled;
		private Common.UI.Controls.ControlButton button_Backup_TargetDirectory;
	}
}
