using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.SplitterEx;
using RenriVel.UI.Controls.Note;

namespace RenriVel.UI.Controls.MainViewControls {
  partial class ControlMainViewNote {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMainViewNote));
      this.splitterNote = new RenriVel.Common.UI.Controls.SplitterEx.SlimSplitter();
      this.controlNoteList = new RenriVel.UI.Controls.Note.ControlNoteList();
      this.controlNoteDetail = new RenriVel.UI.Controls.Note.ControlNoteDetail();
      this.filterAndFolderHeader = new RenriVel.UI.Controls.ControlFilterAndFolderHeader();
      this.tableLayout = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
      this.tableLayout.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitterNote
      // 
      resources.ApplyResources(this.splitterNote, "splitterNote");
      this.splitterNote.Name = "splitterNote";
      this.splitterNote.TabStop = false;
      // 
      // controlNoteList
      // 
      this.controlNoteList.AllowDrop = true;
      this.controlNoteList.AutomaticallyResizeColumnsToFit = true;
      this.controlNoteList.BoundNoteDetail = this.controlNoteDetail;
      resources.ApplyResources(this.controlNoteList, "controlNoteList");
      this.controlNoteList.Editable = true;
      this.controlNoteList.FirstColumn = null;
      this.controlNoteList.FullRowSelect = false;
      this.controlNoteList.GridRowHeight = 19;
      this.controlNoteList.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.None;
      this.controlNoteList.HandleShortcuts = false;
      this.controlNoteList.HighLightedFontStyle = RenriVel.UI.FontStyleEx.Bold;
      this.controlNoteList.HighlightQuery = null;
      this.controlNoteList.Name = "controlNoteList";
      this.controlNoteList.RestoreLastSelectedItem = true;
      this.controlNoteList.ShowInAutomationControlView = false;
      this.controlNoteList.SubItemsContextMenuStrip = null;
      this.controlNoteList.ItemsCountChanged += new System.EventHandler<RenriVel.UI.ItemsCountChangedEventArgs>(this.controlNoteList_ItemsCountChanged);
      // 
      // controlNoteDetail
      // 
      this.controlNoteDetail.AllowDrop = true;
      resources.ApplyResources(this.controlNoteDetail, "controlNoteDetail");
      this.controlNoteDetail.HeaderHeight = 32;
      this.controlNoteDetail.Name = "controlNoteDetail";
      this.controlNoteDetail.NoteChanged += new System.EventHandler(this.controlNoteDetail_NoteChanged);
      // 
      // filterAndFolderHeader
      // 
      resources.ApplyResources(this.filterAndFolderHeader, "filterAndFolderHeader");
      this.filterAndFolderHeader.Name = "filterAndFolderHeader";
      this.filterAndFolderHeader.ShowInAutomationContentView = false;
      this.filterAndFolderHeader.ShowInAutomationControlView = false;
      this.filterAndFolderHeader.ShowToolStrip = false;
      // 
      // tableLayout
      // 
      resources.ApplyResources(this.tableLayout, "tableLayout");
      this.tableLayout.Controls.Add(this.controlNoteList, 0, 1);
      this.tableLayout.Controls.Add(this.filterAndFolderHeader, 0, 0);
      this.tableLayout.Name = "tableLayout";
      // 
      // ControlMainViewNote
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.controlNoteDetail);
      this.Controls.Add(this.splitterNote);
      this.Controls.Add(this.tableLayout);
      this.Name = "ControlMainViewNote";
      this.tableLayout.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private SlimSplitter splitterNote;
    private ControlNoteList controlNoteList;
    private ControlNoteDetail controlNoteDetail;
    private TableLayoutPanelEx tableLayout;
    private ControlFilterAndFolderHeader filterAndFolderHeader;
  }
}
