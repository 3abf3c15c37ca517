using System.Collections.Generic;
using RenriVel.Import;
using RenriVel.Storage.Application;
using RenriVel.UI.Importers;

namespace RenriVel.UI.Forms;

/// <summary>
/// State of the import wizard between its pages: the importer chosen for the source, the accounts
/// found, the target folder and the job that runs the import.
/// </summary>
public partial class wizardImport
{
	/// <summary>Importer of a file or folder source (PST, data file, OLM, DBX...); null for account sources.</summary>
	private IImporterWithFolders folderImporter;

	/// <summary>Importer of the accounts of another program; null for file sources.</summary>
	private AccountImporter accountImporter;

	/// <summary>The accounts of <see cref="accountImporter"/> as the migration list shows them.</summary>
	private List<UIImportAccount> uiImportAccounts;

	/// <summary>The mail folder the user picked as the import target, or null for the default inbox.</summary>
	private Folder selectedMailFolder;

	/// <summary>Path of the new data file to import into, when the user chose to create one.</summary>
	private string newDataFilePath;

	/// <summary>Whether the source holds rules that can be imported too.</summary>
	private bool hasRules;

	/// <summary>Whether the settings are imported along with the accounts.</summary>
	private bool importSettings;

	/// <summary>The job built from the wizard's choices; it runs when the wizard finishes.</summary>
	private ImporterJob importerJob;

	/// <summary>Set while the folder tree's check states are changed from code.</summary>
	private bool changingCheckStates;

	// Full disk access page (macOS): polling of the access rights and the rows that show them.
	private System.Windows.Forms.Timer fullDiskAccessTimer;
	private System.Windows.Forms.ToolTip fullDiskAccessPathToolTip;
	private string fullDiskAccessStateSignature;
	private string fullDiskAccessPathsSignature;
	private readonly Dictionary<string, FullDiskAccessStatusRowControls> fullDiskAccessStatusRows = new Dictionary<string, FullDiskAccessStatusRowControls>();

	/// <summary>
	/// Image indexes of the folder tree; they follow the order defineTreeViewImages adds the
	/// images in (six folder images, then the account and data images).
	/// </summary>
	private enum CustomIcons
	{
		Folder = 0,
		Account = 6,
		Calendar = 7,
		Contacts = 8,
		Tasks = 9,
		Notes = 10,
	}
}
