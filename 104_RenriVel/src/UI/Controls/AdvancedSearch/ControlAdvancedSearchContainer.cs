/*
 * Wraps an advanced search editor in a balloon panel whose bottom row holds a Search button and a
 * create-filtered-folder button. Its properties pass straight through to the inner editor, and
 * setting SearchItemType also rechecks whether the folder button shows. The editor's events drive
 * the buttons and the size: the QueryOkChanged event enables or disables both buttons, and the
 * PreferredHeightChanged event resets the preferred size. Enter raises DoSearch, Escape raises
 * CloseNeeded, and the folder button raises CreateFilteredFolderNeeded with the current query
 * text.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.DetailControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
namespace RenriVel.UI.Controls.AdvancedSearch {
    public class ControlAdvancedSearchContainer : ControlBalloonDetail {
        #region Designer
        private System.ComponentModel.IContainer components;
        private Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutBottom;
        private ControlAdvancedSearch controlAdvancedSearch;
        private Common.UI.Controls.ControlButton stripButton_Search;
        private Common.UI.Controls.ControlButton stripButton_CreateFilteredFolder;
        #endregion Designer

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QueryText {
            get {
                return controlAdvancedSearch.QueryText;
            }
            set {
                controlAdvancedSearch.QueryText = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ItemType SearchItemType {
            get {
                return controlAdvancedSearch.SearchItemType;
            }
            set {
                controlAdvancedSearch.SearchItemType = value;
                refreshCreateFilteredFolderVisibility();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowFolderSelection {
            get { return controlAdvancedSearch.ShowFolderSelection; }
            set { controlAdvancedSearch.ShowFolderSelection = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISet<IAccount> TagAccounts {
            [return: NotNull]
            get {
                return controlAdvancedSearch.TagAccounts;
            }
            set {
                controlAdvancedSearch.TagAccounts = value;
            }
        }

        public void UpdateAccounts() {
            controlAdvancedSearch.UpdateAccounts();
        }

        public event EventHandler DoSearch;
        public event EventHandler CloseNeeded;
        public event EventHandler<ControlSearchHeader.CreateFilteredFolderArgs> CreateFilteredFolderNeeded;

        /// <summary>
        /// Starts at 500 and is rescaled in OnLoad for the control's display scaling.
        /// </summary>
        private int sizeUpToHeight = 500;
        public ControlAdvancedSearchContainer() {
            InitializeComponent();
            stripButton_Search.ImageList = ImageResources.SearchSmall;
        }

        /// <summary>
        /// This goes through the property rather than the inner editor, so the folder button's
        /// visibility is updated; this() has already built the child controls.
        /// </summary>
        public ControlAdvancedSearchContainer(ItemType type)
            : this() {
            SearchItemType = type;
        }

        /// <summary>
        /// The inner editor sets the base size, and the button row and padding are added to it: an
        /// editor size of 300x200 with a 40 px row and 5 px padding on every side gives 310x250.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize) {
            Size preferredSize = controlAdvancedSearch.GetPreferredSize(proposedSize);
            preferredSize.Height += tableLayoutBottom.Height + Padding.Vertical;
            preferredSize.Width += Padding.Horizontal;
            return preferredSize;
        }

        /// <summary>
        /// Returning true marks Enter and Escape as consumed, so base dialog key handling never
        /// sees them.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData) {
            if(keyData == Keys.Enter) {
                // Calls the click handler directly, so Enter raises DoSearch with this as sender
                // and empty args.
                stripButton_Search_Click(this, EventArgs.Empty);
                return true;
            } else if(keyData == Keys.Escape) {
                CloseNeeded?.Invoke(this, EventArgs.Empty);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void refreshCreateFilteredFolderVisibility() {
            // HasFlag is true when every set bit of SearchItemType lies within
            // Mail|IndexedAttachment. So Mail, IndexedAttachment, both together, or None (zero)
            // show the button, and any other bit hides it.
            stripButton_CreateFilteredFolder.Visible = (ItemType.Mail | ItemType.IndexedAttachment).HasFlag(SearchItemType);
        }

        protected override void OnLoad(EventArgs e) {
            // Scaled before base.OnLoad, so later layout sees the scaled value.
            sizeUpToHeight = ScaleUtils.Scale(this, sizeUpToHeight);
            base.OnLoad(e);
            // The designer sets the editor's SearchItemType to None directly, which skips this
            // refresh, so it is run here once the control has loaded.
            refreshCreateFilteredFolderVisibility();
        }

        private void controlAdvancedSearch_QueryOkChanged(object sender, EventArgs e) {
            // The chained assignment keeps both buttons enabled or disabled together.
            stripButton_CreateFilteredFolder.Enabled
                = stripButton_Search.Enabled = controlAdvancedSearch.QueryOk;
        }

        private void controlAdvancedSearch_PreferredHeightChanged(object sender, EventArgs e) {
            // Lets the container's size follow the editor's new preferred height.
            ResetPreferredSize();
        }

        private void buttonCreateFilteredFolder_Click(object sender, EventArgs e) {
            // The query text is read when the button is clicked, not when it was last edited.
            CreateFilteredFolderNeeded?.Invoke(this,
                new ControlSearchHeader.CreateFilteredFolderArgs(controlAdvancedSearch.QueryText));
        }

        private void stripButton_Search_Click(object sender, EventArgs e) {
            DoSearch?.Invoke(this, e);
        }

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // The designer container is disposed only on the explicit disposing path.
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAdvancedSearchContainer));
            this.stripButton_Search = new RenriVel.Common.UI.Controls.ControlButton();
            this.tableLayoutBottom = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            this.stripButton_CreateFilteredFolder = new RenriVel.Common.UI.Controls.ControlButton();
            this.controlAdvancedSearch = new RenriVel.UI.Controls.AdvancedSearch.ControlAdvancedSearch();
            this.tableLayoutBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // stripButton_Search
            // 
            this.stripButton_Search.IsHighlighted = true;
            resources.ApplyResources(this.stripButton_Search, "stripButton_Search");
            this.stripButton_Search.Name = "stripButton_Search";
            this.stripButton_Search.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            this.stripButton_Search.Click += new System.EventHandler(this.stripButton_Search_Click);
            // 
            // tableLayoutBottom
            // 
            resources.ApplyResources(this.tableLayoutBottom, "tableLayoutBottom");
            this.tableLayoutBottom.Controls.Add(this.stripButton_CreateFilteredFolder, 0, 0);
            this.tableLayoutBottom.Controls.Add(this.stripButton_Search, 1, 0);
            this.tableLayoutBottom.Name = "tableLayoutBottom";
            // 
            // stripButton_CreateFilteredFolder
            // 
            resources.ApplyResources(this.stripButton_CreateFilteredFolder, "stripButton_CreateFilteredFolder");
            this.stripButton_CreateFilteredFolder.Name = "stripButton_CreateFilteredFolder";
            this.stripButton_CreateFilteredFolder.Click += new System.EventHandler(this.buttonCreateFilteredFolder_Click);
            // 
            // controlAdvancedSearch
            // 
            resources.ApplyResources(this.controlAdvancedSearch, "controlAdvancedSearch");
            this.controlAdvancedSearch.IncludeArchive = true;
            this.controlAdvancedSearch.Name = "controlAdvancedSearch";
            this.controlAdvancedSearch.SearchItemType = RenriVel.Storage.Application.ItemType.None;
            this.controlAdvancedSearch.ShowFolderSelection = true;
            this.controlAdvancedSearch.QueryOkChanged += new System.EventHandler(this.controlAdvancedSearch_QueryOkChanged);
            this.controlAdvancedSearch.PreferredHeightChanged += new System.EventHandler(this.controlAdvancedSearch_PreferredHeightChanged);
            // 
            // ControlAdvancedSearchContainer
            // 
            this.Controls.Add(this.controlAdvancedSearch);
            this.Controls.Add(this.tableLayoutBottom);
            this.Name = "ControlAdvancedSearchContainer";
            resources.ApplyResources(this, "$this");
            this.tableLayoutBottom.ResumeLayout(false);
            this.tableLayoutBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code
        #endregion Designer
    }
}
