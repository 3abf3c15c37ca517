/*
 * Creates or edits a search folder of one item type. Without a source folder, OK trims the name
 * and asks the account manager to create the folder. With a source folder, the name is read-only
 * and OK writes the query back into that same folder object. An empty name or a failed creation
 * keeps the dialog open, and SearchFolder is set only on success.
 */
using System;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Creates a search folder (a name and a saved query over folders) for one kind of item, or,
    /// given an existing search folder, edits its query. On OK the new folder is in
    /// <see cref="SearchFolder"/>.
    /// </summary>
    public class FormSearchFolder : System.Windows.Forms.Form
    {
        private readonly ItemType itemType;
        private readonly Folder sourceFolder;
        private readonly TextBox textName;
        private readonly ControlAdvancedSearch controlAdvancedSearch;
        private readonly Button buttonOk;

        public FormSearchFolder(ItemType itemType)
            : this(itemType, null)
        {
        }

        /// <summary>
        /// A null sourceFolder selects create mode, while a non-null one selects edit mode.
        /// </summary>
        public FormSearchFolder(ItemType itemType, Folder sourceFolder)
        {
            this.itemType = itemType;
            this.sourceFolder = sourceFolder;

            var labelName = new Label { Text = "Name:", AutoSize = true, Dock = DockStyle.Left, Padding = new Padding(0, 6, 6, 0) };
            textName = new TextBox { Dock = DockStyle.Fill };
            var panelName = new Panel { Dock = DockStyle.Top, Height = 30, Padding = new Padding(6) };
            panelName.Controls.Add(textName);
            panelName.Controls.Add(labelName);

            controlAdvancedSearch = new ControlAdvancedSearch { Dock = DockStyle.Fill, SearchItemType = itemType };

            // The button has no DialogResult, so the click handler can refuse to close the dialog.
            buttonOk = new Button { Text = "Ok" };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttonOk.Click += buttonOk_Click;
            var flowButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            flowButtons.Controls.Add(buttonCancel);
            flowButtons.Controls.Add(buttonOk);

            // Docking lays out the last-added control first, so the buttons and name panel take
            // their edges and the search control fills the space between them.
            Controls.Add(controlAdvancedSearch);
            Controls.Add(panelName);
            Controls.Add(flowButtons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(520, 440);
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.UI.Controls_base.NewSearchFolder;

            // In edit mode only the query can change. The query is loaded only when the folder has
            // one; otherwise the control keeps its own starting query.
            if (sourceFolder != null)
            {
                Text = sourceFolder.Name;
                textName.Text = sourceFolder.Name;
                textName.ReadOnly = true;
                if (sourceFolder.QueryTextAndFolders != null)
                    controlAdvancedSearch.QueryTextAndFolders = sourceFolder.QueryTextAndFolders;
            }
        }

        /// <summary>
        /// Whether the query also searches the archive.
        /// </summary>
        public bool IncludeArchive
        {
            get => controlAdvancedSearch.IncludeArchive;
            set => controlAdvancedSearch.IncludeArchive = value;
        }

        /// <summary>
        /// The search folder created or edited; null until OK.
        /// </summary>
        public Folder SearchFolder { get; private set; }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // A name that is empty or only whitespace refocuses the box and leaves the dialog
            // open.
            string name = textName.Text.Trim();
            if (name.Length == 0)
            {
                textName.Focus();
                return;
            }

            // The query is written into the existing folder right away. Cancel never reaches this
            // point, so the folder stays unchanged in that case.
            if (sourceFolder != null)
            {
                sourceFolder.QueryTextAndFolders = controlAdvancedSearch.QueryTextAndFolders;
                SearchFolder = sourceFolder;
            }
            else
            {
                // CreateSearchFolder answers null when a search folder of that name exists.
                SearchFolder = Program.AccountManager.CreateSearchFolder(itemType, name, controlAdvancedSearch.QueryTextAndFolders);
                // When creation returns null, the name is selected so it can be retyped, and the
                // dialog stays open.
                if (SearchFolder == null)
                {
                    textName.SelectAll();
                    textName.Focus();
                    return;
                }
            }

            // Since the button carries no DialogResult, OK is set here before closing.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
