using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Import;
using RenriVel.Import.Pst;
using RenriVel.Resources;
using RenriVel.UI.Importers;
using RenriVel.UI.Wizard;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms;

/// <summary>
/// The action list of the first page and the source pages of the Outlook data file (PST) and
/// Outlook rules file (RWZ) importers.
/// </summary>
public partial class wizardImport
{
	#region Actions

	/// <summary>Next is possible only while an action is selected.</summary>
	private void controlDataGridActions_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
	{
		wizard1.NextEnabled = controlDataGridActions.FocusedItem is ImportAction;
	}

	/// <summary>A double-click on an action goes on as Next does.</summary>
	private void controlDataGridActions_DoubleClick(object sender, EventArgs e)
	{
		if (controlDataGridActions.FocusedItem is ImportAction)
			wizard1.Next();
	}

	/// <summary>The page's header names the chosen source, as the later pages do.</summary>
	private void wizardImportOrMigrationPage_ShowFromNext(object sender, EventArgs e)
	{
		setImportMigrationHeader();
	}

	#endregion

	#region Target accounts

	/// <summary>
	/// Fills the combo with the mail accounts whose default folders can take the import; the first
	/// one is selected.
	/// </summary>
	private void fillAccountsCombo(ComboBoxWithDataGrid combo)
	{
		var items = Program.AccountManager.AllAccounts
			.OfType<RenriVel.Accounts.IAccountWithFolder>()
			.Where(a => (a.AccountType & RenriVel.Accounts.AccountType.Mail) != 0)
			.Select(a => new UITargetAccount(a, a.Configuration.AccountName))
			.ToList();
		combo.DataGrid.SetDataSource(new BindableList<UITargetAccount>(items), null);
		if (items.Count > 0)
			combo.SelectedIndex = 0;
	}

	/// <summary>The account rules option is shown only when the source program holds rules.</summary>
	private void UpdateAccountRulesVisibility()
	{
		controlCheckBoxImportAccountRules.Visible = accountImporter is IImportRules importer && importer.HasRules();
	}

	#endregion

	#region Outlook data file (PST)

	private void wizardPstImportSelectSourcePage_ShowFromNext(object sender, EventArgs e)
	{
		text_PstImportSelectSource_PstFileLocation.Focus();
	}

	private void wizardPstImportSelectSourcePage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	private void wizardPstImportSelectSourcePage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = text_PstImportSelectSource_PstFileLocation.Text;
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			MessageBox.Show(this, Resources.UI.Forms.FileNotFound, icon: MessageBoxIcon.Warning);
			e.Cancel = true;
			return;
		}

		// Every item type is read; the folder page decides which folders are imported.
		folderImporter = new PstImporter(path, true, true, true, true, true, null, Program.AccountManager,
			new MessageBoxMessageService(this), Program.Settings, Program.MailFilterManager, null);
		accountImporter = null;
		e.Page = wizardImportPage;
	}

	#endregion

	#region Outlook rules file (RWZ)

	private void wizardRwzImportSelectSourcePage_ShowFromNext(object sender, EventArgs e)
	{
		text_RwzImportSelectSource_PstFileLocation.Focus();
	}

	private void wizardRwzImportSelectSourcePage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	/// <summary>The rules need no target folder; finishing imports them into the rules list.</summary>
	private void wizardRwzImportSelectSourcePage_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = text_RwzImportSelectSource_PstFileLocation.Text;
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			MessageBox.Show(this, Resources.UI.Forms.FileNotFound, icon: MessageBoxIcon.Warning);
			e.Cancel = true;
			return;
		}

		folderImporter = null;
		accountImporter = null;
		importerJob = new ImporterJob(UI_base.Import, new RwzImporter(path, Program.MailFilterManager, null), null);
	}

	#endregion
}
