/*
 * A settings page that shows and edits contact options. LoadSettings copies values from
 * Program.Settings and CommonSettings into the controls. SaveSettingsInternal writes the three
 * check boxes back. The file-as format works differently: it is stored from the combo box's
 * SelectedIndexChanged handler as soon as the user picks an item, not when the page is saved. The
 * button hands this control to CommonOperations.UpdateFileAsForContacts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.UI.Contacts;
using RenriVel.Collections;

namespace RenriVel.UI.Controls.SettingsControls
{
    public class ControlSettingsContacts : ControlSettingsBase
    {
        private IContainer components;
        private TableLayoutPanelEx tableLayoutPanel24;
        private SeparatorBox groupContacts_FileAs;
        private TableLayoutPanelEx tableLayoutPanel1;
        private LabelEx label_Contacts_FileAs;
        private ControlButton button_Contacts_FileAs_Update;
        private ComboBoxWithDataGrid combo_Contacts_FileAs;
        private SeparatorBox groupBox10;
        private ControlCheckBox check_Contacts_ShowGroups;
        private SeparatorBox separatorBoxAvatarLookup;
        private ControlCheckBox check_showMonograms;
        private FlowLayoutPanelEx flowLayoutPanelEx1;
        private FlowLayoutPanelEx flowLayoutPanelEx2;
        private SeparatorBox separatorBoxContactDetails;
        private FlowLayoutPanelEx flowLayout_ContactDetails;
        private ControlCheckBox check_ContactDetails_ShowTagBar;

        public ControlSettingsContacts()
        {
            InitializeComponent();
        }

        public override void LoadSettings()
        {
            {
                // The four strings map to combo positions 0 to 3. This order must match both the
                // switch in combo_Contacts_FileAs_SelectedIndexChanged and the item order in
                // InitializeComponent. An unrecognised stored value leaves the current selection
                // unchanged.
                switch (RenriVel.Program.Settings.ContactFileAsType)
                {
                    case "Surname,Name":
                        combo_Contacts_FileAs.SelectedIndex = 0;
                        break;
                    case "Name,Surname":
                        combo_Contacts_FileAs.SelectedIndex = 1;
                        break;
                    case "Surname Name":
                        combo_Contacts_FileAs.SelectedIndex = 2;
                        break;
                    case "Name Surname":
                        combo_Contacts_FileAs.SelectedIndex = 3;
                        break;
                }

                check_Contacts_ShowGroups.Checked = RenriVel.Program.Settings.UseGroupsInContactsView;
                check_showMonograms.Checked = CommonSettings.ShowMonogramAvatars;
                // These two check boxes are not listed in GetAllowedControls. Instead, whether
                // they can be edited is set here from ServerSettings each time settings load.
                check_showMonograms.Enabled = RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit("ShowMonogramAvatars");
                check_ContactDetails_ShowTagBar.Checked = CommonSettings.ShowContactTagBar;
                check_ContactDetails_ShowTagBar.Enabled = RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit("ShowContactTagBar");
            }
        }

        /// <summary>
        /// ContactFileAsType is missing here because the combo box's change handler has already
        /// stored it.
        /// </summary>
        public override void SaveSettingsInternal()
        {
            {
                RenriVel.Program.Settings.UseGroupsInContactsView = check_Contacts_ShowGroups.Checked;
                CommonSettings.ShowMonogramAvatars = check_showMonograms.Checked;
                CommonSettings.ShowContactTagBar = check_ContactDetails_ShowTagBar.Checked;
            }
        }

        /// <summary>
        /// Maps each setting name to the controls that edit it. Only the group view and file-as
        /// settings are listed.
        /// </summary>
        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            var controls = new Dictionary<string, Control[]>();
            controls.Add("UseGroupsInContactsView", new Control[] { check_Contacts_ShowGroups });
            controls.Add("ContactFileAsType", new Control[] { combo_Contacts_FileAs });
            return controls;
        }

        private void button_Contacts_FileAs_Update_Click(object sender, EventArgs e)
        {
            CommonOperations.UpdateFileAsForContacts(this);
        }

        private void combo_Contacts_FileAs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 or any index above 3 leaves the setting unchanged. For example, choosing
            // the third item (index 2) stores "Surname Name".
            switch (combo_Contacts_FileAs.SelectedIndex)
            {
                case 0:
                    RenriVel.Program.Settings.ContactFileAsType = "Surname,Name";
                    break;
                case 1:
                    RenriVel.Program.Settings.ContactFileAsType = "Name,Surname";
                    break;
                case 2:
                    RenriVel.Program.Settings.ContactFileAsType = "Surname Name";
                    break;
                case 3:
                    RenriVel.Program.Settings.ContactFileAsType = "Name Surname";
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four combo items are added from resources in a fixed order, and that order gives the
        /// indices used by LoadSettings and the change handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSettingsContacts));
            this.tableLayoutPanel24 = new TableLayoutPanelEx();
            this.groupBox10 = new SeparatorBox();
            this.flowLayoutPanelEx2 = new FlowLayoutPanelEx();
            this.check_Contacts_ShowGroups = new ControlCheckBox();
            this.groupContacts_FileAs = new SeparatorBox();
            this.tableLayoutPanel1 = new TableLayoutPanelEx();
            this.label_Contacts_FileAs = new LabelEx();
            this.combo_Contacts_FileAs = new ComboBoxWithDataGrid();
            this.button_Contacts_FileAs_Update = new ControlButton();
            this.separatorBoxAvatarLookup = new SeparatorBox();
            this.flowLayoutPanelEx1 = new FlowLayoutPanelEx();
            this.check_showMonograms = new ControlCheckBox();
            this.separatorBoxContactDetails = new SeparatorBox();
            this.flowLayout_ContactDetails = new FlowLayoutPanelEx();
            this.check_ContactDetails_ShowTagBar = new ControlCheckBox();
            this.tableLayoutPanel24.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.flowLayoutPanelEx2.SuspendLayout();
            this.groupContacts_FileAs.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.separatorBoxAvatarLookup.SuspendLayout();
            this.flowLayoutPanelEx1.SuspendLayout();
            this.separatorBoxContactDetails.SuspendLayout();
            this.flowLayout_ContactDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel24
            // 
            resources.ApplyResources(this.tableLayoutPanel24, "tableLayoutPanel24");
            this.tableLayoutPanel24.Controls.Add(this.groupBox10, 0, 0);
            this.tableLayoutPanel24.Controls.Add(this.groupContacts_FileAs, 0, 1);
            this.tableLayoutPanel24.Controls.Add(this.separatorBoxAvatarLookup, 0, 3);
            this.tableLayoutPanel24.Controls.Add(this.separatorBoxContactDetails, 0, 4);
            this.tableLayoutPanel24.Name = "tableLayoutPanel24";
            // 
            // groupBox10
            // 
            resources.ApplyResources(this.groupBox10, "groupBox10");
            this.groupBox10.BoxStyle = SeparatorBox.Style.Header;
            this.groupBox10.Controls.Add(this.flowLayoutPanelEx2);
            this.groupBox10.Name = "groupBox10";
            // 
            // flowLayoutPanelEx2
            // 
            resources.ApplyResources(this.flowLayoutPanelEx2, "flowLayoutPanelEx2");
            this.flowLayoutPanelEx2.Controls.Add(this.check_Contacts_ShowGroups);
            this.flowLayoutPanelEx2.Name = "flowLayoutPanelEx2";
            // 
            // check_Contacts_ShowGroups
            // 
            resources.ApplyResources(this.check_Contacts_ShowGroups, "check_Contacts_ShowGroups");
            this.check_Contacts_ShowGroups.Name = "check_Contacts_ShowGroups";
            // 
            // groupContacts_FileAs
            // 
            resources.ApplyResources(this.groupContacts_FileAs, "groupContacts_FileAs");
            this.groupContacts_FileAs.BoxStyle = SeparatorBox.Style.Header;
            this.groupContacts_FileAs.Controls.Add(this.tableLayoutPanel1);
            this.groupContacts_FileAs.Name = "groupContacts_FileAs";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label_Contacts_FileAs, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.combo_Contacts_FileAs, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.button_Contacts_FileAs_Update, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label_Contacts_FileAs
            // 
            resources.ApplyResources(this.label_Contacts_FileAs, "label_Contacts_FileAs");
            this.label_Contacts_FileAs.Name = "label_Contacts_FileAs";
            // 
            // combo_Contacts_FileAs
            // 
            resources.ApplyResources(this.combo_Contacts_FileAs, "combo_Contacts_FileAs");
            this.combo_Contacts_FileAs.Items.Add(resources.GetString("combo_Contacts_FileAs.Items"));
            this.combo_Contacts_FileAs.Items.Add(resources.GetString("combo_Contacts_FileAs.Items1"));
            this.combo_Contacts_FileAs.Items.Add(resources.GetString("combo_Contacts_FileAs.Items2"));
            this.combo_Contacts_FileAs.Items.Add(resources.GetString("combo_Contacts_FileAs.Items3"));
            this.combo_Contacts_FileAs.Name = "combo_Contacts_FileAs";
            this.combo_Contacts_FileAs.SelectedIndexChanged += new EventHandler<EventArgs>(this.combo_Contacts_FileAs_SelectedIndexChanged);
            // 
            // button_Contacts_FileAs_Update
            // 
            resources.ApplyResources(this.button_Contacts_FileAs_Update, "button_Contacts_FileAs_Update");
            this.button_Contacts_FileAs_Update.Name = "button_Contacts_FileAs_Update";
            this.button_Contacts_FileAs_Update.Click += new EventHandler(this.button_Contacts_FileAs_Update_Click);
            // 
            // separatorBoxAvatarLookup
            // 
            resources.ApplyResources(this.separatorBoxAvatarLookup, "separatorBoxAvatarLookup");
            this.separatorBoxAvatarLookup.BoxStyle = SeparatorBox.Style.Header;
            this.separatorBoxAvatarLookup.Controls.Add(this.flowLayoutPanelEx1);
            this.separatorBoxAvatarLookup.Name = "separatorBoxAvatarLookup";
            // 
            // flowLayoutPanelEx1
            // 
            resources.ApplyResources(this.flowLayoutPanelEx1, "flowLayoutPanelEx1");
            this.flowLayoutPanelEx1.Controls.Add(this.check_showMonograms);
            this.flowLayoutPanelEx1.Name = "flowLayoutPanelEx1";
            // 
            // check_showMonograms
            // 
            resources.ApplyResources(this.check_showMonograms, "check_showMonograms");
            this.check_showMonograms.Name = "check_showMonograms";
            // 
            // separatorBoxContactDetails
            // 
            resources.ApplyResources(this.separatorBoxContactDetails, "separatorBoxContactDetails");
            this.separatorBoxContactDetails.BoxStyle = SeparatorBox.Style.Header;
            this.separatorBoxContactDetails.Controls.Add(this.flowLayout_ContactDetails);
            this.separatorBoxContactDetails.Name = "separatorBoxContactDetails";
            // 
            // flowLayout_ContactDetails
            // 
            resources.ApplyResources(this.flowLayout_ContactDetails, "flowLayout_ContactDetails");
            this.flowLayout_ContactDetails.Controls.Add(this.check_ContactDetails_ShowTagBar);
            this.flowLayout_ContactDetails.Name = "flowLayout_ContactDetails";
            // 
            // check_ContactDetails_ShowTagBar
            // 
            resources.ApplyResources(this.check_ContactDetails_ShowTagBar, "check_ContactDetails_ShowTagBar");
            this.check_ContactDetails_ShowTagBar.Name = "check_ContactDetails_ShowTagBar";
            // 
            // ControlSettingsContacts
            // 
            this.Controls.Add(this.tableLayoutPanel24);
            this.Name = "ControlSettingsContacts";
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel24.ResumeLayout(false);
            this.tableLayoutPanel24.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.flowLayoutPanelEx2.ResumeLayout(false);
            this.flowLayoutPanelEx2.PerformLayout();
            this.groupContacts_FileAs.ResumeLayout(false);
            this.groupContacts_FileAs.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.separatorBoxAvatarLookup.ResumeLayout(false);
            this.separatorBoxAvatarLookup.PerformLayout();
            this.flowLayoutPanelEx1.ResumeLayout(false);
            this.flowLayoutPanelEx1.PerformLayout();
            this.separatorBoxContactDetails.ResumeLayout(false);
            this.separatorBoxContactDetails.PerformLayout();
            this.flowLayout_ContactDetails.ResumeLayout(false);
            this.flowLayout_ContactDetails.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
