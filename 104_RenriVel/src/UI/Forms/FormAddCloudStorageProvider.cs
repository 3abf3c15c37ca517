using System;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls;
using ControlTextBox = RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.UI.FileFolderBrowserDialogEx;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Provides a form for selecting and configuring a cloud storage provider.
	/// </summary>
	public class FormAddCloudStorageProvider : BorderlessBaseForm
	{
    #region Private Members

    #region Auto-Generated
    private System.ComponentModel.IContainer? components;
    private TableLayoutPanelEx tableLayoutMain;
    private ControlButton stripButton_Cancel;
    private ControlButton stripButton_Ok;
    private RightAlignedLabel labelProvider;
    private RightAlignedLabel labelLocalPath;
    public ControlTextBox.ControlTextBox textLocalPath;
    private RightAlignedLabel labelServerHost;
    public ControlTextBox.ControlTextBox textServerHost;
		public ComboBoxWithDataGrid comboBoxProvider;
		private ControlButton button_SelectLocalPath;
    #endregion
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FormAddCloudStorageProvider"/> class.
    /// </summary>
    public FormAddCloudStorageProvider()
		{
			InitializeComponent();
		}

    #endregion

    #region Methods

    #region (control) OnLoad
    /// <summary>
    /// Raises the <see cref="Form.Load"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Cleared first so a repeated load does not append the providers twice.
			comboBoxProvider.Items.Clear();
			comboBoxProvider.Items.Add("Dropbox");	
			comboBoxProvider.Items.Add("Google Drive");			
			comboBoxProvider.Items.Add("Nextcloud");			
			comboBoxProvider.Items.Add("OneDrive");			
			comboBoxProvider.Items.Add("ownCloud");			
      comboBoxProvider.Items.Add("IceWarp");
      comboBoxProvider.Items.Add("LeitzCloud");
      comboBoxProvider.Items.Add("vBoxxCloud");
    }
    #endregion

    #region (control) ProcessDialogKey
    /// <summary>
    /// Processes a dialog box key.
    /// </summary>
    /// <param name="keyData">One of the <see cref="Keys"/> values that represents the key to process.</param>
    /// <returns>
    /// true if the key was processed by the control; otherwise, false.
    /// </returns>
    protected override bool ProcessDialogKey(Keys keyData)
		{
			var keyEvent = new KeyEventArgs(keyData);

			if(keyEvent.KeyCode == Keys.Escape)
			{
				// Closing without setting a result leaves the form's default DialogResult for the
				// caller.
				Close();
				return true;
			}
			else if(keyEvent.KeyCode == Keys.Enter)
			{
				// Enter is swallowed even when OK is disabled, so an invalid host cannot be
				// confirmed from the keyboard.
				if(stripButton_Ok.Enabled)
				{
					// Called directly instead of through the button, so the disabled state is
					// checked here by hand.
					stripButton_Ok_Click(this, EventArgs.Empty);
				}

				return true;
			}

			return base.ProcessDialogKey(keyData);
		}
    #endregion

    #region (control) Dispose
    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="Form"/> and
    /// optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged
    /// resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
		{
      if(disposing && components != null) components.Dispose();
      base.Dispose(disposing);
		}
    #endregion

    #region (event) comboBoxProvider_SelectedIndexChanged
    /// <summary>
    /// Occurs when selected index changes.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    private void comboBoxProvider_SelectedIndexChanged(object sender, EventArgs e)
		{
			labelServerHost.Visible =
			textServerHost.Visible = comboBoxProvider.SelectedIndex==2 || comboBoxProvider.SelectedIndex==4 || comboBoxProvider.SelectedIndex==5;
			// Runs on every selection change because switching to a provider without a host must
			// re-enable OK even when the hidden host text is invalid.
			CheckValidity();
		}
    #endregion

    #region (event) button_SelectLocalPath_Click
		private void button_SelectLocalPath_Click(object sender, EventArgs e)
		{
			using(FolderBrowserDialogEx dialog = new FolderBrowserDialogEx())
			{
				if(dialog.ShowDialog(this) == DialogResult.OK)
				{
					// The path is only replaced when the user confirms the folder dialog;
					// cancelling keeps the previous text.
					textLocalPath.Text = dialog.SelectedPath;
				}
			}
		}
    #endregion

    #region (method) CheckValidity
    /// <summary>
    /// Checks validity of the form.
    /// </summary>
    private void CheckValidity()
		{           
      // No selection, index -1, keeps OK disabled.
      bool valid = comboBoxProvider.SelectedIndex > -1;

			if(textServerHost.Visible)
			{
				// Repeats the index test from the selection handler; both lists must stay in step,
				// or a hidden host field could still block OK or a shown one could be ignored.
				if(comboBoxProvider.SelectedIndex == 2 || comboBoxProvider.SelectedIndex == 4 || comboBoxProvider.SelectedIndex == 5)
				{
					// Replaces the selection check rather than combining with it, so for these
					// providers OK depends only on the host being an absolute URL; a bare host
					// name such as "cloud.example" fails until a scheme is added.
					valid = Uri.IsWellFormedUriString(textServerHost.Text, UriKind.Absolute);
				}
			}

			stripButton_Ok.Enabled = valid;
    }
    #endregion

    #region (event) stripButton_Cancel_Click
    /// <summary>
    /// Occurs when user clicks the cancel button.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    private void stripButton_Cancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }
    #endregion

    #region (event) stripButton_Ok_Click
    /// <summary>
    /// Occurs when user clicks the OK button.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    private void stripButton_Ok_Click(object sender, EventArgs e)
    {
      // The chosen provider, on the local folder and server given, joins the cloud storage
      // providers; adding it asks for its credentials.
      Protocols.CloudStorage.CloudStorageProviderConfigurationBase configuration = comboBoxProvider.SelectedIndex switch
      {
        0 => new Protocols.CloudStorage.DropBox.DropboxAccountConfiguration(),
        1 => new Protocols.CloudStorage.GoogleDrive.GoogleDriveAccountConfiguration(),
        2 => new Protocols.CloudStorage.NextCloud.NextCloudAccountConfiguration { ServerHost = textServerHost.Text },
        3 => new Protocols.CloudStorage.OneDrive.OneDriveAccountConfiguration(),
        4 => new Protocols.CloudStorage.OwnCloud.OwnCloudAccountConfiguration { ServerHost = textServerHost.Text },
        5 => new Protocols.CloudStorage.IceWarp.IceWarpAccountConfiguration { ServerHost = textServerHost.Text },
        6 => new Protocols.CloudStorage.LeitzCloud.LeitzCloudAccountConfiguration(),
        _ => new Protocols.CloudStorage.VBoxxCloud.VboxxCloudAccountConfiguration(),
      };
      configuration.ProviderRootPath = textLocalPath.Text;
      configuration.ConfigurationUID = Guid.NewGuid().ToString();
      configuration.AcquireCredentialsOnProviderAdd = true;
      Program.CloudStorageManager.CloudStorageProvidersConfigurations.Add(configuration);

      DialogResult = DialogResult.OK;
    }
    #endregion

    #region (event) textServerHost_TextChanged
    /// <summary>
    /// Occurs when the value of the <see cref="ControlTextBox{TOwner}.Text"/> property changes.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    private void textServerHost_TextChanged(object sender, Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
		{
			CheckValidity();
		}
		#endregion

		#region (method) InitializeComponent
		/// <summary>
		/// Initializes the components.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddCloudStorageProvider));
			this.tableLayoutMain = new TableLayoutPanelEx();
			this.labelProvider = new RightAlignedLabel();
			this.comboBoxProvider = new ComboBoxWithDataGrid();
			this.labelLocalPath = new RightAlignedLabel();
			this.textLocalPath = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.button_SelectLocalPath = new ControlButton();
			this.labelServerHost = new RightAlignedLabel();
			this.textServerHost = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.stripButton_Ok = new ControlButton();
			this.stripButton_Cancel = new ControlButton();
			this.tableLayoutMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutMain
			// 
			resources.ApplyResources(this.tableLayoutMain, "tableLayoutMain");
			this.tableLayoutMain.Controls.Add(this.labelProvider, 0, 0);
			this.tableLayoutMain.Controls.Add(this.comboBoxProvider, 1, 0);
			this.tableLayoutMain.Controls.Add(this.labelLocalPath, 0, 1);
			this.tableLayoutMain.Controls.Add(this.textLocalPath, 1, 1);
			this.tableLayoutMain.Controls.Add(this.button_SelectLocalPath, 2, 1);
			this.tableLayoutMain.Controls.Add(this.labelServerHost, 0, 2);
			this.tableLayoutMain.Controls.Add(this.textServerHost, 1, 2);
			this.tableLayoutMain.Controls.Add(this.stripButton_Ok, 1, 3);
			this.tableLayoutMain.Controls.Add(this.stripButton_Cancel, 2, 3);
			this.tableLayoutMain.Name = "tableLayoutMain";
			// 
			// labelProvider
			// 
			resources.ApplyResources(this.labelProvider, "labelProvider");
			this.labelProvider.Name = "labelProvider";
			// 
			// comboBoxProvider
			// 
			this.tableLayoutMain.SetColumnSpan(this.comboBoxProvider, 2);
			resources.ApplyResources(this.comboBoxProvider, "comboBoxProvider");
			this.comboBoxProvider.Name = "comboBoxProvider";
			this.comboBoxProvider.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboBoxProvider_SelectedIndexChanged);
			// 
			// labelLocalPath
			// 
			resources.ApplyResources(this.labelLocalPath, "labelLocalPath");
			this.labelLocalPath.Name = "labelLocalPath";
			// 
			// textLocalPath
			// 
			resources.ApplyResources(this.textLocalPath, "textLocalPath");
			this.textLocalPath.Name = "textLocalPath";
			// 
			// button_SelectLocalPath
			// 
			resources.ApplyResources(this.button_SelectLocalPath, "button_SelectLocalPath");
			this.button_SelectLocalPath.Name = "button_SelectLocalPath";
			this.button_SelectLocalPath.Click += new System.EventHandler(this.button_SelectLocalPath_Click);
			// 
			// labelServerHost
			// 
			resources.ApplyResources(this.labelServerHost, "labelServerHost");
			this.labelServerHost.Name = "labelServerHost";
			// 
			// textServerHost
			// 
			this.tableLayoutMain.SetColumnSpan(this.textServerHost, 2);
			resources.ApplyResources(this.textServerHost, "textServerHost");
			this.textServerHost.Name = "textServerHost";
			this.textServerHost.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.textServerHost_TextChanged);
			// 
			// stripButton_Ok
			// 
			resources.ApplyResources(this.stripButton_Ok, "stripButton_Ok");
			this.stripButton_Ok.Name = "stripButton_Ok";
			this.stripButton_Ok.Click += new System.EventHandler(this.stripButton_Ok_Click);
			// 
			// stripButton_Cancel
			// 
			this.stripButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.stripButton_Cancel, "stripButton_Cancel");
			this.stripButton_Cancel.Name = "stripButton_Cancel";
			this.stripButton_Cancel.Click += new System.EventHandler(this.stripButton_Cancel_Click);
			// 
			// FormAddCloudStorageProvider
			// 
			this.AcceptButton = this.stripButton_Ok;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.stripButton_Cancel;
			this.Controls.Add(this.tableLayoutMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAddCloudStorageProvider";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.tableLayoutMain.ResumeLayout(false);
			this.tableLayoutMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#endregion
	}
}
