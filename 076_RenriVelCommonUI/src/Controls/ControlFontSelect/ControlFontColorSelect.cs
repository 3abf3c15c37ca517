/*
 * A color chooser that combines a palette picker, a custom-color swatch that opens a color dialog,
 * and a "no color" swatch standing for Color.Empty. The SelectedColor setter pushes one value into
 * the children and decides which swatch is highlighted. The setting flag stops the picker's own
 * change event from being re-raised. The swatch click handlers raise SelectedColorChanged
 * themselves.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Controls;

namespace RenriVel.Common.UI.Controls.ControlFontSelect;

public class ControlFontColorSelect : UserControl
{
    /// <summary>
    /// True only while the SelectedColor setter runs, so colorPicker_SelectedColorChanged ignores
    /// the change it causes.
    /// </summary>
    private bool setting;

    private IContainer components;

    private ControlColorPicker colorPicker;

    private TableLayoutPanelEx tableLayoutPanel1;

    private ControlColorSelect controlColorSelect_NoColor;

    private ControlColorSelect controlColorSelect_CustomBackColor;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color SelectedColor
    {
        get
        {
            return colorPicker.SelectedColor;
        }
        set
        {
            setting = true;
            colorPicker.SelectedColor = controlColorSelect_CustomBackColor.Color = value;
            // Highlights the custom swatch only for a non-empty color that the palette lacks, such
            // as a shade picked in the dialog.
            controlColorSelect_CustomBackColor.Highlighted = !colorPicker.ContainsColor(value) && !value.IsEmpty;
            controlColorSelect_NoColor.Highlighted = value.IsEmpty;
            // Empty means no color, so the custom swatch shows white instead.
            if (value.IsEmpty)
            {
                controlColorSelect_CustomBackColor.Color = Color.White;
            }
            setting = false;
        }
    }

    public event EventHandler SelectedColorChanged;

    protected virtual void OnSelectedColorChanged(EventArgs e)
    {
        if (this.SelectedColorChanged != null)
        {
            this.SelectedColorChanged(this, e);
        }
    }

    public ControlFontColorSelect()
    {
        this.InitializeComponent();
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);
        // Keeps the control's height equal to the table's height plus vertical padding.
        base.Height = this.tableLayoutPanel1.Height + base.Padding.Vertical;
    }

    private void colorPicker_SelectedColorChanged(object sender, EventArgs e)
    {
        if (setting)
        {
            return;
        }
        this.OnSelectedColorChanged(e);
    }

    private void controlColorSelect_NoColor_Clicked(object sender, EventArgs e)
    {
        this.SelectedColor = Color.Empty;
        this.OnSelectedColorChanged(e);
    }

    private void controlColorSelect_CustomBackColor_Clicked(object sender, EventArgs e)
    {
        // The dialog starts at the current color; cancelling changes nothing and raises no event.
        Color color = this.SelectedColor;
        if (CommonUIUtils.ShowColorDialog(this, ref color) == DialogResult.OK)
        {
            this.SelectedColor = color;
            this.OnSelectedColorChanged(EventArgs.Empty);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Places the picker, custom swatch and no-color swatch in table rows 1, 2 and 3.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenriVel.Common.UI.Controls.ControlFontSelect.ControlFontColorSelect));
        this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.colorPicker = new RenriVel.UI.Controls.ControlColorPicker();
        this.controlColorSelect_CustomBackColor = new RenriVel.UI.Controls.ControlColorSelect();
        this.controlColorSelect_NoColor = new RenriVel.UI.Controls.ControlColorSelect();
        this.tableLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.colorPicker, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.controlColorSelect_CustomBackColor, 0, 2);
        this.tableLayoutPanel1.Controls.Add(this.controlColorSelect_NoColor, 0, 3);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        resources.ApplyResources(this.colorPicker, "colorPicker");
        this.colorPicker.Name = "colorPicker";
        this.colorPicker.SelectedColor = System.Drawing.Color.Empty;
        this.colorPicker.SelectedColorChanged += new System.EventHandler(colorPicker_SelectedColorChanged);
        resources.ApplyResources(this.controlColorSelect_CustomBackColor, "controlColorSelect_CustomBackColor");
        this.controlColorSelect_CustomBackColor.Color = System.Drawing.Color.Empty;
        this.controlColorSelect_CustomBackColor.Name = "controlColorSelect_CustomBackColor";
        this.controlColorSelect_CustomBackColor.Clicked += new System.EventHandler(controlColorSelect_CustomBackColor_Clicked);
        resources.ApplyResources(this.controlColorSelect_NoColor, "controlColorSelect_NoColor");
        this.controlColorSelect_NoColor.Color = System.Drawing.Color.Empty;
        this.controlColorSelect_NoColor.Name = "controlColorSelect_NoColor";
        this.controlColorSelect_NoColor.Clicked += new System.EventHandler(controlColorSelect_NoColor_Clicked);
        resources.ApplyResources(this, "$this");
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.Controls.Add(this.tableLayoutPanel1);
        this.Name = "ControlFontColorSelect";
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
