using System;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls;
using RenriVel.UI.Wizard;

#if PLATFORM_DESKTOP
using RenriVel.ErrorReporter;
#endif

namespace RenriVel.UI.Forms;


public partial class wizardInitial : BorderlessBaseForm, IAccountConfigurationSource
{
    private void InitializeComponentPart4()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardInitial));
        controlOptionSelector_SavePgp_Save.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        controlOptionSelector_SavePgp_Save.ImageSize = new System.Drawing.Size(64, 64);
        controlOptionSelector_SavePgp_Save.Name = "controlOptionSelector_SavePgp_Save";
        controlOptionSelector_SavePgp_Save.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(controlOptionSelector_SavePgp_DontSave, "controlOptionSelector_SavePgp_DontSave");
        controlOptionSelector_SavePgp_DontSave.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        controlOptionSelector_SavePgp_DontSave.ImageSize = new System.Drawing.Size(64, 64);
        controlOptionSelector_SavePgp_DontSave.Name = "controlOptionSelector_SavePgp_DontSave";
        controlOptionSelector_SavePgp_DontSave.TabStop = false;
        controlOptionSelector_SavePgp_DontSave.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(pgpShareWizardPage, "pgpShareWizardPage");
        pgpShareWizardPage.ContentControl = tableLayoutPanel_SharePgp;
        pgpShareWizardPage.Controls.Add(tableLayoutPanel_SharePgp);
        pgpShareWizardPage.Name = "pgpShareWizardPage";

        resources.ApplyResources(tableLayoutPanel_SharePgp, "tableLayoutPanel_SharePgp");
        tableLayoutPanel_SharePgp.Controls.Add(tableLayout_Share_Top, 0, 0);
        tableLayoutPanel_SharePgp.Controls.Add(controlOptionSelector_SharePgp_Share, 0, 1);
        tableLayoutPanel_SharePgp.Controls.Add(controlOptionSelector_SharePhp_DontShare, 0, 2);
        tableLayoutPanel_SharePgp.Name = "tableLayoutPanel_SharePgp";

        resources.ApplyResources(tableLayout_Share_Top, "tableLayout_Share_Top");
        tableLayout_Share_Top.Controls.Add(label_SharePgp_Description, 0, 0);
        tableLayout_Share_Top.Controls.Add(linkLabel_SharePgp_LearnMore, 0, 1);
        tableLayout_Share_Top.Name = "tableLayout_Share_Top";

        resources.ApplyResources(label_SharePgp_Description, "label_SharePgp_Description");
        label_SharePgp_Description.Name = "label_SharePgp_Description";

        resources.ApplyResources(linkLabel_SharePgp_LearnMore, "linkLabel_SharePgp_LearnMore");
        linkLabel_SharePgp_LearnMore.Name = "linkLabel_SharePgp_LearnMore";
        linkLabel_SharePgp_LearnMore.TabStop = true;
        linkLabel_SharePgp_LearnMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_SharePgp_LearnMore_LinkClicked);

        controlOptionSelector_SharePgp_Share.Checked = true;
        resources.ApplyResources(controlOptionSelector_SharePgp_Share, "controlOptionSelector_SharePgp_Share");
        controlOptionSelector_SharePgp_Share.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        controlOptionSelector_SharePgp_Share.ImageSize = new System.Drawing.Size(64, 64);
        controlOptionSelector_SharePgp_Share.Name = "controlOptionSelector_SharePgp_Share";
        controlOptionSelector_SharePgp_Share.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(controlOptionSelector_SharePhp_DontShare, "controlOptionSelector_SharePhp_DontShare");
        controlOptionSelector_SharePhp_DontShare.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        controlOptionSelector_SharePhp_DontShare.ImageSize = new System.Drawing.Size(64, 64);
        controlOptionSelector_SharePhp_DontShare.Name = "controlOptionSelector_SharePhp_DontShare";
        controlOptionSelector_SharePhp_DontShare.TabStop = false;
        controlOptionSelector_SharePhp_DontShare.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        wizardPage_Welcome.ContentControl = tableLayout_Welcome;
        wizardPage_Welcome.Controls.Add(tableLayout_Welcome);
        resources.ApplyResources(wizardPage_Welcome, "wizardPage_Welcome");
        wizardPage_Welcome.Name = "wizardPage_Welcome";
        wizardPage_Welcome.ShowFooterSeparator = true;
        wizardPage_Welcome.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(WizardPage_Welcome_CloseFromNext);

        resources.ApplyResources(tableLayout_Welcome, "tableLayout_Welcome");
        tableLayout_Welcome.Controls.Add(label_Welcome_Description, 0, 0);
        tableLayout_Welcome.Controls.Add(linkLabel_Welcome, 0, 1);
        tableLayout_Welcome.Controls.Add(optionButton_CustomSetup, 0, 2);
        tableLayout_Welcome.Controls.Add(optionButton_StandardSetup, 0, 3);
        tableLayout_Welcome.Controls.Add(optionButton_DontUseAnyNew, 0, 4);
        tableLayout_Welcome.Controls.Add(optionButton_StandardSetupNew, 0, 6);
        tableLayout_Welcome.Controls.Add(optionButton_SimpleMode, 0, 7);
        tableLayout_Welcome.Controls.Add(optionButton_CustomSetupNew, 0, 8);
        tableLayout_Welcome.Controls.Add(optionButton_EmSync, 0, 9);
        tableLayout_Welcome.Name = "tableLayout_Welcome";
        tableLayout_Welcome.Layout += new System.Windows.Forms.LayoutEventHandler(wizardWelcome_TableLayout_Layout);

        resources.ApplyResources(label_Welcome_Description, "label_Welcome_Description");
        label_Welcome_Description.Name = "label_Welcome_Description";

        resources.ApplyResources(linkLabel_Welcome, "linkLabel_Welcome");
        linkLabel_Welcome.Name = "linkLabel_Welcome";
        linkLabel_Welcome.TabStop = true;
        linkLabel_Welcome.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_Welcome_LinkClicked);

        optionButton_CustomSetup.AllowImageInvert = false;
        optionButton_CustomSetup.Checked = true;
        resources.ApplyResources(optionButton_CustomSetup, "optionButton_CustomSetup");
        optionButton_CustomSetup.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_CustomSetup.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_CustomSetup.Name = "optionButton_CustomSetup";
        optionButton_CustomSetup.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        optionButton_StandardSetup.AllowImageInvert = false;
        resources.ApplyResources(optionButton_StandardSetup, "optionButton_StandardSetup");
        optionButton_StandardSetup.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_StandardSetup.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_StandardSetup.Name = "optionButton_StandardSetup";
        optionButton_StandardSetup.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        optionButton_DontUseAnyNew.AllowImageInvert = false;
        resources.ApplyResources(optionButton_DontUseAnyNew, "optionButton_DontUseAnyNew");
        optionButton_DontUseAnyNew.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_DontUseAnyNew.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_DontUseAnyNew.Name = "optionButton_DontUseAnyNew";
        optionButton_DontUseAnyNew.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        optionButton_StandardSetupNew.AllowImageInvert = false;
        optionButton_StandardSetupNew.Checked = true;
        optionButton_StandardSetupNew.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_StandardSetupNew.ImageSize = new System.Drawing.Size(64, 64);
        resources.ApplyResources(optionButton_StandardSetupNew, "optionButton_StandardSetupNew");
        optionButton_StandardSetupNew.Name = "optionButton_StandardSetupNew";
        optionButton_StandardSetupNew.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        optionButton_SimpleMode.AllowImageInvert = false;
        resources.ApplyResources(optionButton_SimpleMode, "optionButton_SimpleMode");
        optionButton_SimpleMode.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_SimpleMode.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_SimpleMode.Name = "optionButton_SimpleMode";
        optionButton_SimpleMode.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        optionButton_CustomSetupNew.AllowImageInvert = false;
        resources.ApplyResources(optionButton_CustomSetupNew, "optionButton_CustomSetupNew");
        optionButton_CustomSetupNew.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_CustomSetupNew.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_CustomSetupNew.Name = "optionButton_CustomSetupNew";
        optionButton_CustomSetupNew.TabStop = false;
        optionButton_CustomSetupNew.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        optionButton_EmSync.AllowImageInvert = false;
        resources.ApplyResources(optionButton_EmSync, "optionButton_EmSync");
        optionButton_EmSync.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_EmSync.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_EmSync.Name = "optionButton_EmSync";
        optionButton_EmSync.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(wizardPage_Layout, "wizardPage_Layout");
        wizardPage_Layout.ContentControl = tableLayout_Layout;
        wizardPage_Layout.Controls.Add(tableLayout_Layout);
        wizardPage_Layout.Name = "wizardPage_Layout";
        wizardPage_Layout.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_Layout_CloseFromNext);

        resources.ApplyResources(tableLayout_Layout, "tableLayout_Layout");
        tableLayout_Layout.Controls.Add(label_Layout_Description, 0, 0);
        tableLayout_Layout.Controls.Add(linkLabel_Layout, 0, 1);
        tableLayout_Layout.Controls.Add(optionButton_Layout_MessagesRight, 0, 2);
        tableLayout_Layout.Controls.Add(optionButton_Layout_MessagesBottom, 0, 3);
        tableLayout_Layout.Controls.Add(optionButton_Layout_MessagesOff, 0, 4);
        tableLayout_Layout.Name = "tableLayout_Layout";
        tableLayout_Layout.Layout += new System.Windows.Forms.LayoutEventHandler(wizardWelcome_TableLayout_Layout);

        resources.ApplyResources(label_Layout_Description, "label_Layout_Description");
        label_Layout_Description.Name = "label_Layout_Description";

        resources.ApplyResources(linkLabel_Layout, "linkLabel_Layout");
        linkLabel_Layout.Name = "linkLabel_Layout";
        linkLabel_Layout.TabStop = true;
        linkLabel_Layout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_Layout_LinkClicked);

        optionButton_Layout_MessagesRight.Checked = true;
        resources.ApplyResources(optionButton_Layout_MessagesRight, "optionButton_Layout_MessagesRight");
        optionButton_Layout_MessagesRight.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_Layout_MessagesRight.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_Layout_MessagesRight.Name = "optionButton_Layout_MessagesRight";
        optionButton_Layout_MessagesRight.CheckedChanged += new EventHandler(optionButton_Layout_CheckedChanged);
        optionButton_Layout_MessagesRight.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_Layout_MessagesBottom, "optionButton_Layout_MessagesBottom");
        optionButton_Layout_MessagesBottom.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_Layout_MessagesBottom.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_Layout_MessagesBottom.Name = "optionButton_Layout_MessagesBottom";
        optionButton_Layout_MessagesBottom.CheckedChanged += new EventHandler(optionButton_Layout_CheckedChanged);
        optionButton_Layout_MessagesBottom.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_Layout_MessagesOff, "optionButton_Layout_MessagesOff");
        optionButton_Layout_MessagesOff.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_Layout_MessagesOff.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_Layout_MessagesOff.Name = "optionButton_Layout_MessagesOff";
        optionButton_Layout_MessagesOff.CheckedChanged += new EventHandler(optionButton_Layout_CheckedChanged);
        optionButton_Layout_MessagesOff.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(wizardPage_Conversations, "wizardPage_Conversations");
        wizardPage_Conversations.ContentControl = tableLayout_Conversations;
        wizardPage_Conversations.Controls.Add(tableLayout_Conversations);
        wizardPage_Conversations.Name = "wizardPage_Conversations";
        wizardPage_Conversations.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_Conversations_CloseFromNext);

        resources.ApplyResources(tableLayout_Conversations, "tableLayout_Conversations");
        tableLayout_Conversations.Controls.Add(label_Conversations_Description, 0, 0);
        tableLayout_Conversations.Controls.Add(linkLabel_Conversations, 0, 1);
        tableLayout_Conversations.Controls.Add(optionButton_InAllViews, 0, 2);
        tableLayout_Conversations.Controls.Add(optionButton_InMessageDetail, 0, 3);
        tableLayout_Conversations.Controls.Add(optionButton_DisableConversations, 0, 4);
        tableLayout_Conversations.Name = "tableLayout_Conversations";
        tableLayout_Conversations.Layout += new System.Windows.Forms.LayoutEventHandler(wizardWelcome_TableLayout_Layout);

        resources.ApplyResources(label_Conversations_Description, "label_Conversations_Description");
        label_Conversations_Description.Name = "label_Conversations_Description";

        resources.ApplyResources(linkLabel_Conversations, "linkLabel_Conversations");
        linkLabel_Conversations.Name = "linkLabel_Conversations";
        linkLabel_Conversations.TabStop = true;
        linkLabel_Conversations.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_Conversations_LinkClicked);

        optionButton_InAllViews.Checked = true;
        resources.ApplyResources(optionButton_InAllViews, "optionButton_InAllViews");
        optionButton_InAllViews.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_InAllViews.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_InAllViews.Name = "optionButton_InAllViews";
        optionButton_InAllViews.CheckedChanged += new EventHandler(optionButton_Conversations_CheckedChanged);
        optionButton_InAllViews.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_InMessageDetail, "optionButton_InMessageDetail");
        optionButton_InMessageDetail.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_InMessageDetail.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_InMessageDetail.Name = "optionButton_InMessageDetail";
        optionButton_InMessageDetail.CheckedChanged += new EventHandler(optionButton_Conversations_CheckedChanged);
        optionButton_InMessageDetail.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_DisableConversations, "optionButton_DisableConversations");
        optionButton_DisableConversations.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_DisableConversations.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_DisableConversations.Name = "optionButton_DisableConversations";
        optionButton_DisableConversations.CheckedChanged += new EventHandler(optionButton_Conversations_CheckedChanged);
        optionButton_DisableConversations.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(wizardPage_Categories, "wizardPage_Categories");
        wizardPage_Categories.ContentControl = tableLayout_Categories;
        wizardPage_Categories.Controls.Add(tableLayout_Categories);
        wizardPage_Categories.Name = "wizardPage_Categories";
        wizardPage_Categories.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_Categories_CloseFromNext);

        resources.ApplyResources(tableLayout_Categories, "tableLayout_Categories");
        tableLayout_Categories.Controls.Add(label_Categories_Description, 0, 0);
        tableLayout_Categories.Controls.Add(linkLabel_Categories, 0, 1);
        tableLayout_Categories.Controls.Add(optionButton_AutoselectCategories, 0, 2);
        tableLayout_Categories.Controls.Add(optionButton_PrimaryOtherCategories, 0, 3);
        tableLayout_Categories.Controls.Add(optionButton_GmailCategories, 0, 4);
        tableLayout_Categories.Controls.Add(optionButton_DisableCategories, 0, 5);
        tableLayout_Categories.Name = "tableLayout_Categories";
        tableLayout_Categories.Layout += new System.Windows.Forms.LayoutEventHandler(wizardWelcome_TableLayout_Layout);

        resources.ApplyResources(label_Categories_Description, "label_Categories_Description");
        tableLayout_Categories.SetColumnSpan(label_Categories_Description, 2);
        label_Categories_Description.Name = "label_Categories_Description";

        resources.ApplyResources(linkLabel_Categories, "linkLabel_Categories");
        linkLabel_Categories.Name = "linkLabel_Categories";
        linkLabel_Categories.TabStop = true;
        linkLabel_Categories.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_Categories_LinkClicked);

        optionButton_AutoselectCategories.Checked = true;
        resources.ApplyResources(optionButton_AutoselectCategories, "optionButton_AutoselectCategories");
        optionButton_AutoselectCategories.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_AutoselectCategories.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_AutoselectCategories.Name = "optionButton_AutoselectCategories";
        optionButton_AutoselectCategories.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_PrimaryOtherCategories, "optionButton_PrimaryOtherCategories");
        optionButton_PrimaryOtherCategories.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_PrimaryOtherCategories.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_PrimaryOtherCategories.Name = "optionButton_PrimaryOtherCategories";
        optionButton_PrimaryOtherCategories.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_GmailCategories, "optionButton_GmailCategories");
        optionButton_GmailCategories.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_GmailCategories.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_GmailCategories.Name = "optionButton_GmailCategories";
        optionButton_GmailCategories.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_DisableCategories, "optionButton_DisableCategories");
        optionButton_DisableCategories.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_DisableCategories.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_DisableCategories.Name = "optionButton_DisableCategories";
        optionButton_DisableCategories.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(wizardPage_AI, "wizardPage_AI");
        wizardPage_AI.ContentControl = tableLayout_AI;
        wizardPage_AI.Controls.Add(tableLayout_AI);
        wizardPage_AI.Name = "wizardPage_AI";
        wizardPage_AI.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_AI_CloseFromNext);

        resources.ApplyResources(tableLayout_AI, "tableLayout_AI");
        tableLayout_AI.Controls.Add(label_AI_Description, 0, 0);
        tableLayout_AI.Controls.Add(linkLabel_Ai, 0, 1);
        tableLayout_AI.Controls.Add(optionButton_EnableAI, 0, 2);
        tableLayout_AI.Controls.Add(optionButton_UserInitiatedAI, 0, 3);
        tableLayout_AI.Controls.Add(optionButton_DisableAI, 0, 4);
        tableLayout_AI.Name = "tableLayout_AI";
        tableLayout_AI.Layout += new System.Windows.Forms.LayoutEventHandler(wizardWelcome_TableLayout_Layout);

        resources.ApplyResources(label_AI_Description, "label_AI_Description");
        label_AI_Description.Name = "label_AI_Description";

        resources.ApplyResources(linkLabel_Ai, "linkLabel_Ai");
        linkLabel_Ai.Name = "linkLabel_Ai";
        linkLabel_Ai.TabStop = true;
        linkLabel_Ai.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_Ai_LinkClicked);

        optionButton_EnableAI.Checked = true;
        resources.ApplyResources(optionButton_EnableAI, "optionButton_EnableAI");
        optionButton_EnableAI.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_EnableAI.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_EnableAI.Name = "optionButton_EnableAI";
        optionButton_EnableAI.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_UserInitiatedAI, "optionButton_UserInitiatedAI");
        optionButton_UserInitiatedAI.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_UserInitiatedAI.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_UserInitiatedAI.Name = "optionButton_UserInitiatedAI";
        optionButton_UserInitiatedAI.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_DisableAI, "optionButton_DisableAI");
        optionButton_DisableAI.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_DisableAI.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_DisableAI.Name = "optionButton_DisableAI";
        optionButton_DisableAI.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(wizardPage_Privacy, "wizardPage_Privacy");
        wizardPage_Privacy.ContentControl = tableLayout_Privacy;
        wizardPage_Privacy.Controls.Add(tableLayout_Privacy);
        wizardPage_Privacy.Name = "wizardPage_Privacy";
        wizardPage_Privacy.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_Privacy_CloseFromNext);

        resources.ApplyResources(tableLayout_Privacy, "tableLayout_Privacy");
        tableLayout_Privacy.Controls.Add(label_Privacy_Description, 0, 0);
        tableLayout_Privacy.Controls.Add(linkLabel_Privacy, 0, 1);
        tableLayout_Privacy.Controls.Add(optionButton_Privacy_Low, 0, 2);
        tableLayout_Privacy.Controls.Add(optionButton_Privacy_Standard, 0, 3);
        tableLayout_Privacy.Controls.Add(optionButton_Privacy_High, 0, 4);
        tableLayout_Privacy.Name = "tableLayout_Privacy";
        tableLayout_Privacy.Layout += new System.Windows.Forms.LayoutEventHandler(wizardWelcome_TableLayout_Layout);

        resources.ApplyResources(label_Privacy_Description, "label_Privacy_Description");
        label_Privacy_Description.Name = "label_Privacy_Description";

        resources.ApplyResources(linkLabel_Privacy, "linkLabel_Privacy");
        linkLabel_Privacy.Name = "linkLabel_Privacy";
        linkLabel_Privacy.TabStop = true;
        linkLabel_Privacy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_Privacy_LinkClicked);

        resources.ApplyResources(optionButton_Privacy_Low, "optionButton_Privacy_Low");
        optionButton_Privacy_Low.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_Privacy_Low.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_Privacy_Low.Name = "optionButton_Privacy_Low";
        optionButton_Privacy_Low.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        optionButton_Privacy_Standard.Checked = true;
        resources.ApplyResources(optionButton_Privacy_Standard, "optionButton_Privacy_Standard");
        optionButton_Privacy_Standard.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_Privacy_Standard.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_Privacy_Standard.Name = "optionButton_Privacy_Standard";
        optionButton_Privacy_Standard.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(optionButton_Privacy_High, "optionButton_Privacy_High");
        optionButton_Privacy_High.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_Privacy_High.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_Privacy_High.Name = "optionButton_Privacy_High";
        optionButton_Privacy_High.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        resources.ApplyResources(wizardPage_EmSync, "wizardPage_EmSync");
        wizardPage_EmSync.ContentControl = tableLayout_EmSync;
        wizardPage_EmSync.Controls.Add(tableLayout_EmSync);
        wizardPage_EmSync.Controls.Add(tableLayout_EmSyncWhatsNew);
        wizardPage_EmSync.Name = "wizardPage_EmSync";
        wizardPage_EmSync.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_EmSync_CloseFromBack);
        wizardPage_EmSync.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_EmSync_CloseFromNext);
        wizardPage_EmSync.ShowFromBack += new System.EventHandler(wizardPage_EmSync_ShowFromBack);
        wizardPage_EmSync.ShowFromNext += new System.EventHandler(wizardPage_EmSync_ShowFromNext);
        
        // tableLayout_EmSync
        resources.ApplyResources(tableLayout_EmSync, "tableLayout_EmSync");
        tableLayout_EmSync.Controls.Add(label_EmSync_Description, 0, 0);
        tableLayout_EmSync.Controls.Add(linkLabel_EmSync, 0, 1);
        tableLayout_EmSync.Controls.Add(optionButton_EmSyncSkip, 0, 2);
        tableLayout_EmSync.Controls.Add(optionButton_EmSyncCreateAccount, 0, 3);
        tableLayout_EmSync.Controls.Add(pictureBox_EmSync, 1, 1);
        tableLayout_EmSync.Name = "tableLayout_EmSync";
        tableLayout_EmSync.Layout += new System.Windows.Forms.LayoutEventHandler(wizardWelcome_TableLayout_Layout);

        // label_EmSync_Description
        resources.ApplyResources(label_EmSync_Description, "label_EmSync_Description");
        tableLayout_EmSync.SetColumnSpan(label_EmSync_Description, 2);
        label_EmSync_Description.Name = "label_EmSync_Description";

        // linkLabel_EmSync
        resources.ApplyResources(linkLabel_EmSync, "linkLabel_EmSync");
        linkLabel_EmSync.Name = "linkLabel_EmSync";
        linkLabel_EmSync.TabStop = true;
        linkLabel_EmSync.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_EmSync_LinkClicked);

        // optionButton_EmSyncSkip
        optionButton_EmSyncSkip.Checked = true;
        resources.ApplyResources(optionButton_EmSyncSkip, "optionButton_EmSyncSkip");
        optionButton_EmSyncSkip.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_EmSyncSkip.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_EmSyncSkip.Name = "optionButton_EmSyncSkip";
        optionButton_EmSyncSkip.DoubleClick += new System.EventHandler(emSyncSkipOptionButton_DoubleClick);

        // optionButton_EmSyncCreateAccount
        resources.ApplyResources(optionButton_EmSyncCreateAccount, "optionButton_EmSyncCreateAccount");
        optionButton_EmSyncCreateAccount.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_EmSyncCreateAccount.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_EmSyncCreateAccount.Name = "optionButton_EmSyncCreateAccount";
        optionButton_EmSyncCreateAccount.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        // pictureBox_EmSync
        resources.ApplyResources(pictureBox_EmSync, "pictureBox_EmSync");
        pictureBox_EmSync.Name = "pictureBox_EmSync";
        tableLayout_EmSync.SetRowSpan(pictureBox_EmSync, 3);
        pictureBox_EmSync.TabStop = false;

        // tableLayout_EmSyncWhatsNew
        resources.ApplyResources(tableLayout_EmSyncWhatsNew, "tableLayout_EmSyncWhatsNew");
        tableLayout_EmSyncWhatsNew.Controls.Add(label_EmSyncWhatsNew_Description, 0, 0);
        tableLayout_EmSyncWhatsNew.Controls.Add(linkLabel_EmSyncWhatsNew, 0, 1);
        tableLayout_EmSyncWhatsNew.Controls.Add(optionButton_EmSyncWhatsNewSkip, 0, 2);
        tableLayout_EmSyncWhatsNew.Controls.Add(optionButton_EmSyncWhatsNewLogin, 0, 3);
        tableLayout_EmSyncWhatsNew.Controls.Add(optionButton_EmSyncWhatsNewCreateAccount, 0, 4);
        tableLayout_EmSyncWhatsNew.Name = "tableLayout_EmSyncWhatsNew";
        tableLayout_EmSyncWhatsNew.Layout += new System.Windows.Forms.LayoutEventHandler(wizardWelcome_TableLayout_Layout);

        // label_EmSyncWhatsNew_Description
        resources.ApplyResources(label_EmSyncWhatsNew_Description, "label_EmSyncWhatsNew_Description");
        label_EmSyncWhatsNew_Description.Name = "label_EmSyncWhatsNew_Description";

        // linkLabel_EmSyncWhatsNew
        resources.ApplyResources(linkLabel_EmSyncWhatsNew, "linkLabel_EmSyncWhatsNew");
        linkLabel_EmSyncWhatsNew.Name = "linkLabel_EmSyncWhatsNew";
        linkLabel_EmSyncWhatsNew.TabStop = true;
        linkLabel_EmSyncWhatsNew.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_EmSync_LinkClicked);

        // optionButton_EmSyncWhatsNewSkip
        optionButton_EmSyncWhatsNewSkip.Checked = true;
        resources.ApplyResources(optionButton_EmSyncWhatsNewSkip, "optionButton_EmSyncWhatsNewSkip");
        optionButton_EmSyncWhatsNewSkip.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_EmSyncWhatsNewSkip.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_EmSyncWhatsNewSkip.Name = "optionButton_EmSyncWhatsNewSkip";
        optionButton_EmSyncWhatsNewSkip.DoubleClick += new System.EventHandler(emSyncSkipOptionButton_DoubleClick);

        // optionButton_EmSyncWhatsNewLogin
        resources.ApplyResources(optionButton_EmSyncWhatsNewLogin, "optionButton_EmSyncWhatsNewLogin");
        optionButton_EmSyncWhatsNewLogin.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_EmSyncWhatsNewLogin.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_EmSyncWhatsNewLogin.Name = "optionButton_EmSyncWhatsNewLogin";
        optionButton_EmSyncWhatsNewLogin.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        // optionButton_EmSyncWhatsNewCreateAccount
        resources.ApplyResources(optionButton_EmSyncWhatsNewCreateAccount, "optionButton_EmSyncWhatsNewCreateAccount");
        optionButton_EmSyncWhatsNewCreateAccount.ImageInvertAlgorithm = Common.UI.Controls.ControlToolStrip.ImageInvertAlgorithm.Invert;
        optionButton_EmSyncWhatsNewCreateAccount.ImageSize = new System.Drawing.Size(64, 64);
        optionButton_EmSyncWhatsNewCreateAccount.Name = "optionButton_EmSyncWhatsNewCreateAccount";
        optionButton_EmSyncWhatsNewCreateAccount.DoubleClick += new System.EventHandler(controlOptionSelector_DoubleClick);

        // wizardPage_EmSyncLogin
        resources.ApplyResources(wizardPage_EmSyncLogin, "wizardPage_EmSyncLogin");
        wizardPage_EmSyncLogin.ContentControl = tableLayout_EmSyncLogin;
        wizardPage_EmSyncLogin.Controls.Add(tableLayout_EmSyncLogin);
        wizardPage_EmSyncLogin.IsFinishPage = true;
        wizardPage_EmSyncLogin.Name = "wizardPage_EmSyncLogin";
        wizardPage_EmSyncLogin.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_EmSyncLogin_CloseFromBack);
        wizardPage_EmSyncLogin.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_EmSyncLogin_CloseFromNext);
        wizardPage_EmSyncLogin.ShowFromNext += new System.EventHandler(wizardPage_EmSyncLogin_ShowFromNext);

        // tableLayout_EmSyncLogin
        resources.ApplyResources(tableLayout_EmSyncLogin, "tableLayout_EmSyncLogin");
        tableLayout_EmSyncLogin.Controls.Add(label_EmSyncLogin_Description, 0, 0);
        tableLayout_EmSyncLogin.Controls.Add(linkLabel_EmSyncLogin, 0, 1);
        tableLayout_EmSyncLogin.Controls.Add(label_EmSyncLogin_Email, 0, 2);
        tableLayout_EmSyncLogin.Controls.Add(text_EmSyncLogin_Email, 1, 2);
        tableLayout_EmSyncLogin.Controls.Add(label_EmSyncLogin_Password, 0, 3);
        tableLayout_EmSyncLogin.Controls.Add(text_EmSyncLogin_Password, 1, 3);
        tableLayout_EmSyncLogin.Name = "tableLayout_EmSyncLogin";

        // label_EmSyncLogin_Description
        resources.ApplyResources(label_EmSyncLogin_Description, "label_EmSyncLogin_Description");
        tableLayout_EmSyncLogin.SetColumnSpan(label_EmSyncLogin_Description, 2);
        label_EmSyncLogin_Description.Name = "label_EmSyncLogin_Description";

        // linkLabel_EmSyncLogin
        resources.ApplyResources(linkLabel_EmSyncLogin, "linkLabel_EmSyncLogin");
        tableLayout_EmSyncLogin.SetColumnSpan(linkLabel_EmSyncLogin, 2);
        linkLabel_EmSyncLogin.Name = "linkLabel_EmSyncLogin";
        linkLabel_EmSyncLogin.TabStop = true;
        linkLabel_EmSyncLogin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_EmSync_LinkClicked);

        // label_EmSyncLogin_Email
        resources.ApplyResources(label_EmSyncLogin_Email, "label_EmSyncLogin_Email");
        label_EmSyncLogin_Email.Name = "label_EmSyncLogin_Email";

        // text_EmSyncLogin_Email
        resources.ApplyResources(text_EmSyncLogin_Email, "text_EmSyncLogin_Email");
        text_EmSyncLogin_Email.Name = "text_EmSyncLogin_Email";

        // label_EmSyncLogin_Password
        resources.ApplyResources(label_EmSyncLogin_Password, "label_EmSyncLogin_Password");
        label_EmSyncLogin_Password.Name = "label_EmSyncLogin_Password";

        // text_EmSyncLogin_Password
        resources.ApplyResources(text_EmSyncLogin_Password, "text_EmSyncLogin_Password");
        text_EmSyncLogin_Password.Name = "text_EmSyncLogin_Password";
        text_EmSyncLogin_Password.UseSystemPasswordChar = true;

        // wizardPage_EmSyncCreateAccount
        resources.ApplyResources(wizardPage_EmSyncCreateAccount, "wizardPage_EmSyncCreateAccount");
        wizardPage_EmSyncCreateAccount.ContentControl = tableLayout_EmSyncCreateAccount;
        wizardPage_EmSyncCreateAccount.Controls.Add(tableLayout_EmSyncCreateAccount);
        wizardPage_EmSyncCreateAccount.IsFinishPage = true;
        wizardPage_EmSyncCreateAccount.Name = "wizardPage_EmSyncCreateAccount";
        wizardPage_EmSyncCreateAccount.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_EmSyncCreateAccount_CloseFromBack);
        wizardPage_EmSyncCreateAccount.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_EmSyncCreateAccount_CloseFromNext);
        wizardPage_EmSyncCreateAccount.ShowFromNext += new System.EventHandler(wizardPage_EmSyncCreateAccount_ShowFromNext);

        // tableLayout_EmSyncCreateAccount
        resources.ApplyResources(tableLayout_EmSyncCreateAccount, "tableLayout_EmSyncCreateAccount");
        tableLayout_EmSyncCreateAccount.Controls.Add(label_EmSyncCreateAccount_Description, 0, 0);
        tableLayout_EmSyncCreateAccount.Controls.Add(linkLabel_EmSyncCreateAccount, 0, 1);
        tableLayout_EmSyncCreateAccount.Controls.Add(label_EmSyncCreateAccount_Email, 0, 2);
        tableLayout_EmSyncCreateAccount.Controls.Add(text_EmSyncCreateAccount_Email, 1, 2);
        tableLayout_EmSyncCreateAccount.Controls.Add(label_EmSyncCreateAccount_Password, 0, 3);
        tableLayout_EmSyncCreateAccount.Controls.Add(text_EmSyncCreateAccount_Password, 1, 3);
        tableLayout_EmSyncCreateAccount.Controls.Add(label_EmSyncCreateAccount_ConfirmPassword, 0, 4);
        tableLayout_EmSyncCreateAccount.Controls.Add(text_EmSyncCreateAccount_ConfirmPassword, 1, 4);
        tableLayout_EmSyncCreateAccount.Name = "tableLayout_EmSyncCreateAccount";

        // label_EmSyncCreateAccount_Description
        resources.ApplyResources(label_EmSyncCreateAccount_Description, "label_EmSyncCreateAccount_Description");
        tableLayout_EmSyncCreateAccount.SetColumnSpan(label_EmSyncCreateAccount_Description, 2);
        label_EmSyncCreateAccount_Description.Name = "label_EmSyncCreateAccount_Description";

        // linkLabel_EmSyncCreateAccount
        resources.ApplyResources(linkLabel_EmSyncCreateAccount, "linkLabel_EmSyncCreateAccount");
        tableLayout_EmSyncCreateAccount.SetColumnSpan(linkLabel_EmSyncCreateAccount, 2);
        linkLabel_EmSyncCreateAccount.Name = "linkLabel_EmSyncCreateAccount";
        linkLabel_EmSyncCreateAccount.TabStop = true;
        linkLabel_EmSyncCreateAccount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_EmSync_LinkClicked);

        // label_EmSyncCreateAccount_Email
        resources.ApplyResources(label_EmSyncCreateAccount_Email, "label_EmSyncCreateAccount_Email");
        label_EmSyncCreateAccount_Email.Name = "label_EmSyncCreateAccount_Email";

        // text_EmSyncCreateAccount_Email
        resources.ApplyResources(text_EmSyncCreateAccount_Email, "text_EmSyncCreateAccount_Email");
        text_EmSyncCreateAccount_Email.Name = "text_EmSyncCreateAccount_Email";

        // label_EmSyncCreateAccount_Password
        resources.ApplyResources(label_EmSyncCreateAccount_Password, "label_EmSyncCreateAccount_Password");
        label_EmSyncCreateAccount_Password.Name = "label_EmSyncCreateAccount_Password";

        // text_EmSyncCreateAccount_Password
        resources.ApplyResources(text_EmSyncCreateAccount_Password, "text_EmSyncCreateAccount_Password");
        text_EmSyncCreateAccount_Password.Name = "text_EmSyncCreateAccount_Password";
        text_EmSyncCreateAccount_Password.UseSystemPasswordChar = true;

        // label_EmSyncCreateAccount_ConfirmPassword
        resources.ApplyResources(label_EmSyncCreateAccount_ConfirmPassword, "label_EmSyncCreateAccount_ConfirmPassword");
        label_EmSyncCreateAccount_ConfirmPassword.Name = "label_EmSyncCreateAccount_ConfirmPassword";

        // text_EmSyncCreateAccount_ConfirmPassword
        resources.ApplyResources(text_EmSyncCreateAccount_ConfirmPassword, "text_EmSyncCreateAccount_ConfirmPassword");
        text_EmSyncCreateAccount_ConfirmPassword.Name = "text_EmSyncCreateAccount_ConfirmPassword";
        text_EmSyncCreateAccount_ConfirmPassword.UseSystemPasswordChar = true;

        // wizardPage_EmSyncSettings
        resources.ApplyResources(wizardPage_EmSyncSettings, "wizardPage_EmSyncSettings");
        wizardPage_EmSyncSettings.ContentControl = scrollPanel_EmSyncSettings;
        wizardPage_EmSyncSettings.Controls.Add(scrollPanel_EmSyncSettings);
        wizardPage_EmSyncSettings.Name = "wizardPage_EmSyncSettings";
        wizardPage_EmSyncSettings.CloseFromBack += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_EmSyncSettings_CloseFromBack);
        wizardPage_EmSyncSettings.CloseFromNext += new RenriVel.UI.Wizard.PageEventHandler(wizardPage_EmSyncSettings_CloseFromNext);
        wizardPage_EmSyncSettings.ShowFromBack += new System.EventHandler(wizardPage_EmSyncSettings_ShowFromBack);
        wizardPage_EmSyncSettings.ShowFromNext += new System.EventHandler(wizardPage_EmSyncSettings_ShowFromNext);

        // scrollPanel_EmSyncSettings
        scrollPanel_EmSyncSettings.Controls.Add(tableLayout_EmSyncSettings);
        resources.ApplyResources(scrollPanel_EmSyncSettings, "scrollPanel_EmSyncSettings");
        scrollPanel_EmSyncSettings.Name = "scrollPanel_EmSyncSettings";

        // tableLayout_EmSyncSettings
        resources.ApplyResources(tableLayout_EmSyncSettings, "tableLayout_EmSyncSettings");
        tableLayout_EmSyncSettings.Controls.Add(label_EmSyncSettings_Description, 0, 0);
        tableLayout_EmSyncSettings.Controls.Add(separatorBox_EmSyncSettings_SynchronizedItems, 0, 1);
        tableLayout_EmSyncSettings.Controls.Add(label_EmSyncSettings_AutomaticallySynchronize, 0, 2);
        tableLayout_EmSyncSettings.Controls.Add(check_EmSyncSettings_Accounts, 0, 3);
        tableLayout_EmSyncSettings.Controls.Add(check_EmSyncSettings_Templates, 0, 4);
        tableLayout_EmSyncSettings.Controls.Add(check_EmSyncSettings_Signatures, 0, 5);
        tableLayout_EmSyncSettings.Controls.Add(check_EmSyncSettings_QuickTexts, 0, 6);
    }
}
