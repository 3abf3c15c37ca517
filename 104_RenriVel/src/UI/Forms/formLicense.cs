/*
 * Shows the details of the license held by a zaltaVikLicenseSource in a borderless dialog, and
 * lets the user activate or deactivate it. The public constructor stores the source and calls
 * LoadLicense, which fills the value labels, the activation button text and the subscription rows
 * from source.License and source.Subscriptions. The activation button either asks for a key or
 * confirms deactivation, then hands the work to backgroundWorker1 so the UI thread stays free
 * while a spinner is shown. The worker's DoWork picks Activate or Deactivate from its argument,
 * and RunWorkerCompleted restores the spinner and button. RefreshLicense repeats LoadLicense and
 * the same reset, so the labels can be redrawn after the license changes.
 */
namespace RenriVel.UI.Forms
{
    #region Namespaces

	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Text;
    using System.Collections.Generic;
    using RenriVel.Common.UI;
    using RenriVel.Storage.Data;
    using RenriVel.Utils;
    using RenriVel.Licensing;
    using RenriVel.Common.UI.Controls;
    using RenriVel.UI.Wizard;
    using System.ComponentModel;
    using System.Linq;
    using RenriVel.Common.UI.Themes;
    using RenriVel;
    using MessageBox = RenriVel.Common.UI.MessageBox;
    #endregion
    public class formLicense : BorderlessBaseForm 
	{
        #region Private fields and properties

        /// <summary>
        /// Set once by the public constructor; the private designer constructor leaves it null.
        /// </summary>
        private readonly zaltaVikLicenseSource source;
        #endregion
        
		#region Constructors

        /// <summary>
        /// Builds only the controls; the public overload chains here and then loads the license.
        /// </summary>
        private formLicense()
		{
			InitializeComponent();
            // Escape presses buttonClose, whose DialogResult is OK, so Escape closes the dialog
            // with OK.
            CancelButton = buttonClose;
        }

        public formLicense(zaltaVikLicenseSource source) : this()
		{
            Icon = BrandingUtils.ApplicationIcon;
            header1.Image = BrandingUtils.ApplicationIcon.ToBitmap();
            header1.ShowImage = true;

            this.source = source;
            AllowIconInvert = false;
            // Runs after the source is stored, because LoadLicense reads source.License straight
            // away.
            LoadLicense();
        }
        #endregion

        #region Methods

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            setFont();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            setFont();
        }

        private void setFont()
        {
            // Font changes can arrive before InitializeComponent has created the labels, so the
            // call does nothing until they exist.
            if (labelName == null)
            {
                return;
            }

            // One bold font is shared by the seven caption labels, and the value labels keep the
            // regular font. It is rebuilt each time the form font changes or the form loads.
            var bolded = FontCache.CreateFont(Font, FontStyle.Bold);

            labelName.AssignFont(bolded);
            labelOrganization.AssignFont(bolded);
            labelIssueDate.AssignFont(bolded);
            labelExpirationDate.AssignFont(bolded);
            labelNumberOfUsers.AssignFont(bolded);
            labelType.AssignFont(bolded);
            labelSubscriptions.AssignFont(bolded);
        }

