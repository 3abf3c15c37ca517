using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Import.DataFile;
using RenriVel.Import.OutlookMac;
using RenriVel.UI.Wizard;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms;

/// <summary>
/// The source pages of the file and folder importers whose folders are chosen on the folder
/// page (Outlook for Mac archives, Outlook Express stores, data files): each makes the importer from the
/// chosen source and goes on to the folder page.
/// </summary>
public partial class wizardImport
{
	#region Outlook for Mac (OLM)

	private void wizardOlmImportSelectSourcePage_ShowFromNext(object sender, EventArgs e)
	{
		text_OlmImportSelectSource_OlmFileLocation.Focus();
	}

	private void wizardOlmImportSelectSourcePage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	private void wizardOlmImportSelectSourcePage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = text_OlmImportSelectSource_OlmFileLocation.Text;
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			MessageBox.Show(this, Resources.UI.Forms.FileNotFound, icon: MessageBoxIcon.Warning);
			e.Cancel = true;
			return;
		}

		folderImporter = new OlmFileImporter(path);
		accountImporter = null;
		e.Page = wizardImportPage;
	}

	#endregion

	#region Outlook Express

	private void wizardOutlookExpressPage1_ShowFromNext(object sender, EventArgs e)
	{
		text_Express_SourcePath.Enabled = button_Express_ChooseSourceFolder.Enabled = radio_Express_UseFolder.Checked;
	}

	private void wizardOutlookExpressPage1_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	/// <summary>
	/// The store is the detected one or the chosen folder; the page stays when its folder list
	/// cannot be opened.
	/// </summary>
	private void wizardOutlookExpressPage1_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = radio_Express_UseFolder.Checked ? text_Express_SourcePath.Text : RenriVel.Import.Dbx.Importer.GetRootFileName();
		try
		{
			RenriVel.Import.Dbx.Importer.TryOpenRootFoldersFile(path);
		}
		catch (IOException)
		{
			MessageBox.Show(this, Resources.UI.Forms.FileNotFound, icon: MessageBoxIcon.Warning);
			e.Cancel = true;
			return;
		}

		folderImporter = new RenriVel.Import.Dbx.Importer(path);
		accountImporter = null;
		e.Page = wizardImportPage;
	}

	#endregion
	#region Data file (EMDF)

	private void wizardEmdfImportSelectSourcePage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	private void wizardEmdfImportSelectSourcePage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = text_EmdfImportSelectSource_EmdfFileLocation.Text;
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			MessageBox.Show(this, Resources.UI.Forms.FileNotFound, icon: MessageBoxIcon.Warning);
			e.Cancel = true;
			return;
		}

		folderImporter = new DataFileImport(path, Program.InteractionController);
		accountImporter = null;
		e.Page = wizardImportPage;
	}

	#endregion
}

public partial class wizardImport
{
	/// <summary>
	/// Finishing runs the import job the pages built, with a progress window.
	/// </summary>
	private void Wizard1CloseFromFinish(object sender, System.ComponentModel.CancelEventArgs e)
	{
		if (importerJob == null)
			return;

		using var dialog = new formProgress(importerJob.Name, importerJob.ImportDataWorker, true);
		dialog.ShowDialog(this);
	}
}

public partial class wizardImport
{
	/// <summary>The access rights are no longer polled once the wizard is closed.</summary>
	private void WizardImport_FormClosed(object sender, FormClosedEventArgs e)
	{
		EnableFullDiskAccessTimer(false);
	}

	/// <summary>
	/// Space turns the import of the selected accounts on or off, like a click on their check
	/// boxes.
	/// </summary>
	private void controlDataGrid_Migration_Accounts_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode != Keys.Space)
			return;

		foreach (var account in controlDataGrid_Migration_Accounts.SelectedItems.OfType<RenriVel.UI.Importers.UIImportAccount>())
			account.Import = !account.Import;

		controlDataGrid_Migration_Accounts.Invalidate();
		e.Handled = true;
	}
}
