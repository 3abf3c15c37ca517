/*
 * Dialog that lets the user pick IMAP delegated accounts or public folders as subaccount paths,
 * shown as a grid of rows with a checkbox, a name and a path. One of the two static async
 * factories fetches the available entries from a DesktopSubaccountsAndIgnorePathsContext, builds
 * the form for that kind and stores a copy of the context whose path list is a deferred projection
 * over the form's rows. Ticking a checkbox, or adding a custom path through a validating
 * FormImapFolderPath dialog, calls ReloadAccounts, which refetches the entries from that context
 * and rebuilds the rows. Pressing OK turns the ticked rows into SelectedPaths for the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Protocols.Imap;
using RenriVel.Common.UI.Forms;

namespace RenriVel.UI.Forms
{
    public class FormImapSelectSubaccount : BorderlessBaseForm
    {
        /// <summary>
        /// Fixed for the life of the form; it decides which pair of context methods ReloadAccounts
        /// and the add button call.
        /// </summary>
        private readonly Kind kind;

        /// <summary>
        /// Stays null when the form is made with the public constructor, and then ReloadAccounts
        /// and the add button return at once.
        /// </summary>
        private DesktopSubaccountsAndIgnorePathsContext context;

        /// <summary>
        /// True while ReloadAccounts is awaiting and rebuilding, so checkbox changes made during a
        /// fetch start no second reload.
        /// </summary>
        private bool updatingAvailableSubaccounts;

        /// <summary>
        /// Shared by the grid, ReloadAccounts, the add button and the context's path projection, so
        /// edits go through this list rather than the grid.
        /// </summary>
        private readonly BindableList<UISubaccount> availableSubaccounts = [];

        public FormImapSelectSubaccount()
        {
            InitializeComponent();

            // Clears any columns that InitializeComponent set up, so the grid shows only the three
            // bound columns added here.
            controlDataGridPaths.Columns.Clear();
            var checkboxColumn = new Common.UI.Controls.ControlDataGrid.DataGridColumn("checkbox", string.Empty, 32)
            {
                ShowSortArrow = false,
                EditMode = Common.UI.Controls.ControlDataGrid.EditModeType.Editable,
                UseFixedWidth = true,
                ContentVerticalAlign = Common.UI.Controls.ControlDataGrid.VerticalAlignment.Center,
                ContentHorizontalAlign = HorizontalAlignment.Center,
                DisplayMode = Common.UI.Controls.ControlDataGrid.DataGridColumn.DisplayModeType.CheckBox
            };
            checkboxColumn.SetBindingCheckBox<UISubaccount>(item => item.Selected, item => item.Enabled, (item, value) =>
            {
                // The static Equals treats null or any value other than a boxed true as unticked;
                // the Selected setter then ignores the write on disabled rows.
                item.Selected = Equals(value, true);
            });
            controlDataGridPaths.Columns.Add(checkboxColumn);

            var accountColumn = new Common.UI.Controls.ControlDataGrid.DataGridColumn(Resources.UI.Forms.Name, 300)
            {
                ShowSortArrow = false
            };
            accountColumn.SetBinding<UISubaccount>(item => item.Name, null);
            controlDataGridPaths.Columns.Add(accountColumn);

            var pathColumn = new Common.UI.Controls.ControlDataGrid.DataGridColumn(Resources.UI.Forms.ImapOptionsIgnorePathsPathColumn, 300)
            {
                ShowSortArrow = false
            };
            pathColumn.SetBinding<UISubaccount>(item => item.DisplayPath, null);
            controlDataGridPaths.Columns.Add(pathColumn);
            // InitializeComponent turns headers off, so this must run after it for the headers to
            // show.
            controlDataGridPaths.ShowColumnHeader = true;

            controlDataGridPaths.SetDataSource(availableSubaccounts);
            controlDataGridPaths.ValueChanged += ControlDataGridPaths_ValueChanged;
        }

        private void ControlDataGridPaths_ValueChanged(object sender, Common.UI.Controls.ControlDataGrid.DataGridValueChangedEventArgs e)
        {
            // Name and path columns are bound without setters, so only the checkbox column can
            // change a row; a null column is skipped too.
            if (e.Column?.Name != "checkbox")
            {
                return;
            }

            ReloadAccounts();
        }

        /// <summary>
        /// Refetches the entries for the current kind and replaces every row, then restores the
        /// grid selection by matching path and wildcard.
        /// </summary>
        private async void ReloadAccounts()
        {
            if (context is null)
            {
                return;
            }

            // We don't want the user to reload accounts until the
            // task is completed

            if (updatingAvailableSubaccounts)
            {
                return;
            }

            updatingAvailableSubaccounts = true;

            // Get the potential subaccounts

            IEnumerable<ValueTuple<string, ImapAccountConfiguration.PathMatch, bool, bool>> getSubaccountsTask;
            switch (kind)
            {
                case Kind.DelegatedAccounts:
                    getSubaccountsTask = await context.GetAvailableDelegatedAccountsAsync();
                    break;
                case Kind.PublicFolders:
                    getSubaccountsTask = await context.GetAvailablePublicFoldersAsync();
                    break;
                default:
                    throw new NotSupportedException();
            }

            // Get the selected account

            var selected = controlDataGridPaths.SelectedItems.FirstOrDefault() as UISubaccount;

            // Modify the UI based on our findings while preserving
            // the selected account

            availableSubaccounts.Clear();
            // Tuple parts map to the row as Item1 name, Item2 path and wildcard, Item3 selected
            // and Item4 enabled.
            availableSubaccounts.AddRange(getSubaccountsTask.Select(a => new UISubaccount(
                a.Item1,
                a.Item2.Path,
                a.Item2.Wildcard,
                a.Item3,
                a.Item4
            )));

            if (selected != null)
            {
                // Rows are new objects after the rebuild, so the old selection is found by value:
                // a row for path "Shared/Team" with wildcard on is matched only by a new row with
                // that same path and wildcard on.
                var newSelected = availableSubaccounts.FirstOrDefault(a => a.Path == selected.Path && a.Wildcard == selected.Wildcard);
                if (newSelected != null)
                {
                    controlDataGridPaths.SelectedItems = [newSelected];
                }
            }
            // Cleared only after the rows and selection are rebuilt, so clicks during the whole
            // update are ignored.
            updatingAvailableSubaccounts = false;
        }

        /// <summary>
        /// Stays null until OK is pressed, so a canceled dialog leaves it null.
        /// </summary>
        public ImapAccountConfiguration.PathMatch[] SelectedPaths { get; private set; }

        public static async Task<FormImapSelectSubaccount> CreateDelegatedAccountsFormAsync(DesktopSubaccountsAndIgnorePathsContext context)
        {
            if (context.Account is null)
            {
                // nameof here yields just "Account".
                throw new ArgumentNullException(nameof(context.Account));
            }

            // Entries are fetched before the form exists, so the form opens already filled; since
            // context is assigned only after AddRange, no reload can run while the first rows are
            // added.
            var getSubaccountsTask = await context.GetAvailableDelegatedAccountsAsync();

            // The form keeps a with-copy of the context whose Parent is the form and whose path
            // list is a deferred Select over availableSubaccounts, so each enumeration reflects
            // the rows and ticks at that moment; the caller's context is not changed.
            var form = new FormImapSelectSubaccount(Kind.DelegatedAccounts);

            // Fix up initial data

            form.availableSubaccounts.AddRange(getSubaccountsTask.Select(a => new UISubaccount(
                a.Item1,
                a.Item2.Path,
                a.Item2.Wildcard,
                a.Item3,
                a.Item4
            )));

            // Create the context

            form.context = context with
            {
                Parent = form,
                DelegatedAccountPaths = form.availableSubaccounts.Select(a => (a.Path, a.Wildcard, a.Selected, a.Enabled))
            };

            return form;
        }

        public static async Task<FormImapSelectSubaccount> CreatePublicFoldersFormAsync(DesktopSubaccountsAndIgnorePathsContext context)
        {
            if (context.Account is null)
            {
                throw new ArgumentNullException(nameof(context.Account));
            }

            // Same steps as the delegated-accounts factory, but with the public-folder methods and
            // the PublicFolderPaths member of the copied context.
            var getSubaccountsTask = await context.GetAvailablePublicFoldersAsync();

            var form = new FormImapSelectSubaccount(Kind.PublicFolders);

            // Fix up initial data

            form.availableSubaccounts.AddRange(getSubaccountsTask.Select(a => new UISubaccount(
                a.Item1,
                a.Item2.Path,
                a.Item2.Wildcard,
                a.Item3,
                a.Item4
            )));

            // Create the context

            form.context = context with
            {
                Parent = form,
                PublicFolderPaths = form.availableSubaccounts.Select(a => (a.Path, a.Wildcard, a.Selected, a.Enabled))
            };

            return form;
        }

        private FormImapSelectSubaccount(Kind kind)
            : this()
        {
            this.kind = kind;
            // Text for the grid when it has no rows, chosen per kind; any other kind throws.
            controlDataGridPaths.NoItemsText = kind switch
            {
                Kind.DelegatedAccounts => Protocols.Imap.Resources.UI.DelegatedAccounts_NoAutodetectedPaths,
                Kind.PublicFolders => Protocols.Imap.Resources.UI.PublicFolders_NoAutodetectedPaths,
                _ => throw new NotSupportedException(),
            };
        }

        private void controlDataGridPaths_CellClicked(object sender, Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
        {

        }

        private void controlDataGridPaths_CellDoubleClicked(object sender, Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
        {
        }


        private async void buttonAddCustomPath_Click(object sender, EventArgs e)
        {
            if (context is null)
            {
                return;
            }

            // Candidate paths handed to the path dialog, fetched from the context for the current
            // kind.
            IEnumerable<string> paths;
            switch (kind)
            {
                case Kind.DelegatedAccounts:
                    paths = await context.GetAvailableDelegatedAccountCustomPathsAsync();
                    break;
                case Kind.PublicFolders:
                    paths = await context.GetAvailablePublicFolderCustomPathsAsync();
                    break;
                default:
                    throw new NotSupportedException();
            }

            // The using block disposes the path dialog once ShowDialog returns.
            using (var form = new FormImapFolderPath(paths))
            {
                form.Text = Protocols.Imap.Resources.UI.Subaccount_AddPath;
                form.WildcardText = kind switch
                {
                    Kind.DelegatedAccounts => Protocols.Imap.Resources.UI.DelegatedAccounts_LoadFromSubfolders,
                    Kind.PublicFolders => Protocols.Imap.Resources.UI.PublicFolders_LoadFromSubfolders,
                    _ => throw new NotSupportedException(),
                };

                // FormClosing runs synchronously, so the check for a path entered with OK blocks
                // here; a valid path lets the dialog close, an invalid one cancels the close and
                // keeps the dialog open for another try. Cancel or a null path closes without a
                // check.
                form.FormClosing += (s, i) =>
                {
                    if (form.DialogResult == DialogResult.OK && form.Path != null)
                    {
                        var task = kind switch
                        {
                            Kind.DelegatedAccounts => context.CheckIfNewDelegatedAccountPathIsValidAsync(form.Path),
                            Kind.PublicFolders => context.CheckIfNewPublicFolderPathIsValidAsync(form.Path),
                            _ => throw new NotSupportedException(),
                        };

                        // GetAwaiter().GetResult blocks the UI thread until the check finishes and
                        // rethrows its exception directly rather than wrapped.
                        if (task.GetAwaiter().GetResult())
                        {
                            return;
                        }

                        form.CloseReason = CloseReason.None;
                        i.Cancel = true;
                    }
                };

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Duplicates are judged by Path alone, so adding an existing path with the
                    // other wildcard choice is ignored.
                    if (form.Path != null)
                    {
                        // Do not add the path if it's a duplicate one

                        if (availableSubaccounts.Any(a => a.Path == form.Path))
                        {
                            return;
                        }

                        // Add the path to the list

                        var name = form.Wildcard ? "*" : context.GetNameFromPath(form.Path);
                        // A wildcard row is named "*"; a custom row starts ticked and enabled.
                        availableSubaccounts.Add(new UISubaccount(name, form.Path, form.Wildcard, true, true));
                        // The reload then replaces the rows with a fresh fetch from the context,
                        // keeping the grid selection if its path and wildcard are still listed.
                        ReloadAccounts();
                    }
                }
            }
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close makes the caller's ShowDialog return OK.
            DialogResult = DialogResult.OK;

            // Get the selected paths

            SelectedPaths = availableSubaccounts
                .Where(a => a.Selected)
                .Select(a => new ImapAccountConfiguration.PathMatch(a.Path, a.Wildcard))
                .ToArray();

            Close();
        }

        private System.ComponentModel.IContainer components;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelSubaccounts;
        private Common.UI.Controls.LabelEx labelPaths;
        private Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGridPaths;
        private Common.UI.Controls.OkSaveCancelTableLayoutPanel okSaveCancelTableLayoutPanel1;
        private Common.UI.Controls.ControlButton buttonAddCustomPath;
        private Common.UI.Controls.ControlButton buttonOk;
        private Common.UI.Controls.ControlButton buttonCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the label, the grid and the button row in one table; OK and Cancel also carry
        /// DialogResult values that end a modal dialog.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImapSelectSubaccount));
            tableLayoutPanelSubaccounts = new Common.UI.Controls.TableLayoutPanelEx();
            labelPaths = new Common.UI.Controls.LabelEx();
            controlDataGridPaths = new Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            okSaveCancelTableLayoutPanel1 = new Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            buttonAddCustomPath = new Common.UI.Controls.ControlButton();
            buttonOk = new Common.UI.Controls.ControlButton();
            buttonCancel = new Common.UI.Controls.ControlButton();
            tableLayoutPanelSubaccounts.SuspendLayout();
            okSaveCancelTableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanelSubaccounts
            // 
            resources.ApplyResources(tableLayoutPanelSubaccounts, "tableLayoutPanelSubaccounts");
            tableLayoutPanelSubaccounts.Controls.Add(labelPaths, 0, 0);
            tableLayoutPanelSubaccounts.Controls.Add(controlDataGridPaths, 0, 1);
            tableLayoutPanelSubaccounts.Controls.Add(okSaveCancelTableLayoutPanel1, 0, 2);
            tableLayoutPanelSubaccounts.Name = "tableLayoutPanelSubaccounts";
            // 
            // labelPaths
            // 
            resources.ApplyResources(labelPaths, "labelPaths");
            labelPaths.Name = "labelPaths";
            // 
            // controlDataGridPaths
            // 
            controlDataGridPaths.AutomaticallyResizeColumnsToFit = true;
            controlDataGridPaths.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(controlDataGridPaths, "controlDataGridPaths");
            controlDataGridPaths.EditableMode = Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.BoolValuesOnly;
            controlDataGridPaths.FullRowSelect = true;
            controlDataGridPaths.GridStyle = Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
            controlDataGridPaths.Name = "controlDataGridPaths";
            controlDataGridPaths.ShowColumnHeader = false;
            controlDataGridPaths.CellDoubleClicked += controlDataGridPaths_CellDoubleClicked;
            // 
            // okSaveCancelTableLayoutPanel1
            // 
            resources.ApplyResources(okSaveCancelTableLayoutPanel1, "okSaveCancelTableLayoutPanel1");
            okSaveCancelTableLayoutPanel1.Controls.Add(buttonAddCustomPath, 0, 0);
            okSaveCancelTableLayoutPanel1.Controls.Add(buttonOk, 2, 0);
            okSaveCancelTableLayoutPanel1.Controls.Add(buttonCancel, 3, 0);
            okSaveCancelTableLayoutPanel1.Name = "okSaveCancelTableLayoutPanel1";
            // 
            // buttonAddCustomPath
            // 
            resources.ApplyResources(buttonAddCustomPath, "buttonAddCustomPath");
            buttonAddCustomPath.Name = "buttonAddCustomPath";
            buttonAddCustomPath.Click += buttonAddCustomPath_Click;
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.IsHighlighted = true;
            buttonOk.Name = "buttonOk";
            buttonOk.Click += bOk_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // FormImapSelectSubaccount
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanelSubaccounts);
            DoubleBuffered = true;
            Name = "FormImapSelectSubaccount";
            tableLayoutPanelSubaccounts.ResumeLayout(false);
            tableLayoutPanelSubaccounts.PerformLayout();
            okSaveCancelTableLayoutPanel1.ResumeLayout(false);
            okSaveCancelTableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private enum Kind
        {
            DelegatedAccounts = 0,
            PublicFolders = 1
        }

        /// <summary>
        /// Row model bound to the grid columns; DisplayPath feeds the path column and Enabled
        /// decides whether the checkbox can change.
        /// </summary>
        private class UISubaccount
        {
            private bool selected;

            public UISubaccount(string name, string path, bool wildcard, bool selected, bool enabled)
            {
                Name = name;
                Path = path;
                // The constructor writes the field directly, so a disabled row can still start
                // ticked.
                this.selected = selected;
                Wildcard = wildcard;
                Enabled = enabled;
            }

            public string Name { get; }

            public string Path { get; }

            public string DisplayPath
            {
                get
                {
                    if (Wildcard)
                    {
                        // Wildcard rows show their path through the resource format string instead
                        // of the bare path.
                        return string.Format(Protocols.Imap.Resources.UI.Subaccounts_AllFrom, Path);
                    }
                    return Path;
                }
            }

            public bool Selected
            {
                get
                {
                    return selected;
                }

                set
                {
                    // Writes to a disabled row are dropped, so its tick state stays whatever the
                    // constructor gave it.
                    if(Enabled == false)
                    {
                        return;
                    }

                    selected = value;
                }
            }

            public bool Wildcard { get; set; }

            public bool Enabled { get; set; }
        }
    }
}
