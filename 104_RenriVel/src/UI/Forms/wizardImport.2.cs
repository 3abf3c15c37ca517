/*
 * Drives the import wizard's folder-access page and holds the small types its grids and lists use.
 * On macOS, when the selected importer reports folders that cannot yet be read, the page starts a
 * 200 ms timer whose ticks rebuild or refresh one status row per folder. Two string signatures
 * cache the last path set and the last allowed/denied state, so most ticks change nothing. Leaving
 * the page forward rechecks access, loads the source accounts and routes to the migration or
 * import page. Leaving it in either direction stops the timer.
 */
using System.ComponentModel;
using System.Text;
using RenriVel.Collections;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Import;
using RenriVel.Logging;
using RenriVel.UI.Importers;
using RenriVel.UI.Wizard;

namespace RenriVel.UI.Forms
{
    public partial class wizardImport : BorderlessBaseForm
    {
        private void wizardGrantFolderAccessPage_ShowFromNext(object sender, EventArgs e)
        {
            // The check is true only on macOS with at least one folder failing the access test;
            // otherwise wizard1.Next() moves past the page without it being shown.
            if (!IsAuthorizationRequiredToAccessFolder)
            {
                // Skip this page completely if no permission is required or to be granted.
                wizard1.Next();
                return;
            }

            var action = (ImportAction)controlDataGridActions.FocusedItem!;
            setImportMigrationHeader();

            // Fills the status rows once right away, so the page does not stay empty until the
            // first timer tick.
            UpdateFullDiskAccessControls();

            // Start timer to evaluate permissions.
            EnableFullDiskAccessTimer(true);
        }

        /// <summary>
        /// The next page is chosen by assigning e.Page; assigning this page itself keeps the user
        /// here.
        /// </summary>
        private void wizardGrantFolderAccessPage_CloseFromNext(object sender, RenriVel.UI.Wizard.PageEventArgs e)
        {
            // Re-evaluated from disk here instead of relying on the last timer result, which can
            // be up to one interval old.
            if (IsAuthorizationRequiredToAccessFolder)
            {
                // Folders are still not grated. Show warning message.
                RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.AllowFullDiscAccess, System.Windows.Forms.MessageBoxIcon.Warning);
                e.Page = wizardGrantFolderAccessPage;
                return;
            }

            // Stop timer as we don't want to check permissions anymore.
            EnableFullDiskAccessTimer(false);

            // Reading Accounts can still throw UnauthorizedAccessException after the folder test
            // passed; in that case the user is kept on this page with the same warning.
            try
            {
                // Get source data from where data will be imported/migrated.
                uiImportAccounts = accountImporter.Accounts
                    .Select(a => new UIImportAccount(a))
                    .ToList();
            }
            catch (UnauthorizedAccessException)
            {
                // We cannot get source data.
                RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.AllowFullDiscAccess, System.Windows.Forms.MessageBoxIcon.Warning);
                e.Page = wizardGrantFolderAccessPage;
                return;
            }

