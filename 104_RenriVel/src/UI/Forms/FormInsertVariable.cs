/*
 * Shows a dialog where the user picks one placeholder variable from a grid grouped by category,
 * sees a preview of what it expands to, and can enter a fallback text. The constructor wraps every
 * variable from PlatformVariableContainer.Current in a UIVariable for the grid and builds a fixed
 * sample contact. When exactly one row is selected, that variable is processed against the sample
 * contact and the result fills the read-only preview box. The dialog closes with OK through the OK
 * button, the Enter key or a double-click on a variable row, and the caller then reads
 * SelectedVariable.
 */
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.MassMail;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Represents the variable insert window.
    /// </summary>
    public class FormInsertVariable : BorderlessBaseForm
    {
        /// <summary>
        /// Represents the dummy contact used for generating
        /// the variable replacements.
        /// </summary>
        private readonly ContactItem dummyContact;

        private IContainer components;
        private ControlDataGrid dataGridType;
        private ControlTextBox textPreview;
        private LabelEx labelPreview;
        private ControlButton buttonOk;
        private ControlButton buttonCancel;
        private OkSaveCancelFlowLayoutPanel flowLayoutPanel1;
        private LabelEx labelFallback;
        private ControlTextBox textFallback;
        private TableLayoutPanelEx tableLayoutPanel1;
        private LabelEx labelSelectVariable;

        #region properties

        /// <summary>
        /// Get the selected variable.
        /// </summary>
        public string SelectedVariable
        {
            get
            {
                // Only the first selected item counts; with no selection, or a selected item that
                // is not a UIVariable, the property returns null.
                if (dataGridType.SelectedItems.FirstOrDefault() is UIVariable variable)
                {
                    // The string the caller inserts comes from the variable's own ToString, given
                    // the current fallback text even when the fallback box is disabled for this
                    // variable.
                    return variable.Variable.ToString(textFallback.Text);
                }

                return null;
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// InitializeComponent must run first, because every step below uses dataGridType.
        /// </summary>
        public FormInsertVariable()
        {
            InitializeComponent();

            // Column, grouping and data source setup are bracketed by BeginUpdate and EndUpdate.
            dataGridType.BeginUpdate();
            // The grid has one read-only column with an empty header; ShowColumnHeader is false
            // and the grid resizes columns to fit, so the header text and starting width matter
            // little.
            DataGridColumn dataGridColumnName = new DataGridColumn("", 50)
            {
                EditMode = EditModeType.ReadOnly,
            };
            dataGridColumnName.SetBinding<UIVariable>(item => item.DisplayName);

            dataGridType.Columns.Add(dataGridColumnName);

            // Rows are grouped by UIVariable.Category, the category's display name.
            dataGridType.SetGroupBinding<UIVariable>(item => item.Category);

            // no use sorting in this case
            dataGridType.SortGroups = false;

            var variables = new BindableList<UIVariable>();
            // Each variable is wrapped in a UIVariable so the grid can bind to DisplayName and
            // Category.
            variables.AddRange(PlatformVariableContainer.Current.AllVariables.Select(v => new UIVariable(v)).ToList());

            dataGridType.SetDataSource(variables, null);
            dataGridType.EndUpdate();

            // These sample name and contact values are what the preview shows, so changing them
            // changes the example text users see for each variable.
            ContactName contactName = new ContactName(
                "Mr.", "John", "Michael", "Sample", "Jr.", "Mr. John Michael Sample Jr.", "John", string.Empty, "John");

            // per default the alias is set to the display name,
            // however this is not the default behavior.
            // use an empty alias in this case by default.
            dummyContact = new ContactItem(new ContactComposer(
                    ContactType.Contact,
                    Gender.Unknown,
                    DateTime.Now,
                    contactName,
                    UIUtils.DesignMode ? contactName.DisplayName : Contacts.CommonOperations.ComposeAlias(contactName, string.Empty),
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    new System.Collections.Generic.List<ContactEmail>
                    {
                        new ContactEmail(MailAddress.Create("John", "john.sample@home.example"), "EMAIL_1", "", 1),
                        new ContactEmail(MailAddress.Create("John", "john.sample@company.example"), "WORK_1", "", 1),
                        new ContactEmail(MailAddress.Create("John", "john.sample@home.example"), "HOME_1", "", 1)
                    },
                    new System.Collections.Generic.List<ContactHomepage>
                    {
                        new ContactHomepage("https://www.company.example", "URL_1", string.Empty),
                        new ContactHomepage("https://www.organization.example", "URL_2", string.Empty),
                        new ContactHomepage("https://www.company.example/freebusy", "FBURL_1", string.Empty),
                        new ContactHomepage("https://www.company.example/caldav", "CALURI_1", string.Empty),
                        new ContactHomepage("https://www.company.example/caldav", "CALADRURI_1", string.Empty)
                    },
                    new System.Collections.Generic.List<ContactTelephone>
                    {
                        new ContactTelephone("", "555-010-0001", "", "PHONE_1", "", 1),
                        new ContactTelephone("", "555-010-0002", "", "CELL_1", "", 1),
                        new ContactTelephone("", "555-010-0003", "", "HOME_1", "", 1),
                        new ContactTelephone("", "555-010-0004", "", "WORK_1", "", 1),
                        new ContactTelephone("", "555-010-0005", "", "FAXWORK_1", "", 1),
                        new ContactTelephone("", "555-010-0006", "", "FAXHOME_1", "", 1),
                        new ContactTelephone("", "555-010-0007", "", "COMPANY_1", "", 1),
                    },
                    new System.Collections.Generic.List<ContactAddress>
                    {
                        new ContactAddress("", "100 Sample Street", "Anytown", "Va", "United States of America", "12345", "HOME_1", "", "", 1),
                        new ContactAddress("", "101 Sample Street", "Anytown", "Va", "United States of America", "12345", "WORK_1", "", "")
                    },
                    null, string.Empty, string.Empty, "Sample Solar", "CEO", null, null, null, null, string.Empty, string.Empty, "Jane Doe",
                    "555-010-0008", "Jane Doe", string.Empty,
                    string.Empty, DateTime.MinValue, string.Empty, "Finance", DateTime.MinValue, DateTime.MinValue, "CEO", "HQ", "US89BBBA12345678901234", string.Empty, string.Empty,
                    string.Empty, string.Empty,
                    ContactClass.None));
        }

        #endregion

        #region methods

        /// <summary>
        /// The grid's data is already set in the constructor, so selecting the first row on load
        /// gives the dialog a starting selection to preview.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            dataGridType.SelectFirst();
        }

        private void dataGridType_SelectedIndicesChanged(object sender, EventArgs e)
        {
            string processed;

            // With zero or several rows selected nothing is updated, so the preview text and
            // fallback enabled state keep their last values.
            if (dataGridType.SelectedItemsCount == 1)
            {
                foreach (UIVariable variable in dataGridType.SelectedItems)
                {
                    // The label and the box are enabled or disabled together, following the
                    // variable's SupportsFallback.
                    textFallback.Enabled = labelFallback.Enabled = variable.UseFallback;

                    // The variable is processed under its own Name, with null as the second
                    // argument and the sample contact as the data source; if processing fails, the
                    // preview is cleared.
                    if (variable.Variable.TryProcess(variable.Variable.Name, null, dummyContact, out processed))
                    {
                        // A successful result of null is shown as an empty preview.
                        textPreview.Text = processed ?? string.Empty;
                    }
                    else
                    {
                        textPreview.Text = string.Empty;
                    }
                }
            }
        }

        private void dataGridType_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            // Only double-clicks on cells bound to a UIVariable accept the dialog; for anything
            // else BoundObject is not a UIVariable and nothing happens.
            if (e.BoundObject is UIVariable)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// The component container is disposed only on explicit disposal, before the base form
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies localized text and layout from the form's resources, wires
        /// both grid events, and makes the OK and Cancel buttons the accept and cancel buttons. The
        /// table puts the title in row 0 and the grid in row 1, both spanning two columns, the
        /// fallback label and box in row 3 and the preview in row 4.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormInsertVariable));
            dataGridType = new ControlDataGrid();
            textPreview = new ControlTextBox();
            labelPreview = new LabelEx();
            buttonOk = new ControlButton();
            buttonCancel = new ControlButton();
            flowLayoutPanel1 = new OkSaveCancelFlowLayoutPanel();
            labelFallback = new LabelEx();
            textFallback = new ControlTextBox();
            tableLayoutPanel1 = new TableLayoutPanelEx();
            labelSelectVariable = new LabelEx();
            flowLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            //
            // dataGridType
            //
            dataGridType.AutomaticallyResizeColumnsToFit = true;
            dataGridType.BorderStyle = BorderStyle.FixedSingle;
            tableLayoutPanel1.SetColumnSpan(dataGridType, 2);
            resources.ApplyResources(dataGridType, "dataGridType");
            dataGridType.HandleGroupsAutomatically = true;
            dataGridType.Name = "dataGridType";
            dataGridType.ShowColumnHeader = false;
            dataGridType.UseGroups = true;
            dataGridType.SelectedIndicesChanged += new EventHandler<EventArgs>(dataGridType_SelectedIndicesChanged);
            dataGridType.CellDoubleClicked += new EventHandler<DataGridCellClickedEventArgs>(dataGridType_CellDoubleClicked);
            //
            // textPreview
            //
            textPreview.AllowEnterKey = true;
            resources.ApplyResources(textPreview, "textPreview");
            textPreview.Cursor = Cursors.Default;
            textPreview.Multiline = true;
            textPreview.MultilineMaxLinesCount = 99;
            textPreview.Name = "textPreview";
            textPreview.ReadOnly = true;
            //
            // labelPreview
            //
            resources.ApplyResources(labelPreview, "labelPreview");
            labelPreview.Name = "labelPreview";
            //
            // buttonOk
            //
            buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            //
            // buttonCancel
            //
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            //
            // flowLayoutPanel1
            //
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(buttonCancel);
            flowLayoutPanel1.Controls.Add(buttonOk);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            //
            // labelFallback
            //
            resources.ApplyResources(labelFallback, "labelFallback");
            labelFallback.Name = "labelFallback";
            //
            // textFallback
            //
            textFallback.Cursor = Cursors.Default;
            resources.ApplyResources(textFallback, "textFallback");
            textFallback.Name = "textFallback";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(labelSelectVariable, 0, 0);
            tableLayoutPanel1.Controls.Add(dataGridType, 0, 1);
            tableLayoutPanel1.Controls.Add(labelFallback, 0, 3);
            tableLayoutPanel1.Controls.Add(textFallback, 1, 3);
            tableLayoutPanel1.Controls.Add(labelPreview, 0, 4);
            tableLayoutPanel1.Controls.Add(textPreview, 1, 4);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // labelSelectVariable
            //
            resources.ApplyResources(labelSelectVariable, "labelSelectVariable");
            tableLayoutPanel1.SetColumnSpan(labelSelectVariable, 2);
            labelSelectVariable.Name = "labelSelectVariable";
            //
            // FormInsertVariable
            //
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            Controls.Add(tableLayoutPanel1);
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormInsertVariable";
            ShowIcon = false;
            ShowInTaskbar = false;
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// Read-only adapter over a Variable that exposes the values the grid binds to and the ones
        /// the dialog reads.
        /// </summary>
        public class UIVariable
        {
            #region members

            private readonly Variable variable;

            #endregion

            #region constructors

            public UIVariable(Variable variable)
            {
                this.variable = variable;
            }

            #endregion

            #region properties

            /// <summary>
            /// Drives whether the fallback label and box are enabled when this row is selected.
            /// </summary>
            public bool UseFallback
            {
                get
                {
                    return variable.SupportsFallback;
                }
            }

            public bool HasAlternative
            {
                get
                {
                    // True only when the wrapped variable is an AlternativeVariable.
                    return variable is AlternativeVariable;
                }
            }

            public string DisplayName
            {
                get
                {
                    return variable.DisplayName;
                }
            }

            public string DisplayAlternativeDescription
            {
                get
                {
                    // Null for any variable that is not an AlternativeVariable.
                    return (variable as AlternativeVariable)?.DisplayAlternativeDescription;
                }
            }

            public Variable Variable
            {
                get
                {
                    return variable;
                }
            }

            public string Category
            {
                get
                {
                    // This category display name is the grid's group key, so variables with the
                    // same name end up in one group.
                    return variable.Category.DisplayName;
                }
            }

            #endregion
        }
    }
}
