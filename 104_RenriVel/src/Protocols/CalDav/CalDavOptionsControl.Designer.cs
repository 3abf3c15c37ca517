using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.Protocols.CalDav;

partial class CalDavOptionsControl
{
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalDavOptionsControl));
        group_Delegation = new SeparatorBox();
        tableLayoutPanel4 = new TableLayoutPanelEx();
        label_AccountsICanAccess = new RightAlignedLabel();
        button_DelegationShow = new ControlButton();
        label_ChangeDelegation = new RightAlignedLabel();
        button_DelegationEdit = new ControlButton();
        group_Folders = new SeparatorBox();
        tableLayoutPanel3 = new TableLayoutPanelEx();
        label_Calendar = new RightAlignedLabel();
        text_DefaultCalendar = new ControlTextBox();
        button_SelectCalendar = new ControlButton();
        label_Contact = new RightAlignedLabel();
        text_DefaultContacts = new ControlTextBox();
        button_SelectContacts = new ControlButton();
        label_Task = new RightAlignedLabel();
        text_DefaultTasks = new ControlTextBox();
        button_SelectTasks = new ControlButton();
        label_Note = new RightAlignedLabel();
        text_DefaultNotes = new ControlTextBox();
        button_SelectNotes = new ControlButton();
        group_Server_Authentication = new SeparatorBox();
        tableLayoutPanel2 = new TableLayoutPanelEx();
        label_LoginName = new RightAlignedLabel();
        text_LoginName = new ControlTextBox();
        label_Password = new RightAlignedLabel();
        text_Password = new ControlTextBox();
        flowLayoutPanel1 = new FlowLayoutPanelEx();
        radio_Anonymous = new ControlRadioButton();
        radio_UseIdentityCredentials = new ControlRadioButton();
        radio_UseAccountCredentials = new ControlRadioButton();
        group_Server_CalDAVLocation = new SeparatorBox();
        tableLayoutPanel1 = new TableLayoutPanelEx();
        label_Url = new RightAlignedLabel();
        text_Location = new ControlTextBox();
        group_Scheduling = new SeparatorBox();
        check_UseClientScheduling = new ControlCheckBox();
        tableLayoutPanelEx1 = new TableLayoutPanelEx();
        group_Tasks = new SeparatorBox();
        check_SupportsDateInTaskDueDate = new ControlCheckBox();
        tableLayoutPanel_Tasks = new TableLayoutPanelEx();
        group_Delegation.SuspendLayout();
        tableLayoutPanel4.SuspendLayout();
        group_Folders.SuspendLayout();
        tableLayoutPanel3.SuspendLayout();
        group_Server_Authentication.SuspendLayout();
        tableLayoutPanel2.SuspendLayout();
        flowLayoutPanel1.SuspendLayout();
        group_Server_CalDAVLocation.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        group_Scheduling.SuspendLayout();
        tableLayoutPanelEx1.SuspendLayout();
        group_Tasks.SuspendLayout();
        tableLayoutPanel_Tasks.SuspendLayout();
        SuspendLayout();
        // 
        // group_Delegation
        // 
        resources.ApplyResources(group_Delegation, "group_Delegation");
        group_Delegation.BoxStyle = SeparatorBox.Style.Header;
        group_Delegation.Controls.Add(tableLayoutPanel4);
        group_Delegation.Name = "group_Delegation";
        // 
        // tableLayoutPanel4
        // 
        resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
        tableLayoutPanel4.Controls.Add(label_AccountsICanAccess, 0, 0);
        tableLayoutPanel4.Controls.Add(button_DelegationShow, 1, 0);
        tableLayoutPanel4.Controls.Add(label_ChangeDelegation, 0, 1);
        tableLayoutPanel4.Controls.Add(button_DelegationEdit, 1, 1);
        tableLayoutPanel4.Name = "tableLayoutPanel4";
        // 
        // label_AccountsICanAccess
        // 
        resources.ApplyResources(label_AccountsICanAccess, "label_AccountsICanAccess");
        label_AccountsICanAccess.Name = "label_AccountsICanAccess";
        // 
        // button_DelegationShow
        // 
        resources.ApplyResources(button_DelegationShow, "button_DelegationShow");
        button_DelegationShow.Name = "button_DelegationShow";
        button_DelegationShow.Click += buttonDelegationShow_Click;
        // 
        // label_ChangeDelegation
        // 
        resources.ApplyResources(label_ChangeDelegation, "label_ChangeDelegation");
        label_ChangeDelegation.Name = "label_ChangeDelegation";
        // 
        // button_DelegationEdit
        // 
        resources.ApplyResources(button_DelegationEdit, "button_DelegationEdit");
        button_DelegationEdit.Name = "button_DelegationEdit";
        // 
        // group_Folders
        // 
        resources.ApplyResources(group_Folders, "group_Folders");
        group_Folders.BoxStyle = SeparatorBox.Style.Header;
        group_Folders.Controls.Add(tableLayoutPanel3);
        group_Folders.Name = "group_Folders";
        // 
        // tableLayoutPanel3
        // 
        resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
        tableLayoutPanel3.Controls.Add(label_Calendar, 0, 0);
        tableLayoutPanel3.Controls.Add(text_DefaultCalendar, 1, 0);
        tableLayoutPanel3.Controls.Add(button_SelectCalendar, 2, 0);
        tableLayoutPanel3.Controls.Add(label_Contact, 0, 1);
        tableLayoutPanel3.Controls.Add(text_DefaultContacts, 1, 1);
        tableLayoutPanel3.Controls.Add(button_SelectContacts, 2, 1);
        tableLayoutPanel3.Controls.Add(label_Task, 0, 2);
        tableLayoutPanel3.Controls.Add(text_DefaultTasks, 1, 2);
        tableLayoutPanel3.Controls.Add(button_SelectTasks, 2, 2);
        tableLayoutPanel3.Controls.Add(label_Note, 0, 3);
        tableLayoutPanel3.Controls.Add(text_DefaultNotes, 1, 3);
        tableLayoutPanel3.Controls.Add(button_SelectNotes, 2, 3);
        tableLayoutPanel3.Name = "tableLayoutPanel3";
        // 
        // label_Calendar
        // 
        resources.ApplyResources(label_Calendar, "label_Calendar");
        label_Calendar.Name = "label_Calendar";
        // 
        // text_DefaultCalendar
        // 
        resources.ApplyResources(text_DefaultCalendar, "text_DefaultCalendar");
        text_DefaultCalendar.Name = "text_DefaultCalendar";
        text_DefaultCalendar.ReadOnly = true;
        // 
        // button_SelectCalendar
        // 
        resources.ApplyResources(button_SelectCalendar, "button_SelectCalendar");
        button_SelectCalendar.Name = "button_SelectCalendar";
        button_SelectCalendar.Click += button_SelectCalendar_Click;
        // 
        // label_Contact
        // 
        resources.ApplyResources(label_Contact, "label_Contact");
        label_Contact.Name = "label_Contact";
        // 
        // text_DefaultContacts
        // 
        resources.ApplyResources(text_DefaultContacts, "text_DefaultContacts");
        text_DefaultContacts.Name = "text_DefaultContacts";
        text_DefaultContacts.ReadOnly = true;
        // 
        // button_SelectContacts
        // 
        resources.ApplyResources(button_SelectContacts, "button_SelectContacts");
        button_SelectContacts.Name = "button_SelectContacts";
        button_SelectContacts.Click += button_SelectContact_Click;
        // 
        // label_Task
        // 
        resources.ApplyResources(label_Task, "label_Task");
        label_Task.Name = "label_Task";
        // 
        // text_DefaultTasks
        // 
        resources.ApplyResources(text_DefaultTasks, "text_DefaultTasks");
        text_DefaultTasks.Name = "text_DefaultTasks";
        text_DefaultTasks.ReadOnly = true;
        // 
        // button_SelectTasks
        // 
        resources.ApplyResources(button_SelectTasks, "button_SelectTasks");
        button_SelectTasks.Name = "button_SelectTasks";
        button_SelectTasks.Click += button_SelectTask_Click;
        // 
        // label_Note
        // 
        resources.ApplyResources(label_Note, "label_Note");
        label_Note.Name = "label_Note";
        // 
        // text_DefaultNotes
        // 
        resources.ApplyResources(text_DefaultNotes, "text_DefaultNotes");
        text_DefaultNotes.Name = "text_DefaultNotes";
        text_DefaultNotes.ReadOnly = true;
        // 
        // button_SelectNotes
        // 
        resources.ApplyResources(button_SelectNotes, "button_SelectNotes");
        button_SelectNotes.Name = "button_SelectNotes";
        button_SelectNotes.Click += button_SelectNote_Click;
        // 
        // group_Server_Authentication
        // 
        resources.ApplyResources(group_Server_Authentication, "group_Server_Authentication");
        group_Server_Authentication.BoxStyle = SeparatorBox.Style.Header;
        group_Server_Authentication.Controls.Add(tableLayoutPanel2);
        group_Server_Authentication.Controls.Add(flowLayoutPanel1);
        group_Server_Authentication.Name = "group_Server_Authentication";
        // 
        // tableLayoutPanel2
        // 
        resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
        tableLayoutPanel2.Controls.Add(label_LoginName, 0, 0);
        tableLayoutPanel2.Controls.Add(text_LoginName, 1, 0);
        tableLayoutPanel2.Controls.Add(label_Password, 0, 1);
        tableLayoutPanel2.Controls.Add(text_Password, 1, 1);
        tableLayoutPanel2.Name = "tableLayoutPanel2";
        // 
        // label_LoginName
        // 
        resources.ApplyResources(label_LoginName, "label_LoginName");
        label_LoginName.Name = "label_LoginName";
        // 
        // text_LoginName
        // 
        resources.ApplyResources(text_LoginName, "text_LoginName");
        text_LoginName.Name = "text_LoginName";
        // 
        // label_Password
        // 
        resources.ApplyResources(label_Password, "label_Password");
        label_Password.Name = "label_Password";
        // 
        // text_Password
        // 
        resources.ApplyResources(text_Password, "text_Password");
        text_Password.Name = "text_Password";
        text_Password.UseSystemPasswordChar = true;
        // 
        // flowLayoutPanel1
        // 
        resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
        flowLayoutPanel1.Controls.Add(radio_Anonymous);
        flowLayoutPanel1.Controls.Add(radio_UseIdentityCredentials);
        flowLayoutPanel1.Controls.Add(radio_UseAccountCredentials);
        flowLayoutPanel1.Name = "flowLayoutPanel1";
        // 
        // radio_Anonymous
        // 
        flowLayoutPanel1.SetFlowBreak(radio_Anonymous, true);
        resources.ApplyResources(radio_Anonymous, "radio_Anonymous");
        radio_Anonymous.Name = "radio_Anonymous";
        radio_Anonymous.CheckedChanged += radio_Authentication_CheckChanged;
        // 
        // radio_UseIdentityCredentials
        // 
        flowLayoutPanel1.SetFlowBreak(radio_UseIdentityCredentials, true);
        resources.ApplyResources(radio_UseIdentityCredentials, "radio_UseIdentityCredentials");
        radio_UseIdentityCredentials.Name = "radio_UseIdentityCredentials";
        radio_UseIdentityCredentials.CheckedChanged += radio_Authentication_CheckChanged;
        // 
        // radio_UseAccountCredentials
        // 
        flowLayoutPanel1.SetFlowBreak(radio_UseAccountCredentials, true);
        resources.ApplyResources(radio_UseAccountCredentials, "radio_UseAccountCredentials");
        radio_UseAccountCredentials.Name = "radio_UseAccountCredentials";
        radio_UseAccountCredentials.CheckedChanged += radio_Authentication_CheckChanged;
        // 
        // group_Server_CalDAVLocation
        // 
        resources.ApplyResources(group_Server_CalDAVLocation, "group_Server_CalDAVLocation");
        group_Server_CalDAVLocation.BoxStyle = SeparatorBox.Style.Header;
        group_Server_CalDAVLocation.Controls.Add(tableLayoutPanel1);
        group_Server_CalDAVLocation.Name = "group_Server_CalDAVLocation";
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
        tableLayoutPanel1.Controls.Add(label_Url, 0, 0);
        tableLayoutPanel1.Controls.Add(text_Location, 1, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // label_Url
        // 
        resources.ApplyResources(label_Url, "label_Url");
        label_Url.Name = "label_Url";
        // 
        // text_Location
        // 
        resources.ApplyResources(text_Location, "text_Location");
        text_Location.Name = "text_Location";
        // 
        // group_Scheduling
        // 
        resources.ApplyResources(group_Scheduling, "group_Scheduling");
        group_Scheduling.BoxStyle = SeparatorBox.Style.Header;
        group_Scheduling.Controls.Add(tableLayoutPanelEx1);
        group_Scheduling.Name = "group_Scheduling";
        // 
        // check_UseClientScheduling
        // 
        tableLayoutPanelEx1.SetColumnSpan(check_UseClientScheduling, 2);
        resources.ApplyResources(check_UseClientScheduling, "check_UseClientScheduling");
        check_UseClientScheduling.Name = "check_UseClientScheduling";
        // 
        // tableLayoutPanelEx1
        // 
        resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
        tableLayoutPanelEx1.Controls.Add(check_UseClientScheduling, 0, 0);
        tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
        // 
        // group_Tasks
        // 
        resources.ApplyResources(group_Tasks, "group_Tasks");
        group_Tasks.BoxStyle = SeparatorBox.Style.Header;
        group_Tasks.Controls.Add(tableLayoutPanel_Tasks);
        group_Tasks.Name = "group_Tasks";
        // 
        // check_SupportsDateInTaskDueDate
        // 
        tableLayoutPanel_Tasks.SetColumnSpan(check_SupportsDateInTaskDueDate, 2);
        resources.ApplyResources(check_SupportsDateInTaskDueDate, "check_SupportsDateInTaskDueDate");
        check_SupportsDateInTaskDueDate.Name = "check_SupportsDateInTaskDueDate";
        // 
        // tableLayoutPanel_Tasks
        // 
        resources.ApplyResources(tableLayoutPanel_Tasks, "tableLayoutPanel_Tasks");
        tableLayoutPanel_Tasks.Controls.Add(check_SupportsDateInTaskDueDate, 0, 0);
        tableLayoutPanel_Tasks.Name = "tableLayoutPanel_Tasks";
        // 
        // CalDavOptionsControl
        // 
        Controls.Add(group_Delegation);
        Controls.Add(group_Folders);
        Controls.Add(group_Tasks);
        Controls.Add(group_Scheduling);
        Controls.Add(group_Server_Authentication);
        Controls.Add(group_Server_CalDAVLocation);
        Name = "CalDavOptionsControl";
        resources.ApplyResources(this, "$this");
        group_Delegation.ResumeLayout(false);
        group_Delegation.PerformLayout();
        tableLayoutPanel4.ResumeLayout(false);
        tableLayoutPanel4.PerformLayout();
        group_Folders.ResumeLayout(false);
        group_Folders.PerformLayout();
        tableLayoutPanel3.ResumeLayout(false);
        tableLayoutPanel3.PerformLayout();
        group_Server_Authentication.ResumeLayout(false);
        group_Server_Authentication.PerformLayout();
        tableLayoutPanel2.ResumeLayout(false);
        tableLayoutPanel2.PerformLayout();
        flowLayoutPanel1.ResumeLayout(false);
        flowLayoutPanel1.PerformLayout();
        group_Server_CalDAVLocation.ResumeLayout(false);
        group_Server_CalDAVLocation.PerformLayout();
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        group_Scheduling.ResumeLayout(false);
        group_Scheduling.PerformLayout();
        tableLayoutPanelEx1.ResumeLayout(false);
        tableLayoutPanelEx1.PerformLayout();
        group_Tasks.ResumeLayout(false);
        group_Tasks.PerformLayout();
        tableLayoutPanel_Tasks.ResumeLayout(false);
        tableLayoutPanel_Tasks.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private SeparatorBox group_Server_Authentication;
    private ControlTextBox text_Password;
    private RightAlignedLabel label_Password;
    private ControlTextBox text_LoginName;
    private RightAlignedLabel label_LoginName;
    private SeparatorBox group_Server_CalDAVLocation;
    private ControlTextBox text_Location;
    private RightAlignedLabel label_Url;
    private TableLayoutPanelEx tableLayoutPanel1;
    private TableLayoutPanelEx tableLayoutPanel2;
    private FlowLayoutPanelEx flowLayoutPanel1;
    private ControlRadioButton radio_Anonymous;
    private ControlRadioButton radio_UseIdentityCredentials;
    private ControlRadioButton radio_UseAccountCredentials;
    private SeparatorBox group_Folders;
    private TableLayoutPanelEx tableLayoutPanel3;
    private ControlTextBox text_DefaultCalendar;
    private RightAlignedLabel label_Calendar;
    private ControlButton button_SelectCalendar;
    private ControlTextBox text_DefaultContacts;
    private RightAlignedLabel label_Contact;
    private RightAlignedLabel label_Task;
    private ControlButton button_SelectTasks;
    private ControlButton button_SelectContacts;
    private ControlTextBox text_DefaultTasks;
    private SeparatorBox group_Delegation;
    private TableLayoutPanelEx tableLayoutPanel4;
    private ControlButton button_DelegationShow;
    private RightAlignedLabel label_AccountsICanAccess;
    private RightAlignedLabel label_ChangeDelegation;
    private ControlButton button_DelegationEdit;
    private RightAlignedLabel label_Note;
    private ControlButton button_SelectNotes;
    private ControlTextBox text_DefaultNotes;
    private SeparatorBox group_Scheduling;
    private TableLayoutPanelEx tableLayoutPanelEx1;
    private ControlCheckBox check_UseClientScheduling;
    private SeparatorBox group_Tasks;
    private TableLayoutPanelEx tableLayoutPanel_Tasks;
    private ControlCheckBox check_SupportsDateInTaskDueDate;
}