            // The radio choice made on the earlier page decides which page follows and whether the
            // migration grid is filled.
            if (radio_ImportOrMigration_Migration.Checked)
            {
                // Columns are defined before the data source is bound to the grid.
                defineMigrationDataGridColumns();
                controlDataGrid_Migration_Accounts.SetDataSource(new BindableList<UIImportAccount>(uiImportAccounts));

                // Grouping is used only when accounts come from more than one distinct
                // ProfileName; for example profiles "A", "A", "B" give two groups and a grouped
                // grid, while all "A" gives a flat list.
                if (uiImportAccounts.GroupBy(a => a.ProfileName).Count() > 1)
                {
                    // The group key binding is set before UseGroups is switched on.
                    controlDataGrid_Migration_Accounts.SetGroupBinding<global::RenriVel.UI.Importers.UIImportAccount>(item => item.ProfileName);
                    controlDataGrid_Migration_Accounts.HandleGroupsAutomatically = true;
                    controlDataGrid_Migration_Accounts.UseGroups = true;
                }
                else
                {
                    controlDataGrid_Migration_Accounts.UseGroups = false;
                }

                e.Page = wizardMigrationPage;
            }
            else
            {
                e.Page = wizardImportPage;
            }
        }

        /// <summary>
        /// Going back ends polling and always returns to the import-or-migration choice page.
        /// </summary>
        private void wizardGrantFolderAccessPage_CloseFromBack(object sender, RenriVel.UI.Wizard.PageEventArgs e)
        {
            // Stop timer, we don't need to evaluate permissions anymore.
            EnableFullDiskAccessTimer(false);

            e.Page = wizardImportOrMigrationPage;
        }

        /// <summary>
        /// Permission UI change visibility of permission controls.
        /// Only one set of controls should be visible to the user,
        /// either access is required, or wait for state changed,
        /// or access is granted by user/OS.
        /// </summary>
        private void ShowFullDiskAccessControls(bool show)
        {
            // Type based approach might be better.
            var helpers = new Control[]
            {
                label_FullDiskAccessTitle,
                label_FullDiskAccessDescription,
                tableLayoutPanel_FullDiskAccessStatusRows,
                button_FullDiskAccessOpen
            };
            // Applies the same visibility to all four helper controls.
            helpers.ToList().ForEach(x => x.Visible = show);

            // Showing the controls also starts polling, and hiding them stops it and clears the
            // cached state signature.
            EnableFullDiskAccessTimer(show);
        }

        /// <summary>
        /// Enabling does nothing while a timer already exists, so repeated calls never stack
        /// timers. Disabling drops the timer and clears fullDiskAccessStateSignature, so the next
        /// update reapplies icon visibility even if nothing changed. The path signature is left as
        /// is, so the rows are not rebuilt.
        /// </summary>
        private void EnableFullDiskAccessTimer(bool enable)
        {
            if (enable)
            {
                if (fullDiskAccessTimer is null)
                {
                    // The timer is created in the form's components container; a later enable call
                    // creates a fresh one because disabling sets the field to null.
                    fullDiskAccessTimer = new(components);
                    fullDiskAccessTimer.Tick += (object? sender, System.EventArgs e) => UpdateFullDiskAccessControls();
                    // Check permissions every 200ms.
                    fullDiskAccessTimer.Interval = 200;
                    fullDiskAccessTimer.Start();
                }
            }
            else
            {
                if (fullDiskAccessTimer is not null)
                {
                    fullDiskAccessTimer.Stop();
                    fullDiskAccessTimer = null;
                }
                fullDiskAccessStateSignature = null;
            }
        }

        /// <summary>
        /// Updates in two levels. When the set of folder paths changes, the rows are rebuilt. When
        /// only accessibility changes, the existing icons and labels are toggled. When neither
        /// changes, it returns early.
        /// </summary>
        private void UpdateFullDiskAccessControls()
        {
            // Created lazily and before any rebuild, because RebuildFullDiskAccessStatusRows sets
            // tooltips on this instance.
            fullDiskAccessPathToolTip ??= new System.Windows.Forms.ToolTip(components);

            var fullDiskAccessStatuses = GetFullDiskAccessStatuses();
            // For statuses ("/a", true) and ("/b", false) this gives "/a|/b" and the state
            // signature below gives "/a:1|/b:0"; the list is already sorted, so the same folders
            // always give the same string.
            var pathSignature = string.Join("|", fullDiskAccessStatuses.Select(s => s.Path));
            if (!string.Equals(fullDiskAccessPathsSignature, pathSignature, StringComparison.Ordinal))
            {
                // An empty status list gives an empty signature, and it still rebuilds once while
                // the stored value differs.
                RebuildFullDiskAccessStatusRows(fullDiskAccessStatuses);
                fullDiskAccessPathsSignature = pathSignature;
                // Newly built rows show both allowed and denied controls, so the state signature
                // is cleared to force visibility to be applied below.
                fullDiskAccessStateSignature = null;
            }

            var stateSignature = string.Join("|", fullDiskAccessStatuses.Select(s => $"{s.Path}:{(s.IsAccessible ? 1 : 0)}"));
            // Unchanged state is the usual case on a 200 ms tick and costs only the access checks
            // and string building.
            if (string.Equals(fullDiskAccessStateSignature, stateSignature, StringComparison.Ordinal))
            {
                return;
            }

            foreach (var status in fullDiskAccessStatuses)
            {
                // Rows are keyed by the exact path string, and statuses are already de-duplicated,
                // so each row is reached at most once.
                if (!fullDiskAccessStatusRows.TryGetValue(status.Path, out var rowControls))
                {
                    continue;
                }

                // Exactly one of each row's allowed and denied pairs is left visible.
                rowControls.AllowedIcon.Visible = status.IsAccessible;
                rowControls.AllowedLabel.Visible = status.IsAccessible;
                rowControls.DeniedIcon.Visible = !status.IsAccessible;
                rowControls.DeniedLabel.Visible = !status.IsAccessible;
            }

            fullDiskAccessStateSignature = stateSignature;
        }

        private void RebuildFullDiskAccessStatusRows(IReadOnlyList<(string Path, bool IsAccessible)> fullDiskAccessStatuses)
        {
            // Layout is suspended while all rows are replaced and resumed at the end, so the panel
            // lays out once.
            tableLayoutPanel_FullDiskAccessStatusRows.SuspendLayout();
            // The old row controls are removed with ClearAndDispose and the lookup map is emptied
            // in the same step, so the map never points at removed controls.
            tableLayoutPanel_FullDiskAccessStatusRows.Controls.ClearAndDispose();
            fullDiskAccessStatusRows.Clear();

            // The name column is as wide as the widest rendered display name plus 10 px, so a
            // widest name of 120 px gives 130 px. An empty list gives 0, which avoids calling Max
            // on an empty sequence, as that throws.
            var maximumWidth = fullDiskAccessStatuses.Count > 0
                ? fullDiskAccessStatuses.Max(s => System.Windows.Forms.TextRenderer.MeasureText(GetDisplayNameFromPath(s.Path), Font).Width)
                : 0;

            tableLayoutPanel_FullDiskAccessStatusRows.ColumnStyles.Clear();
            // Three columns: display name, icon and state text. The two later columns use a
            // default ColumnStyle, which sizes automatically.
            tableLayoutPanel_FullDiskAccessStatusRows.ColumnCount = 3;
            tableLayoutPanel_FullDiskAccessStatusRows.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, maximumWidth + 10));
            tableLayoutPanel_FullDiskAccessStatusRows.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel_FullDiskAccessStatusRows.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel_FullDiskAccessStatusRows.RowStyles.Clear();
            // One row per status, each getting a default row style inside the loop.
            tableLayoutPanel_FullDiskAccessStatusRows.RowCount = fullDiskAccessStatuses.Count;

            for (var rowIndex = 0; rowIndex < fullDiskAccessStatuses.Count; rowIndex++)
            {
                var status = fullDiskAccessStatuses[rowIndex];
                var displayName = GetDisplayNameFromPath(status.Path);

                // Fills its cell and shows only the last path segment; the full path is put in its
                // tooltip.
                var pathLabel = new RenriVel.Common.UI.Controls.LabelEx
                {
                    AutoSize = false,
                    Dock = System.Windows.Forms.DockStyle.Fill,
                    Margin = new System.Windows.Forms.Padding(0, 0, 10, 0),
                    Text = displayName,
                    TextAlign = System.Drawing.ContentAlignment.MiddleLeft
                };

                // Each row builds its own denied and allowed images through
                // FullDiskAccessStatusImageFromState.
                var deniedPictureBox = new System.Windows.Forms.PictureBox
                {
                    AutoSize = true,
                    Anchor = System.Windows.Forms.AnchorStyles.None,
                    Image = FullDiskAccessStatusImageFromState(false),
                    Margin = new System.Windows.Forms.Padding(0, 0, 5, 0),
                    SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom
                };

                var deniedLabel = new RenriVel.Common.UI.Controls.LabelEx
                {
                    AutoSize = true,
                    Anchor = System.Windows.Forms.AnchorStyles.None,
                    Margin = new System.Windows.Forms.Padding(5, 0, 15, 0),
                    Text = Resources.UI.Forms.Denied
                };

                var allowedPictureBox = new System.Windows.Forms.PictureBox
                {
                    AutoSize = true,
                    Anchor = System.Windows.Forms.AnchorStyles.None,
                    Image = FullDiskAccessStatusImageFromState(true),
                    Margin = new System.Windows.Forms.Padding(0, 0, 5, 0),
                    SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom
                };

                var allowedLabel = new RenriVel.Common.UI.Controls.LabelEx
                {
                    AutoSize = true,
                    Anchor = System.Windows.Forms.AnchorStyles.None,
                    Margin = new System.Windows.Forms.Padding(5, 0, 15, 0),
                    Text = Resources.UI.Forms.Allowed
                };

                // Tooltips carry the full path, and the icon and label tooltips add the state text
                // on a second line.
                fullDiskAccessPathToolTip.SetToolTip(pathLabel, status.Path);
                fullDiskAccessPathToolTip.SetToolTip(deniedPictureBox, status.Path + "\r\n" + Resources.UI.Forms.Denied);
                fullDiskAccessPathToolTip.SetToolTip(deniedLabel, status.Path + "\r\n" + Resources.UI.Forms.Denied);
                fullDiskAccessPathToolTip.SetToolTip(allowedPictureBox, status.Path + "\r\n" + Resources.UI.Forms.Allowed);
                fullDiskAccessPathToolTip.SetToolTip(allowedLabel, status.Path + "\r\n" + Resources.UI.Forms.Allowed);

                tableLayoutPanel_FullDiskAccessStatusRows.RowStyles.Add(new System.Windows.Forms.RowStyle());
                tableLayoutPanel_FullDiskAccessStatusRows.Controls.Add(pathLabel, 0, rowIndex);
                // Both the denied and the allowed pair are added with column 1 or 2 in the same
                // row; UpdateFullDiskAccessControls then shows only one pair.
                tableLayoutPanel_FullDiskAccessStatusRows.Controls.Add(deniedPictureBox, 1, rowIndex);
                tableLayoutPanel_FullDiskAccessStatusRows.Controls.Add(deniedLabel, 2, rowIndex);
                tableLayoutPanel_FullDiskAccessStatusRows.Controls.Add(allowedPictureBox, 1, rowIndex);
                tableLayoutPanel_FullDiskAccessStatusRows.Controls.Add(allowedLabel, 2, rowIndex);

                // Only the four state controls are stored, because the path label never changes
                // after a rebuild.
                fullDiskAccessStatusRows[status.Path] = new FullDiskAccessStatusRowControls
                {
                    DeniedIcon = deniedPictureBox,
                    DeniedLabel = deniedLabel,
                    AllowedIcon = allowedPictureBox,
                    AllowedLabel = allowedLabel
                };
            }

            tableLayoutPanel_FullDiskAccessStatusRows.ResumeLayout();
        }

        /// <summary>
        /// Cheap way to check if Full Disk Access had been granted.
        /// </summary>
        public bool IsAuthorizationRequiredToAccessFolder => OperatingSystem.IsMacOS() && GetFoldersWaitingForAccessRights().Count > 0;

        /// <summary>
        /// Only importers implementing IImporterWithFullDiskAccess can report folders; a null path
        /// list counts as empty and empty entries are skipped. Unlike GetFullDiskAccessStatuses,
        /// duplicates are not removed, but the property above only needs the count to be above
        /// zero.
        /// </summary>
        public IReadOnlyList<string> GetFoldersWaitingForAccessRights()
        {
            var waitingFolders = new List<string>();
            if (accountImporter is IImporterWithFullDiskAccess fullDiskAccessImporter)
            {
                foreach (var directory in fullDiskAccessImporter.GetDirectoryPathsForTestingAccessRights() ?? [])
                {
                    if (!string.IsNullOrEmpty(directory) && !HasDirectoryAccess(directory))
                    {
                        waitingFolders.Add(directory);
                    }
                }
            }

            return waitingFolders;
        }

        /// <summary>
        /// Folders are tested in the importer's order, then de-duplicated case-insensitively,
        /// keeping the first entry, and sorted case-insensitively. For example "/Mail", "/mail",
        /// "/Calendars" become "/Calendars", "/Mail".
        /// </summary>
        private IReadOnlyList<(string Path, bool IsAccessible)> GetFullDiskAccessStatuses()
        {
            if (accountImporter is not IImporterWithFullDiskAccess fullDiskAccessImporter)
            {
                return [];
            }

            var statuses = new List<(string Path, bool IsAccessible)>();
            foreach (var directory in fullDiskAccessImporter.GetDirectoryPathsForTestingAccessRights() ?? [])
            {
                if (string.IsNullOrEmpty(directory))
                {
                    continue;
                }

                statuses.Add((directory, HasDirectoryAccess(directory)));
            }

            return statuses
                .GroupBy(s => s.Path, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .OrderBy(s => s.Path, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Only UnauthorizedAccessException counts as denied. Any other failure, such as a missing
        /// folder or an I/O error, returns true, so it does not keep the page waiting.
        /// </summary>
        private static bool HasDirectoryAccess(string folder)
        {
            try
            {
                using var entries = System.IO.Directory.EnumerateFileSystemEntries(folder).GetEnumerator();
                // Advancing once makes the lazy enumeration actually open the directory; the
                // result is ignored, so an empty but readable folder counts as accessible.
                entries.MoveNext();
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch
            {
                return true;
            }
        }

        private static string GetDisplayNameFromPath(string fullPath)
        {
            // Trailing separators are trimmed first, so "/Library/Mail/" becomes "Mail"; a root
            // such as "/" trims to an empty name and the full path is shown instead.
            var name = System.IO.Path.GetFileName(fullPath.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar));
            return !string.IsNullOrEmpty(name) ? name : fullPath;
        }

        private System.Drawing.Image FullDiskAccessStatusImageFromState(bool granted)
        {
            // A 20×20 variant of the Marked image is recolored, with orange (255, 165, 0) passed
            // as the source color and green for granted or red for denied as the replacement.
            return RenriVel.NullabilityExtensions
                .EnsureNotNull(MultiResImageResources.Marked.GetSuitableImageForSize(new(20, 20)))
                .RecolorImage(System.Drawing.Color.FromArgb(255, 165, 0), granted ? System.Drawing.Color.Green : System.Drawing.Color.Red);
        }

        private void button_FullDiskAccessOpen_Click(object sender, EventArgs e)
        {
        }

        private void button_NavigateToFolder_Click(object sender, EventArgs e)
        {
            if (accountImporter is not IImporterWithFullDiskAccess fullDiskAccessImporter)
            {
                return;
            }

            // FirstOrDefault on the tuple list returns a default tuple whose Path is null when
            // nothing is denied, which sends the choice to the fallback below.
            var firstDeniedPath = GetFullDiskAccessStatuses()
                .FirstOrDefault(s => !s.IsAccessible)
                .Path;
            // The first denied folder in sorted order is preferred; otherwise the importer's first
            // listed folder is used, and it may be null when the list is null or empty.
            var selectedDirectory = !string.IsNullOrEmpty(firstDeniedPath)
                ? firstDeniedPath
                : fullDiskAccessImporter.GetDirectoryPathsForTestingAccessRights()?.FirstOrDefault();
            // With no folder to show, no dialog opens; otherwise a folder browser opens at that
            // path.
            if (selectedDirectory is not null)
            {
                using var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                folderBrowserDialog.SelectedPath = selectedDirectory;
                folderBrowserDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Type of action, where are two groups:
        /// - Application
        /// - File
        /// </summary>
        private enum ImportGroup
        {
            /// <summary>
            /// ImportAction turns this value into localized group text, so Application and File are
            /// the only two groups.
            /// </summary>
            Application,
            File
        }

        /// <summary>
        /// Supported application and formats.
        /// </summary>
        public enum ImportType
        {
            Outlook,
            OutlookExpress,
            WindowsAddressBook,
            WindowsMail,
            WindowsLiveMail,
            IncrediMail,
            Thunderbird,
            Postbox,
            MailApp,
            GalleFen,
            EmlFolder,
            TheBat,
            iCalendar,
            vCard,
            vNote,
            csv,
            mbox,
            pst,
            olm,
            settings,
            rwz,
            emdf
        }

        /// <summary>
        /// Actions within DataGrid.
        /// </summary>
        private class ImportAction
        {
            /// <summary>
            /// This action group as <see cref="ImportGroup"/>.
            /// </summary>
            public string Group { get; private set; }

            /// <summary>
            /// Type of this action.
            /// </summary>
            public ImportType Type { get; private set; }

            /// <summary>
            /// Localized branch text to show to the user.
            /// </summary>
            public string Label { get; private set; }
        
            /// <summary>
            /// Action constructor.
            /// </summary>
            /// <param name="group"><see cref="ImportGroup"/>.</param>
            /// <param name="type"><see cref="ImportType"/>.</param>
            /// <param name="label">Localized display text.</param>
            public ImportAction(ImportGroup group, ImportType type, string label)
            {
                // Group holds the localized text and not the enum value, so anything grouping by
                // Group compares that text.
                Group = group == ImportGroup.Application
                    ? RenriVel.Resources.Importers.Importers_base.Applications
                    : RenriVel.Resources.Importers.Importers_base.Files;
                Type = type;
                Label = label;
            }
        }

        /// <summary>
        /// Type to remember target account in UIX
        /// </summary>
        public class UITargetAccount
        {
            /// <summary>
            /// New or existing account obtained during before import/migration process.
            /// </summary>
            private readonly global::RenriVel.Accounts.IAccountWithFolder account;

            /// <summary>
            /// UI text to show information which account will be used for the process.
            /// </summary>
            private readonly string label;

            /// <summary>
            /// Account for selected service.
            /// </summary>
            public global::RenriVel.Accounts.IAccountWithFolder Account => account;

            /// <summary>
            /// Get text to show target account.
            /// </summary>
            public string Label => label;

            /// <summary>
            /// Create new target account.
            /// </summary>
            /// <param name="account">Account with selected service.</param>
            /// <param name="label">Text to show.</param>
            public UITargetAccount(global::RenriVel.Accounts.IAccountWithFolder account, string label)
            {
                this.account = account;
                this.label = label;
            }

            /// <summary>
            /// Returning the label lets controls that display items through ToString show the label
            /// text.
            /// </summary>
            public override string ToString()
            {
                return label;
            }
        }

        /// <summary>
        /// Pairs a display name with an arbitrary data object; Import is the only member that can
        /// change after construction.
        /// </summary>
        public class UIAccount
        {
            public string DisplayName { get; private set; }
            public object Data { get; private set; }
            public bool Import { get; set; }

            public UIAccount(string displayName, object data)
            {
                DisplayName = displayName;
                Data = data;
            }
        }

        /// <summary>
        /// Available services to what could be data migrated.
        /// </summary>
        private class UIServiceItem
        {
            private readonly global::RenriVel.Accounts.AccountType accountType;
            /// <summary>
            /// Starts as true, so every service item begins selected.
            /// </summary>
            private bool check = true;

            public UIServiceItem(global::RenriVel.Accounts.AccountType accountType)
            {
                this.accountType = accountType;
            }

            public RenriVel.Common.UI.ImageList.ImageList? ServiceImage
            {
                get
                {
                    // Flags are tested in the order Mail, Calendar, Contact, Chat and the first
                    // match wins, so Mail combined with Calendar shows the Read image; a type with
                    // none of these flags has no image.
                    if ((accountType & global::RenriVel.Accounts.AccountType.Mail) != 0)
                    {
                        return MultiResImageResources.Read;
                    }
                    if ((accountType & global::RenriVel.Accounts.AccountType.Calendar) != 0)
                    {
                        return MultiResImageResources.Month;
                    }
                    if ((accountType & global::RenriVel.Accounts.AccountType.Contact) != 0)
                    {
                        return MultiResImageResources.UserOutline;
                    }

                    if ((accountType & global::RenriVel.Accounts.AccountType.Chat) != 0)
                    {
                        return MultiResImageResources.Chat;
                    }

                    return null;
                }
            }

            public string DisplayName
            {
                // The text comes from DesktopAccountUtils for the stored account type and is not
                // cached.
                get { return global::RenriVel.Accounts.DesktopAccountUtils.AccountTypeToString(accountType); }
            }

            public bool Checked
            {
                get { return check; }
                set { check = value; }
            }

            public global::RenriVel.Accounts.AccountType AccountType
            {
                get { return accountType; }
            }
        }

        /// <summary>
        /// Holds an EncodingInfo together with its Encoding, so a list can show the display name
        /// and still hand back the usable encoding.
        /// </summary>
        private class UIEncodingInfo
        {
            private readonly Encoding encoding;
            private readonly EncodingInfo encodingInfo;

            public Encoding Encoding => encoding;

            public EncodingInfo EncodingInfo => encodingInfo;

            public UIEncodingInfo(EncodingInfo info, Encoding encoding)
            {
                this.encodingInfo = info;
                this.encoding = encoding;
            }

            public override string ToString()
            {
                // Lists show the EncodingInfo display name instead of the type name.
                return encodingInfo.DisplayName;
            }
        }

        private enum EmlImportApplication
        {
            WindowsMail,
            WindowsLiveMail
        }

        /// <summary>
        /// Every property is required and init-only, so a row entry always has all four controls
        /// set when it is created.
        /// </summary>
        private sealed class FullDiskAccessStatusRowControls
        {
            public required Control DeniedIcon { get; init; }
            public required Control DeniedLabel { get; init; }
            public required Control AllowedIcon { get; init; }
            public required Control AllowedLabel { get; init; }
        }

        internal static bool SupportsBrowserDisplay(Encoding encoding)
        {
            // Reading IsBrowserDisplay can throw NotSupportedException for some encodings; such
            // encodings are reported as not supported for browser display.
            try { return encoding.IsBrowserDisplay; }
            catch (NotSupportedException) { return false; }
        }
    }
}