        private void LoadLicense()
        {
            var license = source.License;

            // Only the default branch of the type switch below calls this, and that branch only
            // runs when license is not null. It reports trial mode for a license of Unknown type
            // named "Demo" while the source is in demo mode.
            bool IsDemoWithOldLicenseType()
            {
                return license.Type == LicenseType.Unknown && license.Name == "Demo" ? (source?.DemoMode ?? false) : false;
            }

            // Hidden first so that a reload does not keep rows from an earlier license.
            // LoadSubscriptionLabels shows them again only when there are subscriptions.
            labelSubscriptions.Visible = labelSubscriptionsValue.Visible = false;
            if (license == null)
            {
                labelNameValue.Text = "";
                labelOrganizationValue.Text = "";
                labelIssueDateValue.Text = "";
                labelExpirationDateValue.Text = "";
                labelNumberOfUsersValue.Text = "";
                labelLicenseTypeValue.Text = Resources.UI.Forms.NoLicense;
                
            }
            else
            {
                labelNameValue.Text = license.Name;
                labelOrganizationValue.Text = license.Organization;
                labelIssueDateValue.Text = RenriVel.Utils.DateTimeUtils.ToShortDateString(license.IssueDate);

                // The expiration row is relabelled to show the version the license covers.
                // Lifetime and Subscription licenses show the all-future-versions text instead of
                // a number.
                if (license.AllowedMajorVersion != null)
                {
                    labelExpirationDate.Text = Resources.UI.Forms.LicenseForVersion;
                    try
                    {
                        if (license.HasLifetime || license.Type == LicenseType.Subscription)
                        {
                            labelExpirationDateValue.Text = Resources.UI.Forms.AllFutureVersions;
                        }
                        else
                        {
                            var version = new Version(license.AllowedMajorVersion);
                            var exp = new StringBuilder(version.Major.ToString());
                            if (version.Minor != 0)
                            {
                                exp.Append(".");
                                exp.Append(version.Minor.ToString());
                            }
                            if (version.Revision > 0)
                            {
                                exp.Append(".");
                                exp.Append(version.Revision.ToString());
                            }
                            if (version.Build > 0)
                            {
                                exp.Append(".");
                                exp.Append(version.Build.ToString());
                            }
                            labelExpirationDateValue.Text = exp.ToString();
                        }
                    }
                    catch
                    {
                        // Version's string constructor throws on text it cannot parse, including a
                        // single number such as "9", which has no minor part. In that case the row
                        // is left blank.
                        labelExpirationDateValue.Text = string.Empty;
                    }
                }
                else
                {
                    labelExpirationDateValue.Text = string.Empty;
                }

                labelNumberOfUsersValue.Text = license.NumberOfUsers.ToString();

                // Known types map to resource strings. Free also adds the trial end date when the
                // source is a V8 or V9 trial.
                string type = license.Type switch
                {
                    LicenseType.Free => GetFreeLicenseTypeText(source),
                    LicenseType.Normal => Resources.UI.Forms.LicenseNormal,
                    LicenseType.NormalWithLifetimeUpdates => Resources.UI.Forms.LicenseNormalWithLifetimeUpdates,
                    LicenseType.NotForResale => Resources.UI.Forms.LicenseNotForResale,
                    LicenseType.Demo => Resources.UI.Forms.TrialMode,
                    _ => IsDemoWithOldLicenseType() ? Resources.UI.Forms.TrialMode : license.TypeDisplayedValue ?? license.TypeAsString,
                };

                labelLicenseTypeValue.Text = type;
                LoadSubscriptionLabels();
            }

            // The button offers Deactivate only when a license is present outside demo mode.
            // Otherwise it offers Activate, which matches the branch taken in
            // buttonActivation_Click.
            if (!source.DemoMode && license != null)
            {
                buttonActivation.Text = Resources.UI.Forms.Deactivate;
            }
            else
            {
                buttonActivation.Text = Resources.UI.Forms.Activate;
            }
            // The get-license button is only hidden here and is not made visible again by this
            // method.
            if (!source.DemoMode)
            {
                buttonGetLicense.Visible = false;
            }

            // Forces OnLayout to run, which resizes the form to fit the labels that were just
            // shown or hidden.
            PerformLayout();
        }

        private void LoadSubscriptionLabels()
        {
            if (source?.Subscriptions.Count > 0)
            {
                labelSubscriptions.Visible = labelSubscriptionsValue.Visible = true;
                // Each subscription becomes one line of the form "type valid until date", joined
                // with new lines in one label.
                labelSubscriptionsValue.Text = source.Subscriptions.Select(s => GetSubscriptionTypeText(s)).JoinElements(Environment.NewLine);
            }
        }

        private string GetSubscriptionExpirationDateAsString(List<Subscription> subscriptions, SubscriptionType type)
        {
            // Takes the first subscription of the given type. When none matches, the overload
            // below returns an empty string, so the date reads blank.
            Subscription subscription = subscriptions.Where(x => x.Type == type).ToList().FirstOrDefault();
            return GetSubscriptionExpirationDateAsString(subscription);
        }

