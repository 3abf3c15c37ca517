/*
 * A modal picker of backup archives: it binds the collection's files into a drop-down list,
 * remembers the collection's folder, and lets Browse rescan another folder. Browse opens the
 * folder dialog at the remembered folder and, on OK, stores the new folder and rebinds through
 * BindData(string), which builds a fresh collection for it. The caller shows the form and reads
 * SelectedFile after OK; it is null when nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using RenriVel.Storage.Backup;

namespace DbBackup
{
    public class FormBackupVersionSelector : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cmbFile;
        private Button btnOK;
        private Button btnCancel;
        private Button btnBrowse;
        private FolderBrowserDialog fbd;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Folder awal untuk mencari file backup
        /// </summary>
        public string InitDir { get; set; }

        /// <summary>
        /// File backup yang dipilih
        /// </summary>
        public BackupZipFile SelectedFile
        {
            get { return cmbFile.SelectedItem as BackupZipFile; }
        }

        public FormBackupVersionSelector(BackupFilesCollection backups, FormStartPosition startPosition, Icon icon)
        {
            InitializeComponent();
            StartPosition = startPosition;
            Icon = icon;
            InitDir = backups.BackupPath;
            BindData(backups.GetBackupFiles());
        }

        private void BindData(string backupDir)
        {
            List<BackupZipFile> files = new BackupFilesCollection(backupDir).GetBackupFiles();
            // An empty folder only warns; the list bound before stays in the drop-down, though
            // InitDir already points at the new folder.
            if (files.Count == 0)
            {
                MessageBox.Show(Resources.Application.BackupFilesNotFound, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            BindData(files);
        }

        private void BindData(List<BackupZipFile> files)
        {
            cmbFile.DataSource = files;
            // Preselects the last entry, e.g. index 2 of three files; an empty list leaves no
            // selection.
            if (files.Count > 0)
                cmbFile.SelectedIndex = files.Count - 1;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(InitDir) && Directory.Exists(InitDir))
                fbd.SelectedPath = InitDir;

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                InitDir = fbd.SelectedPath;
                BindData(InitDir);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBackupVersionSelector));
            this.label1 = new Label();
            this.cmbFile = new ComboBox();
            this.btnBrowse = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.fbd = new FolderBrowserDialog();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cmbFile
            // 
            resources.ApplyResources(this.cmbFile, "cmbFile");
            this.cmbFile.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFile.FormattingEnabled = true;
            this.cmbFile.Name = "cmbFile";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnBrowse, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbFile, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // BackupVersionSelector
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackupVersionSelector";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
