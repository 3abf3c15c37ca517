/*
 * A borderless dialog that sends one local file, with an optional description, to a single IM
 * contact through an account. The public constructor first runs the private one, which builds the
 * controls. It then stores the account and contact and fills in the contact's UIN, display name
 * and the suggested file name. Loading the form and moving it to a display with another DPI both
 * redraw the contact's status picture. Send checks the typed path, opens the file and passes it to
 * the account. Cancel and the close paths only close the form.
 */
namespace RenriVel.UI.Forms;

/// <summary>
/// FormIMOutgoingFileTransfer.
/// </summary>
public class FormIMOutgoingFileTransfer : BorderlessBaseForm
{
    /// <summary>
    /// initializes a new instance of the FormIMOutgoingFileTransfer class.
    /// </summary>
    private FormIMOutgoingFileTransfer()
    {
        // This has to run before the next line, because InitializeComponent is what creates
        // toolStripLookButtonProfile.
        this.InitializeComponent();

        this.toolStripLookButtonProfile.ImageList = MultiResImageResources.Details;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FormIMOutgoingFileTransfer"></see> class.
    /// </summary>
    /// <param name="account">The account.</param>
    /// <param name="im">The im.</param>
    /// <param name="fileName">Name of the file.</param>
    public FormIMOutgoingFileTransfer(Accounts.IIMAccount account, Contact.ContactIM im, string fileName) : this()
    {
        // The account may be null. The send and profile handlers test it before use, but the
        // contact is dereferenced right away below.
        this.account = account;
        this.contactIM = im;

        this.labelUIN.Text = this.contactIM.SpecificUin;
        this.labelTo.Text = this.contactIM.DisplayName;
        this.textFileName.Text = fileName;
    }

    private readonly Accounts.IIMAccount account;
    private readonly Contact.ContactIM contactIM;

    private System.ComponentModel.IContainer components;
    private RenriVel.Common.UI.Controls.OkSaveCancelFlowLayoutPanel flowLayoutPanel;
    private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
    private RenriVel.Common.UI.Controls.ControlButton buttonSend;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
    private RenriVel.Common.UI.Controls.LabelEx labelSaveToLabel;
    private RenriVel.Common.UI.Controls.ControlButton buttonBrowse;
    private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textFileName;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel;
    private RenriVel.Common.UI.Controls.LabelEx labelToLabel;
    private RenriVel.Common.UI.Controls.LabelEx labelTo;
    private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textDescription;
    private RenriVel.Common.UI.Controls.LabelEx labelDescriptionLabel;
    private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonProfile;
    private RenriVel.Common.UI.Controls.LabelEx labelUIN;
    private System.Windows.Forms.PictureBox pictureOnlineStatus;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel2;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel3;

    /// <summary>
    /// Raises the Load event.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        this.setImage();
    }

    /// <summary>
    /// Called after the form moved to a display of another DPI.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    protected override void OnDpiChanged(EventArgs e)
    {
        base.OnDpiChanged(e);
        this.setImage();
    }

    private void setImage()
    {
        // Requests a 16x16 bitmap scaled to the form's current DPI, so the icon keeps its visual
        // size after OnDpiChanged.
        this.pictureOnlineStatus.Image = UI.IM.OnlineStatusManager.GetOnlineStatusBitmap(this.account, this.contactIM, RenriVel.Common.UI.ScaleUtils.Scale(this, new System.Drawing.Size(16, 16)));
    }

    private async void buttonBrowse_Click(object sender, EventArgs e)
    {
        using (OpenFileDialog dlg = new OpenFileDialog())
        {
            dlg.RestoreDirectory = true;
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            dlg.Multiselect = false;

            // The dialog is awaited inside the using block, so it is disposed only after the user
            // closes it. Any result other than OK leaves the current path untouched.
            if (await RenriVel.Common.UI.CommonUIUtils.ShowDialogAsync(dlg, this) == DialogResult.OK)
            {
                this.textFileName.Text = dlg.FileName;
            }
        }
    }

