namespace RenriVel.UI.Controls.Contact
{
	partial class ControlContacts
	{
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlContacts));
			this.menuStripNoDataLocationContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_NoData_NewContact = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_NoData_NewDistributionList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuStripContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Context_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_SendContact = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_SendMail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_SendEventInvitation = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_CreateDistributionList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
			this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_PrintSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_CommunicationHistory = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_AttachmentHistory = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Export = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Export_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Export_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Properties = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_ShowAsVCard = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuStripContextGroupHeader = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_GroupHeader_CollapseAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ExpandAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_SendMail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_CreateDistributionList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
			this.menuItem_GroupHeader_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Copy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_PrintSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator6 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_ExportList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ExportList_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ExportList_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.contactSavedPopup = new RenriVel.UI.Controls.ControlAnimatedPopUp();
			this.menuStripFilterContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Filter_FilterBy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Filter_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Filter_WithAttachments = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Filter_EmailAddress = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Filter_TelephoneNumber = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Filter_PostAddress = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Filter_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Filter_Contacts = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Filter_DistributionLists = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Filter_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Filter_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory();
			this.menuStripNoDataLocationContext.SuspendLayout();
			this.menuStripContext.SuspendLayout();
			this.menuStripContextGroupHeader.SuspendLayout();
			this.menuStripFilterContext.SuspendLayout();
			this.SuspendLayout();
			// 
			// controlDataGrid
			// 
			resources.ApplyResources(this.controlDataGrid, "controlDataGrid");
			this.controlDataGrid.AutomaticallyResizeColumnsToFit = false;
			this.controlDataGrid.ContextMenuStrip = this.menuStripContext;
			this.controlDataGrid.FilterContextMenuStrip = this.menuStripFilterContext;
			this.controlDataGrid.GroupHeaderContextMenuStrip = this.menuStripContextGroupHeader;
			this.controlDataGrid.NoDataContextMenuStrip = this.menuStripNoDataLocationContext;
			// 
			// controlWaiting1
			// 
			resources.ApplyResources(this.controlWaiting1, "controlWaiting1");
			// 
			// menuStripNoDataLocationContext
			// 
			this.menuStripNoDataLocationContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_NoData_NewContact,
            this.menuItem_NoData_NewDistributionList});
			this.menuStripNoDataLocationContext.Name = "menuStripNoDataLocationContext";
			resources.ApplyResources(this.menuStripNoDataLocationContext, "menuStripNoDataLocationContext");
			this.menuStripNoDataLocationContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripNoDataLocationContext_Opening);
			// 
			// menuItem_NoData_NewContact
			// 
			this.menuItem_NoData_NewContact.Name = "menuItem_NoData_NewContact";
			resources.ApplyResources(this.menuItem_NoData_NewContact, "menuItem_NoData_NewContact");
			this.menuItem_NoData_NewContact.Click += new System.EventHandler(this.menuItem_NoData_NewContact_Click);
			// 
			// menuItem_NoData_NewDistributionList
			// 
			this.menuItem_NoData_NewDistributionList.Name = "menuItem_NoData_NewDistributionList";
			resources.ApplyResources(this.menuItem_NoData_NewDistributionList, "menuItem_NoData_NewDistributionList");
			this.menuItem_NoData_NewDistributionList.Click += new System.EventHandler(this.menuItem_NoData_NewDistributionList_Click);
			// 
			// menuStripContext
			// 
			this.menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Open,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_SendContact,
            this.menuItem_Context_SendMail,
            this.menuItem_Context_SendEventInvitation,
            this.menuItem_Context_CreateDistributionList,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_Tag,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_SaveAs,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Separator4,
            this.menuItem_Context_MoveToFolder,
            this.menuItem_Context_CopyToFolder,
            this.menuItem_Context_Separator5,
            this.menuItem_Context_Print,
            this.menuItem_Context_PrintSelected,
            this.menuItem_Context_Separator6,
            this.menuItem_Context_CommunicationHistory,
            this.menuItem_Context_AttachmentHistory,
            this.menuItem_Context_Separator7,
            this.menuItem_Context_Export,
            this.menuItem_Context_Separator8,
            this.menuItem_Context_Properties,
            this.menuItem_Context_ShowAsVCard});
			this.menuStripContext.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripContext, "menuStripContext");
			this.menuStripContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
			// 
			// menuItem_Context_Open
			// 
			this.menuItem_Context_Open.Name = "menuItem_Context_Open";
			resources.ApplyResources(this.menuItem_Context_Open, "menuItem_Context_Open");
			this.menuItem_Context_Open.Click += new System.EventHandler(this.menuItem_Context_Open_Click);
			// 
			// menuItem_Context_Separator1
			// 
			this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
			resources.ApplyResources(this.menuItem_Context_Separator1, "menuItem_Context_Separator1");
			// 
			// menuItem_Context_SendContact
			// 
			this.menuItem_Context_SendContact.Name = "menuItem_Context_SendContact";
			resources.ApplyResources(this.menuItem_Context_SendContact, "menuItem_Context_SendContact");
			this.menuItem_Context_SendContact.Click += new System.EventHandler(this.menuItem_Context_SendContact_Click);
			// 
			// menuItem_Context_SendMail
			// 
			this.menuItem_Context_SendMail.Name = "menuItem_Context_SendMail";
			resources.ApplyResources(this.menuItem_Context_SendMail, "menuItem_Context_SendMail");
			this.menuItem_Context_SendMail.Click += new System.EventHandler(this.menuItem_Context_SendMail_Click);
			// 
			// menuItem_Context_SendEventInvitation
			// 
			this.menuItem_Context_SendEventInvitation.Name = "menuItem_Context_SendEventInvitation";
			resources.ApplyResources(this.menuItem_Context_SendEventInvitation, "menuItem_Context_SendEventInvitation");
			this.menuItem_Context_SendEventInvitation.Click += new System.EventHandler(this.menuItem_Context_SendEventInvitation_Click);
			// 
			// menuItem_Context_CreateDistributionList
			// 
			this.menuItem_Context_CreateDistributionList.Name = "menuItem_Context_CreateDistributionList";
			resources.ApplyResources(this.menuItem_Context_CreateDistributionList, "menuItem_Context_CreateDistributionList");
			this.menuItem_Context_CreateDistributionList.Click += new System.EventHandler(this.menuItem_Context_CreateDistributionList_Click);
			// 
			// menuItem_Context_Separator2
			// 
			this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
			resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
			// 
			// menuItem_Context_Tag
			// 
			this.menuItem_Context_Tag.Name = "menuItem_Context_Tag";
			this.menuItem_Context_Tag.ParentItemType = RenriVel.Storage.Application.ItemType.None;
			this.menuItem_Context_Tag.ShowCategoryTreeOnFirstUse = true;
			resources.ApplyResources(this.menuItem_Context_Tag, "menuItem_Context_Tag");
			this.menuItem_Context_Tag.UseActiveItems = false;
			// 
			// menuItem_Context_Separator3
			// 
			this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
			resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
			// 
			// menuItem_Context_SaveAs
			// 
			this.menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
			resources.ApplyResources(this.menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
			this.menuItem_Context_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
			// 
			// menuItem_Context_Delete
			// 
			this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
			resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
			this.menuItem_Context_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
			// 
			// menuItem_Context_Separator4
			// 
			this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
			resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
			// 
			// menuItem_Context_MoveToFolder
			// 
			this.menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
			resources.ApplyResources(this.menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
			this.menuItem_Context_MoveToFolder.Click += new System.EventHandler(this.menuItem_Context_MoveToFolder_Click);
			// 
			// menuItem_Context_CopyToFolder
			// 
			this.menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
			resources.ApplyResources(this.menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
			this.menuItem_Context_CopyToFolder.Click += new System.EventHandler(this.menuItem_Context_CopyToFolder_Click);
			// 
			// menuItem_Context_Separator5
			// 
			this.menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
			resources.ApplyResources(this.menuItem_Context_Separator5, "menuItem_Context_Separator5");
			// 
			// menuItem_Context_Print
			// 
			this.menuItem_Context_Print.Name = "menuItem_Context_Print";
			resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
			this.menuItem_Context_Print.Click += new System.EventHandler(this.menuItem_Context_Print_Click);
			// 
			// menuItem_Context_PrintSelected
			// 
			this.menuItem_Context_PrintSelected.Name = "menuItem_Context_PrintSelected";
			resources.ApplyResources(this.menuItem_Context_PrintSelected, "menuItem_Context_PrintSelected");
			this.menuItem_Context_PrintSelected.Click += new System.EventHandler(this.menuItem_Context_PrintSelected_Click);
			// 
			// menuItem_Context_Separator6
			// 
			this.menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
			resources.ApplyResources(this.menuItem_Context_Separator6, "menuItem_Context_Separator6");
			// 
			// menuItem_Context_CommunicationHistory
			// 
			this.menuItem_Context_CommunicationHistory.Name = "menuItem_Context_CommunicationHistory";
			resources.ApplyResources(this.menuItem_Context_CommunicationHistory, "menuItem_Context_CommunicationHistory");
			this.menuItem_Context_CommunicationHistory.Click += new System.EventHandler(this.menuItem_Context_CommunicationHistory_Click);
			// 
			// menuItem_Context_AttachmentHistory
			// 
			this.menuItem_Context_AttachmentHistory.Name = "menuItem_Context_AttachmentHistory";
			resources.ApplyResources(this.menuItem_Context_AttachmentHistory, "menuItem_Context_AttachmentHistory");
			this.menuItem_Context_AttachmentHistory.Click += new System.EventHandler(this.menuItem_Context_AttachmentHistory_Click);
			// 
			// menuItem_Context_Separator7
			// 
			this.menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
			resources.ApplyResources(this.menuItem_Context_Separator7, "menuItem_Context_Separator7");
			// 
			// menuItem_Context_Export
			// 
			this.menuItem_Context_Export.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Export_ExportToCSV,
            this.menuItem_Context_Export_ExportToHTML});
			this.menuItem_Context_Export.Name = "menuItem_Context_Export";
			resources.ApplyResources(this.menuItem_Context_Export, "menuItem_Context_Export");
			// 
			// menuItem_Context_Export_ExportToCSV
			// 
			this.menuItem_Context_Export_ExportToCSV.Name = "menuItem_Context_Export_ExportToCSV";
			resources.ApplyResources(this.menuItem_Context_Export_ExportToCSV, "menuItem_Context_Export_ExportToCSV");
			this.menuItem_Context_Export_ExportToCSV.Click += new System.EventHandler(this.menuItem_Context_Export_ExportToCSV_Click);
			// 
			// menuItem_Context_Export_ExportToHTML
			// 
			this.menuItem_Context_Export_ExportToHTML.Name = "menuItem_Context_Export_ExportToHTML";
			resources.ApplyResources(this.menuItem_Context_Export_ExportToHTML, "menuItem_Context_Export_ExportToHTML");
			this.menuItem_Context_Export_ExportToHTML.Click += new System.EventHandler(this.menuItem_Context_Export_ExportToHTML_Click);
			// 
			// menuItem_Context_Separator8
			// 
			this.menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
			resources.ApplyResources(this.menuItem_Context_Separator8, "menuItem_Context_Separator8");
			// 
			// menuItem_Context_Properties
			// 
			this.menuItem_Context_Properties.Name = "menuItem_Context_Properties";
			resources.ApplyResources(this.menuItem_Context_Properties, "menuItem_Context_Properties");
			this.menuItem_Context_Properties.Click += new System.EventHandler(this.menuItem_Context_Properties_Click);
			// 
			// menuItem_Context_ShowAsVCard
			// 
			this.menuItem_Context_ShowAsVCard.Name = "menuItem_Context_ShowAsVCard";
			resources.ApplyResources(this.menuItem_Context_ShowAsVCard, "menuItem_Context_ShowAsVCard");
			this.menuItem_Context_ShowAsVCard.Click += new System.EventHandler(this.menuItem_Context_ShowAsVCard_Click);
			// 
			// menuStripContextGroupHeader
			// 
			this.menuStripContextGroupHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_CollapseAll,
            this.menuItem_GroupHeader_ExpandAll,
            this.menuItem_GroupHeader_Separator1,
            this.menuItem_GroupHeader_SendMail,
            this.menuItem_GroupHeader_CreateDistributionList,
            this.menuItem_GroupHeader_Separator2,
            this.menuItem_GroupHeader_Tag,
            this.menuItem_GroupHeader_Separator3,
            this.menuItem_GroupHeader_SaveAs,
            this.menuItem_GroupHeader_Delete,
            this.menuItem_GroupHeader_Separator4,
            this.menuItem_GroupHeader_MoveToFolder,
            this.menuItem_GroupHeader_Copy,
            this.menuItem_GroupHeader_Separator5,
            this.menuItem_GroupHeader_PrintSelected,
            this.menuItem_GroupHeader_Separator6,
            this.menuItem_GroupHeader_ExportList});
			this.menuStripContextGroupHeader.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripContextGroupHeader, "menuStripContextGroupHeader");
			this.menuStripContextGroupHeader.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
			// 
			// menuItem_GroupHeader_CollapseAll
			// 
			this.menuItem_GroupHeader_CollapseAll.Name = "menuItem_GroupHeader_CollapseAll";
			resources.ApplyResources(this.menuItem_GroupHeader_CollapseAll, "menuItem_GroupHeader_CollapseAll");
			this.menuItem_GroupHeader_CollapseAll.Click += new System.EventHandler(this.menuItem_GroupHeader_CollapseAll_Click);
			// 
			// menuItem_GroupHeader_ExpandAll
			// 
			this.menuItem_GroupHeader_ExpandAll.Name = "menuItem_GroupHeader_ExpandAll";
			resources.ApplyResources(this.menuItem_GroupHeader_ExpandAll, "menuItem_GroupHeader_ExpandAll");
			this.menuItem_GroupHeader_ExpandAll.Click += new System.EventHandler(this.menuItem_GroupHeader_ExpandAll_Click);
			// 
			// menuItem_GroupHeader_Separator1
			// 
			this.menuItem_GroupHeader_Separator1.Name = "menuItem_GroupHeader_Separator1";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator1, "menuItem_GroupHeader_Separator1");
			// 
			// menuItem_GroupHeader_SendMail
			// 
			this.menuItem_GroupHeader_SendMail.Name = "menuItem_GroupHeader_SendMail";
			resources.ApplyResources(this.menuItem_GroupHeader_SendMail, "menuItem_GroupHeader_SendMail");
			this.menuItem_GroupHeader_SendMail.Click += new System.EventHandler(this.menuItem_GroupHeader_SendMail_Click);
			// 
			// menuItem_GroupHeader_CreateDistributionList
			// 
			this.menuItem_GroupHeader_CreateDistributionList.Name = "menuItem_GroupHeader_CreateDistributionList";
			resources.ApplyResources(this.menuItem_GroupHeader_CreateDistributionList, "menuItem_GroupHeader_CreateDistributionList");
			this.menuItem_GroupHeader_CreateDistributionList.Click += new System.EventHandler(this.menuItem_GroupHeader_CreateDistributionList_Click);
			// 
			// menuItem_GroupHeader_Separator2
			// 
			this.menuItem_GroupHeader_Separator2.Name = "menuItem_GroupHeader_Separator2";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator2, "menuItem_GroupHeader_Separator2");
			// 
			// menuItem_GroupHeader_Tag
			// 
			this.menuItem_GroupHeader_Tag.Name = "menuItem_GroupHeader_Tag";
			this.menuItem_GroupHeader_Tag.ParentItemType = RenriVel.Storage.Application.ItemType.None;
			this.menuItem_GroupHeader_Tag.ShowCategoryTreeOnFirstUse = true;
			resources.ApplyResources(this.menuItem_GroupHeader_Tag, "menuItem_GroupHeader_Tag");
			this.menuItem_GroupHeader_Tag.UseActiveItems = false;
			// 
			// menuItem_GroupHeader_Separator3
			// 
			this.menuItem_GroupHeader_Separator3.Name = "menuItem_GroupHeader_Separator3";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator3, "menuItem_GroupHeader_Separator3");
			// 
			// menuItem_GroupHeader_SaveAs
			// 
			this.menuItem_GroupHeader_SaveAs.Name = "menuItem_GroupHeader_SaveAs";
			resources.ApplyResources(this.menuItem_GroupHeader_SaveAs, "menuItem_GroupHeader_SaveAs");
			this.menuItem_GroupHeader_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
			// 
			// menuItem_GroupHeader_Delete
			// 
			this.menuItem_GroupHeader_Delete.Name = "menuItem_GroupHeader_Delete";
			resources.ApplyResources(this.menuItem_GroupHeader_Delete, "menuItem_GroupHeader_Delete");
			this.menuItem_GroupHeader_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
			// 
			// menuItem_GroupHeader_Separator4
			// 
			this.menuItem_GroupHeader_Separator4.Name = "menuItem_GroupHeader_Separator4";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator4, "menuItem_GroupHeader_Separator4");
			// 
			// menuItem_GroupHeader_MoveToFolder
			// 
			this.menuItem_GroupHeader_MoveToFolder.Name = "menuItem_GroupHeader_MoveToFolder";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToFolder, "menuItem_GroupHeader_MoveToFolder");
			this.menuItem_GroupHeader_MoveToFolder.Click += new System.EventHandler(this.menuItem_Context_MoveToFolder_Click);
			// 
			// menuItem_GroupHeader_Copy
			// 
			this.menuItem_GroupHeader_Copy.Name = "menuItem_GroupHeader_Copy";
			resources.ApplyResources(this.menuItem_GroupHeader_Copy, "menuItem_GroupHeader_Copy");
			this.menuItem_GroupHeader_Copy.Click += new System.EventHandler(this.menuItem_Context_CopyToFolder_Click);
			// 
			// menuItem_GroupHeader_Separator5
			// 
			this.menuItem_GroupHeader_Separator5.Name = "menuItem_GroupHeader_Separator5";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator5, "menuItem_GroupHeader_Separator5");
			// 
			// menuItem_GroupHeader_PrintSelected
			// 
			this.menuItem_GroupHeader_PrintSelected.Name = "menuItem_GroupHeader_PrintSelected";
			resources.ApplyResources(this.menuItem_GroupHeader_PrintSelected, "menuItem_GroupHeader_PrintSelected");
			this.menuItem_GroupHeader_PrintSelected.Click += new System.EventHandler(this.menuItem_Context_PrintSelected_Click);
			// 
			// menuItem_GroupHeader_Separator6
			// 
			this.menuItem_GroupHeader_Separator6.Name = "menuItem_GroupHeader_Separator6";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator6, "menuItem_GroupHeader_Separator6");
			// 
			// menuItem_GroupHeader_ExportList
			// 
			this.menuItem_GroupHeader_ExportList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_ExportList_ExportToCSV,
            this.menuItem_GroupHeader_ExportList_ExportToHTML});
			this.menuItem_GroupHeader_ExportList.Name = "menuItem_GroupHeader_ExportList";
			resources.ApplyResources(this.menuItem_GroupHeader_ExportList, "menuItem_GroupHeader_ExportList");
			// 
			// menuItem_GroupHeader_ExportList_ExportToCSV
			// 
			this.menuItem_GroupHeader_ExportList_ExportToCSV.Name = "menuItem_GroupHeader_ExportList_ExportToCSV";
			resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToCSV, "menuItem_GroupHeader_ExportList_ExportToCSV");
			this.menuItem_GroupHeader_ExportList_ExportToCSV.Click += new System.EventHandler(this.toolStripGroupMenuItemExportToCSV_Click);
			// 
			// menuItem_GroupHeader_ExportList_ExportToHTML
			// 
			this.menuItem_GroupHeader_ExportList_ExportToHTML.Name = "menuItem_GroupHeader_ExportList_ExportToHTML";
			resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToHTML, "menuItem_GroupHeader_ExportList_ExportToHTML");
			this.menuItem_GroupHeader_ExportList_ExportToHTML.Click += new System.EventHandler(this.toolStripGroupMenuItemExportToHTML_Click);
			// 
			// contactSavedPopup
			// 
			resources.ApplyResources(this.contactSavedPopup, "contactSavedPopup");
			this.contactSavedPopup.Name = "contactSavedPopup";
			// 
			// menuStripFilterContext
			// 
			this.menuStripFilterContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Filter_FilterBy,
            this.menuItem_Filter_Separator1,
            this.menuItem_Filter_WithAttachments,
            this.menuItem_Filter_EmailAddress,
            this.menuItem_Filter_TelephoneNumber,
            this.menuItem_Filter_PostAddress,
            this.menuItem_Filter_Separator2,
            this.menuItem_Filter_Contacts,
            this.menuItem_Filter_DistributionLists,
            this.menuItem_Filter_Separator3,
            this.menuItem_Filter_Tag});
			this.menuStripFilterContext.Name = "menuStripFilterContext";
			resources.ApplyResources(this.menuStripFilterContext, "menuStripFilterContext");
			this.menuStripFilterContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripFilterContext_Opening);
			// 
			// menuItem_Filter_FilterBy
			// 
			resources.ApplyResources(this.menuItem_Filter_FilterBy, "menuItem_Filter_FilterBy");
			this.menuItem_Filter_FilterBy.Name = "menuItem_Filter_FilterBy";
			// 
			// menuItem_Filter_Separator1
			// 
			this.menuItem_Filter_Separator1.Name = "menuItem_Filter_Separator1";
			resources.ApplyResources(this.menuItem_Filter_Separator1, "menuItem_Filter_Separator1");
			// 
			// menuItem_Filter_WithAttachments
			// 
			this.menuItem_Filter_WithAttachments.Name = "menuItem_Filter_WithAttachments";
			resources.ApplyResources(this.menuItem_Filter_WithAttachments, "menuItem_Filter_WithAttachments");
			this.menuItem_Filter_WithAttachments.Click += new System.EventHandler(this.menuItem_Filter_WithAttachments_Click);
			// 
			// menuItem_Filter_EmailAddress
			// 
			this.menuItem_Filter_EmailAddress.Name = "menuItem_Filter_EmailAddress";
			resources.ApplyResources(this.menuItem_Filter_EmailAddress, "menuItem_Filter_EmailAddress");
			this.menuItem_Filter_EmailAddress.Click += new System.EventHandler(this.menuItem_Filter_EmailAddress_Click);
			// 
			// menuItem_Filter_TelephoneNumber
			// 
			this.menuItem_Filter_TelephoneNumber.Name = "menuItem_Filter_TelephoneNumber";
			resources.ApplyResources(this.menuItem_Filter_TelephoneNumber, "menuItem_Filter_TelephoneNumber");
			this.menuItem_Filter_TelephoneNumber.Click += new System.EventHandler(this.menuItem_Filter_TelephoneNumber_Click);
			// 
			// menuItem_Filter_PostAddress
			// 
			this.menuItem_Filter_PostAddress.Name = "menuItem_Filter_PostAddress";
			resources.ApplyResources(this.menuItem_Filter_PostAddress, "menuItem_Filter_PostAddress");
			this.menuItem_Filter_PostAddress.Click += new System.EventHandler(this.menuItem_Filter_PostAddress_Click);
			// 
			// menuItem_Filter_Separator2
			// 
			this.menuItem_Filter_Separator2.Name = "menuItem_Filter_Separator2";
			resources.ApplyResources(this.menuItem_Filter_Separator2, "menuItem_Filter_Separator2");
			// 
			// menuItem_Filter_Contacts
			// 
			this.menuItem_Filter_Contacts.Name = "menuItem_Filter_Contacts";
			resources.ApplyResources(this.menuItem_Filter_Contacts, "menuItem_Filter_Contacts");
			this.menuItem_Filter_Contacts.Click += new System.EventHandler(this.menuItem_Filter_Contacts_Click);
			// 
			// menuItem_Filter_DistributionLists
			// 
			this.menuItem_Filter_DistributionLists.Name = "menuItem_Filter_DistributionLists";
			resources.ApplyResources(this.menuItem_Filter_DistributionLists, "menuItem_Filter_DistributionLists");
			this.menuItem_Filter_DistributionLists.Click += new System.EventHandler(this.menuItem_Filter_DistributionLists_Click);
			// 
			// menuItem_Filter_Separator3
			// 
			this.menuItem_Filter_Separator3.Name = "menuItem_Filter_Separator3";
			resources.ApplyResources(this.menuItem_Filter_Separator3, "menuItem_Filter_Separator3");
			// 
			// menuItem_Filter_Tag
			// 
			this.menuItem_Filter_Tag.Name = "menuItem_Filter_Tag";
			this.menuItem_Filter_Tag.ParentItemType = RenriVel.Storage.Application.ItemType.Contact;
			this.menuItem_Filter_Tag.ShowCategoryTreeOnFirstUse = false;
			resources.ApplyResources(this.menuItem_Filter_Tag, "menuItem_Filter_Tag");
			this.menuItem_Filter_Tag.CategoryNamesChanged += new System.EventHandler(this.menuItem_Filter_Tag_CategoriesChanged);
			this.menuItem_Filter_Tag.Click += new System.EventHandler(this.menuItem_Filter_Tag_Click);
			// 
			// ControlContacts
			// 
			this.AllowDrop = true;
			this.AutomaticallyResizeColumnsToFit = false;
			this.ContextMenuStrip = this.menuStripContext;
			this.Controls.Add(this.contactSavedPopup);
			resources.ApplyResources(this, "$this");
			this.FilterContextMenuStrip = this.menuStripFilterContext;
			this.GroupHeaderContextMenuStrip = this.menuStripContextGroupHeader;
			this.Name = "ControlContacts";
			this.NoDataContextMenuStrip = this.menuStripNoDataLocationContext;
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ControlContacts_DragDrop);
			this.Controls.SetChildIndex(this.controlDataGrid, 0);
			this.Controls.SetChildIndex(this.controlWaiting1, 0);
			this.Controls.SetChildIndex(this.contactSavedPopup, 0);
			this.menuStripNoDataLocationContext.ResumeLayout(false);
			this.menuStripContext.ResumeLayout(false);
			this.menuStripContextGroupHeader.ResumeLayout(false);
			this.menuStripFilterContext.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.ComponentModel.Container components;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripNoDataLocationContext;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_NoData_NewContact;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_NoData_NewDistributionList;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContext;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Open;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator1;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SendContact;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SendMail;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SendEventInvitation;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CreateDistributionList;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator2;
		private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_Context_Tag;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator3;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SaveAs;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Delete;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator4;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToFolder;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CopyToFolder;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator5;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Print;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_PrintSelected;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator6;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CommunicationHistory;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_AttachmentHistory;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator7;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Export;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Export_ExportToCSV;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Export_ExportToHTML;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator8;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Properties;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowAsVCard;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContextGroupHeader;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_CollapseAll;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExpandAll;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator1;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_SendMail;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_CreateDistributionList;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator2;
		private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_GroupHeader_Tag;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator3;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_SaveAs;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Delete;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator4;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToFolder;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Copy;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator5;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_PrintSelected;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator6;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExportList;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToCSV;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToHTML;
		private RenriVel.UI.Controls.ControlAnimatedPopUp contactSavedPopup;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripFilterContext;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_FilterBy;
		private System.Windows.Forms.ToolStripSeparator menuItem_Filter_Separator1;
		internal RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_WithAttachments;
		internal RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_EmailAddress;
		internal RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_TelephoneNumber;
		internal RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_PostAddress;
		internal System.Windows.Forms.ToolStripSeparator menuItem_Filter_Separator2;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_Contacts;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Filter_DistributionLists;
		private System.Windows.Forms.ToolStripSeparator menuItem_Filter_Separator3;
		private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory menuItem_Filter_Tag;
	}
}
