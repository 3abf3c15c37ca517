using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Import;
using RenriVel.Import.Thunderbird;
using RenriVel.Import.MailApp;
using RenriVel.UI.Importers;
using RenriVel.UI.Wizard;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms;

/// <summary>
/// The first page (the list of sources and where each leads), the settings file page and the
/// review of the better configurations found for migrated accounts.
/// </summary>
public partial class wizardImport
{
	/// <summary>The migrated accounts for which a better configuration was found, in review order.</summary>
	private readonly List<BetterConfigurationImportAccount> importAccountBetterConfigurations = new List<BetterConfigurationImportAccount>();

	/// <summary>The account the review page shows.</summary>
	private BetterConfigurationImportAccount displayedBetterConfigurationForAccount;

	private BindableList<UIServiceItem> betterConfigurationServices;

	public wizardImport()
	{
		InitializeComponent();
	}

	#region First page

	/// <summary>
	/// Lists the programs that can be read on this system and the file formats; the first one is
	/// selected.
	/// </summary>
	private void Wizard1Load(object sender, EventArgs e)
	{
		var actions = new BindableList<ImportAction>();
		if (OperatingSystem.IsWindows())
			actions.Add(new ImportAction(ImportGroup.Application, ImportType.Outlook, "Microsoft Outlook"));
		// Their importers read the files (.dbx, .wab), which can be brought from another machine.
		actions.Add(new ImportAction(ImportGroup.Application, ImportType.OutlookExpress, "Outlook Express"));
		actions.Add(new ImportAction(ImportGroup.Application, ImportType.WindowsAddressBook, "Windows Address Book"));
		if (OperatingSystem.IsMacOS())
			actions.Add(new ImportAction(ImportGroup.Application, ImportType.MailApp, "Apple Mail"));
		actions.Add(new ImportAction(ImportGroup.Application, ImportType.Thunderbird, "Mozilla Thunderbird"));
		actions.Add(new ImportAction(ImportGroup.Application, ImportType.Postbox, "Postbox"));
		actions.Add(new ImportAction(ImportGroup.Application, ImportType.TheBat, "The Bat!"));
		actions.Add(new ImportAction(ImportGroup.Application, ImportType.GalleFen, "GalleFen"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.pst, "Outlook data file (.pst)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.olm, "Outlook for Mac data file (.olm)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.rwz, "Outlook rules (.rwz)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.emdf, "Data file (.emdf)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.EmlFolder, "E-mail messages (.eml)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.mbox, "Mailbox (mbox)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.iCalendar, "iCalendar (.ics)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.vCard, "vCard (.vcf)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.vNote, "vNote (.vnt)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.csv, "Contacts (.csv)"));
		actions.Add(new ImportAction(ImportGroup.File, ImportType.settings, "Settings (.xml)"));

		var column = new DataGridColumn(string.Empty, 100);
		column.SetBinding<ImportAction>(item => item.Label, null);
		controlDataGridActions.Columns.Clear();
		controlDataGridActions.Columns.Add(column);
		controlDataGridActions.SetDataSource(actions);
		controlDataGridActions.SetGroupBinding<ImportAction>(item => item.Group);
		controlDataGridActions.HandleGroupsAutomatically = true;
		controlDataGridActions.UseGroups = true;
		controlDataGridActions.SelectFirst();
	}

	/// <summary>
	/// A program leads to the choice between importing data and migrating accounts; a file format
	/// leads to its own page.
	/// </summary>
	private void WizardPage1CloseFromNext(object sender, PageEventArgs e)
	{
		if (controlDataGridActions.FocusedItem is not ImportAction action)
		{
			e.Cancel = true;
			return;
		}

		folderImporter = null;
		accountImporter = null;
		importerJob = null;

		switch (action.Type)
		{
			case ImportType.Outlook:
				accountImporter = new OutlookImporter();
				break;
			case ImportType.Thunderbird:
				accountImporter = ThunderbirdImporter.CreateThunderbird();
				break;
			case ImportType.Postbox:
				accountImporter = ThunderbirdImporter.CreatePostbox();
				break;
			case ImportType.MailApp:
				accountImporter = new MailAppImporter();
				break;
			case ImportType.GalleFen:
				// Its data is one database file, which the user picks.
				using (var dialog = new OpenFileDialog { Title = Resources.Importers.General.GalleFenSelectImportSource })
				{
					if (dialog.ShowDialog(this) != DialogResult.OK)
					{
						e.Cancel = true;
						return;
					}

					accountImporter = new RenriVel.Import.GalleFen.GalleFenImporter(dialog.FileName);
				}
				break;
			case ImportType.OutlookExpress:
				e.Page = wizardOutlookExpressPage1;
				return;
			case ImportType.WindowsAddressBook:
				e.Page = wizardWABPage1;
				return;
			case ImportType.TheBat:
				e.Page = wizardTheBatImportPage;
				return;
			case ImportType.EmlFolder:
				e.Page = wizardEmlImportPage;
				return;
			case ImportType.iCalendar:
				e.Page = wizardICSImportPage;
				return;
			case ImportType.vCard:
				e.Page = wizardVCFImportPage;
				return;
			case ImportType.vNote:
				e.Page = wizardICSNotePage;
				return;
			case ImportType.csv:
				e.Page = wizardCsvImportPage1;
				return;
			case ImportType.mbox:
				e.Page = wizardMboxImportPage;
				return;
			case ImportType.pst:
				e.Page = wizardPstImportSelectSourcePage;
				return;
			case ImportType.olm:
				e.Page = wizardOlmImportSelectSourcePage;
				return;
			case ImportType.rwz:
				e.Page = wizardRwzImportSelectSourcePage;
				return;
			case ImportType.emdf:
				e.Page = wizardEmdfImportSelectSourcePage;
				return;
			case ImportType.settings:
				e.Page = wizardSettingsSelectSourcePage;
				return;
		}

		e.Page = wizardImportOrMigrationPage;
	}

	#endregion

	#region Settings file

	/// <summary>The settings file is imported by this page itself, so no earlier job is left for finishing.</summary>
	private void wizardSettingsSelectSourcePage_ShowFromNext(object sender, EventArgs e)
	{
		importerJob = null;
	}

	private void wizardSettingsSelectSourcePage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	/// <summary>A missing file keeps the page; otherwise the settings are imported with a progress window.</summary>
	private void wizardSettingsSelectSourcePage_CloseFromNext(object sender, PageEventArgs e)
	{
		string path = text_SettingsImport_SelectFile.Text;
		if (!File.Exists(path))
		{
			MessageBox.Show(this, Resources.UI.Forms.FileNotFound, icon: MessageBoxIcon.Warning);
			e.Cancel = true;
			return;
		}

		var importer = new RenriVel.Importers.Settings.SettingsImporter { FileName = path };
		using var dialog = new formProgress(importer.Name, (owner, worker, args, cancellationToken) => importer.ImportDataWorker(owner, worker, args), true);
		dialog.ShowDialog(this);
	}

	#endregion

	#region Migration

	/// <summary>
	/// Builds the job that finishing the migration runs: each account checked is created here from
	/// its configuration and its data and search folders (and its rules, when chosen) are imported
	/// into it; the program's own settings come along when chosen.
	/// </summary>
	private void prepareMigrationJob()
	{
		importerJob = new ImporterJob(Resources.UI_base.Import);
		foreach (var uiAccount in uiImportAccounts.Where(a => a.Import))
		{
			var configuration = uiAccount.GetAccountConfiguration();
			if (configuration == null || Program.AccountManager.Add(configuration) is not RenriVel.Accounts.IAccountWithFolder account)
				continue;

			var target = new DesktopUIImportTarget(new ImportTargetAccount(account));
			foreach (var importer in uiAccount.GetCachedImporters().Concat(uiAccount.GetSearchImporters()))
				importerJob.Add(importer, target);
			if (controlCheckBoxImportAccountRules.Visible && controlCheckBoxImportAccountRules.Checked)
			{
				foreach (var importer in uiAccount.GetRulesImporters())
					importerJob.Add(importer, target);
			}
		}

		if (importSettings)
		{
			foreach (var importer in accountImporter.GetSettingsImporters())
				importerJob.Add(importer, null);
		}
	}

	#endregion

	#region Better configuration

	/// <summary>
	/// Shows the displayed account: the POP3/IMAP choice when it can change to IMAP, and the kinds
	/// of data the configuration found serves, checked as the account imports them.
	/// </summary>
	private void wizardAccountBetterConfiguration_ShowFromNext(object sender, EventArgs e)
	{
		var account = displayedBetterConfigurationForAccount;
		var uiAccount = uiImportAccounts.FirstOrDefault(a => a.ImportAccount == account);

		header_Services.Title = string.Format(Resources.UI.Forms.ImportFrom, account.AccountName);
		group_BetterConfiguration_PopImap.Visible = account.CanChangeFromPop3ToImap;
		radio_BetterConfiguration_Imap.Checked = account.ChangeFromPop3ToImap;
		radio_BetterConfiguration_Pop3.Checked = !account.ChangeFromPop3ToImap;

		betterConfigurationServices = new BindableList<UIServiceItem>();
		foreach (var type in new[] { RenriVel.Accounts.AccountType.Mail, RenriVel.Accounts.AccountType.Calendar, RenriVel.Accounts.AccountType.Contact, RenriVel.Accounts.AccountType.Chat })
		{
			if ((account.SupportedData & type) != 0)
				betterConfigurationServices.Add(new UIServiceItem(type) { Checked = uiAccount == null || (uiAccount.ImportData & type) != 0 });
		}

		if (dataGrid_BetterConfiguration_Services.Columns.Count == 0)
		{
			var col_Check = new DataGridColumn(string.Empty, 25);
			col_Check.SetBindingCheckBox<UIServiceItem>(item => item.Checked, null, (item, value) => item.Checked = object.Equals(value, true));
			col_Check.UseFixedWidth = true;
			col_Check.EditStyle = EditStyleType.OnClick;
			col_Check.EditMode = EditModeType.Editable;
			dataGrid_BetterConfiguration_Services.Columns.Add(col_Check);

			var col_Image = new DataGridColumn(string.Empty, 25);
			col_Image.UseFixedWidth = true;
			dataGrid_BetterConfiguration_Services.Columns.Add(col_Image);

			var col_Name = new DataGridColumn(string.Empty, 100);
			col_Name.SetBinding<UIServiceItem>(item => item.DisplayName, null);
			dataGrid_BetterConfiguration_Services.Columns.Add(col_Name);
		}
		dataGrid_BetterConfiguration_Services.SetDataSource(betterConfigurationServices);

		// The last account reviewed finishes the wizard.
		wizardAccountBetterConfiguration.IsFinishPage = importAccountBetterConfigurations.IndexOf(account) == importAccountBetterConfigurations.Count - 1;
	}

	/// <summary>Keeps the choices of the displayed account in it and in its import selection.</summary>
	private void applyBetterConfigurationChoices()
	{
		var account = displayedBetterConfigurationForAccount;
		account.ChangeFromPop3ToImap = radio_BetterConfiguration_Imap.Checked;

		var uiAccount = uiImportAccounts.FirstOrDefault(a => a.ImportAccount == account);
		if (uiAccount != null && betterConfigurationServices != null)
		{
			var listed = betterConfigurationServices.Aggregate(RenriVel.Accounts.AccountType.None, (data, service) => data | service.AccountType);
			var chosen = betterConfigurationServices.Where(s => s.Checked).Aggregate(RenriVel.Accounts.AccountType.None, (data, service) => data | service.AccountType);
			uiAccount.ImportData = chosen | (uiAccount.ImportData & ~listed);
		}
	}

	/// <summary>Next shows the following account for review.</summary>
	private void wizardAccountBetterConfiguration_CloseFromNext(object sender, PageEventArgs e)
	{
		applyBetterConfigurationChoices();

		int index = importAccountBetterConfigurations.IndexOf(displayedBetterConfigurationForAccount);
		if (index + 1 < importAccountBetterConfigurations.Count)
		{
			displayedBetterConfigurationForAccount = importAccountBetterConfigurations[index + 1];
			e.Page = wizardAccountBetterConfiguration;
		}
		else
		{
			prepareMigrationJob();
		}
	}

	/// <summary>Back shows the previous account, or the account list from the first one.</summary>
	private void wizardAccountBetterConfiguration_CloseFromBack(object sender, PageEventArgs e)
	{
		applyBetterConfigurationChoices();

		int index = importAccountBetterConfigurations.IndexOf(displayedBetterConfigurationForAccount);
		if (index > 0)
		{
			displayedBetterConfigurationForAccount = importAccountBetterConfigurations[index - 1];
			e.Page = wizardAccountBetterConfiguration;
		}
		else
		{
			e.Page = wizardMigrationPage;
		}
	}

	/// <summary>A click on a service's name turns it on or off, as its check box does.</summary>
	private void dataGrid_BetterConfiguration_CellClicked(object sender, DataGridCellClickedEventArgs e)
	{
		if (e.BoundObject is UIServiceItem service && e.Column != dataGrid_BetterConfiguration_Services.Columns[0])
		{
			service.Checked = !service.Checked;
			dataGrid_BetterConfiguration_Services.Invalidate();
		}
	}

	/// <summary>A double-click goes on as Next does.</summary>
	private void dataGrid_BetterConfiguration_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
	{
		wizard1.Next();
	}

	/// <summary>Space turns the selected services on or off.</summary>
	private void dataGrid_BetterConfiguration_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode != Keys.Space)
			return;

		foreach (var service in dataGrid_BetterConfiguration_Services.SelectedItems.OfType<UIServiceItem>())
			service.Checked = !service.Checked;

		dataGrid_BetterConfiguration_Services.Invalidate();
		e.Handled = true;
	}

	#endregion
}
