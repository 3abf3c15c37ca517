namespace RenriVel.UI.Forms
{
    partial class WizardWhatsNew
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardWhatsNew));
            this.wizard1 = new RenriVel.UI.Wizard.Wizard();
            this.wizardPage1 = new RenriVel.UI.Wizard.WizardPage();
            this.tableLayoutPanel_Page1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.pictureBox_MailTracking = new System.Windows.Forms.PictureBox();
            this.flowLayout_MailTracking = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_MailTracking = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label_MailTrackingDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx1 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_ThreadView = new System.Windows.Forms.PictureBox();
            this.flowLayout_ThreadView = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_ThreadView = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label_ThreadViewDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx2 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_UndoSend = new System.Windows.Forms.PictureBox();
            this.flowLayout_UndoSend = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_UndoSend = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label_UndoSendDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx3 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_QuickNote = new System.Windows.Forms.PictureBox();
            this.flowLayout_QuickNote = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_QuickNote = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label_QuickNoteDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx4 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_MessageListAvatars = new System.Windows.Forms.PictureBox();
            this.flowLayout_MessageListAvatars = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_MessageListAvatars = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_MessageListAvatarsDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx5 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_MessagePreview = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel_MessagePreview = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_MessagePreview = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_MessagePreviewDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx6 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_QuickFilter = new System.Windows.Forms.PictureBox();
            this.flowLayout_QuickFilter = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_QuickFilter = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_QuickFilterDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx7 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_TaskView = new System.Windows.Forms.PictureBox();
            this.flowLayout_TaskView = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_TaskView = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_TaskViewDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox12 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx8 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.wizardPage2 = new RenriVel.UI.Wizard.WizardPage();
            this.tableLayoutPanel_Page2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.pictureBox_Resend = new System.Windows.Forms.PictureBox();
            this.flowLayout_Resend = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_Resend = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_ResendDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox13 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx9 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_ToggleLight = new System.Windows.Forms.PictureBox();
            this.flowLayout_ToggleLight = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_ToggleLight = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_ToggleLightDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox19 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx10 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_InboxesFolder = new System.Windows.Forms.PictureBox();
            this.flowLayout_InboxesFolder = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_InboxesFolder = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_InboxesFolderDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox14 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx11 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_LimitedSync = new System.Windows.Forms.PictureBox();
            this.flowLayout_LimitedSync = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_LimitedSync = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_LimitedSyncDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox15 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx12 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_ServerTags = new System.Windows.Forms.PictureBox();
            this.flowLayout_ServerTags = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_ServerSideTags = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_ServerSideTagsDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox16 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx13 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_ServerRulesGmail = new System.Windows.Forms.PictureBox();
            this.flowLayout_ServerRulesGmail = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_ServerRulesGmail = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_ServerRulesGmailDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox17 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx14 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_GmailSignatures = new System.Windows.Forms.PictureBox();
            this.flowLayout_GmailSyncSignatures = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_GmailSyncSignatures = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_GmailSyncSignaturesDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox18 = new System.Windows.Forms.PictureBox();
            this.linkLabelEx15 = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.pictureBox_OnlineMeeting = new System.Windows.Forms.PictureBox();
            this.flowLayout_OnlineMeeting = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.label_OnlineMeeting = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_OnlineMeetingDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox_MeetingProviders = new System.Windows.Forms.PictureBox();
            this.linkLabel_MeetingProviders = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.tableLayout_Main = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_Header = new RenriVel.Common.UI.Controls.LabelEx();
            this.label_Subheader = new RenriVel.Common.UI.Controls.LabelEx();
            this.wizard1.SuspendLayout();
            this.wizardPage1.SuspendLayout();
            this.tableLayoutPanel_Page1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MailTracking)).BeginInit();
            this.flowLayout_MailTracking.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ThreadView)).BeginInit();
            this.flowLayout_ThreadView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_UndoSend)).BeginInit();
            this.flowLayout_UndoSend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_QuickNote)).BeginInit();
            this.flowLayout_QuickNote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MessageListAvatars)).BeginInit();
            this.flowLayout_MessageListAvatars.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MessagePreview)).BeginInit();
            this.flowLayoutPanel_MessagePreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_QuickFilter)).BeginInit();
            this.flowLayout_QuickFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_TaskView)).BeginInit();
            this.flowLayout_TaskView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).BeginInit();
            this.wizardPage2.SuspendLayout();
            this.tableLayoutPanel_Page2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Resend)).BeginInit();
            this.flowLayout_Resend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ToggleLight)).BeginInit();
            this.flowLayout_ToggleLight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_InboxesFolder)).BeginInit();
            this.flowLayout_InboxesFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LimitedSync)).BeginInit();
            this.flowLayout_LimitedSync.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ServerTags)).BeginInit();
            this.flowLayout_ServerTags.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ServerRulesGmail)).BeginInit();
            this.flowLayout_ServerRulesGmail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_GmailSignatures)).BeginInit();
            this.flowLayout_GmailSyncSignatures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_OnlineMeeting)).BeginInit();
            this.flowLayout_OnlineMeeting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MeetingProviders)).BeginInit();
            this.tableLayout_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            this.wizard1.Controls.Add(this.wizardPage1);
            this.wizard1.Controls.Add(this.wizardPage2);
            resources.ApplyResources(this.wizard1, "wizard1");
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new RenriVel.UI.Wizard.WizardPage[] {
            this.wizardPage1,
            this.wizardPage2});
            this.wizard1.ShowBottomHorizontalLine = false;
            this.wizard1.TabStop = false;
            // 
            // wizardPage1
            // 
            this.wizardPage1.Controls.Add(this.tableLayoutPanel_Page1);
            resources.ApplyResources(this.wizardPage1, "wizardPage1");
            this.wizardPage1.Name = "wizardPage1";
            // 
            // tableLayoutPanel_Page1
            // 
            resources.ApplyResources(this.tableLayoutPanel_Page1, "tableLayoutPanel_Page1");
            this.tableLayoutPanel_Page1.Controls.Add(this.pictureBox_MailTracking, 0, 0);
            this.tableLayoutPanel_Page1.Controls.Add(this.flowLayout_MailTracking, 1, 0);
            this.tableLayoutPanel_Page1.Controls.Add(this.pictureBox_ThreadView, 3, 0);
            this.tableLayoutPanel_Page1.Controls.Add(this.flowLayout_ThreadView, 4, 0);
            this.tableLayoutPanel_Page1.Controls.Add(this.pictureBox_UndoSend, 0, 1);
            this.tableLayoutPanel_Page1.Controls.Add(this.flowLayout_UndoSend, 1, 1);
            this.tableLayoutPanel_Page1.Controls.Add(this.pictureBox_QuickNote, 3, 1);
            this.tableLayoutPanel_Page1.Controls.Add(this.flowLayout_QuickNote, 4, 1);
            this.tableLayoutPanel_Page1.Controls.Add(this.pictureBox_MessageListAvatars, 0, 2);
            this.tableLayoutPanel_Page1.Controls.Add(this.flowLayout_MessageListAvatars, 1, 2);
            this.tableLayoutPanel_Page1.Controls.Add(this.pictureBox_MessagePreview, 3, 2);
            this.tableLayoutPanel_Page1.Controls.Add(this.flowLayoutPanel_MessagePreview, 4, 2);
            this.tableLayoutPanel_Page1.Controls.Add(this.pictureBox_QuickFilter, 0, 3);
            this.tableLayoutPanel_Page1.Controls.Add(this.flowLayout_QuickFilter, 1, 3);
            this.tableLayoutPanel_Page1.Controls.Add(this.pictureBox_TaskView, 3, 3);
            this.tableLayoutPanel_Page1.Controls.Add(this.flowLayout_TaskView, 4, 3);
            this.tableLayoutPanel_Page1.Name = "tableLayoutPanel_Page1";
            // 
            // pictureBox_MailTracking
            // 
            resources.ApplyResources(this.pictureBox_MailTracking, "pictureBox_MailTracking");
            this.pictureBox_MailTracking.Name = "pictureBox_MailTracking";
            this.pictureBox_MailTracking.TabStop = false;
            // 
            // flowLayout_MailTracking
            // 
            resources.ApplyResources(this.flowLayout_MailTracking, "flowLayout_MailTracking");
            this.flowLayout_MailTracking.Controls.Add(this.label_MailTracking);
            this.flowLayout_MailTracking.Controls.Add(this.pictureBox1);
            this.flowLayout_MailTracking.Controls.Add(this.label_MailTrackingDetail);
            this.flowLayout_MailTracking.Controls.Add(this.pictureBox5);
            this.flowLayout_MailTracking.Controls.Add(this.linkLabelEx1);
            this.flowLayout_MailTracking.Name = "flowLayout_MailTracking";
            // 
            // label_MailTracking
            // 
            resources.ApplyResources(this.label_MailTracking, "label_MailTracking");
            this.label_MailTracking.Name = "label_MailTracking";
            this.label_MailTracking.Tag = "Caption";
            // 
            // pictureBox1
            // 
            this.flowLayout_MailTracking.SetFlowBreak(this.pictureBox1, true);
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label_MailTrackingDetail
            // 
            resources.ApplyResources(this.label_MailTrackingDetail, "label_MailTrackingDetail");
            this.flowLayout_MailTracking.SetFlowBreak(this.label_MailTrackingDetail, true);
            this.label_MailTrackingDetail.Name = "label_MailTrackingDetail";
            this.label_MailTrackingDetail.Tag = "Detail";
            // 
            // pictureBox5
            // 
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            this.pictureBox5.Tag = "video";
            // 
            // linkLabelEx1
            // 
            resources.ApplyResources(this.linkLabelEx1, "linkLabelEx1");
            this.linkLabelEx1.Name = "linkLabelEx1";
            this.linkLabelEx1.Tag = "tracking-pixel";
            // 
            // pictureBox_ThreadView
            // 
            resources.ApplyResources(this.pictureBox_ThreadView, "pictureBox_ThreadView");
            this.pictureBox_ThreadView.Name = "pictureBox_ThreadView";
            this.pictureBox_ThreadView.TabStop = false;
            // 
            // flowLayout_ThreadView
            // 
            resources.ApplyResources(this.flowLayout_ThreadView, "flowLayout_ThreadView");
            this.flowLayout_ThreadView.Controls.Add(this.label_ThreadView);
            this.flowLayout_ThreadView.Controls.Add(this.pictureBox4);
            this.flowLayout_ThreadView.Controls.Add(this.label_ThreadViewDetail);
            this.flowLayout_ThreadView.Controls.Add(this.pictureBox6);
            this.flowLayout_ThreadView.Controls.Add(this.linkLabelEx2);
            this.flowLayout_ThreadView.Name = "flowLayout_ThreadView";
            // 
            // label_ThreadView
            // 
            resources.ApplyResources(this.label_ThreadView, "label_ThreadView");
            this.label_ThreadView.Name = "label_ThreadView";
            this.label_ThreadView.Tag = "Caption";
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // label_ThreadViewDetail
            // 
            resources.ApplyResources(this.label_ThreadViewDetail, "label_ThreadViewDetail");
            this.flowLayout_ThreadView.SetFlowBreak(this.label_ThreadViewDetail, true);
            this.label_ThreadViewDetail.Name = "label_ThreadViewDetail";
            this.label_ThreadViewDetail.Tag = "Detail";
            // 
            // pictureBox6
            // 
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            this.pictureBox6.Tag = "video";
            // 
            // linkLabelEx2
            // 
            resources.ApplyResources(this.linkLabelEx2, "linkLabelEx2");
            this.linkLabelEx2.Name = "linkLabelEx2";
            this.linkLabelEx2.Tag = "threads";
            // 
            // pictureBox_UndoSend
            // 
            resources.ApplyResources(this.pictureBox_UndoSend, "pictureBox_UndoSend");
            this.pictureBox_UndoSend.Name = "pictureBox_UndoSend";
            this.pictureBox_UndoSend.TabStop = false;
            // 
            // flowLayout_UndoSend
            // 
            resources.ApplyResources(this.flowLayout_UndoSend, "flowLayout_UndoSend");
            this.flowLayout_UndoSend.Controls.Add(this.label_UndoSend);
            this.flowLayout_UndoSend.Controls.Add(this.pictureBox2);
            this.flowLayout_UndoSend.Controls.Add(this.label_UndoSendDetail);
            this.flowLayout_UndoSend.Controls.Add(this.pictureBox7);
            this.flowLayout_UndoSend.Controls.Add(this.linkLabelEx3);
            this.flowLayout_UndoSend.Name = "flowLayout_UndoSend";
            // 
            // label_UndoSend
            // 
            resources.ApplyResources(this.label_UndoSend, "label_UndoSend");
            this.label_UndoSend.Name = "label_UndoSend";
            this.label_UndoSend.Tag = "Caption";
            // 
            // pictureBox2
            // 
            this.flowLayout_UndoSend.SetFlowBreak(this.pictureBox2, true);
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // label_UndoSendDetail
            // 
            resources.ApplyResources(this.label_UndoSendDetail, "label_UndoSendDetail");
            this.flowLayout_UndoSend.SetFlowBreak(this.label_UndoSendDetail, true);
            this.label_UndoSendDetail.Name = "label_UndoSendDetail";
            this.label_UndoSendDetail.Tag = "Detail";
            // 
            // pictureBox7
            // 
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            this.pictureBox7.Tag = "video";
            // 
            // linkLabelEx3
            // 
            resources.ApplyResources(this.linkLabelEx3, "linkLabelEx3");
            this.linkLabelEx3.Name = "linkLabelEx3";
            this.linkLabelEx3.Tag = "undo-send";
            // 
            // pictureBox_QuickNote
            // 
            resources.ApplyResources(this.pictureBox_QuickNote, "pictureBox_QuickNote");
            this.pictureBox_QuickNote.Name = "pictureBox_QuickNote";
            this.pictureBox_QuickNote.TabStop = false;
            // 
            // flowLayout_QuickNote
            // 
            resources.ApplyResources(this.flowLayout_QuickNote, "flowLayout_QuickNote");
            this.flowLayout_QuickNote.Controls.Add(this.label_QuickNote);
            this.flowLayout_QuickNote.Controls.Add(this.pictureBox3);
            this.flowLayout_QuickNote.Controls.Add(this.label_QuickNoteDetail);
            this.flowLayout_QuickNote.Controls.Add(this.pictureBox8);
            this.flowLayout_QuickNote.Controls.Add(this.linkLabelEx4);
            this.flowLayout_QuickNote.Name = "flowLayout_QuickNote";
            // 
            // label_QuickNote
            // 
            resources.ApplyResources(this.label_QuickNote, "label_QuickNote");
            this.label_QuickNote.Name = "label_QuickNote";
            this.label_QuickNote.Tag = "Caption";
            // 
            // pictureBox3
            // 
            this.flowLayout_QuickNote.SetFlowBreak(this.pictureBox3, true);
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // label_QuickNoteDetail
            // 
            resources.ApplyResources(this.label_QuickNoteDetail, "label_QuickNoteDetail");
            this.flowLayout_QuickNote.SetFlowBreak(this.label_QuickNoteDetail, true);
            this.label_QuickNoteDetail.Name = "label_QuickNoteDetail";
            this.label_QuickNoteDetail.Tag = "Detail";
            // 
            // pictureBox8
            // 
            resources.ApplyResources(this.pictureBox8, "pictureBox8");
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.TabStop = false;
            this.pictureBox8.Tag = "video";
            // 
            // linkLabelEx4
            // 
            resources.ApplyResources(this.linkLabelEx4, "linkLabelEx4");
            this.linkLabelEx4.Name = "linkLabelEx4";
            this.linkLabelEx4.Tag = "notes-for-emails";
            // 
            // pictureBox_MessageListAvatars
            // 
            resources.ApplyResources(this.pictureBox_MessageListAvatars, "pictureBox_MessageListAvatars");
            this.pictureBox_MessageListAvatars.Name = "pictureBox_MessageListAvatars";
            this.pictureBox_MessageListAvatars.TabStop = false;
            // 
            // flowLayout_MessageListAvatars
            // 
            resources.ApplyResources(this.flowLayout_MessageListAvatars, "flowLayout_MessageListAvatars");
            this.flowLayout_MessageListAvatars.Controls.Add(this.label_MessageListAvatars);
            this.flowLayout_MessageListAvatars.Controls.Add(this.label_MessageListAvatarsDetail);
            this.flowLayout_MessageListAvatars.Controls.Add(this.pictureBox9);
            this.flowLayout_MessageListAvatars.Controls.Add(this.linkLabelEx5);
            this.flowLayout_MessageListAvatars.Name = "flowLayout_MessageListAvatars";
            // 
            // label_MessageListAvatars
            // 
            resources.ApplyResources(this.label_MessageListAvatars, "label_MessageListAvatars");
            this.flowLayout_MessageListAvatars.SetFlowBreak(this.label_MessageListAvatars, true);
            this.label_MessageListAvatars.Name = "label_MessageListAvatars";
            this.label_MessageListAvatars.Tag = "Caption";
            // 
            // label_MessageListAvatarsDetail
            // 
            resources.ApplyResources(this.label_MessageListAvatarsDetail, "label_MessageListAvatarsDetail");
            this.flowLayout_MessageListAvatars.SetFlowBreak(this.label_MessageListAvatarsDetail, true);
            this.label_MessageListAvatarsDetail.Name = "label_MessageListAvatarsDetail";
            this.label_MessageListAvatarsDetail.Tag = "Detail";
            // 
            // pictureBox9
            // 
            resources.ApplyResources(this.pictureBox9, "pictureBox9");
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.TabStop = false;
            this.pictureBox9.Tag = "video";
            // 
            // linkLabelEx5
            // 
            resources.ApplyResources(this.linkLabelEx5, "linkLabelEx5");
            this.linkLabelEx5.Name = "linkLabelEx5";
            this.linkLabelEx5.Tag = "avatars";
            // 
            // pictureBox_MessagePreview
            // 
            resources.ApplyResources(this.pictureBox_MessagePreview, "pictureBox_MessagePreview");
            this.pictureBox_MessagePreview.Name = "pictureBox_MessagePreview";
            this.pictureBox_MessagePreview.TabStop = false;
            // 
            // flowLayoutPanel_MessagePreview
            // 
            resources.ApplyResources(this.flowLayoutPanel_MessagePreview, "flowLayoutPanel_MessagePreview");
            this.flowLayoutPanel_MessagePreview.Controls.Add(this.label_MessagePreview);
            this.flowLayoutPanel_MessagePreview.Controls.Add(this.label_MessagePreviewDetail);
            this.flowLayoutPanel_MessagePreview.Controls.Add(this.pictureBox10);
            this.flowLayoutPanel_MessagePreview.Controls.Add(this.linkLabelEx6);
            this.flowLayoutPanel_MessagePreview.Name = "flowLayoutPanel_MessagePreview";
            // 
            // label_MessagePreview
            // 
            resources.ApplyResources(this.label_MessagePreview, "label_MessagePreview");
            this.flowLayoutPanel_MessagePreview.SetFlowBreak(this.label_MessagePreview, true);
            this.label_MessagePreview.Name = "label_MessagePreview";
            this.label_MessagePreview.Tag = "Caption";
            // 
            // label_MessagePreviewDetail
            // 
            resources.ApplyResources(this.label_MessagePreviewDetail, "label_MessagePreviewDetail");
            this.flowLayoutPanel_MessagePreview.SetFlowBreak(this.label_MessagePreviewDetail, true);
            this.label_MessagePreviewDetail.Name = "label_MessagePreviewDetail";
            this.label_MessagePreviewDetail.Tag = "Detail";
            // 
            // pictureBox10
            // 
            resources.ApplyResources(this.pictureBox10, "pictureBox10");
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.TabStop = false;
            this.pictureBox10.Tag = "video";
            // 
            // linkLabelEx6
            // 
            resources.ApplyResources(this.linkLabelEx6, "linkLabelEx6");
            this.linkLabelEx6.Name = "linkLabelEx6";
            this.linkLabelEx6.Tag = "message-preview";
            // 
            // pictureBox_QuickFilter
            // 
            resources.ApplyResources(this.pictureBox_QuickFilter, "pictureBox_QuickFilter");
            this.pictureBox_QuickFilter.Name = "pictureBox_QuickFilter";
            this.pictureBox_QuickFilter.TabStop = false;
            // 
            // flowLayout_QuickFilter
            // 
            resources.ApplyResources(this.flowLayout_QuickFilter, "flowLayout_QuickFilter");
            this.flowLayout_QuickFilter.Controls.Add(this.label_QuickFilter);
            this.flowLayout_QuickFilter.Controls.Add(this.label_QuickFilterDetail);
            this.flowLayout_QuickFilter.Controls.Add(this.pictureBox11);
            this.flowLayout_QuickFilter.Controls.Add(this.linkLabelEx7);
            this.flowLayout_QuickFilter.Name = "flowLayout_QuickFilter";
            // 
            // label_QuickFilter
            // 
            resources.ApplyResources(this.label_QuickFilter, "label_QuickFilter");
            this.label_QuickFilter.Name = "label_QuickFilter";
            this.label_QuickFilter.Tag = "Caption";
            // 
            // label_QuickFilterDetail
            // 
            resources.ApplyResources(this.label_QuickFilterDetail, "label_QuickFilterDetail");
            this.flowLayout_QuickFilter.SetFlowBreak(this.label_QuickFilterDetail, true);
            this.label_QuickFilterDetail.Name = "label_QuickFilterDetail";
            this.label_QuickFilterDetail.Tag = "Detail";
            // 
            // pictureBox11
            // 
            resources.ApplyResources(this.pictureBox11, "pictureBox11");
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.TabStop = false;
            this.pictureBox11.Tag = "video";
            // 
            // linkLabelEx7
            // 
            resources.ApplyResources(this.linkLabelEx7, "linkLabelEx7");
            this.linkLabelEx7.Name = "linkLabelEx7";
            this.linkLabelEx7.Tag = "quick-filter";
            // 
            // pictureBox_TaskView
            // 
            resources.ApplyResources(this.pictureBox_TaskView, "pictureBox_TaskView");
            this.pictureBox_TaskView.Name = "pictureBox_TaskView";
            this.pictureBox_TaskView.TabStop = false;
            // 
            // flowLayout_TaskView
            // 
            resources.ApplyResources(this.flowLayout_TaskView, "flowLayout_TaskView");
            this.flowLayout_TaskView.Controls.Add(this.label_TaskView);
            this.flowLayout_TaskView.Controls.Add(this.label_TaskViewDetail);
            this.flowLayout_TaskView.Controls.Add(this.pictureBox12);
            this.flowLayout_TaskView.Controls.Add(this.linkLabelEx8);
            this.flowLayout_TaskView.Name = "flowLayout_TaskView";
            // 
            // label_TaskView
            // 
            resources.ApplyResources(this.label_TaskView, "label_TaskView");
            this.flowLayout_TaskView.SetFlowBreak(this.label_TaskView, true);
            this.label_TaskView.Name = "label_TaskView";
            this.label_TaskView.Tag = "Caption";
            // 
            // label_TaskViewDetail
            // 
            resources.ApplyResources(this.label_TaskViewDetail, "label_TaskViewDetail");
            this.flowLayout_TaskView.SetFlowBreak(this.label_TaskViewDetail, true);
            this.label_TaskViewDetail.Name = "label_TaskViewDetail";
            this.label_TaskViewDetail.Tag = "Detail";
            // 
            // pictureBox12
            // 
            resources.ApplyResources(this.pictureBox12, "pictureBox12");
            this.pictureBox12.Name = "pictureBox12";
            this.pictureBox12.TabStop = false;
            this.pictureBox12.Tag = "video";
            // 
            // linkLabelEx8
            // 
            resources.ApplyResources(this.linkLabelEx8, "linkLabelEx8");
            this.linkLabelEx8.Name = "linkLabelEx8";
            this.linkLabelEx8.Tag = "tasks-details-view";
            // 
            // wizardPage2
            // 
            this.wizardPage2.Controls.Add(this.tableLayoutPanel_Page2);
            resources.ApplyResources(this.wizardPage2, "wizardPage2");
            this.wizardPage2.IsFinishPage = true;
            this.wizardPage2.Name = "wizardPage2";
            // 
            // tableLayoutPanel_Page2
            // 
            resources.ApplyResources(this.tableLayoutPanel_Page2, "tableLayoutPanel_Page2");
            this.tableLayoutPanel_Page2.Controls.Add(this.pictureBox_Resend, 0, 0);
            this.tableLayoutPanel_Page2.Controls.Add(this.flowLayout_Resend, 1, 0);
            this.tableLayoutPanel_Page2.Controls.Add(this.pictureBox_ToggleLight, 3, 0);
            this.tableLayoutPanel_Page2.Controls.Add(this.flowLayout_ToggleLight, 4, 0);
            this.tableLayoutPanel_Page2.Controls.Add(this.pictureBox_InboxesFolder, 0, 1);
            this.tableLayoutPanel_Page2.Controls.Add(this.flowLayout_InboxesFolder, 1, 1);
            this.tableLayoutPanel_Page2.Controls.Add(this.pictureBox_LimitedSync, 3, 1);
            this.tableLayoutPanel_Page2.Controls.Add(this.flowLayout_LimitedSync, 4, 1);
            this.tableLayoutPanel_Page2.Controls.Add(this.pictureBox_ServerTags, 0, 2);
            this.tableLayoutPanel_Page2.Controls.Add(this.flowLayout_ServerTags, 1, 2);
            this.tableLayoutPanel_Page2.Controls.Add(this.pictureBox_ServerRulesGmail, 3, 2);
            this.tableLayoutPanel_Page2.Controls.Add(this.flowLayout_ServerRulesGmail, 4, 2);
            this.tableLayoutPanel_Page2.Controls.Add(this.pictureBox_GmailSignatures, 0, 3);
            this.tableLayoutPanel_Page2.Controls.Add(this.flowLayout_GmailSyncSignatures, 1, 3);
            this.tableLayoutPanel_Page2.Controls.Add(this.pictureBox_OnlineMeeting, 3, 3);
            this.tableLayoutPanel_Page2.Controls.Add(this.flowLayout_OnlineMeeting, 4, 3);
            this.tableLayoutPanel_Page2.Name = "tableLayoutPanel_Page2";
            // 
            // pictureBox_Resend
            // 
            resources.ApplyResources(this.pictureBox_Resend, "pictureBox_Resend");
            this.pictureBox_Resend.Name = "pictureBox_Resend";
            this.pictureBox_Resend.TabStop = false;
            // 
            // flowLayout_Resend
            // 
            resources.ApplyResources(this.flowLayout_Resend, "flowLayout_Resend");
            this.flowLayout_Resend.Controls.Add(this.label_Resend);
            this.flowLayout_Resend.Controls.Add(this.label_ResendDetail);
            this.flowLayout_Resend.Controls.Add(this.pictureBox13);
            this.flowLayout_Resend.Controls.Add(this.linkLabelEx9);
            this.flowLayout_Resend.Name = "flowLayout_Resend";
            // 
            // label_Resend
            // 
            resources.ApplyResources(this.label_Resend, "label_Resend");
            this.label_Resend.Name = "label_Resend";
            this.label_Resend.Tag = "Caption";
            // 
            // label_ResendDetail
            // 
            resources.ApplyResources(this.label_ResendDetail, "label_ResendDetail");
            this.flowLayout_Resend.SetFlowBreak(this.label_ResendDetail, true);
            this.label_ResendDetail.Name = "label_ResendDetail";
            this.label_ResendDetail.Tag = "Detail";
            // 
            // pictureBox13
            // 
            resources.ApplyResources(this.pictureBox13, "pictureBox13");
            this.pictureBox13.Name = "pictureBox13";
            this.pictureBox13.TabStop = false;
            this.pictureBox13.Tag = "video";
            // 
            // linkLabelEx9
            // 
            resources.ApplyResources(this.linkLabelEx9, "linkLabelEx9");
            this.linkLabelEx9.Name = "linkLabelEx9";
            this.linkLabelEx9.Tag = "resend";
            // 
            // pictureBox_ToggleLight
            // 
            resources.ApplyResources(this.pictureBox_ToggleLight, "pictureBox_ToggleLight");
            this.pictureBox_ToggleLight.Name = "pictureBox_ToggleLight";
            this.pictureBox_ToggleLight.TabStop = false;
            // 
            // flowLayout_ToggleLight
            // 
            resources.ApplyResources(this.flowLayout_ToggleLight, "flowLayout_ToggleLight");
            this.flowLayout_ToggleLight.Controls.Add(this.label_ToggleLight);
            this.flowLayout_ToggleLight.Controls.Add(this.label_ToggleLightDetail);
            this.flowLayout_ToggleLight.Controls.Add(this.pictureBox19);
            this.flowLayout_ToggleLight.Controls.Add(this.linkLabelEx10);
            this.flowLayout_ToggleLight.Name = "flowLayout_ToggleLight";
            // 
            // label_ToggleLight
            // 
            resources.ApplyResources(this.label_ToggleLight, "label_ToggleLight");
            this.flowLayout_ToggleLight.SetFlowBreak(this.label_ToggleLight, true);
            this.label_ToggleLight.Name = "label_ToggleLight";
            this.label_ToggleLight.Tag = "Caption";
            // 
            // label_ToggleLightDetail
            // 
            resources.ApplyResources(this.label_ToggleLightDetail, "label_ToggleLightDetail");
            this.flowLayout_ToggleLight.SetFlowBreak(this.label_ToggleLightDetail, true);
            this.label_ToggleLightDetail.Name = "label_ToggleLightDetail";
            this.label_ToggleLightDetail.Tag = "Detail";
            // 
            // pictureBox19
            // 
            resources.ApplyResources(this.pictureBox19, "pictureBox19");
            this.pictureBox19.Name = "pictureBox19";
            this.pictureBox19.TabStop = false;
            this.pictureBox19.Tag = "video";
            // 
            // linkLabelEx10
            // 
            resources.ApplyResources(this.linkLabelEx10, "linkLabelEx10");
            this.linkLabelEx10.Name = "linkLabelEx10";
            this.linkLabelEx10.Tag = "toggle-dark-and-light-mode";
            // 
            // pictureBox_InboxesFolder
            // 
            resources.ApplyResources(this.pictureBox_InboxesFolder, "pictureBox_InboxesFolder");
            this.pictureBox_InboxesFolder.Name = "pictureBox_InboxesFolder";
            this.pictureBox_InboxesFolder.TabStop = false;
            // 
            // flowLayout_InboxesFolder
            // 
            resources.ApplyResources(this.flowLayout_InboxesFolder, "flowLayout_InboxesFolder");
            this.flowLayout_InboxesFolder.Controls.Add(this.label_InboxesFolder);
            this.flowLayout_InboxesFolder.Controls.Add(this.label_InboxesFolderDetail);
            this.flowLayout_InboxesFolder.Controls.Add(this.pictureBox14);
            this.flowLayout_InboxesFolder.Controls.Add(this.linkLabelEx11);
            this.flowLayout_InboxesFolder.Name = "flowLayout_InboxesFolder";
            // 
            // label_InboxesFolder
            // 
            resources.ApplyResources(this.label_InboxesFolder, "label_InboxesFolder");
            this.flowLayout_InboxesFolder.SetFlowBreak(this.label_InboxesFolder, true);
            this.label_InboxesFolder.Name = "label_InboxesFolder";
            this.label_InboxesFolder.Tag = "Caption";
            // 
            // label_InboxesFolderDetail
            // 
            resources.ApplyResources(this.label_InboxesFolderDetail, "label_InboxesFolderDetail");
            this.flowLayout_InboxesFolder.SetFlowBreak(this.label_InboxesFolderDetail, true);
            this.label_InboxesFolderDetail.Name = "label_InboxesFolderDetail";
            this.label_InboxesFolderDetail.Tag = "Detail";
            // 
            // pictureBox14
            // 
            resources.ApplyResources(this.pictureBox14, "pictureBox14");
            this.pictureBox14.Name = "pictureBox14";
            this.pictureBox14.TabStop = false;
            this.pictureBox14.Tag = "video";
            // 
            // linkLabelEx11
            // 
            resources.ApplyResources(this.linkLabelEx11, "linkLabelEx11");
            this.linkLabelEx11.Name = "linkLabelEx11";
            this.linkLabelEx11.Tag = "inboxes-folder";
            // 
            // pictureBox_LimitedSync
            // 
            resources.ApplyResources(this.pictureBox_LimitedSync, "pictureBox_LimitedSync");
            this.pictureBox_LimitedSync.Name = "pictureBox_LimitedSync";
            this.pictureBox_LimitedSync.TabStop = false;
            // 
            // flowLayout_LimitedSync
            // 
            resources.ApplyResources(this.flowLayout_LimitedSync, "flowLayout_LimitedSync");
            this.flowLayout_LimitedSync.Controls.Add(this.label_LimitedSync);
            this.flowLayout_LimitedSync.Controls.Add(this.label_LimitedSyncDetail);
            this.flowLayout_LimitedSync.Controls.Add(this.pictureBox15);
            this.flowLayout_LimitedSync.Controls.Add(this.linkLabelEx12);
            this.flowLayout_LimitedSync.Name = "flowLayout_LimitedSync";
            // 
            // label_LimitedSync
            // 
            resources.ApplyResources(this.label_LimitedSync, "label_LimitedSync");
            this.flowLayout_LimitedSync.SetFlowBreak(this.label_LimitedSync, true);
            this.label_LimitedSync.Name = "label_LimitedSync";
            this.label_LimitedSync.Tag = "Caption";
            // 
            // label_LimitedSyncDetail
            // 
            resources.ApplyResources(this.label_LimitedSyncDetail, "label_LimitedSyncDetail");
            this.flowLayout_LimitedSync.SetFlowBreak(this.label_LimitedSyncDetail, true);
            this.label_LimitedSyncDetail.Name = "label_LimitedSyncDetail";
            this.label_LimitedSyncDetail.Tag = "Detail";
            // 
            // pictureBox15
            // 
            resources.ApplyResources(this.pictureBox15, "pictureBox15");
            this.pictureBox15.Name = "pictureBox15";
            this.pictureBox15.TabStop = false;
            this.pictureBox15.Tag = "video";
            // 
            // linkLabelEx12
            // 
            resources.ApplyResources(this.linkLabelEx12, "linkLabelEx12");
            this.linkLabelEx12.Name = "linkLabelEx12";
            this.linkLabelEx12.Tag = "limited-time-sync";
            // 
            // pictureBox_ServerTags
            // 
            resources.ApplyResources(this.pictureBox_ServerTags, "pictureBox_ServerTags");
            this.pictureBox_ServerTags.Name = "pictureBox_ServerTags";
            this.pictureBox_ServerTags.TabStop = false;
            // 
            // flowLayout_ServerTags
            // 
            resources.ApplyResources(this.flowLayout_ServerTags, "flowLayout_ServerTags");
            this.flowLayout_ServerTags.Controls.Add(this.label_ServerSideTags);
            this.flowLayout_ServerTags.Controls.Add(this.label_ServerSideTagsDetail);
            this.flowLayout_ServerTags.Controls.Add(this.pictureBox16);
            this.flowLayout_ServerTags.Controls.Add(this.linkLabelEx13);
            this.flowLayout_ServerTags.Name = "flowLayout_ServerTags";
            // 
            // label_ServerSideTags
            // 
            resources.ApplyResources(this.label_ServerSideTags, "label_ServerSideTags");
            this.flowLayout_ServerTags.SetFlowBreak(this.label_ServerSideTags, true);
            this.label_ServerSideTags.Name = "label_ServerSideTags";
            this.label_ServerSideTags.Tag = "Caption";
            // 
            // label_ServerSideTagsDetail
            // 
            resources.ApplyResources(this.label_ServerSideTagsDetail, "label_ServerSideTagsDetail");
            this.flowLayout_ServerTags.SetFlowBreak(this.label_ServerSideTagsDetail, true);
            this.label_ServerSideTagsDetail.Name = "label_ServerSideTagsDetail";
            this.label_ServerSideTagsDetail.Tag = "Detail";
            // 
            // pictureBox16
            // 
            resources.ApplyResources(this.pictureBox16, "pictureBox16");
            this.pictureBox16.Name = "pictureBox16";
            this.pictureBox16.TabStop = false;
            this.pictureBox16.Tag = "video";
            // 
            // linkLabelEx13
            // 
            resources.ApplyResources(this.linkLabelEx13, "linkLabelEx13");
            this.linkLabelEx13.Name = "linkLabelEx13";
            this.linkLabelEx13.Tag = "synchronized-tags";
            // 
            // pictureBox_ServerRulesGmail
            // 
            resources.ApplyResources(this.pictureBox_ServerRulesGmail, "pictureBox_ServerRulesGmail");
            this.pictureBox_ServerRulesGmail.Name = "pictureBox_ServerRulesGmail";
            this.pictureBox_ServerRulesGmail.TabStop = false;
            // 
            // flowLayout_ServerRulesGmail
            // 
            resources.ApplyResources(this.flowLayout_ServerRulesGmail, "flowLayout_ServerRulesGmail");
            this.flowLayout_ServerRulesGmail.Controls.Add(this.label_ServerRulesGmail);
            this.flowLayout_ServerRulesGmail.Controls.Add(this.label_ServerRulesGmailDetail);
            this.flowLayout_ServerRulesGmail.Controls.Add(this.pictureBox17);
            this.flowLayout_ServerRulesGmail.Controls.Add(this.linkLabelEx14);
            this.flowLayout_ServerRulesGmail.Name = "flowLayout_ServerRulesGmail";
            // 
            // label_ServerRulesGmail
            // 
            resources.ApplyResources(this.label_ServerRulesGmail, "label_ServerRulesGmail");
            this.flowLayout_ServerRulesGmail.SetFlowBreak(this.label_ServerRulesGmail, true);
            this.label_ServerRulesGmail.Name = "label_ServerRulesGmail";
            this.label_ServerRulesGmail.Tag = "Caption";
            // 
            // label_ServerRulesGmailDetail
            // 
            resources.ApplyResources(this.label_ServerRulesGmailDetail, "label_ServerRulesGmailDetail");
            this.flowLayout_ServerRulesGmail.SetFlowBreak(this.label_ServerRulesGmailDetail, true);
            this.label_ServerRulesGmailDetail.Name = "label_ServerRulesGmailDetail";
            this.label_ServerRulesGmailDetail.Tag = "Detail";
            // 
            // pictureBox17
            // 
            resources.ApplyResources(this.pictureBox17, "pictureBox17");
            this.pictureBox17.Name = "pictureBox17";
            this.pictureBox17.TabStop = false;
            this.pictureBox17.Tag = "video";
            // 
            // linkLabelEx14
            // 
            resources.ApplyResources(this.linkLabelEx14, "linkLabelEx14");
            this.linkLabelEx14.Name = "linkLabelEx14";
            this.linkLabelEx14.Tag = "server-side-rules-for-gmail";
            // 
            // pictureBox_GmailSignatures
            // 
            resources.ApplyResources(this.pictureBox_GmailSignatures, "pictureBox_GmailSignatures");
            this.pictureBox_GmailSignatures.Name = "pictureBox_GmailSignatures";
            this.pictureBox_GmailSignatures.TabStop = false;
            // 
            // flowLayout_GmailSyncSignatures
            // 
            resources.ApplyResources(this.flowLayout_GmailSyncSignatures, "flowLayout_GmailSyncSignatures");
            this.flowLayout_GmailSyncSignatures.Controls.Add(this.label_GmailSyncSignatures);
            this.flowLayout_GmailSyncSignatures.Controls.Add(this.label_GmailSyncSignaturesDetail);
            this.flowLayout_GmailSyncSignatures.Controls.Add(this.pictureBox18);
            this.flowLayout_GmailSyncSignatures.Controls.Add(this.linkLabelEx15);
            this.flowLayout_GmailSyncSignatures.Name = "flowLayout_GmailSyncSignatures";
            // 
            // label_GmailSyncSignatures
            // 
            resources.ApplyResources(this.label_GmailSyncSignatures, "label_GmailSyncSignatures");
            this.flowLayout_GmailSyncSignatures.SetFlowBreak(this.label_GmailSyncSignatures, true);
            this.label_GmailSyncSignatures.Name = "label_GmailSyncSignatures";
            this.label_GmailSyncSignatures.Tag = "Caption";
            // 
            // label_GmailSyncSignaturesDetail
            // 
            resources.ApplyResources(this.label_GmailSyncSignaturesDetail, "label_GmailSyncSignaturesDetail");
            this.flowLayout_GmailSyncSignatures.SetFlowBreak(this.label_GmailSyncSignaturesDetail, true);
            this.label_GmailSyncSignaturesDetail.Name = "label_GmailSyncSignaturesDetail";
            this.label_GmailSyncSignaturesDetail.Tag = "Detail";
            // 
            // pictureBox18
            // 
            resources.ApplyResources(this.pictureBox18, "pictureBox18");
            this.pictureBox18.Name = "pictureBox18";
            this.pictureBox18.TabStop = false;
            this.pictureBox18.Tag = "video";
            // 
            // linkLabelEx15
            // 
            resources.ApplyResources(this.linkLabelEx15, "linkLabelEx15");
            this.linkLabelEx15.Name = "linkLabelEx15";
            this.linkLabelEx15.Tag = "synchronized-signatures";
            // 
            // pictureBox_OnlineMeeting
            // 
            resources.ApplyResources(this.pictureBox_OnlineMeeting, "pictureBox_OnlineMeeting");
            this.pictureBox_OnlineMeeting.Name = "pictureBox_OnlineMeeting";
            this.pictureBox_OnlineMeeting.TabStop = false;
            // 
            // flowLayout_OnlineMeeting
            // 
            resources.ApplyResources(this.flowLayout_OnlineMeeting, "flowLayout_OnlineMeeting");
            this.flowLayout_OnlineMeeting.Controls.Add(this.label_OnlineMeeting);
            this.flowLayout_OnlineMeeting.Controls.Add(this.label_OnlineMeetingDetail);
            this.flowLayout_OnlineMeeting.Controls.Add(this.pictureBox_MeetingProviders);
            this.flowLayout_OnlineMeeting.Controls.Add(this.linkLabel_MeetingProviders);
            this.flowLayout_OnlineMeeting.Name = "flowLayout_OnlineMeeting";
            // 
            // label_OnlineMeeting
            // 
            resources.ApplyResources(this.label_OnlineMeeting, "label_OnlineMeeting");
            this.flowLayout_OnlineMeeting.SetFlowBreak(this.label_OnlineMeeting, true);
            this.label_OnlineMeeting.Name = "label_OnlineMeeting";
            this.label_OnlineMeeting.Tag = "Caption";
            // 
            // label_OnlineMeetingDetail
            // 
            resources.ApplyResources(this.label_OnlineMeetingDetail, "label_OnlineMeetingDetail");
            this.flowLayout_OnlineMeeting.SetFlowBreak(this.label_OnlineMeetingDetail, true);
            this.label_OnlineMeetingDetail.Name = "label_OnlineMeetingDetail";
            this.label_OnlineMeetingDetail.Tag = "Detail";
            // 
            // pictureBox_MeetingProviders
            // 
            resources.ApplyResources(this.pictureBox_MeetingProviders, "pictureBox_MeetingProviders");
            this.pictureBox_MeetingProviders.Name = "pictureBox_MeetingProviders";
            this.pictureBox_MeetingProviders.TabStop = false;
            this.pictureBox_MeetingProviders.Click += new System.EventHandler(this.pictureBox_MeetingProviders_Click);
            // 
            // linkLabel_MeetingProviders
            // 
            resources.ApplyResources(this.linkLabel_MeetingProviders, "linkLabel_MeetingProviders");
            this.linkLabel_MeetingProviders.Name = "linkLabel_MeetingProviders";
            this.linkLabel_MeetingProviders.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_MeetingProviders_LinkClicked);
            // 
            // tableLayout_Main
            // 
            resources.ApplyResources(this.tableLayout_Main, "tableLayout_Main");
            this.tableLayout_Main.Controls.Add(this.label_Header, 0, 0);
            this.tableLayout_Main.Controls.Add(this.label_Subheader, 0, 1);
            this.tableLayout_Main.Controls.Add(this.wizard1, 0, 2);
            this.tableLayout_Main.Name = "tableLayout_Main";
            // 
            // label_Header
            // 
            resources.ApplyResources(this.label_Header, "label_Header");
            this.label_Header.Name = "label_Header";
            // 
            // label_Subheader
            // 
            resources.ApplyResources(this.label_Subheader, "label_Subheader");
            this.label_Subheader.Name = "label_Subheader";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayout_Main);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardWhatsNew";
            this.ShowInTaskbar = false;
            this.wizard1.ResumeLayout(false);
            this.wizard1.PerformLayout();
            this.wizardPage1.ResumeLayout(false);
            this.tableLayoutPanel_Page1.ResumeLayout(false);
            this.tableLayoutPanel_Page1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MailTracking)).EndInit();
            this.flowLayout_MailTracking.ResumeLayout(false);
            this.flowLayout_MailTracking.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ThreadView)).EndInit();
            this.flowLayout_ThreadView.ResumeLayout(false);
            this.flowLayout_ThreadView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_UndoSend)).EndInit();
            this.flowLayout_UndoSend.ResumeLayout(false);
            this.flowLayout_UndoSend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_QuickNote)).EndInit();
            this.flowLayout_QuickNote.ResumeLayout(false);
            this.flowLayout_QuickNote.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MessageListAvatars)).EndInit();
            this.flowLayout_MessageListAvatars.ResumeLayout(false);
            this.flowLayout_MessageListAvatars.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MessagePreview)).EndInit();
            this.flowLayoutPanel_MessagePreview.ResumeLayout(false);
            this.flowLayoutPanel_MessagePreview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_QuickFilter)).EndInit();
            this.flowLayout_QuickFilter.ResumeLayout(false);
            this.flowLayout_QuickFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_TaskView)).EndInit();
            this.flowLayout_TaskView.ResumeLayout(false);
            this.flowLayout_TaskView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).EndInit();
            this.wizardPage2.ResumeLayout(false);
            this.tableLayoutPanel_Page2.ResumeLayout(false);
            this.tableLayoutPanel_Page2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Resend)).EndInit();
            this.flowLayout_Resend.ResumeLayout(false);
            this.flowLayout_Resend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ToggleLight)).EndInit();
            this.flowLayout_ToggleLight.ResumeLayout(false);
            this.flowLayout_ToggleLight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_InboxesFolder)).EndInit();
            this.flowLayout_InboxesFolder.ResumeLayout(false);
            this.flowLayout_InboxesFolder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_LimitedSync)).EndInit();
            this.flowLayout_LimitedSync.ResumeLayout(false);
            this.flowLayout_LimitedSync.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ServerTags)).EndInit();
            this.flowLayout_ServerTags.ResumeLayout(false);
            this.flowLayout_ServerTags.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_ServerRulesGmail)).EndInit();
            this.flowLayout_ServerRulesGmail.ResumeLayout(false);
            this.flowLayout_ServerRulesGmail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_GmailSignatures)).EndInit();
            this.flowLayout_GmailSyncSignatures.ResumeLayout(false);
            this.flowLayout_GmailSyncSignatures.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_OnlineMeeting)).EndInit();
            this.flowLayout_OnlineMeeting.ResumeLayout(false);
            this.flowLayout_OnlineMeeting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MeetingProviders)).EndInit();
            this.tableLayout_Main.ResumeLayout(false);
            this.tableLayout_Main.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Wizard.Wizard wizard1;
        private Wizard.WizardPage wizardPage2;
        private Wizard.WizardPage wizardPage1;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel_Page1;
        private Common.UI.Controls.TableLayoutPanelEx tableLayout_Main;
        private Common.UI.Controls.LabelEx label_Header;
        private Common.UI.Controls.LabelEx label_Subheader;
        private Common.UI.Controls.LabelEx label_MailTracking;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_Resend;
        private Common.UI.Controls.LabelEx label_Resend;
        private Common.UI.Controls.LabelEx label_UndoSend;
        private Common.UI.Controls.LabelEx label_QuickFilter;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_ServerRulesGmail;
        private Common.UI.Controls.LabelEx label_ServerRulesGmail;
        private Common.UI.Controls.LabelEx label_MailTrackingDetail;
        private Common.UI.Controls.LabelEx label_MessagePreviewDetail;
        private Common.UI.Controls.LabelEx label_UndoSendDetail;
        private Common.UI.Controls.LabelEx label_QuickFilterDetail;
        private Common.UI.Controls.LabelEx label_ServerRulesGmailDetail;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel_MessagePreview;
        private Common.UI.Controls.LabelEx label_MessagePreview;
        private Common.UI.Controls.LabelEx label_ResendDetail;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_MailTracking;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_UndoSend;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel_Page2;
        private Common.UI.Controls.LabelEx label_LimitedSync;
        private Common.UI.Controls.LabelEx label_ServerSideTags;
        private Common.UI.Controls.LabelEx label_ServerSideTagsDetail;
        private Common.UI.Controls.LabelEx label_InboxesFolder;
        private Common.UI.Controls.LabelEx label_InboxesFolderDetail;
        private System.Windows.Forms.PictureBox pictureBox_MailTracking;
        private System.Windows.Forms.PictureBox pictureBox_QuickFilter;
        private System.Windows.Forms.PictureBox pictureBox_ServerRulesGmail;
        private System.Windows.Forms.PictureBox pictureBox_MessagePreview;
        private System.Windows.Forms.PictureBox pictureBox_UndoSend;
        private System.Windows.Forms.PictureBox pictureBox_Resend;
        private System.Windows.Forms.PictureBox pictureBox_LimitedSync;
        private System.Windows.Forms.PictureBox pictureBox_ThreadView;
        private System.Windows.Forms.PictureBox pictureBox_GmailSignatures;
        private System.Windows.Forms.PictureBox pictureBox_InboxesFolder;
        private System.Windows.Forms.PictureBox pictureBox_QuickNote;
        private System.Windows.Forms.PictureBox pictureBox_ServerTags;
        private Common.UI.Controls.LabelEx label_QuickNote;
        private Common.UI.Controls.LabelEx label_QuickNoteDetail;
        private Common.UI.Controls.LabelEx label_GmailSyncSignatures;
        private Common.UI.Controls.LabelEx label_GmailSyncSignaturesDetail;
        private Common.UI.Controls.LabelEx label_TaskView;
        private Common.UI.Controls.LabelEx label_TaskViewDetail;
        private Common.UI.Controls.LabelEx label_OnlineMeeting;
        private Common.UI.Controls.LabelEx label_OnlineMeetingDetail;
        private System.Windows.Forms.PictureBox pictureBox_OnlineMeeting;
        private System.Windows.Forms.PictureBox pictureBox_TaskView;
        private Common.UI.Controls.LabelEx label_LimitedSyncDetail;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_QuickFilter;
        private Common.UI.Controls.LabelEx label_ThreadView;
        private Common.UI.Controls.LabelEx label_ThreadViewDetail;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_MessageListAvatars;
        private Common.UI.Controls.LabelEx label_MessageListAvatars;
        private Common.UI.Controls.LabelEx label_MessageListAvatarsDetail;
        private System.Windows.Forms.PictureBox pictureBox_ToggleLight;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_ToggleLight;
        private Common.UI.Controls.LabelEx label_ToggleLight;
        private Common.UI.Controls.LabelEx label_ToggleLightDetail;
        private System.Windows.Forms.PictureBox pictureBox_MessageListAvatars;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_OnlineMeeting;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_GmailSyncSignatures;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_TaskView;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_InboxesFolder;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_QuickNote;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_LimitedSync;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_ServerTags;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayout_ThreadView;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
        private Common.UI.Controls.LinkLabelEx linkLabelEx1;
        private Common.UI.Controls.LinkLabelEx linkLabelEx2;
        private Common.UI.Controls.LinkLabelEx linkLabelEx3;
        private Common.UI.Controls.LinkLabelEx linkLabelEx4;
        private Common.UI.Controls.LinkLabelEx linkLabelEx5;
        private Common.UI.Controls.LinkLabelEx linkLabelEx6;
        private Common.UI.Controls.LinkLabelEx linkLabelEx7;
        private Common.UI.Controls.LinkLabelEx linkLabelEx8;
        private Common.UI.Controls.LinkLabelEx linkLabelEx9;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.PictureBox pictureBox10;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.PictureBox pictureBox12;
        private System.Windows.Forms.PictureBox pictureBox13;
        private System.Windows.Forms.PictureBox pictureBox14;
        private System.Windows.Forms.PictureBox pictureBox15;
        private System.Windows.Forms.PictureBox pictureBox16;
        private System.Windows.Forms.PictureBox pictureBox17;
        private System.Windows.Forms.PictureBox pictureBox18;
        private System.Windows.Forms.PictureBox pictureBox19;
        private Common.UI.Controls.LinkLabelEx linkLabelEx10;
        private Common.UI.Controls.LinkLabelEx linkLabelEx12;
        private Common.UI.Controls.LinkLabelEx linkLabelEx11;
        private Common.UI.Controls.LinkLabelEx linkLabelEx13;
        private Common.UI.Controls.LinkLabelEx linkLabelEx14;
        private Common.UI.Controls.LinkLabelEx linkLabelEx15;
        private Common.UI.Controls.LinkLabelEx linkLabel_MeetingProviders;
        private System.Windows.Forms.PictureBox pictureBox_MeetingProviders;
    }
}
