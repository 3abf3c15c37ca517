/*
 * Drives the import wizard's page handlers: each CloseFromNext or CloseFromBack handler picks the
 * following page by setting PageEventArgs.Page, and each ShowFromNext handler refreshes what its
 * page displays. Two routes share the form's state. A single source goes through folderImporter,
 * while an account-based source goes through accountImporter and the uiImportAccounts list. The
 * list is built when leaving the import-or-migration page, and the migration grid, the folder tree
 * and the job built on the select-folder page all read it afterwards. The folder tree mirrors
 * IImportFolder.Import flags. selectedMailFolder and newDataFilePath hold the user's target
 * choices, and hasRules controls the rules checkbox.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Import;
using RenriVel.Import.GalleFen;
using RenriVel.Storage.Application;
using RenriVel.Import.Pst;
using RenriVel.Import.DataFile;
using RenriVel.Import.OutlookMac;
using RenriVel.Resources;
using RenriVel.Resources.Importers;
using RenriVel.UI.Importers;
using RenriVel.UI.Wizard;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using RenriVel.Collections;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeNodeEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeEventArgs;
using Task = System.Threading.Tasks.Task;

namespace RenriVel.UI.Forms
{
	public partial class wizardImport : BorderlessBaseForm
	{
		/// <summary>
		/// Leaves the import-or-migration page. It sends the wizard to the grant-access page while
		/// folder authorization is still required, otherwise it builds uiImportAccounts and routes
		/// to the migration page or the import page.
		/// </summary>
		private void wizardImportOrMigrationPage_CloseFromNext(object sender, PageEventArgs e)
		{
			// The return comes before EnableFullDiskAccessTimer(false), so the access polling
			// keeps running while the user grants permission.
			if (IsAuthorizationRequiredToAccessFolder)
			{
				e.Page = wizardGrantFolderAccessPage;
				return;
			}

			//Stop granting access polling
			EnableFullDiskAccessTimer(false);

			try
			{
				// Enumerating the importer's accounts can throw for an unsupported GalleFen
				// schema. Building the list here lets the wizard show the warning and stay on this
				// page.
				uiImportAccounts = accountImporter.Accounts.Select(a => new UIImportAccount(a)).ToList();
			}
			catch (GalleFenUnsupportedSchemaException ex)
			{
				// Pointing Page back at the current page keeps the wizard here; because the
				// assignment threw, uiImportAccounts keeps whatever value it had before.
				e.Page = wizardImportOrMigrationPage;
				MessageBox.Show(this, ex.ToLocalizedMessage(), icon: MessageBoxIcon.Warning);
				return;
			}

			if (radio_ImportOrMigration_Migration.Checked)
			{
				// The columns are rebuilt every time the list is rebuilt, because which data-type
				// columns appear depends on what the current accounts contain.
				UpdateAccountRulesVisibility();

				defineMigrationDataGridColumns();

				controlDataGrid_Migration_Accounts.SetDataSource(new BindableList<UIImportAccount>(uiImportAccounts));

				// Use grouping only if there are duplicate names
				if(uiImportAccounts.GroupBy(a => a.ProfileName).Count() > 1)
				{
					// Sets binding for grouping
					controlDataGrid_Migration_Accounts.SetGroupBinding<UIImportAccount>(item => item.ProfileName);

					// Grouping will be handled automatically
					controlDataGrid_Migration_Accounts.HandleGroupsAutomatically = true;

					// Indicates that we are using groups
					controlDataGrid_Migration_Accounts.UseGroups = true;
				}
				else
				{
					// Reached when every account has the same ProfileName or the list is empty;
					// for example, profiles A, A, B form two groups and turn grouping on, while A,
					// A form one group and leave it off.
					controlDataGrid_Migration_Accounts.UseGroups = false;
				}

				e.Page = wizardMigrationPage;
			}
			else
			{
				e.Page = wizardImportPage;
			}
		}

		private void wizardImportOrMigrationPage_CloseFromBack(object sender, PageEventArgs e)
		{
			// Dropping both importers and the account list makes the next source chosen on the
			// initial page start from empty state instead of reusing the old source's accounts.
			e.Page = wizardImportInitial;

			folderImporter = null;
			accountImporter = null;
			uiImportAccounts = null;

			controlCheckBoxImportAccountRules.Visible = false;

			EnableFullDiskAccessTimer(false);
		}

		private void wizardMigrationPage_CloseFromBack(object sender, PageEventArgs e)
		{ e.Page = wizardImportOrMigrationPage;}

		/// <summary>
		/// Scans each account checked for import on a background task, awaited as a long operation,
		/// for a better configuration, then opens the better-configuration page or builds the
		/// migration job directly.
		/// </summary>
		private void wizardMigrationPage_CloseFromNext(object sender, PageEventArgs e)
		{
			// Cleared first so that going Back and Next again does not add the same account twice.
			importAccountBetterConfigurations.Clear();

			RenriVel.Program.LongOperationService.AwaitTaskAsLongOperation(Resources.UI.Controls_base.Account,
				Task.Run(
					async () =>
					{
						foreach (UIImportAccount uiImportAccount in uiImportAccounts)
						{
							// Only accounts that are checked for import should be scanned for migration
							if (!uiImportAccount.Import)
							{
								continue;
							}

							// An account already replaced on an earlier pass is reused as it is;
							// otherwise TryCreateAsync is tried, and a null result means no better
							// configuration exists.
							var betterConfigurationImportAccount = uiImportAccount.ImportAccount as
								BetterConfigurationImportAccount ?? await BetterConfigurationImportAccount.TryCreateAsync(uiImportAccount.ImportAccount);

							if (betterConfigurationImportAccount is null)
							{
								continue;
							}

							// A candidate is kept only if it can switch from POP3 to IMAP, uses
							// OAuth, or supports a non-empty data set different from the original;
							// for example, mail-only becoming mail plus calendar qualifies, while
							// an identical set with neither flag is skipped.
							if (!(
									betterConfigurationImportAccount.CanChangeFromPop3ToImap 
										|| (betterConfigurationImportAccount.SupportedData != AccountType.None
											&& betterConfigurationImportAccount.SupportedData != uiImportAccount.ImportAccount.SupportedData)
											|| betterConfigurationImportAccount.IsOAuth
									)
								)
							{
								continue;
							}

							importAccountBetterConfigurations.Add(betterConfigurationImportAccount);
							// Swapping the ImportAccount makes every later step, including the
							// migration job, use the better configuration for this account.
							uiImportAccount.ImportAccount = betterConfigurationImportAccount;
						}

						//signature must return true so the method can be passed to a Task-like function
						return true;
					}));

			// With nothing to review, this page becomes the finish page, so Next completes the
			// wizard here.
			wizardMigrationPage.IsFinishPage = importAccountBetterConfigurations.Count == 0;
			if (importAccountBetterConfigurations.Count > 0)
			{
				// The better-configuration page starts by showing the first candidate in the list.
				displayedBetterConfigurationForAccount = importAccountBetterConfigurations[0];

				// Settings are imported only when the checkbox is both visible and checked; a
				// hidden but checked box counts as false.
				importSettings = check_ImportSettings.Visible && check_ImportSettings.Checked;

				e.Page = wizardAccountBetterConfiguration;
			}
			else
			{
				importSettings = check_ImportSettings.Visible && check_ImportSettings.Checked;
				// No Page is set on this branch; the job is prepared at once because there is
				// nothing left to review.
				prepareMigrationJob();
			}
		}

		/// <summary>
		/// Back returns to the source-selection page that matches the type of folderImporter;
		/// account-based sources and any other importer go to the import-or-migration page.
		/// </summary>
		private void wizardImportPage_CloseFromBack(object sender, PageEventArgs e)
		{
			if (folderImporter is PstImporter)
			{
				// Back - Pst-Select Source Page
				e.Page = wizardPstImportSelectSourcePage; 
			}
			else if (folderImporter is DataFileImport)
			{
				// Back - EMDF-Select source page
				e.Page = wizardEmdfImportSelectSourcePage;
			}
			else if (folderImporter is OlmFileImporter)
			{
				// Back - OLM-Select source page
				e.Page = wizardOlmImportSelectSourcePage;
			}
			else if (folderImporter is RenriVel.Import.Dbx.Importer)
			{
				// Outlook Express
				e.Page = wizardOutlookExpressPage1;
			}
			else
			{
				// Back to default page
				e.Page = wizardImportOrMigrationPage;
			}
		}

		/// <summary>
		/// Sets the headers and loads the folder tree; an Outlook source that yields no tree nodes
		/// shows a warning and is sent back to the options page.
		/// </summary>
		private void wizardImportPage_ShowFromNext(object sender, EventArgs e)
		{
			setImportMigrationHeader();
			// Load the folders for the first time
			refreshFolders();

			if (accountImporter is OutlookImporter && treeView_Folders.Nodes.Count == 0)
			{
				MessageBox.Show(this, Resources.UI.Forms.ImportOutlookNoPSTDescription, Resources.UI.Forms.ImportOutlookNoPSTTitle,
					icon: MessageBoxIcon.Warning);

				// Go back to options page
				 Marshalling.SafeBeginInvokeNoCheck(this, () =>
				{
					wizard1.ActivatePage(wizardImportOrMigrationPage, activateInCurrentCall: true);
				});
			}
		}

		/// <summary>
		/// Builds importerJob for the target picked by the radio buttons. The folder route wraps
		/// folderImporter as one importer, while the account route adds every folder-capable cached
		/// importer of the checked accounts. Either way the next page is wizardImportPage.
		/// </summary>
		private void wizardSelectFolderPage_CloseFromNext(object sender, PageEventArgs e)
		{
			if (folderImporter != null)
			{
				if (radio_WindowsMailSelectFolder_SpecificFolder.Checked)
				{
					// With no folder picked, the target falls back to the first Local Folders
					// subfolder whose Type includes the Mail flag, the same folder whose name
					// setWindowsMailFolderName shows.
					importerJob = new ImporterJob(UI_base.Import, (Importer) folderImporter,
						new DesktopUIImportTarget(new ImportTargetFolder(selectedMailFolder ?? RenriVel.Program.AccountManager.LocalFolders.Subfolders.FirstOrDefault(x => x.Type.HasFlag(FolderType.Mail)))));
				}
				else if (radio_WindowsMailSelectFolder_DefaultFolders.Checked)
				{
					importerJob = new ImporterJob(UI_base.Import, (Importer) folderImporter,
						new DesktopUIImportTarget(new ImportTargetAccount(((UITargetAccount) combo_WindowsMailSelectFolder_Account.SelectedItem).Account)));
				}
				else if (radio_WindowsMailSelectFolder_NewDataFile.Checked)
				{
					var dataAccount = UIUtils.MountDataFile(text_WindowsMailSelectFolder_NewDataFile.Text, true);

					// When mounting fails, no job is created here, and importerJob keeps any value
					// from an earlier pass.
					if (dataAccount != null)
					{
						importerJob = new ImporterJob(UI_base.Import, (Importer) folderImporter,
							new DesktopUIImportTarget(new ImportTargetAccount(dataAccount)));
					}
				}
			}
			else if (accountImporter != null && uiImportAccounts != null)
			{
				// The folders checked in the accounts' trees go to the target chosen the same three ways.
				IImportTarget target = null;
				if (radio_WindowsMailSelectFolder_SpecificFolder.Checked)
					target = new ImportTargetFolder(selectedMailFolder ?? RenriVel.Program.AccountManager.LocalFolders.Subfolders.FirstOrDefault(x => x.Type.HasFlag(FolderType.Mail)));
				else if (radio_WindowsMailSelectFolder_DefaultFolders.Checked)
					target = new ImportTargetAccount(((UITargetAccount) combo_WindowsMailSelectFolder_Account.SelectedItem).Account);
				else if (radio_WindowsMailSelectFolder_NewDataFile.Checked && UIUtils.MountDataFile(text_WindowsMailSelectFolder_NewDataFile.Text, true) is { } dataAccount)
					target = new ImportTargetAccount(dataAccount);

				// target stays null when no radio is checked or the data file cannot be mounted;
				// importerJob is then left as it was.
				if (target != null)
				{
					importerJob = new ImporterJob(UI_base.Import);
					// Each importer receives its own DesktopUIImportTarget around the same target;
					// two checked accounts with one folder importer each give a job with two
					// entries, and rules-only importers are skipped.
					foreach (var importer in uiImportAccounts.Where(a => a.Import).SelectMany(a => a.GetCachedImporters()).Where(i => i is IImporterWithFolders))
						importerJob.Add(importer, new DesktopUIImportTarget(target));
				}
			}

			e.Page = wizardImportPage;
		}

		/// <summary>
		/// hasRules is reset because refreshFolders only ever sets it to true on the account route,
		/// so a stale true would otherwise survive into the next source.
		/// </summary>
		private void wizardSelectFolderPage_CloseFromBack(object sender, PageEventArgs e)
		{
			e.Page = wizardImportPage;
			hasRules = false;
			controlCheckBoxImportRules.Visible = false;
		}

		private void wizardSelectFolderPage_ShowFromNext(object sender, EventArgs e)
		{
			setImportMigrationHeader();
			setWindowsMailFolderName();
			setEmdfFileName();

			fillAccountsCombo(combo_WindowsMailSelectFolder_Account);

			// The rules checkbox is shown and pre-checked only when refreshFolders found rules to
			// import.
			controlCheckBoxImportRules.Visible = hasRules;
			controlCheckBoxImportRules.Checked = hasRules;

			// The new-data-file option appears only when the focused action is a PST import and
			// the brand has the DataAccounts feature.
			radio_WindowsMailSelectFolder_NewDataFile.Visible = label_WindowsMailSelectFolder_NewDataFile.Visible =
				tableLayout_WindowsMailSelectFolder_NewDataFile.Visible = ((ImportAction) controlDataGridActions.FocusedItem)?.Type == ImportType.pst &&
				BrandingUtils.Features.HasFlag(ApplicationFeatures.DataAccounts);
		}

		private void controlCheckBoxImportRules_CheckedChanged(object sender, EventArgs e)
		{
			// Only the single-source route is updated here; importers on the account route are not
			// touched by this checkbox.
			if (folderImporter is IImportRules importer)
			{
				importer.ImportRules = controlCheckBoxImportRules.Checked;
			}
		}

		private void TreeView_Folders_NodeCheckedChanged(object sender, TreeNodeEventArgs e)
		{
			// Setting subnode Checked inside checkRecurrently may raise this event again; the flag
			// makes those nested calls do nothing, so the subtree is walked once, from the node
			// the user clicked.
			if (!changingCheckStates)
			{
				changingCheckStates = true;

				checkRecurrently(e.Node);

				((IImportFolder) e.Node.Tag).Import = e.Node.Checked;
				// The flag is reset only on normal completion; an exception from the cast above
				// would leave it set and ignore later clicks.
				changingCheckStates = false;
			}
		}

		/// <summary>
		/// Copies the node's checked state depth-first to every descendant, both to the tree node
		/// and to its IImportFolder.Import flag; parents are not updated when a child changes.
		/// </summary>
		private void checkRecurrently(TreeNode node)
		{
			foreach (TreeNode subNode in node.Nodes)
			{
				subNode.Checked = node.Checked;
				((IImportFolder) subNode.Tag).Import = node.Checked;
				checkRecurrently(subNode);
			}
		}

		/// <summary>
		/// In the first phase, run under a long-operation form, it calls GetFolders for every
		/// source and works out hasRules. In the second phase it rebuilds the tree from the roots
		/// that GetFolders returns again.
		/// </summary>
		private void refreshFolders()
		{
			try
			{
				// This improves import performance by caching the folders already fetched while moving from page to page
				FormLongOperation.InitOperation(Resources.UI.Forms.ImportLoadFolders, () =>
					{
						if (accountImporter != null)
						{
							// Only accounts checked for import are loaded, the same filter the
							// tree-building loop below uses.
							foreach (UIImportAccount account in uiImportAccounts.Where(a => a.Import))
							{
								foreach (IImporterWithFolders importer in account.GetCachedImporters().OfType<IImporterWithFolders>())
								{
									importer.GetFolders();
								}

								if (account.GetRulesImporters().Any())
								{
									// On this route hasRules can only become true; one account
									// with rules importers is enough.
									hasRules = true;
								}
							}
						}
						else if (folderImporter != null)
						{
							folderImporter.GetFolders();

							if (folderImporter is IImportRules importer)
							{
								// On the single-source route the flag is assigned outright from
								// the importer.
								hasRules = importer.HasRules();
							}

						}
					});
			}
			catch (TargetInvocationException exexc) when (exexc.InnerException is ImportException)
			{
				// Only an ImportException wrapped in a TargetInvocationException is handled here;
				// any other exception from the operation propagates to the caller.
				var importException = (ImportException) exexc.InnerException;

				MessageBox.Show(this, importException.Message, Resources.UI.Forms.ErrorTitle, icon: MessageBoxIcon.Warning);

				treeView_Folders.BeginUpdate();
				// The tree is emptied so no folders from an earlier source remain after a failed
				// load.
				treeView_Folders.Nodes.Clear();
				treeView_Folders.EndUpdate();
				return;
			}

			// BeginUpdate and EndUpdate bracket the clear and refill so the tree redraws once.
			treeView_Folders.BeginUpdate();
			treeView_Folders.Nodes.Clear();

			if (accountImporter != null)
			{
				foreach (UIImportAccount account in uiImportAccounts.Where(a => a.Import))
				{
					foreach (IImporterWithFolders importer in account.GetCachedImporters().OfType<IImporterWithFolders>())
					{
						IImportFolder directory = importer.GetFolders();

						if (directory != null)
						{
							// Every folder importer of an account gets its own root labelled with
							// the account name, so an account with two such importers shows two
							// roots with the same label.
							var node = new TreeNode(account.AccountName)
							{
								Tag = directory, ImageIndex = (int)CustomIcons.Account, SelectedImageIndex = (int)CustomIcons.Account, Checked = directory.Import
							};

							addImportSubfolders(node, directory);

							treeView_Folders.Nodes.Add(node);
							node.Expand();
						}
					}
				}
			}
			else if (folderImporter != null)
			{
				IImportFolder directory = folderImporter.GetFolders();

				if (directory != null)
				{
					// A single source gets one root named after its top folder; unlike account
					// roots, it is not expanded.
					var node = new TreeNode(directory.DisplayName)
					{
						Tag = directory, ImageIndex = (int) CustomIcons.Folder,
						SelectedImageIndex = (int) CustomIcons.Folder, Checked = directory.Import
					};

					addImportSubfolders(node, directory);

					treeView_Folders.Nodes.Add(node);
				}
			}

			treeView_Folders.EndUpdate();
		}

		/// <summary>
		/// Recursively mirrors the import folder hierarchy into tree nodes, carrying each folder's
		/// Import flag into Checked and keeping the folder in Tag for the check handlers.
		/// </summary>
		private void addImportSubfolders(TreeNode node, IImportFolder directory)
		{
			foreach (IImportFolder subdir in directory.GetSubfolders())
			{
				// Mail and any other type not listed keep image index 0, the first folder image
				// that defineTreeViewImages adds.
				int iconIndex = 0;

				switch (subdir.FolderType)
				{
					case FolderType.Contact:
						iconIndex = (int)CustomIcons.Contacts;
						break;

					case FolderType.Event:
						iconIndex = (int)CustomIcons.Calendar;
						break;

					case FolderType.Task:
						iconIndex = (int)CustomIcons.Tasks;
						break;

					case FolderType.Note:
						iconIndex = (int)CustomIcons.Notes;
						break;
				}

				var subnode = new TreeNode(subdir.DisplayName) {Tag = subdir, ImageIndex = iconIndex, SelectedImageIndex = iconIndex, Checked = subdir.Import};

				addImportSubfolders(subnode, subdir);

				node.Nodes.Add(subnode);
			}
		}

		/// <summary>
		/// Rebuilds the migration grid's columns: an editable checkbox column, the account name,
		/// and one image column for each data type (messages, calendars, contacts) that at least
		/// one account imports. If no account imports calendars, for example, the calendar column
		/// is left out.
		/// </summary>
		private void defineMigrationDataGridColumns()
		{
			if (uiImportAccounts == null)
			{
				// Without accounts there is nothing to bind, so the existing columns are left
				// untouched.
				return;
			}
			controlDataGrid_Migration_Accounts.BeginUpdate();
			controlDataGrid_Migration_Accounts.Columns.Clear();

			var col_Import = new DataGridColumn(string.Empty, 25);

			// The setter stores true only when the value equals a boxed true; null or false both
			// clear Import.
			col_Import.SetBindingCheckBox<UIImportAccount>(item => item.Import, null, (item, value) => item.Import = object.Equals(value, true));

			col_Import.UseFixedWidth = true;
			col_Import.HorizontalAlign = col_Import.ContentHorizontalAlign = HorizontalAlignment.Center;
			col_Import.ContentVerticalAlign = VerticalAlignment.Center;
			col_Import.EditStyle = EditStyleType.OnClick;
			col_Import.EditMode = EditModeType.Editable;
			col_Import.ShowHeaderCheckBox = true;

			controlDataGrid_Migration_Accounts.Columns.Add(col_Import);

			var col_Name = new DataGridColumn(Importers_base.AccountName, 90);
			col_Name.SetBinding<UIImportAccount>(item => item.AccountName, null);

			controlDataGrid_Migration_Accounts.Columns.Add(col_Name);

			// The icon variants follow the grid's background brightness, so the glyphs stay
			// visible on a dark theme.
			bool isDarkTheme = controlDataGrid_Migration_Accounts.BackColor.IsDarkColor();

			var imageSize = ScaleUtils.Scale(this, new Size(16, 16));

			//messages
			{
				if (uiImportAccounts.Any(a => a.ImportMails))
				{
					Image icon = MultiResImageResources.Read.GetSuitableImageForSize(imageSize, isDarkTheme).EnsureNotNull();

					// The header gets its own Bitmap copy of the icon, while the cells are bound
					// to the original image.
					var col_Mails = new DataGridColumn(Resources.UI.Forms.Messages, 25)
					{
						Image = new Bitmap(icon), DisplayMode = DataGridColumn.DisplayModeType.ImageOnly
					};

					col_Mails.SetBindingImage<UIImportAccount>(item => item.ImportMails, icon);

					col_Mails.UseFixedWidth = true;
					col_Mails.HorizontalAlign = col_Mails.ContentHorizontalAlign = HorizontalAlignment.Center;
					col_Mails.ContentVerticalAlign = VerticalAlignment.Center;
					col_Mails.EditStyle = EditStyleType.OnClick;
					col_Mails.EditMode = EditModeType.Editable;

					controlDataGrid_Migration_Accounts.Columns.Add(col_Mails);
				}
			}

			//calendars
			{
				if (uiImportAccounts.Any(a => a.ImportCalendars))
				{
					Image icon = MultiResImageResources.Month.GetSuitableImageForSize(imageSize, isDarkTheme).EnsureNotNull();

					var col_Calendar = new DataGridColumn(Resources.UI.Forms.Calendar, 25)
					{
						Image = new Bitmap(icon), DisplayMode = DataGridColumn.DisplayModeType.ImageOnly
					};

					col_Calendar.SetBindingImage<UIImportAccount>(item => item.ImportCalendars, icon);

					col_Calendar.UseFixedWidth = true;
					col_Calendar.HorizontalAlign = col_Calendar.ContentHorizontalAlign = HorizontalAlignment.Center;
					col_Calendar.ContentVerticalAlign = VerticalAlignment.Center;
					col_Calendar.EditStyle = EditStyleType.OnClick;
					col_Calendar.EditMode = EditModeType.Editable;

					controlDataGrid_Migration_Accounts.Columns.Add(col_Calendar);
				}
			}

			//contacts
			{
				if (uiImportAccounts.Any(a => a.ImportContacts))
				{
					Image icon = MultiResImageResources.UserOutline.GetSuitableImageForSize(imageSize, isDarkTheme).EnsureNotNull();

					var col_Contacts = new DataGridColumn(Resources.UI.Forms.Contacts, 25)
					{
						Image = new Bitmap(icon), DisplayMode = DataGridColumn.DisplayModeType.ImageOnly
					};

					col_Contacts.SetBindingImage<UIImportAccount>(item => item.ImportContacts, icon);

					col_Contacts.UseFixedWidth = true;
					col_Contacts.HorizontalAlign = col_Contacts.ContentHorizontalAlign = HorizontalAlignment.Center;
					col_Contacts.ContentVerticalAlign = VerticalAlignment.Center;
					col_Contacts.EditStyle = EditStyleType.OnClick;
					col_Contacts.EditMode = EditModeType.Editable;

					controlDataGrid_Migration_Accounts.Columns.Add(col_Contacts);
				}
			}

			controlDataGrid_Migration_Accounts.EndUpdate();
		}

		/// <summary>
		/// Fills the tree's image list in a fixed order, so the icon indices used when nodes are
		/// built match each image's position. There are six folder-slot images first, with the
		/// trash image fifth, then five further images starting at index 6.
		/// </summary>
		private void defineTreeViewImages()
		{
			//Trick to assure that the indexes match with the adding order
			var imageSize = ScaleUtils.Scale(this, new Size(16, 16));
			var folderImage = MultiResImageResources.Folder.GetSuitableImageForSize(imageSize, false).EnsureNotNull();

			var customFolderImages = new[]
			{
				folderImage, folderImage, folderImage, folderImage,
				MultiResImageResources.Trash.GetSuitableImageForSize(imageSize, false).EnsureNotNull(), folderImage
			};

			var customAccountImages = new[]
			{
				MultiResImageResources.UserOutline.GetSuitableImageForSize(imageSize, false).EnsureNotNull(),
				
				MultiResImageResources.Day.GetSuitableImageForSize(imageSize, false).EnsureNotNull(),
				MultiResImageResources.DistributionList.GetSuitableImageForSize(imageSize, false).EnsureNotNull(),
				MultiResImageResources.Task.GetSuitableImageForSize(imageSize, false).EnsureNotNull(),
				MultiResImageResources.Note.GetSuitableImageForSize(imageSize, false).EnsureNotNull()
			};

			//Clear the current images.
			treeView_Folders.ImageList.Images.Clear();

			// The list is cleared just before, so that the first added image lands at index 0.
			treeView_Folders.ImageList.Images.AddRange(customFolderImages);
			treeView_Folders.ImageList.Images.AddRange(customAccountImages);
		}

		/// <summary>
		/// Opens the folder picker with the folder types to expand. These are Mail plus every type
		/// among the checked direct subfolders of the single source; for example, checked Contact
		/// and Event folders give Mail, Contact and Event together.
		/// </summary>
		private void button_WindowsMailSelectFolder_SelectFolder_Click(object sender, EventArgs e)
		{
			FolderType expandType = FolderType.Mail;

			if (folderImporter != null)
			{
				IImportFolder directory = folderImporter.GetFolders();

				if (directory != null)
				{
					foreach (FolderType type in directory.GetSubfolders().Where(f => f.Import).Select(f => f.FolderType).Distinct())
					{
						expandType |= type;
					}
				}
			}

			using (var form = new formSelectFolder(selectedMailFolder, expandType))
			{
				var result = form.ShowDialog(this);

				if (result == DialogResult.OK)
				{
					// Cancelling the dialog keeps the previous selection.
					selectedMailFolder = form.SelectedFolder;

					setWindowsMailFolderName();
				}
			}
		}

		/// <summary>
		/// Lets the user choose where the new data file is saved, seeding the dialog from the path
		/// currently in the text box.
		/// </summary>
		private void button_WindowsMailSelectFolder_NewDataFile_Click(object sender, EventArgs e)
		{
			using (var dialog = new SaveFileDialog())
			{
				dialog.DefaultExt = "emdf";
				dialog.Filter = string.Format("{0} (*.emdf)|*.emdf", (object) string.Format(DataFile.BrandDataFile, BrandingUtils.BrandName));
				dialog.RestoreDirectory = true;

				dialog.InitialDirectory = Path.GetDirectoryName(text_WindowsMailSelectFolder_NewDataFile.Text);
				dialog.FileName = Path.GetFileName(text_WindowsMailSelectFolder_NewDataFile.Text);

				var result = dialog.ShowDialog(this);

				if (result == DialogResult.OK)
				{
					// Storing the path in newDataFilePath makes setEmdfFileName keep it instead of
					// deriving a name from the PST location.
					newDataFilePath = dialog.FileName;
					setEmdfFileName();
				}
			}
		}

		private void setImportMigrationHeader()
		{
			// The focused action's label titles all four page headers.
			ImportAction action = (ImportAction) controlDataGridActions.FocusedItem;

			string result = string.Format(Resources.UI.Forms.ImportFrom, action.Label);

			header_WindowsMail_SelectFolder.Title = header_ImportPage.Title = header_MigrationPage.Title = header_ImportOrMigrationPage.Title = result;
		}

		private void setWindowsMailFolderName()
		{
			// Handle when no folder has been selected
			
			if (selectedMailFolder != null)
			{
				// An explicit selection wins over the default folder.
				text_WindowsMailSelectFolder_SpecificFolder.Text = selectedMailFolder.DisplayName;
			}
			else
			{
				// Shows the same fallback folder that wizardSelectFolderPage_CloseFromNext
				// targets, or an empty text when no mail folder exists.
				text_WindowsMailSelectFolder_SpecificFolder.Text =
					(RenriVel.Program
						.AccountManager.LocalFolders.Subfolders.FirstOrDefault(x => x.Type.HasFlag(FolderType.Mail)))?.DisplayName ?? string.Empty;
			}
		}
		
		// Fill default path with the same name as PST
		private void setEmdfFileName()
		{
			// Once the user has picked a path in the save dialog, that path always wins.
			if (newDataFilePath != null)
			{
				text_WindowsMailSelectFolder_NewDataFile.Text = newDataFilePath;
			}
			else
			{
				// The default is derived from the PST path: C:\mail\archive.pst gives
				// C:\mail\archive.emdf, and an empty PST path gives just .emdf, because the
				// directory part becomes an empty string.
				text_WindowsMailSelectFolder_NewDataFile.Text = Path.Combine((text_PstImportSelectSource_PstFileLocation.Text.Length == 0 ? null : Path.GetDirectoryName(text_PstImportSelectSource_PstFileLocation.Text)) ?? string.Empty, Path.GetFileNameWithoutExtension(text_PstImportSelectSource_PstFileLocation.Text) + ".emdf");
			}
		}
	}
}
