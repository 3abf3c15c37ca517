using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Import;
using RenriVel.Import.Eml;
using RenriVel.Import.Ics;
using RenriVel.Import.Mbox;
using RenriVel.Import.TheBat;
using RenriVel.Import.Vcf;
using RenriVel.Import.Wab;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.UI.Importers;
using RenriVel.UI.Wizard;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms;

/// <summary>
/// The finish pages of the file importers that write into one chosen folder (mbox, EML folder,
/// iCalendar, vCard, The Bat!, Windows Address Book): each page shows its target folder, lets the
/// user pick another, and on Next builds the import job that finishing runs.
/// </summary>
public partial class wizardImport
{
	private Folder mboxTargetFolder;
	private Folder emlTargetFolder;
	private Folder icsTargetFolder;
	private Folder vcfTargetFolder;
	private Folder wabTargetFolder;
	private Folder vNoteTargetFolder;

	/// <summary>
	/// The first local folder of the type, the default target of a page: one of that type alone before one that
	/// holds every type (Trash).
	/// </summary>
	private static Folder defaultLocalFolder(FolderType type) =>
		Program.AccountManager.LocalFolders.Subfolders.FirstOrDefault(f => f.Type == type) ??
		Program.AccountManager.LocalFolders.Subfolders.FirstOrDefault(f => f.Type.HasFlag(type));

	/// <summary>
	/// Shows the target folder of a page, taking the first local folder of the type while none is
	/// chosen.
	/// </summary>
	private static Folder showTargetFolder(Folder folder, FolderType type, ControlTextBox textBox)
	{
		folder ??= defaultLocalFolder(type);
		textBox.Text = folder?.DisplayName ?? string.Empty;
		return folder;
	}

	/// <summary>Lets the user pick the target folder of a page; the old one stays when cancelled.</summary>
	private Folder selectTargetFolder(Folder folder, FolderType type, ControlTextBox textBox)
	{
		using var form = new formSelectFolder(folder, type, false, false);
		if (form.ShowDialog(this) != DialogResult.OK || form.SelectedFolder == null)
			return folder;

		textBox.Text = form.SelectedFolder.DisplayName;
		return form.SelectedFolder;
	}

	/// <summary>
	/// A missing source file or folder (or a missing target) keeps the page; otherwise the job is
	/// built for finishing.
	/// </summary>
	private bool prepareFileImport(PageEventArgs e, bool exists, Folder target, Func<Importer> createImporter)
	{
		if (!exists || target == null)
		{
			MessageBox.Show(this, Resources.UI.Forms.FileNotFound, icon: MessageBoxIcon.Warning);
			e.Cancel = true;
			return false;
		}

		importerJob = new ImporterJob(UI_base.Import, createImporter(), new DesktopUIImportTarget(new ImportTargetFolder(target)));
		return true;
	}

	#region mbox

	private void wizardMboxImportPage_ShowFromNext(object sender, EventArgs e)
	{
		mboxTargetFolder = showTargetFolder(mboxTargetFolder, FolderType.Mail, text_Mbox_Folder);
	}

