/*
 * Adds the wizard's pages in order, wires wizard and page events to handlers, and lays out each
 * page's controls from resources.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Protocols.Pop3;
using RenriVel.Settings;
using RenriVel.UI.Controls;
using RenriVel.UI.Wizard;

namespace RenriVel.UI.Forms
{
    public partial class wizardInitial : BorderlessBaseForm, IAccountConfigurationSource
    {
        #region InitializeComponent
        /// <summary>
        /// Every control field must already be constructed, because this method only configures
        /// existing controls and never creates them.
        /// </summary>
        private void InitializeComponentPart2()
        {
            System.ComponentModel.ComponentResourceManager resources = new(typeof(wizardInitial));
            wizard.Pages.AddRange(new WizardPage[] {
            themeWizardPage,
            migrationWizardPage,
            accountsMigrationWizardPage,

            betterConfigurationWizardPage,

            accountTypeWizardPage,
            identityWizardPage,
            incomingServerWizardPage,
            outgoingServerWizardPage,
            testConfigurationWizardPage,


                calDavWizardPage,
                jabberWizardPage,
                jabberWizardPageUseExisting,
                jabberWizardPageRegisterNewAccount,
                jabberWizardPageRegisterForm,
            accountDetailsWizardPage,
            finishWizardPage,

            exchangeWizardPage,

            calDavOnlyWizardPage,
            cardDavOnlyWizardPage,
            oxAppSuiteWizardPage,

            pgpWizardPage,
            pgpCreateWizardPage,
            pgpSaveWizardPage,
            pgpShareWizardPage,

            slackWizardPage,
                teamsWizardPage,
                matrixWizardPage,
            rocketChatWizardPage,

            teamChatWizardPage,

            wizardPage_Welcome,
            wizardPage_Layout,
                wizardPage_Conversations,
                wizardPage_Categories,
                wizardPage_AI,
                wizardPage_Privacy,
						wizardPage_EmSync,
						wizardPage_EmSyncLogin,
						wizardPage_EmSyncCreateAccount,
						wizardPage_EmSyncSettings,
						wizardPage_EmSyncImportAccounts,

                wizardPage_WhatsNew,
                wizardPage_WhatsNew2,

                wizardPage_GraphMigration
                           });
            wizard.ShowBottomHorizontalLine = false;
            wizard.CloseFromCancel += wizard1_CloseFromCancel;
            wizard.CloseFromFinish += wizard1_CloseFromFinish;
            wizard.PageActivated += wizard_PageActivated;
            // 
            // themeWizardPage
            // 
            resources.ApplyResources(themeWizardPage, "themeWizardPage");
            themeWizardPage.ContentControl = tableLayoutPanelEx2;
            themeWizardPage.Controls.Add(tableLayoutPanelEx2);
            themeWizardPage.Name = "themeWizardPage";
            // 
            // tableLayoutPanelEx2
            // 
            resources.ApplyResources(tableLayoutPanelEx2, "tableLayoutPanelEx2");
            tableLayoutPanelEx2.Controls.Add(label_Theme_ChoosePreferred, 0, 0);
            tableLayoutPanelEx2.Controls.Add(controlThemeList, 0, 2);
            tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
            // 
            // label_Theme_ChoosePreferred
            // 
            resources.ApplyResources(label_Theme_ChoosePreferred, "label_Theme_ChoosePreferred");
            label_Theme_ChoosePreferred.Name = "label_Theme_ChoosePreferred";
            // 
            // controlThemeList
            // 
            resources.ApplyResources(controlThemeList, "controlThemeList");
            controlThemeList.BorderStyle = BorderStyle.FixedSingle;
            controlThemeList.CardSelectedInactiveBackground = System.Drawing.SystemColors.Control;
            controlThemeList.CardSize = new System.Drawing.Size(130, 130);
            controlThemeList.ImageSize = new System.Drawing.Size(96, 96);
            controlThemeList.Name = "controlThemeList";
            controlThemeList.RowCount = 3;
            controlThemeList.StretchItems = true;
            controlThemeList.FocusedItemChanged += controlThemeList_FocusedItemChanged;
            controlThemeList.ItemDoubleClicked += controlThemeList_ItemDoubleClicked;


            testConfigurationWizardPage.ContentControl = tableLayout_TestConfiguration;
            testConfigurationWizardPage.Controls.Add(tableLayout_TestConfiguration);
            resources.ApplyResources(testConfigurationWizardPage, "testConfigurationWizardPage");
            testConfigurationWizardPage.Name = "testConfigurationWizardPage";
            testConfigurationWizardPage.Tag = "details";
            testConfigurationWizardPage.CloseFromBack += testConfigurationWizardPage_CloseFromBack;
            testConfigurationWizardPage.CloseFromNext += testConfigurationWizardPage_CloseFromNext;
            testConfigurationWizardPage.ShowFromBack += testConfigurationWizardPage_ShowFromBack;
            testConfigurationWizardPage.ShowFromNext += testConfigurationWizardPage_ShowFromNext;

            // 
            // tableLayout_TestConfiguration
            // 
            resources.ApplyResources(tableLayout_TestConfiguration, "tableLayout_TestConfiguration");
            tableLayout_TestConfiguration.Controls.Add(controlAccount_TestConfiguration_Tester, 0, 0);
            tableLayout_TestConfiguration.Controls.Add(check_TestConfiguration_Skip, 0, 1);
            tableLayout_TestConfiguration.Name = "tableLayout_TestConfiguration";
            // 
            // controlAccount_TestConfiguration_Tester
            // 
            resources.ApplyResources(controlAccount_TestConfiguration_Tester, "controlAccount_TestConfiguration_Tester");
            controlAccount_TestConfiguration_Tester.Name = "controlAccount_TestConfiguration_Tester";
            controlAccount_TestConfiguration_Tester.AllOkChanged += controlAccount_TestConfiguration_Tester_AllOkChanged;
            // 
            // check_TestConfiguration_Skip
            // 
            resources.ApplyResources(check_TestConfiguration_Skip, "check_TestConfiguration_Skip");
            check_TestConfiguration_Skip.Name = "check_TestConfiguration_Skip";
            check_TestConfiguration_Skip.CheckedChanged += check_TestConfiguration_Skip_CheckedChanged;

            slackWizardPage.ContentControl = tableLayoutPanelEx_Slack;
            slackWizardPage.Controls.Add(tableLayoutPanelEx_Slack);
            resources.ApplyResources(slackWizardPage, "slackWizardPage");
            slackWizardPage.Name = "slackWizardPage";
            slackWizardPage.CloseFromNext += SlackWizardPage_CloseFromNext;
            // 
            // tableLayoutPanelEx_Slack
            // 
            resources.ApplyResources(tableLayoutPanelEx_Slack, "tableLayoutPanelEx_Slack");
            tableLayoutPanelEx_Slack.Controls.Add(label_Slack_Description, 0, 0);
            tableLayoutPanelEx_Slack.Controls.Add(labelWithColonSlackAccountName, 0, 1);
            tableLayoutPanelEx_Slack.Controls.Add(controlTextBoxSlackAccountName, 1, 1);
            tableLayoutPanelEx_Slack.Name = "tableLayoutPanelEx_Slack";
            // 
            // label_Slack_Description
            // 
            resources.ApplyResources(label_Slack_Description, "label_Slack_Description");
            tableLayoutPanelEx_Slack.SetColumnSpan(label_Slack_Description, 2);
            label_Slack_Description.Name = "label_Slack_Description";
            // 
            // labelWithColonSlackAccountName
            // 
            resources.ApplyResources(labelWithColonSlackAccountName, "labelWithColonSlackAccountName");
            labelWithColonSlackAccountName.Name = "labelWithColonSlackAccountName";
            // 
            // controlTextBoxSlackAccountName
            // 
            resources.ApplyResources(controlTextBoxSlackAccountName, "controlTextBoxSlackAccountName");
            controlTextBoxSlackAccountName.Name = "controlTextBoxSlackAccountName";


			teamsWizardPage.ContentControl = tableLayoutPanelEx_Teams;
			teamsWizardPage.Controls.Add(tableLayoutPanelEx_Teams);
			resources.ApplyResources(teamsWizardPage, "teamsWizardPage");
			teamsWizardPage.Name = "teamsWizardPage";
				teamsWizardPage.CloseFromNext += TeamsWizardPage_CloseFromNext;
			// 
			// tableLayoutPanelEx_Teams
			// 
			resources.ApplyResources(tableLayoutPanelEx_Teams, "tableLayoutPanelEx_Teams");
			tableLayoutPanelEx_Teams.Controls.Add(label_Teams_Description, 0, 0);
			tableLayoutPanelEx_Teams.Controls.Add(labelWithColonTeamsAccountName, 0, 1);
			tableLayoutPanelEx_Teams.Controls.Add(controlTextBoxTeamsAccountName, 1, 1);
			tableLayoutPanelEx_Teams.Name = "tableLayoutPanelEx_Teams";
			// 
			// label_Teams_Description
			// 
			resources.ApplyResources(label_Teams_Description, "label_Teams_Description");
			tableLayoutPanelEx_Teams.SetColumnSpan(label_Teams_Description, 2);
			label_Teams_Description.Name = "label_Teams_Description";
			// 
			// labelWithColonTeamsAccountName
			// 
			resources.ApplyResources(labelWithColonTeamsAccountName, "labelWithColonTeamsAccountName");
			labelWithColonTeamsAccountName.Name = "labelWithColonTeamsAccountName";
			// 
			// controlTextBoxTeamsAccountName
			// 
			resources.ApplyResources(controlTextBoxTeamsAccountName, "controlTextBoxTeamsAccountName");
			controlTextBoxTeamsAccountName.Name = "controlTextBoxTeamsAccountName";


			rocketChatWizardPage.ContentControl = tableLayoutPanelEx_rocketchat;
            rocketChatWizardPage.Controls.Add(tableLayoutPanelEx_rocketchat);
            resources.ApplyResources(rocketChatWizardPage, "rocketChatWizardPage");
            rocketChatWizardPage.Name = "rocketChatWizardPage";
            rocketChatWizardPage.CloseFromNext += rocketChatWizardPage_CloseFromNext;

            resources.ApplyResources(tableLayoutPanelEx_rocketchat, "tableLayoutPanelEx_rocketchat");
            tableLayoutPanelEx_rocketchat.Controls.Add(label_rocketchat_accountName, 0, 0);
            tableLayoutPanelEx_rocketchat.Controls.Add(textBox_rocketchat_accountName, 1, 0);
            tableLayoutPanelEx_rocketchat.Controls.Add(label_rocketchat_ServerUrl, 0, 1);
            tableLayoutPanelEx_rocketchat.Controls.Add(textBox_rocketchat_serverUrl, 1, 1);
            tableLayoutPanelEx_rocketchat.Controls.Add(label_rocketchat_UserName, 0, 2);
            tableLayoutPanelEx_rocketchat.Controls.Add(textBox_rocketchat_userName, 1, 2);
            tableLayoutPanelEx_rocketchat.Controls.Add(label_rocketchat_pass, 0, 3);
            tableLayoutPanelEx_rocketchat.Controls.Add(textBox_rocketchat_pass, 1, 3);
            tableLayoutPanelEx_rocketchat.Name = "tableLayoutPanelEx_rocketchat";
            // 
            // label_rocketchat_accountName
            // 
            resources.ApplyResources(label_rocketchat_accountName, "label_rocketchat_accountName");
            label_rocketchat_accountName.Name = "label_rocketchat_accountName";
            // 
            // textBox_rocketchat_accountName
            // 
            resources.ApplyResources(textBox_rocketchat_accountName, "textBox_rocketchat_accountName");
            textBox_rocketchat_accountName.Name = "textBox_rocketchat_accountName";
            textBox_rocketchat_accountName.TextChanged += textBox_rocketchat_TextChanged;

            resources.ApplyResources(label_rocketchat_ServerUrl, "label_rocketchat_ServerUrl");
            label_rocketchat_ServerUrl.Name = "label_rocketchat_ServerUrl";
            // 
            // textBox_rocketchat_serverUrl
            // 
            resources.ApplyResources(textBox_rocketchat_serverUrl, "textBox_rocketchat_serverUrl");
            textBox_rocketchat_serverUrl.Name = "textBox_rocketchat_serverUrl";
            textBox_rocketchat_serverUrl.TextChanged += textBox_rocketchat_TextChanged;

            resources.ApplyResources(label_rocketchat_UserName, "label_rocketchat_UserName");
            label_rocketchat_UserName.Name = "label_rocketchat_UserName";
            // 
            // textBox_rocketchat_userName
            // 
            resources.ApplyResources(textBox_rocketchat_userName, "textBox_rocketchat_userName");
            textBox_rocketchat_userName.Name = "textBox_rocketchat_userName";
            textBox_rocketchat_userName.TextChanged += textBox_rocketchat_TextChanged;

            resources.ApplyResources(label_rocketchat_pass, "label_rocketchat_pass");
            label_rocketchat_pass.Name = "label_rocketchat_pass";
            // 
            // textBox_rocketchat_pass
            // 
            resources.ApplyResources(textBox_rocketchat_pass, "textBox_rocketchat_pass");
            textBox_rocketchat_pass.Name = "textBox_rocketchat_pass";
            textBox_rocketchat_pass.TextChanged += textBox_rocketchat_TextChanged;

            matrixWizardPage.ContentControl = tableLayoutPanelEx_matrix;
            matrixWizardPage.Controls.Add(tableLayoutPanelEx_matrix);
            resources.ApplyResources(matrixWizardPage, "matrixWizardPage");
            matrixWizardPage.Name = "matrixWizardPage";
            matrixWizardPage.CloseFromNext += matrixWizardPage_CloseFromNext;


      
            tableLayoutPanelEx_matrix.Controls.Add(label_matrix_accountName, 0, 0);
            tableLayoutPanelEx_matrix.Controls.Add(textBox_matrix_accountName, 1, 0);
            tableLayoutPanelEx_matrix.Controls.Add(label_matrix_ServerUrl, 0, 1);
            tableLayoutPanelEx_matrix.Controls.Add(textBox_matrix_serverUrl, 1, 1);
            tableLayoutPanelEx_matrix.Controls.Add(label_matrix_UserName, 0, 2);
            tableLayoutPanelEx_matrix.Controls.Add(textBox_matrix_userName, 1, 2);
            tableLayoutPanelEx_matrix.Controls.Add(label_matrix_pass, 0, 3);
            tableLayoutPanelEx_matrix.Controls.Add(textBox_matrix_pass, 1, 3);
            resources.ApplyResources(tableLayoutPanelEx_matrix, "tableLayoutPanelEx_matrix");
            tableLayoutPanelEx_matrix.Name = "tableLayoutPanelEx_matrix";
            // 
            // label_matrix_accountName
            // 
            resources.ApplyResources(label_matrix_accountName, "label_matrix_accountName");
            label_matrix_accountName.Name = "label_matrix_accountName";
            // 
            // textBox_matrix_accountName
            // 
            resources.ApplyResources(textBox_matrix_accountName, "textBox_matrix_accountName");
            textBox_matrix_accountName.Name = "textBox_matrix_accountName";
            textBox_matrix_accountName.TextChanged += textBox_matrix_TextChanged;

            resources.ApplyResources(label_matrix_ServerUrl, "label_matrix_ServerUrl");
            label_matrix_ServerUrl.Name = "label_matrix_ServerUrl";
            // 
            // textBox_matrix_serverUrl
            // 
            resources.ApplyResources(textBox_matrix_serverUrl, "textBox_matrix_serverUrl");
            textBox_matrix_serverUrl.Name = "textBox_matrix_serverUrl";
            textBox_matrix_serverUrl.TextChanged += textBox_matrix_TextChanged;

            resources.ApplyResources(label_matrix_UserName, "label_matrix_UserName");
            label_matrix_UserName.Name = "label_matrix_UserName";
            // 
            // textBox_matrix_userName
            // 
            resources.ApplyResources(textBox_matrix_userName, "textBox_matrix_userName");
            textBox_matrix_userName.Name = "textBox_matrix_userName";
            textBox_matrix_userName.TextChanged += textBox_matrix_TextChanged;

            resources.ApplyResources(label_matrix_pass, "label_matrix_pass");
            label_matrix_pass.Name = "label_matrix_pass";
            // 
            // textBox_matrix_pass
            // 
            resources.ApplyResources(textBox_matrix_pass, "textBox_matrix_pass");
            textBox_matrix_pass.Name = "textBox_matrix_pass";
            textBox_matrix_pass.TextChanged += textBox_matrix_TextChanged;

            teamChatWizardPage.ContentControl = tableLayoutPanelEx_TeamChat;
            teamChatWizardPage.Controls.Add(tableLayoutPanelEx_TeamChat);
            resources.ApplyResources(teamChatWizardPage, "teamChatWizardPage");
            teamChatWizardPage.Name = "teamChatWizardPage";
            teamChatWizardPage.CloseFromNext += teamChatWizardPage_CloseFromNext;

			resources.ApplyResources(tableLayoutPanelEx_TeamChat, "tableLayoutPanelEx_TeamChat");
            tableLayoutPanelEx_TeamChat.Controls.Add(label_teamchat_serverUrl, 0, 1);
            tableLayoutPanelEx_TeamChat.Controls.Add(label_teamchat_userName, 0, 2);
            tableLayoutPanelEx_TeamChat.Controls.Add(label_teamchat_pass, 0, 3);
            tableLayoutPanelEx_TeamChat.Controls.Add(label_teamchat_accountName, 0, 0);
            tableLayoutPanelEx_TeamChat.Controls.Add(textBox_teamchat_accountName, 1, 0);
            tableLayoutPanelEx_TeamChat.Controls.Add(textBox_teamchat_serverUrl, 1, 1);
            tableLayoutPanelEx_TeamChat.Controls.Add(textBox_teamchat_userName, 1, 2);
            tableLayoutPanelEx_TeamChat.Controls.Add(textBox_teamchat_pass, 1, 3);
            tableLayoutPanelEx_TeamChat.Name = "tableLayoutPanelEx_TeamChat";
            // 
            // label_teamchat_serverUrl
            // 
            resources.ApplyResources(label_teamchat_serverUrl, "label_teamchat_serverUrl");
            label_teamchat_serverUrl.Name = "label_teamchat_serverUrl";
            // 
            // label_teamchat_userName
            // 
            resources.ApplyResources(label_teamchat_userName, "label_teamchat_userName");
            label_teamchat_userName.Name = "label_teamchat_userName";

            resources.ApplyResources(label_teamchat_pass, "label_teamchat_pass");
            label_teamchat_pass.Name = "label_teamchat_pass";
            // 
            // label_teamchat_accountName
            // 
            resources.ApplyResources(label_teamchat_accountName, "label_teamchat_accountName");
            label_teamchat_accountName.Name = "label_teamchat_accountName";
            // 
            // textBox_teamchat_accountName
            // 
            resources.ApplyResources(textBox_teamchat_accountName, "textBox_teamchat_accountName");
            textBox_teamchat_accountName.Name = "textBox_teamchat_accountName";
            textBox_teamchat_accountName.TextChanged += textBox_teamchat_TextChanged;

            resources.ApplyResources(textBox_teamchat_serverUrl, "textBox_teamchat_serverUrl");
            textBox_teamchat_serverUrl.Name = "textBox_teamchat_serverUrl";
            textBox_teamchat_serverUrl.TextChanged += textBox_teamchat_TextChanged;

            resources.ApplyResources(textBox_teamchat_userName, "textBox_teamchat_userName");
            textBox_teamchat_userName.Name = "textBox_teamchat_userName";
            textBox_teamchat_userName.TextChanged += textBox_teamchat_TextChanged;

            resources.ApplyResources(textBox_teamchat_pass, "textBox_teamchat_pass");
            textBox_teamchat_pass.Name = "textBox_teamchat_pass";
            textBox_teamchat_pass.TextChanged += textBox_teamchat_TextChanged;


            exchangeWizardPage.ContentControl = tableLayout_Exchange_Information;
            exchangeWizardPage.Controls.Add(tableLayout_Exchange_Information);
            resources.ApplyResources(exchangeWizardPage, "exchangeWizardPage");
            exchangeWizardPage.Name = "exchangeWizardPage";
            exchangeWizardPage.Tag = "";
            exchangeWizardPage.CloseFromNext += exchangeWizardPage_CloseFromNext;
            exchangeWizardPage.ShowFromBack += exchangeWizardPage_ShowFromBack;
            exchangeWizardPage.ShowFromNext += exchangeWizardPage_ShowFromNext;
            //
            // tableLayout_Exchange_Information
            //
            resources.ApplyResources(tableLayout_Exchange_Information, "tableLayout_Exchange_Information");
            tableLayout_Exchange_Information.Controls.Add(label8, 0, 0);
            tableLayout_Exchange_Information.Controls.Add(label_Exchange_Email, 0, 2);
            tableLayout_Exchange_Information.Controls.Add(text_Exchange_Email, 1, 2);
            tableLayout_Exchange_Information.Controls.Add(label_Exchange_Username, 0, 4);
            tableLayout_Exchange_Information.Controls.Add(text_Exchange_Username, 1, 4);
            tableLayout_Exchange_Information.Controls.Add(label_Exchange_Password, 0, 6);
            tableLayout_Exchange_Information.Controls.Add(text_Exchange_Password, 1, 6);
            tableLayout_Exchange_Information.Controls.Add(tableLayoutPanelEx8, 1, 7);
            tableLayout_Exchange_Information.Controls.Add(label_Exchange_ServerProblem, 0, 8);
            tableLayout_Exchange_Information.Controls.Add(linkLabel_Exchange_AdvancedSettings, 1, 9);
            tableLayout_Exchange_Information.Controls.Add(label_ExchangeServer, 0, 10);
            tableLayout_Exchange_Information.Controls.Add(text_Exchange_Server, 1, 10);
            tableLayout_Exchange_Information.Name = "tableLayout_Exchange_Information";
            //
            // label8
            //
            tableLayout_Exchange_Information.SetColumnSpan(label8, 2);
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            //
            // label_Exchange_Email
            //
            resources.ApplyResources(label_Exchange_Email, "label_Exchange_Email");
            label_Exchange_Email.Name = "label_Exchange_Email";
            //
            // text_Exchange_Email
            //
            resources.ApplyResources(text_Exchange_Email, "text_Exchange_Email");
            text_Exchange_Email.Name = "text_Exchange_Email";
            //
            // label_Exchange_Username
            //
            resources.ApplyResources(label_Exchange_Username, "label_Exchange_Username");
            label_Exchange_Username.Name = "label_Exchange_Username";
            //
            // text_Exchange_Username
            //
            resources.ApplyResources(text_Exchange_Username, "text_Exchange_Username");
            text_Exchange_Username.Name = "text_Exchange_Username";
            //
            // label_Exchange_Password
            //
            resources.ApplyResources(label_Exchange_Password, "label_Exchange_Password");
            label_Exchange_Password.Name = "label_Exchange_Password";
            //
            // text_Exchange_Password
            //
            resources.ApplyResources(text_Exchange_Password, "text_Exchange_Password");
            text_Exchange_Password.Name = "text_Exchange_Password";
            text_Exchange_Password.UseSystemPasswordChar = true;
            //
            // tableLayoutPanelEx8
            //
            resources.ApplyResources(tableLayoutPanelEx8, "tableLayoutPanelEx8");
            tableLayoutPanelEx8.Controls.Add(label_Exchange_Autodiscover, 0, 0);
            tableLayoutPanelEx8.Controls.Add(controlButtonAutodiscover, 1, 0);
            tableLayoutPanelEx8.Name = "tableLayoutPanelEx8";
            //
            // label_Exchange_Autodiscover
            //
            resources.ApplyResources(label_Exchange_Autodiscover, "label_Exchange_Autodiscover");
            label_Exchange_Autodiscover.Name = "label_Exchange_Autodiscover";
            //
            // controlButtonAutodiscover
            //
            resources.ApplyResources(controlButtonAutodiscover, "controlButtonAutodiscover");
            controlButtonAutodiscover.BitmapSource = global::RenriVel.Properties.Resources.btnGreen;
            controlButtonAutodiscover.DisabledBitmapSource = global::RenriVel.Properties.Resources.btnGreenDisabled;
            controlButtonAutodiscover.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            controlButtonAutodiscover.Name = "controlButtonAutodiscover";
            controlButtonAutodiscover.Type = UI.Controls.controlButton.ButtonType.PushAndHighlight;
            controlButtonAutodiscover.Click += controlButtonAutodiscover_Click;
            //
            // label_Exchange_ServerProblem
            //
            tableLayout_Exchange_Information.SetColumnSpan(label_Exchange_ServerProblem, 2);
            resources.ApplyResources(label_Exchange_ServerProblem, "label_Exchange_ServerProblem");
            label_Exchange_ServerProblem.Name = "label_Exchange_ServerProblem";
            //
            // linkLabel_Exchange_AdvancedSettings
            //
            resources.ApplyResources(linkLabel_Exchange_AdvancedSettings, "linkLabel_Exchange_AdvancedSettings");
            linkLabel_Exchange_AdvancedSettings.Name = "linkLabel_Exchange_AdvancedSettings";
            linkLabel_Exchange_AdvancedSettings.TabStop = true;
            linkLabel_Exchange_AdvancedSettings.LinkClicked += linkLabel_Exchange_AdvancedSettings_LinkClicked;
            //
            // label_ExchangeServer
            //
            resources.ApplyResources(label_ExchangeServer, "label_ExchangeServer");
            label_ExchangeServer.Name = "label_ExchangeServer";
            //
            // text_Exchange_Server
            //
            resources.ApplyResources(text_Exchange_Server, "text_Exchange_Server");
            text_Exchange_Server.Name = "text_Exchange_Server";


            // 
            // Pgp wizard page
            //
            resources.ApplyResources(pgpWizardPage, "pgpWizardPage");
            pgpWizardPage.ContentControl = tableLayout_Pgp;
            pgpWizardPage.Controls.Add(tableLayout_Pgp);
            pgpWizardPage.Name = "pgpWizardPage";
            pgpWizardPage.Tag = "";
            pgpWizardPage.CloseFromNext += pgpWizardPage_CloseFromNext;
            pgpWizardPage.ShowFromBack += pgpWizardPage_ClearCertificate;
            pgpWizardPage.ShowFromNext += pgpWizardPage_ShowFromNext;

            // 
            // tableLayout_Pgp
            // 
            resources.ApplyResources(tableLayout_Pgp, "tableLayout_Pgp");
            tableLayout_Pgp.Controls.Add(label_Pgp_Description, 0, 1);
            tableLayout_Pgp.Controls.Add(linkLabel_Pgp_LearnMore, 0, 2);
            tableLayout_Pgp.Controls.Add(controlOptionSelector_Pgp_DontSetup, 0, 3);
            tableLayout_Pgp.Controls.Add(controlOptionSelector_Pgp_CreateNew, 0, 4);
            tableLayout_Pgp.Controls.Add(controlOptionSelector_Pgp_ImportExisting, 0, 5);
            tableLayout_Pgp.Controls.Add(check_Pgp_DontShowAgain, 0, 6);
            tableLayout_Pgp.Name = "tableLayout_Pgp";
            // 
            // label_Pgp_Description
            // 
            resources.ApplyResources(label_Pgp_Description, "label_Pgp_Description");
            label_Pgp_Description.Name = "label_Pgp_Description";
            // 
            // linkLabel_Pgp_LearnMore
            // 
            resources.ApplyResources(linkLabel_Pgp_LearnMore, "linkLabel_Pgp_LearnMore");
            linkLabel_Pgp_LearnMore.Name = "linkLabel_Pgp_LearnMore";
            linkLabel_Pgp_LearnMore.TabStop = true;
            linkLabel_Pgp_LearnMore.LinkClicked += linkLabel_Pgp_LearnMore_LinkClicked;
            // 
            // controlOptionSelector_Pgp_DontSetup
            // 
            controlOptionSelector_Pgp_DontSetup.Checked = true;
            resources.ApplyResources(controlOptionSelector_Pgp_DontSetup, "controlOptionSelector_Pgp_DontSetup");
            controlOptionSelector_Pgp_DontSetup.ImageInvertAlgorithm = ImageInvertAlgorithm.Inkscape;
            controlOptionSelector_Pgp_DontSetup.ImageSize = new System.Drawing.Size(64, 64);
            controlOptionSelector_Pgp_DontSetup.Name = "controlOptionSelector_Pgp_DontSetup";
            controlOptionSelector_Pgp_DontSetup.DoubleClick += controlOptionSelector_DoubleClick;
            // 
            // controlOptionSelector_Pgp_CreateNew
            // 
            resources.ApplyResources(controlOptionSelector_Pgp_CreateNew, "controlOptionSelector_Pgp_CreateNew");
            controlOptionSelector_Pgp_CreateNew.ImageInvertAlgorithm = ImageInvertAlgorithm.Inkscape;
            controlOptionSelector_Pgp_CreateNew.ImageSize = new System.Drawing.Size(64, 64);
            controlOptionSelector_Pgp_CreateNew.Name = "controlOptionSelector_Pgp_CreateNew";
            controlOptionSelector_Pgp_CreateNew.DoubleClick += controlOptionSelector_DoubleClick;
            // 
            // controlOptionSelector_Pgp_ImportExisting
            // 
            resources.ApplyResources(controlOptionSelector_Pgp_ImportExisting, "controlOptionSelector_Pgp_ImportExisting");
            controlOptionSelector_Pgp_ImportExisting.ImageInvertAlgorithm = ImageInvertAlgorithm.Inkscape;
            controlOptionSelector_Pgp_ImportExisting.ImageSize = new System.Drawing.Size(64, 64);
            controlOptionSelector_Pgp_ImportExisting.Name = "controlOptionSelector_Pgp_ImportExisting";
            controlOptionSelector_Pgp_ImportExisting.TabStop = false;
            controlOptionSelector_Pgp_ImportExisting.DoubleClick += controlOptionSelector_DoubleClick;
            // 
            // check_Pgp_DontShowAgain
            // 
            resources.ApplyResources(check_Pgp_DontShowAgain, "check_Pgp_DontShowAgain");
            check_Pgp_DontShowAgain.Name = "check_Pgp_DontShowAgain";


            //
            //oxAppSuiteWizardPage
            //
            oxAppSuiteWizardPage.ContentControl = panel_OXAppSuite;
            oxAppSuiteWizardPage.Controls.Add(panel_OXAppSuite);
            resources.ApplyResources(oxAppSuiteWizardPage, "oxAppSuiteWizardPage");
            oxAppSuiteWizardPage.Name = "oxAppSuiteWizardPage";
            oxAppSuiteWizardPage.Tag = "details";
            oxAppSuiteWizardPage.CloseFromNext += oxAppSuiteWizardPage_CloseFromNext;
            oxAppSuiteWizardPage.ShowFromBack += oxAppSuiteWizardPage_ShowFromBack;
            oxAppSuiteWizardPage.ShowFromNext += oxAppSuiteWizardPage_ShowFromNext;
            // 
            // panel_OXAppSuite
            // 
            panel_OXAppSuite.Controls.Add(calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials);
            panel_OXAppSuite.Controls.Add(lblClickNextToSkipOxStep);
            resources.ApplyResources(panel_OXAppSuite, "panel_OXAppSuite");
            panel_OXAppSuite.Name = "panel_OXAppSuite";
            // 
            // calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials
            // 
            resources.ApplyResources(calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials, "calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials");
            calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials.Name = "calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials";
            calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials.LocationTextChanged += oxAppSuiteCredentialsPanel_OnLocationTextChanged;
            // 
            // lblClickNextToSkipOxStep
            // 
            resources.ApplyResources(lblClickNextToSkipOxStep, "lblClickNextToSkipOxStep");
            lblClickNextToSkipOxStep.Name = "lblClickNextToSkipOxStep";

            //
            //cardDavOnlyWizardPage
            //
            cardDavOnlyWizardPage.ContentControl = panel_CardDav;
            cardDavOnlyWizardPage.Controls.Add(panel_CardDav);
            resources.ApplyResources(cardDavOnlyWizardPage, "cardDavOnlyWizardPage");
            cardDavOnlyWizardPage.Name = "cardDavOnlyWizardPage";
            cardDavOnlyWizardPage.Tag = "details";
            cardDavOnlyWizardPage.CloseFromNext += carDavOnlyWizardPage_CloseFromNext;
            cardDavOnlyWizardPage.ShowFromBack += cardDavOnlyWizardPage_ShowFromBack;
            cardDavOnlyWizardPage.ShowFromNext += cardDavOnlyWizardPage_ShowFromNext;
            // 
            // panel_CardDav
            // 
            panel_CardDav.Controls.Add(calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly);
            panel_CardDav.Controls.Add(lblClickNextToSkipCardDavStep);
            resources.ApplyResources(panel_CardDav, "panel_CardDav");
            panel_CardDav.Name = "panel_CardDav";
            // 
            // calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly
            // 
            resources.ApplyResources(calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly, "calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly");
            calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly.Name = "calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly";
            calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly.LocationTextChanged += cardDavOnlyPanel_OnLocationTextChanged;
            // 
            // lblClickNextToSkipCardDavStep
            // 
            resources.ApplyResources(lblClickNextToSkipCardDavStep, "lblClickNextToSkipCardDavStep");
            lblClickNextToSkipCardDavStep.Name = "lblClickNextToSkipCardDavStep";


            //
            //calDavOnlyWizardPage
            //
            calDavOnlyWizardPage.ContentControl = panel_CalDav;
            calDavOnlyWizardPage.Controls.Add(panel_CalDav);
            resources.ApplyResources(calDavOnlyWizardPage, "calDavOnlyWizardPage");
            calDavOnlyWizardPage.Name = "calDavOnlyWizardPage";
            calDavOnlyWizardPage.CloseFromNext += calDavOnlyWizardPage_CloseFromNext;
            calDavOnlyWizardPage.ShowFromBack += calDavOnlyWizardPage_ShowFromBack;
            calDavOnlyWizardPage.ShowFromNext += calDavOnlyWizardPage_ShowFromNext;
            // 
            // panel_CalDav
            // 
            panel_CalDav.Controls.Add(calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly);
            panel_CalDav.Controls.Add(lblClickNextToSkipCalDavStep);
            resources.ApplyResources(panel_CalDav, "panel_CalDav");
            panel_CalDav.Name = "panel_CalDav";
            // 
            // calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly
            // 
            resources.ApplyResources(calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly, "calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly");
            calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly.Name = "calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly";
            calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly.LocationTextChanged += calDavPanel_OnLocationTextChanged;
            // 
            // lblClickNextToSkipCalDavStep
            // 
            resources.ApplyResources(lblClickNextToSkipCalDavStep, "lblClickNextToSkipCalDavStep");
            lblClickNextToSkipCalDavStep.Name = "lblClickNextToSkipCalDavStep";

            // 
            // finishWizardPage
            // 
            resources.ApplyResources(finishWizardPage, "finishWizardPage");
            finishWizardPage.ContentControl = tableLayout_Finish;
            finishWizardPage.Controls.Add(tableLayout_Finish);
            finishWizardPage.IsFinishPage = true;
            finishWizardPage.Name = "finishWizardPage";
            finishWizardPage.Tag = "";
            finishWizardPage.CloseFromBack += finishWizardPage_CloseFromBack;
            finishWizardPage.ShowFromNext += finishWizardPage_ShowFromNext;

            // 
            // tableLayout_Finish
            // 
            resources.ApplyResources(tableLayout_Finish, "tableLayout_Finish");
            tableLayout_Finish.Controls.Add(label_Finish_Congratulations2, 0, 0);
            tableLayout_Finish.Controls.Add(separatorBox_AccountAvatar, 0, 1);
            tableLayout_Finish.Controls.Add(separatorBox_Sync, 0, 2);
            tableLayout_Finish.Controls.Add(separatorBox_Finish_Synchronization, 0, 3);
            tableLayout_Finish.Controls.Add(labelNote, 0, 5);
            tableLayout_Finish.Controls.Add(tablePOP3Folders, 0, 6);
            tableLayout_Finish.Name = "tableLayout_Finish";
            // 
            // label_Finish_Congratulations2
            // 
            resources.ApplyResources(label_Finish_Congratulations2, "label_Finish_Congratulations2");
            label_Finish_Congratulations2.Name = "label_Finish_Congratulations2";
            // 
            // separatorBox_AccountAvatar
            // 
            resources.ApplyResources(separatorBox_AccountAvatar, "separatorBox_AccountAvatar");
            separatorBox_AccountAvatar.BoxStyle = global::RenriVel.Common.UI.Controls.SeparatorBox.Style.Line;
            separatorBox_AccountAvatar.Controls.Add(tableLayoutPanelEx3);
            separatorBox_AccountAvatar.Name = "separatorBox_AccountAvatar";
            // 
            // tableLayoutPanelEx3
            // 
            resources.ApplyResources(tableLayoutPanelEx3, "tableLayoutPanelEx3");
            tableLayoutPanelEx3.Controls.Add(controlChooseAccountAvatar, 0, 0);
            tableLayoutPanelEx3.Controls.Add(linkLabel_ChangeAvatar, 1, 0);
            tableLayoutPanelEx3.Name = "tableLayoutPanelEx3";
            // 
            // controlChooseAccountAvatar
            // 
            resources.ApplyResources(controlChooseAccountAvatar, "controlChooseAccountAvatar");
            controlChooseAccountAvatar.Name = "controlChooseAccountAvatar";
            controlChooseAccountAvatar.AvatarChanged += controlChooseAccountAvatar_AvatarChanged;
            // 
            // linkLabel_ChangeAvatar
            // 
            resources.ApplyResources(linkLabel_ChangeAvatar, "linkLabel_ChangeAvatar");
            linkLabel_ChangeAvatar.Name = "linkLabel_ChangeAvatar";
            linkLabel_ChangeAvatar.TabStop = true;
            linkLabel_ChangeAvatar.LinkClicked += linkLabel_ChangeAvatar_LinkClicked;
            // 
            // separatorBox_Sync
            // 
            resources.ApplyResources(separatorBox_Sync, "separatorBox_Sync");
            separatorBox_Sync.BoxStyle = global::RenriVel.Common.UI.Controls.SeparatorBox.Style.Line;
            separatorBox_Sync.Controls.Add(flowLayoutPanel_Services);
            separatorBox_Sync.Name = "separatorBox_Sync";
            // 
            // flowLayoutPanel_Services
            // 
            resources.ApplyResources(flowLayoutPanel_Services, "flowLayoutPanel_Services");
            flowLayoutPanel_Services.Controls.Add(label_Finish_Sync);
            flowLayoutPanel_Services.Name = "flowLayoutPanel_Services";
            // 
            // label_Finish_Sync
            // 
            resources.ApplyResources(label_Finish_Sync, "label_Finish_Sync");
            flowLayoutPanel_Services.SetFlowBreak(label_Finish_Sync, true);
            label_Finish_Sync.Name = "label_Finish_Sync";
            // 
            // separatorBox_Finish_Synchronization
            // 
            resources.ApplyResources(separatorBox_Finish_Synchronization, "separatorBox_Finish_Synchronization");
            separatorBox_Finish_Synchronization.BoxStyle = global::RenriVel.Common.UI.Controls.SeparatorBox.Style.Line;
            separatorBox_Finish_Synchronization.Controls.Add(tableLayoutSynchronization);
            separatorBox_Finish_Synchronization.Name = "separatorBox_Finish_Synchronization";
            // 
            // tableLayoutSynchronization
            // 
            resources.ApplyResources(tableLayoutSynchronization, "tableLayoutSynchronization");
            tableLayoutSynchronization.Controls.Add(labelLimitedTimeSync, 0, 0);
            tableLayoutSynchronization.Controls.Add(comboBoxLimitedTimeSync, 1, 0);
            tableLayoutSynchronization.Controls.Add(checkSynchronize, 0, 1);
            tableLayoutSynchronization.Controls.Add(tableLayoutPanelEx10, 0, 2);
            tableLayoutSynchronization.Controls.Add(check_Finish_IncludeInEmSync, 0, 3);
            tableLayoutSynchronization.Name = "tableLayoutSynchronization";
            // 
            // labelLimitedTimeSync
            // 
            resources.ApplyResources(labelLimitedTimeSync, "labelLimitedTimeSync");
            labelLimitedTimeSync.Name = "labelLimitedTimeSync";
            // 
            // comboBoxLimitedTimeSync
            // 
            resources.ApplyResources(comboBoxLimitedTimeSync, "comboBoxLimitedTimeSync");
            comboBoxLimitedTimeSync.Items.Add(resources.GetString("comboBoxLimitedTimeSync.Items"));
            comboBoxLimitedTimeSync.Name = "comboBoxLimitedTimeSync";
            // 
            // checkSynchronize
            // 
            tableLayoutSynchronization.SetColumnSpan(checkSynchronize, 2);
            resources.ApplyResources(checkSynchronize, "checkSynchronize");
            checkSynchronize.Name = "checkSynchronize";
            checkSynchronize.CheckedChanged += checkSynchronize_CheckedChanged;
            // 
            // tableLayoutPanelEx10
            // 
            resources.ApplyResources(tableLayoutPanelEx10, "tableLayoutPanelEx10");
            tableLayoutSynchronization.SetColumnSpan(tableLayoutPanelEx10, 2);
            tableLayoutPanelEx10.Controls.Add(labelEx1, 0, 0);
            tableLayoutPanelEx10.Controls.Add(comboBoxOfflineSync, 1, 0);
            tableLayoutPanelEx10.Name = "tableLayoutPanelEx10";
            // 
            // labelEx1
            // 
            resources.ApplyResources(labelEx1, "labelEx1");
            labelEx1.Name = "labelEx1";
            // 
            // comboBoxOfflineSync
            // 
            resources.ApplyResources(comboBoxOfflineSync, "comboBoxOfflineSync");
            comboBoxOfflineSync.Items.Add(resources.GetString("comboBoxOfflineSync.Items"));
            comboBoxOfflineSync.Items.Add(resources.GetString("comboBoxOfflineSync.Items1"));
            comboBoxOfflineSync.Items.Add(resources.GetString("comboBoxOfflineSync.Items2"));
            comboBoxOfflineSync.Name = "comboBoxOfflineSync";
            comboBoxOfflineSync.SelectedIndex = 1;
            // 
            // check_Finish_IncludeInEmSync
            // 
            resources.ApplyResources(check_Finish_IncludeInEmSync, "check_Finish_IncludeInEmSync");
            check_Finish_IncludeInEmSync.Name = "check_Finish_IncludeInEmSync";
            check_Finish_IncludeInEmSync.CheckedChanged += check_Finish_IncludeInEmSync_CheckedChanged;
            // 
            // labelNote
            // 
            resources.ApplyResources(labelNote, "labelNote");
            labelNote.Name = "labelNote";
            // 
            // tablePOP3Folders
            // 
            resources.ApplyResources(tablePOP3Folders, "tablePOP3Folders");
            tablePOP3Folders.Controls.Add(label_Finish_AccountFoldersLocation, 0, 0);
            tablePOP3Folders.Controls.Add(radioButton_Finish_Pop3SeparateTree, 0, 1);
            tablePOP3Folders.Controls.Add(radioButton_Finish_Pop3LocalFolders, 0, 2);
            tablePOP3Folders.Name = "tablePOP3Folders";
            // 
            // label_Finish_AccountFoldersLocation
            // 
            resources.ApplyResources(label_Finish_AccountFoldersLocation, "label_Finish_AccountFoldersLocation");
            label_Finish_AccountFoldersLocation.Name = "label_Finish_AccountFoldersLocation";
            // 
            // radioButton_Finish_Pop3SeparateTree
            // 
            radioButton_Finish_Pop3SeparateTree.Checked = true;
            resources.ApplyResources(radioButton_Finish_Pop3SeparateTree, "radioButton_Finish_Pop3SeparateTree");
            radioButton_Finish_Pop3SeparateTree.Name = "radioButton_Finish_Pop3SeparateTree";
            // 
            // radioButton_Finish_Pop3LocalFolders
            // 
            resources.ApplyResources(radioButton_Finish_Pop3LocalFolders, "radioButton_Finish_Pop3LocalFolders");
            radioButton_Finish_Pop3LocalFolders.Name = "radioButton_Finish_Pop3LocalFolders";


            // 
            // accountDetailsWizardPage
            // 
            accountDetailsWizardPage.ContentControl = tableLayout_AccountDetails;
            accountDetailsWizardPage.Controls.Add(tableLayout_AccountDetails);
            resources.ApplyResources(accountDetailsWizardPage, "accountDetailsWizardPage");
            accountDetailsWizardPage.Name = "accountDetailsWizardPage";
            accountDetailsWizardPage.Tag = "";
            accountDetailsWizardPage.CloseFromBack += accountDetailsWizardPage_CloseFromBack;
            accountDetailsWizardPage.CloseFromNext += accountDetailsWizardPage_CloseFromNext;
            accountDetailsWizardPage.ShowFromNext += accountDetailsWizardPage_ShowFromNext;
            // 
            // tableLayout_AccountDetails
            // 
            resources.ApplyResources(tableLayout_AccountDetails, "tableLayout_AccountDetails");
            tableLayout_AccountDetails.Controls.Add(label_AccountDetails_Description, 0, 0);
            tableLayout_AccountDetails.Controls.Add(label_AccountDetails_UserName, 0, 1);
            tableLayout_AccountDetails.Controls.Add(text_AccountDetails_UserName, 1, 1);
            tableLayout_AccountDetails.Controls.Add(label_AccountDetails_UserNameHint, 1, 2);
            tableLayout_AccountDetails.Controls.Add(label_AccountDetails_AccountName, 0, 3);
            tableLayout_AccountDetails.Controls.Add(text_AccountDetails_AccountName, 1, 3);
            tableLayout_AccountDetails.Controls.Add(label_AccountDetails_AccountNameHint, 1, 4);
            tableLayout_AccountDetails.Name = "tableLayout_AccountDetails";
            // 
            // label_AccountDetails_Description
            // 
            tableLayout_AccountDetails.SetColumnSpan(label_AccountDetails_Description, 2);
            resources.ApplyResources(label_AccountDetails_Description, "label_AccountDetails_Description");
            label_AccountDetails_Description.Name = "label_AccountDetails_Description";
            // 
            // label_AccountDetails_UserName
            // 
            resources.ApplyResources(label_AccountDetails_UserName, "label_AccountDetails_UserName");
            label_AccountDetails_UserName.Name = "label_AccountDetails_UserName";
            // 
            // text_AccountDetails_UserName
            // 
            resources.ApplyResources(text_AccountDetails_UserName, "text_AccountDetails_UserName");
            text_AccountDetails_UserName.Name = "text_AccountDetails_UserName";
            // 
            // label_AccountDetails_UserNameHint
            // 
            resources.ApplyResources(label_AccountDetails_UserNameHint, "label_AccountDetails_UserNameHint");
            label_AccountDetails_UserNameHint.Name = "label_AccountDetails_UserNameHint";
            // 
            // label_AccountDetails_AccountName
            // 
            resources.ApplyResources(label_AccountDetails_AccountName, "label_AccountDetails_AccountName");
            label_AccountDetails_AccountName.Name = "label_AccountDetails_AccountName";
            // 
            // text_AccountDetails_AccountName
            // 
            resources.ApplyResources(text_AccountDetails_AccountName, "text_AccountDetails_AccountName");
            text_AccountDetails_AccountName.Name = "text_AccountDetails_AccountName";
            // 
            // label_AccountDetails_AccountNameHint
            // 
            resources.ApplyResources(label_AccountDetails_AccountNameHint, "label_AccountDetails_AccountNameHint");
            label_AccountDetails_AccountNameHint.Name = "label_AccountDetails_AccountNameHint";

            // 
            // jabberWizardPageRegisterForm
            // 
            jabberWizardPageRegisterForm.ContentControl = panel_jabberRegisterForm_Main;
            jabberWizardPageRegisterForm.Controls.Add(panel_jabberRegisterForm_Main);
            resources.ApplyResources(jabberWizardPageRegisterForm, "jabberWizardPageRegisterForm");
            jabberWizardPageRegisterForm.Name = "jabberWizardPageRegisterForm";
            jabberWizardPageRegisterForm.Tag = "";
            jabberWizardPageRegisterForm.CloseFromBack += jabberWizardPageRegisterForm_CloseFromBack;
            jabberWizardPageRegisterForm.CloseFromNext += jabberWizardPageRegisterForm_CloseFromNext;
            // 
            // panel_jabberRegisterForm_Main
            // 
            panel_jabberRegisterForm_Main.Controls.Add(controlJabberRegistrationForm);
            panel_jabberRegisterForm_Main.Controls.Add(table_jabberRegisterForm_Waiting);
            resources.ApplyResources(panel_jabberRegisterForm_Main, "panel_jabberRegisterForm_Main");
            panel_jabberRegisterForm_Main.Name = "panel_jabberRegisterForm_Main";
            // 
            // controlJabberRegistrationForm
            // 
            resources.ApplyResources(controlJabberRegistrationForm, "controlJabberRegistrationForm");
            controlJabberRegistrationForm.Name = "controlJabberRegistrationForm";
            // 
            // table_jabberRegisterForm_Waiting
            // 
            resources.ApplyResources(table_jabberRegisterForm_Waiting, "table_jabberRegisterForm_Waiting");
            table_jabberRegisterForm_Waiting.Controls.Add(controlWaiting_jabberRegisterForm_Waiting, 0, 0);
            table_jabberRegisterForm_Waiting.Controls.Add(label_jabberRegisterForm_Waiting, 1, 0);
            table_jabberRegisterForm_Waiting.Name = "table_jabberRegisterForm_Waiting";
            // 
            // controlWaiting_jabberRegisterForm_Waiting
            // 
            controlWaiting_jabberRegisterForm_Waiting.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(controlWaiting_jabberRegisterForm_Waiting, "controlWaiting_jabberRegisterForm_Waiting");
            controlWaiting_jabberRegisterForm_Waiting.Name = "controlWaiting_jabberRegisterForm_Waiting";
            controlWaiting_jabberRegisterForm_Waiting.ShowInAutomationContentView = false;
            controlWaiting_jabberRegisterForm_Waiting.TabStop = false;
            // 
            // label_jabberRegisterForm_Waiting
            // 
            resources.ApplyResources(label_jabberRegisterForm_Waiting, "label_jabberRegisterForm_Waiting");
            label_jabberRegisterForm_Waiting.Name = "label_jabberRegisterForm_Waiting";
            // 
            // jabberWizardPageRegisterNewAccount
            // 
            jabberWizardPageRegisterNewAccount.ContentControl = tableLayout_JabberRegister;
            jabberWizardPageRegisterNewAccount.Controls.Add(tableLayout_JabberRegister);
            resources.ApplyResources(jabberWizardPageRegisterNewAccount, "jabberWizardPageRegisterNewAccount");
            jabberWizardPageRegisterNewAccount.Name = "jabberWizardPageRegisterNewAccount";
            jabberWizardPageRegisterNewAccount.Tag = "";
            jabberWizardPageRegisterNewAccount.CloseFromBack += jabberWizardPageRegisterNewAccount_CloseFromBack;
            jabberWizardPageRegisterNewAccount.CloseFromNext += jabberWizardPageRegisterNewAccount_CloseFromNext;
            // 
            // tableLayout_JabberRegister
            // 
            resources.ApplyResources(tableLayout_JabberRegister, "tableLayout_JabberRegister");
            tableLayout_JabberRegister.Controls.Add(tableLayoutPanelEx5, 0, 0);
            tableLayout_JabberRegister.Controls.Add(tableLayoutPanelEx9, 0, 1);
            tableLayout_JabberRegister.Name = "tableLayout_JabberRegister";
            // 
            // tableLayoutPanelEx5
            // 
            resources.ApplyResources(tableLayoutPanelEx5, "tableLayoutPanelEx5");
            tableLayoutPanelEx5.Controls.Add(label_Jabber_JabberServerHost, 0, 0);
            tableLayoutPanelEx5.Controls.Add(combo_JabberRegisterNewAccount_JabberServerHost, 1, 0);
            tableLayoutPanelEx5.Controls.Add(cb_JabberRegisterNewAccount_UseSSL, 0, 1);
            tableLayoutPanelEx5.Name = "tableLayoutPanelEx5";
        }
        #endregion

    }
}
