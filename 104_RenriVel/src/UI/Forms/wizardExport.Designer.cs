using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Wizard;

namespace RenriVel.UI.Forms
{
	partial class wizardExport
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Wizard.Wizard wizard1;
		private WizardPage wizardSelectExport;
		private GroupBoxEx group_1_Description;
		private LabelEx label_1_Description;
		private LabelEx label_1_ChooseAction;
		private WizardPage wizardEMLExportSelectFolders;

		private WizardPage wizardEMLExportSelectDirectory;
		private ControlButton button_3_Browse;
		private ControlTextBox text_3_DestinationDir;
		private LabelEx label_3_SelectDestination;
		private controlMailFolders controlFolders1;
		private Header header_ExportData_Header;
		private Header header_ExportData_Header2;
		private TableLayoutPanelEx tableLayoutPanel1;
		private ControlDataGrid controlDataGrid_1_Actions;
		private WizardPage wizardVCFExportSelectDirectory;
		private LabelEx label_vcf_SelectDestinationDir;
		private ControlTextBox text_vcf_DestinationDir;
		private ControlButton button_vcf_BrowseDir;
		private Header header1;
		private WizardPage wizardVCFExportSelectFolders;
		private controlContactFolders controlContactFolders1;
		private Header header2;
		private TableLayoutPanelEx tableLayoutPanel3;
		private ControlRadioButton radio_vcf_ExportAsSingleFile;
		private LabelEx label_vcf_SelectDestinationFile;
		private ControlRadioButton radio_vcf_ExportSeparately;
		private ControlTextBox text_vcf_DestinationFile;
		private ControlButton button_vcf_BrowseFile;
		private WizardPage wizardTasksExportSelectFolders;
		private Header header3;
		private controlTaskFolders controlTaskFolders1;
		private WizardPage wizardTasksExportSelectDirectory;
		private TableLayoutPanelEx tableLayoutPanel2;
		private ControlRadioButton radio_tasks_ExportAsSingleFile;
		private LabelEx label_tasks_SelectDestinationFile;
		private LabelEx label_tasks_SelectDestinationDir;
		private ControlRadioButton radio_tasks_ExportSeparately;
		private ControlTextBox text_tasks_DestinationFile;
		private ControlButton button_tasks_BrowseFile;
		private ControlButton button_tasks_BrowseDir;
		private ControlTextBox text_tasks_DestinationDir;
		private Header header4;
		private WizardPage wizardEventsExportSelectFolders;
		private controlEventFolders controlEventFolders1;
		private Header header5;
		private WizardPage wizardEventsExportSelectDirectory;
		private TableLayoutPanelEx tableLayoutPanel4;
		private ControlRadioButton radio_events_ExportAsSingleFile;
		private LabelEx label_events_SelectDestinationFile;
		private LabelEx label_events_SelectDestinationDir;
		private ControlRadioButton radio_events_ExportSeparately;
		private ControlTextBox text_events_DestinationFile;
		private ControlButton button_events_BrowseFile;
		private ControlButton button_events_BrowseDir;
		private ControlTextBox text_events_DestinationDir;
		private Header header6;
		private WizardPage wizardSettingsExportSelectFile;
		private ControlButton button_settings_BrowseFile;
		private ControlTextBox text_settings_DestinationFile;
		private LabelEx label_settings_DestinationFile;
		private TableLayoutPanelEx tableLayoutPanel6;
		private LabelEx label_settings_SelectExportContent;
		private ControlCheckBox check_settings_ExportIncludePassword;
		private ControlCheckBox check_settings_ExportRules;
		private ControlCheckBox check_settings_ExportQuickActions;
		private ControlCheckBox check_settings_ExportAccounts;
		private ControlCheckBox check_settings_ExportSignatures;
		private ControlCheckBox check_settings_ExportTemplates;
		private ControlCheckBox check_settings_ExportQuickTexts;
		private ControlCheckBox check_settings_ExportSearchFolders;
		private ControlCheckBox check_settings_ExportShortcuts;
		private ControlCheckBox check_settings_ExportSettings;
		private Header header_settings_ExportHeader;
		private ControlCheckBox check_eml_CheckAll;
		private TableLayoutPanelEx tableLayoutPanel5;
		private TableLayoutPanelEx tableLayoutPanel7;
		private TableLayoutPanelEx tableLayoutPanel8;
		private ControlCheckBox check_settings_ExportTags;
		private WizardPage wizardNotesExportSelectFolders;
		private Header headerWizardNotesExportSelectFolders;
		private controlNoteFolders controlNoteFolders1;
		private WizardPage wizardNotesExportSelectDirectory;
		private TableLayoutPanelEx tableLayoutPanelNotesExport;
		private Header headerNotesExportSelectDirectory;
		private ControlRadioButton radio_notes_ExportAsSingleFile;
		private LabelEx label_notes_SelectDestinationFile;
		private LabelEx label_notes_SelectDestinationDir;
		private ControlRadioButton radio_notes_ExportSeparately;
		private ControlTextBox text_notes_DestinationFile;
		private ControlButton button_notes_BrowseFile;
		private ControlButton button_notes_BrowseDir;
		private ControlTextBox text_notes_DestinationDir;
		private TableLayoutPanelEx tableLayoutPanelEx1;
		private TableLayoutPanelEx tableLayoutPanelEx2;
		private TableLayoutPanelEx tableLayoutPanelEx3;
		private TableLayoutPanelEx tableLayoutPanelEx4;
		private ControlCheckBox check_Notes_CheckAll;
		private ControlCheckBox check_Event_CheckAll;
		private ControlCheckBox check_Task_CheckAll;
		private ControlCheckBox check_Vcf_CheckAll;
		private WizardPage wizardEmdfExportSelectDirectory;
		private Header header_ExportData_Emdf;
		private TableLayoutPanelEx tableLayoutPanelEmdf;
		private LabelEx label_emdf_SelectDestination;
		private ControlTextBox text_emdf_DestinationFile;
		private ControlButton button_emdf_Browse;
		private ControlCheckBox check_settings_ExportCertificates;
		private ControlCheckBox check_settings_ExportPrivateKeys;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (this.components != null))
			{
				this.components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardExport));
			this.wizard1 = new RenriVel.UI.Wizard.Wizard();
			this.wizardSelectExport = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanel7 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_1_ChooseAction = new RenriVel.Common.UI.Controls.LabelEx();
			this.controlDataGrid_1_Actions = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
			this.group_1_Description = new RenriVel.Common.UI.Controls.GroupBoxEx();
			this.tableLayoutPanel5 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_1_Description = new RenriVel.Common.UI.Controls.LabelEx();
			this.wizardSettingsExportSelectFile = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanel6 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_settings_SelectExportContent = new RenriVel.Common.UI.Controls.LabelEx();
			this.check_settings_ExportSettings = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportRules = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportQuickActions = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportAccounts = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportIncludePassword = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportTags = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportCertificates = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportPrivateKeys = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportSignatures = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportTemplates = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportQuickTexts = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportSearchFolders = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_settings_ExportShortcuts = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.label_settings_DestinationFile = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_settings_DestinationFile = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_settings_BrowseFile = new RenriVel.Common.UI.Controls.ControlButton();
			this.header_settings_ExportHeader = new RenriVel.UI.Wizard.Header();
			this.wizardNotesExportSelectFolders = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.controlNoteFolders1 = new RenriVel.UI.Controls.Folders.controlNoteFolders();
			this.check_Notes_CheckAll = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.headerWizardNotesExportSelectFolders = new RenriVel.UI.Wizard.Header();
			this.wizardEventsExportSelectFolders = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanelEx2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.controlEventFolders1 = new RenriVel.UI.Controls.Folders.controlEventFolders();
			this.check_Event_CheckAll = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.header5 = new RenriVel.UI.Wizard.Header();
			this.wizardTasksExportSelectFolders = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanelEx3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.controlTaskFolders1 = new RenriVel.UI.Controls.Folders.controlTaskFolders();
			this.check_Task_CheckAll = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.header3 = new RenriVel.UI.Wizard.Header();
			this.wizardVCFExportSelectFolders = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanelEx4 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.controlContactFolders1 = new RenriVel.UI.Controls.Folders.controlContactFolders();
			this.check_Vcf_CheckAll = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.header2 = new RenriVel.UI.Wizard.Header();
			this.wizardEMLExportSelectFolders = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanel8 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.controlFolders1 = new RenriVel.UI.Controls.Folders.controlMailFolders();
			this.check_eml_CheckAll = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.header_ExportData_Header = new RenriVel.UI.Wizard.Header();
			this.wizardEventsExportSelectDirectory = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanel4 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.radio_events_ExportAsSingleFile = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.label_events_SelectDestinationFile = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_events_DestinationFile = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_events_BrowseFile = new RenriVel.Common.UI.Controls.ControlButton();
			this.radio_events_ExportSeparately = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.label_events_SelectDestinationDir = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_events_DestinationDir = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_events_BrowseDir = new RenriVel.Common.UI.Controls.ControlButton();
			this.header6 = new RenriVel.UI.Wizard.Header();
			this.wizardTasksExportSelectDirectory = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.radio_tasks_ExportAsSingleFile = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.label_tasks_SelectDestinationFile = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_tasks_DestinationFile = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_tasks_BrowseFile = new RenriVel.Common.UI.Controls.ControlButton();
			this.radio_tasks_ExportSeparately = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.label_tasks_SelectDestinationDir = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_tasks_DestinationDir = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_tasks_BrowseDir = new RenriVel.Common.UI.Controls.ControlButton();
			this.header4 = new RenriVel.UI.Wizard.Header();
			this.wizardVCFExportSelectDirectory = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanel3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.radio_vcf_ExportAsSingleFile = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.label_vcf_SelectDestinationFile = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_vcf_DestinationFile = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_vcf_BrowseFile = new RenriVel.Common.UI.Controls.ControlButton();
			this.radio_vcf_ExportSeparately = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.label_vcf_SelectDestinationDir = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_vcf_DestinationDir = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_vcf_BrowseDir = new RenriVel.Common.UI.Controls.ControlButton();
			this.header1 = new RenriVel.UI.Wizard.Header();
			this.wizardEMLExportSelectDirectory = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_3_SelectDestination = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_3_DestinationDir = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_3_Browse = new RenriVel.Common.UI.Controls.ControlButton();
			this.header_ExportData_Header2 = new RenriVel.UI.Wizard.Header();
			this.wizardEmdfExportSelectDirectory = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanelEmdf = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_emdf_SelectDestination = new RenriVel.Common.UI.Controls.LabelEx();
			this.text_emdf_DestinationFile = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_emdf_Browse = new RenriVel.Common.UI.Controls.ControlButton();
			this.header_ExportData_Emdf = new RenriVel.UI.Wizard.Header();
			this.wizardNotesExportSelectDirectory = new RenriVel.UI.Wizard.WizardPage();
			this.tableLayoutPanelNotesExport = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.radio_notes_ExportAsSingleFile = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.label_notes_SelectDestinationFile = new RenriVel.Common.UI.Controls.LabelEx();
			this.label_notes_SelectDestinationDir = new RenriVel.Common.UI.Controls.LabelEx();
			this.radio_notes_ExportSeparately = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.text_notes_DestinationFile = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_notes_BrowseFile = new RenriVel.Common.UI.Controls.ControlButton();
			this.button_notes_BrowseDir = new RenriVel.Common.UI.Controls.ControlButton();
			this.text_notes_DestinationDir = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.headerNotesExportSelectDirectory = new RenriVel.UI.Wizard.Header();
			this.wizard1.SuspendLayout();
			this.wizardSelectExport.SuspendLayout();
			this.tableLayoutPanel7.SuspendLayout();
			this.group_1_Description.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			this.wizardSettingsExportSelectFile.SuspendLayout();
			this.tableLayoutPanel6.SuspendLayout();
			this.wizardNotesExportSelectFolders.SuspendLayout();
			this.tableLayoutPanelEx1.SuspendLayout();
			this.wizardEventsExportSelectFolders.SuspendLayout();
			this.tableLayoutPanelEx2.SuspendLayout();
			this.wizardTasksExportSelectFolders.SuspendLayout();
			this.tableLayoutPanelEx3.SuspendLayout();
			this.wizardVCFExportSelectFolders.SuspendLayout();
			this.tableLayoutPanelEx4.SuspendLayout();
			this.wizardEMLExportSelectFolders.SuspendLayout();
			this.tableLayoutPanel8.SuspendLayout();
			this.wizardEventsExportSelectDirectory.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.wizardTasksExportSelectDirectory.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.wizardVCFExportSelectDirectory.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.wizardEMLExportSelectDirectory.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.wizardEmdfExportSelectDirectory.SuspendLayout();
			this.tableLayoutPanelEmdf.SuspendLayout();
			this.wizardNotesExportSelectDirectory.SuspendLayout();
			this.tableLayoutPanelNotesExport.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// wizard1
			// 
			this.wizard1.Controls.Add(this.wizardSelectExport);
			this.wizard1.Controls.Add(this.wizardSettingsExportSelectFile);
			this.wizard1.Controls.Add(this.wizardNotesExportSelectFolders);
			this.wizard1.Controls.Add(this.wizardEventsExportSelectFolders);
			this.wizard1.Controls.Add(this.wizardTasksExportSelectFolders);
			this.wizard1.Controls.Add(this.wizardVCFExportSelectFolders);
			this.wizard1.Controls.Add(this.wizardEMLExportSelectFolders);
			this.wizard1.Controls.Add(this.wizardEventsExportSelectDirectory);
			this.wizard1.Controls.Add(this.wizardTasksExportSelectDirectory);
			this.wizard1.Controls.Add(this.wizardVCFExportSelectDirectory);
			this.wizard1.Controls.Add(this.wizardEMLExportSelectDirectory);
			this.wizard1.Controls.Add(this.wizardEmdfExportSelectDirectory);
			this.wizard1.Controls.Add(this.wizardNotesExportSelectDirectory);
			resources.ApplyResources(this.wizard1, "wizard1");
			this.wizard1.Name = "wizard1";
			this.wizard1.Pages.AddRange(new RenriVel.UI.Wizard.WizardPage[] {
            this.wizardSelectExport,
            this.wizardEMLExportSelectFolders,
            this.wizardEMLExportSelectDirectory,
            this.wizardEmdfExportSelectDirectory,
            this.wizardVCFExportSelectFolders,
            this.wizardVCFExportSelectDirectory,
            this.wizardTasksExportSelectFolders,
            this.wizardTasksExportSelectDirectory,
            this.wizardEventsExportSelectFolders,
            this.wizardEventsExportSelectDirectory,
            this.wizardSettingsExportSelectFile,
            this.wizardNotesExportSelectFolders,
            this.wizardNotesExportSelectDirectory});
			this.wizard1.CloseFromFinish += new System.ComponentModel.CancelEventHandler(this.wizard1_CloseFromFinish);
			this.wizard1.Load += new System.EventHandler(this.wizard1_Load);
			// 
			// wizardSelectExport
			// 
			this.wizardSelectExport.Controls.Add(this.tableLayoutPanel7);
			resources.ApplyResources(this.wizardSelectExport, "wizardSelectExport");
			this.wizardSelectExport.Name = "wizardSelectExport";
			this.wizardSelectExport.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardSelectExport_CloseFromNext);
			// 
			// tableLayoutPanel7
			// 
			resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
			this.tableLayoutPanel7.Controls.Add(this.label_1_ChooseAction, 0, 0);
			this.tableLayoutPanel7.Controls.Add(this.controlDataGrid_1_Actions, 0, 1);
			this.tableLayoutPanel7.Controls.Add(this.group_1_Description, 0, 2);
			this.tableLayoutPanel7.Name = "tableLayoutPanel7";
			// 
			// label_1_ChooseAction
			// 
			resources.ApplyResources(this.label_1_ChooseAction, "label_1_ChooseAction");
			this.label_1_ChooseAction.Name = "label_1_ChooseAction";
			// 
			// controlDataGrid_1_Actions
			// 
			this.controlDataGrid_1_Actions.AutomaticallyResizeColumnsToFit = true;
			this.controlDataGrid_1_Actions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.controlDataGrid_1_Actions, "controlDataGrid_1_Actions");
			this.controlDataGrid_1_Actions.FullRowSelect = true;
			this.controlDataGrid_1_Actions.Name = "controlDataGrid_1_Actions";
			this.controlDataGrid_1_Actions.NoItemsImage = null;
			this.controlDataGrid_1_Actions.ShowColumnHeader = false;
			this.controlDataGrid_1_Actions.FocusedIndexChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridFocusedIndexChangedEventArgs>(this.controlDataGrid_1_Actions_FocusedIndexChanged);
			this.controlDataGrid_1_Actions.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGrid_1_Actions_CellDoubleClicked);
			// 
			// group_1_Description
			// 
			resources.ApplyResources(this.group_1_Description, "group_1_Description");
			this.group_1_Description.Controls.Add(this.tableLayoutPanel5);
			this.group_1_Description.Name = "group_1_Description";
			this.group_1_Description.TabStop = false;
			// 
			// tableLayoutPanel5
			// 
			resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
			this.tableLayoutPanel5.Controls.Add(this.label_1_Description, 0, 0);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			// 
			// label_1_Description
			// 
			resources.ApplyResources(this.label_1_Description, "label_1_Description");
			this.label_1_Description.Name = "label_1_Description";
			// 
			// wizardSettingsExportSelectFile
			// 
			this.wizardSettingsExportSelectFile.Controls.Add(this.tableLayoutPanel6);
			this.wizardSettingsExportSelectFile.Controls.Add(this.header_settings_ExportHeader);
			resources.ApplyResources(this.wizardSettingsExportSelectFile, "wizardSettingsExportSelectFile");
			this.wizardSettingsExportSelectFile.IsFinishPage = true;
			this.wizardSettingsExportSelectFile.Name = "wizardSettingsExportSelectFile";
			this.wizardSettingsExportSelectFile.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardSettingsExportSelectFile_CloseFromBack);
			this.wizardSettingsExportSelectFile.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardSettingsExportSelectFile_CloseFromNext);
			// 
			// tableLayoutPanel6
			// 
			resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
			this.tableLayoutPanel6.Controls.Add(this.label_settings_SelectExportContent, 0, 0);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportSettings, 0, 1);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportRules, 0, 2);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportQuickActions, 0, 3);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportAccounts, 0, 4);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportIncludePassword, 0, 5);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportTags, 0, 6);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportCertificates, 0, 7);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportPrivateKeys, 0, 8);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportSignatures, 0, 9);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportTemplates, 0, 10);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportQuickTexts, 0, 11);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportSearchFolders, 0, 12);
			this.tableLayoutPanel6.Controls.Add(this.check_settings_ExportShortcuts, 0, 13);
			this.tableLayoutPanel6.Controls.Add(this.label_settings_DestinationFile, 0, 14);
			this.tableLayoutPanel6.Controls.Add(this.text_settings_DestinationFile, 0, 15);
			this.tableLayoutPanel6.Controls.Add(this.button_settings_BrowseFile, 1, 15);
			this.tableLayoutPanel6.Name = "tableLayoutPanel6";
			// 
			// label_settings_SelectExportContent
			// 
			resources.ApplyResources(this.label_settings_SelectExportContent, "label_settings_SelectExportContent");
			this.label_settings_SelectExportContent.Name = "label_settings_SelectExportContent";
			// 
			// check_settings_ExportSettings
			// 
			this.check_settings_ExportSettings.Checked = true;
			this.check_settings_ExportSettings.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.check_settings_ExportSettings, "check_settings_ExportSettings");
			this.check_settings_ExportSettings.Name = "check_settings_ExportSettings";
			// 
			// check_settings_ExportRules
			// 
			resources.ApplyResources(this.check_settings_ExportRules, "check_settings_ExportRules");
			this.check_settings_ExportRules.Name = "check_settings_ExportRules";
			// 
			// check_settings_ExportQuickActions
			// 
			resources.ApplyResources(this.check_settings_ExportQuickActions, "check_settings_ExportQuickActions");
			this.check_settings_ExportQuickActions.Name = "check_settings_ExportQuickActions";
			// 
			// check_settings_ExportAccounts
			// 
			this.check_settings_ExportAccounts.Checked = true;
			this.check_settings_ExportAccounts.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.check_settings_ExportAccounts, "check_settings_ExportAccounts");
			this.check_settings_ExportAccounts.Name = "check_settings_ExportAccounts";
			this.check_settings_ExportAccounts.CheckedChanged += new System.EventHandler(this.check_settings_ExportAccounts_CheckedChanged);
			// 
			// check_settings_ExportIncludePassword
			// 
			resources.ApplyResources(this.check_settings_ExportIncludePassword, "check_settings_ExportIncludePassword");
			this.check_settings_ExportIncludePassword.Name = "check_settings_ExportIncludePassword";
			// 
			// check_settings_ExportTags
			// 
			resources.ApplyResources(this.check_settings_ExportTags, "check_settings_ExportTags");
			this.check_settings_ExportTags.Name = "check_settings_ExportTags";
			// 
			// check_settings_ExportCertificates
			// 
			resources.ApplyResources(this.check_settings_ExportCertificates, "check_settings_ExportCertificates");
			this.check_settings_ExportCertificates.Name = "check_settings_ExportCertificates";
			this.check_settings_ExportCertificates.CheckedChanged += new System.EventHandler(this.check_settings_ExportCertificates_CheckedChanged);
			// 
			// check_settings_ExportPrivateKeys
			// 
			resources.ApplyResources(this.check_settings_ExportPrivateKeys, "check_settings_ExportPrivateKeys");
			this.check_settings_ExportPrivateKeys.Name = "check_settings_ExportPrivateKeys";
			// 
			// check_settings_ExportSignatures
			// 
			this.check_settings_ExportSignatures.Checked = true;
			this.check_settings_ExportSignatures.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.check_settings_ExportSignatures, "check_settings_ExportSignatures");
			this.check_settings_ExportSignatures.Name = "check_settings_ExportSignatures";
			// 
			// check_settings_ExportTemplates
			// 
			this.check_settings_ExportTemplates.Checked = true;
			this.check_settings_ExportTemplates.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.check_settings_ExportTemplates, "check_settings_ExportTemplates");
			this.check_settings_ExportTemplates.Name = "check_settings_ExportTemplates";
			// 
			// check_settings_ExportQuickTexts
			// 
			this.check_settings_ExportQuickTexts.Checked = true;
			this.check_settings_ExportQuickTexts.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.check_settings_ExportQuickTexts, "check_settings_ExportQuickTexts");
			this.check_settings_ExportQuickTexts.Name = "check_settings_ExportQuickTexts";
			// 
			// check_settings_ExportSearchFolders
			// 
			this.check_settings_ExportSearchFolders.Checked = true;
			this.check_settings_ExportSearchFolders.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.check_settings_ExportSearchFolders, "check_settings_ExportSearchFolders");
			this.check_settings_ExportSearchFolders.Name = "check_settings_ExportSearchFolders";
			// 
			// check_settings_ExportShortcuts
			// 
			this.check_settings_ExportShortcuts.Checked = true;
			this.check_settings_ExportShortcuts.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.check_settings_ExportShortcuts, "check_settings_ExportShortcuts");
			this.check_settings_ExportShortcuts.Name = "check_settings_ExportShortcuts";
			// 
			// label_settings_DestinationFile
			// 
			resources.ApplyResources(this.label_settings_DestinationFile, "label_settings_DestinationFile");
			this.label_settings_DestinationFile.Name = "label_settings_DestinationFile";
			// 
			// text_settings_DestinationFile
			// 
			resources.ApplyResources(this.text_settings_DestinationFile, "text_settings_DestinationFile");
			this.text_settings_DestinationFile.Name = "text_settings_DestinationFile";
			this.text_settings_DestinationFile.ReadOnly = true;
			// 
			// button_settings_BrowseFile
			// 
			resources.ApplyResources(this.button_settings_BrowseFile, "button_settings_BrowseFile");
			this.button_settings_BrowseFile.Name = "button_settings_BrowseFile";
			this.button_settings_BrowseFile.Click += new System.EventHandler(this.button_settings_BrowseFile_Click);
			// 
			// header_settings_ExportHeader
			// 
			resources.ApplyResources(this.header_settings_ExportHeader, "header_settings_ExportHeader");
			this.header_settings_ExportHeader.CausesValidation = false;
			this.header_settings_ExportHeader.Name = "header_settings_ExportHeader";
			// 
			// wizardNotesExportSelectFolders
			// 
			this.wizardNotesExportSelectFolders.Controls.Add(this.tableLayoutPanelEx1);
			this.wizardNotesExportSelectFolders.Controls.Add(this.headerWizardNotesExportSelectFolders);
			resources.ApplyResources(this.wizardNotesExportSelectFolders, "wizardNotesExportSelectFolders");
			this.wizardNotesExportSelectFolders.Name = "wizardNotesExportSelectFolders";
			this.wizardNotesExportSelectFolders.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardNotesExportSelectFolders_CloseFromBack);
			this.wizardNotesExportSelectFolders.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardNotesExportSelectFolders_CloseFromNext);
			// 
			// tableLayoutPanelEx1
			// 
			resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
			this.tableLayoutPanelEx1.Controls.Add(this.controlNoteFolders1, 0, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.check_Notes_CheckAll, 0, 1);
			this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			// 
			// controlNoteFolders1
			// 
			resources.ApplyResources(this.controlNoteFolders1, "controlNoteFolders1");
			this.controlNoteFolders1.AllowDragDrop = true;
			this.controlNoteFolders1.AllowRoundedCorners = true;
			this.controlNoteFolders1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.controlNoteFolders1.CategoryTypes = RenriVel.Storage.Application.ItemType.Note;
			this.controlNoteFolders1.CheckSubfolders = true;
			this.controlNoteFolders1.DefaultFolderType = RenriVel.Storage.Application.FolderType.Note;
			this.controlNoteFolders1.FilterFolderType = true;
			this.controlNoteFolders1.HideSelection = false;
			this.controlNoteFolders1.Name = "controlNoteFolders1";
			this.controlNoteFolders1.NodeInfoboxRightMargin = 0;
			this.controlNoteFolders1.PhysicalFoldersOnly = false;
			this.controlNoteFolders1.SearchFolderItemType = RenriVel.Storage.Application.ItemType.Note;
			this.controlNoteFolders1.SelectableAccountFolders = false;
			this.controlNoteFolders1.SelectedFolderAlwaysChecked = false;
			this.controlNoteFolders1.ShouldHideNonSpecialFoldersByDefault = false;
			this.controlNoteFolders1.ShowArchive = false;
			this.controlNoteFolders1.ShowCheckboxes = true;
			this.controlNoteFolders1.ShowContextMenu = false;
			this.controlNoteFolders1.ShowInAutomationControlView = false;
			this.controlNoteFolders1.ShowReadonlyFolders = true;
			this.controlNoteFolders1.ShowTrashInLocalAccounts = false;
			this.controlNoteFolders1.UseCommonSettingsForFoldersVisibility = false;
			// 
			// check_Notes_CheckAll
			// 
			resources.ApplyResources(this.check_Notes_CheckAll, "check_Notes_CheckAll");
			this.check_Notes_CheckAll.Name = "check_Notes_CheckAll";
			this.check_Notes_CheckAll.CheckedChanged += new System.EventHandler(this.check_Notes_CheckAll_CheckedChanged);
			// 
			// headerWizardNotesExportSelectFolders
			// 
			resources.ApplyResources(this.headerWizardNotesExportSelectFolders, "headerWizardNotesExportSelectFolders");
			this.headerWizardNotesExportSelectFolders.CausesValidation = false;
			this.headerWizardNotesExportSelectFolders.Name = "headerWizardNotesExportSelectFolders";
			// 
			// wizardEventsExportSelectFolders
			// 
			this.wizardEventsExportSelectFolders.Controls.Add(this.tableLayoutPanelEx2);
			this.wizardEventsExportSelectFolders.Controls.Add(this.header5);
			resources.ApplyResources(this.wizardEventsExportSelectFolders, "wizardEventsExportSelectFolders");
			this.wizardEventsExportSelectFolders.Name = "wizardEventsExportSelectFolders";
			this.wizardEventsExportSelectFolders.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEventsExportSelectFolders_CloseFromBack);
			this.wizardEventsExportSelectFolders.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEventsExportSelectFolders_CloseFromNext);
			// 
			// tableLayoutPanelEx2
			// 
			resources.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
			this.tableLayoutPanelEx2.Controls.Add(this.controlEventFolders1, 0, 0);
			this.tableLayoutPanelEx2.Controls.Add(this.check_Event_CheckAll, 0, 1);
			this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
			// 
			// controlEventFolders1
			// 
			this.controlEventFolders1.AllowDragDrop = true;
			this.controlEventFolders1.AllowRoundedCorners = true;
			this.controlEventFolders1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.controlEventFolders1.CheckSubfolders = true;
			this.controlEventFolders1.DefaultFolderType = RenriVel.Storage.Application.FolderType.Event;
			resources.ApplyResources(this.controlEventFolders1, "controlEventFolders1");
			this.controlEventFolders1.FilterFolderType = true;
			this.controlEventFolders1.HideSelection = false;
			this.controlEventFolders1.Name = "controlEventFolders1";
			this.controlEventFolders1.NodeInfoboxRightMargin = 0;
			this.controlEventFolders1.PhysicalFoldersOnly = false;
			this.controlEventFolders1.SearchFolderItemType = RenriVel.Storage.Application.ItemType.Event;
			this.controlEventFolders1.SelectedFolderAlwaysChecked = false;
			this.controlEventFolders1.ShouldHideNonSpecialFoldersByDefault = false;
			this.controlEventFolders1.ShowArchive = false;
			this.controlEventFolders1.ShowCheckboxes = true;
			this.controlEventFolders1.ShowContextMenu = false;
			this.controlEventFolders1.ShowInAutomationControlView = false;
			this.controlEventFolders1.ShowReadonlyFolders = true;
			this.controlEventFolders1.ShowTrashInLocalAccounts = false;
			// 
			// check_Event_CheckAll
			// 
			resources.ApplyResources(this.check_Event_CheckAll, "check_Event_CheckAll");
			this.check_Event_CheckAll.Name = "check_Event_CheckAll";
			this.check_Event_CheckAll.CheckedChanged += new System.EventHandler(this.check_Event_CheckAll_CheckedChanged);
			// 
			// header5
			// 
			resources.ApplyResources(this.header5, "header5");
			this.header5.CausesValidation = false;
			this.header5.Name = "header5";
			// 
			// wizardTasksExportSelectFolders
			// 
			this.wizardTasksExportSelectFolders.Controls.Add(this.tableLayoutPanelEx3);
			this.wizardTasksExportSelectFolders.Controls.Add(this.header3);
			resources.ApplyResources(this.wizardTasksExportSelectFolders, "wizardTasksExportSelectFolders");
			this.wizardTasksExportSelectFolders.Name = "wizardTasksExportSelectFolders";
			this.wizardTasksExportSelectFolders.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardTasksExportSelectFolders_CloseFromBack);
			this.wizardTasksExportSelectFolders.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardTasksExportSelectFolders_CloseFromNext);
			// 
			// tableLayoutPanelEx3
			// 
			resources.ApplyResources(this.tableLayoutPanelEx3, "tableLayoutPanelEx3");
			this.tableLayoutPanelEx3.Controls.Add(this.controlTaskFolders1, 0, 0);
			this.tableLayoutPanelEx3.Controls.Add(this.check_Task_CheckAll, 0, 1);
			this.tableLayoutPanelEx3.Name = "tableLayoutPanelEx3";
			// 
			// controlTaskFolders1
			// 
			this.controlTaskFolders1.AllowDragDrop = true;
			this.controlTaskFolders1.AllowRoundedCorners = true;
			this.controlTaskFolders1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.controlTaskFolders1.CheckSubfolders = true;
			this.controlTaskFolders1.DefaultFolderType = RenriVel.Storage.Application.FolderType.Task;
			resources.ApplyResources(this.controlTaskFolders1, "controlTaskFolders1");
			this.controlTaskFolders1.FilterFolderType = true;
			this.controlTaskFolders1.HideSelection = false;
			this.controlTaskFolders1.Name = "controlTaskFolders1";
			this.controlTaskFolders1.NodeInfoboxRightMargin = 0;
			this.controlTaskFolders1.PhysicalFoldersOnly = false;
			this.controlTaskFolders1.SearchFolderItemType = RenriVel.Storage.Application.ItemType.Task;
			this.controlTaskFolders1.SelectableAccountFolders = false;
			this.controlTaskFolders1.SelectedFolderAlwaysChecked = false;
			this.controlTaskFolders1.ShouldHideNonSpecialFoldersByDefault = false;
			this.controlTaskFolders1.ShowArchive = false;
			this.controlTaskFolders1.ShowCheckboxes = true;
			this.controlTaskFolders1.ShowContextMenu = false;
			this.controlTaskFolders1.ShowInAutomationControlView = false;
			this.controlTaskFolders1.ShowReadonlyFolders = true;
			this.controlTaskFolders1.ShowTrashInLocalAccounts = false;
			// 
			// check_Task_CheckAll
			// 
			resources.ApplyResources(this.check_Task_CheckAll, "check_Task_CheckAll");
			this.check_Task_CheckAll.Name = "check_Task_CheckAll";
			this.check_Task_CheckAll.CheckedChanged += new System.EventHandler(this.check_Task_CheckAll_CheckedChanged);
			// 
			// header3
			// 
			resources.ApplyResources(this.header3, "header3");
			this.header3.CausesValidation = false;
			this.header3.Name = "header3";
			// 
			// wizardVCFExportSelectFolders
			// 
			this.wizardVCFExportSelectFolders.Controls.Add(this.tableLayoutPanelEx4);
			this.wizardVCFExportSelectFolders.Controls.Add(this.header2);
			resources.ApplyResources(this.wizardVCFExportSelectFolders, "wizardVCFExportSelectFolders");
			this.wizardVCFExportSelectFolders.Name = "wizardVCFExportSelectFolders";
			this.wizardVCFExportSelectFolders.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardVCFExportSelectFolders_CloseFromBack);
			this.wizardVCFExportSelectFolders.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardVCFExportSelectFolders_CloseFromNext);
			// 
			// tableLayoutPanelEx4
			// 
			resources.ApplyResources(this.tableLayoutPanelEx4, "tableLayoutPanelEx4");
			this.tableLayoutPanelEx4.Controls.Add(this.controlContactFolders1, 0, 0);
			this.tableLayoutPanelEx4.Controls.Add(this.check_Vcf_CheckAll, 0, 1);
			this.tableLayoutPanelEx4.Name = "tableLayoutPanelEx4";
			// 
			// controlContactFolders1
			// 
			this.controlContactFolders1.AllowDragDrop = true;
			this.controlContactFolders1.AllowRoundedCorners = true;
			this.controlContactFolders1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.controlContactFolders1.CheckSubfolders = true;
			this.controlContactFolders1.DefaultFolderType = RenriVel.Storage.Application.FolderType.Contact;
			resources.ApplyResources(this.controlContactFolders1, "controlContactFolders1");
			this.controlContactFolders1.FilterFolderType = true;
			this.controlContactFolders1.HideSelection = false;
			this.controlContactFolders1.Name = "controlContactFolders1";
			this.controlContactFolders1.NodeInfoboxRightMargin = 0;
			this.controlContactFolders1.PhysicalFoldersOnly = false;
			this.controlContactFolders1.SearchFolderItemType = RenriVel.Storage.Application.ItemType.Contact;
			this.controlContactFolders1.SelectableAccountFolders = false;
			this.controlContactFolders1.SelectedFolderAlwaysChecked = false;
			this.controlContactFolders1.ShouldHideNonSpecialFoldersByDefault = false;
			this.controlContactFolders1.ShowAllItemFolders = false;
			this.controlContactFolders1.ShowArchive = false;
			this.controlContactFolders1.ShowCheckboxes = true;
			this.controlContactFolders1.ShowContextMenu = false;
			this.controlContactFolders1.ShowInAutomationControlView = false;
			this.controlContactFolders1.ShowReadonlyFolders = true;
			this.controlContactFolders1.ShowTrashInLocalAccounts = false;
			// 
			// check_Vcf_CheckAll
			// 
			resources.ApplyResources(this.check_Vcf_CheckAll, "check_Vcf_CheckAll");
			this.check_Vcf_CheckAll.Name = "check_Vcf_CheckAll";
			this.check_Vcf_CheckAll.CheckedChanged += new System.EventHandler(this.check_Vcf_CheckAll_CheckedChanged);
			// 
			// header2
			// 
			resources.ApplyResources(this.header2, "header2");
			this.header2.CausesValidation = false;
			this.header2.Name = "header2";
			// 
			// wizardEMLExportSelectFolders
			// 
			this.wizardEMLExportSelectFolders.Controls.Add(this.tableLayoutPanel8);
			this.wizardEMLExportSelectFolders.Controls.Add(this.header_ExportData_Header);
			resources.ApplyResources(this.wizardEMLExportSelectFolders, "wizardEMLExportSelectFolders");
			this.wizardEMLExportSelectFolders.Name = "wizardEMLExportSelectFolders";
			this.wizardEMLExportSelectFolders.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEMLExportSelectFolders_CloseFromBack);
			this.wizardEMLExportSelectFolders.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEMLExportSelectFolders_CloseFromNext);
			// 
			// tableLayoutPanel8
			// 
			resources.ApplyResources(this.tableLayoutPanel8, "tableLayoutPanel8");
			this.tableLayoutPanel8.Controls.Add(this.controlFolders1, 0, 0);
			this.tableLayoutPanel8.Controls.Add(this.check_eml_CheckAll, 0, 1);
			this.tableLayoutPanel8.Name = "tableLayoutPanel8";
			// 
			// controlFolders1
			// 
			this.controlFolders1.AllowDragDrop = true;
			this.controlFolders1.AllowRoundedCorners = true;
			this.controlFolders1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.controlFolders1.CheckSubfolders = true;
			this.controlFolders1.DefaultFolderType = RenriVel.Storage.Application.FolderType.Mail;
			resources.ApplyResources(this.controlFolders1, "controlFolders1");
			this.controlFolders1.FilterFolderType = true;
			this.controlFolders1.HideSelection = false;
			this.controlFolders1.Name = "controlFolders1";
			this.controlFolders1.NodeInfoboxRightMargin = 0;
			this.controlFolders1.PhysicalFoldersOnly = false;
			this.controlFolders1.SearchFolderItemType = RenriVel.Storage.Application.ItemType.Mail;
			this.controlFolders1.SelectedFolderAlwaysChecked = false;
			this.controlFolders1.ShouldHideNonSpecialFoldersByDefault = true;
			this.controlFolders1.ShowArchive = true;
			this.controlFolders1.ShowCheckboxes = true;
			this.controlFolders1.ShowContextMenu = false;
			this.controlFolders1.ShowInAutomationControlView = false;
			this.controlFolders1.ShowReadonlyFolders = true;
			this.controlFolders1.ShowRecent = false;
			this.controlFolders1.SmartNodesUnchecking = false;
			this.controlFolders1.UseConversations = true;
			// 
			// check_eml_CheckAll
			// 
			resources.ApplyResources(this.check_eml_CheckAll, "check_eml_CheckAll");
			this.check_eml_CheckAll.Name = "check_eml_CheckAll";
			this.check_eml_CheckAll.CheckedChanged += new System.EventHandler(this.check_eml_CheckAll_CheckedChanged);
			// 
			// header_ExportData_Header
			// 
			resources.ApplyResources(this.header_ExportData_Header, "header_ExportData_Header");
			this.header_ExportData_Header.CausesValidation = false;
			this.header_ExportData_Header.Name = "header_ExportData_Header";
			// 
			// wizardEventsExportSelectDirectory
			// 
			this.wizardEventsExportSelectDirectory.Controls.Add(this.tableLayoutPanel4);
			this.wizardEventsExportSelectDirectory.Controls.Add(this.header6);
			resources.ApplyResources(this.wizardEventsExportSelectDirectory, "wizardEventsExportSelectDirectory");
			this.wizardEventsExportSelectDirectory.IsFinishPage = true;
			this.wizardEventsExportSelectDirectory.Name = "wizardEventsExportSelectDirectory";
			this.wizardEventsExportSelectDirectory.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEventsExportSelectDirectory_CloseFromBack);
			this.wizardEventsExportSelectDirectory.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEventsExportSelectDirectory_CloseFromNext);
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.radio_events_ExportAsSingleFile, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.label_events_SelectDestinationFile, 1, 1);
			this.tableLayoutPanel4.Controls.Add(this.text_events_DestinationFile, 1, 2);
			this.tableLayoutPanel4.Controls.Add(this.button_events_BrowseFile, 2, 2);
			this.tableLayoutPanel4.Controls.Add(this.radio_events_ExportSeparately, 1, 3);
			this.tableLayoutPanel4.Controls.Add(this.label_events_SelectDestinationDir, 1, 5);
			this.tableLayoutPanel4.Controls.Add(this.text_events_DestinationDir, 1, 6);
			this.tableLayoutPanel4.Controls.Add(this.button_events_BrowseDir, 2, 6);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// radio_events_ExportAsSingleFile
			// 
			this.radio_events_ExportAsSingleFile.Checked = true;
			this.tableLayoutPanel4.SetColumnSpan(this.radio_events_ExportAsSingleFile, 3);
			resources.ApplyResources(this.radio_events_ExportAsSingleFile, "radio_events_ExportAsSingleFile");
			this.radio_events_ExportAsSingleFile.Name = "radio_events_ExportAsSingleFile";
			// 
			// label_events_SelectDestinationFile
			// 
			resources.ApplyResources(this.label_events_SelectDestinationFile, "label_events_SelectDestinationFile");
			this.label_events_SelectDestinationFile.Name = "label_events_SelectDestinationFile";
			// 
			// text_events_DestinationFile
			// 
			resources.ApplyResources(this.text_events_DestinationFile, "text_events_DestinationFile");
			this.text_events_DestinationFile.Name = "text_events_DestinationFile";
			// 
			// button_events_BrowseFile
			// 
			resources.ApplyResources(this.button_events_BrowseFile, "button_events_BrowseFile");
			this.button_events_BrowseFile.Name = "button_events_BrowseFile";
			this.button_events_BrowseFile.Click += new System.EventHandler(this.button_events_BrowseFile_Click);
			// 
			// radio_events_ExportSeparately
			// 
			this.tableLayoutPanel4.SetColumnSpan(this.radio_events_ExportSeparately, 3);
			resources.ApplyResources(this.radio_events_ExportSeparately, "radio_events_ExportSeparately");
			this.radio_events_ExportSeparately.Name = "radio_events_ExportSeparately";
			// 
			// label_events_SelectDestinationDir
			// 
			resources.ApplyResources(this.label_events_SelectDestinationDir, "label_events_SelectDestinationDir");
			this.label_events_SelectDestinationDir.Name = "label_events_SelectDestinationDir";
			// 
			// text_events_DestinationDir
			// 
			resources.ApplyResources(this.text_events_DestinationDir, "text_events_DestinationDir");
			this.text_events_DestinationDir.Name = "text_events_DestinationDir";
			// 
			// button_events_BrowseDir
			// 
			resources.ApplyResources(this.button_events_BrowseDir, "button_events_BrowseDir");
			this.button_events_BrowseDir.Name = "button_events_BrowseDir";
			this.button_events_BrowseDir.Click += new System.EventHandler(this.button_events_BrowseDir_Click);
			// 
			// header6
			// 
			resources.ApplyResources(this.header6, "header6");
			this.header6.CausesValidation = false;
			this.header6.Name = "header6";
			// 
			// wizardTasksExportSelectDirectory
			// 
			this.wizardTasksExportSelectDirectory.Controls.Add(this.tableLayoutPanel2);
			this.wizardTasksExportSelectDirectory.Controls.Add(this.header4);
			resources.ApplyResources(this.wizardTasksExportSelectDirectory, "wizardTasksExportSelectDirectory");
			this.wizardTasksExportSelectDirectory.IsFinishPage = true;
			this.wizardTasksExportSelectDirectory.Name = "wizardTasksExportSelectDirectory";
			this.wizardTasksExportSelectDirectory.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardTasksExportSelectDirectory_CloseFromBack);
			this.wizardTasksExportSelectDirectory.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardTasksExportSelectDirectory_CloseFromNext);
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.radio_tasks_ExportAsSingleFile, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.label_tasks_SelectDestinationFile, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.text_tasks_DestinationFile, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.button_tasks_BrowseFile, 2, 2);
			this.tableLayoutPanel2.Controls.Add(this.radio_tasks_ExportSeparately, 1, 3);
			this.tableLayoutPanel2.Controls.Add(this.label_tasks_SelectDestinationDir, 1, 5);
			this.tableLayoutPanel2.Controls.Add(this.text_tasks_DestinationDir, 1, 6);
			this.tableLayoutPanel2.Controls.Add(this.button_tasks_BrowseDir, 2, 6);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// radio_tasks_ExportAsSingleFile
			// 
			this.radio_tasks_ExportAsSingleFile.Checked = true;
			this.tableLayoutPanel2.SetColumnSpan(this.radio_tasks_ExportAsSingleFile, 3);
			resources.ApplyResources(this.radio_tasks_ExportAsSingleFile, "radio_tasks_ExportAsSingleFile");
			this.radio_tasks_ExportAsSingleFile.Name = "radio_tasks_ExportAsSingleFile";
			// 
			// label_tasks_SelectDestinationFile
			// 
			resources.ApplyResources(this.label_tasks_SelectDestinationFile, "label_tasks_SelectDestinationFile");
			this.label_tasks_SelectDestinationFile.Name = "label_tasks_SelectDestinationFile";
			// 
			// text_tasks_DestinationFile
			// 
			resources.ApplyResources(this.text_tasks_DestinationFile, "text_tasks_DestinationFile");
			this.text_tasks_DestinationFile.Name = "text_tasks_DestinationFile";
			// 
			// button_tasks_BrowseFile
			// 
			resources.ApplyResources(this.button_tasks_BrowseFile, "button_tasks_BrowseFile");
			this.button_tasks_BrowseFile.Name = "button_tasks_BrowseFile";
			this.button_tasks_BrowseFile.Click += new System.EventHandler(this.button_tasks_BrowseFile_Click);
			// 
			// radio_tasks_ExportSeparately
			// 
			this.tableLayoutPanel2.SetColumnSpan(this.radio_tasks_ExportSeparately, 3);
			resources.ApplyResources(this.radio_tasks_ExportSeparately, "radio_tasks_ExportSeparately");
			this.radio_tasks_ExportSeparately.Name = "radio_tasks_ExportSeparately";
			// 
			// label_tasks_SelectDestinationDir
			// 
			resources.ApplyResources(this.label_tasks_SelectDestinationDir, "label_tasks_SelectDestinationDir");
			this.label_tasks_SelectDestinationDir.Name = "label_tasks_SelectDestinationDir";
			// 
			// text_tasks_DestinationDir
			// 
			resources.ApplyResources(this.text_tasks_DestinationDir, "text_tasks_DestinationDir");
			this.text_tasks_DestinationDir.Name = "text_tasks_DestinationDir";
			// 
			// button_tasks_BrowseDir
			// 
			resources.ApplyResources(this.button_tasks_BrowseDir, "button_tasks_BrowseDir");
			this.button_tasks_BrowseDir.Name = "button_tasks_BrowseDir";
			this.button_tasks_BrowseDir.Click += new System.EventHandler(this.button_tasks_BrowseDir_Click);
			// 
			// header4
			// 
			resources.ApplyResources(this.header4, "header4");
			this.header4.CausesValidation = false;
			this.header4.Name = "header4";
			// 
			// wizardVCFExportSelectDirectory
			// 
			this.wizardVCFExportSelectDirectory.Controls.Add(this.tableLayoutPanel3);
			this.wizardVCFExportSelectDirectory.Controls.Add(this.header1);
			resources.ApplyResources(this.wizardVCFExportSelectDirectory, "wizardVCFExportSelectDirectory");
			this.wizardVCFExportSelectDirectory.IsFinishPage = true;
			this.wizardVCFExportSelectDirectory.Name = "wizardVCFExportSelectDirectory";
			this.wizardVCFExportSelectDirectory.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardVCFExportSelectDirectory_CloseFromBack);
			this.wizardVCFExportSelectDirectory.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardVCFExportSelectDirectory_CloseFromNext);
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.radio_vcf_ExportAsSingleFile, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.label_vcf_SelectDestinationFile, 1, 1);
			this.tableLayoutPanel3.Controls.Add(this.text_vcf_DestinationFile, 1, 2);
			this.tableLayoutPanel3.Controls.Add(this.button_vcf_BrowseFile, 2, 2);
			this.tableLayoutPanel3.Controls.Add(this.radio_vcf_ExportSeparately, 1, 3);
			this.tableLayoutPanel3.Controls.Add(this.label_vcf_SelectDestinationDir, 1, 5);
			this.tableLayoutPanel3.Controls.Add(this.text_vcf_DestinationDir, 1, 6);
			this.tableLayoutPanel3.Controls.Add(this.button_vcf_BrowseDir, 2, 6);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// radio_vcf_ExportAsSingleFile
			// 
			this.radio_vcf_ExportAsSingleFile.Checked = true;
			this.tableLayoutPanel3.SetColumnSpan(this.radio_vcf_ExportAsSingleFile, 3);
			resources.ApplyResources(this.radio_vcf_ExportAsSingleFile, "radio_vcf_ExportAsSingleFile");
			this.radio_vcf_ExportAsSingleFile.Name = "radio_vcf_ExportAsSingleFile";
			// 
			// label_vcf_SelectDestinationFile
			// 
			resources.ApplyResources(this.label_vcf_SelectDestinationFile, "label_vcf_SelectDestinationFile");
			this.label_vcf_SelectDestinationFile.Name = "label_vcf_SelectDestinationFile";
			// 
			// text_vcf_DestinationFile
			// 
			resources.ApplyResources(this.text_vcf_DestinationFile, "text_vcf_DestinationFile");
			this.text_vcf_DestinationFile.Name = "text_vcf_DestinationFile";
			// 
			// button_vcf_BrowseFile
			// 
			resources.ApplyResources(this.button_vcf_BrowseFile, "button_vcf_BrowseFile");
			this.button_vcf_BrowseFile.Name = "button_vcf_BrowseFile";
			this.button_vcf_BrowseFile.Click += new System.EventHandler(this.button_vcf_BrowseFile_Click);
			// 
			// radio_vcf_ExportSeparately
			// 
			this.tableLayoutPanel3.SetColumnSpan(this.radio_vcf_ExportSeparately, 3);
			resources.ApplyResources(this.radio_vcf_ExportSeparately, "radio_vcf_ExportSeparately");
			this.radio_vcf_ExportSeparately.Name = "radio_vcf_ExportSeparately";
			// 
			// label_vcf_SelectDestinationDir
			// 
			resources.ApplyResources(this.label_vcf_SelectDestinationDir, "label_vcf_SelectDestinationDir");
			this.label_vcf_SelectDestinationDir.Name = "label_vcf_SelectDestinationDir";
			// 
			// text_vcf_DestinationDir
			// 
			resources.ApplyResources(this.text_vcf_DestinationDir, "text_vcf_DestinationDir");
			this.text_vcf_DestinationDir.Name = "text_vcf_DestinationDir";
			// 
			// button_vcf_BrowseDir
			// 
			resources.ApplyResources(this.button_vcf_BrowseDir, "button_vcf_BrowseDir");
			this.button_vcf_BrowseDir.Name = "button_vcf_BrowseDir";
			this.button_vcf_BrowseDir.Click += new System.EventHandler(this.button_vcf_BrowseDir_Click);
			// 
			// header1
			// 
			resources.ApplyResources(this.header1, "header1");
			this.header1.CausesValidation = false;
			this.header1.Name = "header1";
			// 
			// wizardEMLExportSelectDirectory
			// 
			this.wizardEMLExportSelectDirectory.Controls.Add(this.tableLayoutPanel1);
			this.wizardEMLExportSelectDirectory.Controls.Add(this.header_ExportData_Header2);
			resources.ApplyResources(this.wizardEMLExportSelectDirectory, "wizardEMLExportSelectDirectory");
			this.wizardEMLExportSelectDirectory.IsFinishPage = true;
			this.wizardEMLExportSelectDirectory.Name = "wizardEMLExportSelectDirectory";
			this.wizardEMLExportSelectDirectory.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEMLExportSelectDirectory_CloseFromBack);
			this.wizardEMLExportSelectDirectory.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEMLExportSelectDirectory_CloseFromNext);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label_3_SelectDestination, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.text_3_DestinationDir, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.button_3_Browse, 1, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// label_3_SelectDestination
			// 
			resources.ApplyResources(this.label_3_SelectDestination, "label_3_SelectDestination");
			this.tableLayoutPanel1.SetColumnSpan(this.label_3_SelectDestination, 2);
			this.label_3_SelectDestination.Name = "label_3_SelectDestination";
			// 
			// text_3_DestinationDir
			// 
			resources.ApplyResources(this.text_3_DestinationDir, "text_3_DestinationDir");
			this.text_3_DestinationDir.Name = "text_3_DestinationDir";
			// 
			// button_3_Browse
			// 
			resources.ApplyResources(this.button_3_Browse, "button_3_Browse");
			this.button_3_Browse.Name = "button_3_Browse";
			this.button_3_Browse.Click += new System.EventHandler(this.button1_Click);
			// 
			// header_ExportData_Header2
			// 
			resources.ApplyResources(this.header_ExportData_Header2, "header_ExportData_Header2");
			this.header_ExportData_Header2.CausesValidation = false;
			this.header_ExportData_Header2.Name = "header_ExportData_Header2";
			// 
			// wizardEmdfExportSelectDirectory
			// 
			this.wizardEmdfExportSelectDirectory.Controls.Add(this.tableLayoutPanelEmdf);
			this.wizardEmdfExportSelectDirectory.Controls.Add(this.header_ExportData_Emdf);
			resources.ApplyResources(this.wizardEmdfExportSelectDirectory, "wizardEmdfExportSelectDirectory");
			this.wizardEmdfExportSelectDirectory.IsFinishPage = true;
			this.wizardEmdfExportSelectDirectory.Name = "wizardEmdfExportSelectDirectory";
			this.wizardEmdfExportSelectDirectory.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEmdfExportSelectDirectory_CloseFromBack);
			this.wizardEmdfExportSelectDirectory.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardEmdfExportSelectDirectory_CloseFromNext);
			// 
			// tableLayoutPanelEmdf
			// 
			resources.ApplyResources(this.tableLayoutPanelEmdf, "tableLayoutPanelEmdf");
			this.tableLayoutPanelEmdf.Controls.Add(this.label_emdf_SelectDestination, 0, 0);
			this.tableLayoutPanelEmdf.Controls.Add(this.text_emdf_DestinationFile, 0, 1);
			this.tableLayoutPanelEmdf.Controls.Add(this.button_emdf_Browse, 1, 1);
			this.tableLayoutPanelEmdf.Name = "tableLayoutPanelEmdf";
			// 
			// label_emdf_SelectDestination
			// 
			resources.ApplyResources(this.label_emdf_SelectDestination, "label_emdf_SelectDestination");
			this.tableLayoutPanelEmdf.SetColumnSpan(this.label_emdf_SelectDestination, 2);
			this.label_emdf_SelectDestination.Name = "label_emdf_SelectDestination";
			// 
			// text_emdf_DestinationFile
			// 
			resources.ApplyResources(this.text_emdf_DestinationFile, "text_emdf_DestinationFile");
			this.text_emdf_DestinationFile.Name = "text_emdf_DestinationFile";
			// 
			// button_emdf_Browse
			// 
			resources.ApplyResources(this.button_emdf_Browse, "button_emdf_Browse");
			this.button_emdf_Browse.Name = "button_emdf_Browse";
			this.button_emdf_Browse.Click += new System.EventHandler(this.button_Browse__emdf_Click);
			// 
			// header_ExportData_Emdf
			// 
			resources.ApplyResources(this.header_ExportData_Emdf, "header_ExportData_Emdf");
			this.header_ExportData_Emdf.CausesValidation = false;
			this.header_ExportData_Emdf.Name = "header_ExportData_Emdf";
			// 
			// wizardNotesExportSelectDirectory
			// 
			this.wizardNotesExportSelectDirectory.Controls.Add(this.tableLayoutPanelNotesExport);
			this.wizardNotesExportSelectDirectory.Controls.Add(this.headerNotesExportSelectDirectory);
			resources.ApplyResources(this.wizardNotesExportSelectDirectory, "wizardNotesExportSelectDirectory");
			this.wizardNotesExportSelectDirectory.IsFinishPage = true;
			this.wizardNotesExportSelectDirectory.Name = "wizardNotesExportSelectDirectory";
			this.wizardNotesExportSelectDirectory.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(this.wizardNotesExportSelectDirectory_CloseFromBack);
			this.wizardNotesExportSelectDirectory.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(this.wizardNotesExportSelectDirectory_CloseFromNext);
			// 
			// tableLayoutPanelNotesExport
			// 
			resources.ApplyResources(this.tableLayoutPanelNotesExport, "tableLayoutPanelNotesExport");
			this.tableLayoutPanelNotesExport.Controls.Add(this.radio_notes_ExportAsSingleFile, 0, 0);
			this.tableLayoutPanelNotesExport.Controls.Add(this.label_notes_SelectDestinationFile, 1, 1);
			this.tableLayoutPanelNotesExport.Controls.Add(this.label_notes_SelectDestinationDir, 1, 5);
			this.tableLayoutPanelNotesExport.Controls.Add(this.radio_notes_ExportSeparately, 1, 3);
			this.tableLayoutPanelNotesExport.Controls.Add(this.text_notes_DestinationFile, 1, 2);
			this.tableLayoutPanelNotesExport.Controls.Add(this.button_notes_BrowseFile, 2, 2);
			this.tableLayoutPanelNotesExport.Controls.Add(this.button_notes_BrowseDir, 2, 6);
			this.tableLayoutPanelNotesExport.Controls.Add(this.text_notes_DestinationDir, 1, 6);
			this.tableLayoutPanelNotesExport.Name = "tableLayoutPanelNotesExport";
			// 
			// radio_notes_ExportAsSingleFile
			// 
			this.radio_notes_ExportAsSingleFile.Checked = true;
			this.tableLayoutPanelNotesExport.SetColumnSpan(this.radio_notes_ExportAsSingleFile, 3);
			resources.ApplyResources(this.radio_notes_ExportAsSingleFile, "radio_notes_ExportAsSingleFile");
			this.radio_notes_ExportAsSingleFile.Name = "radio_notes_ExportAsSingleFile";
			// 
			// label_notes_SelectDestinationFile
			// 
			resources.ApplyResources(this.label_notes_SelectDestinationFile, "label_notes_SelectDestinationFile");
			this.label_notes_SelectDestinationFile.Name = "label_notes_SelectDestinationFile";
			// 
			// label_notes_SelectDestinationDir
			// 
			resources.ApplyResources(this.label_notes_SelectDestinationDir, "label_notes_SelectDestinationDir");
			this.label_notes_SelectDestinationDir.Name = "label_notes_SelectDestinationDir";
			// 
			// radio_notes_ExportSeparately
			// 
			this.tableLayoutPanelNotesExport.SetColumnSpan(this.radio_notes_ExportSeparately, 3);
			resources.ApplyResources(this.radio_notes_ExportSeparately, "radio_notes_ExportSeparately");
			this.radio_notes_ExportSeparately.Name = "radio_notes_ExportSeparately";
			// 
			// text_notes_DestinationFile
			// 
			resources.ApplyResources(this.text_notes_DestinationFile, "text_notes_DestinationFile");
			this.text_notes_DestinationFile.Name = "text_notes_DestinationFile";
			// 
			// button_notes_BrowseFile
			// 
			resources.ApplyResources(this.button_notes_BrowseFile, "button_notes_BrowseFile");
			this.button_notes_BrowseFile.Name = "button_notes_BrowseFile";
			this.button_notes_BrowseFile.Click += new System.EventHandler(this.button_notes_BrowseFile_Click);
			// 
			// button_notes_BrowseDir
			// 
			resources.ApplyResources(this.button_notes_BrowseDir, "button_notes_BrowseDir");
			this.button_notes_BrowseDir.Name = "button_notes_BrowseDir";
			this.button_notes_BrowseDir.Click += new System.EventHandler(this.button_notes_BrowseDir_Click);
			// 
			// text_notes_DestinationDir
			// 
			resources.ApplyResources(this.text_notes_DestinationDir, "text_notes_DestinationDir");
			this.text_notes_DestinationDir.Name = "text_notes_DestinationDir";
			// 
			// headerNotesExportSelectDirectory
			// 
			resources.ApplyResources(this.headerNotesExportSelectDirectory, "headerNotesExportSelectDirectory");
			this.headerNotesExportSelectDirectory.CausesValidation = false;
			this.headerNotesExportSelectDirectory.Name = "headerNotesExportSelectDirectory";
			// 
			// wizardExport
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.wizard1);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "wizardExport";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.wizard1.ResumeLayout(false);
			this.wizard1.PerformLayout();
			this.wizardSelectExport.ResumeLayout(false);
			this.tableLayoutPanel7.ResumeLayout(false);
			this.tableLayoutPanel7.PerformLayout();
			this.group_1_Description.ResumeLayout(false);
			this.tableLayoutPanel5.ResumeLayout(false);
			this.wizardSettingsExportSelectFile.ResumeLayout(false);
			this.wizardSettingsExportSelectFile.PerformLayout();
			this.tableLayoutPanel6.ResumeLayout(false);
			this.tableLayoutPanel6.PerformLayout();
			this.wizardNotesExportSelectFolders.ResumeLayout(false);
			this.wizardNotesExportSelectFolders.PerformLayout();
			this.tableLayoutPanelEx1.ResumeLayout(false);
			this.tableLayoutPanelEx1.PerformLayout();
			this.wizardEventsExportSelectFolders.ResumeLayout(false);
			this.wizardEventsExportSelectFolders.PerformLayout();
			this.tableLayoutPanelEx2.ResumeLayout(false);
			this.tableLayoutPanelEx2.PerformLayout();
			this.wizardTasksExportSelectFolders.ResumeLayout(false);
			this.wizardTasksExportSelectFolders.PerformLayout();
			this.tableLayoutPanelEx3.ResumeLayout(false);
			this.tableLayoutPanelEx3.PerformLayout();
			this.wizardVCFExportSelectFolders.ResumeLayout(false);
			this.wizardVCFExportSelectFolders.PerformLayout();
			this.tableLayoutPanelEx4.ResumeLayout(false);
			this.tableLayoutPanelEx4.PerformLayout();
			this.wizardEMLExportSelectFolders.ResumeLayout(false);
			this.wizardEMLExportSelectFolders.PerformLayout();
			this.tableLayoutPanel8.ResumeLayout(false);
			this.tableLayoutPanel8.PerformLayout();
			this.wizardEventsExportSelectDirectory.ResumeLayout(false);
			this.wizardEventsExportSelectDirectory.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.wizardTasksExportSelectDirectory.ResumeLayout(false);
			this.wizardTasksExportSelectDirectory.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.wizardVCFExportSelectDirectory.ResumeLayout(false);
			this.wizardVCFExportSelectDirectory.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.wizardEMLExportSelectDirectory.ResumeLayout(false);
			this.wizardEMLExportSelectDirectory.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.wizardEmdfExportSelectDirectory.ResumeLayout(false);
			this.wizardEmdfExportSelectDirectory.PerformLayout();
			this.tableLayoutPanelEmdf.ResumeLayout(false);
			this.tableLayoutPanelEmdf.PerformLayout();
			this.wizardNotesExportSelectDirectory.ResumeLayout(false);
			this.wizardNotesExportSelectDirectory.PerformLayout();
			this.tableLayoutPanelNotesExport.ResumeLayout(false);
			this.tableLayoutPanelNotesExport.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