        private string GetSubscriptionExpirationDateAsString(Subscription subscription)
        {
            if (!(subscription is Subscription s))
            {
                return string.Empty;
            }
            return RenriVel.Utils.DateTimeUtils.ToShortDateString(s.ExpirationDate);
        }

        private string GetFreeLicenseTypeText(zaltaVikLicenseSource source)
        {
            string licenseText = Resources.UI.Forms.LicenseFree;
            if (source.IsV8Trial || source.IsV9Trial)
            {
                // When both trial flags are set, V9 wins.
                SubscriptionType subscriptionType = source.IsV9Trial ? SubscriptionType.V9Trial : SubscriptionType.V8Trial;
                string validUntilDate = GetSubscriptionExpirationDateAsString(source.Subscriptions, subscriptionType);
                licenseText += $" {string.Format(Resources.Licensing_base.zaltaVikLicenseDialogV9TrialValidUntilDate, validUntilDate)}";
            }

            return licenseText;
        }

        private string GetSubscriptionTypeText(List<Subscription> subscriptions)
        {
            if (subscriptions.Count == 0)
            {
                return Resources.UI.Forms.LicenseFree;
            }

            return string.Empty;
        }

        private string GetSubscriptionTypeText(Subscription subscription)
        {
            if (!(subscription is Subscription s))
            {
                return string.Empty;
            }

            string validUntilDate = GetSubscriptionExpirationDateAsString(subscription);
            // The display name is preferred, and the raw type string is used when it is null.
            string typeName = subscription.TypeDisplayedValue ?? subscription.TypeAsString;

            return $"{string.Format(Resources.Licensing_base.zaltaVikSubscriptionValidUntilDate, typeName, validUntilDate)}";
        }

        private void buttonActivation_Click(object sender, EventArgs e)
		{
            var license = source.License;
            if (source.DemoMode || license == null)
            {
                if (source.DemoMode)
                {
                    // Days are floored, so 8.6 days remaining gives 8 and the user is asked to
                    // confirm activating early, while 7.9 gives 7 and there is no prompt. An
                    // expired demo gives a negative count, which also skips the prompt.
                    var remaining = source.DemoModeExpiration - DateTime.Now;
                    int days = Convert.ToInt32(Math.Floor(remaining.TotalDays));
                    if (days > 7)
                    {
                        if (MessageBox.Show(this, string.Format(Resources.UI.Forms.YouStillHaveDays, days),
                            Application.ProductName.EnsureNotNull(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                    }
                }

                using (FormInputBox dlg = new FormInputBox(Resources.UI.Forms.Activation, string.Format(Resources.UI.Forms.PleaseEnterActivationKey, Application.ProductName), "", false))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // An empty key only shows a message and starts no work, so the button
                        // stays enabled.
                        if (!string.IsNullOrEmpty(dlg.Result))
                        {
                            controlWaiting1.Visible = true;
                            // The button stays disabled until RunWorkerCompleted or RefreshLicense
                            // enables it, which stops a second run from starting while the worker
                            // is busy.
                            buttonActivation.Enabled = false;
                            backgroundWorker1.RunWorkerAsync(dlg.Result);
                        }
                        else
                        {
                            MessageBox.Show(this, Resources.UI.Forms.PleaseEnterAValidActivation, MessageBoxIcon.Information);
                        }
                    }

                }
            }
            else
            {
                if (MessageBox.Show(this, Resources.UI.Forms.AreYouSureYouWantToDeactivate, Resources.UI.Forms.LicenseDeactivation,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    controlWaiting1.Visible = true;
                    buttonActivation.Enabled = false;
                    // Called without an argument, so DoWork sees a null argument and takes the
                    // deactivation branch.
                    backgroundWorker1.RunWorkerAsync();
                }
            }
        }

		/// <summary>
		/// Runs on a worker thread, so it must not touch controls. The argument type picks the
		/// operation: a key string activates, and anything else deactivates.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			if (e.Argument is string activationKey)
			{
				source.Activate(activationKey, true, true);
			}
			else
			{
				source.Deactivate(false);
			}
		}

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker's error is wrapped and thrown on the UI thread. The reset below runs only
            // when the work completed without error.
            if (e.Error != null)
            {
                throw new Exception("Error when activating.", e.Error);
            }

            controlWaiting1.Visible = false;
            buttonActivation.Enabled = true;
        }


