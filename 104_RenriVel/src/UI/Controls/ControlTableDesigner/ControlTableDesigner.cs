/*
 * Wraps a size-picking child control, a size label and an insert button in a table layout panel,
 * and re-raises the child's size selection and the button's click as its own events, with this
 * control as sender. The child's size-changed event refreshes the label, and the panel's paint
 * handler draws a separator line just above the button. TableRows and TableColumns read and write
 * straight through to the child control, so there is no separate copy of the size to keep in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Resources.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.UI.Controls.ControlTableDesigner
{
    public class ControlTableDesigner : UserControl
    {
        private IContainer components;
        private ControlTableSize controlTableSize;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel;
        private ControlToolStripButton stripButton_InsertTable;
        private Label label_TableSize;

        public event EventHandler InsertTableNeeded;

        public event EventHandler TableSizeSelected;

        #region Properties

        public int TableRows
        {
            get { return controlTableSize.TableRows; }
            set { controlTableSize.TableRows = value; }
        }

        public int TableColumns
        {
            get { return controlTableSize.TableColumns; }
            set { controlTableSize.TableColumns = value; }
        }

        #endregion
        
        public ControlTableDesigner()
        {
            InitializeComponent();
            // This must run after InitializeComponent, which creates the child control and the
            // label and sets both sizes to 1, so the label is filled in from the start.
            updateLabel();
        }

        #region Events
        
        private void stripButton_InsertTable_Click(object sender, EventArgs e)
        {
            if (InsertTableNeeded != null)
                InsertTableNeeded(this, e);
        }

        private void controlTableSize_TableSizeSelected(object sender, EventArgs e)
        {
            if (TableSizeSelected != null)
                TableSizeSelected(this, e);
        }

        private void controlTableSize_SelectedTableSizeChanged(object sender, EventArgs e)
        {
            updateLabel();
        }

        private void updateLabel()
        {
            // A negative row or column count clears the label instead. The format gets columns
            // first and rows second, so 3 columns by 2 rows reads as 3 by 2.
            if (controlTableSize.TableColumns >= 0 && controlTableSize.TableRows >= 0)
                label_TableSize.Text = string.Format(RenriVel.Resources.UI.Controls_base.TableXbyY, controlTableSize.TableColumns, controlTableSize.TableRows);
            else
                label_TableSize.Text = string.Empty;
        }

        private void tableLayoutPanel_Paint(object sender, PaintEventArgs e)
        {
            // The line sits half the button's top margin above it: with Top 40 and a top margin of
            // 6, it is drawn at y 37.
            int lineHeight = stripButton_InsertTable.Top - stripButton_InsertTable.Margin.Top / 2;

            using (Pen border = new Pen(ThemeManager.Instance.ActiveTheme.DarkLine))
            {
                // The line spans this control's full width, but it is drawn on the panel's
                // graphics.
                e.Graphics.DrawLine(border, 0, lineHeight, Width, lineHeight);
            }
        }

        #endregion

       

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlTableDesigner));
            this.controlTableSize = new RenriVel.UI.Controls.ControlTableDesigner.ControlTableSize();
            this.tableLayoutPanel = new RenriVel.Common.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.stripButton_InsertTable = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.label_TableSize = new System.Windows.Forms.Label();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlTableSize
            // 
            resources.ApplyResources(this.controlTableSize, "controlTableSize");
            this.controlTableSize.Name = "controlTableSize";
            this.controlTableSize.TableColumns = 1;
            this.controlTableSize.TableRows = 1;
            this.controlTableSize.TableSizeChanged += new System.EventHandler(this.controlTableSize_SelectedTableSizeChanged);
            this.controlTableSize.TableSizeSelected += new System.EventHandler(this.controlTableSize_TableSizeSelected);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.controlTableSize, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.stripButton_InsertTable, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.label_TableSize, 0, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel_Paint);
            // 
            // stripButton_InsertTable
            // 
            resources.ApplyResources(this.stripButton_InsertTable, "stripButton_InsertTable");
            this.stripButton_InsertTable.Name = "stripButton_InsertTable";
            this.stripButton_InsertTable.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
            this.stripButton_InsertTable.Click += new System.EventHandler(this.stripButton_InsertTable_Click);
            // 
            // label_TableSize
            // 
            resources.ApplyResources(this.label_TableSize, "label_TableSize");
            this.label_TableSize.Name = "label_TableSize";
            // 
            // ControlTableDesigner
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ControlTableDesigner";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
