/*
 * Shows a dialog that asks the user to choose between an in-person and an online meeting, with a
 * check box to keep using that choice. Clicking either option button closes the dialog with OK,
 * and the caller then reads InPersonMeetingSelected and AlwaysUse. Enter confirms only when an
 * option is checked, and Escape cancels.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;

namespace RenriVel.UI.Forms
{
    public class FormMeetingType : BorderlessBaseForm
    {
        private IContainer components;
        private ControlOptionButton controlOptionButton_InPerson;
        private ControlOptionButton controlOptionButton_Online;
        private TableLayoutPanelEx tableLayoutPanelEx1;
        private Label label_Caption;
        private ControlCheckBox check_Always;

        #region Properties
        /// <summary>
        /// Reads only the in-person button, so false covers the online choice.
        /// </summary>
        public bool InPersonMeetingSelected => controlOptionButton_InPerson.Checked;
        public bool AlwaysUse => check_Always.Checked;
        #endregion

        #region Constructors
        public FormMeetingType()
        {
            InitializeComponent();

            // Font and image setup runs only at run time, not in the designer.
            if (!UIUtils.DesignMode)
            {
                label_Caption.Font = FontManager.GetCaptionFont(Font);
                controlOptionButton_InPerson.ImageList = MultiResImageResources.CalendarGray;
                controlOptionButton_Online.ImageList = MultiResImageResources.OnlineMeeting;
            }
        }
        #endregion

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // The caption font is built from the form's font, so it is rebuilt whenever that font
            // changes to keep the two in step.
            label_Caption.Font = FontManager.GetCaptionFont(Font);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                // With no option checked, Enter is passed to the base handler instead of closing
                // the dialog.
                if (controlOptionButton_InPerson.Checked || controlOptionButton_Online.Checked)
                {
                    DialogResult = DialogResult.OK;
                    return true;
                }
            }

            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Both option buttons are wired to this handler, and setting DialogResult closes the modal
        /// dialog.
        /// </summary>
        private void controlOptionButton_InPerson_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMeetingType));
            controlOptionButton_InPerson = new ControlOptionButton();
            controlOptionButton_Online = new ControlOptionButton();
            tableLayoutPanelEx1 = new TableLayoutPanelEx();
            label_Caption = new Label();
            check_Always = new ControlCheckBox();
            tableLayoutPanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // controlOptionButton_InPerson
            // 
            resources.ApplyResources(controlOptionButton_InPerson, "controlOptionButton_InPerson");
            controlOptionButton_InPerson.Name = "controlOptionButton_InPerson";
            controlOptionButton_InPerson.Click += new EventHandler(controlOptionButton_InPerson_Click);
            // 
            // controlOptionButton_Online
            // 
            resources.ApplyResources(controlOptionButton_Online, "controlOptionButton_Online");
            controlOptionButton_Online.Name = "controlOptionButton_Online";
            controlOptionButton_Online.Click += new EventHandler(controlOptionButton_InPerson_Click);
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
            tableLayoutPanelEx1.Controls.Add(controlOptionButton_InPerson, 0, 2);
            tableLayoutPanelEx1.Controls.Add(controlOptionButton_Online, 0, 4);
            tableLayoutPanelEx1.Controls.Add(label_Caption, 0, 0);
            tableLayoutPanelEx1.Controls.Add(check_Always, 0, 6);
            tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            // 
            // label_Caption
            // 
            resources.ApplyResources(label_Caption, "label_Caption");
            label_Caption.Name = "label_Caption";
            // 
            // check_Always
            // 
            resources.ApplyResources(check_Always, "check_Always");
            check_Always.Name = "check_Always";
            // 
            // FormMeetingType
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanelEx1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormMeetingType";
            tableLayoutPanelEx1.ResumeLayout(false);
            tableLayoutPanelEx1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
