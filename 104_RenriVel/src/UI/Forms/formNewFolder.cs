/*
 * Runs a modal dialog that asks for a folder name, a content type and a parent location, then
 * creates the folder under that parent. The static Show methods choose a starting type, build the
 * dialog and, after OK, validate the trimmed name, resolve the parent that will actually hold the
 * folder, reject a path that already exists, and create the folder, giving calendar folders a
 * colour. The type combo drives refreshLayout, which shows or collapses the colour rows and
 * switches the folder tree's type filter, remembering the tree selection for each type. The tree's
 * expanded paths are read from settings in the constructor and written back when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Protocols.CalDav;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.UI.Schedule;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public partial class formNewFolder : BorderlessBaseForm
    {
        private formNewFolder()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Restores the tree's expansion from settings and preselects baseFolder, then maps the
        /// first matching flag of folderType, checked as Event, Contact, Task, Note, to a combo
        /// index. Any other type becomes Mail (index 0), the only branch that shows trash in local
        /// accounts.
        /// </summary>
        private formNewFolder(Folder baseFolder, FolderType folderType) : this()
        {
            string path = Program.Settings.GetNewFolder(controlFolders1.DefaultExpandedPathsSerialization);
            controlFolders1.ExpandedPathsSerialization = path;
            controlFolders1.SelectedFolder = baseFolder;
            controlFolders1.ShowTrashInLocalAccounts = false;
            controlFolders1.AllowFolderContextMenu = false;
            if ((folderType & FolderType.Event) != 0)
            {
                comboType.SelectedIndex = 1;
                // For calendars the list starts as a copy of the presets, and each subfolder's
                // colour is removed once, so a colour no sibling uses is preferred. Example:
                // presets red, green and blue with subfolders red and blue leave only green, which
                // is then chosen.
                var colors = new System.Collections.Generic.List<Color>(colorPresetSelector.Colors);
                if (baseFolder != null && baseFolder.HasSubfolders)
                {
                    foreach (Folder sub in baseFolder.Subfolders)
                    {
                        int index = colors.IndexOf(UIUtils.GetFolderColor(sub, false));
                        if (index >= 0)
                        {
                            colors.RemoveAt(index);
                        }
                    }
                }

                // When every preset is already taken, the full list is restored so that a repeated
                // colour is picked rather than none.
                if (colors.Count == 0)
                {
                    colors.AddRange(colorPresetSelector.Colors);
                }

                // Guards an empty preset list, where Random.Next(0) returns 0 and colors[0] would
                // throw.
                if (colors.Count > 0)
                {
                    var random = new Random();
                    Color newFolderColor = colors[random.Next(colors.Count)];
                    colorPresetSelector.SelectedColor = newFolderColor;
                }
            }
            else if ((folderType & FolderType.Contact) != 0)
            {
                comboType.SelectedIndex = 2;
            }
            else if ((folderType & FolderType.Task) != 0)
            {
                comboType.SelectedIndex = 3;
            }
            else if ((folderType & FolderType.Note) != 0)
            {
                comboType.SelectedIndex = 4;
            }
            else
            {
                comboType.SelectedIndex = 0;
                controlFolders1.ShowTrashInLocalAccounts = true;
            }

            // Makes the colour rows and the tree's type filter match the chosen combo index.
            refreshLayout();

            ActiveControl = textName;
        }

        /// <summary>
        /// Infers the type from baseFolder.Type in the order Event, Contact, Task. A CalDavAccount
        /// then forces Event before Note is tested, and everything else is Mail. baseFolder is
        /// dereferenced here, so it must not be null.
        /// </summary>
        public static Folder Show(IWin32Window parent, Folder baseFolder)
        {
            FolderType folderType;
            if ((baseFolder.Type & FolderType.Event) != 0)
            {
                folderType = FolderType.Event;
            }
            else if ((baseFolder.Type & FolderType.Contact) != 0)
            {
                folderType = FolderType.Contact;
            }
            else if ((baseFolder.Type & FolderType.Task) != 0)
            {
                folderType = FolderType.Task;
            }
            else if (baseFolder.Account is CalDavAccount)
            {
                folderType = FolderType.Event;
            }
            else if ((baseFolder.Type & FolderType.Note) != 0)
            {
                folderType = FolderType.Note;
            }
            else
            {
                folderType = FolderType.Mail;
            }

            return Show(parent, baseFolder, folderType);
        }

        /// <summary>
        /// Returns the new folder, or null when the dialog is cancelled, the name is empty, no
        /// location is selected, no substitute parent exists, the name is invalid, the path is
        /// taken, or creation throws.
        /// </summary>
        public static Folder Show(IWin32Window parent, Folder baseFolder, FolderType folderType)
        {
            Folder result = null;
            using (var dialog = new formNewFolder(baseFolder, folderType))
            {
                if (dialog.ShowDialog(parent) == DialogResult.OK && !string.IsNullOrEmpty(dialog.textName.Text))
                {
                    string folderName = dialog.textName.Text.Trim();
                    try
                    {
                        if (dialog.controlFolders1.SelectedFolder != null)
                        {
                            FolderType newFolderType = dialog.FolderType;
                            // The selected folder may not accept the new type, so the folder is
                            // created under the parent that GetSubstituteFolder returns. A null
                            // result aborts without any message.
                            Folder substituteFolder = AccountUtils.GetSubstituteFolder(dialog.controlFolders1.SelectedFolder, newFolderType);
                            if (substituteFolder == null)
                            {
                                return null;
                            }

                            char delimiter = substituteFolder.Delimiter;
                            try
                            {
                                // The name is checked against the parent's delimiter. A failure is
                                // shown as a warning and nothing is created.
                                Folder.ValidateName(folderName, delimiter);
                            }
                            catch (OperationException ex)
                            {
                                MessageBox.Show(parent, ex.Message, Resources.UI.Forms.ErrorTitle,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return null;
                            }

                            // Existence is tested by full path. Example: parent path "Inbox",
                            // delimiter '/' and name "Work" give "Inbox/Work". Any folder already
                            // at that path, whatever its type, blocks creation and shows an error.
                            string expectedChildPath = substituteFolder.Path + delimiter + folderName;
                            Folder existingFolder = Program.AccountManager.GetFolder(expectedChildPath);
                            if (existingFolder == null)
                            {
                                result = substituteFolder.CreateFolder(newFolderType, folderName);
                                // Only calendar folders receive the colour picked in the selector.
                                if (newFolderType == FolderType.Event)
                                {
                                    RenriVel.UI.Schedule.CommonOperations.SetFolderColorWithWarning(result, dialog.colorPresetSelector.SelectedColor);
                                }
                            }
                            else
                            {
                                MessageBox.Show(parent, 
                                    Resources.UI.Forms.SubfolderOfTheSameNameAndDifferentTypeAlreadyExists,
                                    Resources.UI.Forms.ErrorTitle,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                            if (dialog.textName.Text != folderName)
                            {
                                dialog.textName.Text = folderName; // Remove whitespaces
                            }

                            dialog.controlFolders1.EnsureVisible();
                        }
                    }
                    catch (OperationException ex)
                    {
                        // Catches an OperationException from the substitute lookup, creation or
                        // colouring. result keeps whatever value it held when the exception was
                        // thrown.
                        MessageBox.Show(parent, Resources.UI.Forms.CreatingFolderFailedWith + ex.Message,
                            Resources.UI.Forms.ErrorTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            return result;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Saves the tree's expansion on every close, including Cancel, so the next dialog
            // restores it through GetNewFolder.
            Program.Settings.SetNewFolder(controlFolders1.ExpandedPathsSerialization);
            base.OnClosed(e);
        }

        /// <summary>
        /// Maps indices 0 to 4 to Mail, Event, Contact, Task and Note. Index -1, the value the
        /// designer sets, throws InvalidOperationException, so refreshLayout, which reads this
        /// property, must only run once an index is set.
        /// </summary>
        private FolderType FolderType
        {
            get
            {
                switch (comboType.SelectedIndex)
                {
                    case 0:
                        return FolderType.Mail;
                    case 1:
                        return FolderType.Event;
                    case 2:
                        return FolderType.Contact;
                    case 3:
                        return FolderType.Task;
                    case 4:
                        return FolderType.Note;
                    default:
                        throw new InvalidOperationException("Unknown Folder Type");
                }
            }
            // Applies the same flag priority as the constructor, then refreshes the layout.
            set
            {
                if ((value & FolderType.Event) != 0)
                {
                    comboType.SelectedIndex = 1;
                }
                else if ((value & FolderType.Contact) != 0)
                {
                    comboType.SelectedIndex = 2;
                }
                else if ((value & FolderType.Task) != 0)
                {
                    comboType.SelectedIndex = 3;
                }
                else if ((value & FolderType.Note) != 0)
                {
                    comboType.SelectedIndex = 4;
                }
                else
                {
                    comboType.SelectedIndex = 0;
                }

                refreshLayout();
            }
        }

        /// <summary>
        /// Holds the last tree selection for each folder type, so switching the combo away from a
        /// type and back restores that type's selection.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<FolderType, Folder>
            selectedFolders = new System.Collections.Generic.Dictionary<FolderType, Folder>();

        private void comboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshLayout();
        }

        private void refreshLayout()
        {
            // Rows 4 and 5 hold the colour label and selector. They collapse to zero height unless
            // the type is Event (index 1).
            if (comboType.SelectedIndex != 1)
            {
                tableLayoutPanel.RowStyles[4].SizeType = SizeType.Absolute;
                tableLayoutPanel.RowStyles[4].Height = 0;
                tableLayoutPanel.RowStyles[5].SizeType = SizeType.Absolute;
                tableLayoutPanel.RowStyles[5].Height = 0;
                colorPresetSelector.Visible = false;
            }
            else
            {
                tableLayoutPanel.RowStyles[4].SizeType = SizeType.AutoSize;
                tableLayoutPanel.RowStyles[5].SizeType = SizeType.AutoSize;
                colorPresetSelector.Visible = true;
            }

            // The current selection is stored under the tree's previous type before
            // DefaultFolderType changes. The tree then filters by the new type and gets back any
            // stored non-null selection. Otherwise SelectedFolder is left unassigned here.
            FolderType folderType = FolderType;
            
            // Save currently selected folder based on previous folder type
            selectedFolders[controlFolders1.DefaultFolderType] = controlFolders1.SelectedFolder;
            
            // Change folder type
            controlFolders1.DefaultFolderType = folderType;
            controlFolders1.FilterFolderType = true;
            controlFolders1.ShowAllCompatibleAccounts = true;
            if (selectedFolders.TryGetValue(controlFolders1.DefaultFolderType, out Folder selectedFolder) &&
                selectedFolder != null)
            {
                controlFolders1.SelectedFolder = selectedFolder;
            }

        }

        /// <summary>
        /// Scrolls the preselected folder into view once the tree has loaded.
        /// </summary>
        private void controlFolders1_Load(object sender, EventArgs e)
        {
            controlFolders1.EnsureVisible();
        }

        private void textName_TextChanged(object sender, RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
        {
            // Re-evaluates OK after each edit.
            buttonOk.Enabled = OkButtonEnabled;
        }

        private void controlFolders1_FolderSelect(object sender, FolderChangeEventArgs e)
        {
            // Re-evaluates OK whenever the tree selection changes.
            buttonOk.Enabled = OkButtonEnabled;
        }

        /// <summary>
        /// OK requires a selected location and a name that is not empty or whitespace. The designer
        /// starts the button disabled, and only these two handlers change it.
        /// </summary>
        private bool OkButtonEnabled
        {
            get
            {
                return controlFolders1.SelectedFolder != null
                       && !string.IsNullOrWhiteSpace(textName.Text);
            }
        }
    }
}
