using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.TextBoxEx;
using RenriVel.Protocols.CalDav.Resources;

namespace RenriVel.Protocols.CalDav
{
    partial class OptionsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsControl));
            this.group_Delegation = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel4 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.button_DelegationShow = new RenriVel.Common.UI.Controls.ButtonEx();
            this.label_AccountsICanAccess = new System.Windows.Forms.Label();
            this.label_ChangeDelegation = new System.Windows.Forms.Label();
            this.button_DelegationEdit = new RenriVel.Common.UI.Controls.ButtonEx();
            this.group_Folders = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.text_DefaultContacts = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.label_Contact = new System.Windows.Forms.Label();
            this.text_DefaultCalendar = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.label_Calendar = new System.Windows.Forms.Label();
            this.button_SelectCalendar = new RenriVel.Common.UI.Controls.ButtonEx();
            this.label_Task = new System.Windows.Forms.Label();
            this.button_SelectTasks = new RenriVel.Common.UI.Controls.ButtonEx();
            this.button_SelectContacts = new RenriVel.Common.UI.Controls.ButtonEx();
            this.text_DefaultTasks = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.group_Server_Authentication = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_LoginName = new System.Windows.Forms.Label();
            this.label_Password = new System.Windows.Forms.Label();
            this.text_Password = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.text_LoginName = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.flowLayoutPanel1 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.radio_Anonymous = new RenriVel.Common.UI.Controls.RadioButtonEx();
            this.radio_UseIdentityCredentials = new RenriVel.Common.UI.Controls.RadioButtonEx();
            this.radio_UseAccountCredentials = new RenriVel.Common.UI.Controls.RadioButtonEx();
            this.group_Server_CalDAVLocation = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.text_Location = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.label_Url = new System.Windows.Forms.Label();
            this.group_Delegation.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.group_Folders.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.group_Server_Authentication.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.group_Server_CalDAVLocation.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_Delegation
            // 
            resources.ApplyResources(this.group_Delegation, "group_Delegation");
            this.group_Delegation.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
            this.group_Delegation.Controls.Add(this.tableLayoutPanel4);
            this.group_Delegation.Name = "group_Delegation";
            this.group_Delegation.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.button_DelegationShow, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.label_AccountsICanAccess, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.label_ChangeDelegation, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.button_DelegationEdit, 1, 1);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // button_DelegationShow
            // 
            resources.ApplyResources(this.button_DelegationShow, "button_DelegationShow");
            this.button_DelegationShow.Name = "button_DelegationShow";
            this.button_DelegationShow.UseVisualStyleBackColor = true;
            this.button_DelegationShow.Click += new System.EventHandler(this.buttonDelegationShow_Click);
            // 
            // label_AccountsICanAccess
            // 
            resources.ApplyResources(this.label_AccountsICanAccess, "label_AccountsICanAccess");
            this.label_AccountsICanAccess.Name = "label_AccountsICanAccess";
            // 
            // label_ChangeDelegation
            // 
            resources.ApplyResources(this.label_ChangeDelegation, "label_ChangeDelegation");
            this.label_ChangeDelegation.Name = "label_ChangeDelegation";
            // 
            // button_DelegationEdit
            // 
            resources.ApplyResources(this.button_DelegationEdit, "button_DelegationEdit");
            this.button_DelegationEdit.Name = "button_DelegationEdit";
            this.button_DelegationEdit.UseVisualStyleBackColor = true;
            // 
            // group_Folders
            // 
            resources.ApplyResources(this.group_Folders, "group_Folders");
            this.group_Folders.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
            this.group_Folders.Controls.Add(this.tableLayoutPanel3);
            this.group_Folders.Name = "group_Folders";
            this.group_Folders.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.text_DefaultContacts, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.label_Contact, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.text_DefaultCalendar, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.label_Calendar, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.button_SelectCalendar, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.label_Task, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.button_SelectTasks, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.button_SelectContacts, 2, 2);
            this.tableLayoutPanel3.Controls.Add(this.text_DefaultTasks, 1, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // text_DefaultContacts
            // 
            resources.ApplyResources(this.text_DefaultContacts, "text_DefaultContacts");
            this.text_DefaultContacts.Name = "text_DefaultContacts";
            this.text_DefaultContacts.ReadOnly = true;
            // 
            // label_Contact
            // 
            resources.ApplyResources(this.label_Contact, "label_Contact");
            this.label_Contact.Name = "label_Contact";
            // 
            // text_DefaultCalendar
            // 
            resources.ApplyResources(this.text_DefaultCalendar, "text_DefaultCalendar");
            this.text_DefaultCalendar.Name = "text_DefaultCalendar";
            this.text_DefaultCalendar.ReadOnly = true;
            // 
            // label_Calendar
            // 
            resources.ApplyResources(this.label_Calendar, "label_Calendar");
            this.label_Calendar.Name = "label_Calendar";
            // 
            // button_SelectCalendar
            // 
            resources.ApplyResources(this.button_SelectCalendar, "button_SelectCalendar");
            this.button_SelectCalendar.Name = "button_SelectCalendar";
            this.button_SelectCalendar.Click += new System.EventHandler(this.button_SelectCalendar_Click);
            // 
            // label_Task
            // 
            resources.ApplyResources(this.label_Task, "label_Task");
            this.label_Task.Name = "label_Task";
            // 
            // button_SelectTasks
            // 
            resources.ApplyResources(this.button_SelectTasks, "button_SelectTasks");
            this.button_SelectTasks.Name = "button_SelectTasks";
            this.button_SelectTasks.Click += new System.EventHandler(this.button_SelectTask_Click);
            // 
            // button_SelectContacts
            // 
            resources.ApplyResources(this.button_SelectContacts, "button_SelectContacts");
            this.button_SelectContacts.Name = "button_SelectContacts";
            this.button_SelectContacts.Click += new System.EventHandler(this.button_SelectContact_Click);
            // 
            // text_DefaultTasks
            // 
            resources.ApplyResources(this.text_DefaultTasks, "text_DefaultTasks");
            this.text_DefaultTasks.Name = "text_DefaultTasks";
            this.text_DefaultTasks.ReadOnly = true;
            // 
            // group_Server_Authentication
            // 
            resources.ApplyResources(this.group_Server_Authentication, "group_Server_Authentication");
            this.group_Server_Authentication.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
            this.group_Server_Authentication.Controls.Add(this.tableLayoutPanel2);
            this.group_Server_Authentication.Controls.Add(this.flowLayoutPanel1);
            this.group_Server_Authentication.Name = "group_Server_Authentication";
            this.group_Server_Authentication.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label_LoginName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label_Password, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_Password, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_LoginName, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label_LoginName
            // 
            resources.ApplyResources(this.label_LoginName, "label_LoginName");
            this.label_LoginName.Name = "label_LoginName";
            // 
            // label_Password
            // 
            resources.ApplyResources(this.label_Password, "label_Password");
            this.label_Password.Name = "label_Password";
            // 
            // text_Password
            // 
            resources.ApplyResources(this.text_Password, "text_Password");
            this.text_Password.Name = "text_Password";
            // 
            // text_LoginName
            // 
            resources.ApplyResources(this.text_LoginName, "text_LoginName");
            this.text_LoginName.Name = "text_LoginName";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.radio_Anonymous);
            this.flowLayoutPanel1.Controls.Add(this.radio_UseIdentityCredentials);
            this.flowLayoutPanel1.Controls.Add(this.radio_UseAccountCredentials);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // radio_Anonymous
            // 
            resources.ApplyResources(this.radio_Anonymous, "radio_Anonymous");
            this.flowLayoutPanel1.SetFlowBreak(this.radio_Anonymous, true);
            this.radio_Anonymous.Name = "radio_Anonymous";
            this.radio_Anonymous.TabStop = true;
            this.radio_Anonymous.UseVisualStyleBackColor = true;
            this.radio_Anonymous.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
            // 
            // radio_UseIdentityCredentials
            // 
            resources.ApplyResources(this.radio_UseIdentityCredentials, "radio_UseIdentityCredentials");
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseIdentityCredentials, true);
            this.radio_UseIdentityCredentials.Name = "radio_UseIdentityCredentials";
            this.radio_UseIdentityCredentials.TabStop = true;
            this.radio_UseIdentityCredentials.UseVisualStyleBackColor = true;
            this.radio_UseIdentityCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
            // 
            // radio_UseAccountCredentials
            // 
            resources.ApplyResources(this.radio_UseAccountCredentials, "radio_UseAccountCredentials");
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseAccountCredentials, true);
            this.radio_UseAccountCredentials.Name = "radio_UseAccountCredentials";
            this.radio_UseAccountCredentials.TabStop = true;
            this.radio_UseAccountCredentials.UseVisualStyleBackColor = true;
            this.radio_UseAccountCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
            // 
            // group_Server_CalDAVLocation
            // 
            resources.ApplyResources(this.group_Server_CalDAVLocation, "group_Server_CalDAVLocation");
            this.group_Server_CalDAVLocation.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
            this.group_Server_CalDAVLocation.Controls.Add(this.tableLayoutPanel1);
            this.group_Server_CalDAVLocation.Name = "group_Server_CalDAVLocation";
            this.group_Server_CalDAVLocation.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.text_Location, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_Url, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // text_Location
            // 
            resources.ApplyResources(this.text_Location, "text_Location");
            this.text_Location.Name = "text_Location";
            // 
            // label_Url
            // 
            resources.ApplyResources(this.label_Url, "label_Url");
            this.label_Url.Name = "label_Url";
            // 
            // OptionsControl
            // 
            this.Controls.Add(this.group_Delegation);
            this.Controls.Add(this.group_Folders);
            this.Controls.Add(this.group_Server_Authentication);
            this.Controls.Add(this.group_Server_CalDAVLocation);
            this.Name = "OptionsControl";
            resources.ApplyResources(this, "$this");
            this.group_Delegation.ResumeLayout(false);
            this.group_Delegation.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.group_Folders.ResumeLayout(false);
            this.group_Folders.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.group_Server_Authentication.ResumeLayout(false);
            this.group_Server_Authentication.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.group_Server_CalDAVLocation.ResumeLayout(false);
            this.group_Server_CalDAVLocation.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SeparatorBox group_Server_Authentication;
        private TextBoxEx text_Password;
        private Label label_Password;
        private TextBoxEx text_LoginName;
        private Label label_LoginName;

        private SeparatorBox group_Server_CalDAVLocation;
        private TextBoxEx text_Location;
        private Label label_Url;
        private TableLayoutPanelEx tableLayoutPanel1;
        private TableLayoutPanelEx tableLayoutPanel2;
        private FlowLayoutPanelEx flowLayoutPanel1;
        private RadioButtonEx radio_Anonymous;
        private RadioButtonEx radio_UseIdentityCredentials;
        private RadioButtonEx radio_UseAccountCredentials;
        private SeparatorBox group_Folders;
        private TableLayoutPanelEx tableLayoutPanel3;
        private TextBoxEx text_DefaultCalendar;
        private Label label_Calendar;
        private ButtonEx button_SelectCalendar;
        private TextBoxEx text_DefaultContacts;
        private Label label_Contact;
        private Label label_Task;
        private ButtonEx button_SelectTasks;
        private ButtonEx button_SelectContacts;
        private TextBoxEx text_DefaultTasks;
        private SeparatorBox group_Delegation;
        private TableLayoutPanelEx tableLayoutPanel4;
        private ButtonEx button_DelegationShow;
        private Label label_AccountsICanAccess;
        private Label label_ChangeDelegation;
        private ButtonEx button_DelegationEdit;
    }
}
