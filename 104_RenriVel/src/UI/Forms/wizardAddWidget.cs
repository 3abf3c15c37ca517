/*
 * A two-page wizard dialog that gathers a widget's type, name and URL, either for a new widget or
 * for changing an existing one. The first page picks RSS or Web from a list box, and each change
 * of selection rewrites the type description and the URL prompt shown on the second page. The edit
 * constructor fills the fields and sets a flag, which wizard_Load reads to jump straight to the
 * details page. Finishing is cancelled unless the URL text parses as a Uri, and the caller then
 * reads the results back through URL, WidgetName and WidgetType.
 */
using RenriVel.Common.UI;
using RenriVel.Resources.UI;
using RenriVel.Storage.Widget;
using System;
using System.ComponentModel;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public class wizardAddWidget : BorderlessBaseForm
    {
        #region Variables
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        RenriVel.UI.Wizard.Wizard wizard;
        RenriVel.UI.Wizard.WizardPage wizardPageDetails;
        RenriVel.UI.Wizard.WizardPage wizardPageType;
        RenriVel.Common.UI.Controls.LabelEx label_2_URL;
        RenriVel.Common.UI.Controls.LabelEx label_1_Description;
        RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_1_Description;
        RenriVel.Common.UI.Controls.LabelEx label_1_SelectWidgetType;
        System.Windows.Forms.ListBox list_1_WidgetType;
        RenriVel.Common.UI.Controls.LabelEx label_2_NameOfWidget;
        RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_2_WidgetName;
        RenriVel.Common.UI.Controls.LabelEx label_2_NewWidgetName;
        RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_2_URL;
        RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
        /// <summary>
        /// Set only by the three-argument constructor; wizard_Load reads it to choose between the
        /// new-widget and the edit layout.
        /// </summary>
        private bool changingExistingWidget = false;
        #endregion

        #region Constructors

        public wizardAddWidget()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public wizardAddWidget(string widgetName, string url, WidgetType type)
        {
            // Must run first, because the text boxes and list box assigned below are created
            // inside it.
            InitializeComponent();

            this.changingExistingWidget = true;

            text_2_WidgetName.Text = widgetName;
            text_2_URL.Text = url;
            // Maps on the enum's numeric value: 0 selects the first entry and any other value the
            // second. The change fires listBoxWidgetType_SelectedIndexChanged, which fills the
            // description and the URL prompt.
            list_1_WidgetType.SelectedIndex = ((int)type == 0) ? 0 : 1;
        }
        #endregion

        #region Properties

        public string URL
        {
            get
            {
                return text_2_URL.Text;
            }
        }

        public string WidgetName
        {
            get
            {
                return text_2_WidgetName.Text;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WidgetType WidgetType
        {
            get
            {
                // Index 0 gives RSS and index 1 gives Web, while no selection (-1) or any other
                // index falls through to Web.
                switch (list_1_WidgetType.SelectedIndex)
                {
                    case 0:
                        return WidgetType.RSS;
                    case 1:
                        return WidgetType.Web;
                }

                return WidgetType.Web;
            }

            set
            {
                // Values other than RSS and Web leave the current selection unchanged.
                if (value == WidgetType.RSS)
                    list_1_WidgetType.SelectedIndex = 0;
                else if (value == WidgetType.Web)
                    list_1_WidgetType.SelectedIndex = 1;
            }
        }
        #endregion

        #region Events

        #region wizard_CloseFromFinish

        /// <summary>
        /// Only tests whether the URL text can be parsed, and the Uri is then discarded. A bare
        /// word with no scheme throws, so the error box is shown and e.Cancel keeps the wizard open
        /// for correction.
        /// </summary>
        private void wizard_CloseFromFinish(object sender, CancelEventArgs e)
        {
            try
            {
                Uri rssUrl = new Uri(text_2_URL.Text);
            }
            catch
            {
                MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseEnterValidURL, RenriVel.Resources.UI.Forms.ErrorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        #endregion

        #region listBoxWidgetType_SelectedIndexChanged

        private void listBoxWidgetType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indices other than 0 and 1, including -1 when nothing is selected, leave both texts
            // as they were.
            switch (list_1_WidgetType.SelectedIndex)
            {
                case 0:
                    text_1_Description.Text = RenriVel.Resources.UI.Forms.RSSWidgetDescription;
                    label_2_URL.Text = RenriVel.Resources.UI.Forms.PleaseEnterURLofRSSFeed;
                    break;

                case 1:
                    text_1_Description.Text = RenriVel.Resources.UI.Forms.WebWidgetDescription;
                    label_2_URL.Text = RenriVel.Resources.UI.Forms.PleaseEnterWebURL;
                    break;
            }
        }
        #endregion

        #region wizard_Load

        private void wizard_Load(object sender, EventArgs e)
        {
            if (this.changingExistingWidget == false)
            {
                // For a new widget, the first type is selected only when nothing is selected yet,
                // so a type already set through the WidgetType setter is kept.
                if (list_1_WidgetType.SelectedIndex == -1)
                    list_1_WidgetType.SelectedIndex = 0;
                return;
            }

            // In edit mode the type page is skipped and Back is disabled, so the type set by the
            // constructor cannot be changed here; the labels and title switch to edit wording.
            this.wizard.ActivatePage(this.wizardPageDetails, true);
            this.wizard.BackEnabled = false;

            label_2_NewWidgetName.Visible = true;
            label_2_NameOfWidget.Visible = false;

            this.Text = RenriVel.Resources.UI.Forms.ModifyWidget;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer components are disposed only on explicit disposal, but base.Dispose
            // runs in both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wizardAddWidget));
            this.wizard = new RenriVel.UI.Wizard.Wizard();
            this.wizardPageDetails = new RenriVel.UI.Wizard.WizardPage();
            this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_2_NewWidgetName = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_2_URL = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.label_2_URL = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_2_WidgetName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.label_2_NameOfWidget = new RenriVel.Common.UI.Controls.LabelEx();
            this.wizardPageType = new RenriVel.UI.Wizard.WizardPage();
            this.label_1_Description = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_1_Description = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.label_1_SelectWidgetType = new RenriVel.Common.UI.Controls.LabelEx();
            this.list_1_WidgetType = new System.Windows.Forms.ListBox();
            this.wizard.SuspendLayout();
            this.wizardPageDetails.SuspendLayout();
            this.tableLayoutPanelEx1.SuspendLayout();
            this.wizardPageType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // wizard
            // 
            this.wizard.Controls.Add(this.wizardPageDetails);
            this.wizard.Controls.Add(this.wizardPageType);
            resources.ApplyResources(this.wizard, "wizard");
            this.wizard.Name = "wizard";
            this.wizard.Pages.AddRange(new RenriVel.UI.Wizard.WizardPage[] {
            this.wizardPageType,
            this.wizardPageDetails});
            this.wizard.CloseFromFinish += new System.ComponentModel.CancelEventHandler(this.wizard_CloseFromFinish);
            this.wizard.Load += new System.EventHandler(this.wizard_Load);
            // 
            // wizardPageDetails
            // 
            this.wizardPageDetails.Controls.Add(this.tableLayoutPanelEx1);
            resources.ApplyResources(this.wizardPageDetails, "wizardPageDetails");
            this.wizardPageDetails.Name = "wizardPageDetails";
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
            this.tableLayoutPanelEx1.Controls.Add(this.label_2_NewWidgetName, 0, 0);
            this.tableLayoutPanelEx1.Controls.Add(this.label_2_NameOfWidget, 0, 1);
            this.tableLayoutPanelEx1.Controls.Add(this.text_2_WidgetName, 0, 2);
            this.tableLayoutPanelEx1.Controls.Add(this.label_2_URL, 0, 3);
            this.tableLayoutPanelEx1.Controls.Add(this.text_2_URL, 0, 4);
            this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            // 
            // label_2_NewWidgetName
            // 
            resources.ApplyResources(this.label_2_NewWidgetName, "label_2_NewWidgetName");
            this.label_2_NewWidgetName.Name = "label_2_NewWidgetName";
            // 
            // text_2_URL
            // 
            resources.ApplyResources(this.text_2_URL, "text_2_URL");
            this.text_2_URL.Name = "text_2_URL";
            // 
            // label_2_URL
            // 
            resources.ApplyResources(this.label_2_URL, "label_2_URL");
            this.label_2_URL.Name = "label_2_URL";
            // 
            // text_2_WidgetName
            // 
            resources.ApplyResources(this.text_2_WidgetName, "text_2_WidgetName");
            this.text_2_WidgetName.Name = "text_2_WidgetName";
            // 
            // label_2_NameOfWidget
            // 
            resources.ApplyResources(this.label_2_NameOfWidget, "label_2_NameOfWidget");
            this.label_2_NameOfWidget.Name = "label_2_NameOfWidget";
            // 
            // wizardPageType
            // 
            this.wizardPageType.Controls.Add(this.label_1_Description);
            this.wizardPageType.Controls.Add(this.text_1_Description);
            this.wizardPageType.Controls.Add(this.label_1_SelectWidgetType);
            this.wizardPageType.Controls.Add(this.list_1_WidgetType);
            resources.ApplyResources(this.wizardPageType, "wizardPageType");
            this.wizardPageType.Name = "wizardPageType";
            // 
            // label_1_Description
            // 
            resources.ApplyResources(this.label_1_Description, "label_1_Description");
            this.label_1_Description.Name = "label_1_Description";
            // 
            // text_1_Description
            // 
            resources.ApplyResources(this.text_1_Description, "text_1_Description");
            this.text_1_Description.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.text_1_Description.Multiline = true;
            this.text_1_Description.Name = "text_1_Description";
            this.text_1_Description.ReadOnly = true;
            // 
            // label_1_SelectWidgetType
            // 
            resources.ApplyResources(this.label_1_SelectWidgetType, "label_1_SelectWidgetType");
            this.label_1_SelectWidgetType.Name = "label_1_SelectWidgetType";
            // 
            // listBoxWidgetType
            // 
            this.list_1_WidgetType.FormattingEnabled = true;
            this.list_1_WidgetType.Items.AddRange(new object[] {
            resources.GetString("list_1_WidgetType.Items"),
            resources.GetString("list_1_WidgetType.Items1")});
            resources.ApplyResources(this.list_1_WidgetType, "list_1_WidgetType");
            this.list_1_WidgetType.Name = "list_1_WidgetType";
            this.list_1_WidgetType.SelectedIndexChanged += new System.EventHandler(this.listBoxWidgetType_SelectedIndexChanged);
            // 
            // wizardAddWidget
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.wizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "wizardAddWidget";
            this.ShowInTaskbar = false;
            this.wizard.ResumeLayout(false);
            this.wizard.PerformLayout();
            this.wizardPageDetails.ResumeLayout(false);
            this.tableLayoutPanelEx1.ResumeLayout(false);
            this.tableLayoutPanelEx1.PerformLayout();
            this.wizardPageType.ResumeLayout(false);
            this.wizardPageType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
