/*
 * Lets the user choose a font family, a font size and text and background colors, by combining a
 * font selector, an editable size combo box that lists preset sizes in a data grid, and two color
 * pickers with custom and no-color swatches. The property setters write to the child controls
 * while the setting flag is raised, so the child change handlers return early and only user
 * actions raise the public Selected...Changed events. Typed sizes are limited to digits and the
 * culture's decimal separator and are parsed into fontSize when the selection changes. The swatch
 * click handlers apply the chosen color through the same setters and then raise their event
 * themselves, because the setters suppress it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.UI.Controls;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// Represents a control which displayes font family and size combo box in addition to background / text colors.
    /// </summary>
    public class ControlFontSelect : UserControl
    {
        /// <summary>
        /// True only while a setter is writing to child controls; every child change handler checks
        /// it and returns, so code that sets a value raises no public event. Setters reset it to
        /// false at the end without restoring an earlier value.
        /// </summary>
        private bool setting;
        /// <summary>
        /// Starts at 8 and changes only through the FontSize setter or when the size text parses as
        /// a float.
        /// </summary>
        private float fontSize = 8;

        private System.ComponentModel.IContainer components;
        private ControlColorPicker colorPicker_Text;
        private ControlColorPicker colorPicker_Background;
        private TableLayoutPanelEx tableLayoutPanel1;
        private Label labelTextColor;
        private Label labelBackgroundColor;
        private TableLayoutPanelEx tableLayoutPanel2;
        private ComboBoxFontSelector comboBoxFontSelector;
        private ComboBoxWithDataGrid comboBoxSize;
        private ControlColorSelect controlColorSelect_NoColor;
        private ControlColorSelect controlColorSelect_CustomTextColor;
        private ControlColorSelect controlColorSelect_CustomBackColor;

        /// <summary>
        /// Gets or sets selected font size.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public float FontSize
        {
            get { return fontSize; }
            set
            {
                setting = true;

                fontSize = value;

                // Formats with the current culture, so a value of 10.5 shows as "10,5" where the
                // comma is the decimal separator, which matches the parsing in
                // comboBoxSize_SelectedIndexChanged.
                comboBoxSize.Text = fontSize.ToString();

                setting = false;
            }
        }

        /// <summary>
        /// Gets or sets selected font.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string SelectedFont
        {
            get
            {
                return comboBoxFontSelector.Text;
            }
            set
            {
                setting = true;

                comboBoxFontSelector.Text = value;

                setting = false;
            }
        }

        /// <summary>
        /// Gets or sets selected background color.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return colorPicker_Background.SelectedColor;
            }

            set
            {
                setting = true;

                // The chained assignment gives the picker and the custom background swatch the
                // same color.
                colorPicker_Background.SelectedColor = controlColorSelect_CustomBackColor.Color = value;

                // The custom swatch is highlighted only for a non-empty color that the picker says
                // it does not contain. A palette color therefore highlights no swatch, and
                // Color.Empty highlights only the no-color swatch.
                controlColorSelect_CustomBackColor.Highlighted = !colorPicker_Background.ContainsColor(value) && !value.IsEmpty;

                controlColorSelect_NoColor.Highlighted = value.IsEmpty;

                // Empty means no background color; the custom swatch then shows white instead of
                // an empty color.
                if (value.IsEmpty)
                {
                    controlColorSelect_CustomBackColor.Color = Color.White;
                }

                setting = false;
            }
        }

        /// <summary>
        /// Gets or sets selected text color.
        /// </summary>
        public Color TextColor
        {
            get
            {
                return colorPicker_Text.SelectedColor;
            }

            set
            {
                setting = true;

                colorPicker_Text.SelectedColor = controlColorSelect_CustomTextColor.Color = value;

                // Text color has no no-color state, so the highlight depends only on whether the
                // picker contains the color.
                controlColorSelect_CustomTextColor.Highlighted = !colorPicker_Text.ContainsColor(value);

                setting = false;
            }
        }

        /// <summary>
        /// On Mac, makes this control the presentation container for both drop-downs and closes any
        /// that are open. It has an EventHandler signature so it can be subscribed to an opening
        /// event.
        /// </summary>
        internal void OpeningInToolStrip(object sender, EventArgs e)
        {
            if (this.IsRunningOnMac())
            {
                comboBoxFontSelector.DropDownPresentationContainer = this;
                comboBoxSize.DropDownPresentationContainer = this;
                
                comboBoxFontSelector.HideDropDown(ToolStripDropDownCloseReason.AppFocusChange);
                comboBoxSize.HideDropDown(ToolStripDropDownCloseReason.AppFocusChange);
            }
        }

        /// <summary>
        /// Occurs when user selects font.
        /// </summary>
        public event EventHandler SelectedFontChanged;

        /// <summary>
        /// Occurs when user selects size for a font.
        /// </summary>
        public event EventHandler SelectedFontSizeChanged;

        /// <summary>
        /// Occurs when user selects text color.
        /// </summary>
        public event EventHandler SelectedTextColorChanged;

        /// <summary>
        /// Occurs when user selects text background color.
        /// </summary>
        public event EventHandler SelectedTextBackColorChanged;

        /// <summary>
        /// Raises the <see cref="SelectedFontChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnSelectedFontChanged(EventArgs e)
        {
            if (SelectedFontChanged != null)
            {
                SelectedFontChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="SelectedFontSizeChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnSelectedFontSizeChanged(EventArgs e)
        {
            if (SelectedFontSizeChanged != null)
            {
                SelectedFontSizeChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="SelectedTextColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnSelectedTextColorChanged(EventArgs e)
        {
            if (SelectedTextColorChanged != null)
            {
                SelectedTextColorChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="SelectedTextBackColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnSelectedTextBackColorChanged(EventArgs e)
        {
            if (SelectedTextBackColorChanged != null)
            {
                SelectedTextBackColorChanged(this, e);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlFontSelect"/> class.
        /// </summary>
        public ControlFontSelect()
        {
            // Must run first because it creates comboBoxSize and the other child controls used
            // below.
            InitializeComponent();

            BindableList<SizeItem> allSizes = new BindableList<SizeItem>();

            // The single column is bound to SizeItem.StringValue, and its width of int.MaxValue
            // lets it take the whole grid width.
            ControlDataGrid.DataGridColumn column = new ControlDataGrid.DataGridColumn("value", int.MaxValue);
            column.Binding = "StringValue";
            comboBoxSize.DataGrid.Columns.Add(column);
            comboBoxSize.DataGrid.MaxAutoHeightRows = 8;
            // Widens the grid to the combo box before every drop-down.
            comboBoxSize.BeforeDropDown += comboBoxSize_BeforeDropDown;

            // Batches the grid changes until EndUpdate after the data source is set.
            comboBoxSize.DataGrid.BeginUpdate();

            // add some common sizes
            if (CommonUIUtils.UIFontUnit == GraphicsUnit.Point)
            {
                // Sizes offered when the UI font unit is points; any other unit gets the second
                // list, which goes up to 288.
                foreach (int item in new int[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 })
                {
                    allSizes.Add(new SizeItem(item));
                }
            }
            else
            {
                foreach (int item in new int[] { 9, 10, 11, 12, 13, 14, 18, 24, 36, 48, 64, 72, 96, 144, 288 })
                {
                    allSizes.Add(new SizeItem(item));
                }
            }

            comboBoxSize.DataGrid.SetDataSource(allSizes);
            comboBoxSize.DataGrid.EndUpdate();
        }

        void comboBoxSize_BeforeDropDown(object sender, EventArgs e)
        {
            comboBoxSize.DataGrid.Width = comboBoxSize.Width;
        }

        private void comboBoxFontSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (setting)
            {
                return;
            }

            OnSelectedFontChanged(e);
        }

        private void comboBoxSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (setting)
            {
                return;
            }

            float size;

            // Text that does not parse, such as an empty string or a lone separator, leaves
            // fontSize at its previous value, but the event is still raised.
            if (float.TryParse(comboBoxSize.Text, out size))
            {
                fontSize = size;
            }

            OnSelectedFontSizeChanged(e);
        }

        private void comboBoxSize_EditKeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys pass only if Char.IsNumber accepts them, which includes other Unicode numeric
            // characters, or if the key equals the culture's decimal separator. A multi-character
            // separator can never equal one key, so it is blocked. Every other key is marked
            // Handled and does not reach the text.
            if (!Char.IsNumber(e.KeyChar))
            {
                if (e.KeyChar.ToString() != NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                {
                    e.Handled = true;
                }
            }
        }

        private void colorPicker_Text_SelectedColorChanged(object sender, EventArgs e)
        {
            if (setting)
            {
                return;
            }

            OnSelectedTextColorChanged(e);
        }

        private void colorPicker_Background_SelectedColorChanged(object sender, EventArgs e)
        {
            if (setting)
            {
                return;
            }

            OnSelectedTextBackColorChanged(e);
        }

        private void controlColorSelect_NoColor_Clicked(object sender, EventArgs e)
        {
            // The setter clears the color with events suppressed, so the change is reported on the
            // next line.
            this.BackgroundColor = Color.Empty;
            OnSelectedTextBackColorChanged(e);
        }

        private void controlColorSelect_CustomTextColor_Clicked(object sender, EventArgs e)
        {
            // The dialog opens on the current text color and is disposed after use. Cancelling
            // changes nothing and raises no event.
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = this.TextColor;
                dialog.AllowFullOpen = true;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.TextColor = dialog.Color;

                    // Raised here because the TextColor setter suppresses the picker's change
                    // handler; EventArgs.Empty is passed because the click arguments describe the
                    // swatch, not the color change.
                    OnSelectedTextColorChanged(EventArgs.Empty);
                }
            }
        }

        private void controlColorSelect_CustomBackColor_Clicked(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = this.BackgroundColor;
                dialog.AllowFullOpen = true;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // An empty dialog color would go through the no-color branch of the setter,
                    // the same as the no-color swatch.
                    this.BackgroundColor = dialog.Color;

                    OnSelectedTextBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose and only if it was created; the
            // child controls are released by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, applies their layout and texts from the class resources, and
        /// wires every child event handler. The SuspendLayout and ResumeLayout calls stop layout
        /// from running until all controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlFontSelect));
            this.tableLayoutPanel1 = new TableLayoutPanelEx();
            this.controlColorSelect_CustomTextColor = new ControlColorSelect();
            this.controlColorSelect_CustomBackColor = new ControlColorSelect();
            this.controlColorSelect_NoColor = new ControlColorSelect();
            this.colorPicker_Background = new ControlColorPicker();
            this.colorPicker_Text = new ControlColorPicker();
            this.labelTextColor = new System.Windows.Forms.Label();
            this.labelBackgroundColor = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new TableLayoutPanelEx();
            this.comboBoxFontSelector = new ComboBoxFontSelector();
            this.comboBoxSize = new ComboBoxWithDataGrid();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.controlColorSelect_CustomTextColor, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.controlColorSelect_CustomBackColor, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.controlColorSelect_NoColor, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.colorPicker_Background, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.colorPicker_Text, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelTextColor, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelBackgroundColor, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // controlColorSelect_CustomTextColor
            // 
            resources.ApplyResources(this.controlColorSelect_CustomTextColor, "controlColorSelect_CustomTextColor");
            this.controlColorSelect_CustomTextColor.Color = System.Drawing.Color.Empty;
            this.controlColorSelect_CustomTextColor.Name = "controlColorSelect_CustomTextColor";
            this.controlColorSelect_CustomTextColor.Clicked += new System.EventHandler(this.controlColorSelect_CustomTextColor_Clicked);
            // 
            // controlColorSelect_CustomBackColor
            // 
            resources.ApplyResources(this.controlColorSelect_CustomBackColor, "controlColorSelect_CustomBackColor");
            this.controlColorSelect_CustomBackColor.Color = System.Drawing.Color.Empty;
            this.controlColorSelect_CustomBackColor.Name = "controlColorSelect_CustomBackColor";
            this.controlColorSelect_CustomBackColor.Clicked += new System.EventHandler(this.controlColorSelect_CustomBackColor_Clicked);
            // 
            // controlColorSelect_NoColor
            // 
            resources.ApplyResources(this.controlColorSelect_NoColor, "controlColorSelect_NoColor");
            this.controlColorSelect_NoColor.Color = System.Drawing.Color.Empty;
            this.controlColorSelect_NoColor.Name = "controlColorSelect_NoColor";
            this.controlColorSelect_NoColor.Clicked += new System.EventHandler(this.controlColorSelect_NoColor_Clicked);
            // 
            // colorPicker_Background
            // 
            resources.ApplyResources(this.colorPicker_Background, "colorPicker_Background");
            this.colorPicker_Background.Name = "colorPicker_Background";
            this.colorPicker_Background.SelectedColor = System.Drawing.Color.Empty;
            this.colorPicker_Background.SelectedColorChanged += new System.EventHandler(this.colorPicker_Background_SelectedColorChanged);
            // 
            // colorPicker_Text
            // 
            resources.ApplyResources(this.colorPicker_Text, "colorPicker_Text");
            this.colorPicker_Text.Name = "colorPicker_Text";
            this.colorPicker_Text.SelectedColor = System.Drawing.Color.Empty;
            this.colorPicker_Text.SelectedColorChanged += new System.EventHandler(this.colorPicker_Text_SelectedColorChanged);
            // 
            // labelTextColor
            // 
            resources.ApplyResources(this.labelTextColor, "labelTextColor");
            this.labelTextColor.Name = "labelTextColor";
            // 
            // labelBackgroundColor
            // 
            resources.ApplyResources(this.labelBackgroundColor, "labelBackgroundColor");
            this.labelBackgroundColor.Name = "labelBackgroundColor";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.comboBoxFontSelector, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.comboBoxSize, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // comboBoxFontSelector
            // 
            resources.ApplyResources(this.comboBoxFontSelector, "comboBoxFontSelector");
            this.comboBoxFontSelector.Name = "comboBoxFontSelector";
            this.comboBoxFontSelector.SelectedIndex = -1;
            this.comboBoxFontSelector.UseLetterLookup = true;
            this.comboBoxFontSelector.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboBoxFontSelector_SelectedIndexChanged);
            // 
            // comboBoxSize
            // 
            resources.ApplyResources(this.comboBoxSize, "comboBoxSize");
            this.comboBoxSize.Editable = true;
            this.comboBoxSize.Name = "comboBoxSize";
            this.comboBoxSize.UseLetterLookup = true;
            this.comboBoxSize.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.comboBoxSize_SelectedIndexChanged);
            this.comboBoxSize.EditKeyPress += new System.EventHandler<System.Windows.Forms.KeyPressEventArgs>(this.comboBoxSize_EditKeyPress);
            // 
            // ControlFontSelect
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "ControlFontSelect";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Immutable item for a preset size. StringValue is the text bound to the grid column, and
        /// ToString returns the same text, so the item renders the same wherever it is shown as a
        /// string.
        /// </summary>
        private class SizeItem
        {
            private int value;

            public int Value
            {
                get { return this.value; }
            }

            public string StringValue
            {
                get { return this.value.ToString(); }
            }

            public SizeItem(int value)
            {
                this.value = value;
            }

            public override string ToString()
            {
                return StringValue;
            }
        }
    }
}
