/*
 * Shows the quick actions held by Program.QuickActionsManager in a two-column grid and lets the
 * user create, edit, duplicate, delete and reorder them. Each change is sent to the manager, and
 * RefreshQuickActions then rebuilds the grid from the manager's current list, restores focus and
 * recomputes the toolbar button states through UpdateUpDownButtons. Drag-and-drop reordering has
 * no move logic of its own: it calls the move up or move down handler once per row crossed. While
 * a drag is over the grid, dragDropDelimiterLine records the drop position, and the AfterPaint
 * handler draws a marker line there. The static openedForm field keeps a single window alive;
 * ShowQuickActions reuses it and OnFormClosed clears it.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Common.UI.Themes;
using RenriVel.Filters;
using RenriVel.QuickActions;
using RenriVel.Resources.Filters;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Shortcuts;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using UIResources = RenriVel.Resources.UI.Forms;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public partial class formQuickActionManager : BorderlessBaseFormWithToolbar
    {

        /// <summary>
        /// The constructor is private, so only code inside this class can create the form, and
        /// ShowQuickActions is the place that does.
        /// </summary>
        private formQuickActionManager()
        {
            InitializeComponent();

            // prepare stripbuttons (since there is no way to setup images via designer)
            stripButton_ActionButton.ImageList = MultiResImageResources.New;

            stripButton_Edit.ImageList = MultiResImageResources.Edit;
            stripButton_Delete.ImageList = MultiResImageResources.Trash;
            stripButton_MoveUp.ImageList = MultiResImageResources.Up;
            stripButton_MoveDown.ImageList = MultiResImageResources.Down;
            stripButton_Duplicate.ImageList = MultiResImageResources.Duplicate;

            // The name column is read-only, may show emoji, and gets its text from the Name
            // binding set on the next line.
            nameColumn = new DataGridColumn(string.Empty, 200)
            {
                PreferredWidth = 170,
                Text = UIResources.QuickActionName,
                EditMode = EditModeType.ReadOnly,
                MayContainEmoji = true
            };

            nameColumn.SetBinding<IQuickAction>(x => x.Name);

            // Custom binding means this column has no property binding;
            // dataGridQuickActions_CellNeedText supplies its text row by row.
            shortcutColumn = new DataGridColumn(string.Empty, 50)
            {
                UseCustomBinding = true,
                Text = UIResources.QuickActionShortcut,
                EditMode = EditModeType.ReadOnly
            };

            // The columns must be in place before OnLoad calls RefreshQuickActions and sets the
            // data source.
            SetDatagridColumns();

            // These handlers are hooked up in code, while the grid's focus, double-click and
            // cell-text events are wired in InitializeComponent; AllowDrop on the grid is also set
            // there.
            dataGridQuickActions.AfterPaint += dataGridQuickActions_AfterPaint;
            dataGridQuickActions.ItemDrag += dataGridQuickActions_ItemDrag;
            dataGridQuickActions.DragDrop += dataGridQuickActions_DragDrop;
            dataGridQuickActions.DragEnter += dataGridQuickActions_DragEnter;
            dataGridQuickActions.DragOver += dataGridQuickActions_DragOver;
            dataGridQuickActions.DragLeave += dataGridQuickActions_DragLeave;

            // The icons are loaded only at runtime, never in the designer.
            if (!UIUtils.DesignMode)
            {
                Icon = Properties.Resources.icon_quickaction;
                IconLight = Properties.Resources.icon_quickaction_white;
            }
        }

        /// <summary>
        /// Holds the single open window, or null when none is open; OnFormClosed resets it to null.
        /// </summary>
        private static formQuickActionManager? openedForm;

        /// <summary>
        /// A second call brings the existing window back with CommonUIUtils.Restore instead of
        /// opening another one.
        /// </summary>
        public static void ShowQuickActions()
        {
            if (openedForm is not null)
            {
                CommonUIUtils.Restore(openedForm);
            }
            else
            {
                openedForm = new();
                openedForm.Show();
            }
        }

        /// <summary>
        /// The clear and re-add happen between BeginUpdate and EndUpdate, so the grid is not
        /// redrawn with an empty column set.
        /// </summary>
        private void SetDatagridColumns()
        {
            dataGridQuickActions.BeginUpdate();
            dataGridQuickActions.Columns.Clear();
            dataGridQuickActions.Columns.Add(nameColumn);
            dataGridQuickActions.Columns.Add(shortcutColumn);
            dataGridQuickActions.EndUpdate();
        }

        /// <summary>
        /// The list is loaded first; if the branding features lack the QuickActions flag, the form
        /// closes right after loading, and OnFormClosed then clears openedForm.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            RefreshQuickActions();

            if (!BrandingUtils.Features.HasFlag(ApplicationFeatures.QuickActions))
                Close();
        }

        /// <summary>
        /// Clearing the field lets the next ShowQuickActions call build a new form instead of
        /// restoring a closed one.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            openedForm = null;

            base.OnFormClosed(e);
        }

        /// <summary>
        /// Gives the waiting overlay the grid's background color under the current theme.
        /// </summary>
        protected override void setTheme(IColorTheme theme)
        {
            base.setTheme(theme);

            controlWaiting.BackColor = dataGridQuickActions.BackColor;
        }

        /// <summary>
        /// Escape closes the form, and returning true stops any further handling of the key.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Select-all and Delete are handled at form level before the focused control sees them;
        /// returning true consumes the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData.IsSelectAll())
            {
                dataGridQuickActions.SelectAll();
                return true;
            }

            if (keyData.Compat() == Keys.Delete)
            {
                DeleteQuickActions();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// There are two paths. With more than one row selected, it asks once, with No as the
        /// default, and deletes all of them. Otherwise it deletes the focused item, and asks first
        /// only while AskBeforeDeletingQuickAction is set.
        /// </summary>
        private void DeleteQuickActions()
        {
            if (dataGridQuickActions.SelectedItemsCount > 1)
            {
                var td = new TaskDialog
                {
                    Content = UIResources.formQuickActionManagerDeleteAllSelectedQuickActionsDescription,
                    MainIcon = MessageBoxIcon.Question,
                    WindowTitle = UIResources.formQuickActionManagerDeleteAllSelectedQuickActionsTitle,
                    CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                    DefaultButton = (int)DialogResult.No
                };
                
                if (td.Show(this) is not (int)DialogResult.Yes)
                    return;

                // ToList takes a snapshot of the selection before any deletion.
                // OfType<QuickAction> skips selected items of any other IQuickAction type.
                foreach (var item in dataGridQuickActions.SelectedItems.OfType<QuickAction>().ToList())
                {
                    Program.QuickActionsManager.DeleteQuickAction(item);
                }

                // This path returns after refreshing and does not give focus back to the grid,
                // unlike the single-item path.
                RefreshQuickActions();
                return;
            }
            else if (dataGridQuickActions.FocusedItem is not null)
            {
                // This cast throws if the focused item is an IQuickAction that is not a
                // QuickAction.
                var quickActionToDelete = (QuickAction)dataGridQuickActions.FocusedItem;

                if (Program.Settings.AskBeforeDeletingQuickAction)
                {
                    var td = new TaskDialog
                    {
                        Content = string.Format(UIResources.QuickActionDeleteDescription, quickActionToDelete.Name),
                        MainIcon = MessageBoxIcon.Question,
                        WindowTitle = UIResources.QuickActionDeleteTitle,
                        CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                        DefaultButton = (int)DialogResult.Yes,
                        VerificationFlagChecked = false,
                        VerificationText = Controls_base.DontAskMeAgain
                    };

                    // The setting changes only on Yes: ticking "don't ask again" and then pressing
                    // Yes turns the question off. Pressing No returns and leaves the setting
                    // unchanged.
                    if (td.Show(this) is not (int)DialogResult.Yes)
                        return;
                    else
                        Program.Settings.AskBeforeDeletingQuickAction = !td.VerificationFlagChecked;
                }

                if (quickActionToDelete is not null)
                {
                    Program.QuickActionsManager.DeleteQuickAction(quickActionToDelete);
                }
            }
            // Also reached when nothing is focused and no more than one row is selected; the list
            // is then just reloaded and the grid focused.
            RefreshQuickActions();
            dataGridQuickActions.Select();
        }

        /// <summary>
        /// Reloads the whole list from the manager. When selectedRule is given, the grid tries to
        /// focus that object. If the grid then reports no focused row and rows exist, the first row
        /// is selected as a fallback.
        /// </summary>
        private void RefreshQuickActions(IQuickAction? selectedRule = null)
        {
            dataGridQuickActions.BeginUpdate();

            // A new BindableList is built from a fresh copy of the manager's list on every
            // refresh.
            dataGridQuickActions.SetDataSource(new BindableList<IQuickAction>(Program.QuickActionsManager.GetQuickActions().ToList()));
            dataGridQuickActions.SelectFirst();

            if (selectedRule is not null)
            {
                dataGridQuickActions.FocusedItem = selectedRule;

                if (dataGridQuickActions.FocusedIndex >= 0)
                {
                    // The selection is narrowed to the focused row. After a move, exactly one item
                    // is then selected, which UpdateUpDownButtons needs in order to keep the move
                    // buttons enabled.
                    dataGridQuickActions.SelectedIndices = new int[] { dataGridQuickActions.FocusedIndex };
                }
            }

            if (dataGridQuickActions.FocusedIndex < 0 && dataGridQuickActions.ItemsCount > 0)
            {
                dataGridQuickActions.SelectFirst();
            }

            dataGridQuickActions.EnsureVisible();
            dataGridQuickActions.EndUpdate();

            // The button states depend on the new list and the selection, so they are recomputed
            // after every reload.
            UpdateUpDownButtons();
        }
        
        /// <summary>
        /// The editor is opened with null for a new action, and the list is reloaded after the
        /// dialog closes, whatever its result.
        /// </summary>
        private void stripButtonNewQuickAction_Click(object? sender, EventArgs e)
        {
            using var frm = new formQuickAction(null);
            frm.ShowDialog(this);
            RefreshQuickActions();
        }

        /// <summary>
        /// Opens the editor for the focused item and records it in activeQuickAction. An
        /// InvalidOperationException raised while creating or showing the editor is shown in an
        /// error box.
        /// </summary>
        private void stripButtonModifyQuickAction_Click(object? sender, EventArgs e)
        {
            if (dataGridQuickActions.FocusedItem is not null)
            {
                try
                {
                    if (dataGridQuickActions.FocusedItem is IQuickAction rule)
                    {
                        activeQuickAction = rule;

                        using var frm = new formQuickAction(rule);
                        frm.ShowDialog(this);                        
                    }
                }
                catch (InvalidOperationException ex)
                {
                    MessageBox.Show(this, ex.Message, UIResources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void stripButtonDelete_Click(object? sender, EventArgs e)
        {
            DeleteQuickActions();
        }

        /// <summary>
        /// IncreaseOrder is called on the focused item. Refreshing with activeQuickAction puts
        /// focus back on that same item, which is what lets DragDrop call this handler several
        /// times in a row to move one item. A focused item that is not a QuickAction throws.
        /// </summary>
        private void stripButtonMoveUp_Click(object? sender, EventArgs e)
        {
            if (dataGridQuickActions.FocusedItem is not null)
            {
                var item = (IQuickAction)dataGridQuickActions.FocusedItem;
                activeQuickAction = item;

                if (item is QuickAction qa)
                {
                    Program.QuickActionsManager.IncreaseOrder(qa);
                }
                else
                {
                    throw new ArgumentException("Grid item is not QuickAction");
                }

                RefreshQuickActions(activeQuickAction);
            }
            dataGridQuickActions.Select();
        }

        /// <summary>
        /// Mirrors the move up handler but calls DecreaseOrder; the refocus after refresh likewise
        /// lets DragDrop repeat it.
        /// </summary>
        private void stripButtonMoveDown_Click(object? sender, EventArgs e)
        {
            if (dataGridQuickActions.FocusedItem is not null)
            {
                var item = (IQuickAction)dataGridQuickActions.FocusedItem;
                activeQuickAction = item;

                if (item is QuickAction qa)
                {
                    Program.QuickActionsManager.DecreaseOrder(qa);
                }
                else
                {
                    throw new ArgumentException("Grid item is not QuickAction");
                }

                RefreshQuickActions(activeQuickAction);
            }
            dataGridQuickActions.Select();
        }

        /// <summary>
        /// Each selected item gets a new action named with Base.RuleCopyOfPrefix, a space and the
        /// original name, using a copied list of the original's actions. The refresh keeps focus on
        /// the item that was focused before.
        /// </summary>
        private void stripButtonDuplicate_Click(object? sender, EventArgs e)
        {
            foreach (var selectedRule in dataGridQuickActions.SelectedItems.OfType<IQuickAction>().ToList())
            {
                Program.QuickActionsManager.CreateQuickAction(Base.RuleCopyOfPrefix + " " + selectedRule.Name, 0, selectedRule.Actions.ToList());
            }

            RefreshQuickActions(dataGridQuickActions.FocusedItem as IQuickAction);
        }

        /// <summary>
        /// The item last edited or moved; the move handlers pass it to RefreshQuickActions to focus
        /// it again.
        /// </summary>
        private IQuickAction? activeQuickAction;

        private readonly DataGridColumn nameColumn;
        private readonly DataGridColumn shortcutColumn;

        /// <summary>
        /// The row index before which the drop marker is drawn. A value equal to RowCount means
        /// after the last row, and -1 means no marker.
        /// </summary>
        private int dragDropDelimiterLine = -1;

        /// <summary>
        /// Fills only the shortcut column, and only when ShortcutManager reports that a shortcut is
        /// set; otherwise the cell keeps its default value.
        /// </summary>
        private void dataGridQuickActions_CellNeedText(object? sender, DataGridCellNeedValueEventArgs e)
        {
            if (e.Column == shortcutColumn)
            {
                var sequence = ShortcutManager.GetSequenceString(((IQuickAction)e.BoundObject).Shortcut, out var isShortcutSet);
                if (isShortcutSet)
                {
                    e.Value = sequence;
                }
            }
        }

        private void dataGridQuickActions_CellDoubleClicked(object? sender, DataGridCellClickedEventArgs e)
        {
            stripButtonModifyQuickAction_Click(sender, e);
        }

        private void dataGridQuickActions_FocusedIndexChanged(object? sender, DataGridFocusedIndexChangedEventArgs e)
        {
            UpdateUpDownButtons();
        }

        /// <summary>
        /// Every button here needs exactly one selected item. Move up is also disabled when the
        /// focused item is first, and move down when it is last. For example, with three items and
        /// the first one selected alone, up is disabled and down is enabled.
        /// </summary>
        private void UpdateUpDownButtons()
        {
            var selectedItem = dataGridQuickActions.FocusedItem;
            var dataSource = dataGridQuickActions.DataSource;
            var selectedCount = dataGridQuickActions.SelectedItems.Count();
            
            stripButton_MoveUp.Enabled = dataSource is not null && selectedCount == 1 && dataSource.Count > 0 && dataSource[0] != selectedItem;
            stripButton_MoveDown.Enabled = dataSource is not null && selectedCount == 1 && dataSource.Count > 0 && dataSource[dataSource.Count - 1] != selectedItem;
            stripButton_Edit.Enabled = stripButton_Delete.Enabled = stripButton_Duplicate.Enabled = dataSource is not null && selectedCount == 1;
        }

        /// <summary>
        /// A drag starts only when exactly one item is selected. That item object is the drag
        /// payload, and Move is the only effect allowed.
        /// </summary>
        private void dataGridQuickActions_ItemDrag(object? sender, DataGridItemDragEventArgs e)
        {
            var selectedItems = dataGridQuickActions.SelectedItems.OfType<IQuickAction>().ToList();

            if (selectedItems.Count != 1)
                return;

            dragDropDelimiterLine = -1;

            dataGridQuickActions.DoDragDrop(selectedItems.First(), DragDropEffects.Move);
        }

        /// <summary>
        /// The drag is accepted only if the data in its first format is an IQuickAction. Otherwise
        /// Effect is left unchanged, and DragOver ignores the drag because Effect does not equal
        /// AllowedEffect.
        /// </summary>
        private void dataGridQuickActions_DragEnter(object? sender, DragEventArgs e)
        {
            if (e.Data.GetData(e.Data.GetFormats()[0]) is IQuickAction)
            {
                e.Effect = e.AllowedEffect;
            }
        }

        /// <summary>
        /// Finds the row under the cursor. When the cursor is not over a row, a point above the
        /// grid maps to 0 and any other point maps to RowCount, meaning after the last row. The
        /// grid is invalidated only when the target row changes, not on every mouse move.
        /// </summary>
        private void dataGridQuickActions_DragOver(object? sender, DragEventArgs e)
        {
            if (e.Effect == e.AllowedEffect)
            {
                var destPoint = dataGridQuickActions.PointToClient(new Point(e.X, e.Y));
                var destRow = dataGridQuickActions.GetRow(destPoint);

                if (destRow == -1)
                {
                    destRow = destPoint.Y < 0 ? 0 : dataGridQuickActions.RowCount;
                }

                if (dragDropDelimiterLine != destRow)
                {
                    dragDropDelimiterLine = destRow;
                    dataGridQuickActions.Invalidate();
                }
            }
        }

        /// <summary>
        /// Draws the marker at the top of the target row, or at the bottom of the last row when the
        /// target is RowCount. At y 0 the marker is shifted down so the circle is not clipped. With
        /// a stroke width of 2, the circle is 6 wide and the line starts at x 9.
        /// </summary>
        private void dataGridQuickActions_AfterPaint(object? sender, PaintEventArgs e)
        {
            if (dragDropDelimiterLine >= 0)
            {
                var top = -1;
                if (dragDropDelimiterLine == dataGridQuickActions.RowCount)
                {
                    var rect = dataGridQuickActions.GetRowBoundaries(dragDropDelimiterLine - 1);
                    top = rect.Bottom - 1;
                }
                else
                {
                    var rect = dataGridQuickActions.GetRowBoundaries(dragDropDelimiterLine);
                    top = rect.Y;
                }

                if (top >= 0)
                {
                    var oldSmoothingMode = e.Graphics.SmoothingMode;
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                    var strokeWidth = ScaleUtils.Scale(this, 2);
                    var circleDiameter = strokeWidth * 3;

                    if (top == 0)
                        top += circleDiameter - 1;

                    // Despite its name, the pen uses the form's ForeColor.
                    using var bluePen = new Pen(ForeColor, strokeWidth);
                    e.Graphics.DrawLine(bluePen, (float)(circleDiameter + circleDiameter / 2), top - strokeWidth / 2 - 0.5f, DisplayRectangle.Right, top - strokeWidth / 2 - 0.5f);
                    e.Graphics.DrawEllipse(bluePen, new RectangleF(circleDiameter / 2, top - circleDiameter / 2 - strokeWidth / 2 - 0.5f, circleDiameter, circleDiameter));
                    e.Graphics.SmoothingMode = oldSmoothingMode;
                }
            }
        }

        /// <summary>
        /// Leaving the grid removes the marker and repaints.
        /// </summary>
        private void dataGridQuickActions_DragLeave(object? sender, EventArgs e)
        {
            dragDropDelimiterLine = -1;
            dataGridQuickActions.Invalidate();
        }

        /// <summary>
        /// Dropping at the source index or just after it leaves the item in place. Otherwise the
        /// handler makes single-step moves, each acting on the focused item. From index 4 to drop
        /// row 1, it makes three moves up. From index 1 to drop row 4, it makes two moves down,
        /// which puts the item at index 3, just before the original row 4.
        /// </summary>
        private void dataGridQuickActions_DragDrop(object? sender, DragEventArgs e)
        {
            dragDropDelimiterLine = -1;
            var destIndex = dataGridQuickActions.GetRow(dataGridQuickActions.PointToClient(new Point(e.X, e.Y)));

            if (destIndex < 0)
                destIndex = dataGridQuickActions.RowCount;

            var quickAction = (e.Data.GetData(e.Data.GetFormats()[0]) as IQuickAction).EnsureNotNull();

            var sourceIndex = dataGridQuickActions.DataSource.IndexOf(quickAction);
            if (destIndex == sourceIndex + 1 || destIndex == sourceIndex)
            {
                dataGridQuickActions.Invalidate();
                return;
            }

            if (sourceIndex > destIndex)
            {
                for (int i = destIndex; i < sourceIndex; i++)
                {
                    stripButtonMoveUp_Click(this, new EventArgs());
                }
            }
            else
            {
                for (int i = destIndex; i > sourceIndex + 1; i--)
                {
                    stripButtonMoveDown_Click(this, new EventArgs());
                }
            }

            dataGridQuickActions.Invalidate();
        }
    }
}
