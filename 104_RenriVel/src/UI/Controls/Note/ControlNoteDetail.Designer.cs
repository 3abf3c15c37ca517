namespace RenriVel.UI.Controls.Note
{
    partial class ControlNoteDetail
    {
        private System.ComponentModel.IContainer components;
        private RenriVel.UI.Controls.TextBox.ControlSpellCheckTextBox controlTitle;
        private ControlAttachmentsNonMail controlAttachments;
        private System.Windows.Forms.TableLayoutPanel controlLayout;
        public ControlCategoryClouds controlCategoryClouds;
        private System.Windows.Forms.Timer timerAutoSave;
        private ControlAnimatedPopUp noteSavedPopup;
        private ControlNoteEditor controlBody;
        private ToolStripItemsLoader toolStripItemsLoader_HtmlEditor;
        private ControlCategoryContainer controlCategoryContainer;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlNoteDetail));
            this.controlLayout = new System.Windows.Forms.TableLayoutPanel();
            this.controlCategoryContainer = new ControlCategoryContainer();
            this.controlCategoryClouds = new ControlCategoryClouds();
            this.controlTitle = new RenriVel.UI.Controls.TextBox.ControlSpellCheckTextBox();
            this.controlAttachments = new ControlAttachmentsNonMail();
            this.controlBody = new ControlNoteEditor();
            this.noteSavedPopup = new ControlAnimatedPopUp();
            this.timerAutoSave = new System.Windows.Forms.Timer(this.components);
            this.toolStripItemsLoader_HtmlEditor = new ToolStripItemsLoader(this.components);
            this.controlLayout.SuspendLayout();
            this.controlCategoryContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlLayout
            // 
            resources.ApplyResources(this.controlLayout, "controlLayout");
            this.controlLayout.Controls.Add(this.controlCategoryContainer, 0, 0);
            this.controlLayout.Controls.Add(this.controlAttachments, 0, 1);
            this.controlLayout.Controls.Add(this.controlBody, 0, 2);
            this.controlLayout.Name = "controlLayout";
            // 
            // controlCategoryContainer
            // 
            resources.ApplyResources(this.controlCategoryContainer, "controlCategoryContainer");
            this.controlCategoryContainer.CategoryControl = this.controlCategoryClouds;
            this.controlCategoryContainer.Controls.Add(this.controlTitle);
            this.controlCategoryContainer.Controls.Add(this.controlCategoryClouds);
            this.controlCategoryContainer.Name = "controlCategoryContainer";
            this.controlCategoryContainer.OtherControl = this.controlTitle;
            // 
            // controlCategoryClouds
            // 
            this.controlCategoryClouds.AllowHide = true;
            this.controlCategoryClouds.AllowLineBreak = false;
            resources.ApplyResources(this.controlCategoryClouds, "controlCategoryClouds");
            this.controlCategoryClouds.ItemType = RenriVel.Storage.Application.ItemType.Note;
            this.controlCategoryClouds.MaxVisibleLines = 1;
            this.controlCategoryClouds.Name = "controlCategoryClouds";
            this.controlCategoryClouds.ShowMoreItems = true;
            this.controlCategoryClouds.HideNeeded += new System.EventHandler(this.controlCategoryClouds_HideNeeded);
            // 
            // controlTitle
            // 
            this.controlTitle.AllowRoundedCorners = false;
            this.controlTitle.AllowTabKey = true;
            this.controlTitle.AllowThemeColors = false;
            resources.ApplyResources(this.controlTitle, "controlTitle");
            this.controlTitle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.controlTitle.Name = "controlTitle";
            this.controlTitle.ShowEllipsis = true;
            this.controlTitle.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.controlTitle_TextChanged);
            this.controlTitle.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.controlTitle_KeyPress);
            // 
            // controlAttachments
            // 
            this.controlAttachments.AllowDrop = true;
            resources.ApplyResources(this.controlAttachments, "controlAttachments");
            this.controlAttachments.Name = "controlAttachments";
            // 
            // controlBody
            // 
            resources.ApplyResources(this.controlBody, "controlBody");
            this.controlBody.BackColor = System.Drawing.Color.White;
            this.controlBody.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.controlBody.Name = "controlBody";
            this.controlBody.PrivacyClassChecked = false;
            this.controlBody.PrivacyClassChanged += new System.EventHandler(this.controlBody_PrivacyClassChanged);
            this.controlBody.AttachmentsDialogSelected += new System.EventHandler<ControlNoteEditor.AttachmentsDialogSelectedEventArgs>(this.controlBody_AttachmentsDialogSelected);
            this.controlBody.ToolBarCustomizeNeeded += new System.EventHandler(this.controlBody_ToolBarCustomizeNeeded);
            this.controlBody.ToolBarChanged += new System.EventHandler(this.controlBody_ToolBarChanged);
            // 
            // noteSavedPopup
            // 
            resources.ApplyResources(this.noteSavedPopup, "noteSavedPopup");
            this.noteSavedPopup.Name = "noteSavedPopup";
            // 
            // timerAutoSave
            // 
            this.timerAutoSave.Tick += new System.EventHandler(this.timerAutoSave_Tick);
            // 
            // toolStripItemsLoader_HtmlEditor
            // 
            this.toolStripItemsLoader_HtmlEditor.HiddenItemPosition = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
            this.toolStripItemsLoader_HtmlEditor.SettingsKey = "toolStripItems_NoteEditor";
            this.toolStripItemsLoader_HtmlEditor.IgnoredGroups = "customize;addMention";
            this.toolStripItemsLoader_HtmlEditor.ToolStrip = this.controlBody.Toolbar;
            this.toolStripItemsLoader_HtmlEditor.Loaded += new System.EventHandler(this.toolStripItemsLoader_Loaded_Loaded);
            // 
            // ControlNoteDetail
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.noteSavedPopup);
            this.Controls.Add(this.controlLayout);
            this.Name = "ControlNoteDetail";
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.controlBody_DragEnter);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.controlBody_DragDrop);
            resources.ApplyResources(this, "$this");
            this.controlLayout.ResumeLayout(false);
            this.controlLayout.PerformLayout();
            this.controlCategoryContainer.ResumeLayout(false);
            this.controlCategoryContainer.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
