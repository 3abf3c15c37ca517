using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
    partial class FormIMProfile
    {
        TableLayoutPanelEx tableLayoutPanel_General;
        LabelEx label_General_Name;
        LabelEx label_General_Nick;
        ControlTextBox text_General_Name;
        ControlTextBox text_General_Nick;
        System.Windows.Forms.PictureBox pictureBox_General_Image;
        ControlButton buttonClose;
        OkSaveCancelFlowLayoutPanel flowLayoutPanelButtons;
        ControlButton buttonRefresh;
        ControlButton buttonPublish;
        ControlTextBox text_General_Email;
        ControlTextBox text_General_Web;
        LabelEx label_General_Web;
        ControlTextBox text_General_Telephone;
        LabelEx label_General_Telephone;
        ControlTextBox text_General_Birthday;
        LabelEx label_General_Birthday;
        LabelEx label_General_Email;
        TableLayoutPanelEx tableLayoutPanel_Work;
        ControlTextBox text_Work_Role;
        LabelEx label_Work_Role;
        ControlTextBox text_Work_Department;
        LabelEx label_Work_Department;
        LabelEx label_Work_Company;
        ControlTextBox text_Work_Company;
        ControlTextBox text_AboutMe_Text;
        TableLayoutPanelEx tableLayoutPanel_Location;
        ControlTextBox text_Location_ZIP;
        LabelEx label_Location_ZipCode;
        ControlTextBox text_Location_State;
        LabelEx label_Location_State;
        ControlTextBox text_Location_City;
        LabelEx label_Location_City;
        LabelEx label_Location_Street;
        ControlTextBox text_Location_Street;
        LabelEx label_Location_Country;
        ControlTextBox text_Location_Country;
        ControlTextBox text_General_JID;
        LabelEx label_General_JID;
        ControlTextBox text_Work_Job;
        LabelEx label_Work_Job;
        ControlPanelTabSwitcher tabSwitcher;
        SwitchPanel tabGeneral;
        SwitchPanel tabWork;
        SwitchPanel tabLocation;
        SwitchPanel tabAboutMe;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.IContainer components = null;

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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FormIMProfile));
            this.tableLayoutPanel_General = new TableLayoutPanelEx();
            this.label_General_Name = new LabelEx();
            this.text_General_Name = new ControlTextBox();
            this.label_General_Nick = new LabelEx();
            this.text_General_Nick = new ControlTextBox();
            this.pictureBox_General_Image = new System.Windows.Forms.PictureBox();
            this.label_General_Birthday = new LabelEx();
            this.text_General_Birthday = new ControlTextBox();
            this.label_General_Telephone = new LabelEx();
            this.text_General_Telephone = new ControlTextBox();
            this.label_General_Web = new LabelEx();
            this.text_General_Web = new ControlTextBox();
            this.label_General_Email = new LabelEx();
            this.text_General_Email = new ControlTextBox();
            this.label_General_JID = new LabelEx();
            this.text_General_JID = new ControlTextBox();
            this.tableLayoutPanel_Work = new TableLayoutPanelEx();
            this.label_Work_Company = new LabelEx();
            this.text_Work_Company = new ControlTextBox();
            this.label_Work_Department = new LabelEx();
            this.text_Work_Department = new ControlTextBox();
            this.label_Work_Job = new LabelEx();
            this.text_Work_Job = new ControlTextBox();
            this.label_Work_Role = new LabelEx();
            this.text_Work_Role = new ControlTextBox();
            this.tableLayoutPanel_Location = new TableLayoutPanelEx();
            this.label_Location_Street = new LabelEx();
            this.text_Location_Street = new ControlTextBox();
            this.label_Location_City = new LabelEx();
            this.text_Location_City = new ControlTextBox();
            this.label_Location_State = new LabelEx();
            this.text_Location_State = new ControlTextBox();
            this.label_Location_ZipCode = new LabelEx();
            this.text_Location_ZIP = new ControlTextBox();
            this.label_Location_Country = new LabelEx();
            this.text_Location_Country = new ControlTextBox();
            this.text_AboutMe_Text = new ControlTextBox();
            this.buttonClose = new ControlButton();
            this.flowLayoutPanelButtons = new OkSaveCancelFlowLayoutPanel();
            this.buttonRefresh = new ControlButton();
            this.buttonPublish = new ControlButton();
            this.tabSwitcher = new ControlPanelTabSwitcher();
            this.tabGeneral = new SwitchPanel();
            this.tabAboutMe = new SwitchPanel();
            this.tabLocation = new SwitchPanel();
            this.tabWork = new SwitchPanel();
            this.tableLayoutPanel_General.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_General_Image)).BeginInit();
            this.tableLayoutPanel_Work.SuspendLayout();
            this.tableLayoutPanel_Location.SuspendLayout();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.tabSwitcher.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabAboutMe.SuspendLayout();
            this.tabLocation.SuspendLayout();
            this.tabWork.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_General
            // 
            resources.ApplyResources(this.tableLayoutPanel_General, "tableLayoutPanel_General");
            this.tableLayoutPanel_General.Controls.Add(this.label_General_Name, 0, 0);
            this.tableLayoutPanel_General.Controls.Add(this.text_General_Name, 1, 0);
            this.tableLayoutPanel_General.Controls.Add(this.label_General_Nick, 0, 1);
            this.tableLayoutPanel_General.Controls.Add(this.text_General_Nick, 1, 1);
            this.tableLayoutPanel_General.Controls.Add(this.pictureBox_General_Image, 2, 1);
            this.tableLayoutPanel_General.Controls.Add(this.label_General_Birthday, 0, 2);
            this.tableLayoutPanel_General.Controls.Add(this.text_General_Birthday, 1, 2);
            this.tableLayoutPanel_General.Controls.Add(this.label_General_Telephone, 0, 3);
            this.tableLayoutPanel_General.Controls.Add(this.text_General_Telephone, 1, 3);
            this.tableLayoutPanel_General.Controls.Add(this.label_General_Web, 0, 4);
            this.tableLayoutPanel_General.Controls.Add(this.text_General_Web, 1, 4);
            this.tableLayoutPanel_General.Controls.Add(this.label_General_Email, 0, 5);
            this.tableLayoutPanel_General.Controls.Add(this.text_General_Email, 1, 5);
            this.tableLayoutPanel_General.Controls.Add(this.label_General_JID, 0, 7);
            this.tableLayoutPanel_General.Controls.Add(this.text_General_JID, 1, 7);
            this.tableLayoutPanel_General.Name = "tableLayoutPanel_General";
            // 
            // label_General_Name
            // 
            resources.ApplyResources(this.label_General_Name, "label_General_Name");
            this.label_General_Name.Name = "label_General_Name";
            // 
            // text_General_Name
            // 
            this.tableLayoutPanel_General.SetColumnSpan(this.text_General_Name, 2);
            resources.ApplyResources(this.text_General_Name, "text_General_Name");
            this.text_General_Name.Name = "text_General_Name";
            // 
            // label_General_Nick
            // 
            resources.ApplyResources(this.label_General_Nick, "label_General_Nick");
            this.label_General_Nick.Name = "label_General_Nick";
            // 
            // text_General_Nick
            // 
            resources.ApplyResources(this.text_General_Nick, "text_General_Nick");
            this.text_General_Nick.Name = "text_General_Nick";
            // 
            // pictureBox_General_Image
            // 
            this.pictureBox_General_Image.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBox_General_Image, "pictureBox_General_Image");
            this.pictureBox_General_Image.Name = "pictureBox_General_Image";
            this.tableLayoutPanel_General.SetRowSpan(this.pictureBox_General_Image, 5);
            this.pictureBox_General_Image.TabStop = false;
            this.pictureBox_General_Image.Click +=
                new System.EventHandler(this.pictureBox_General_Image_Click);
            // 
            // label_General_Birthday
            // 
            resources.ApplyResources(this.label_General_Birthday, "label_General_Birthday");
            this.label_General_Birthday.Name = "label_General_Birthday";
            // 
            // text_General_Birthday
            // 
            resources.ApplyResources(this.text_General_Birthday, "text_General_Birthday");
            this.text_General_Birthday.Name = "text_General_Birthday";
            // 
            // label_General_Telephone
            // 
            resources.ApplyResources(this.label_General_Telephone, "label_General_Telephone");
            this.label_General_Telephone.Name = "label_General_Telephone";
            // 
            // text_General_Telephone
            // 
            resources.ApplyResources(this.text_General_Telephone, "text_General_Telephone");
            this.text_General_Telephone.Name = "text_General_Telephone";
            // 
            // label_General_Web
            // 
            resources.ApplyResources(this.label_General_Web, "label_General_Web");
            this.label_General_Web.Name = "label_General_Web";
            // 
            // text_General_Web
            // 
            resources.ApplyResources(this.text_General_Web, "text_General_Web");
            this.text_General_Web.Name = "text_General_Web";
            // 
            // label_General_Email
            // 
            resources.ApplyResources(this.label_General_Email, "label_General_Email");
            this.label_General_Email.Name = "label_General_Email";
            // 
            // text_General_Email
            // 
            resources.ApplyResources(this.text_General_Email, "text_General_Email");
            this.text_General_Email.Name = "text_General_Email";
            // 
            // label_General_JID
            // 
            resources.ApplyResources(this.label_General_JID, "label_General_JID");
            this.label_General_JID.Name = "label_General_JID";
            // 
            // text_General_JID
            // 
            this.tableLayoutPanel_General.SetColumnSpan(this.text_General_JID, 2);
            resources.ApplyResources(this.text_General_JID, "text_General_JID");
            this.text_General_JID.Name = "text_General_JID";
            this.text_General_JID.ReadOnly = true;
            // 
            // tableLayoutPanel_Work
            // 
            resources.ApplyResources(this.tableLayoutPanel_Work, "tableLayoutPanel_Work");
            this.tableLayoutPanel_Work.Controls.Add(this.label_Work_Company, 0, 0);
            this.tableLayoutPanel_Work.Controls.Add(this.text_Work_Company, 1, 0);
            this.tableLayoutPanel_Work.Controls.Add(this.label_Work_Department, 0, 1);
            this.tableLayoutPanel_Work.Controls.Add(this.text_Work_Department, 1, 1);
            this.tableLayoutPanel_Work.Controls.Add(this.label_Work_Job, 0, 2);
            this.tableLayoutPanel_Work.Controls.Add(this.text_Work_Job, 1, 2);
            this.tableLayoutPanel_Work.Controls.Add(this.label_Work_Role, 0, 3);
            this.tableLayoutPanel_Work.Controls.Add(this.text_Work_Role, 1, 3);
            this.tableLayoutPanel_Work.Name = "tableLayoutPanel_Work";
            // 
            // label_Work_Company
            // 
            resources.ApplyResources(this.label_Work_Company, "label_Work_Company");
            this.label_Work_Company.Name = "label_Work_Company";
            // 
            // text_Work_Company
            // 
            resources.ApplyResources(this.text_Work_Company, "text_Work_Company");
            this.text_Work_Company.Name = "text_Work_Company";
            // 
            // label_Work_Department
            // 
            resources.ApplyResources(this.label_Work_Department, "label_Work_Department");
            this.label_Work_Department.Name = "label_Work_Department";
            // 
            // text_Work_Department
            // 
            resources.ApplyResources(this.text_Work_Department, "text_Work_Department");
            this.text_Work_Department.Name = "text_Work_Department";
            // 
            // label_Work_Job
            // 
            resources.ApplyResources(this.label_Work_Job, "label_Work_Job");
            this.label_Work_Job.Name = "label_Work_Job";
            // 
            // text_Work_Job
            // 
            resources.ApplyResources(this.text_Work_Job, "text_Work_Job");
            this.text_Work_Job.Name = "text_Work_Job";
            // 
            // label_Work_Role
            // 
            resources.ApplyResources(this.label_Work_Role, "label_Work_Role");
            this.label_Work_Role.Name = "label_Work_Role";
            // 
            // text_Work_Role
            // 
            resources.ApplyResources(this.text_Work_Role, "text_Work_Role");
            this.text_Work_Role.Name = "text_Work_Role";
            // 
            // tableLayoutPanel_Location
            // 
            resources.ApplyResources(this.tableLayoutPanel_Location, "tableLayoutPanel_Location");
            this.tableLayoutPanel_Location.Controls.Add(this.label_Location_Street, 0, 0);
            this.tableLayoutPanel_Location.Controls.Add(this.text_Location_Street, 1, 0);
            this.tableLayoutPanel_Location.Controls.Add(this.label_Location_City, 0, 1);
            this.tableLayoutPanel_Location.Controls.Add(this.text_Location_City, 1, 1);
            this.tableLayoutPanel_Location.Controls.Add(this.label_Location_State, 0, 2);
            this.tableLayoutPanel_Location.Controls.Add(this.text_Location_State, 1, 2);
            this.tableLayoutPanel_Location.Controls.Add(this.label_Location_ZipCode, 0, 3);
            this.tableLayoutPanel_Location.Controls.Add(this.text_Location_ZIP, 1, 3);
            this.tableLayoutPanel_Location.Controls.Add(this.label_Location_Country, 0, 4);
            this.tableLayoutPanel_Location.Controls.Add(this.text_Location_Country, 1, 4);
            this.tableLayoutPanel_Location.Name = "tableLayoutPanel_Location";
            // 
            // label_Location_Street
            // 
            resources.ApplyResources(this.label_Location_Street, "label_Location_Street");
            this.label_Location_Street.Name = "label_Location_Street";
            // 
            // text_Location_Street
            // 
            resources.ApplyResources(this.text_Location_Street, "text_Location_Street");
            this.text_Location_Street.Name = "text_Location_Street";
            // 
            // label_Location_City
            // 
            resources.ApplyResources(this.label_Location_City, "label_Location_City");
            this.label_Location_City.Name = "label_Location_City";
            // 
            // text_Location_City
            // 
            resources.ApplyResources(this.text_Location_City, "text_Location_City");
            this.text_Location_City.Name = "text_Location_City";
            // 
            // label_Location_State
            // 
            resources.ApplyResources(this.label_Location_State, "label_Location_State");
            this.label_Location_State.Name = "label_Location_State";
            // 
            // text_Location_State
            // 
            resources.ApplyResources(this.text_Location_State, "text_Location_State");
            this.text_Location_State.Name = "text_Location_State";
            // 
            // label_Location_ZipCode
            // 
            resources.ApplyResources(this.label_Location_ZipCode, "label_Location_ZipCode");
            this.label_Location_ZipCode.Name = "label_Location_ZipCode";
            // 
            // text_Location_ZIP
            // 
            resources.ApplyResources(this.text_Location_ZIP, "text_Location_ZIP");
            this.text_Location_ZIP.Name = "text_Location_ZIP";
            // 
            // label_Location_Country
            // 
            resources.ApplyResources(this.label_Location_Country, "label_Location_Country");
            this.label_Location_Country.Name = "label_Location_Country";
            // 
            // text_Location_Country
            // 
            resources.ApplyResources(this.text_Location_Country, "text_Location_Country");
            this.text_Location_Country.Name = "text_Location_Country";
            // 
            // text_AboutMe_Text
            // 
            resources.ApplyResources(this.text_AboutMe_Text, "text_AboutMe_Text");
            this.text_AboutMe_Text.Multiline = true;
            this.text_AboutMe_Text.Name = "text_AboutMe_Text";
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // flowLayoutPanelButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
            this.flowLayoutPanelButtons.Controls.Add(this.buttonClose);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonRefresh);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonPublish);
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonPublish
            // 
            resources.ApplyResources(this.buttonPublish, "buttonPublish");
            this.buttonPublish.Name = "buttonPublish";
            this.buttonPublish.Click += new System.EventHandler(this.buttonPublish_Click);
            // 
            // tabSwitcher
            // 
            this.tabSwitcher.Controls.Add(this.tabGeneral);
            this.tabSwitcher.Controls.Add(this.tabAboutMe);
            this.tabSwitcher.Controls.Add(this.tabLocation);
            this.tabSwitcher.Controls.Add(this.tabWork);
            resources.ApplyResources(this.tabSwitcher, "tabSwitcher");
            this.tabSwitcher.Name = "tabSwitcher";
            this.tabSwitcher.TabDisplayStyle = TabDisplayStyle.Text;
            this.tabSwitcher.TabSize = new System.Drawing.Size(0, 0);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.tableLayoutPanel_General);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            // 
            // tabAboutMe
            // 
            this.tabAboutMe.Controls.Add(this.text_AboutMe_Text);
            resources.ApplyResources(this.tabAboutMe, "tabAboutMe");
            this.tabAboutMe.Name = "tabAboutMe";
            // 
            // tabLocation
            // 
            this.tabLocation.Controls.Add(this.tableLayoutPanel_Location);
            resources.ApplyResources(this.tabLocation, "tabLocation");
            this.tabLocation.Name = "tabLocation";
            // 
            // tabWork
            // 
            this.tabWork.Controls.Add(this.tableLayoutPanel_Work);
            resources.ApplyResources(this.tabWork, "tabWork");
            this.tabWork.Name = "tabWork";
            // 
            // FormIMProfile
            // 
            this.AcceptButton = this.buttonPublish;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.tabSwitcher);
            this.Controls.Add(this.flowLayoutPanelButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormIMProfile";
            this.tableLayoutPanel_General.ResumeLayout(false);
            this.tableLayoutPanel_General.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_General_Image)).EndInit();
            this.tableLayoutPanel_Work.ResumeLayout(false);
            this.tableLayoutPanel_Work.PerformLayout();
            this.tableLayoutPanel_Location.ResumeLayout(false);
            this.tableLayoutPanel_Location.PerformLayout();
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.PerformLayout();
            this.tabSwitcher.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabAboutMe.ResumeLayout(false);
            this.tabAboutMe.PerformLayout();
            this.tabLocation.ResumeLayout(false);
            this.tabLocation.PerformLayout();
            this.tabWork.ResumeLayout(false);
            this.tabWork.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
