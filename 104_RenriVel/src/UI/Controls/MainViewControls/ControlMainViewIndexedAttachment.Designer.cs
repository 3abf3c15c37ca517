using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.UI.Controls.IndexedAttachment;
using RenriVel.UI.Controls.ToolStripButtons;

namespace RenriVel.UI.Controls.MainViewControls;

public partial class ControlMainViewIndexedAttachment
{
    private System.ComponentModel.IContainer components = null;
    private ControlIndexedAttachmentList controlAttachmentList;
    private ControlIndexedAttachmentCards controlIndexedAttachmentCards;
    private ControlMainToolStripUnderlinedButton stripButton_Filter_All;
    private ControlMainToolStripUnderlinedButton stripButton_Filter_Images;
    private ControlMainToolStripUnderlinedButton stripButton_Filter_Media;
    private ControlMainToolStripUnderlinedButton stripButton_Filter_Documents;
    private ControlMainToolStripUnderlinedButton stripButton_Filter_Archives;
    private ControlFilterAndFolderHeader filterAndFolderHeader;

    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMainViewIndexedAttachment));
            this.controlAttachmentList = new ControlIndexedAttachmentList();
            this.controlIndexedAttachmentCards = new ControlIndexedAttachmentCards();
            this.stripButton_Filter_All = new ControlMainToolStripUnderlinedButton();
            this.stripButton_Filter_Images = new ControlMainToolStripUnderlinedButton();
            this.stripButton_Filter_Media = new ControlMainToolStripUnderlinedButton();
            this.stripButton_Filter_Documents = new ControlMainToolStripUnderlinedButton();
            this.stripButton_Filter_Archives = new ControlMainToolStripUnderlinedButton();
            this.filterAndFolderHeader = new ControlFilterAndFolderHeader();
            this.filterAndFolderHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlAttachmentList
            // 
            this.controlAttachmentList.AutomaticallyResizeColumnsToFit = true;
            resources.ApplyResources(this.controlAttachmentList, "controlAttachmentList");
            this.controlAttachmentList.Editable = true;
            this.controlAttachmentList.FilterContextMenuStrip = null;
            this.controlAttachmentList.FirstColumn = null;
            this.controlAttachmentList.FullRowSelect = true;
            this.controlAttachmentList.GridRowHeight = 19;
            this.controlAttachmentList.GridStyle = Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.None;
            this.controlAttachmentList.HandleShortcuts = false;
            this.controlAttachmentList.HighLightedFontStyle = RenriVel.UI.FontStyleEx.Bold;
            this.controlAttachmentList.HighlightQuery = null;
            this.controlAttachmentList.Name = "controlAttachmentList";
            this.controlAttachmentList.NoDataContextMenuStrip = null;
            this.controlAttachmentList.RestoreLastSelectedItem = true;
            this.controlAttachmentList.ShowInAutomationControlView = false;
            this.controlAttachmentList.SubItemsContextMenuStrip = null;
            this.controlAttachmentList.ItemsCountChanged += this.itemsCountObserver_ItemsCountChanged;
            this.controlAttachmentList.SelectedItemsChanged += this.ControlAttachmentList_SelectedItemsChanged;
            // 
            // controlIndexedAttachmentCards
            // 
            resources.ApplyResources(this.controlIndexedAttachmentCards, "controlIndexedAttachmentCards");
            this.controlIndexedAttachmentCards.CardSelectedInactiveBackground = System.Drawing.SystemColors.Control;
            this.controlIndexedAttachmentCards.CardSize = new System.Drawing.Size(140, 140);
            this.controlIndexedAttachmentCards.Name = "controlIndexedAttachmentCards";
            this.controlIndexedAttachmentCards.UseLetterLookup = false;
            this.controlIndexedAttachmentCards.FocusedItemChanged += this.ControlIndexedAttachmentCards_FocusedItemChanged;
            this.controlIndexedAttachmentCards.ItemsCountChanged += this.itemsCountObserver_ItemsCountChanged;
            // 
            // stripButton_Filter_All
            // 
            this.stripButton_Filter_All.AllowRoundedCorners = false;
            this.stripButton_Filter_All.Checked = true;
            resources.ApplyResources(this.stripButton_Filter_All, "stripButton_Filter_All");
            this.stripButton_Filter_All.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Filter_All.Name = "stripButton_Filter_All";
            this.stripButton_Filter_All.Style = ButtonDisplayStyle.Text;
            // 
            // stripButton_Filter_Images
            // 
            this.stripButton_Filter_Images.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Filter_Images, "stripButton_Filter_Images");
            this.stripButton_Filter_Images.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Filter_Images.Name = "stripButton_Filter_Images";
            this.stripButton_Filter_Images.Style = ButtonDisplayStyle.Text;
            // 
            // stripButton_Filter_Media
            // 
            this.stripButton_Filter_Media.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Filter_Media, "stripButton_Filter_Media");
            this.stripButton_Filter_Media.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Filter_Media.Name = "stripButton_Filter_Media";
            this.stripButton_Filter_Media.Style = ButtonDisplayStyle.Text;
            // 
            // stripButton_Filter_Documents
            // 
            this.stripButton_Filter_Documents.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Filter_Documents, "stripButton_Filter_Documents");
            this.stripButton_Filter_Documents.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Filter_Documents.Name = "stripButton_Filter_Documents";
            this.stripButton_Filter_Documents.Style = ButtonDisplayStyle.Text;
            // 
            // stripButton_Filter_Archives
            // 
            this.stripButton_Filter_Archives.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Filter_Archives, "stripButton_Filter_Archives");
            this.stripButton_Filter_Archives.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Filter_Archives.Name = "stripButton_Filter_Archives";
            this.stripButton_Filter_Archives.Style = ButtonDisplayStyle.Text;
            // 
            // filterAndFolderHeader
            // 
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Filter_All);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Filter_Images);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Filter_Media);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Filter_Documents);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Filter_Archives);
            resources.ApplyResources(this.filterAndFolderHeader, "filterAndFolderHeader");
            this.filterAndFolderHeader.Name = "filterAndFolderHeader";
            this.filterAndFolderHeader.ShowFilterButton = false;
            // 
            // ControlMainViewIndexedAttachment
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.controlIndexedAttachmentCards);
            this.Controls.Add(this.controlAttachmentList);
            this.Controls.Add(this.filterAndFolderHeader);
            this.Name = "ControlMainViewIndexedAttachment";
            this.filterAndFolderHeader.ResumeLayout(false);
            this.filterAndFolderHeader.PerformLayout();
            this.ResumeLayout(false);
    }
}
