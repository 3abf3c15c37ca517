/*
 * Shows a borderless dialog where the user searches a Folder's principals by text and picks one or
 * more of them from a grid. The constructor adds a single display-name column and runs an empty
 * search at once. The Search button reruns the search with the typed text. Each search cancels the
 * one before it and posts its results back to the caller's synchronization context, where results
 * for a closed form or a superseded search are dropped. A counter of running searches drives the
 * busy indicator, and SelectedPrincipals reads the grid's current selection.
 */
using RenriVel.Accounts.AccessControl;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Commands;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    public class FormSelectPrincipal : BorderlessBaseForm
    {
        private readonly Folder folder;
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Number of searches whose callback has not yet run; changed only through
        /// IncrementWaiting.
        /// </summary>
        private int waiting;
        private System.ComponentModel.IContainer components;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textSearch;
        private ControlDataGrid datagridPrincipals;
        private ControlButton buttonSearch;
        private ControlButton buttonOk;
        private ControlButton buttonCancel;
        private LabelEx labelSearch;
        private OkSaveCancelTableLayoutPanel tableLayoutPanel1;
        private ControlWaiting controlWaiting1;

        private FormSelectPrincipal()
        {
            InitializeComponent();
        }

        public FormSelectPrincipal(Folder folder)
            : this()
        {
            this.folder = folder;

            var columnPrincipal = new DataGridColumn("principal", RenriVel.Resources.UI.Forms.GroupOrUserNames, 100);
            columnPrincipal.SetBinding<PrincipalReference>(item => item.DisplayName);
            datagridPrincipals.Columns.Add(columnPrincipal);

            textSearch.GotFocus += textSearch_GotFocus;

            // Empty text with autoSelect false fills the initial list without moving focus.
            Search("", false);
        }

        private void Search(string text, bool autoSelect)
        {
            // Captured on the calling thread so the callback can post its grid update back to that
            // thread.
            var context = SynchronizationContext.Current;

            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }

            // The local copy ties this callback to its own token. A later Search cancels it, so
            // this callback's results are then dropped.
            CancellationTokenSource newCancellationTokenSource = cancellationTokenSource = new CancellationTokenSource();

            // Balanced by the decrement at the end of the callback, which runs whatever the
            // completion status. Two overlapping searches take the count 1, 2, then back to 0.
            IncrementWaiting(1);

            folder.GetPrincipalsAsync(text, cancellationTokenSource.Token, (eventArgs, principals) =>
            {
                if (eventArgs.CompletionStatus == CompletionStatus.RanToCompletion)
                {
                    context.Post(a =>
                    {
                        // The form may have closed before the posted work runs.
                        if (IsDisposed)
                        {
                            return;
                        }

                        if (newCancellationTokenSource != null && newCancellationTokenSource.IsCancellationRequested)
                        {
                            return;
                        }

                        // A null result becomes an empty list, which clears the grid.
                        var accessControlCollection = principals != null ? new Collections.BindableList<PrincipalReference>(principals) : new Collections.BindableList<PrincipalReference>();

                        // A fresh data source has no focused item yet, so Enter runs another
                        // search until a row gets focus.
                        buttonOk.Enabled = false;
                        AcceptButton = buttonSearch;

                        datagridPrincipals.SetDataSource(accessControlCollection);

                        // Auto-selects only for a search the user started that returned exactly
                        // one match.
                        if (accessControlCollection.Count == 1 & autoSelect)
                        {
                            datagridPrincipals.SelectFirst();
                            datagridPrincipals.Focus();
                        }
                    }, null);
                }

                IncrementWaiting(-1);
            });
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            Search(textSearch.Text, true);
        }

        private void textSearch_GotFocus(object sender, EventArgs e)
        {
            AcceptButton = buttonSearch;
        }

        private void datagridPrincipals_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
        {
            // A focused row enables OK and makes Enter accept the dialog. With no focused row,
            // Enter searches again.
            if ((object)datagridPrincipals.FocusedItem != null)
            {
                buttonOk.Enabled = true;
                AcceptButton = buttonOk;
            }
            else
            {
                buttonOk.Enabled = false;
                AcceptButton = buttonSearch;
            }
        }

        private void datagridPrincipals_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            // Double-clicking a row accepts the dialog just as the OK button does.
            DialogResult = DialogResult.OK;
            Close();
        }

        public System.Collections.Generic.IEnumerable<PrincipalReference> SelectedPrincipals
        {
            // The grid allows multi-select, so this can yield several items. Items that are not
            // PrincipalReference are skipped.
            get { return ((System.Collections.IEnumerable)datagridPrincipals.SelectedItems).OfType<PrincipalReference>(); }
        }

        private void IncrementWaiting(int n)
        {
            this.SafeBeginInvoke(() =>
            {
                waiting += n;
                // The indicator is shown and enabled only while at least one search is still
                // running.
                controlWaiting1.Enabled = controlWaiting1.Visible = waiting > 0;
            });
        }

        private void textSearch_Enter(object sender, EventArgs e)
        {
            AcceptButton = buttonSearch;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form in four rows: the label, then the search box and Search button, then
        /// the grid, then the busy indicator with OK and Cancel. The initial AcceptButton is OK,
        /// but the constructor's first search resets it to Search.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectPrincipal));
            textSearch = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            buttonSearch = new ControlButton();
            buttonOk = new ControlButton();
            buttonCancel = new ControlButton();
            datagridPrincipals = new ControlDataGrid();
            labelSearch = new LabelEx();
            tableLayoutPanel1 = new OkSaveCancelTableLayoutPanel();
            controlWaiting1 = new ControlWaiting();
            ShowIcon = false;
            ShowInTaskbar = false;
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // textSearch
            // 
            resources.ApplyResources(textSearch, "textSearch");
            tableLayoutPanel1.SetColumnSpan(textSearch, 2);
            textSearch.Name = "textSearch";
            textSearch.Enter += textSearch_Enter;
            // 
            // buttonSearch
            // 
            resources.ApplyResources(buttonSearch, "buttonSearch");
            buttonSearch.Name = "buttonSearch";
            buttonSearch.Click += buttonSearch_Click;
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            ((ControlToolStripButton)buttonOk).DialogResult = DialogResult.OK;
            buttonOk.Name = "buttonOk";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            ((ControlToolStripButton)buttonCancel).DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // datagridPrincipals
            // 
            resources.ApplyResources(datagridPrincipals, "datagridPrincipals");
            datagridPrincipals.AutomaticallyResizeColumnsToFit = true;
            datagridPrincipals.BorderStyle = BorderStyle.FixedSingle;
            tableLayoutPanel1.SetColumnSpan(datagridPrincipals, 3);
            datagridPrincipals.MultiSelect = true;
            datagridPrincipals.Name = "datagridPrincipals";
            datagridPrincipals.FocusedIndexChanged += datagridPrincipals_FocusedIndexChanged;
            datagridPrincipals.CellDoubleClicked += datagridPrincipals_CellDoubleClicked;
            // 
            // labelSearch
            // 
            resources.ApplyResources(labelSearch, "labelSearch");
            tableLayoutPanel1.SetColumnSpan(labelSearch, 3);
            labelSearch.Name = "labelSearch";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(labelSearch, 0, 0);
            tableLayoutPanel1.Controls.Add(textSearch, 0, 1);
            tableLayoutPanel1.Controls.Add(buttonSearch, 2, 1);
            tableLayoutPanel1.Controls.Add(datagridPrincipals, 0, 2);
            tableLayoutPanel1.Controls.Add(controlWaiting1, 0, 3);
            tableLayoutPanel1.Controls.Add(buttonOk, 1, 3);
            tableLayoutPanel1.Controls.Add(buttonCancel, 2, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // controlWaiting1
            // 
            resources.ApplyResources(controlWaiting1, "controlWaiting1");
            controlWaiting1.Name = "controlWaiting1";
            controlWaiting1.ShowInAutomationContentView = false;
            controlWaiting1.TabStop = false;
            controlWaiting1.Enter += textSearch_Enter;
            // 
            // FormSelectPrincipal
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            MinimizeBox = false;
            MaximizeBox = false;
            Controls.Add(tableLayoutPanel1);
            Name = "FormSelectPrincipal";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
    }
}