        public void RefreshLicense()
        {
            controlWaiting1.Visible = false;
            LoadLicense();
            buttonActivation.Enabled = true;
        }

        private void buttonGetLicense_Click(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from opening the link are caught and ignored, so the dialog stays
                // open.
                source?.OpenGetLicenseLink();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Protected methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The separator sits halfway between the two panels. For example, a bottom of 200 and
            // a top of 240 give y = 220, and the line spans the width inside a one-pixel margin.
            var y = tableLayoutPanel1.Bottom + (tableLayoutPanel2.Top - tableLayoutPanel1.Bottom) / 2;
            using (Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).DarkLine))
            {
                e.Graphics.DrawLine(pen, 1, y, Width - 2, y);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // Layout can run during construction, before a window handle exists. Sizing is skipped
            // until then.
            if (!IsHandleCreated)
            {
                return;
            }

            // Centres the get-license button in the space the spinner leaves. For example, a panel
            // 300 wide, a spinner 20 wide and a button 100 wide give a left of (300 − 20 − 100) /
            // 2 = 90, and the value never goes below 0.
            buttonGetLicense.Left = Math.Max(0, (PanelGetALicense.Width - controlWaiting1.Width - buttonGetLicense.Width) / 2);

            // The height follows the content: both panels plus the header plus 60 pixels of
            // spacing, while the width is kept.
            ClientSize = new System.Drawing.Size(ClientSize.Width, tableLayoutPanel1.Height + tableLayoutPanel2.Height + header1.Height + 60);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only when called from Dispose rather
            // than a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }
#endregion

        private System.ComponentModel.IContainer components;
        private Header header1;
        private TableLayoutPanelEx tableLayoutPanel1;
        private LabelEx labelLicenseTypeValue;
        private LabelEx labelType;
        private LabelEx labelNumberOfUsersValue;
        private LabelEx labelNumberOfUsers;
        private LabelEx labelExpirationDateValue;
        private LabelEx labelExpirationDate;
        private LabelEx labelIssueDateValue;
        private LabelEx labelIssueDate;
        private LabelEx labelOrganizationValue;
        private LabelEx labelOrganization;
        private LabelEx labelNameValue;
        private LabelEx labelName;
        private ControlButton buttonActivation;
        /// <summary>
        /// Shown while backgroundWorker1 runs and hidden again by RunWorkerCompleted or
        /// RefreshLicense.
        /// </summary>
        private ControlWaiting controlWaiting1;
        private BackgroundWorker backgroundWorker1;
        private ControlButton buttonGetLicense;
        private TableLayoutPanelEx tableLayoutPanel2;
        private ControlButton buttonClose;
        private Panel PanelGetALicense;
        private LabelEx labelSubscriptions;
        private LabelEx labelSubscriptionsValue;

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer generated code
        /// </summary>
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formLicense));
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelName = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelNameValue = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelOrganization = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelOrganizationValue = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelIssueDate = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelIssueDateValue = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelExpirationDate = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelExpirationDateValue = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelNumberOfUsers = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelNumberOfUsersValue = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelType = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelLicenseTypeValue = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelSubscriptions = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelSubscriptionsValue = new RenriVel.Common.UI.Controls.LabelEx();
            this.buttonActivation = new RenriVel.Common.UI.Controls.ControlButton();
            this.header1 = new RenriVel.UI.Wizard.Header();
            this.controlWaiting1 = new RenriVel.Common.UI.Controls.ControlWaiting();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.buttonGetLicense = new RenriVel.Common.UI.Controls.ControlButton();
            this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.PanelGetALicense = new System.Windows.Forms.Panel();
            this.buttonClose = new RenriVel.Common.UI.Controls.ControlButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.PanelGetALicense.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelNameValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelOrganization, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelOrganizationValue, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelIssueDate, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelIssueDateValue, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelExpirationDate, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelExpirationDateValue, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelNumberOfUsers, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelNumberOfUsersValue, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelType, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelLicenseTypeValue, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelSubscriptions, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.labelSubscriptionsValue, 1, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // labelNameValue
            // 
            resources.ApplyResources(this.labelNameValue, "labelNameValue");
            this.labelNameValue.Name = "labelNameValue";
            // 
            // labelOrganization
            // 
            resources.ApplyResources(this.labelOrganization, "labelOrganization");
            this.labelOrganization.Name = "labelOrganization";
            // 
            // labelOrganizationValue
            // 
            resources.ApplyResources(this.labelOrganizationValue, "labelOrganizationValue");
            this.labelOrganizationValue.Name = "labelOrganizationValue";
            this.labelOrganizationValue.UseMnemonic = false;
            // 
            // labelIssueDate
            // 
            resources.ApplyResources(this.labelIssueDate, "labelIssueDate");
            this.labelIssueDate.Name = "labelIssueDate";
            // 
            // labelIssueDateValue
            // 
            resources.ApplyResources(this.labelIssueDateValue, "labelIssueDateValue");
            this.labelIssueDateValue.Name = "labelIssueDateValue";
            // 
            // labelExpirationDate
            // 
            resources.ApplyResources(this.labelExpirationDate, "labelExpirationDate");
            this.labelExpirationDate.Name = "labelExpirationDate";
            // 
            // labelExpirationDateValue
            // 
            resources.ApplyResources(this.labelExpirationDateValue, "labelExpirationDateValue");
            this.labelExpirationDateValue.Name = "labelExpirationDateValue";
            // 
            // labelNumberOfUsers
            // 
            resources.ApplyResources(this.labelNumberOfUsers, "labelNumberOfUsers");
            this.labelNumberOfUsers.Name = "labelNumberOfUsers";
            // 
            // labelNumberOfUsersValue
            // 
            resources.ApplyResources(this.labelNumberOfUsersValue, "labelNumberOfUsersValue");
            this.labelNumberOfUsersValue.Name = "labelNumberOfUsersValue";
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // 
            // labelLicenseTypeValue
            // 
            resources.ApplyResources(this.labelLicenseTypeValue, "labelLicenseTypeValue");
            this.labelLicenseTypeValue.Name = "labelLicenseTypeValue";
            // 
            // labelSubscriptions
            // 
            resources.ApplyResources(this.labelSubscriptions, "labelSubscriptions");
            this.labelSubscriptions.Name = "labelSubscriptions";
            // 
            // labelSubscriptionsValue
            // 
            resources.ApplyResources(this.labelSubscriptionsValue, "labelSubscriptionsValue");
            this.labelSubscriptionsValue.Name = "labelSubscriptionsValue";
            // 
            // buttonActivation
            // 
            resources.ApplyResources(this.buttonActivation, "buttonActivation");
            this.buttonActivation.Name = "buttonActivation";
            this.buttonActivation.Click += new System.EventHandler(this.buttonActivation_Click);
            // 
            // header1
            // 
            resources.ApplyResources(this.header1, "header1");
            this.header1.CausesValidation = false;
            this.header1.Name = "header1";
            // 
            // controlWaiting1
            // 
            this.controlWaiting1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.controlWaiting1, "controlWaiting1");
            this.controlWaiting1.Name = "controlWaiting1";
            this.controlWaiting1.ShowInAutomationContentView = false;
            this.controlWaiting1.TabStop = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // buttonGetLicense
            // 
            resources.ApplyResources(this.buttonGetLicense, "buttonGetLicense");
            this.buttonGetLicense.Name = "buttonGetLicense";
            this.buttonGetLicense.Click += new System.EventHandler(this.buttonGetLicense_Click);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonActivation, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.controlWaiting1, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.PanelGetALicense, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonClose, 3, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // PanelGetALicense
            // 
            this.PanelGetALicense.Controls.Add(this.buttonGetLicense);
            resources.ApplyResources(this.PanelGetALicense, "PanelGetALicense");
            this.PanelGetALicense.Name = "PanelGetALicense";
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            // 
            // formLicense
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.header1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formLicense";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.PanelGetALicense.ResumeLayout(false);
            this.PanelGetALicense.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