	private void wizardMboxImportPage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	private void wizardMboxImportPage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = text_Mbox_Path.Text;
		prepareFileImport(e, !string.IsNullOrEmpty(path) && File.Exists(path), mboxTargetFolder, () => new MboxImport(path));
	}

	private void button_Mbox_SelectFolder_Click(object sender, EventArgs e)
	{
		mboxTargetFolder = selectTargetFolder(mboxTargetFolder, FolderType.Mail, text_Mbox_Folder);
	}

	#endregion

	#region EML folder

	private void wizardEmlImportPage_ShowFromNext(object sender, EventArgs e)
	{
		emlTargetFolder = showTargetFolder(emlTargetFolder, FolderType.Mail, text_EML_Folder);
	}

	private void wizardEmlImportPage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	private void wizardEmlImportPage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = text_EML_Path.Text;
		prepareFileImport(e, !string.IsNullOrEmpty(path) && Directory.Exists(path), emlTargetFolder, () => new EmlImport(path, check_EML_Subfolders.Checked));
	}

	private void button_EML_SelectFolder_Click(object sender, EventArgs e)
	{
		emlTargetFolder = selectTargetFolder(emlTargetFolder, FolderType.Mail, text_EML_Folder);
	}

	#endregion

	#region iCalendar

	private void wizardICSImportPage_ShowFromNext(object sender, EventArgs e)
	{
		icsTargetFolder = showTargetFolder(icsTargetFolder, FolderType.Event, textBox_ICS_SelectCalendarFolder);
	}

	private void wizardICSImportPage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	private void wizardICSImportPage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = text_ICS_ImportFile.Text;
		prepareFileImport(e, !string.IsNullOrEmpty(path) && File.Exists(path), icsTargetFolder, () => new IcsImport(path));
	}

	private void button_ICS_SelectCalendarFolder_Click(object sender, EventArgs e)
	{
		icsTargetFolder = selectTargetFolder(icsTargetFolder, FolderType.Event, textBox_ICS_SelectCalendarFolder);
	}

	#endregion

	#region vNote

	private void wizardICSNotePage_ShowFromNext(object sender, EventArgs e)
	{
		vNoteTargetFolder = showTargetFolder(vNoteTargetFolder, FolderType.Note, textBox_vNote_SelectNoteFolder);
	}

	private void wizardICSNotePage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	private void wizardICSNotePage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = text_vNote_ImportFile.Text;
		prepareFileImport(e, !string.IsNullOrEmpty(path) && File.Exists(path), vNoteTargetFolder, () => new VNoteImport(new[] { path }));
	}

	private void button_vNote_SelectNoteFolder_Click(object sender, EventArgs e)
	{
		vNoteTargetFolder = selectTargetFolder(vNoteTargetFolder, FolderType.Note, textBox_vNote_SelectNoteFolder);
	}

	#endregion

	#region vCard

	private void wizardVCFImportPage_ShowFromNext(object sender, EventArgs e)
	{
		vcfTargetFolder = showTargetFolder(vcfTargetFolder, FolderType.Contact, text_VCF_TargetFolder);
		checkBox_VCF_PreserveDirectoryStructure.Enabled = checkBox_VCF_IncludeSubfolders.Checked;
	}

	private void wizardVCFImportPage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	private void wizardVCFImportPage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = textBox_VCF_SelectFolder.Text;
		prepareFileImport(e, !string.IsNullOrEmpty(path) && Directory.Exists(path), vcfTargetFolder,
			() => new VcfImport(path, checkBox_VCF_IncludeSubfolders.Checked, checkBox_VCF_IncludeSubfolders.Checked && checkBox_VCF_PreserveDirectoryStructure.Checked));
	}

	private void button_VCF_SelectFolder_Click(object sender, EventArgs e) => browseSourceFolder(textBox_VCF_SelectFolder);

	private void button_VCF_TargetFolder_Click(object sender, EventArgs e)
	{
		vcfTargetFolder = selectTargetFolder(vcfTargetFolder, FolderType.Contact, text_VCF_TargetFolder);
	}

	#endregion

	#region The Bat!

	private void wizardTheBatImportPage_ShowFromNext(object sender, EventArgs e)
	{
		text_Bat_Folder.Focus();
	}

	private void wizardTheBatImportPage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	/// <summary>The Bat! folders go under the local folders, like a folder import without a chosen folder.</summary>
	private void wizardTheBatImportPage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = text_Bat_Folder.Text;
		prepareFileImport(e, !string.IsNullOrEmpty(path) && Directory.Exists(path), defaultLocalFolder(FolderType.Mail), () => new TheBatImport(path));
	}

	#endregion

	#region Windows Address Book

	private void wizardWABPage1_ShowFromNext(object sender, EventArgs e)
	{
		wabTargetFolder = showTargetFolder(wabTargetFolder, FolderType.Contact, text_WinAddress_Folder);
		text_WinAddress_file.Enabled = button_WinAddress_Browse.Enabled = radio_WinAddress_SpecificFile.Checked;
	}

	private void WizardWABPage1CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	/// <summary>The address book is the detected one or the chosen file.</summary>
	private void WizardWABPage1CloseFromNext(object sender, PageEventArgs e)
	{
		var path = radio_WinAddress_SpecificFile.Checked ? text_WinAddress_file.Text : WabImporter.GetRootFileName();
		prepareFileImport(e, !string.IsNullOrEmpty(path) && File.Exists(path), wabTargetFolder, () => new WabImporter(path));
	}

	private void button_WinAddress_Folder_Click(object sender, EventArgs e)
	{
		wabTargetFolder = selectTargetFolder(wabTargetFolder, FolderType.Contact, text_WinAddress_Folder);
	}

	#endregion
}
