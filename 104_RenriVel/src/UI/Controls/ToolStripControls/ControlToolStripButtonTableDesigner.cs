/*
 * Toolstrip button whose drop-down shows a table designer for picking a table size, in two forms:
 * a popup built by CreateDropDownControl and a menu item built by CreateDropDownMenuItem. In both
 * forms, the designer's insert and size-selected events are re-raised from this button and the
 * drop-down is then closed. A size selection first copies the designer's rows and columns into
 * TableRows and TableColumns. Whenever the popup or the menu drop-down opens, both the designer
 * and the stored size reset to 1 by 1.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.UI.Controls.ControlTableDesigner;
using RenriVel.Resources.UI;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using ToolStripItem = System.Windows.Forms.ToolStripItem;
using RenriVel.Common.UI.Controls.ToolStripMenuItems;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ControlToolStripButtonTableDesigner : ControlToolStripButtonDropDownBase
    {
        private ControlTableDesigner.ControlTableDesigner tableDesigner;

        public event EventHandler InsertTableNeeded;

        public event EventHandler TableSizeSelected;

        /// <summary>
        /// Set only by a size selection or by the reset to 1 when opening; it stays 0 until one of
        /// those happens.
        /// </summary>
        public int TableRows { get; private set; }

        public int TableColumns { get; private set; }

        protected virtual void OnTableSizeSelected(EventArgs e)
        {
            if (TableSizeSelected != null)
                TableSizeSelected(this, e);
        }

        protected virtual void OnInsertTableNeeded(EventArgs e)
        {
            if (InsertTableNeeded != null)
                InsertTableNeeded(this, e);
        }

        public ControlToolStripButtonTableDesigner()
            : base()
        {
            // The helper already exists here, because the base constructor runs
            // InitializeComponent first.
            popupHelper.Opening += popupHelper_Opening;
        }

        private void popupHelper_Opening(object sender, EventArgs e)
        {
            // Until the designer has been created, the reset is skipped and TableRows and
            // TableColumns keep their current values.
            if (tableDesigner != null)
            {
                tableDesigner.TableRows = tableDesigner.TableColumns = 1;
                TableRows = TableColumns = 1;
            }
        }

        protected override Control CreateDropDownControl()
        {
            // The null check keeps a single designer with one set of handlers, so repeated calls
            // do not subscribe twice.
            if (tableDesigner == null)
            {
                tableDesigner = new ControlTableDesigner.ControlTableDesigner();

                tableDesigner.InsertTableNeeded += new EventHandler(TableDesigner_InsertTableNeeded);
                tableDesigner.TableSizeSelected += new EventHandler(TableDesigner_TableSizeSelected);
            }

            return tableDesigner;
        }

        protected override ToolStripItem CreateDropDownMenuItem()
        {
            // Each menu item gets its own designer, separate from the popup's field, and the
            // lambdas below capture this local.
            var tableDesigner = new ControlTableDesigner.ControlTableDesigner();
            var item = new ToolStripMenuItemWithControl(tableDesigner);

            item.Text = this.Text;
            item.Image = this.Image;

            // Copied only when the button has an image list of its own.
            if (ImageList != null)
                item.ImageList.Copy(ImageList);

            item.DropDownOpening += (sender, e) =>
            {
                tableDesigner.TableColumns = tableDesigner.TableRows = 1;
                this.TableColumns = this.TableRows = 1;
            };

            tableDesigner.InsertTableNeeded += (sender, e) =>
            {
                OnInsertTableNeeded(e);
                item.DropDown.Close();
            };

            tableDesigner.TableSizeSelected += (sender, e) =>
            {
                // The size is stored before the event is raised, so handlers reading TableRows and
                // TableColumns see the new selection.
                this.TableRows = tableDesigner.TableRows;
                this.TableColumns = tableDesigner.TableColumns;

                OnTableSizeSelected(e);
                item.DropDown.Close();
            };

            return item;
        }

        private void TableDesigner_TableSizeSelected(object sender, EventArgs e)
        {
            TableRows = tableDesigner.TableRows;
            TableColumns = tableDesigner.TableColumns;
            // The event is raised after TableRows and TableColumns are updated and before the
            // popup closes.
            OnTableSizeSelected(e);
            popupHelper.Close();
        }

        private void TableDesigner_InsertTableNeeded(object sender, EventArgs e)
        {
            OnInsertTableNeeded(e);
            popupHelper.Close();
        }
    }
}
