namespace RenriVel.UI.Controls;

partial class CalendarCompositePanel
{
    private System.ComponentModel.IContainer? components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
            controlDateSelector1 = new RenriVel.UI.Controls.Calendar.ControlDateSelector();
            controlEventFolders1 = new RenriVel.UI.Controls.Folders.controlEventFolders();
            splitter = new RenriVel.Common.UI.Controls.SplitterEx.TransparentSplitter();
            SuspendLayout();
            // 
            // controlDateSelector1
            // 
            controlDateSelector1.AllowDrop = true;
            controlDateSelector1.BackColor = System.Drawing.Color.Transparent;
            controlDateSelector1.Dock = System.Windows.Forms.DockStyle.Fill;
            controlDateSelector1.Location = new System.Drawing.Point(0, 105);
            controlDateSelector1.Name = "controlDateSelector1";
            controlDateSelector1.Padding = new System.Windows.Forms.Padding(0, 7, 0, 0);
            controlDateSelector1.Size = new System.Drawing.Size(272, 174);
            controlDateSelector1.TabIndex = 1;
            // 
            // controlEventFolders1
            // 
            controlEventFolders1.AllowDragDrop = true;
            controlEventFolders1.CheckSubfolders = false;
            controlEventFolders1.DefaultFolderType = RenriVel.Storage.Application.FolderType.Event;
            controlEventFolders1.Dock = System.Windows.Forms.DockStyle.Top;
            controlEventFolders1.FilterFolderType = true;
            controlEventFolders1.HideSelection = false;
            controlEventFolders1.Location = new System.Drawing.Point(0, 0);
            controlEventFolders1.Name = "controlEventFolders1";
            controlEventFolders1.SelectableAccountFolders = false;
            controlEventFolders1.SelectedFolder = null;
            controlEventFolders1.ShowCheckboxes = false;
            controlEventFolders1.ShowContextMenu = false;
            controlEventFolders1.ShowSearchFolders = true;
            controlEventFolders1.ShowTrashInLocalAccounts = false;
            controlEventFolders1.ShowReadonlyFolders = true;
            controlEventFolders1.Size = new System.Drawing.Size(272, 102);
            controlEventFolders1.TabIndex = 1;
            // 
            // splitter
            // 
            splitter.Dock = System.Windows.Forms.DockStyle.Top;
            splitter.Location = new System.Drawing.Point(0, 102);
            splitter.Name = "splitter";
            splitter.Size = new System.Drawing.Size(272, 3);
            splitter.TabIndex = 1;
            splitter.TabStop = false;
            splitter.SplitterMoved += splitter_SplitterMoved;
            // 
            // CalendarCompositePanel
            // 
            Controls.Add(controlDateSelector1);
            Controls.Add(splitter);
            Controls.Add(controlEventFolders1);
            Name = "CalendarCompositePanel";
            Size = new System.Drawing.Size(272, 279);
            ResumeLayout(false);
        }
        #endregion

    private RenriVel.UI.Controls.Folders.controlEventFolders controlEventFolders1;
    private RenriVel.UI.Controls.Calendar.ControlDateSelector controlDateSelector1;
    private RenriVel.Common.UI.Controls.SplitterEx.TransparentSplitter splitter;
    }