    private void buttonSend_Click(object sender, EventArgs e)
    {
        // Tests the text as it stands now, so a path typed or edited by hand is checked the same
        // way as one picked with Browse. On failure the handler returns and the form stays open
        // for correction.
        if (!File.Exists(this.textFileName.Text))
        {
            MessageBox.Show(
                this,
                string.Format(Resources.UI.Forms.FileNotFoundCheckIfExists, this.textFileName.Text),
                Resources.UI.Forms.FileNotFound,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return;
        }

        // Without an account nothing is sent, but the form still closes below.
        if (this.account is not null)
        {
            // The stream is opened here and goes to SendFiles paired with the full path. This
            // method does not close it.
            FileStream fileStream = File.OpenRead(this.textFileName.Text);

            this.account.SendFiles(
                this.contactIM,
                null,
                [(fileStream, this.textFileName.Text)],
                this.textDescription.Text);
        }

        this.Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void toolStripLookButtonProfile_ButtonClicked(object sender, EventArgs e)
    {
        if (this.account is not null)
        {
            // The profile is looked up by the contact's SpecificUin, the same value shown in
            // labelUIN.
            RenriVel.IM.IMManager.ShowProfile(this.account, this.contactIM.SpecificUin);
        }
        else
        {
            // Warns the user instead of opening a profile when no account came with the form.
            MessageBox.Show(
                this,
                Resources.IM.IM_base.NoIMAccountAssociated,
                Application.ProductName.EnsureNotNull(),
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // Components are released only on an explicit Dispose, not from a finalizer.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIMOutgoingFileTransfer));
        this.flowLayoutPanel = new RenriVel.Common.UI.Controls.OkSaveCancelFlowLayoutPanel();
        this.buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
        this.buttonSend = new RenriVel.Common.UI.Controls.ControlButton();
        this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.labelSaveToLabel = new RenriVel.Common.UI.Controls.LabelEx();
        this.textFileName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
        this.buttonBrowse = new RenriVel.Common.UI.Controls.ControlButton();
        this.tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.labelToLabel = new RenriVel.Common.UI.Controls.LabelEx();
        this.labelTo = new RenriVel.Common.UI.Controls.LabelEx();
        this.textDescription = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
        this.labelDescriptionLabel = new RenriVel.Common.UI.Controls.LabelEx();
        this.labelUIN = new RenriVel.Common.UI.Controls.LabelEx();
        this.pictureOnlineStatus = new System.Windows.Forms.PictureBox();
        this.toolStripLookButtonProfile = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.tableLayoutPanel3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.flowLayoutPanel.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        this.tableLayoutPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.pictureOnlineStatus).BeginInit();
        this.tableLayoutPanel2.SuspendLayout();
        this.tableLayoutPanel3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this).BeginInit();
        this.SuspendLayout();
        // 
        // flowLayoutPanel
        // 
        resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
        this.flowLayoutPanel.Controls.Add(this.buttonCancel);
        this.flowLayoutPanel.Controls.Add(this.buttonSend);
        this.flowLayoutPanel.Name = "flowLayoutPanel";
        // 
        // buttonCancel
        // 
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // buttonSend
        // 
        this.buttonSend.DialogResult = System.Windows.Forms.DialogResult.OK;
        resources.ApplyResources(this.buttonSend, "buttonSend");
        this.buttonSend.Name = "buttonSend";
        this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.labelSaveToLabel, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.textFileName, 1, 0);
        this.tableLayoutPanel1.Controls.Add(this.buttonBrowse, 2, 0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // labelSaveToLabel
        // 
        resources.ApplyResources(this.labelSaveToLabel, "labelSaveToLabel");
        this.labelSaveToLabel.Name = "labelSaveToLabel";
        // 
        // textFileName
        // 
        resources.ApplyResources(this.textFileName, "textFileName");
        this.textFileName.Name = "textFileName";
        // 
        // buttonBrowse
        // 
        resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
        this.buttonBrowse.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonBrowse.Name = "buttonBrowse";
        this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
        // 
        // tableLayoutPanel
        // 
        resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
        this.tableLayoutPanel.Controls.Add(this.labelToLabel, 0, 0);
        this.tableLayoutPanel.Controls.Add(this.labelTo, 1, 0);
        this.tableLayoutPanel.Name = "tableLayoutPanel";
        // 
        // labelToLabel
        // 
        resources.ApplyResources(this.labelToLabel, "labelToLabel");
        this.labelToLabel.Name = "labelToLabel";
        // 
        // labelTo
        // 
        this.labelTo.AutoEllipsis = true;
        resources.ApplyResources(this.labelTo, "labelTo");
        this.labelTo.Name = "labelTo";
        // 
        // textDescription
        // 
        resources.ApplyResources(this.textDescription, "textDescription");
        this.textDescription.Multiline = true;
        this.textDescription.Name = "textDescription";
        // 
        // labelDescriptionLabel
        // 
        resources.ApplyResources(this.labelDescriptionLabel, "labelDescriptionLabel");
        this.labelDescriptionLabel.Name = "labelDescriptionLabel";
        // 
        // labelUIN
        // 
        resources.ApplyResources(this.labelUIN, "labelUIN");
        this.labelUIN.Name = "labelUIN";
        // 
        // pictureOnlineStatus
        // 
        resources.ApplyResources(this.pictureOnlineStatus, "pictureOnlineStatus");
        this.pictureOnlineStatus.Name = "pictureOnlineStatus";
        this.pictureOnlineStatus.TabStop = false;
        // 
        // toolStripLookButtonProfile
        // 
        resources.ApplyResources(this.toolStripLookButtonProfile, "toolStripLookButtonProfile");
        this.toolStripLookButtonProfile.BorderColor = System.Drawing.SystemColors.Highlight;
        this.toolStripLookButtonProfile.CheckedBackColor = System.Drawing.Color.Empty;
        this.toolStripLookButtonProfile.Name = "toolStripLookButtonProfile";
        this.toolStripLookButtonProfile.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
        this.toolStripLookButtonProfile.Click += new System.EventHandler(this.toolStripLookButtonProfile_ButtonClicked);
        // 
        // tableLayoutPanel2
        // 
        resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
        this.tableLayoutPanel2.Controls.Add(this.pictureOnlineStatus, 0, 0);
        this.tableLayoutPanel2.Controls.Add(this.labelUIN, 1, 0);
        this.tableLayoutPanel2.Controls.Add(this.toolStripLookButtonProfile, 2, 0);
        this.tableLayoutPanel2.Name = "tableLayoutPanel2";
        // 
        // tableLayoutPanel3
        // 
        resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
        this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 0);
        this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel, 0, 1);
        this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel1, 0, 2);
        this.tableLayoutPanel3.Controls.Add(this.labelDescriptionLabel, 0, 3);
        this.tableLayoutPanel3.Controls.Add(this.textDescription, 0, 4);
        this.tableLayoutPanel3.Controls.Add(this.flowLayoutPanel, 0, 5);
        this.tableLayoutPanel3.Name = "tableLayoutPanel3";
        // 
        // FormIMOutgoingFileTransfer
        // 
        this.AcceptButton = this.buttonSend;
        resources.ApplyResources(this, "$this");
        this.CancelButton = this.buttonCancel;
        this.Controls.Add(this.tableLayoutPanel3);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.IconLight = (System.Drawing.Icon)resources.GetObject("$this.IconLight");
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormIMOutgoingFileTransfer";
        this.flowLayoutPanel.ResumeLayout(false);
        this.flowLayoutPanel.PerformLayout();
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.tableLayoutPanel.ResumeLayout(false);
        this.tableLayoutPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.pictureOnlineStatus).EndInit();
        this.tableLayoutPanel2.ResumeLayout(false);
        this.tableLayoutPanel2.PerformLayout();
        this.tableLayoutPanel3.ResumeLayout(false);
        this.tableLayoutPanel3.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this).EndInit();
        this.ResumeLayout(false);
    }
}
