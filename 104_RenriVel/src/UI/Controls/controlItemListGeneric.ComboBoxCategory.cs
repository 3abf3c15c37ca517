/*
 * Editing and drawing for the "Categories" column. Only that column gets a custom editor, a
 * ComboBoxCategory filled from the edited item; its selection is written back to the item's
 * category names, and each change is committed at once. Cells draw one color swatch per category
 * and, in single-line mode, a comma-separated list of names after the swatches. The preferred cell
 * width grows with the number of categories.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Objects;
using RenriVel.Storage.Application;
using ControlDataGrid = RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Controls
{
    partial class controlItemListGeneric<TBaseItem, TBaseItemCollection>
    {
        protected override void comboBoxCategory_SelectionChanged(object sender, EventArgs e)
        {
            // Each change in the category combo commits the edit at once, so the item is updated
            // without leaving the cell.
            DataGrid.SaveChanges();
        }


        protected override void controlDataGrid_CreatingCustomEditControl(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellCreatingCustomEditControlEventArgs e)
        {
            // Every other column is refused a custom editor.
            if (e.Column.Binding != "Categories")
            {
                e.Cancel = true;
                return;
            }
            var ctrl = new ComboBoxCategory
            {
                BorderStyle = BorderStyle.None,
                Font = controlDataGrid.Font,
                BackColor = controlDataGrid.BackColor,
                ForeColor = controlDataGrid.ForeColor,
                AutoSize = false,
            };
            ctrl.SelectionChanged += comboBoxCategory_SelectionChanged;

            ctrl.DataGrid.RowHeight = ctrl.DataGrid.RowHeight;

            e.EditControl = ctrl;
        }


        protected override void controlDataGrid_CustomEditControlNeedValue(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellCustomEditControlNeedValueEventArgs e)
        {
            var ctrl = (ComboBoxCategory)e.EditControl;
            var cat = (ICategorizableItem)e.BoundObject;
            // The editor is filled from the bound item, with the handler's CategoryParentType
            // choosing which category list applies. It then opens its drop-down so editing starts
            // with the list shown.
            ctrl.SetItemAsSource(cat, behaviourHandler.CategoryParentType);

            ctrl.ForceDropDown();
        }
        protected override void controlDataGrid_SavingCustomEditControlValue(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellSavingCustomEditControlValueEventArgs e)
        {
            var ctrl = (ComboBoxCategory)e.EditControl;

            // Handled is true only when UpdateCategories changed something.
            e.Handled = UpdateCategories((TBaseItem)e.BoundObject, ctrl.AllSelectedItems);
        }

        protected virtual bool UpdateCategories(TBaseItem categorizableItem, ICollection<string> selectedCategories)
        {
            var item = (ICategorizableItem)categorizableItem;
            // The comparison ignores order: counts first, then sorted sequences. For example,
            // ["Work","Home"] against ["Home","Work"] reports no change and returns false. The
            // item must implement ICategorizableItem and IUpdatableObject, or the casts throw.
            if (item.CategoryNames.Count != selectedCategories.Count
                || !item.CategoryNames.OrderBy(i => i).SequenceEqual(selectedCategories.OrderBy(i => i)))
            {
                ((IUpdatableObject)categorizableItem).BeginUpdate();
                // The names are replaced inside BeginUpdate/EndUpdate on the item, so the whole
                // replacement counts as one update.
                item.CategoryNames.Clear();
                foreach (var i in selectedCategories)
                {
                    item.CategoryNames.Add(i);
                }
                ((IUpdatableObject)categorizableItem).EndUpdate();
                return true;
            }
            return false;
        }

        protected override void controlDataGrid_DrawCell(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DrawDataGridCellEventArgs e)
        {
            if (e.Column.Binding == "Categories")
            {
                var ctrl = (Control)sender;
                var items = Categories.CommonOperations.GetDisplayCategories((ICategorizableItem)e.BoundObject, Folder).ToArray();

                // The cell is marked handled and its background filled before the swatches are
                // drawn.
                e.Handled = true;
                e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);

                int x = 0;
                var presetSize = ScaleUtils.Scale(this, Common.UI.ColorPreset.NarrowColorPresetSize);
                foreach (var cat in items)
                {
                    // Drawing stops entirely, including the text, once the next swatch would start
                    // within 10 pixels of the right edge. For example, with X 100, Right 150 and
                    // 16-pixel swatches, offsets 0, 16 and 32 pass (110, 126, 142 ≤ 150) and
                    // offset 48 gives 158 and stops.
                    if (e.ClientBounds.X + x + 10 > e.ClientBounds.Right)
                    {
                        return;
                    }
                    using (var img = new Common.UI.ColorPreset(cat.Color).CreatePreview(e.Graphics, presetSize, 1, false))
                    {
                        // Each swatch is centred vertically: Y + (Height − swatch height + 1) / 2.
                        e.Graphics.DrawImage(img, new Rectangle(e.ClientBounds.X + x, e.ClientBounds.Y + (e.ClientBounds.Height - presetSize.Height + 1) / 2, presetSize.Width, presetSize.Height));
                        x += presetSize.Width;
                    }
                }
                // Multiline rows show only the swatches.
                if (controlDataGrid.MultiLine)
                {
                    return;
                }

                // The names start 2 pixels after the last swatch. An item without categories shows
                // the NoCategory text instead, and EndEllipsis trims names that overflow the cell.
                x += 2;
                string itemTexts = string.Empty;
                bool first = true;
                foreach (var cat in items)
                {
                    if (!first)
                    {
                        itemTexts += ", ";
                    }
                    else
                    {
                        first = false;
                    }
                    itemTexts += cat.DisplayName;
                }

                if (itemTexts == string.Empty)
                {
                    itemTexts = Resources.UI.Controls_base.NoCategory;
                }

                var rect = e.ClientBounds;
                TextRendererEx.DrawText(e.Graphics, itemTexts, ctrl.Font, new Rectangle(rect.X + x, rect.Y, rect.Right - rect.X - x, rect.Height), e.TextColor,
                    TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

            }
        }

        protected override void controlDataGrid_CellNeedWidth(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs e)
        {
            if (e.Column.Binding == "Categories")
            {
                // Width is the category count times 10 pixels scaled to DPI. For example, 3
                // categories at a 1.5 scale give 3 × 15 = 45.
                e.PreferredWidth = Categories.CommonOperations.GetDisplayCategories((ICategorizableItem)e.DataObject, Folder).Count() * ScaleUtils.Scale(this, 10);
            }
        }
    }
}
