namespace RenriVel.UI.Forms
{
	partial class FormAdvancedSearch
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdvancedSearch));
			this.stripButton_Cancel = new RenriVel.Common.UI.Controls.ControlButton();
			this.stripButton_Search = new RenriVel.Common.UI.Controls.ControlButton();
			this.tableLayoutBottom = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
			this.stripButton_CreateFilteredFolder = new RenriVel.Common.UI.Controls.ControlButton();
			this.controlAdvancedSearch = new RenriVel.UI.Controls.ControlAdvancedSearch();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.realPosition = new RenriVel.RestoreState.RealPosition(this.components);
			this.tableLayoutBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.realPosition)).BeginInit();
			this.SuspendLayout();
			// 
			// stripButton_Cancel
			// 
			this.stripButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.stripButton_Cancel, "stripButton_Cancel");
			this.stripButton_Cancel.Name = "stripButton_Cancel";
			this.stripButton_Cancel.Click += new System.EventHandler(this.stripButton_Cancel_Click);
			// 
			// stripButton_Search
			// 
			resources.ApplyResources(this.stripButton_Search, "stripButton_Search");
			this.stripButton_Search.Name = "stripButton_Search";
			this.stripButton_Search.Click += new System.EventHandler(this.stripButton_Search_Click);
			// 
			// tableLayoutBottom
			// 
			resources.ApplyResources(this.tableLayoutBottom, "tableLayoutBottom");
			this.tableLayoutBottom.Controls.Add(this.stripButton_CreateFilteredFolder, 0, 0);
			this.tableLayoutBottom.Controls.Add(this.stripButton_Search, 1, 0);
			this.tableLayoutBottom.Controls.Add(this.stripButton_Cancel, 2, 0);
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
			this.controlAdvancedSearch.ComposerVisible = true;
			resources.ApplyResources(this.controlAdvancedSearch, "controlAdvancedSearch");
			this.controlAdvancedSearch.IncludeArchive = true;
			this.controlAdvancedSearch.Name = "controlAdvancedSearch";
			this.controlAdvancedSearch.SearchItemType = RenriVel.Storage.Application.ItemType.None;
			this.controlAdvancedSearch.QueryOkChanged += new System.EventHandler(this.controlAdvancedSearch_QueryOkChanged);
			this.controlAdvancedSearch.ComposerVisibleChanged += new System.EventHandler(this.controlAdvancedSearch_ComposerVisibleChanged);
			this.controlAdvancedSearch.PreferredHeightChanged += new System.EventHandler(this.controlAdvancedSearch_PreferredHeightChanged);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// realPosition
			// 
			this.realPosition.Parent = this;
			this.realPosition.SettingsPath = "formAdvancedSearch";
			// 
			// FormAdvancedSearch
			// 
			this.AcceptButton = this.stripButton_Search;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.stripButton_Cancel;
			this.Controls.Add(this.controlAdvancedSearch);
			this.Controls.Add(this.tableLayoutBottom);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAdvancedSearch";
			this.realPosition.SetRestoreLocation(this, true);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeChanged += new System.EventHandler(this.FormAdvancedSearch_SizeChanged);
			this.tableLayoutBottom.ResumeLayout(false);
			this.tableLayoutBottom.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.realPosition)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutBottom;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private RenriVel.UI.Controls.ControlAdvancedSearch controlAdvancedSearch;
		private RestoreState.RealPosition realPosition;
		private Common.UI.Controls.ControlButton stripButton_Search;
		private Common.UI.Controls.ControlButton stripButton_Cancel;
		private Common.UI.Controls.ControlButton stripButton_CreateFilteredFolder;
	}
}
