/*
 * Builds the contact form's controls: four panels switched from the center toolbar, "add" context
 * menus whose items carry tag strings naming a field or purpose, and a caption menu with file,
 * contact and tools commands.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Interop;
using RenriVel.Storage.Application;
using RenriVel.Storage.Contact;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
	[AppContextForm]
	public partial class formContact : AccountHeaderFormWithToolbar
	{
		/// <summary>
		/// Layout is suspended on every container before children are added and resumed only at the
		/// end, so resource-applied sizes and positions settle in one pass.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formContact));
			this.controlDataGrid_Security_Certificates = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
			this.menuItem_PhonePurpose_Work = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_Fax = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_Car = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_Company = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_Home = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_FaxHome = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_Mobile = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_Other = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_OtherFax = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_Pager = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PhonePurpose_ISDN = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.tableLayout_Security_Certificates = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.flowLayout_Security_CertificatesActions = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.button_Security_ViewCertificate = new RenriVel.Common.UI.Controls.ControlButton();
			this.button_Security_CertificatesImport = new RenriVel.Common.UI.Controls.ControlButton();
			this.button_Security_CertificatesRemove = new RenriVel.Common.UI.Controls.ControlButton();
			this.label_Overview_Category = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_Overview_Company = new RenriVel.UI.Controls.TextBox.ControlContactCompanyTextBox();
			this.label_Overview_Company = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.combo_Overview_Category = new RenriVel.UI.Controls.ComboBoxCategory();
			this.controlPanelTabSwitcher1 = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelToolStripTabSwitcher();
			this.tabOverview = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
			this.tableLayoutPanel_Overview_General = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_ContactInformation = new RenriVel.Common.UI.Controls.SemiboldLabel();
			this.label_WorkDetails = new RenriVel.Common.UI.Controls.SemiboldLabel();
			this.tableLayoutPanel_Overview_Left = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.linkLabel_AddContactInformation = new RenriVel.Common.UI.Controls.LinkLabelEx();
			this.contextMenu_ContactInformation = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.toolStripMenuItem_Email = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddEmail_Email = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddEmail_Work = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddEmail_Home = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripMenuItem_Phone = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripMenuItem_Webpage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripMenuItem_IM = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.tableLayoutPanel_Overview_Right = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_Overview_JobTitle = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_Overview_JobTitle = new RenriVel.UI.Controls.TextBox.ControlContactJobTitleTextBox();
			this.tableLayoutPanel_Overview_BasicInfo = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_General = new RenriVel.Common.UI.Controls.SemiboldLabel();
			this.label_Overview_Name = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_Overview_FullName = new RenriVel.UI.Controls.ControlWithTextButton();
			this.controlAvatar = new RenriVel.UI.Controls.ControlChooseAvatar();
			this.contextMenu_Avatar = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Avatar_ChangePicture = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Avatar_RemovePicture = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Avatar_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Avatar_Copy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.tabDetails = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
			this.tableLayout_Details = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_PersonalDetails = new RenriVel.Common.UI.Controls.SemiboldLabel();
			this.label_BusinessDetails = new RenriVel.Common.UI.Controls.SemiboldLabel();
			this.linkLabel_PersonalDetails = new RenriVel.Common.UI.Controls.LinkLabelEx();
			this.contextMenu_PersonalDetails = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_AddPersonalDetails_FileAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddPersonalDetails_Salutation = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddPersonalDetails_Nickname = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddPersonalDetails_Spouse = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddPersonalDetails_Children = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddPersonalDetails_Birthday = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddPersonalDetails_Anniversary = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddPersonalDetails_Hobbies = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddPersonalDetails_Gender = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddPersonalDetails_Languages = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.linkLabel_BusinessDetails = new RenriVel.Common.UI.Controls.LinkLabelEx();
			this.contextMenu_BusinessDetails = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_AddBusinessDetails_Department = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_Office = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_Profession = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_ManagersName = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_ManagersPhone = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_AssistantsName = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_AssistantsPhone = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_ReferredBy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_BankAccount = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_FreebusyURL = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_CalendarURI = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddBusinessDetails_CalendarRequestURI = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.label_Overview_Attachments = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.controlAttachments = new RenriVel.UI.Controls.ControlAttachmentsNonMail();
			this.toolStripButton_BrowseFiles = new RenriVel.Common.UI.Controls.ControlButton();
			this.label_Details_Notes = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_Details_Notes = new RenriVel.UI.Controls.controlMessageEditor();
			this.check_Details_Private = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.stripButton_Attachment = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.tabCertificate = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
			this.tabAddresses = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
			this.tableLayout_Addresses = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.linkLabel_AddAddress = new RenriVel.Common.UI.Controls.LinkLabelEx();
			this.contextMenu_Addresses = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Work = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Home = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Other = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddAddress_Work = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddAddress_Home = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_AddAddress_Other = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.contextMenu_Purpose = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.realPosition1 = new RenriVel.RestoreState.RealPosition(this.components);
			this.stripButton_Overview = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton();
			this.stripButton_Details = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton();
			this.stripButton_Addresses = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton();
			this.stripButton_Certificate = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton();
			this.toolStripItemsLoader_HtmlEditor = new RenriVel.UI.ToolStripItemsLoader(this.components);
			this.stripButtonContactFolders_Folder = new RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonContactFolders();
			this.menuItem_Menu_File = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_File_Save = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_File_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_File_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_File_Close = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Contact = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Contact_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Contact_ForwardAsAttachment = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Contact_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Contact_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Contact_ShowAsVCard = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Contact_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_SpellCheckLanguage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_UseAutomaticSpellCheck = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_CheckSpelling = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_NextMisspelled = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_MarkAllMisspelled = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.separator_Menu_Tools_Translate = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Tools_Translate = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.controlToolStrip_Caption = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
			this.toolStripButton_Menu = new RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonMenu();
			this.toolStrip_Center.SuspendLayout();
			this.panel_Content.SuspendLayout();
			this.tableLayout_Security_Certificates.SuspendLayout();
			this.flowLayout_Security_CertificatesActions.SuspendLayout();
			this.controlPanelTabSwitcher1.SuspendLayout();
			this.tabOverview.SuspendLayout();
			this.tableLayoutPanel_Overview_General.SuspendLayout();
			this.tableLayoutPanel_Overview_Left.SuspendLayout();
			this.contextMenu_ContactInformation.SuspendLayout();
			this.tableLayoutPanel_Overview_Right.SuspendLayout();
			this.tableLayoutPanel_Overview_BasicInfo.SuspendLayout();
			this.contextMenu_Avatar.SuspendLayout();
			this.tabDetails.SuspendLayout();
			this.tableLayout_Details.SuspendLayout();
			this.contextMenu_PersonalDetails.SuspendLayout();
			this.contextMenu_BusinessDetails.SuspendLayout();
			this.tabCertificate.SuspendLayout();
			this.tabAddresses.SuspendLayout();
			this.tableLayout_Addresses.SuspendLayout();
			this.contextMenu_Addresses.SuspendLayout();
			this.contextMenu_Purpose.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.realPosition1)).BeginInit();
			this.controlToolStrip_Caption.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// stripButton_ActionButton
			// 
			resources.ApplyResources(this.stripButton_ActionButton, "stripButton_ActionButton");
			this.stripButton_ActionButton.Click += new System.EventHandler(this.stripButton_ActionButton_Click);
			// 
			// toolStrip_Center
			// 
			this.toolStrip_Center.Controls.Add(this.stripButton_Overview);
			this.toolStrip_Center.Controls.Add(this.stripButton_Details);
			this.toolStrip_Center.Controls.Add(this.stripButton_Addresses);
			this.toolStrip_Center.Controls.Add(this.stripButton_Certificate);
			this.toolStrip_Center.Items.Add(this.stripButton_Overview);
			this.toolStrip_Center.Items.Add(this.stripButton_Details);
			this.toolStrip_Center.Items.Add(this.stripButton_Addresses);
			this.toolStrip_Center.Items.Add(this.stripButton_Certificate);
			this.toolStrip_Center.ItemsMargin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.toolStrip_Center.CenterItemsOnWholeToolbar = true;
			resources.ApplyResources(this.toolStrip_Center, "toolStrip_Center");
			// 
			// panel_Content
			// 
			this.panel_Content.Controls.Add(this.controlPanelTabSwitcher1);
			resources.ApplyResources(this.panel_Content, "panel_Content");
			// 
			// stripButtonContactFolders_Folder
			// 
			this.toolStrip_Center.Controls.Add(this.stripButtonContactFolders_Folder);
			this.stripButtonContactFolders_Folder.AlignmentKey = "left";
			this.toolStrip_Center.Items.Add(this.stripButtonContactFolders_Folder);
			this.toolStrip_Center.Controls.SetChildIndex(this.stripButtonContactFolders_Folder, 0);
			// 
			// controlDataGrid_Security_Certificates
			// 
			this.controlDataGrid_Security_Certificates.AutomaticallyResizeColumnsToFit = true;
			this.controlDataGrid_Security_Certificates.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.controlDataGrid_Security_Certificates, "controlDataGrid_Security_Certificates");
			this.controlDataGrid_Security_Certificates.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
			this.controlDataGrid_Security_Certificates.MultiSelect = true;
			this.controlDataGrid_Security_Certificates.Name = "controlDataGrid_Security_Certificates";
			this.controlDataGrid_Security_Certificates.UseSorting = true;
			this.controlDataGrid_Security_Certificates.SelectedIndicesChanged += new System.EventHandler<System.EventArgs>(this.controlDataGrid_Security_Certificates_SelectedIndicesChanged);
			// 
			// menuItem_PhonePurpose_Work
			// 
			this.menuItem_PhonePurpose_Work.Name = "menuItem_PhonePurpose_Work";
			this.menuItem_PhonePurpose_Work.Tag = "WORK";
			resources.ApplyResources(this.menuItem_PhonePurpose_Work, "menuItem_PhonePurpose_Work");
			// 
			// menuItem_PhonePurpose_Fax
			// 
			this.menuItem_PhonePurpose_Fax.Name = "menuItem_PhonePurpose_Fax";
			this.menuItem_PhonePurpose_Fax.Tag = "FAXWORK";
			resources.ApplyResources(this.menuItem_PhonePurpose_Fax, "menuItem_PhonePurpose_Fax");
			// 
			// menuItem_PhonePurpose_Car
			// 
			this.menuItem_PhonePurpose_Car.Name = "menuItem_PhonePurpose_Car";
			this.menuItem_PhonePurpose_Car.Tag = "CAR";
			resources.ApplyResources(this.menuItem_PhonePurpose_Car, "menuItem_PhonePurpose_Car");
			// 
			// menuItem_PhonePurpose_Company
			// 
			this.menuItem_PhonePurpose_Company.Name = "menuItem_PhonePurpose_Company";
			this.menuItem_PhonePurpose_Company.Tag = "COMPANY";
			resources.ApplyResources(this.menuItem_PhonePurpose_Company, "menuItem_PhonePurpose_Company");
			// 
			// menuItem_PhonePurpose_Home
			// 
			this.menuItem_PhonePurpose_Home.Name = "menuItem_PhonePurpose_Home";
			this.menuItem_PhonePurpose_Home.Tag = "HOME";
			resources.ApplyResources(this.menuItem_PhonePurpose_Home, "menuItem_PhonePurpose_Home");
			// 
			// menuItem_PhonePurpose_FaxHome
			// 
			this.menuItem_PhonePurpose_FaxHome.Name = "menuItem_PhonePurpose_FaxHome";
			this.menuItem_PhonePurpose_FaxHome.Tag = "FAXHOME";
			resources.ApplyResources(this.menuItem_PhonePurpose_FaxHome, "menuItem_PhonePurpose_FaxHome");
			// 
			// menuItem_PhonePurpose_Mobile
			// 
			this.menuItem_PhonePurpose_Mobile.Name = "menuItem_PhonePurpose_Mobile";
			this.menuItem_PhonePurpose_Mobile.Tag = "CELL";
			resources.ApplyResources(this.menuItem_PhonePurpose_Mobile, "menuItem_PhonePurpose_Mobile");
			// 
			// menuItem_PhonePurpose_Other
			// 
			this.menuItem_PhonePurpose_Other.Name = "menuItem_PhonePurpose_Other";
			this.menuItem_PhonePurpose_Other.Tag = "OTHER";
			resources.ApplyResources(this.menuItem_PhonePurpose_Other, "menuItem_PhonePurpose_Other");
			// 
			// menuItem_PhonePurpose_OtherFax
			// 
			this.menuItem_PhonePurpose_OtherFax.Name = "menuItem_PhonePurpose_OtherFax";
			this.menuItem_PhonePurpose_OtherFax.Tag = "FAXOTHER";
			resources.ApplyResources(this.menuItem_PhonePurpose_OtherFax, "menuItem_PhonePurpose_OtherFax");
			// 
			// menuItem_PhonePurpose_Pager
			// 
			this.menuItem_PhonePurpose_Pager.Name = "menuItem_PhonePurpose_Pager";
			this.menuItem_PhonePurpose_Pager.Tag = "PAGER";
			resources.ApplyResources(this.menuItem_PhonePurpose_Pager, "menuItem_PhonePurpose_Pager");
			// 
			// menuItem_PhonePurpose_ISDN
			// 
			this.menuItem_PhonePurpose_ISDN.Name = "menuItem_PhonePurpose_ISDN";
			this.menuItem_PhonePurpose_ISDN.Tag = "ISDN";
			resources.ApplyResources(this.menuItem_PhonePurpose_ISDN, "menuItem_PhonePurpose_ISDN");
			// 
			// tableLayout_Security_Certificates
			// 
			this.tableLayout_Security_Certificates.Controls.Add(this.controlDataGrid_Security_Certificates, 0, 0);
			this.tableLayout_Security_Certificates.Controls.Add(this.flowLayout_Security_CertificatesActions, 1, 0);
			resources.ApplyResources(this.tableLayout_Security_Certificates, "tableLayout_Security_Certificates");
			this.tableLayout_Security_Certificates.Name = "tableLayout_Security_Certificates";
			// 
			// flowLayout_Security_CertificatesActions
			// 
			resources.ApplyResources(this.flowLayout_Security_CertificatesActions, "flowLayout_Security_CertificatesActions");
			this.flowLayout_Security_CertificatesActions.Controls.Add(this.button_Security_ViewCertificate);
			this.flowLayout_Security_CertificatesActions.Controls.Add(this.button_Security_CertificatesImport);
			this.flowLayout_Security_CertificatesActions.Controls.Add(this.button_Security_CertificatesRemove);
			this.flowLayout_Security_CertificatesActions.Name = "flowLayout_Security_CertificatesActions";
			// 
			// button_Security_ViewCertificate
			// 
			resources.ApplyResources(this.button_Security_ViewCertificate, "button_Security_ViewCertificate");
			this.button_Security_ViewCertificate.Name = "button_Security_ViewCertificate";
			this.button_Security_ViewCertificate.Click += new System.EventHandler(this.button_Security_ViewCertificate_Click);
			// 
			// button_Security_CertificatesImport
			// 
			resources.ApplyResources(this.button_Security_CertificatesImport, "button_Security_CertificatesImport");
			this.button_Security_CertificatesImport.Name = "button_Security_CertificatesImport";
			this.button_Security_CertificatesImport.Click += new System.EventHandler(this.button_Security_CertificatesImport_Click);
			// 
			// button_Security_CertificatesRemove
			// 
			resources.ApplyResources(this.button_Security_CertificatesRemove, "button_Security_CertificatesRemove");
			this.button_Security_CertificatesRemove.Name = "button_Security_CertificatesRemove";
			this.button_Security_CertificatesRemove.Click += new System.EventHandler(this.button_Security_CertificatesRemove_Click);
			// 
			// label_Overview_Category
			// 
			resources.ApplyResources(this.label_Overview_Category, "label_Overview_Category");
			this.label_Overview_Category.Name = "label_Overview_Category";
			// 
			// text_Overview_Company
			// 
			this.text_Overview_Company.AutoselectSuggestion = false;
			resources.ApplyResources(this.text_Overview_Company, "text_Overview_Company");
			this.text_Overview_Company.Name = "text_Overview_Company";
			this.text_Overview_Company.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.text_Overview_Company_TextChanged);
			this.text_Overview_Company.Enter += new System.EventHandler(this.text_Overview_Company_Enter);
			this.text_Overview_Company.Leave += new System.EventHandler(this.text_Overview_Company_Leave);
			// 
			// label_Overview_Company
			// 
			resources.ApplyResources(this.label_Overview_Company, "label_Overview_Company");
			this.label_Overview_Company.Name = "label_Overview_Company";
			// 
			// combo_Overview_Category
			// 
			resources.ApplyResources(this.combo_Overview_Category, "combo_Overview_Category");
			this.combo_Overview_Category.Name = "combo_Overview_Category";
			this.combo_Overview_Category.SearchMode = false;
			this.combo_Overview_Category.SelectionChanged += new System.EventHandler<System.EventArgs>(this.control_ChangeOccurred);
			// 
			// controlPanelTabSwitcher1
			// 
			this.controlPanelTabSwitcher1.BorderStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle.None;
			this.controlPanelTabSwitcher1.BoundToolStrip = this.toolStrip_Center;
			this.controlPanelTabSwitcher1.Controls.Add(this.tabOverview);
			this.controlPanelTabSwitcher1.Controls.Add(this.tabDetails);
			this.controlPanelTabSwitcher1.Controls.Add(this.tabCertificate);
			this.controlPanelTabSwitcher1.Controls.Add(this.tabAddresses);
			resources.ApplyResources(this.controlPanelTabSwitcher1, "controlPanelTabSwitcher1");
			this.controlPanelTabSwitcher1.Name = "controlPanelTabSwitcher1";
			this.controlPanelTabSwitcher1.TabSize = new System.Drawing.Size(0, 0);
			this.controlPanelTabSwitcher1.AfterPanelActivated += new System.EventHandler<RenriVel.Common.UI.Controls.ControlPanelSwitcher.PanelEventArgs>(this.controlPanelTabSwitcher1_AfterPanelActivated);
			// 
			// tabOverview
			// 
			this.tabOverview.Controls.Add(this.tableLayoutPanel_Overview_General);
			this.tabOverview.Controls.Add(this.tableLayoutPanel_Overview_BasicInfo);
			resources.ApplyResources(this.tabOverview, "tabOverview");
			this.tabOverview.ForeColor = System.Drawing.Color.Black;
			this.tabOverview.Name = "tabOverview";
			this.tabOverview.TabStop = true;
			// 
			// tableLayoutPanel_Overview_General
			// 
			resources.ApplyResources(this.tableLayoutPanel_Overview_General, "tableLayoutPanel_Overview_General");
			this.tableLayoutPanel_Overview_General.Controls.Add(this.label_ContactInformation, 0, 0);
			this.tableLayoutPanel_Overview_General.Controls.Add(this.label_WorkDetails, 2, 0);
			this.tableLayoutPanel_Overview_General.Controls.Add(this.tableLayoutPanel_Overview_Left, 0, 1);
			this.tableLayoutPanel_Overview_General.Controls.Add(this.tableLayoutPanel_Overview_Right, 2, 1);
			this.tableLayoutPanel_Overview_General.Name = "tableLayoutPanel_Overview_General";
			this.tableLayoutPanel_Overview_General.SizeChanged += new System.EventHandler(this.tableLayoutPanel_Overview_General_SizeChanged);
			this.tableLayoutPanel_Overview_General.Layout += new System.Windows.Forms.LayoutEventHandler(this.tableLayoutPanel_Overview_General_Layout);
			// 
			// label_ContactInformation
			// 
			resources.ApplyResources(this.label_ContactInformation, "label_ContactInformation");
			this.label_ContactInformation.Name = "label_ContactInformation";
			// 
			// label_WorkDetails
			// 
			resources.ApplyResources(this.label_WorkDetails, "label_WorkDetails");
			this.label_WorkDetails.Name = "label_WorkDetails";
			// 
			// tableLayoutPanel_Overview_Left
			// 
			resources.ApplyResources(this.tableLayoutPanel_Overview_Left, "tableLayoutPanel_Overview_Left");
			this.tableLayoutPanel_Overview_Left.Controls.Add(this.linkLabel_AddContactInformation, 1, 1);
			this.tableLayoutPanel_Overview_Left.Name = "tableLayoutPanel_Overview_Left";
			// 
			// linkLabel_AddContactInformation
			// 
			resources.ApplyResources(this.linkLabel_AddContactInformation, "linkLabel_AddContactInformation");
			this.linkLabel_AddContactInformation.ContextMenuStrip = this.contextMenu_ContactInformation;
			this.linkLabel_AddContactInformation.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabel_AddContactInformation.Name = "linkLabel_AddContactInformation";
			this.linkLabel_AddContactInformation.TabStop = true;
			this.linkLabel_AddContactInformation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
			// 
			// contextMenu_ContactInformation
			// 
			this.contextMenu_ContactInformation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Email,
            this.toolStripMenuItem_Phone,
            this.toolStripMenuItem_Webpage,
            this.toolStripMenuItem_IM});
			this.contextMenu_ContactInformation.Name = "contextMenu_Avatar";
			resources.ApplyResources(this.contextMenu_ContactInformation, "contextMenu_ContactInformation");
			this.contextMenu_ContactInformation.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_ContactInformation_Opening);
			// 
			// toolStripMenuItem_Email
			// 
			this.toolStripMenuItem_Email.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_AddEmail_Email,
            this.menuItem_AddEmail_Work,
            this.menuItem_AddEmail_Home});
			this.toolStripMenuItem_Email.Name = "toolStripMenuItem_Email";
			resources.ApplyResources(this.toolStripMenuItem_Email, "toolStripMenuItem_Email");
			this.toolStripMenuItem_Email.DropDownOpening += new System.EventHandler(this.toolStripMenuItem_Email_DropDownOpening);
			this.toolStripMenuItem_Email.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripButton_AddEmail_DropDownItemClicked);
			// 
			// menuItem_AddEmail_Email
			// 
			this.menuItem_AddEmail_Email.Name = "menuItem_AddEmail_Email";
			this.menuItem_AddEmail_Email.Tag = "EMAIL";
			resources.ApplyResources(this.menuItem_AddEmail_Email, "menuItem_AddEmail_Email");
			// 
			// menuItem_AddEmail_Work
			// 
			this.menuItem_AddEmail_Work.Name = "menuItem_AddEmail_Work";
			this.menuItem_AddEmail_Work.Tag = "WORK";
			resources.ApplyResources(this.menuItem_AddEmail_Work, "menuItem_AddEmail_Work");
			// 
			// menuItem_AddEmail_Home
			// 
			this.menuItem_AddEmail_Home.Name = "menuItem_AddEmail_Home";
			this.menuItem_AddEmail_Home.Tag = "HOME";
			resources.ApplyResources(this.menuItem_AddEmail_Home, "menuItem_AddEmail_Home");
			// 
			// toolStripMenuItem_Phone
			// 
			this.toolStripMenuItem_Phone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_PhonePurpose_Work,
            this.menuItem_PhonePurpose_Fax,
            this.menuItem_PhonePurpose_Car,
            this.menuItem_PhonePurpose_Company,
            this.menuItem_PhonePurpose_Home,
            this.menuItem_PhonePurpose_FaxHome,
            this.menuItem_PhonePurpose_Mobile,
            this.menuItem_PhonePurpose_Other,
            this.menuItem_PhonePurpose_OtherFax,
            this.menuItem_PhonePurpose_Pager,
            this.menuItem_PhonePurpose_ISDN});
			this.toolStripMenuItem_Phone.Name = "toolStripMenuItem_Phone";
			resources.ApplyResources(this.toolStripMenuItem_Phone, "toolStripMenuItem_Phone");
			this.toolStripMenuItem_Phone.DropDownOpening += new System.EventHandler(this.toolStripMenuItem_Phone_DropDownOpening);
			this.toolStripMenuItem_Phone.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripButton_AddPhone_DropDownItemClicked);
			// 
			// toolStripMenuItem_Webpage
			// 
			this.toolStripMenuItem_Webpage.Name = "toolStripMenuItem_Webpage";
			this.toolStripMenuItem_Webpage.Tag = "URL";
			resources.ApplyResources(this.toolStripMenuItem_Webpage, "toolStripMenuItem_Webpage");
			this.toolStripMenuItem_Webpage.Click += new System.EventHandler(this.toolStripMenuItem_Webpage_Click);
			// 
			// toolStripMenuItem_IM
			// 
			this.toolStripMenuItem_IM.Name = "toolStripMenuItem_IM";
			resources.ApplyResources(this.toolStripMenuItem_IM, "toolStripMenuItem_IM");
			this.toolStripMenuItem_IM.Click += new System.EventHandler(this.toolStripMenuItem_IM_Click);
			// 
			// tableLayoutPanel_Overview_Right
			// 
			resources.ApplyResources(this.tableLayoutPanel_Overview_Right, "tableLayoutPanel_Overview_Right");
			this.tableLayoutPanel_Overview_Right.Controls.Add(this.label_Overview_Company, 0, 0);
			this.tableLayoutPanel_Overview_Right.Controls.Add(this.text_Overview_Company, 1, 0);
			this.tableLayoutPanel_Overview_Right.Controls.Add(this.label_Overview_JobTitle, 0, 1);
			this.tableLayoutPanel_Overview_Right.Controls.Add(this.text_Overview_JobTitle, 1, 1);
			this.tableLayoutPanel_Overview_Right.Name = "tableLayoutPanel_Overview_Right";
			// 
			// label_Overview_JobTitle
			// 
			resources.ApplyResources(this.label_Overview_JobTitle, "label_Overview_JobTitle");
			this.label_Overview_JobTitle.Name = "label_Overview_JobTitle";
			// 
			// text_Overview_JobTitle
			// 
			this.text_Overview_JobTitle.AutoselectSuggestion = false;
			resources.ApplyResources(this.text_Overview_JobTitle, "text_Overview_JobTitle");
			this.text_Overview_JobTitle.Name = "text_Overview_JobTitle";
			this.text_Overview_JobTitle.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.text_Overview_JobTitle_TextChanged);
			// 
			// tableLayoutPanel_Overview_BasicInfo
			// 
			resources.ApplyResources(this.tableLayoutPanel_Overview_BasicInfo, "tableLayoutPanel_Overview_BasicInfo");
			this.tableLayoutPanel_Overview_BasicInfo.Controls.Add(this.label_General, 0, 0);
			this.tableLayoutPanel_Overview_BasicInfo.Controls.Add(this.label_Overview_Name, 0, 1);
			this.tableLayoutPanel_Overview_BasicInfo.Controls.Add(this.text_Overview_FullName, 1, 1);
			this.tableLayoutPanel_Overview_BasicInfo.Controls.Add(this.label_Overview_Category, 0, 2);
			this.tableLayoutPanel_Overview_BasicInfo.Controls.Add(this.combo_Overview_Category, 1, 2);
			this.tableLayoutPanel_Overview_BasicInfo.Controls.Add(this.controlAvatar, 2, 1);
			this.tableLayoutPanel_Overview_BasicInfo.Name = "tableLayoutPanel_Overview_BasicInfo";
			this.tableLayoutPanel_Overview_BasicInfo.Layout += new System.Windows.Forms.LayoutEventHandler(this.tableLayoutPanel_Overview_BasicInfo_Layout);
			// 
			// label_General
			// 
			resources.ApplyResources(this.label_General, "label_General");
			this.label_General.Name = "label_General";
			// 
			// label_Overview_Name
			// 
			resources.ApplyResources(this.label_Overview_Name, "label_Overview_Name");
			this.label_Overview_Name.Name = "label_Overview_Name";
			// 
			// text_Overview_FullName
			// 
			resources.ApplyResources(this.text_Overview_FullName, "text_Overview_FullName");
			this.text_Overview_FullName.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.text_Overview_FullName.Name = "text_Overview_FullName";
			this.text_Overview_FullName.PlaceholderColor = System.Drawing.Color.Empty;
			this.text_Overview_FullName.ButtonClicked += new System.EventHandler(this.text_Overview_FullName_ButtonClicked);
			this.text_Overview_FullName.Enter += new System.EventHandler(this.text_Overview_FullName_Enter);
			this.text_Overview_FullName.Leave += new System.EventHandler(this.text_Overview_FullName_Leave);
			// 
			// controlAvatar
			// 
			this.controlAvatar.ContextMenuStrip = this.contextMenu_Avatar;
			resources.ApplyResources(this.controlAvatar, "controlAvatar");
			this.controlAvatar.Name = "controlAvatar";
			this.tableLayoutPanel_Overview_BasicInfo.SetRowSpan(this.controlAvatar, 3);
			this.controlAvatar.AvatarChanged += new System.EventHandler(this.controlAvatar_AvatarChanged);
			// 
			// contextMenu_Avatar
			// 
			this.contextMenu_Avatar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Avatar_ChangePicture,
            this.menuItem_Avatar_RemovePicture,
            this.menuItem_Avatar_Separator1,
            this.menuItem_Avatar_Copy});
			this.contextMenu_Avatar.Name = "contextMenu_Avatar";
			resources.ApplyResources(this.contextMenu_Avatar, "contextMenu_Avatar");
			// 
			// menuItem_Avatar_ChangePicture
			// 
			this.menuItem_Avatar_ChangePicture.Name = "menuItem_Avatar_ChangePicture";
			resources.ApplyResources(this.menuItem_Avatar_ChangePicture, "menuItem_Avatar_ChangePicture");
			this.menuItem_Avatar_ChangePicture.Click += new System.EventHandler(this.changePictureToolStripMenuItem_Click);
			// 
			// menuItem_Avatar_RemovePicture
			// 
			this.menuItem_Avatar_RemovePicture.Name = "menuItem_Avatar_RemovePicture";
			resources.ApplyResources(this.menuItem_Avatar_RemovePicture, "menuItem_Avatar_RemovePicture");
			this.menuItem_Avatar_RemovePicture.Click += new System.EventHandler(this.removePictureToolStripMenuItem_Click);
			// 
			// menuItem_Avatar_Separator1
			// 
			this.menuItem_Avatar_Separator1.Name = "menuItem_Avatar_Separator1";
			resources.ApplyResources(this.menuItem_Avatar_Separator1, "menuItem_Avatar_Separator1");
			// 
			// menuItem_Avatar_Copy
			// 
			this.menuItem_Avatar_Copy.Name = "menuItem_Avatar_Copy";
			resources.ApplyResources(this.menuItem_Avatar_Copy, "menuItem_Avatar_Copy");
			this.menuItem_Avatar_Copy.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// tabDetails
			// 
			this.tabDetails.Controls.Add(this.tableLayout_Details);
			resources.ApplyResources(this.tabDetails, "tabDetails");
			this.tabDetails.Name = "tabDetails";
			this.tabDetails.TabStop = true;
			// 
			// tableLayout_Details
			// 
			resources.ApplyResources(this.tableLayout_Details, "tableLayout_Details");
			this.tableLayout_Details.Controls.Add(this.label_PersonalDetails, 0, 0);
			this.tableLayout_Details.Controls.Add(this.label_BusinessDetails, 3, 0);
			this.tableLayout_Details.Controls.Add(this.linkLabel_PersonalDetails, 1, 1);
			this.tableLayout_Details.Controls.Add(this.linkLabel_BusinessDetails, 4, 1);
			this.tableLayout_Details.Controls.Add(this.label_Overview_Attachments, 0, 2);
			this.tableLayout_Details.Controls.Add(this.controlAttachments, 1, 2);
			this.tableLayout_Details.Controls.Add(this.toolStripButton_BrowseFiles, 1, 3);
			this.tableLayout_Details.Controls.Add(this.label_Details_Notes, 0, 4);
			this.tableLayout_Details.Controls.Add(this.text_Details_Notes, 1, 4);
			this.tableLayout_Details.Controls.Add(this.check_Details_Private, 1, 5);
			this.tableLayout_Details.Controls.Add(this.stripButton_Attachment, 0, 5);
			this.tableLayout_Details.Name = "tableLayout_Details";
			this.tableLayout_Details.SizeChanged += new System.EventHandler(this.tableLayout_Details_SizeChanged);
			// 
			// label_PersonalDetails
			// 
			resources.ApplyResources(this.label_PersonalDetails, "label_PersonalDetails");
			this.tableLayout_Details.SetColumnSpan(this.label_PersonalDetails, 2);
			this.label_PersonalDetails.Name = "label_PersonalDetails";
			// 
			// label_BusinessDetails
			// 
			resources.ApplyResources(this.label_BusinessDetails, "label_BusinessDetails");
			this.tableLayout_Details.SetColumnSpan(this.label_BusinessDetails, 2);
			this.label_BusinessDetails.Name = "label_BusinessDetails";
			// 
			// linkLabel_PersonalDetails
			// 
			resources.ApplyResources(this.linkLabel_PersonalDetails, "linkLabel_PersonalDetails");
			this.linkLabel_PersonalDetails.ContextMenuStrip = this.contextMenu_PersonalDetails;
			this.linkLabel_PersonalDetails.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabel_PersonalDetails.Name = "linkLabel_PersonalDetails";
			this.linkLabel_PersonalDetails.TabStop = true;
			this.linkLabel_PersonalDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
			// 
			// contextMenu_PersonalDetails
			// 
			this.contextMenu_PersonalDetails.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_AddPersonalDetails_FileAs,
            this.menuItem_AddPersonalDetails_Salutation,
            this.menuItem_AddPersonalDetails_Nickname,
            this.menuItem_AddPersonalDetails_Spouse,
            this.menuItem_AddPersonalDetails_Children,
            this.menuItem_AddPersonalDetails_Birthday,
            this.menuItem_AddPersonalDetails_Anniversary,
            this.menuItem_AddPersonalDetails_Hobbies,
            this.menuItem_AddPersonalDetails_Gender,
            this.menuItem_AddPersonalDetails_Languages});
			this.contextMenu_PersonalDetails.Name = "contextMenu_Avatar";
			resources.ApplyResources(this.contextMenu_PersonalDetails, "contextMenu_PersonalDetails");
			this.contextMenu_PersonalDetails.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_PersonalDetails_Opening);
			this.contextMenu_PersonalDetails.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenu_PersonalDetails_ItemClicked);
			// 
			// menuItem_AddPersonalDetails_FileAs
			// 
			this.menuItem_AddPersonalDetails_FileAs.Name = "menuItem_AddPersonalDetails_FileAs";
			this.menuItem_AddPersonalDetails_FileAs.Tag = "FILE_AS";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_FileAs, "menuItem_AddPersonalDetails_FileAs");
			// 
			// menuItem_AddPersonalDetails_Salutation
			// 
			this.menuItem_AddPersonalDetails_Salutation.Name = "menuItem_AddPersonalDetails_Salutation";
			this.menuItem_AddPersonalDetails_Salutation.Tag = "SALUTATION";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_Salutation, "menuItem_AddPersonalDetails_Salutation");
			// 
			// menuItem_AddPersonalDetails_Nickname
			// 
			this.menuItem_AddPersonalDetails_Nickname.Name = "menuItem_AddPersonalDetails_Nickname";
			this.menuItem_AddPersonalDetails_Nickname.Tag = "NICKNAME";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_Nickname, "menuItem_AddPersonalDetails_Nickname");
			// 
			// menuItem_AddPersonalDetails_Spouse
			// 
			this.menuItem_AddPersonalDetails_Spouse.Name = "menuItem_AddPersonalDetails_Spouse";
			this.menuItem_AddPersonalDetails_Spouse.Tag = "SPOUSE";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_Spouse, "menuItem_AddPersonalDetails_Spouse");
			// 
			// menuItem_AddPersonalDetails_Children
			// 
			this.menuItem_AddPersonalDetails_Children.Name = "menuItem_AddPersonalDetails_Children";
			this.menuItem_AddPersonalDetails_Children.Tag = "CHILDREN";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_Children, "menuItem_AddPersonalDetails_Children");
			// 
			// menuItem_AddPersonalDetails_Birthday
			// 
			this.menuItem_AddPersonalDetails_Birthday.Name = "menuItem_AddPersonalDetails_Birthday";
			this.menuItem_AddPersonalDetails_Birthday.Tag = "BIRTHDAY";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_Birthday, "menuItem_AddPersonalDetails_Birthday");
			// 
			// menuItem_AddPersonalDetails_Anniversary
			// 
			this.menuItem_AddPersonalDetails_Anniversary.Name = "menuItem_AddPersonalDetails_Anniversary";
			this.menuItem_AddPersonalDetails_Anniversary.Tag = "ANNIVERSARY";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_Anniversary, "menuItem_AddPersonalDetails_Anniversary");
			// 
			// menuItem_AddPersonalDetails_Hobbies
			// 
			this.menuItem_AddPersonalDetails_Hobbies.Name = "menuItem_AddPersonalDetails_Hobbies";
			this.menuItem_AddPersonalDetails_Hobbies.Tag = "HOBBIES";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_Hobbies, "menuItem_AddPersonalDetails_Hobbies");
			// 
			// menuItem_AddPersonalDetails_Gender
			// 
			this.menuItem_AddPersonalDetails_Gender.Name = "menuItem_AddPersonalDetails_Gender";
			this.menuItem_AddPersonalDetails_Gender.Tag = "GENDER";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_Gender, "menuItem_AddPersonalDetails_Gender");
			// 
			// menuItem_AddPersonalDetails_Languages
			// 
			this.menuItem_AddPersonalDetails_Languages.Name = "menuItem_AddPersonalDetails_Languages";
			this.menuItem_AddPersonalDetails_Languages.Tag = "LANGUAGES";
			resources.ApplyResources(this.menuItem_AddPersonalDetails_Languages, "menuItem_AddPersonalDetails_Languages");
			// 
			// linkLabel_BusinessDetails
			// 
			resources.ApplyResources(this.linkLabel_BusinessDetails, "linkLabel_BusinessDetails");
			this.linkLabel_BusinessDetails.ContextMenuStrip = this.contextMenu_BusinessDetails;
			this.linkLabel_BusinessDetails.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabel_BusinessDetails.Name = "linkLabel_BusinessDetails";
			this.linkLabel_BusinessDetails.TabStop = true;
			this.linkLabel_BusinessDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
			// 
			// contextMenu_BusinessDetails
			// 
			this.contextMenu_BusinessDetails.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_AddBusinessDetails_Department,
            this.menuItem_AddBusinessDetails_Office,
            this.menuItem_AddBusinessDetails_Profession,
            this.menuItem_AddBusinessDetails_ManagersName,
            this.menuItem_AddBusinessDetails_ManagersPhone,
            this.menuItem_AddBusinessDetails_AssistantsName,
            this.menuItem_AddBusinessDetails_AssistantsPhone,
            this.menuItem_AddBusinessDetails_ReferredBy,
            this.menuItem_AddBusinessDetails_BankAccount,
            this.menuItem_AddBusinessDetails_FreebusyURL,
            this.menuItem_AddBusinessDetails_CalendarURI,
            this.menuItem_AddBusinessDetails_CalendarRequestURI});
			this.contextMenu_BusinessDetails.Name = "contextMenu_Avatar";
			resources.ApplyResources(this.contextMenu_BusinessDetails, "contextMenu_BusinessDetails");
			this.contextMenu_BusinessDetails.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_BusinessDetails_Opening);
			this.contextMenu_BusinessDetails.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenu_BusinessDetails_ItemClicked);
			// 
			// menuItem_AddBusinessDetails_Department
			// 
			this.menuItem_AddBusinessDetails_Department.Name = "menuItem_AddBusinessDetails_Department";
			this.menuItem_AddBusinessDetails_Department.Tag = "DEPARTMENT";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_Department, "menuItem_AddBusinessDetails_Department");
			// 
			// menuItem_AddBusinessDetails_Office
			// 
			this.menuItem_AddBusinessDetails_Office.Name = "menuItem_AddBusinessDetails_Office";
			this.menuItem_AddBusinessDetails_Office.Tag = "OFFICE";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_Office, "menuItem_AddBusinessDetails_Office");
			// 
			// menuItem_AddBusinessDetails_Profession
			// 
			this.menuItem_AddBusinessDetails_Profession.Name = "menuItem_AddBusinessDetails_Profession";
			this.menuItem_AddBusinessDetails_Profession.Tag = "PROFESSION";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_Profession, "menuItem_AddBusinessDetails_Profession");
			// 
			// menuItem_AddBusinessDetails_ManagersName
			// 
			this.menuItem_AddBusinessDetails_ManagersName.Name = "menuItem_AddBusinessDetails_ManagersName";
			this.menuItem_AddBusinessDetails_ManagersName.Tag = "MANAGER_NAME";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_ManagersName, "menuItem_AddBusinessDetails_ManagersName");
			// 
			// menuItem_AddBusinessDetails_ManagersPhone
			// 
			this.menuItem_AddBusinessDetails_ManagersPhone.Name = "menuItem_AddBusinessDetails_ManagersPhone";
			this.menuItem_AddBusinessDetails_ManagersPhone.Tag = "MANAGER_PHONE";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_ManagersPhone, "menuItem_AddBusinessDetails_ManagersPhone");
			// 
			// menuItem_AddBusinessDetails_AssistantsName
			// 
			this.menuItem_AddBusinessDetails_AssistantsName.Name = "menuItem_AddBusinessDetails_AssistantsName";
			this.menuItem_AddBusinessDetails_AssistantsName.Tag = "ASSISTANT_NAME";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_AssistantsName, "menuItem_AddBusinessDetails_AssistantsName");
			// 
			// menuItem_AddBusinessDetails_AssistantsPhone
			// 
			this.menuItem_AddBusinessDetails_AssistantsPhone.Name = "menuItem_AddBusinessDetails_AssistantsPhone";
			this.menuItem_AddBusinessDetails_AssistantsPhone.Tag = "ASSISTANT_PHONE";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_AssistantsPhone, "menuItem_AddBusinessDetails_AssistantsPhone");
			// 
			// menuItem_AddBusinessDetails_ReferredBy
			// 
			this.menuItem_AddBusinessDetails_ReferredBy.Name = "menuItem_AddBusinessDetails_ReferredBy";
			this.menuItem_AddBusinessDetails_ReferredBy.Tag = "REFERRED_BY";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_ReferredBy, "menuItem_AddBusinessDetails_ReferredBy");
			// 
			// menuItem_AddBusinessDetails_BankAccount
			// 
			this.menuItem_AddBusinessDetails_BankAccount.Name = "menuItem_AddBusinessDetails_BankAccount";
			this.menuItem_AddBusinessDetails_BankAccount.Tag = "BANK_ACCOUNT";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_BankAccount, "menuItem_AddBusinessDetails_BankAccount");
			// 
			// menuItem_AddBusinessDetails_FreebusyURL
			// 
			this.menuItem_AddBusinessDetails_FreebusyURL.Name = "menuItem_AddBusinessDetails_FreebusyURL";
			this.menuItem_AddBusinessDetails_FreebusyURL.Tag = "FBURL";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_FreebusyURL, "menuItem_AddBusinessDetails_FreebusyURL");
			// 
			// menuItem_AddBusinessDetails_CalendarURI
			// 
			this.menuItem_AddBusinessDetails_CalendarURI.Name = "menuItem_AddBusinessDetails_CalendarURI";
			this.menuItem_AddBusinessDetails_CalendarURI.Tag = "CALURI";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_CalendarURI, "menuItem_AddBusinessDetails_CalendarURI");
			// 
			// menuItem_AddBusinessDetails_CalendarRequestURI
			// 
			this.menuItem_AddBusinessDetails_CalendarRequestURI.Name = "menuItem_AddBusinessDetails_CalendarRequestURI";
			this.menuItem_AddBusinessDetails_CalendarRequestURI.Tag = "CALREQURI";
			resources.ApplyResources(this.menuItem_AddBusinessDetails_CalendarRequestURI, "menuItem_AddBusinessDetails_CalendarRequestURI");
			// 
			// label_Overview_Attachments
			// 
			resources.ApplyResources(this.label_Overview_Attachments, "label_Overview_Attachments");
			this.label_Overview_Attachments.Name = "label_Overview_Attachments";
			this.tableLayout_Details.SetRowSpan(this.label_Overview_Attachments, 2);
			// 
			// controlAttachments
			// 
			this.controlAttachments.AllowDrop = true;
			this.tableLayout_Details.SetColumnSpan(this.controlAttachments, 4);
			resources.ApplyResources(this.controlAttachments, "controlAttachments");
			this.controlAttachments.Name = "controlAttachments";
			this.controlAttachments.ItemsChanged += new System.EventHandler(this.controlAttachments_AttachmentsChanged);
			// 
			// toolStripButton_BrowseFiles
			// 
			resources.ApplyResources(this.toolStripButton_BrowseFiles, "toolStripButton_BrowseFiles");
			this.toolStripButton_BrowseFiles.Name = "toolStripButton_BrowseFiles";
			this.toolStripButton_BrowseFiles.Click += new System.EventHandler(this.toolStripButton_BrowseFiles_Click);
			// 
			// label_Details_Notes
			// 
			resources.ApplyResources(this.label_Details_Notes, "label_Details_Notes");
			this.label_Details_Notes.Name = "label_Details_Notes";
			// 
			// text_Details_Notes
			// 
			this.text_Details_Notes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tableLayout_Details.SetColumnSpan(this.text_Details_Notes, 4);
			resources.ApplyResources(this.text_Details_Notes, "text_Details_Notes");
			this.text_Details_Notes.Name = "text_Details_Notes";
			this.text_Details_Notes.ToolbarVisible = false;
			this.text_Details_Notes.UseImageEmoticons = false;
			this.text_Details_Notes.ShowInsertVariable = false;
			this.text_Details_Notes.TextBoxMode = true;
			this.text_Details_Notes.ToolBarCustomizeNeeded += new System.EventHandler(this.text_Details_Notes_ToolBarCustomizeNeeded);
			this.text_Details_Notes.ToolBarChanged += new System.EventHandler(this.text_Details_Notes_ToolBarChanged);
			this.text_Details_Notes.ToolBarEditContextMenuOpening += new System.EventHandler<RenriVel.UI.Controls.ControlHtmlEditor.ToolBarEditContextMenuOpeningEventArgs>(this.Text_General_Notes_ToolBarEditContextMenuOpening);
			// 
			// check_Details_Private
			// 
			this.tableLayout_Details.SetColumnSpan(this.check_Details_Private, 4);
			resources.ApplyResources(this.check_Details_Private, "check_Details_Private");
			this.check_Details_Private.Name = "check_Details_Private";
			this.check_Details_Private.CheckedChanged += new System.EventHandler(this.check_Details_Private_CheckChanged);
			// 
			// stripButton_Attachment
			// 
			this.stripButton_Attachment.GroupKey = "attachment";
			resources.ApplyResources(this.stripButton_Attachment, "stripButton_Attachment");
			this.stripButton_Attachment.Name = "stripButton_Attachment";
			this.stripButton_Attachment.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.stripButton_Attachment.Click += new System.EventHandler(this.stripButton_Attachment_Click);
			// 
			// tabCertificate
			// 
			this.tabCertificate.Controls.Add(this.tableLayout_Security_Certificates);
			resources.ApplyResources(this.tabCertificate, "tabCertificate");
			this.tabCertificate.Name = "tabCertificate";
			this.tabCertificate.TabStop = true;
			// 
			// tabAddresses
			// 
			this.tabAddresses.Controls.Add(this.tableLayout_Addresses);
			resources.ApplyResources(this.tabAddresses, "tabAddresses");
			this.tabAddresses.Name = "tabAddresses";
			this.tabAddresses.TabStop = true;
			// 
			// tableLayout_Addresses
			// 
			resources.ApplyResources(this.tableLayout_Addresses, "tableLayout_Addresses");
			this.tableLayout_Addresses.Controls.Add(this.linkLabel_AddAddress, 0, 1);
			this.tableLayout_Addresses.Name = "tableLayout_Addresses";
			this.tableLayout_Addresses.Layout += new System.Windows.Forms.LayoutEventHandler(this.tableLayout_Addresses_Layout);
			// 
			// linkLabel_AddAddress
			// 
			resources.ApplyResources(this.linkLabel_AddAddress, "linkLabel_AddAddress");
			this.linkLabel_AddAddress.ContextMenuStrip = this.contextMenu_Addresses;
			this.linkLabel_AddAddress.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabel_AddAddress.Name = "linkLabel_AddAddress";
			this.linkLabel_AddAddress.TabStop = true;
			this.linkLabel_AddAddress.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
			// 
			// contextMenu_Addresses
			// 
			this.contextMenu_Addresses.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Work,
            this.menuItem_Home,
            this.menuItem_Other});
			this.contextMenu_Addresses.Name = "contextMenu_Avatar";
			resources.ApplyResources(this.contextMenu_Addresses, "contextMenu_Addresses");
			this.contextMenu_Addresses.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenu_Addresses_ItemClicked);
			this.contextMenu_Addresses.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Addresses_Opening);
			// 
			// menuItem_Work
			// 
			this.menuItem_Work.Name = "menuItem_Work";
			this.menuItem_Work.Tag = "WORK";
			resources.ApplyResources(this.menuItem_Work, "menuItem_Work");
			// 
			// menuItem_Home
			// 
			this.menuItem_Home.Name = "menuItem_Home";
			this.menuItem_Home.Tag = "HOME";
			resources.ApplyResources(this.menuItem_Home, "menuItem_Home");
			// 
			// menuItem_Other
			// 
			this.menuItem_Other.Name = "menuItem_Other";
			this.menuItem_Other.Tag = "OTHER";
			resources.ApplyResources(this.menuItem_Other, "menuItem_Other");
			// 
			// menuItem_AddAddress_Work
			// 
			this.menuItem_AddAddress_Work.Name = "menuItem_AddAddress_Work";
			// 
			// menuItem_AddAddress_Home
			// 
			this.menuItem_AddAddress_Home.Name = "menuItem_AddAddress_Home";
			// 
			// menuItem_AddAddress_Other
			// 
			this.menuItem_AddAddress_Other.Name = "menuItem_AddAddress_Other";
			// 
			// contextMenu_Purpose
			// 
			this.contextMenu_Purpose.Name = "contextMenu_Avatar";
			resources.ApplyResources(this.contextMenu_Purpose, "contextMenu_Purpose");
			// 
			// realPosition1
			// 
			this.realPosition1.Parent = this;
			this.realPosition1.SaveSize = false;
			// 
			// stripButton_Overview
			// 
			this.stripButton_Overview.AllowRoundedCorners = false;
			this.stripButton_Overview.Checked = true;
			this.stripButton_Overview.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			resources.ApplyResources(this.stripButton_Overview, "stripButton_Overview");
			this.stripButton_Overview.Name = "stripButton_Overview";
			this.stripButton_Overview.Tag = "tabOverview";
			// 
			// stripButton_Details
			// 
			this.stripButton_Details.AllowRoundedCorners = false;
			this.stripButton_Details.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			resources.ApplyResources(this.stripButton_Details, "stripButton_Details");
			this.stripButton_Details.Name = "stripButton_Details";
			this.stripButton_Details.Tag = "tabDetails";
			// 
			// stripButton_Addresses
			// 
			this.stripButton_Addresses.AllowRoundedCorners = false;
			this.stripButton_Addresses.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			resources.ApplyResources(this.stripButton_Addresses, "stripButton_Addresses");
			this.stripButton_Addresses.Name = "stripButton_Addresses";
			this.stripButton_Addresses.Tag = "tabAddresses";
			// 
			// stripButton_Certificate
			// 
			this.stripButton_Certificate.AllowRoundedCorners = false;
			this.stripButton_Certificate.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
			resources.ApplyResources(this.stripButton_Certificate, "stripButton_Certificate");
			this.stripButton_Certificate.Name = "stripButton_Certificate";
			this.stripButton_Certificate.Tag = "tabCertificate";
			// 
			// toolStripItemsLoader_HtmlEditor
			// 
			this.toolStripItemsLoader_HtmlEditor.HiddenItemPosition = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
			this.toolStripItemsLoader_HtmlEditor.IgnoredGroups = "customize;addMention";
			this.toolStripItemsLoader_HtmlEditor.SettingsKey = "toolStripItems_HtmlEditor";
			// 
			// stripButtonContactFolders_Folder
			// 
			this.stripButtonContactFolders_Folder.AllowImageInvert = false;
			resources.ApplyResources(this.stripButtonContactFolders_Folder, "stripButtonContactFolders_Folder");
			this.stripButtonContactFolders_Folder.Name = "stripButtonContactFolders_Folder";
			this.stripButtonContactFolders_Folder.NoFolderImage = null;
			this.stripButtonContactFolders_Folder.SelectedFolder = null;
			this.stripButtonContactFolders_Folder.FolderChanged += new System.EventHandler(this.stripButtonContactFolders_Folder_FolderChanged);
			// 
			// menuItem_Menu_File
			// 
			this.menuItem_Menu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Menu_File_Save,
            this.menuItem_Menu_File_SaveAs,
            this.toolStripSeparator1,
            this.menuItem_Menu_File_Print,
            this.toolStripSeparator2,
            this.menuItem_Menu_File_Close});
			this.menuItem_Menu_File.Name = "menuItem_Menu_File";
			resources.ApplyResources(this.menuItem_Menu_File, "menuItem_Menu_File");
			// 
			// menuItem_Menu_File_Save
			// 
			this.menuItem_Menu_File_Save.Name = "menuItem_Menu_File_Save";
			resources.ApplyResources(this.menuItem_Menu_File_Save, "menuItem_Menu_File_Save");
			this.menuItem_Menu_File_Save.Click += new System.EventHandler(this.menuItem_Menu_File_Save_Click);
			// 
			// menuItem_Menu_File_SaveAs
			// 
			this.menuItem_Menu_File_SaveAs.Name = "menuItem_Menu_File_SaveAs";
			resources.ApplyResources(this.menuItem_Menu_File_SaveAs, "menuItem_Menu_File_SaveAs");
			this.menuItem_Menu_File_SaveAs.Click += new System.EventHandler(this.menuItem_Menu_File_SaveAs_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// menuItem_Menu_File_Print
			// 
			this.menuItem_Menu_File_Print.Name = "menuItem_Menu_File_Print";
			resources.ApplyResources(this.menuItem_Menu_File_Print, "menuItem_Menu_File_Print");
			this.menuItem_Menu_File_Print.Click += new System.EventHandler(this.menuItem_Menu_File_Print_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// menuItem_Menu_File_Close
			// 
			this.menuItem_Menu_File_Close.Name = "menuItem_Menu_File_Close";
			resources.ApplyResources(this.menuItem_Menu_File_Close, "menuItem_Menu_File_Close");
			this.menuItem_Menu_File_Close.Click += new System.EventHandler(this.menuItem_Menu_File_Close_Click);
			// 
			// menuItem_Menu_Contact
			// 
			this.menuItem_Menu_Contact.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Menu_Contact_Tag,
            this.toolStripSeparator3,
            this.menuItem_Menu_Contact_ForwardAsAttachment,
            this.toolStripSeparator4,
            this.menuItem_Menu_Contact_CopyToFolder,
            this.menuItem_Menu_Contact_MoveToFolder,
            this.toolStripSeparator5,
            this.menuItem_Menu_Contact_ShowAsVCard,
            this.toolStripSeparator6,
            this.menuItem_Menu_Contact_Delete});
			this.menuItem_Menu_Contact.Name = "menuItem_Menu_Contact";
			resources.ApplyResources(this.menuItem_Menu_Contact, "menuItem_Menu_Contact");
			// 
			// menuItem_Menu_Contact_Tag
			// 
			this.menuItem_Menu_Contact_Tag.Name = "menuItem_Menu_Contact_Tag";
			this.menuItem_Menu_Contact_Tag.ParentItemType = RenriVel.Storage.Application.ItemType.Contact;
			this.menuItem_Menu_Contact_Tag.ShowCategoryTreeOnFirstUse = true;
			resources.ApplyResources(this.menuItem_Menu_Contact_Tag, "menuItem_Menu_Contact_Tag");
			this.menuItem_Menu_Contact_Tag.CategoryNamesChanged += new System.EventHandler(this.MenuItem_Menu_Contact_Tag_CategoriesChanged);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// menuItem_Menu_Contact_ForwardAsAttachment
			// 
			this.menuItem_Menu_Contact_ForwardAsAttachment.Name = "menuItem_Menu_Contact_ForwardAsAttachment";
			resources.ApplyResources(this.menuItem_Menu_Contact_ForwardAsAttachment, "menuItem_Menu_Contact_ForwardAsAttachment");
			this.menuItem_Menu_Contact_ForwardAsAttachment.Click += new System.EventHandler(this.menuItem_Menu_Contact_ForwardAsAttachment_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// menuItem_Menu_Contact_CopyToFolder
			// 
			this.menuItem_Menu_Contact_CopyToFolder.Name = "menuItem_Menu_Contact_CopyToFolder";
			resources.ApplyResources(this.menuItem_Menu_Contact_CopyToFolder, "menuItem_Menu_Contact_CopyToFolder");
			this.menuItem_Menu_Contact_CopyToFolder.Click += new System.EventHandler(this.menuItem_Menu_Contact_CopyToFolder_Click);
			// 
			// menuItem_Menu_Contact_MoveToFolder
			// 
			this.menuItem_Menu_Contact_MoveToFolder.Name = "menuItem_Menu_Contact_MoveToFolder";
			resources.ApplyResources(this.menuItem_Menu_Contact_MoveToFolder, "menuItem_Menu_Contact_MoveToFolder");
			this.menuItem_Menu_Contact_MoveToFolder.Click += new System.EventHandler(this.menuItem_Menu_Contact_MoveToFolder_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// menuItem_Menu_Contact_ShowAsVCard
			// 
			this.menuItem_Menu_Contact_ShowAsVCard.Name = "menuItem_Menu_Contact_ShowAsVCard";
			resources.ApplyResources(this.menuItem_Menu_Contact_ShowAsVCard, "menuItem_Menu_Contact_ShowAsVCard");
			this.menuItem_Menu_Contact_ShowAsVCard.Click += new System.EventHandler(this.menuItem_Menu_Contact_ShowAsVCard_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			// 
			// menuItem_Menu_Contact_Delete
			// 
			this.menuItem_Menu_Contact_Delete.Name = "menuItem_Menu_Contact_Delete";
			resources.ApplyResources(this.menuItem_Menu_Contact_Delete, "menuItem_Menu_Contact_Delete");
			this.menuItem_Menu_Contact_Delete.Click += new System.EventHandler(this.menuItem_Menu_Contact_Delete_Click);
			// 
			// menuItem_Menu_Tools
			// 
			this.menuItem_Menu_Tools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Menu_Tools_SpellCheckLanguage,
            this.menuItem_Menu_Tools_UseAutomaticSpellCheck,
            this.menuItem_Menu_Tools_CheckSpelling,
            this.menuItem_Menu_Tools_NextMisspelled,
            this.menuItem_Menu_Tools_MarkAllMisspelled,
            this.separator_Menu_Tools_Translate,
            this.menuItem_Menu_Tools_Translate});
			this.menuItem_Menu_Tools.Name = "menuItem_Menu_Tools";
			resources.ApplyResources(this.menuItem_Menu_Tools, "menuItem_Menu_Tools");
			// 
			// menuItem_Menu_Tools_SpellCheckLanguage
			// 
			this.menuItem_Menu_Tools_SpellCheckLanguage.Name = "menuItem_Menu_Tools_SpellCheckLanguage";
			resources.ApplyResources(this.menuItem_Menu_Tools_SpellCheckLanguage, "menuItem_Menu_Tools_SpellCheckLanguage");
			// 
			// menuItem_Menu_Tools_UseAutomaticSpellCheck
			// 
			this.menuItem_Menu_Tools_UseAutomaticSpellCheck.Name = "menuItem_Menu_Tools_UseAutomaticSpellCheck";
			resources.ApplyResources(this.menuItem_Menu_Tools_UseAutomaticSpellCheck, "menuItem_Menu_Tools_UseAutomaticSpellCheck");
			this.menuItem_Menu_Tools_UseAutomaticSpellCheck.Click += new System.EventHandler(this.menuItem_Menu_Tools_UseAutomaticSpellCheck_Click);
			// 
			// menuItem_Menu_Tools_CheckSpelling
			// 
			this.menuItem_Menu_Tools_CheckSpelling.Name = "menuItem_Menu_Tools_CheckSpelling";
			resources.ApplyResources(this.menuItem_Menu_Tools_CheckSpelling, "menuItem_Menu_Tools_CheckSpelling");
			this.menuItem_Menu_Tools_CheckSpelling.Click += new System.EventHandler(this.menuItem_Menu_Tools_CheckSpelling_Click);
			// 
			// menuItem_Menu_Tools_NextMisspelled
			// 
			this.menuItem_Menu_Tools_NextMisspelled.Name = "menuItem_Menu_Tools_NextMisspelled";
			resources.ApplyResources(this.menuItem_Menu_Tools_NextMisspelled, "menuItem_Menu_Tools_NextMisspelled");
			this.menuItem_Menu_Tools_NextMisspelled.Click += new System.EventHandler(this.menuItem_Menu_Tools_NextMisspelled_Click);
			// 
			// menuItem_Menu_Tools_MarkAllMisspelled
			// 
			this.menuItem_Menu_Tools_MarkAllMisspelled.Name = "menuItem_Menu_Tools_MarkAllMisspelled";
			resources.ApplyResources(this.menuItem_Menu_Tools_MarkAllMisspelled, "menuItem_Menu_Tools_MarkAllMisspelled");
			this.menuItem_Menu_Tools_MarkAllMisspelled.Click += new System.EventHandler(this.menuItem_Menu_Tools_MarkAllMisspelled_Click);
			// 
			// separator_Menu_Tools_Translate
			// 
			this.separator_Menu_Tools_Translate.Name = "separator_Menu_Tools_Translate";
			resources.ApplyResources(this.separator_Menu_Tools_Translate, "separator_Menu_Tools_Translate");
			// 
			// menuItem_Menu_Tools_Translate
			// 
			this.menuItem_Menu_Tools_Translate.Name = "menuItem_Menu_Tools_Translate";
			resources.ApplyResources(this.menuItem_Menu_Tools_Translate, "menuItem_Menu_Tools_Translate");
			this.menuItem_Menu_Tools_Translate.Click += new System.EventHandler(this.menuItem_Menu_Tools_Translate_Click);
			// 
			// controlToolStrip_Caption
			// 
			resources.ApplyResources(this.controlToolStrip_Caption, "controlToolStrip_Caption");
			this.controlToolStrip_Caption.Controls.Add(this.toolStripButton_Menu);
			this.controlToolStrip_Caption.Items.Add(this.toolStripButton_Menu);
			this.controlToolStrip_Caption.Name = "controlToolStrip_Caption";
			this.controlToolStrip_Caption.MoreButtonKind = RenriVel.Common.UI.Controls.ControlToolStrip.MoreButtonVisibility.AlwaysShow;
			// 
			// toolStripButton_Menu
			// 
			this.toolStripButton_Menu.DropDownArrowVisible = false;
			this.toolStripButton_Menu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Menu_File,
            this.menuItem_Menu_Contact,
            this.menuItem_Menu_Tools});
			resources.ApplyResources(this.toolStripButton_Menu, "toolStripButton_Menu");
			this.toolStripButton_Menu.Name = "toolStripButton_Menu";
			this.toolStripButton_Menu.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.toolStripButton_Menu.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.toolStripButton_Menu_DropDownOpening);
			// 
			// $this
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.CaptionToolStrip = this.controlToolStrip_Caption;
			this.ShowIcon = false;
			this.Controls.Add(this.controlToolStrip_Caption);
			this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
			this.KeyPreview = true;
			this.Name = "formContact";
			this.realPosition1.SetRestoreLocation(this, true);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formContact_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.formContact_FormClosed);
			this.Controls.SetChildIndex(this.panel_Content, 0);
			this.Controls.SetChildIndex(this.controlToolStrip_Caption, 0);
			this.toolStrip_Center.ResumeLayout(false);
			this.toolStrip_Center.PerformLayout();
			this.panel_Content.ResumeLayout(false);
			this.tableLayout_Security_Certificates.ResumeLayout(false);
			this.tableLayout_Security_Certificates.PerformLayout();
			this.flowLayout_Security_CertificatesActions.ResumeLayout(false);
			this.flowLayout_Security_CertificatesActions.PerformLayout();
			this.controlPanelTabSwitcher1.ResumeLayout(false);
			this.tabOverview.ResumeLayout(false);
			this.tabOverview.PerformLayout();
			this.tableLayoutPanel_Overview_General.ResumeLayout(false);
			this.tableLayoutPanel_Overview_General.PerformLayout();
			this.tableLayoutPanel_Overview_Left.ResumeLayout(false);
			this.tableLayoutPanel_Overview_Left.PerformLayout();
			this.contextMenu_ContactInformation.ResumeLayout(false);
			this.tableLayoutPanel_Overview_Right.ResumeLayout(false);
			this.tableLayoutPanel_Overview_Right.PerformLayout();
			this.tableLayoutPanel_Overview_BasicInfo.ResumeLayout(false);
			this.tableLayoutPanel_Overview_BasicInfo.PerformLayout();
			this.contextMenu_Avatar.ResumeLayout(false);
			this.tabDetails.ResumeLayout(false);
			this.tabDetails.PerformLayout();
			this.tableLayout_Details.ResumeLayout(false);
			this.tableLayout_Details.PerformLayout();
			this.contextMenu_PersonalDetails.ResumeLayout(false);
			this.contextMenu_BusinessDetails.ResumeLayout(false);
			this.tabCertificate.ResumeLayout(false);
			this.tabAddresses.ResumeLayout(false);
			this.tabAddresses.PerformLayout();
			this.tableLayout_Addresses.ResumeLayout(false);
			this.tableLayout_Addresses.PerformLayout();
			this.contextMenu_Addresses.ResumeLayout(false);
			this.contextMenu_Purpose.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.realPosition1)).EndInit();
			this.controlToolStrip_Caption.ResumeLayout(false);
			this.controlToolStrip_Caption.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
