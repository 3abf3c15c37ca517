/*
 * Runs a multi-page export wizard. The user picks an export kind from a grid, checks source
 * folders, chooses a destination file or directory, and the chosen kind's exporter job then runs
 * in a progress dialog. The focused grid row decides which page chain is used: PrepareNewPage
 * picks the first page, and each page's CloseFromNext and CloseFromBack handlers route onward by
 * setting e.Page. Setting e.Page to the current page keeps the user there after a failed check.
 * Each destination page's CloseFromNext stores a finished job in `exporter`, and
 * wizard1_CloseFromFinish runs it. Every Browse button except the emdf one also stores the chosen
 * location as the program's default root export directory, and later defaults are derived from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Exporters;
using RenriVel.Exporters.Eml;
using RenriVel.Exporters.Ics;
using RenriVel.Exporters.Vcf;
using RenriVel.Exporters.Settings;
using RenriVel.Resources.UI;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Wizard;
using RenriVel.Utils;
using RenriVel.UI.FileFolderBrowserDialogEx;

namespace RenriVel.UI.Forms
{
	public partial class wizardExport : BorderlessBaseForm
	{
		/// <summary>
		/// Identifies each row of listActions and selects the page chain in PrepareNewPage. emdf
		/// reuses the mail folder page and then has its own destination page. qr has no page at all
		/// and is handled in wizardSelectExport_CloseFromNext.
		/// </summary>
		public enum ExportType { eml, vcf, tasks, events, notes, settings, qr, emdf }

	    /// <summary>
	    /// Stripped from the start of the default subfolder name before Path.Combine. A leading
	    /// separator makes the second argument rooted, and Path.Combine then drops the Documents
	    /// folder: "\Exports" alone would yield "\Exports" instead of Documents\Exports.
	    /// </summary>
	    private static readonly char[] DirSeparators = {'\\', '/'};

		/// <summary>
		/// Null until a destination page's CloseFromNext succeeds. Going Back and then Next again
		/// builds a new job and replaces it. wizard1_CloseFromFinish only runs the job that is
		/// stored here at that moment.
		/// </summary>
		IExporterJob exporter;

		/// <summary>
		/// Data source of the actions grid. Its order is the order of the rows shown, and
		/// FillActionsDatagrid removes the emdf entry by index.
		/// </summary>
		BindableList<ExportAction> listActions;

		/// <summary>
		/// Becomes true only when the settings file was picked through the SaveFileDialog, which by
		/// default already asks before overwriting. It then suppresses the second overwrite
		/// question in wizardSettingsExportSelectFile_CloseFromNext, and it is never reset to
		/// false.
		/// </summary>
		private bool settingsFileExportPathConfirmedByUser;

	    /// <summary>
	    /// Reads the registry flag "DisableXmlExport" with a default of false, so the settings
	    /// action is offered unless that flag is set to true.
	    /// </summary>
	    public static bool XmlExportAvailable => !RenriVel.Utils.RegistrySettings.GetValue("DisableXmlExport", false);

        /// <summary>
        /// The order matters: InitializeComponent creates the grid, FillActionsDatagrid creates
        /// listActions, and only then can defineActionsDatagridColumns bind listActions as the
        /// grid's data source.
        /// </summary>
        public wizardExport()
		{
			InitializeComponent();
			FillActionsDatagrid();
			this.defineActionsDatagridColumns();
		}
		/// <summary>
		/// Opens the wizard directly on the folder or file page of one export kind, skipping the
		/// selection page while still focusing the matching row.
		/// </summary>
		public wizardExport(ExportType pageType) : this()
		{
			// init focus to current page
			controlDataGrid_1_Actions.FocusedItem = listActions.Where(ex => ex.Type == pageType).FirstOrDefault();
			// If pageType has no row (for example settings when XML export is disabled, or emdf
			// without data accounts), FocusedItem is null and FilterNulls leaves the selection
			// empty.
			controlDataGrid_1_Actions.SelectedItems = new object?[]
            {
                controlDataGrid_1_Actions.FocusedItem
            }.FilterNulls();
            // PrepareNewPage returns null for qr, so in that case no page is activated and the
            // selection page stays visible.
            WizardPage?	newPage	= PrepareNewPage(pageType);
			if(newPage != null)
				wizard1.ActivatePage(newPage, true);
		}

		/// <summary>
		/// Builds the grid's only column, width 100, which shows each ExportAction's Label, and
		/// then attaches listActions.
		/// </summary>
		private void defineActionsDatagridColumns()
		{
			DataGridColumn action	= new DataGridColumn("action",
				RenriVel.Resources.UI.Forms.Privilege, 100);
			action.SetBinding<ExportAction>(item =>
			{
				return item.Label;
			});
			controlDataGrid_1_Actions.Columns.Add(action);
			controlDataGrid_1_Actions.SetDataSource(listActions);
		}

		/// <summary>
		/// MemberNotNull lets nullable analysis treat listActions as assigned once the constructor
		/// has called this method.
		/// </summary>
		[MemberNotNull(nameof(listActions))]
		private void FillActionsDatagrid()
		{
			// The initial order is eml, emdf, events, vcf, tasks, notes. Index 1 must stay emdf
			// because of the RemoveAt below.
			listActions = new BindableList<ExportAction>
			{
				{new ExportAction(ExportType.eml, Resources.Exporters.Exporters_base.ExportEml, Resources.UI.Forms.EMLExport)},
				{new ExportAction(ExportType.emdf, Resources.Exporters.Exporters_base.ExportEmdf, Resources.UI.Forms.EmdfExport)},
				{new ExportAction(ExportType.events, Resources.Exporters.Exporters_base.ExportEvents, Resources.UI.Forms.EventsExport)},
				{new ExportAction(ExportType.vcf, Resources.Exporters.Exporters_base.ExportVcf, Resources.UI.Forms.VCFExport)},
				{new ExportAction(ExportType.tasks, Resources.Exporters.Exporters_base.ExportTasks, Resources.UI.Forms.TasksExport)},
				{new ExportAction(ExportType.notes, Resources.Exporters.Exporters_base.ExportNotes, Resources.UI.Forms.NotesExport)}
			};

		    // Settings is appended at the end, after notes, so adding it does not move emdf from
		    // index 1.
		    if (XmlExportAvailable)
                listActions.Add(new ExportAction(ExportType.settings, Resources.Exporters.Exporters_base.ExportSettings, Resources.UI.Forms.SettingsExport));

			// Without the DataAccounts feature the emdf row is removed by position. This only
			// removes emdf as long as emdf is the second entry of the initializer above.
			if (!BrandingUtils.Features.HasFlag(ApplicationFeatures.DataAccounts))
			{
				listActions.RemoveAt(1); //EMDF export
			}

            // QR is appended last, after the possible removal, so it is never the entry that gets
            // removed.
            if (FormQRExport.QRExportAvailable)
                listActions.Add(new ExportAction(ExportType.qr, Resources.Exporters.Exporters_base.Export_QR, Resources.UI.Forms.QRExport));
		}

		/// <summary>
		/// Any change of focus re-enables Next and shows the focused action's Description in the
		/// group box below the grid.
		/// </summary>
		private void controlDataGrid_1_Actions_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
		{
			this.wizard1.NextEnabled = true;

			var item = (ExportAction)this.controlDataGrid_1_Actions.FocusedItem!;
			this.label_1_Description.Text = item.Description;
		}

		/// <summary>
		/// If the constructor focused no row, the first row is focused so Next always has an action
		/// to act on. Keyboard focus moves to the grid only when the wizard is actually showing the
		/// selection page.
		/// </summary>
		private void wizard1_Load(object sender, EventArgs e)
		{
			if (this.controlDataGrid_1_Actions.FocusedItem == null)
				this.controlDataGrid_1_Actions.SelectFirst();

			if(this.wizard1.Page == this.wizardSelectExport)
				this.controlDataGrid_1_Actions.Select();
		}

		/// <summary>
		/// Runs exporter.ImportDataWorker inside a modal formProgress and disposes the job
		/// afterwards if it implements IDisposable. When no job was built, finishing does nothing.
		/// </summary>
		private void wizard1_CloseFromFinish(object sender, CancelEventArgs e)
		{
			if(this.exporter != null)
			{
				using (formProgress form = new formProgress(this.exporter.Name, exporter.ImportDataWorker, false))
				{
					form.ShowDialog();
					
					// clean the export
					if (this.exporter is IDisposable disposable)
						disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Double-clicking a row acts like pressing Next.
		/// </summary>
		private void controlDataGrid_1_Actions_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
		{
			this.wizard1.Next();
		}

		/// <summary>
		/// Decides where Next leads from the selection page, based on the focused action.
		/// </summary>
		private void wizardSelectExport_CloseFromNext(object sender, PageEventArgs e)
		{
			var item = (ExportAction)this.controlDataGrid_1_Actions.FocusedItem!;

			// QR has no wizard page of its own. The page change is cancelled, this form closes,
			// and the QR settings dialog opens later through BeginInvoke.
			if(item.Type == ExportType.qr)
			{
				e.Cancel	= true;
				// Owner is read into a local before Close, so the deferred lambda uses the owner
				// as it was at this moment instead of reading it from the closed form.
				Form?	owner	= Owner;
				Marshalling.SafeBeginInvokeNoCheck(Marshalling.InvokeForm, () => {
					FormSettingsQRExport	dlg	= new FormSettingsQRExport();
					dlg.ShowDialog(owner);
				});
				Close();
				return;
			}
			// For every other kind, the page prepared by PrepareNewPage becomes the next page.
			e.Page = PrepareNewPage(item.Type);
		}

		/// <summary>
		/// Prepares the controls of the first page for an export kind and returns that page, or
		/// null for kinds without a case (qr). Both the constructor and the selection page use it.
		/// </summary>
		private WizardPage? PrepareNewPage(ExportType pageType)
		{
			WizardPage? result = null;
			switch(pageType)
			{
				// emdf and eml share the mail folder tree. ForceLoadNodes fills the tree before it
				// is shown, and only the header title tells the two kinds apart.
				case ExportType.emdf:
				case ExportType.eml:
					this.controlFolders1.ForceLoadNodes();
					result = this.wizardEMLExportSelectFolders;
					this.header_ExportData_Header.Title = pageType == ExportType.emdf ? RenriVel.Resources.UI.Forms.WizardExportHeaderExportToEmdf : RenriVel.Resources.UI.Forms.WizardExportHeaderExportToEml;
					break;

				// Contacts, tasks, events and notes start with their default folder selected in
				// the tree.
				case ExportType.vcf:
					result = this.wizardVCFExportSelectFolders;
					this.controlContactFolders1.SelectDefaultFolder();
					break;

				case ExportType.tasks:
					result = this.wizardTasksExportSelectFolders;
					this.controlTaskFolders1.SelectDefaultFolder();
					break;

				case ExportType.events:
					result = this.wizardEventsExportSelectFolders;
					this.controlEventFolders1.SelectDefaultFolder();
					break;

				case ExportType.notes:
					result = this.wizardNotesExportSelectFolders;
					this.controlNoteFolders1.SelectDefaultFolder();
					break;

				// Settings has no folder page, so the file page is prepared directly. The
				// certificate options are recomputed each time this case runs.
				case ExportType.settings:
					// init exporting controls on the final page
					this.SetXmlSettingsExportCheckboxes();

					// init fields
					this.SetDefaultDirectoryPaths(null, "settings.xml", null, this.text_settings_DestinationFile);

					result = this.wizardSettingsExportSelectFile;
					break;
			}

			return result;
		}

		/// <summary>
		/// Fills the destination boxes from the stored root export folder if it exists, and
		/// otherwise from Documents. Example: with root "C:\Out" and file "settings.xml", the
		/// directory box gets "C:\Out" and the file box gets "C:\Out\settings.xml". The subfolder
		/// name is used only in the Documents branch. Callers that pass a directory box also pass a
		/// subfolder name, and the settings call passes null for both.
		/// </summary>
		private void SetDefaultDirectoryPaths(string? defaultSubDirectoryName, string defaultFileName, Common.UI.Controls.ControlTextBox.ControlTextBox? destinationDirectory, Common.UI.Controls.ControlTextBox.ControlTextBox? destinationFileName)
		{
			var rootExportFolder = Program.Settings.DefaultRootExportDirectory;
			if(rootExportFolder != null && Directory.Exists(rootExportFolder))
			{
				if(destinationDirectory != null)
					destinationDirectory.Text = rootExportFolder;
				if(destinationFileName != null)
					destinationFileName.Text = Path.Combine(rootExportFolder, defaultFileName);
			}
			else
			{
				// This is the fallback whenever no root folder is stored or the stored one no
				// longer exists. Example: subfolder "Contacts" with file "Contacts.vcf" gives
				// Documents\Contacts and Documents\Contacts.vcf.
				string myDocumentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
				if(destinationDirectory != null)
					destinationDirectory.Text = Path.Combine(myDocumentsFolder, defaultSubDirectoryName?.TrimStart(DirSeparators)!);

				if(destinationFileName != null)
					destinationFileName.Text = Path.Combine(myDocumentsFolder, defaultFileName);
			}
		}

		/// <summary>
		/// Browse button of the EML destination page. The dialog starts at the current text, and on
		/// OK the path is shown and saved as the default root export directory for later defaults.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			using(var dialog = new FolderBrowserDialogEx())
			{
				dialog.SelectedPath = this.text_3_DestinationDir.Text;

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					this.text_3_DestinationDir.Text	= dialog.SelectedPath;
					RenriVel.Program.Settings.DefaultRootExportDirectory = dialog.SelectedPath;	// # 5003
				}
			}
		}

		/// <summary>
		/// Validates the EML destination and builds the job. An empty box shows a warning and keeps
		/// the page, and checkIfDirectoryExists may ask the user before going on.
		/// </summary>
		private void wizardEMLExportSelectDirectory_CloseFromNext(object sender, PageEventArgs e)
		{
			if(this.text_3_DestinationDir.Text == "")
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseEnterALocationWhereToExport, RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Page = this.wizardEMLExportSelectDirectory;
				return;
			}
			if(!this.checkIfDirectoryExists(this.text_3_DestinationDir.Text))
			{
				e.Page = this.wizardEMLExportSelectDirectory;
				return;
			}

			// takes a snapshot of the checked folders and creates the exporter
			ICollection<Folder> checkedFolders = new System.Collections.Generic.List<Folder>(this.controlFolders1.CheckedFolders);
			// The checked folders are copied into a new list first, so later changes in the tree
			// do not alter what this job exports.
			this.exporter = new EmlExport(checkedFolders, this.text_3_DestinationDir.Text);
		}

		/// <summary>
		/// At least one folder must be checked. On every Next the directory box is refilled with
		/// the default, which overwrites text entered on an earlier visit. The focused action then
		/// picks the emdf page or the EML page.
		/// </summary>
		private void wizardEMLExportSelectFolders_CloseFromNext(object sender, PageEventArgs e)
		{
			// check if any folder has been selected
			if(new System.Collections.Generic.List<Folder>(this.controlFolders1.CheckedFolders).Count == 0)
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseSelectFoldersTo, MessageBoxIcon.Information);
				e.Page = this.wizardEMLExportSelectFolders;
				return;
			}

			// init fields
			this.SetDefaultDirectoryPaths(RenriVel.Resources.UI.Forms.DefaultExportDirectory, string.Empty, this.text_3_DestinationDir, null);

			//#14244
			var item = (ExportAction)this.controlDataGrid_1_Actions.FocusedItem!;
			// The emdf action shares this page with eml, so the focused grid row is read again to
			// choose the destination page.
			if (item! != null && item.Type == ExportType.emdf)
			{
				e.Page = this.wizardEmdfExportSelectDirectory;
				return;	
			}
			
			e.Page = this.wizardEMLExportSelectDirectory;
		}

		/// <summary>
		/// Back from the EML destination page returns to the mail folder tree.
		/// </summary>
		private void wizardEMLExportSelectDirectory_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardEMLExportSelectFolders;
		}

		/// <summary>
		/// Back from the mail folder tree returns to the selection page.
		/// </summary>
		private void wizardEMLExportSelectFolders_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardSelectExport;
		}

		/// <summary>
		/// Each "check all" box forwards its own state to the shared checkAll for its tree.
		/// </summary>
		private void check_eml_CheckAll_CheckedChanged(object sender, EventArgs e)
		{
			this.checkAll(this.controlFolders1, this.check_eml_CheckAll.Checked);
		}

		private void check_Vcf_CheckAll_CheckedChanged(object sender, EventArgs e)
		{
			this.checkAll(this.controlContactFolders1, this.check_Vcf_CheckAll.Checked);
		}

		private void check_Task_CheckAll_CheckedChanged(object sender, EventArgs e)
		{
			this.checkAll(this.controlTaskFolders1, this.check_Task_CheckAll.Checked);
		}

		private void check_Event_CheckAll_CheckedChanged(object sender, EventArgs e)
		{
			this.checkAll(this.controlEventFolders1, this.check_Event_CheckAll.Checked);
		}

		private void check_Notes_CheckAll_CheckedChanged(object sender, EventArgs e)
		{
			this.checkAll(this.controlNoteFolders1, this.check_Notes_CheckAll.Checked);
		}

		/// <summary>
		/// Loads any nodes that are not yet loaded, so the whole tree is covered, and then sets
		/// every node to the given state. BeginUpdate and EndUpdate batch the redraws of the many
		/// node changes.
		/// </summary>
		private void checkAll(controlFolders folders, bool state)
		{
			folders.TreeView.BeginUpdate();

			folders.ForceLoadNodes();

			foreach(RenriVel.Common.UI.Controls.ControlTreeView.TreeNode folderNode in folders.TreeView.Nodes)
			{
				this.checkAll(folderNode, state);
			}

			folders.TreeView.EndUpdate();
		}

		/// <summary>
		/// Depth-first: a node is set before its children, and each level recurses through its
		/// whole subtree.
		/// </summary>
		private void checkAll(RenriVel.Common.UI.Controls.ControlTreeView.TreeNode node, bool state)
		{
			node.Checked = state;
			foreach(RenriVel.Common.UI.Controls.ControlTreeView.TreeNode subFolderNode in node.Nodes)
			{
				this.checkAll(subFolderNode, state);
			}
		}

		/// <summary>
		/// Besides storing the chosen directory, this switches the contacts page to separate-files
		/// mode, so the path just picked is the one that gets validated and used.
		/// </summary>
		private void button_vcf_BrowseDir_Click(object sender, EventArgs e)
		{
			using(var dialog = new FolderBrowserDialogEx())
			{
				dialog.SelectedPath = this.text_vcf_DestinationDir.Text;

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					this.text_vcf_DestinationDir.Text = dialog.SelectedPath;
					RenriVel.Program.Settings.DefaultRootExportDirectory = dialog.SelectedPath;	// # 5003
					this.radio_vcf_ExportSeparately.Checked = true;
				}
			}
		}

		/// <summary>
		/// The dialog is seeded with the folder, name and extension of the current text. On OK it
		/// switches to single-file mode. If a PathTooLongException is raised while the path is
		/// stored, an error box is shown, and the text box keeps the name already assigned to it.
		/// </summary>
		private void button_vcf_BrowseFile_Click(object sender, EventArgs e)
		{
			using(var dialog = new SaveFileDialog())
			{
				dialog.InitialDirectory = Path.GetDirectoryName(this.text_vcf_DestinationFile.Text);
				dialog.FileName			= Path.GetFileName(this.text_vcf_DestinationFile.Text);
				dialog.DefaultExt		= Path.GetExtension(this.text_vcf_DestinationFile.Text);
				dialog.Filter			= string.Format("{0} (*.vcf)|*.vcf", RenriVel.Resources.UI.Contact.VCARDFile);
				dialog.RestoreDirectory	= true;

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					try
					{
						this.text_vcf_DestinationFile.Text = dialog.FileName;
						RenriVel.Program.Settings.DefaultRootExportDirectory = Path.GetDirectoryName(dialog.FileName);	// # 5003
						this.radio_vcf_ExportAsSingleFile.Checked = true;
					}
					catch (PathTooLongException)
					{
						Common.UI.MessageBox.Show(this, Resources.UI.Forms.SpecifiedPathTooLong, Resources.UI.Mail.Error
							, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Only the box that belongs to the selected mode must be filled. Separate mode then goes
		/// through checkIfDirectoryExists. Single-file mode asks before overwriting an existing
		/// file, and any answer other than Yes keeps the page.
		/// </summary>
		private void wizardVCFExportSelectDirectory_CloseFromNext(object sender, PageEventArgs e)
		{
			if(this.radio_vcf_ExportAsSingleFile.Checked && this.text_vcf_DestinationFile.Text == ""
				|| this.radio_vcf_ExportSeparately.Checked && this.text_vcf_DestinationDir.Text == "")
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseEnterALocationWhereToExport, RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.OK);
				e.Page = this.wizardVCFExportSelectDirectory;
				return;
			}

			// takes a snapshot of the checked folders and creates the exporter
			ICollection<Folder> checkedFolders = new System.Collections.Generic.List<Folder>(this.controlContactFolders1.CheckedFolders);
			var showPathTooLongMessageBox = false;
			if(this.radio_vcf_ExportSeparately.Checked)
			{
				if(!this.checkIfDirectoryExists(this.text_vcf_DestinationDir.Text))
				{
					e.Page = this.wizardVCFExportSelectDirectory;
					return;
				}

				this.exporter = new VcfExport(checkedFolders, ItemExportType.SeparatedFiles, this.text_vcf_DestinationDir.Text);
			}
			else
			{
				if(File.Exists(this.text_vcf_DestinationFile.Text)
					&& RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.SelectedFileAlreadyExists,
					RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.YesNoCancel) != System.Windows.Forms.DialogResult.Yes)
				{
					// Set only when the file exists and the user did not answer Yes. Cancel
					// therefore behaves like No.
					showPathTooLongMessageBox = true;
				}

				if(showPathTooLongMessageBox)
				{
					e.Page = this.wizardVCFExportSelectDirectory;
					return;
				}

				this.exporter = new VcfExport(checkedFolders, ItemExportType.SingleFile, this.text_vcf_DestinationFile.Text);
			}
		}

		/// <summary>
		/// Requires at least one checked contact folder, then refills both destination boxes with
		/// the default Contacts resource name plus ".vcf".
		/// </summary>
		private void wizardVCFExportSelectFolders_CloseFromNext(object sender, PageEventArgs e)
		{
			// check if any folder has been selected
			if(new System.Collections.Generic.List<Folder>(this.controlContactFolders1.CheckedFolders).Count == 0)
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseSelectFoldersTo, MessageBoxIcon.Information);
				e.Page = this.wizardVCFExportSelectFolders;
				return;
			}

			// init fields
			this.SetDefaultDirectoryPaths(RenriVel.Resources.UI.Forms.DefaultContactsExportDirectory, RenriVel.Resources.UI.Contact.Contacts + ".vcf", this.text_vcf_DestinationDir, this.text_vcf_DestinationFile);


			e.Page = this.wizardVCFExportSelectDirectory;
		}

		/// <summary>
		/// Back from the contact folder page returns to the selection page.
		/// </summary>
		private void wizardVCFExportSelectFolders_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardSelectExport;
		}

		/// <summary>
		/// Back from the contact destination page returns to the contact folder page.
		/// </summary>
		private void wizardVCFExportSelectDirectory_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardVCFExportSelectFolders;
		}

		/// <summary>
		/// Same as the contacts browse, but for tasks. A chosen directory selects separate-files
		/// mode.
		/// </summary>
		private void button_tasks_BrowseDir_Click(object sender, EventArgs e)
		{
			using(var dialog = new FolderBrowserDialogEx())
			{
				dialog.SelectedPath = this.text_tasks_DestinationDir.Text;

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					this.text_tasks_DestinationDir.Text = dialog.SelectedPath;
					RenriVel.Program.Settings.DefaultRootExportDirectory = dialog.SelectedPath;	// # 5003
					this.radio_tasks_ExportSeparately.Checked = true;
				}
			}
		}

		/// <summary>
		/// File browse for tasks with an .ics filter. A chosen file selects single-file mode.
		/// </summary>
		private void button_tasks_BrowseFile_Click(object sender, EventArgs e)
		{
			using(var dialog = new SaveFileDialog())
			{
				dialog.InitialDirectory = Path.GetDirectoryName(this.text_tasks_DestinationFile.Text);
				dialog.FileName			= Path.GetFileName(this.text_tasks_DestinationFile.Text);
				dialog.DefaultExt		= Path.GetExtension(this.text_tasks_DestinationFile.Text);
				dialog.Filter			= string.Format("{0} (*.ics)|*.ics", RenriVel.Resources.UI.Schedule_base.ICalendarFile);
				dialog.RestoreDirectory	= true;

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					try
					{
						this.text_tasks_DestinationFile.Text = dialog.FileName;
						RenriVel.Program.Settings.DefaultRootExportDirectory = Path.GetDirectoryName(dialog.FileName);	// # 5003
						this.radio_tasks_ExportAsSingleFile.Checked = true;
					}
					catch (PathTooLongException)
					{
						Common.UI.MessageBox.Show(this, Resources.UI.Forms.SpecifiedPathTooLong, Resources.UI.Mail.Error
							, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		private void wizardTasksExportSelectFolders_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardSelectExport;
		}

		/// <summary>
		/// Requires at least one checked task folder. The default file name is the schedule items
		/// resource name plus ".ics", which events also use.
		/// </summary>
		private void wizardTasksExportSelectFolders_CloseFromNext(object sender, PageEventArgs e)
		{
			// check if any folder has been selected
			if(new System.Collections.Generic.List<Folder>(this.controlTaskFolders1.CheckedFolders).Count == 0)
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseSelectFoldersTo, MessageBoxIcon.Information);
				e.Page = this.wizardTasksExportSelectFolders;
				return;
			}

			// init fields
			this.SetDefaultDirectoryPaths(RenriVel.Resources.UI.Forms.DefaultTasksExportDirectory, RenriVel.Resources.UI.Schedule_base.ScheduleItemsFileName + ".ics", this.text_tasks_DestinationDir, this.text_tasks_DestinationFile);

			e.Page = this.wizardTasksExportSelectDirectory;
		}

		private void wizardTasksExportSelectDirectory_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardTasksExportSelectFolders;
		}

		/// <summary>
		/// Same validation and job creation as the contacts page. The job is an IcsExport typed for
		/// task items.
		/// </summary>
		private void wizardTasksExportSelectDirectory_CloseFromNext(object sender, PageEventArgs e)
		{
			if(this.radio_tasks_ExportAsSingleFile.Checked && this.text_tasks_DestinationFile.Text == ""
				|| this.radio_tasks_ExportSeparately.Checked && this.text_tasks_DestinationDir.Text == "")
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseEnterALocationWhereToExport, RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Page = this.wizardTasksExportSelectDirectory;
				return;
			}

			// takes a snapshot of the checked folders and creates the exporter
			ICollection<Folder> checkedFolders = new System.Collections.Generic.List<Folder>(this.controlTaskFolders1.CheckedFolders);
			var showPathTooLongMessageBox = false;
			if(this.radio_tasks_ExportSeparately.Checked)
			{
				if(!this.checkIfDirectoryExists(this.text_tasks_DestinationDir.Text))
				{
					e.Page = this.wizardTasksExportSelectDirectory;
					return;
				}

				// Separate mode writes one file per item into the checked directory.
				this.exporter = new IcsExport<RenriVel.Storage.Application.Task.TaskItem>(checkedFolders, ItemExportType.SeparatedFiles, this.text_tasks_DestinationDir.Text);
			}
			else
			{
				if(File.Exists(this.text_tasks_DestinationFile.Text)
					&& RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.SelectedFileAlreadyExists,
						RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
				{
					showPathTooLongMessageBox = true;
				}

				if(showPathTooLongMessageBox)
				{
					e.Page = this.wizardTasksExportSelectDirectory;
					return;
				}

				this.exporter = new IcsExport<RenriVel.Storage.Application.Task.TaskItem>(checkedFolders, ItemExportType.SingleFile, this.text_tasks_DestinationFile.Text);
			}
		}

		/// <summary>
		/// File browse for events, with the same .ics filter as tasks.
		/// </summary>
		private void button_events_BrowseFile_Click(object sender, EventArgs e)
		{
			using(var dialog = new SaveFileDialog())
			{
				dialog.InitialDirectory = Path.GetDirectoryName(this.text_events_DestinationFile.Text);
				dialog.FileName			= Path.GetFileName(this.text_events_DestinationFile.Text);
				dialog.DefaultExt		= Path.GetExtension(this.text_events_DestinationFile.Text);
				dialog.Filter			= string.Format("{0} (*.ics)|*.ics", RenriVel.Resources.UI.Schedule_base.ICalendarFile);
				dialog.RestoreDirectory	= true;

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					try
					{
						this.text_events_DestinationFile.Text = dialog.FileName;
						RenriVel.Program.Settings.DefaultRootExportDirectory = Path.GetDirectoryName(dialog.FileName);	// # 5003
						this.radio_events_ExportAsSingleFile.Checked = true;
					}
					catch (PathTooLongException)
					{
						Common.UI.MessageBox.Show(this, Resources.UI.Forms.SpecifiedPathTooLong, Resources.UI.Mail.Error
							, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Directory browse for events. A chosen directory selects separate-files mode.
		/// </summary>
		private void button_events_BrowseDir_Click(object sender, EventArgs e)
		{
			using(var dialog = new FolderBrowserDialogEx())
			{
				dialog.SelectedPath = this.text_events_DestinationDir.Text;

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					this.text_events_DestinationDir.Text = dialog.SelectedPath;
					RenriVel.Program.Settings.DefaultRootExportDirectory = dialog.SelectedPath;	// # 5003
					this.radio_events_ExportSeparately.Checked = true;
				}
			}
		}

		private void wizardEventsExportSelectFolders_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardSelectExport;
		}

		/// <summary>
		/// Requires at least one checked event folder, then fills the defaults from the events
		/// subfolder resource.
		/// </summary>
		private void wizardEventsExportSelectFolders_CloseFromNext(object sender, PageEventArgs e)
		{
			// check if any folder has been selected
			if(new System.Collections.Generic.List<Folder>(this.controlEventFolders1.CheckedFolders).Count == 0)
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseSelectFoldersTo, MessageBoxIcon.Information);
				e.Page = this.wizardEventsExportSelectFolders;
				return;
			}

			// init fields
			this.SetDefaultDirectoryPaths(RenriVel.Resources.UI.Forms.DefaultEventsExportDirectory, RenriVel.Resources.UI.Schedule_base.ScheduleItemsFileName + ".ics", this.text_events_DestinationDir, this.text_events_DestinationFile);
			e.Page = this.wizardEventsExportSelectDirectory;
		}

		private void wizardEventsExportSelectDirectory_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardEventsExportSelectFolders;
		}

		/// <summary>
		/// Validates the events destination and builds an IcsExport typed for event items. The flow
		/// matches the tasks page.
		/// </summary>
		private void wizardEventsExportSelectDirectory_CloseFromNext(object sender, PageEventArgs e)
		{
			if(this.radio_events_ExportAsSingleFile.Checked && this.text_events_DestinationFile.Text == ""
				|| this.radio_events_ExportSeparately.Checked && this.text_events_DestinationDir.Text == "")
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseEnterALocationWhereToExport, RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				e.Page = this.wizardEventsExportSelectDirectory;
				return;
			}

			// takes a snapshot of the checked folders and creates the exporter
			ICollection<Folder> checkedFolders = new System.Collections.Generic.List<Folder>(this.controlEventFolders1.CheckedFolders);
			var showPathTooLongMessageBox = false;
			if(this.radio_events_ExportSeparately.Checked)
			{
				if(!this.checkIfDirectoryExists(this.text_events_DestinationDir.Text))
				{
					e.Page = this.wizardEventsExportSelectDirectory;
					return;
				}

				this.exporter = new IcsExport<RenriVel.Storage.Application.Event.EventItem>(checkedFolders, ItemExportType.SeparatedFiles, this.text_events_DestinationDir.Text);
			}
			else
			{
				if(File.Exists(this.text_events_DestinationFile.Text) 
					&& RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.SelectedFileAlreadyExists,
					RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
				{
					showPathTooLongMessageBox = true;
				}

				if(showPathTooLongMessageBox)
				{
					e.Page = this.wizardEventsExportSelectDirectory;
					return;
				}

				this.exporter = new IcsExport<RenriVel.Storage.Application.Event.EventItem>(checkedFolders, ItemExportType.SingleFile, this.text_events_DestinationFile.Text);
			}
		}

		private void wizardNotesExportSelectFolders_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardSelectExport;
		}

		/// <summary>
		/// Requires at least one checked note folder. The default single file is the notes resource
		/// name plus ".note".
		/// </summary>
		private void wizardNotesExportSelectFolders_CloseFromNext(object sender, PageEventArgs e)
		{
			// check if any folder has been selected
			if(new System.Collections.Generic.List<Folder>(this.controlNoteFolders1.CheckedFolders).Count == 0)
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseSelectFoldersTo, MessageBoxIcon.Information);
				e.Page = this.wizardNotesExportSelectFolders;
				return;
			}

			// init fields
			this.SetDefaultDirectoryPaths(RenriVel.Resources.UI.Forms.DefaultNotesExportDirectory, RenriVel.Resources.UI.Note.NotesFileName + ".note", this.text_notes_DestinationDir, this.text_notes_DestinationFile);

			e.Page = this.wizardNotesExportSelectDirectory;
		}

		private void wizardNotesExportSelectDirectory_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardNotesExportSelectFolders;
		}

		/// <summary>
		/// Validates the notes destination and builds a NoteExport in the mode chosen by the radio
		/// buttons.
		/// </summary>
		private void wizardNotesExportSelectDirectory_CloseFromNext(object sender, PageEventArgs e)
		{
			if(this.radio_notes_ExportAsSingleFile.Checked && this.text_notes_DestinationFile.Text == ""
				|| this.radio_notes_ExportSeparately.Checked && this.text_notes_DestinationDir.Text == "")
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseEnterALocationWhereToExport, RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				e.Page = this.wizardNotesExportSelectDirectory;
				return;
			}

			// takes a snapshot of the checked folders and creates the exporter
			ICollection<Folder> checkedFolders = new System.Collections.Generic.List<Folder>(this.controlNoteFolders1.CheckedFolders);
			var showPathTooLongMessageBox = false;
			if(this.radio_notes_ExportSeparately.Checked)
			{
				if(!this.checkIfDirectoryExists(this.text_notes_DestinationDir.Text))
				{
					e.Page = this.wizardNotesExportSelectDirectory;
					return;
				}

				this.exporter = new NoteExport(checkedFolders, ItemExportType.SeparatedFiles, this.text_notes_DestinationDir.Text);
			}
			else
			{
				if(File.Exists(this.text_notes_DestinationFile.Text)
					&& RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.SelectedFileAlreadyExists,
					RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
				{
					showPathTooLongMessageBox = true;
				}

				if(showPathTooLongMessageBox)
				{
					e.Page = this.wizardNotesExportSelectDirectory;
					return;
				}

				this.exporter = new NoteExport(checkedFolders, ItemExportType.SingleFile, this.text_notes_DestinationFile.Text);
			}
		}

		/// <summary>
		/// File browse for notes, limited to the .note filter.
		/// </summary>
		private void button_notes_BrowseFile_Click(object sender, EventArgs e)
		{
			using(var dialog = new SaveFileDialog())
			{
				dialog.InitialDirectory = Path.GetDirectoryName(this.text_notes_DestinationFile.Text);
				dialog.FileName			= Path.GetFileName(this.text_notes_DestinationFile.Text);
				dialog.DefaultExt		= Path.GetExtension(this.text_notes_DestinationFile.Text);
				dialog.Filter			= string.Format("{0} (*.note)|*.note", RenriVel.Resources.UI.Note.NoteFile);
				dialog.RestoreDirectory	= true;

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					try
					{
						this.text_notes_DestinationFile.Text = dialog.FileName;
						RenriVel.Program.Settings.DefaultRootExportDirectory = Path.GetDirectoryName(dialog.FileName);	// # 5003
						this.radio_notes_ExportAsSingleFile.Checked = true;
					}
					catch (PathTooLongException)
					{
						Common.UI.MessageBox.Show(this, Resources.UI.Forms.SpecifiedPathTooLong, Resources.UI.Mail.Error
							, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Directory browse for notes. A chosen directory selects separate-files mode.
		/// </summary>
		private void button_notes_BrowseDir_Click(object sender, EventArgs e)
		{
			using(var dialog = new FolderBrowserDialogEx())
			{
				dialog.SelectedPath = this.text_notes_DestinationDir.Text;

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					this.text_notes_DestinationDir.Text = dialog.SelectedPath;
					RenriVel.Program.Settings.DefaultRootExportDirectory = dialog.SelectedPath;	// # 5003
					this.radio_notes_ExportSeparately.Checked = true;
				}
			}
		}

		/// <summary>
		/// The settings page has no folder step, so Back returns straight to the selection page.
		/// </summary>
		private void wizardSettingsExportSelectFile_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardSelectExport;
		}

		/// <summary>
		/// Checks run in a fixed order, and each failure keeps the user on this page. At least one
		/// content box must be checked (private keys and include-password do not count). An
		/// existing file needs confirmation unless it was picked through Browse. The certificate
		/// plan must be prepared. A password is optionally asked for. Only then is the job stored.
		/// </summary>
		private async void wizardSettingsExportSelectFile_CloseFromNext(object sender, PageEventArgs e)
		{
			if(!this.check_settings_ExportSettings.Checked
				&& !this.check_settings_ExportRules.Checked
				&& !this.check_settings_ExportQuickActions.Checked
				&& !this.check_settings_ExportAccounts.Checked
				&& !this.check_settings_ExportSignatures.Checked
				&& !this.check_settings_ExportTemplates.Checked
				&& !this.check_settings_ExportQuickTexts.Checked
				&& !this.check_settings_ExportTags.Checked
				&& !this.check_settings_ExportCertificates.Checked
				&& !this.check_settings_ExportSearchFolders.Checked
				&& !this.check_settings_ExportShortcuts.Checked)
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.Exporters.Settings.ExportingSelectType, RenriVel.Resources.Exporters.Settings.ExportingSelectTypeTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				e.Page = this.wizardSettingsExportSelectFile;
				return;
			}

			if(!this.settingsFileExportPathConfirmedByUser
				&& File.Exists(this.text_settings_DestinationFile.Text)
				&& DialogResult.Yes != RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.Exporters.Settings.ExportingExistingFile,
					RenriVel.Resources.Exporters.Settings.ExportingExistingFileTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
			{
				e.Page = this.wizardSettingsExportSelectFile;
				return;
			}

			RenriVel.Program.Settings.ForceSave();

			// Tags map to ExportCategories. Signatures and templates share one set with separate
			// include flags. Example: Signatures on and Templates off gives
			// ReferencedByAccountsOnly with IncludeSignatures true and IncludeTemplates false.
			var exporter = new SettingsExport {
				FileName               = this.text_settings_DestinationFile.Text,
				ExportSettings         = this.check_settings_ExportSettings.Checked,
				ExportRules            = this.check_settings_ExportRules.Checked,
				ExportQuickActions     = this.check_settings_ExportQuickActions.Checked,
				ExportCategories       = this.check_settings_ExportTags.Checked,
				ExportCertificates     = this.check_settings_ExportCertificates.Checked ? ExportSet.ReferencedByAccountsOnly : ExportSet.None,
				ExportPrivateKeys      = this.check_settings_ExportPrivateKeys.Checked,
				ExportAccounts         = this.check_settings_ExportAccounts.Checked,
				ExportSignaturesAndTemplates = (this.check_settings_ExportSignatures.Checked || this.check_settings_ExportTemplates.Checked ? ExportSet.ReferencedByAccountsOnly : ExportSet.None),
				IncludeSignatures      = this.check_settings_ExportSignatures.Checked,
				IncludeTemplates       = this.check_settings_ExportTemplates.Checked,
				ExportQuickTexts       = this.check_settings_ExportQuickTexts.Checked,
				IncludePassword        = this.check_settings_ExportIncludePassword.Checked ? PasswordExport.EncryptedByCustomPassword : PasswordExport.No,
				IncludeOAuthRefreshToken = this.check_settings_ExportIncludePassword.Checked, // We want to include api secret that can't be changed by user and is not visible in ui. It should be available, when password is included.
				ExportSearchFolders    = this.check_settings_ExportSearchFolders.Checked,
				ExportShortcuts        = this.check_settings_ExportShortcuts.Checked
			};
			// If this returns false, the page stays and no job is stored. The prepared plan is
			// attached to the job further down.
			var certificatePlanResult = CertificateExportWarningDialog.TryPrepareExporter(this, exporter, out var preparedCertificateExportPlan);
			if (!certificatePlanResult)
			{
				e.Page = this.wizardSettingsExportSelectFile;
				return;
			}
			// A password is asked for only when account passwords or private keys go into the
			// file. Yes requires a new password of at least 8 characters, No exports with an empty
			// password, and Cancel keeps the page.
			var certificatePassword = string.Empty;
			if(this.check_settings_ExportAccounts.Checked && this.check_settings_ExportIncludePassword.Checked
				|| this.check_settings_ExportPrivateKeys.Checked)
			{
				// let's ask for password
				var promptResult = Common.UI.MessageBox.Show(this, RenriVel.Resources.Exporters.Settings.ExportingWantToEncrypt,
					RenriVel.Resources.Exporters.Settings.ExportingWantToEncryptTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				
				if(promptResult == DialogResult.Yes)
				{
					using(var dialog = new FormPromptNewPassword())
					{
						dialog.MinLength = 8;
						if(dialog.ShowDialog(this) == DialogResult.OK)
							certificatePassword = dialog.Password;
						else
						{
							e.Page = this.wizardSettingsExportSelectFile;
							return;
						}
					}
				}
				else if(promptResult != DialogResult.No)
				{
					e.Page = this.wizardSettingsExportSelectFile;
					return;
				}
			}

			// Stays empty when the prompt was not shown or was answered with No.
			exporter.Password = certificatePassword;
			exporter.PreparedCertificateExportPlan = preparedCertificateExportPlan;
			this.exporter = exporter;

			// confirm
			// this is a little bit awkward, but we don't want to think about changing this to Task wizard
			// as this will be removed soon anyway
			if (check_settings_ExportPrivateKeys.Checked || check_settings_ExportIncludePassword.Checked)
			{
				// This is set before the await, because the wizard reads e.Cancel as soon as this
				// async void handler yields. After successful verification CloseFromNextManually
				// runs the finish path itself. On failure the form stays on this page, with the
				// job already stored.
				e.Cancel = true;
				var result = await Program.BiometricProtection.VerifyUserAsync(this, Resources.UI.Security.SensitiveDataIsBeingExportedFromApp);
				if (result is RenriVel.Security.UserVerificationResult.Success)
				{
					CloseFromNextManually();
				}	
			}
		}

		/// <summary>
		/// Picks the settings file. The dialog's own overwrite prompt serves as confirmation, so
		/// the confirmed flag is set and the later overwrite question is skipped.
		/// </summary>
		private void button_settings_BrowseFile_Click(object sender, EventArgs e)
		{
			using(var dialog = new SaveFileDialog())
			{
				dialog.InitialDirectory = Path.GetDirectoryName(this.text_settings_DestinationFile.Text);
				dialog.FileName			= Path.GetFileName(this.text_settings_DestinationFile.Text);
				dialog.Filter			= string.Format("{0} (*.xml)|*.xml", RenriVel.Resources.Exporters.Settings.XmlFile);
				dialog.RestoreDirectory	= true;
				dialog.DefaultExt		= ".xml";

				if(dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					this.text_settings_DestinationFile.Text	= dialog.FileName;
					RenriVel.Program.Settings.DefaultRootExportDirectory = Path.GetDirectoryName(dialog.FileName);	// # 5003
					this.settingsFileExportPathConfirmedByUser = true;
				}
			}
		}

		/// <summary>
		/// The include-password option is only enabled while accounts are exported.
		/// </summary>
		private void check_settings_ExportAccounts_CheckedChanged(object sender, EventArgs e)
		{
			this.check_settings_ExportIncludePassword.Enabled = this.check_settings_ExportAccounts.Checked;
		}

		/// <summary>
		/// Private keys depend on certificates. Unchecking certificates disables the private-keys
		/// box and clears it.
		/// </summary>
		private void check_settings_ExportCertificates_CheckedChanged(object sender, EventArgs e)
		{
			this.check_settings_ExportPrivateKeys.Enabled = this.check_settings_ExportCertificates.Checked;

			if (!check_settings_ExportCertificates.Checked)
			{
				check_settings_ExportPrivateKeys.Checked = false;
			}
		}

		/// <summary>
		/// Asks a throwaway SettingsExport whether any certificates can be exported. With none it
		/// returns and leaves both boxes as they were. Otherwise both are shown and certificates
		/// are checked, and private keys are checked only when local certificates with private keys
		/// exist. Example: certificates found but no keys gives certificates checked and keys
		/// enabled but unchecked.
		/// </summary>
		private static void ShowCertificateExportOptions(Common.UI.Controls.ControlButtons.ControlCheckBox exportCertificatesCheckBox, Common.UI.Controls.ControlButtons.ControlCheckBox exportPrivateKeysCheckBox)
		{
			var checkResult = new SettingsExport { ExportCertificates = ExportSet.ReferencedByAccountsOnly }.HasCertificateCandidatesForExport();
			(var hasAnyCertificateCandidates, var hasLocalCertificatesWithPrivateKeys) = checkResult;
			if (!hasAnyCertificateCandidates)
				return;

			exportCertificatesCheckBox.Visible = true;
			exportPrivateKeysCheckBox.Visible = true;
			exportCertificatesCheckBox.Enabled = hasAnyCertificateCandidates;
			exportCertificatesCheckBox.Checked = exportCertificatesCheckBox.Enabled;
			exportPrivateKeysCheckBox.Enabled = exportCertificatesCheckBox.Checked;
			exportPrivateKeysCheckBox.Checked = hasAnyCertificateCandidates && hasLocalCertificatesWithPrivateKeys;

			if (!exportCertificatesCheckBox.Checked)
			{
				exportPrivateKeysCheckBox.Checked = false;
			}
		}

		/// <summary>
		/// Called each time the settings page is prepared, so returning to the settings action
		/// recomputes the certificate boxes.
		/// </summary>
		private void SetXmlSettingsExportCheckboxes()
		{
			ShowCertificateExportOptions(check_settings_ExportCertificates, check_settings_ExportPrivateKeys);
		}

		/// <summary>
		/// Repeats the finish path outside the wizard's own events: the job runs through
		/// wizard1_CloseFromFinish and DialogResult becomes OK. A modal form closes when
		/// DialogResult is set, so Close is called only for a modeless form.
		/// </summary>
		private void CloseFromNextManually()
		{
			var args = new CancelEventArgs();
			this.wizard1_CloseFromFinish(this, args);
			if (args.Cancel) 
				return;
			this.DialogResult = DialogResult.OK;
			if (!this.Modal)
				this.Close();
		}

		/// <summary>
		/// Returns true for an existing empty directory without asking. A non-empty directory needs
		/// a Yes. Missing listing rights show an error and return false. A missing directory also
		/// needs a Yes, and then true is returned even though the directory does not exist yet.
		/// </summary>
		private bool checkIfDirectoryExists(string dir)
		{
			if(Directory.Exists(dir))
			{
				var di = new DirectoryInfo(dir);
				try
				{
					if(di.GetDirectories().Length > 0 || di.GetFiles().Length > 0)
					{
						if(RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.SelectedDirectoryIsNot, RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
							return false;
					}
				}
				catch(UnauthorizedAccessException)
				{
					RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.InsufficientFolderAccessRights, RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			else if(RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.SelectedDirectoryDoes, RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error) != System.Windows.Forms.DialogResult.Yes)
				return false;

			return true;
		}

		/// <summary>
		/// Back from the emdf page returns to the shared mail folder tree.
		/// </summary>
		private void wizardEmdfExportSelectDirectory_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = this.wizardEMLExportSelectFolders;
		}

		/// <summary>
		/// Only checks that the file box is not empty. There is no overwrite question here, and the
		/// browse dialog turns its own prompt off. The job gets a fallback name "Export_" followed
		/// by the current date in yyyy-MM-dd form.
		/// </summary>
		private void wizardEmdfExportSelectDirectory_CloseFromNext(object sender, PageEventArgs e)
		{
			if(this.text_emdf_DestinationFile.Text == "")
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseEnterALocationWhereToExport, RenriVel.Resources.UI.Forms.ExportTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Page = this.wizardEmdfExportSelectDirectory;
				return;
			}

			// takes a snapshot of the checked folders and creates the exporter
			ICollection<Folder> checkedFolders = new System.Collections.Generic.List<Folder>(this.controlFolders1.CheckedFolders);
			
			var defaultFilename = $"Export_{DateTime.Now:yyyy-MM-dd}";
			this.exporter = new EmlExport(checkedFolders, this.text_emdf_DestinationFile.Text, defaultFilename);
		}
		
		/// <summary>
		/// The dialog starts without the current text and with the overwrite prompt off. A chosen
		/// file only fills the box and does not change the default root export directory.
		/// </summary>
		private void button_Browse__emdf_Click(object sender, EventArgs e)
		{
			using(var dialog = new SaveFileDialog())
			{
				dialog.DefaultExt		= "emdf";
				dialog.Filter			= String.Format("{0} (*.emdf)|*.emdf", String.Format(Resources.DataFile.BrandDataFile, BrandingUtils.BrandName));
				dialog.RestoreDirectory	= true;
				dialog.OverwritePrompt = false;
					
				if(dialog.ShowDialog(this) == DialogResult.OK)
				{
					text_emdf_DestinationFile.Text	= dialog.FileName;
				}
			}
		}

		/// <summary>
		/// One grid row: the export kind it selects, the label shown in the grid and the
		/// description shown below the grid.
		/// </summary>
		private class ExportAction
		{
			public ExportType Type { get; }

			public string Label { get; }

			public string Description { get; }

			public ExportAction(ExportType type, string label, string description)
			{
				this.Type = type;
				this.Label = label;
				this.Description = description;
			}
		}
	}
}
