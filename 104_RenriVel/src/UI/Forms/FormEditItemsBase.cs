/*
 * Provides an abstract dialog for picking items: a grid of available items and a grid of items to
 * show, with add, remove, up and down buttons arranged by the designer part. The arrow images are
 * sized to the form's DPI, Escape closes the form, and a separator line is drawn above the
 * OK/Cancel strip with a theme-coloured pen that is cached and rebuilt after each theme change.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    public abstract partial class FormEditItemsBase : BorderlessBaseForm
    {
        /// <summary>
        /// The initial value of 1 matches the property's DefaultValue, so the designer does not
        /// serialize it.
        /// </summary>
        private int minimumItemsCount = 1;

        private Pen darkerLinePen;

        [Localizable(true)]
        [DefaultValue("")]
        public string ItemsToShowText
        {
            get
            {
                // label2 sits in column 4 above the shown-items grid.
                return label2.Text;
            }
            set
            {
                label2.Text = value;
            }
        }

        [Localizable(true)]
        [DefaultValue("")]
        public string ItemsAvailableText
        {
            get
            {
                // label1 sits in column 0 above the available-items grid.
                return label1.Text;
            }
            set
            {
                label1.Text = value;
            }
        }

        [DefaultValue(1)]
        public int MinimumItemsCount
        {
            get
            {
                return minimumItemsCount;
            }
            set
            {
                minimumItemsCount = value;
            }
        }

        /// <summary>
        /// The pen is created on first use from the active theme's DarkLine colour; setTheme
        /// disposes it and resets it to null, so the next paint picks up the new colour.
        /// </summary>
        protected Pen DarkerLinePen
        {
            get
            {
                if (this.darkerLinePen == null)
                {
                    this.darkerLinePen = new Pen(RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).DarkLine);
                }
                return darkerLinePen;
            }
        }

        public FormEditItemsBase()
        {
            this.InitializeComponent();
            // Each grid gets its own column instance.
            DataGridColumn dataGridColumn = new DataGridColumn("text", 50);
            this.dataGridAvailableItems.Columns.Add(dataGridColumn);
            dataGridColumn = new DataGridColumn("text", 50);
            this.dataGridShowItems.Columns.Add(dataGridColumn);

            // Images are loaded only at run time, not in the designer.
            if (!UIUtils.DesignMode)
            {
                setButtonImages();
            }
        }

        protected override void OnDpiChanged(EventArgs e)
        {
            base.OnDpiChanged(e);
            setButtonImages();
        }

        private void setButtonImages()
        {
            // The 16×16 base size is scaled for the form's DPI, and each arrow's closest-fitting
            // image is chosen.
            var scaledSize = ScaleUtils.Scale(this, new Size(16, 16));
            this.buttonUp.Image = RenriVel.Common.UI.ImageResources.ArrowUp.GetSuitableImageForSize(scaledSize, false);
            this.buttonDown.Image = RenriVel.Common.UI.ImageResources.ArrowDown.GetSuitableImageForSize(scaledSize, false);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape closes only when no modifier is held. KeyPreview lets the form see the key
            // before the focused control does.
            if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
            {
                this.Close();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void setTheme(IColorTheme theme)
        {
            base.setTheme(theme);
            if (this.darkerLinePen != null)
            {
                this.darkerLinePen.Dispose();
                this.darkerLinePen = null;
            }
        }

        private void tableLayoutPanel3_Paint(object sender, PaintEventArgs e)
        {
            // The line is drawn halfway down the top padding: a padding of 10 puts it at y = 5
            // inside the panel.
            int num = this.tableLayoutPanel3.Padding.Top / 2;
            e.Graphics.DrawLine(DarkerLinePen, 0, num, this.tableLayoutPanel3.Width, num);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The same height in form coordinates continues the line from x = 1 to the panel's
            // left edge, and from its right edge to Width − 1.
            int num = this.tableLayoutPanel3.Padding.Top / 2;
            e.Graphics.DrawLine(this.DarkerLinePen, 1, this.tableLayoutPanel3.Top + num, this.tableLayoutPanel3.Left, this.tableLayoutPanel3.Top + num);
            e.Graphics.DrawLine(this.DarkerLinePen, this.tableLayoutPanel3.Right, this.tableLayoutPanel3.Top + num, base.Width - 1, this.tableLayoutPanel3.Top + num);
        }
    }
}
