/*
 * Lays out the wizard's later pages and the form itself, wires their event handlers, then resumes
 * layout.
 */
namespace RenriVel.UI.Forms
{
    public partial class wizardInitial
    {
        private void InitializeComponentPart5()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardInitial));

            // EMSYNC SETTINGS             
            tableLayout_EmSyncSettings.Controls.Add(check_EmSyncSettings_Settings, 0, 7);

            tableLayout_EmSyncSettings.Controls.Add(separatorBox_EmSyncSettings_AccountSyncOptions, 0, 8);
            tableLayout_EmSyncSettings.Controls.Add(tableLayout_EmSyncSettings_NewAccounts, 0, 9);

            tableLayout_EmSyncSettings.Controls.Add(separatorBox_EmSyncSettings_LocalAccounts, 0, 10);
            tableLayout_EmSyncSettings.Controls.Add(label_EmSyncSettings_LocalAccountsDescription, 0, 11);
            tableLayout_EmSyncSettings.Controls.Add(dataGrid_EmSyncSettingsLocalAccounts, 0, 12);

            tableLayout_EmSyncSettings.Name = "tableLayout_EmSyncSettings";

			resources.ApplyResources(label_EmSyncSettings_Description, "label_EmSyncSettings_Description");
            label_EmSyncSettings_Description.Name = "label_EmSyncSettings_Description";

            separatorBox_EmSyncSettings_SynchronizedItems.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Centered;
            resources.ApplyResources(separatorBox_EmSyncSettings_SynchronizedItems, "separatorBox_EmSyncSettings_SynchronizedItems");
            separatorBox_EmSyncSettings_SynchronizedItems.Name = "separatorBox_EmSyncSettings_SynchronizedItems";

			resources.ApplyResources(label_EmSyncSettings_AutomaticallySynchronize, "label_EmSyncSettings_AutomaticallySynchronize");
            label_EmSyncSettings_AutomaticallySynchronize.Name = "label_EmSyncSettings_AutomaticallySynchronize";

            resources.ApplyResources(check_EmSyncSettings_Accounts, "check_EmSyncSettings_Accounts");
            check_EmSyncSettings_Accounts.Name = "check_EmSyncSettings_Accounts";

            check_EmSyncSettings_Accounts.CheckedChanged += new System.EventHandler(check_EmSyncSettings_Accounts_CheckedChanged);            

			resources.ApplyResources(check_EmSyncSettings_Templates, "check_EmSyncSettings_Templates");
            check_EmSyncSettings_Templates.Name = "check_EmSyncSettings_Templates";

			resources.ApplyResources(check_EmSyncSettings_Signatures, "check_EmSyncSettings_Signatures");
            check_EmSyncSettings_Signatures.Name = "check_EmSyncSettings_Signatures";

			resources.ApplyResources(check_EmSyncSettings_QuickTexts, "check_EmSyncSettings_QuickTexts");
            check_EmSyncSettings_QuickTexts.Name = "check_EmSyncSettings_QuickTexts";

			resources.ApplyResources(check_EmSyncSettings_Settings, "check_EmSyncSettings_Settings");
            check_EmSyncSettings_Settings.Name = "check_EmSyncSettings_Settings";            

            separatorBox_EmSyncSettings_AccountSyncOptions.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Centered;
            resources.ApplyResources(separatorBox_EmSyncSettings_AccountSyncOptions, "separatorBox_EmSyncSettings_AccountSyncOptions");
            separatorBox_EmSyncSettings_AccountSyncOptions.Name = "separatorBox_EmSyncSettings_AccountSyncOptions";

			resources.ApplyResources(tableLayout_EmSyncSettings_NewAccounts, "tableLayout_EmSyncSettings_NewAccounts");
            tableLayout_EmSyncSettings_NewAccounts.Controls.Add(label_EmSyncSettings_AutomaticallySyncNewAccounts, 0, 0);
            tableLayout_EmSyncSettings_NewAccounts.Controls.Add(combo_EmSyncSettings_AutomaticallySyncNewAccounts, 1, 0);
            tableLayout_EmSyncSettings_NewAccounts.Controls.Add(label_EmSyncSettings_AutomaticallyImportNewAccounts, 0, 1);
            tableLayout_EmSyncSettings_NewAccounts.Controls.Add(combo_EmSyncSettings_AutomaticallyImportNewAccounts, 1, 1);
            tableLayout_EmSyncSettings_NewAccounts.Name = "tableLayout_EmSyncSettings_NewAccounts";

			resources.ApplyResources(label_EmSyncSettings_AutomaticallySyncNewAccounts, "label_EmSyncSettings_AutomaticallySyncNewAccounts");
            label_EmSyncSettings_AutomaticallySyncNewAccounts.Name = "label_EmSyncSettings_AutomaticallySyncNewAccounts";

			resources.ApplyResources(combo_EmSyncSettings_AutomaticallySyncNewAccounts, "combo_EmSyncSettings_AutomaticallySyncNewAccounts");
            combo_EmSyncSettings_AutomaticallySyncNewAccounts.Items.Add(resources.GetString("combo_EmSyncSettings_AutomaticallySyncNewAccounts.Items"));
            combo_EmSyncSettings_AutomaticallySyncNewAccounts.Items.Add(resources.GetString("combo_EmSyncSettings_AutomaticallySyncNewAccounts.Items1"));
            combo_EmSyncSettings_AutomaticallySyncNewAccounts.Name = "combo_EmSyncSettings_AutomaticallySyncNewAccounts";
            combo_EmSyncSettings_AutomaticallySyncNewAccounts.SelectedIndex = 0;

			resources.ApplyResources(label_EmSyncSettings_AutomaticallyImportNewAccounts, "label_EmSyncSettings_AutomaticallyImportNewAccounts");
            label_EmSyncSettings_AutomaticallyImportNewAccounts.Name = "label_EmSyncSettings_AutomaticallyImportNewAccounts";

			resources.ApplyResources(combo_EmSyncSettings_AutomaticallyImportNewAccounts, "combo_EmSyncSettings_AutomaticallyImportNewAccounts");
            combo_EmSyncSettings_AutomaticallyImportNewAccounts.Items.Add(resources.GetString("combo_EmSyncSettings_AutomaticallyImportNewAccounts.Items"));
            combo_EmSyncSettings_AutomaticallyImportNewAccounts.Items.Add(resources.GetString("combo_EmSyncSettings_AutomaticallyImportNewAccounts.Items1"));
            combo_EmSyncSettings_AutomaticallyImportNewAccounts.Items.Add(resources.GetString("combo_EmSyncSettings_AutomaticallyImportNewAccounts.Items2"));
            combo_EmSyncSettings_AutomaticallyImportNewAccounts.Name = "combo_EmSyncSettings_AutomaticallyImportNewAccounts";
            combo_EmSyncSettings_AutomaticallyImportNewAccounts.SelectedIndex = 0;

            separatorBox_EmSyncSettings_LocalAccounts.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Centered;
            resources.ApplyResources(separatorBox_EmSyncSettings_LocalAccounts, "separatorBox_EmSyncSettings_LocalAccounts");
            separatorBox_EmSyncSettings_LocalAccounts.Name = "separatorBox_EmSyncSettings_LocalAccounts";

			resources.ApplyResources(label_EmSyncSettings_LocalAccountsDescription, "label_EmSyncSettings_LocalAccountsDescription");
            label_EmSyncSettings_LocalAccountsDescription.Name = "label_EmSyncSettings_LocalAccountsDescription";

            dataGrid_EmSyncSettingsLocalAccounts.AutomaticallyResizeColumnsToFit = true;
            dataGrid_EmSyncSettingsLocalAccounts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            dataGrid_EmSyncSettingsLocalAccounts.ContentTooltipMode = Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            resources.ApplyResources(dataGrid_EmSyncSettingsLocalAccounts, "dataGrid_EmSyncSettingsLocalAccounts");
            dataGrid_EmSyncSettingsLocalAccounts.EditableMode = Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.Nothing;
            dataGrid_EmSyncSettingsLocalAccounts.FullRowSelect = true;
            dataGrid_EmSyncSettingsLocalAccounts.HideSelection = true;
            dataGrid_EmSyncSettingsLocalAccounts.Name = "dataGrid_EmSyncSettingsLocalAccounts";            
            dataGrid_EmSyncSettingsLocalAccounts.KeyDown += new System.Windows.Forms.KeyEventHandler(dataGrid_EmSyncSettingsLocalAccounts_KeyDown);

            // WIZARD PAGE EMSYNC IMPORT ACCOUNTS
            resources.ApplyResources(wizardPage_EmSyncImportAccounts, "wizardPage_EmSyncImportAccounts");
            wizardPage_EmSyncImportAccounts.ContentControl = tableLayout_EmSyncImportAccounts;
            wizardPage_EmSyncImportAccounts.Controls.Add(tableLayout_EmSyncImportAccounts);
            wizardPage_EmSyncImportAccounts.IsFinishPage = true;
            wizardPage_EmSyncImportAccounts.Name = "wizardPage_EmSyncImportAccounts";
            wizardPage_EmSyncImportAccounts.CloseFromBack += new Wizard.PageEventHandler(wizardPage_EmSyncImportAccounts_CloseFromBack);
            wizardPage_EmSyncImportAccounts.CloseFromNext += new Wizard.PageEventHandler(wizardPage_EmSyncImportAccounts_CloseFromNext);

            resources.ApplyResources(tableLayout_EmSyncImportAccounts, "tableLayout_EmSyncImportAccounts");
            tableLayout_EmSyncImportAccounts.Controls.Add(label_EmSyncImportAccounts_Description, 0, 0);
            tableLayout_EmSyncImportAccounts.Controls.Add(separatorBox_EmSyncImportAccounts_AccountsToImport, 0, 1);
            tableLayout_EmSyncImportAccounts.Controls.Add(dataGrid_EmSyncImportAccounts, 0, 2);
            tableLayout_EmSyncImportAccounts.Name = "tableLayout_EmSyncImportAccounts";
            
			resources.ApplyResources(label_EmSyncImportAccounts_Description, "label_EmSyncImportAccounts_Description");
            label_EmSyncImportAccounts_Description.Name = "label_EmSyncImportAccounts_Description";

            separatorBox_EmSyncImportAccounts_AccountsToImport.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Centered;
            resources.ApplyResources(separatorBox_EmSyncImportAccounts_AccountsToImport, "separatorBox_EmSyncImportAccounts_AccountsToImport");
            separatorBox_EmSyncImportAccounts_AccountsToImport.Name = "separatorBox_EmSyncImportAccounts_AccountsToImport";

            dataGrid_EmSyncImportAccounts.AutomaticallyResizeColumnsToFit = true;
            dataGrid_EmSyncImportAccounts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            dataGrid_EmSyncImportAccounts.ContentTooltipMode = Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            resources.ApplyResources(dataGrid_EmSyncImportAccounts, "dataGrid_EmSyncImportAccounts");
            dataGrid_EmSyncImportAccounts.EditableMode = Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.Nothing;
            dataGrid_EmSyncImportAccounts.FullRowSelect = true;
            dataGrid_EmSyncImportAccounts.HideSelection = true;
            dataGrid_EmSyncImportAccounts.Name = "dataGrid_EmSyncImportAccounts";            
            dataGrid_EmSyncImportAccounts.KeyDown += new System.Windows.Forms.KeyEventHandler(dataGrid_EmSyncImportAccounts_KeyDown);

            // WIZARD PAGE WHAT'S NEW            
            wizardPage_WhatsNew.ContentControl = tableLayoutPanel_WhatsNew;
            wizardPage_WhatsNew.Controls.Add(tableLayoutPanel_WhatsNew);
            resources.ApplyResources(wizardPage_WhatsNew, "wizardPage_WhatsNew");
            wizardPage_WhatsNew.IsFinishPage = true;
            wizardPage_WhatsNew.Name = "wizardPage_WhatsNew";
            
            resources.ApplyResources(tableLayoutPanel_WhatsNew, "tableLayoutPanel_WhatsNew");
            tableLayoutPanel_WhatsNew.Controls.Add(label_WhatsNew_Description, 0, 0);
            tableLayoutPanel_WhatsNew.SetColumnSpan(label_WhatsNew_Description, 6);
            tableLayoutPanel_WhatsNew.Controls.Add(linkLabel_WhatsNew, 0, 1);
            tableLayoutPanel_WhatsNew.SetColumnSpan(linkLabel_WhatsNew, 6);            
            tableLayoutPanel_WhatsNew.Controls.Add(pictureBox_WhatsNewARM64, 0, 2);
            tableLayoutPanel_WhatsNew.Controls.Add(flowLayout_WhatsNewARM64, 1, 2);
            tableLayoutPanel_WhatsNew.Controls.Add(pictureBox_WhatsNewEmSync, 3, 2);
            tableLayoutPanel_WhatsNew.Controls.Add(flowLayout_WhatsNewEmSync, 4, 2);
            tableLayoutPanel_WhatsNew.Controls.Add(pictureBox_WhatsNewAIAssistant, 0, 3);
            tableLayoutPanel_WhatsNew.Controls.Add(flowLayout_WhatsNewAIAssistant, 1, 3);
            tableLayoutPanel_WhatsNew.Controls.Add(pictureBox_WhatsNewAIWriting, 3, 3);
            tableLayoutPanel_WhatsNew.Controls.Add(flowLayout_WhatsNewAIWriting, 4, 3);
            tableLayoutPanel_WhatsNew.Controls.Add(pictureBox_WhatsNewAIFeatures, 0, 4);
            tableLayoutPanel_WhatsNew.Controls.Add(flowLayout_WhatsNewAIFeatures, 1, 4);
            tableLayoutPanel_WhatsNew.Controls.Add(pictureBox_WhatsNewMSGraph, 0, 5);
            tableLayoutPanel_WhatsNew.Controls.Add(flowLayout_WhatsNewMSGraph, 1, 5);
            tableLayoutPanel_WhatsNew.Controls.Add(pictureBox_WhatsNewMCP, 3, 4);
            tableLayoutPanel_WhatsNew.Controls.Add(flowLayout_WhatsNewMCP, 4, 4);
            tableLayoutPanel_WhatsNew.Controls.Add(pictureBox_WhatsNewCommandPalette, 3, 5);
            tableLayoutPanel_WhatsNew.Controls.Add(flowLayout_WhatsNewCommandPalette, 4, 5);
            tableLayoutPanel_WhatsNew.Name = "tableLayoutPanel_WhatsNew";

			resources.ApplyResources(label_WhatsNew_Description, "label_WhatsNew_Description");
            label_WhatsNew_Description.Name = "label_WhatsNew_Description";
            
			resources.ApplyResources(linkLabel_WhatsNew, "linkLabel_WhatsNew");
            linkLabel_WhatsNew.Name = "linkLabel_WhatsNew";
            linkLabel_WhatsNew.TabStop = true;
            linkLabel_WhatsNew.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_WhatsNew_LinkClicked);
            
            pictureBox_WhatsNewARM64.Image = Properties.Resources.WhatsNewARM64;
            resources.ApplyResources(pictureBox_WhatsNewARM64, "pictureBox_WhatsNewARM64");
            pictureBox_WhatsNewARM64.Name = "pictureBox_WhatsNewARM64";
            pictureBox_WhatsNewARM64.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNewARM64, "flowLayout_WhatsNewARM64");            
            flowLayout_WhatsNewARM64.Controls.Add(label_WhatsNewARM64);
            flowLayout_WhatsNewARM64.Controls.Add(label_WhatsNewARM64Detail);            
            flowLayout_WhatsNewARM64.Name = "flowLayout_WhatsNewARM64";

            resources.ApplyResources(label_WhatsNewARM64, "label_WhatsNewARM64");            
            label_WhatsNewARM64.Name = "label_WhatsNewARM64";
            label_WhatsNewARM64.Tag = "Caption";

            resources.ApplyResources(label_WhatsNewARM64Detail, "label_WhatsNewARM64Detail");
            flowLayout_WhatsNewARM64.SetFlowBreak(label_WhatsNewARM64Detail, true);            
            label_WhatsNewARM64Detail.Name = "label_WhatsNewARM64Detail";
            label_WhatsNewARM64Detail.Tag = "Detail";

            pictureBox_WhatsNewEmSync.Image = Properties.Resources.WhatsNewEmSync;
            resources.ApplyResources(pictureBox_WhatsNewEmSync, "pictureBox_WhatsNewEmSync");
            pictureBox_WhatsNewEmSync.Name = "pictureBox_WhatsNewEmSync";
            pictureBox_WhatsNewEmSync.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNewEmSync, "flowLayout_WhatsNewEmSync");           
            flowLayout_WhatsNewEmSync.Controls.Add(label_WhatsNewEmSync);
            flowLayout_WhatsNewEmSync.Controls.Add(label_WhatsNewEmSyncDetail);
            flowLayout_WhatsNewEmSync.Name = "flowLayout_WhatsNewEmSync";

            resources.ApplyResources(label_WhatsNewEmSync, "label_WhatsNewEmSync");            
            label_WhatsNewEmSync.Name = "label_WhatsNewEmSync";
            label_WhatsNewEmSync.Tag = "Caption";

            resources.ApplyResources(label_WhatsNewEmSyncDetail, "label_WhatsNewEmSyncDetail");
            flowLayout_WhatsNewEmSync.SetFlowBreak(label_WhatsNewEmSyncDetail, true);            
            label_WhatsNewEmSyncDetail.Name = "label_WhatsNewEmSyncDetail";
            label_WhatsNewEmSyncDetail.Tag = "Detail";


            // AI Assistant
            pictureBox_WhatsNewAIAssistant.Image = Properties.Resources.WhatsNewAIAssistant;
            resources.ApplyResources(pictureBox_WhatsNewAIAssistant, "pictureBox_WhatsNewAIAssistant");
            pictureBox_WhatsNewAIAssistant.Name = "pictureBox_WhatsNewAIAssistant";
            pictureBox_WhatsNewAIAssistant.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNewAIAssistant, "flowLayout_WhatsNewAIAssistant");
            flowLayout_WhatsNewAIAssistant.Controls.Add(label_WhatsNewAIAssistant);
            flowLayout_WhatsNewAIAssistant.Controls.Add(label_WhatsNewAIAssistantDetail);
            flowLayout_WhatsNewAIAssistant.Name = "flowLayout_WhatsNewAIAssistant";

            resources.ApplyResources(label_WhatsNewAIAssistant, "label_WhatsNewAIAssistant");
            label_WhatsNewAIAssistant.Name = "label_WhatsNewAIAssistant";
            label_WhatsNewAIAssistant.Tag = "Caption";

            resources.ApplyResources(label_WhatsNewAIAssistantDetail, "label_WhatsNewAIAssistantDetail");
            flowLayout_WhatsNewAIAssistant.SetFlowBreak(label_WhatsNewAIAssistantDetail, true);
            label_WhatsNewAIAssistantDetail.Name = "label_WhatsNewAIAssistantDetail";
            label_WhatsNewAIAssistantDetail.Tag = "Detail";

            // AI Writing
            pictureBox_WhatsNewAIWriting.Image = Properties.Resources.WhatsNewAIWriting;
            resources.ApplyResources(pictureBox_WhatsNewAIWriting, "pictureBox_WhatsNewAIWriting");
            pictureBox_WhatsNewAIWriting.Name = "pictureBox_WhatsNewAIWriting";
            pictureBox_WhatsNewAIWriting.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNewAIWriting, "flowLayout_WhatsNewAIWriting");
            flowLayout_WhatsNewAIWriting.Controls.Add(label_WhatsNewAIWriting);
            flowLayout_WhatsNewAIWriting.Controls.Add(label_WhatsNewAIWritingDetail);
            flowLayout_WhatsNewAIWriting.Name = "flowLayout_WhatsNewAIWriting";

            resources.ApplyResources(label_WhatsNewAIWriting, "label_WhatsNewAIWriting");
            label_WhatsNewAIWriting.Name = "label_WhatsNewAIWriting";
            label_WhatsNewAIWriting.Tag = "Caption";

            resources.ApplyResources(label_WhatsNewAIWritingDetail, "label_WhatsNewAIWritingDetail");
            flowLayout_WhatsNewAIWriting.SetFlowBreak(label_WhatsNewAIWritingDetail, true);
            label_WhatsNewAIWritingDetail.Name = "label_WhatsNewAIWritingDetail";
            label_WhatsNewAIWritingDetail.Tag = "Detail";

            // AI Features
            pictureBox_WhatsNewAIFeatures.Image = Properties.Resources.WhatsNewAIFeatures;
            resources.ApplyResources(pictureBox_WhatsNewAIFeatures, "pictureBox_WhatsNewAIFeatures");
            pictureBox_WhatsNewAIFeatures.Name = "pictureBox_WhatsNewAIFeatures";
            pictureBox_WhatsNewAIFeatures.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNewAIFeatures, "flowLayout_WhatsNewAIFeatures");
            flowLayout_WhatsNewAIFeatures.Controls.Add(label_WhatsNewAIFeatures);
            flowLayout_WhatsNewAIFeatures.Controls.Add(label_WhatsNewAIFeaturesDetail);
            flowLayout_WhatsNewAIFeatures.Name = "flowLayout_WhatsNewAIFeatures";

            resources.ApplyResources(label_WhatsNewAIFeatures, "label_WhatsNewAIFeatures");
            flowLayout_WhatsNewAIFeatures.SetFlowBreak(label_WhatsNewAIFeatures, true);
            label_WhatsNewAIFeatures.Name = "label_WhatsNewAIFeatures";
            label_WhatsNewAIFeatures.Tag = "Caption";

            resources.ApplyResources(label_WhatsNewAIFeaturesDetail, "label_WhatsNewAIFeaturesDetail");
            flowLayout_WhatsNewAIFeatures.SetFlowBreak(label_WhatsNewAIFeaturesDetail, true);
            label_WhatsNewAIFeaturesDetail.Name = "label_WhatsNewAIFeaturesDetail";
            label_WhatsNewAIFeaturesDetail.Tag = "Detail";

            // Microsoft Graph
            pictureBox_WhatsNewMSGraph.Image = Properties.Resources.WhatsNewMSGraph;
            resources.ApplyResources(pictureBox_WhatsNewMSGraph, "pictureBox_WhatsNewMSGraph");
            pictureBox_WhatsNewMSGraph.Name = "pictureBox_WhatsNewMSGraph";
            pictureBox_WhatsNewMSGraph.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNewMSGraph, "flowLayout_WhatsNewMSGraph");
            flowLayout_WhatsNewMSGraph.Controls.Add(label_WhatsNewMSGraph);
            flowLayout_WhatsNewMSGraph.Controls.Add(label_WhatsNewMSGraphDetail);
            flowLayout_WhatsNewMSGraph.Name = "flowLayout_WhatsNewMSGraph";

            resources.ApplyResources(label_WhatsNewMSGraph, "label_WhatsNewMSGraph");
            flowLayout_WhatsNewMSGraph.SetFlowBreak(label_WhatsNewMSGraph, true);
            label_WhatsNewMSGraph.Name = "label_WhatsNewMSGraph";
            label_WhatsNewMSGraph.Tag = "Caption";

            resources.ApplyResources(label_WhatsNewMSGraphDetail, "label_WhatsNewMSGraphDetail");
            flowLayout_WhatsNewMSGraph.SetFlowBreak(label_WhatsNewMSGraphDetail, true);
            label_WhatsNewMSGraphDetail.Name = "label_WhatsNewMSGraphDetail";
            label_WhatsNewMSGraphDetail.Tag = "Detail";


            // MCP AI
            pictureBox_WhatsNewMCP.Image = Properties.Resources.WhatsNewMCP;
            resources.ApplyResources(pictureBox_WhatsNewMCP, "pictureBox_WhatsNewMCP");
            pictureBox_WhatsNewMCP.Name = "pictureBox_WhatsNewMCP";
            pictureBox_WhatsNewMCP.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNewMCP, "flowLayout_WhatsNewMCP");
            flowLayout_WhatsNewMCP.Controls.Add(label_WhatsNewMCP);
            flowLayout_WhatsNewMCP.Controls.Add(label_WhatsNewMCPDetail);
            flowLayout_WhatsNewMCP.Name = "flowLayout_WhatsNewMCP";

            resources.ApplyResources(label_WhatsNewMCP, "label_WhatsNewMCP");
            label_WhatsNewMCP.Name = "label_WhatsNewMCP";
            label_WhatsNewMCP.Tag = "Caption";

            resources.ApplyResources(label_WhatsNewMCPDetail, "label_WhatsNewMCPDetail");
            flowLayout_WhatsNewMCP.SetFlowBreak(label_WhatsNewMCPDetail, true);
            label_WhatsNewMCPDetail.Name = "label_WhatsNewMCPDetail";
            label_WhatsNewMCPDetail.Tag = "Detail";

            // Command Palette
            pictureBox_WhatsNewCommandPalette.Image = Properties.Resources.WhatsNewCommandPalette;
            resources.ApplyResources(pictureBox_WhatsNewCommandPalette, "pictureBox_WhatsNewCommandPalette");
            pictureBox_WhatsNewCommandPalette.Name = "pictureBox_WhatsNewCommandPalette";
            pictureBox_WhatsNewCommandPalette.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNewCommandPalette, "flowLayout_WhatsNewCommandPalette");
            flowLayout_WhatsNewCommandPalette.Controls.Add(label_WhatsNewCommandPalette);
            flowLayout_WhatsNewCommandPalette.Controls.Add(label_WhatsNewCommandPaletteDetail);
            flowLayout_WhatsNewCommandPalette.Name = "flowLayout_WhatsNewCommandPalette";

            resources.ApplyResources(label_WhatsNewCommandPalette, "label_WhatsNewCommandPalette");
            flowLayout_WhatsNewCommandPalette.SetFlowBreak(label_WhatsNewCommandPalette, true);
            label_WhatsNewCommandPalette.Name = "label_WhatsNewCommandPalette";
            label_WhatsNewCommandPalette.Tag = "Caption";

            resources.ApplyResources(label_WhatsNewCommandPaletteDetail, "label_WhatsNewCommandPaletteDetail");
            flowLayout_WhatsNewCommandPalette.SetFlowBreak(label_WhatsNewCommandPaletteDetail, true);
            label_WhatsNewCommandPaletteDetail.Name = "label_WhatsNewCommandPaletteDetail";
            label_WhatsNewCommandPaletteDetail.Tag = "Detail";


            // WIZARD PAGE WHAT'S NEW 2
            wizardPage_WhatsNew2.ContentControl = tableLayoutPanel_WhatsNew2;
            wizardPage_WhatsNew2.Controls.Add(tableLayoutPanel_WhatsNew2);
            wizardPage_WhatsNew2.IsFinishPage = true;
            resources.ApplyResources(wizardPage_WhatsNew2, "wizardPage_WhatsNew2");
            wizardPage_WhatsNew2.Name = "wizardPage_WhatsNew2";

            resources.ApplyResources(tableLayoutPanel_WhatsNew2, "tableLayoutPanel_WhatsNew2");
            tableLayoutPanel_WhatsNew2.Controls.Add(label_WhatsNew2_Description, 0, 0);
            tableLayoutPanel_WhatsNew2.SetColumnSpan(label_WhatsNew2_Description, 6);
            tableLayoutPanel_WhatsNew2.Controls.Add(linkLabel_WhatsNew2, 0, 1);
            tableLayoutPanel_WhatsNew2.SetColumnSpan(linkLabel_WhatsNew2, 6);
            tableLayoutPanel_WhatsNew2.Controls.Add(pictureBox_WhatsNew2_Pin, 0, 2);
            tableLayoutPanel_WhatsNew2.Controls.Add(flowLayout_WhatsNew2_Pin, 1, 2);
            tableLayoutPanel_WhatsNew2.Controls.Add(pictureBox_WhatsNew2_AccountColors, 3, 2);
            tableLayoutPanel_WhatsNew2.Controls.Add(flowLayout_WhatsNew2_AccountColors, 4, 2);
            tableLayoutPanel_WhatsNew2.Controls.Add(pictureBox_WhatsNew2_Notifications, 0, 3);
            tableLayoutPanel_WhatsNew2.Controls.Add(flowLayout_WhatsNew2_Notifications, 1, 3);
            tableLayoutPanel_WhatsNew2.Controls.Add(pictureBox_WhatsNew2_Matrix, 3, 3);           
            tableLayoutPanel_WhatsNew2.Controls.Add(flowLayout_WhatsNew2_Matrix, 4, 3);
            tableLayoutPanel_WhatsNew2.Controls.Add(pictureBox_WhatsNew2_ProfileColors, 0, 4);
            tableLayoutPanel_WhatsNew2.Controls.Add(flowLayout_WhatsNew2_ProfileColors, 1, 4);
            tableLayoutPanel_WhatsNew2.Controls.Add(pictureBox_WhatsNew2_Rules, 3, 4);
            tableLayoutPanel_WhatsNew2.Controls.Add(flowLayout_WhatsNew2_Rules, 4, 4);
            tableLayoutPanel_WhatsNew2.Controls.Add(pictureBox_WhatsNew2_MultipleReminders, 0, 5);
            tableLayoutPanel_WhatsNew2.Controls.Add(flowLayout_WhatsNew2_MultipleReminders, 1, 5);
            tableLayoutPanel_WhatsNew2.Controls.Add(pictureBox_WhatsNew2_Timezones, 3, 5);
            tableLayoutPanel_WhatsNew2.Controls.Add(flowLayout_WhatsNew2_Timezones, 4, 5);
            tableLayoutPanel_WhatsNew2.Name = "tableLayoutPanel_WhatsNew2";

			resources.ApplyResources(label_WhatsNew2_Description, "label_WhatsNew2_Description");
            label_WhatsNew2_Description.Name = "label_WhatsNew2_Description";

			resources.ApplyResources(linkLabel_WhatsNew2, "linkLabel_WhatsNew2");
            linkLabel_WhatsNew2.Name = "linkLabel_WhatsNew2";
            linkLabel_WhatsNew2.TabStop = true;
            linkLabel_WhatsNew2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_WhatsNew_LinkClicked);

            pictureBox_WhatsNew2_Pin.Image = Properties.Resources.WhatsNewPin;
            pictureBox_WhatsNew2_Pin.ImageAlign = (System.Drawing.ContentAlignment)ACCOUNT_ICON_SIZE;
            resources.ApplyResources(pictureBox_WhatsNew2_Pin, "pictureBox_WhatsNew2_Pin");
            pictureBox_WhatsNew2_Pin.Name = "pictureBox_WhatsNew2_Pin";
            pictureBox_WhatsNew2_Pin.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNew2_Pin, "flowLayout_WhatsNew2_Pin");
            flowLayout_WhatsNew2_Pin.Controls.Add(label_WhatsNew2_Pin);
            flowLayout_WhatsNew2_Pin.Controls.Add(label_WhatsNew2_PinDetail);
            flowLayout_WhatsNew2_Pin.Name = "flowLayout_WhatsNew2_Pin";

            resources.ApplyResources(label_WhatsNew2_Pin, "label_WhatsNew2_Pin");
            label_WhatsNew2_Pin.Name = "label_WhatsNew2_Pin";
            label_WhatsNew2_Pin.Tag = "Caption";

            resources.ApplyResources(label_WhatsNew2_PinDetail, "label_WhatsNew2_PinDetail");
            flowLayout_WhatsNew2_Pin.SetFlowBreak(label_WhatsNew2_PinDetail, true);
            label_WhatsNew2_PinDetail.Name = "label_WhatsNew2_PinDetail";
            label_WhatsNew2_PinDetail.Tag = "Detail";

            pictureBox_WhatsNew2_AccountColors.Image = Properties.Resources.WhatsNewAccountColors;
            pictureBox_WhatsNew2_AccountColors.ImageAlign = (System.Drawing.ContentAlignment)ACCOUNT_ICON_SIZE;
            resources.ApplyResources(pictureBox_WhatsNew2_AccountColors, "pictureBox_WhatsNew2_AccountColors");
            pictureBox_WhatsNew2_AccountColors.Name = "pictureBox_WhatsNew2_AccountColors";
            pictureBox_WhatsNew2_AccountColors.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNew2_AccountColors, "flowLayout_WhatsNew2_AccountColors");
            flowLayout_WhatsNew2_AccountColors.Controls.Add(label_WhatsNew2_AccountColors);
            flowLayout_WhatsNew2_AccountColors.Controls.Add(label_WhatsNew2_AccountColorsDetail);
            flowLayout_WhatsNew2_AccountColors.Name = "flowLayout_WhatsNew2_AccountColors";

            resources.ApplyResources(label_WhatsNew2_AccountColors, "label_WhatsNew2_AccountColors");
            label_WhatsNew2_AccountColors.Name = "label_WhatsNew2_AccountColors";
            label_WhatsNew2_AccountColors.Tag = "Caption";

            resources.ApplyResources(label_WhatsNew2_AccountColorsDetail, "label_WhatsNew2_AccountColorsDetail");
            flowLayout_WhatsNew2_AccountColors.SetFlowBreak(label_WhatsNew2_AccountColorsDetail, true);
            label_WhatsNew2_AccountColorsDetail.Name = "label_WhatsNew2_AccountColorsDetail";
            label_WhatsNew2_AccountColorsDetail.Tag = "Detail";

            pictureBox_WhatsNew2_Notifications.Image = Properties.Resources.WhatsNewNotifications;
            pictureBox_WhatsNew2_Notifications.ImageAlign = (System.Drawing.ContentAlignment)ACCOUNT_ICON_SIZE;
            resources.ApplyResources(pictureBox_WhatsNew2_Notifications, "pictureBox_WhatsNew2_Notifications");
            pictureBox_WhatsNew2_Notifications.Name = "pictureBox_WhatsNew2_Notifications";
            pictureBox_WhatsNew2_Notifications.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNew2_Notifications, "flowLayout_WhatsNew2_Notifications");
            flowLayout_WhatsNew2_Notifications.Controls.Add(label_WhatsNew2_Notifications);
            flowLayout_WhatsNew2_Notifications.Controls.Add(label_WhatsNew2_NotificationsDetail);
            flowLayout_WhatsNew2_Notifications.Name = "flowLayout_WhatsNew2_Notifications";

            resources.ApplyResources(label_WhatsNew2_Notifications, "label_WhatsNew2_Notifications");
            label_WhatsNew2_Notifications.Name = "label_WhatsNew2_Notifications";
            label_WhatsNew2_Notifications.Tag = "Caption";

            resources.ApplyResources(label_WhatsNew2_NotificationsDetail, "label_WhatsNew2_NotificationsDetail");
            flowLayout_WhatsNew2_Notifications.SetFlowBreak(label_WhatsNew2_NotificationsDetail, true);
            label_WhatsNew2_NotificationsDetail.Name = "label_WhatsNew2_NotificationsDetail";
            label_WhatsNew2_NotificationsDetail.Tag = "Detail";

            pictureBox_WhatsNew2_Matrix.Image = Properties.Resources.WhatsNewMatrix;
            pictureBox_WhatsNew2_Matrix.ImageAlign = (System.Drawing.ContentAlignment)ACCOUNT_ICON_SIZE;
            resources.ApplyResources(pictureBox_WhatsNew2_Matrix, "pictureBox_WhatsNew2_Matrix");
            pictureBox_WhatsNew2_Matrix.Name = "pictureBox_WhatsNew2_Matrix";
            pictureBox_WhatsNew2_Matrix.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNew2_Matrix, "flowLayout_WhatsNew2_Matrix");
            flowLayout_WhatsNew2_Matrix.Controls.Add(label_WhatsNew2_Matrix);
            flowLayout_WhatsNew2_Matrix.Controls.Add(label_WhatsNew2_MatrixDetail);
            flowLayout_WhatsNew2_Matrix.Name = "flowLayout_WhatsNew2_Matrix";

            resources.ApplyResources(label_WhatsNew2_Matrix, "label_WhatsNew2_Matrix");
            label_WhatsNew2_Matrix.Name = "label_WhatsNew2_Matrix";
            label_WhatsNew2_Matrix.Tag = "Caption";

            resources.ApplyResources(label_WhatsNew2_MatrixDetail, "label_WhatsNew2_MatrixDetail");
            flowLayout_WhatsNew2_Matrix.SetFlowBreak(label_WhatsNew2_MatrixDetail, true);
            label_WhatsNew2_MatrixDetail.Name = "label_WhatsNew2_MatrixDetail";
            label_WhatsNew2_MatrixDetail.Tag = "Detail";

            pictureBox_WhatsNew2_ProfileColors.Image = Properties.Resources.WhatsNewProfileColors;
            pictureBox_WhatsNew2_ProfileColors.ImageAlign = (System.Drawing.ContentAlignment)ACCOUNT_ICON_SIZE;
            resources.ApplyResources(pictureBox_WhatsNew2_ProfileColors, "pictureBox_WhatsNew2_ProfileColors");
            pictureBox_WhatsNew2_ProfileColors.Name = "pictureBox_WhatsNew2_ProfileColors";
            pictureBox_WhatsNew2_ProfileColors.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNew2_ProfileColors, "flowLayout_WhatsNew2_ProfileColors");
            flowLayout_WhatsNew2_ProfileColors.Controls.Add(label_WhatsNew2_ProfileColors);
            flowLayout_WhatsNew2_ProfileColors.Controls.Add(label_WhatsNew2_ProfileColorsDetail);
            flowLayout_WhatsNew2_ProfileColors.Name = "flowLayout_WhatsNew2_ProfileColors";

            resources.ApplyResources(label_WhatsNew2_ProfileColors, "label_WhatsNew2_ProfileColors");
            label_WhatsNew2_ProfileColors.Name = "label_WhatsNew2_ProfileColors";
            label_WhatsNew2_ProfileColors.Tag = "Caption";

            resources.ApplyResources(label_WhatsNew2_ProfileColorsDetail, "label_WhatsNew2_ProfileColorsDetail");
            flowLayout_WhatsNew2_ProfileColors.SetFlowBreak(label_WhatsNew2_ProfileColorsDetail, true);
            label_WhatsNew2_ProfileColorsDetail.Name = "label_WhatsNew2_ProfileColorsDetail";
            label_WhatsNew2_ProfileColorsDetail.Tag = "Detail";

            pictureBox_WhatsNew2_Rules.Image = Properties.Resources.WhatsNewRules;
            pictureBox_WhatsNew2_Rules.ImageAlign = (System.Drawing.ContentAlignment)ACCOUNT_ICON_SIZE;
            resources.ApplyResources(pictureBox_WhatsNew2_Rules, "pictureBox_WhatsNew2_Rules");
            pictureBox_WhatsNew2_Rules.Name = "pictureBox_WhatsNew2_Rules";
            pictureBox_WhatsNew2_Rules.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNew2_Rules, "flowLayout_WhatsNew2_Rules");
            flowLayout_WhatsNew2_Rules.Controls.Add(label_WhatsNew2_Rules);
            flowLayout_WhatsNew2_Rules.Controls.Add(label_WhatsNew2_RulesDetail);
            flowLayout_WhatsNew2_Rules.Name = "flowLayout_WhatsNew2_Rules";

            resources.ApplyResources(label_WhatsNew2_Rules, "label_WhatsNew2_Rules");
            label_WhatsNew2_Rules.Name = "label_WhatsNew2_Rules";
            label_WhatsNew2_Rules.Tag = "Caption";

            resources.ApplyResources(label_WhatsNew2_RulesDetail, "label_WhatsNew2_RulesDetail");
            flowLayout_WhatsNew2_Rules.SetFlowBreak(label_WhatsNew2_RulesDetail, true);
            label_WhatsNew2_RulesDetail.Name = "label_WhatsNew2_RulesDetail";
            label_WhatsNew2_RulesDetail.Tag = "Detail";

            pictureBox_WhatsNew2_MultipleReminders.Image = Properties.Resources.WhatsNewMultipleReminders;
            pictureBox_WhatsNew2_MultipleReminders.ImageAlign = (System.Drawing.ContentAlignment)ACCOUNT_ICON_SIZE;
            resources.ApplyResources(pictureBox_WhatsNew2_MultipleReminders, "pictureBox_WhatsNew2_MultipleReminders");
            pictureBox_WhatsNew2_MultipleReminders.Name = "pictureBox_WhatsNew2_MultipleReminders";
            pictureBox_WhatsNew2_MultipleReminders.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNew2_MultipleReminders, "flowLayout_WhatsNew2_MultipleReminders");
            flowLayout_WhatsNew2_MultipleReminders.Controls.Add(label_WhatsNew2_MultipleReminders);
            flowLayout_WhatsNew2_MultipleReminders.Controls.Add(label_WhatsNew2_MultipleRemindersDetail);
            flowLayout_WhatsNew2_MultipleReminders.Name = "flowLayout_WhatsNew2_MultipleReminders";

            resources.ApplyResources(label_WhatsNew2_MultipleReminders, "label_WhatsNew2_MultipleReminders");
            label_WhatsNew2_MultipleReminders.Name = "label_WhatsNew2_MultipleReminders";
            label_WhatsNew2_MultipleReminders.Tag = "Caption";

            resources.ApplyResources(label_WhatsNew2_MultipleRemindersDetail, "label_WhatsNew2_MultipleRemindersDetail");
            flowLayout_WhatsNew2_MultipleReminders.SetFlowBreak(label_WhatsNew2_MultipleRemindersDetail, true);
            label_WhatsNew2_MultipleRemindersDetail.Name = "label_WhatsNew2_MultipleRemindersDetail";
            label_WhatsNew2_MultipleRemindersDetail.Tag = "Detail";

            pictureBox_WhatsNew2_Timezones.Image = Properties.Resources.WhatsNewTimezones;
            pictureBox_WhatsNew2_Timezones.ImageAlign = (System.Drawing.ContentAlignment)ACCOUNT_ICON_SIZE;
            resources.ApplyResources(pictureBox_WhatsNew2_Timezones, "pictureBox_WhatsNew2_Timezones");
            pictureBox_WhatsNew2_Timezones.Name = "pictureBox_WhatsNew2_Timezones";
            pictureBox_WhatsNew2_Timezones.TabStop = false;

            resources.ApplyResources(flowLayout_WhatsNew2_Timezones, "flowLayout_WhatsNew2_Timezones");
            flowLayout_WhatsNew2_Timezones.Controls.Add(label_WhatsNew2_Timezones);
            flowLayout_WhatsNew2_Timezones.Controls.Add(label_WhatsNew2_TimezonesDetail);
            flowLayout_WhatsNew2_Timezones.Name = "flowLayout_WhatsNew2_Timezones";

            resources.ApplyResources(label_WhatsNew2_Timezones, "label_WhatsNew2_Timezones");
            label_WhatsNew2_Timezones.Name = "label_WhatsNew2_Timezones";
            label_WhatsNew2_Timezones.Tag = "Caption";

            resources.ApplyResources(label_WhatsNew2_TimezonesDetail, "label_WhatsNew2_TimezonesDetail");
            flowLayout_WhatsNew2_Timezones.SetFlowBreak(label_WhatsNew2_TimezonesDetail, true);
            label_WhatsNew2_TimezonesDetail.Name = "label_WhatsNew2_TimezonesDetail";
            label_WhatsNew2_TimezonesDetail.Tag = "Detail";

            // Wizard page Graph Migration
            wizardPage_GraphMigration.ContentControl = tableLayoutPanel_GraphMigration;
            wizardPage_GraphMigration.Controls.Add(tableLayoutPanel_GraphMigration);
            resources.ApplyResources(wizardPage_GraphMigration, "wizardPage_GraphMigration");
            wizardPage_GraphMigration.Name = "wizardPage_GraphMigration";
            wizardPage_GraphMigration.CloseFromBack += new Wizard.PageEventHandler(wizardPage_GraphMigration_CloseFromBack);
            wizardPage_GraphMigration.CloseFromNext += new Wizard.PageEventHandler(wizardPage_GraphMigration_CloseFromNext);
            wizardPage_GraphMigration.ShowFromBack += new System.EventHandler(wizardPage_GraphMigration_Show);
            wizardPage_GraphMigration.ShowFromNext += new System.EventHandler(wizardPage_GraphMigration_Show);

            resources.ApplyResources(tableLayoutPanel_GraphMigration, "tableLayoutPanel_GraphMigration");
            tableLayoutPanel_GraphMigration.Controls.Add(label_GraphMigration, 0, 0);
            tableLayoutPanel_GraphMigration.SetColumnSpan(label_GraphMigration, 2);
            tableLayoutPanel_GraphMigration.Controls.Add(controlDataGrid_GraphMigration_Accounts, 0, 1);
            tableLayoutPanel_GraphMigration.SetRowSpan(controlDataGrid_GraphMigration_Accounts, 3);
            tableLayoutPanel_GraphMigration.Controls.Add(button_GraphMigration_Migrate, 1, 1);
            tableLayoutPanel_GraphMigration.Controls.Add(button_GraphMigration_Ignore, 1, 2);
            tableLayoutPanel_GraphMigration.Controls.Add(button_GraphMigration_IgnoreAll, 1, 3);
            tableLayoutPanel_GraphMigration.Name = "tableLayoutPanel_GraphMigration";

            resources.ApplyResources(label_GraphMigration, "label_GraphMigration");
            label_GraphMigration.Name = "label_GraphMigration";

            controlDataGrid_GraphMigration_Accounts.AutomaticallyResizeColumnsToFit = true;
            controlDataGrid_GraphMigration_Accounts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            controlDataGrid_GraphMigration_Accounts.ContentTooltipMode = Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            resources.ApplyResources(controlDataGrid_GraphMigration_Accounts, "controlDataGrid_GraphMigration_Accounts");
            controlDataGrid_GraphMigration_Accounts.EditableMode = Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.Nothing;
            controlDataGrid_GraphMigration_Accounts.FullRowSelect = true;
            controlDataGrid_GraphMigration_Accounts.HideSelection = true;
            controlDataGrid_GraphMigration_Accounts.MultiLine = true;
            controlDataGrid_GraphMigration_Accounts.MultilineLineHeight = 21;
            controlDataGrid_GraphMigration_Accounts.Name = "controlDataGrid_GraphMigration_Accounts";            
            controlDataGrid_GraphMigration_Accounts.ShowColumnHeader = false;
            controlDataGrid_GraphMigration_Accounts.CellNeedText += new System.EventHandler<Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(accountDataGrid_CellNeedText);
            controlDataGrid_GraphMigration_Accounts.CellNeedImage += new System.EventHandler<Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(accountDataGrid_CellNeedImage);
            controlDataGrid_GraphMigration_Accounts.RefreshMultilineContentPosition += new System.EventHandler<Common.UI.Controls.ControlDataGrid.DataGridRefreshMultilineContentPositionsEventArgs>(controlDataGrid_GraphMigration_Accounts_RefreshMultilineContentPosition);
            controlDataGrid_GraphMigration_Accounts.CellNeedForegroundColor += new System.EventHandler<Common.UI.Controls.ControlDataGrid.DataGridCellNeedColorEventArgs>(accountDataGrid_CellNeedForegroundColor);

            resources.ApplyResources(button_GraphMigration_Migrate, "button_GraphMigration_Migrate");
            button_GraphMigration_Migrate.Name = "button_GraphMigration_Migrate";
            button_GraphMigration_Migrate.Click += new System.EventHandler(button_GraphMigration_Migrate_Click);

            resources.ApplyResources(button_GraphMigration_Ignore, "button_GraphMigration_Ignore");
            button_GraphMigration_Ignore.Name = "button_GraphMigration_Ignore";
            button_GraphMigration_Ignore.Click += new System.EventHandler(button_GraphMigration_Ignore_Click);

            resources.ApplyResources(button_GraphMigration_IgnoreAll, "button_GraphMigration_IgnoreAll");
            button_GraphMigration_IgnoreAll.Name = "button_GraphMigration_IgnoreAll";
			button_GraphMigration_IgnoreAll.Click += new System.EventHandler(button_GraphMigration_IgnoreAll_Click);

            contextMenu_MigrationMoreOptions.Name = "contextMenu_MigrationMoreOptions";
            resources.ApplyResources(contextMenu_MigrationMoreOptions, "contextMenu_MigrationMoreOptions");

            separatorBox_EmSyncLocalAccounts_AccountsToImport.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Centered;
            resources.ApplyResources(separatorBox_EmSyncLocalAccounts_AccountsToImport, "separatorBox_EmSyncLocalAccounts_AccountsToImport");
            separatorBox_EmSyncLocalAccounts_AccountsToImport.Name = "separatorBox_EmSyncLocalAccounts_AccountsToImport";

            // FORM
            resources.ApplyResources(panelLeft, "panelLeft");
            panelLeft.Name = "panelLeft";

            //
            // wizardInitial
            //
            resources.ApplyResources(this, "$this");
            Controls.Add(wizard);
            Controls.Add(panelLeft);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "wizardInitial";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(wizardInitial_FormClosing);
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(WizardInitial_FormClosed);
            wizard.ResumeLayout(false);
            wizard.PerformLayout();
            themeWizardPage.ResumeLayout(false);
            themeWizardPage.PerformLayout();
            tableLayoutPanelEx2.ResumeLayout(false);
            tableLayoutPanelEx2.PerformLayout();
            testConfigurationWizardPage.ResumeLayout(false);
            testConfigurationWizardPage.PerformLayout();
            tableLayout_TestConfiguration.ResumeLayout(false);
            tableLayout_TestConfiguration.PerformLayout();
            slackWizardPage.ResumeLayout(false);
            slackWizardPage.PerformLayout();
            tableLayoutPanelEx_Slack.ResumeLayout(false);
            tableLayoutPanelEx_Slack.PerformLayout();
            teamsWizardPage.ResumeLayout(false);
            teamsWizardPage.PerformLayout();
            tableLayoutPanelEx_Teams.ResumeLayout(false);
            tableLayoutPanelEx_Teams.PerformLayout();
            rocketChatWizardPage.ResumeLayout(false);
            rocketChatWizardPage.PerformLayout();
            tableLayoutPanelEx_rocketchat.ResumeLayout(false);
            tableLayoutPanelEx_rocketchat.PerformLayout();
            matrixWizardPage.ResumeLayout(false);
            matrixWizardPage.PerformLayout();
            tableLayoutPanelEx_matrix.ResumeLayout(false);
            tableLayoutPanelEx_matrix.PerformLayout();
            teamChatWizardPage.ResumeLayout(false);
            teamChatWizardPage.PerformLayout();
            tableLayoutPanelEx_TeamChat.ResumeLayout(false);
            tableLayoutPanelEx_TeamChat.PerformLayout();
            exchangeWizardPage.ResumeLayout(false);
            exchangeWizardPage.PerformLayout();
            tableLayout_Exchange_Information.ResumeLayout(false);
            tableLayout_Exchange_Information.PerformLayout();
            tableLayoutPanelEx8.ResumeLayout(false);
            tableLayoutPanelEx8.PerformLayout();
        }
    }
}
