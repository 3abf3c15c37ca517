/*
 * A numeric spin box built on a custom text box. It holds a decimal value clamped between Minimum
 * and Maximum, shows it as text, and draws up/down arrow buttons in the reserved right padding.
 * Assigning Value clamps the number, records it as the last good value and rewrites Text. Typed
 * text is parsed into currentValue without clamping, and an out-of-range entry is undone when
 * focus leaves. OnLayout computes the button rectangles that painting, hover and click handling
 * all read. Holding a button starts a repeat timer, and releasing over a button performs one more
 * step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.Automation;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Controls;

public class ControlNumericUpDown : ControlTextBox.ControlTextBox, ISupportInitialize
{
    private IContainer? components;
    private decimal minimum;
    private decimal currentValue;
    private decimal maximum = 100;

    [DefaultValue(0)]
    public decimal Minimum
    {
        get
        {
            return minimum;
        }
        set
        {
            if (minimum != value)
            {
                minimum = value;
                // Routes through the Value setter so an out-of-range current value is clamped,
                // Text updated and ValueChanged raised. For example, raising Minimum to 10 while
                // the value is 5 yields 10. An in-range value changes nothing.
                this.Value = this.Constrain(this.currentValue);
            }
        }
    }

    [DefaultValue(100)]
    public decimal Maximum
    {
        get
        {
            return maximum;
        }
        set
        {
            if (maximum != value)
            {
                maximum = value;
                this.Value = this.Constrain(this.currentValue);
            }
        }
    }

    [DefaultValue(0)]
    public decimal Value
    {
        get
        {
            // currentValue can hold an unclamped typed number, so reads always clamp.
            return this.Constrain(currentValue);
        }
        set
        {
            // The comparison uses the unclamped input. With Maximum 100 and value 100, setting 150
            // still rewrites Text and raises ValueChanged.
            if (this.currentValue != value)
            {
                this.currentValue = this.Constrain(value);
                // This is the value OnLostFocus restores. Typed text never updates it, only this
                // setter does.
                this.lastSuccessfulValue = this.currentValue;
                // Stops OnTextChanged from re-parsing this text and raising ValueChanged a second
                // time.
                this.settingText = true;
                Text = currentValue.ToString();
                this.settingText = false;
                this.OnValueChanged(EventArgs.Empty);
            }
        }
    }

    public event EventHandler? ValueChanged;

    protected virtual void OnValueChanged(EventArgs e)
    {
        ValueChanged?.Invoke(this, e);
    }


    private bool initializing;
    [DefaultValue(1)]
    public decimal Increment { get; set; } = 1;
    private Rectangle upButtonRect;
    private Rectangle downButtonRect;
    private bool upOver;
    private bool downOver;
    private bool showUpDown = true;
    private bool timerUp;
    private bool timerDown;
    private System.Windows.Forms.Timer? timer_ButtonPress;
    private decimal lastSuccessfulValue;
    /// <summary>
    /// Cached pixel width of "0" used for preferred sizing. -1 means not yet measured; font changes
    /// and scaling reset it.
    /// </summary>
    private int measuredZero = -1;
    private bool settingText;

    [DefaultValue(true)]
    public bool ShowUpDown
    {
        get
        {
            return showUpDown;
        }
        set
        {
            showUpDown = value;
            // Reserves a scaled 16-pixel right margin for the arrow column. When the arrows are
            // hidden, the right padding mirrors the left.
            Padding = value ? new Padding(Padding.Left, Padding.Top, 16.ScaleToSystemDefault(this), Padding.Bottom) : new Padding(Padding.Left, Padding.Top, Padding.Left, Padding.Bottom);
        }
    }

    protected override Padding DefaultPadding => new Padding(base.DefaultPadding.Left, base.DefaultPadding.Top, 16, base.DefaultPadding.Bottom);

    [Browsable(false),DefaultValue(true)]
    public override bool AllowOnlyNumericInput => true;

    public ControlNumericUpDown()
    {
        this.InitializeComponent();
        if (!CommonUIUtils.DesignMode)
        {
            // Initialize Text independently of the Value setter
            // since the setter logic prevents it if the value is unchanged (0).
            Text = currentValue.ToString();
        }
    }

    /// <summary>
    /// Creates the auto-repeat timer with a 500 ms interval, owned by components so Dispose
    /// releases it.
    /// </summary>
    [MemberNotNull(nameof(components), nameof(timer_ButtonPress))]
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.timer_ButtonPress = new System.Windows.Forms.Timer(this.components);
        this.SuspendLayout();
        // 
        // timer_ButtonPress
        // 
        this.timer_ButtonPress.Interval = 500;
        this.timer_ButtonPress.Tick += new System.EventHandler(this.timer_ButtonPress_Tick);
        // 
        // ControlNumericUpDown
        // 
        this.Name = "ControlNumericUpDown";
        this.Size = new System.Drawing.Size(150, 27);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    protected override IRawElementProviderSimple? GetUIAutomationProvider()
    {
        return new ControlNumericUpDownAutomationProvider(this);
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
        // Scaling changes font pixel size, so the cached digit width is dropped and the arrow
        // image size recomputed.
        this.measuredZero = -1;
        base.ScaleControl(factor, specified);
        this.setImages();
    }

    protected override void OnFontChanged(EventArgs e)
    {
        this.measuredZero = -1;
        base.OnFontChanged(e);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        setImages();
    }

    internal Rectangle GetUpButtonRect()
    {
        return upButtonRect;
    }

    internal Rectangle GetDownButtonRect()
    {
        return downButtonRect;
    }

    /// <summary>
    /// Replaced by a scaled 16x16 size on load and on scaling.
    /// </summary>
    Size imgSize = new Size(14, 14);

    private void setImages()
    {
        imgSize = ScaleUtils.Scale(this, new Size(16, 16));
    }

    public void BeginInit()
    {
        initializing = true;
    }

    public void EndInit()
    {
        initializing = false;
        // Re-applies the clamp once all designer properties are set, whatever order Minimum,
        // Maximum and Value were assigned in.
        this.Value = this.Constrain(this.currentValue);
    }

    public override bool Paste()
    {
        if (!this.ReadOnly)
        {
            try
            {
                // Only text that parses as a decimal is pasted, reformatted by ToString, so "
                // 12.50 " becomes "12.50". A clipboard ExternalException falls through to return
                // false.
                if (Clipboard.ContainsText() && decimal.TryParse(Clipboard.GetText(), out var val))
                {
                    this.PerformTextOperation(() =>
                    {
                        this.deleteSelectedwithUndo();
                        this.insertText(val.ToString());
                    });
                    return true;
                }
            }
            catch (ExternalException)
            {
            }
        }
        return false;
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        if (settingText)
        {
            return;
        }
        // Typed text goes straight into currentValue, unclamped. On a failed parse, TryParse still
        // writes 0, so an empty box holds 0 without raising ValueChanged.
        if (decimal.TryParse(Text, out currentValue))
        {
            OnValueChanged(EventArgs.Empty);
        }
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);

        // Out-of-range typed values revert on blur. With a range of 0–100 and a last set value of
        // 40, typing 250 restores 40.
        if (Constrain(currentValue) != currentValue)
        {
            Value = lastSuccessfulValue;
        }
    }

    public override bool MoveDown()
    {
        if (this.ReadOnly || !Enabled)
        {
            return false;
        }
        // Clamps the step at the bottom. For example, Value 3 with Increment 5 and Minimum 0 gives
        // 0.
        Value = Math.Max(minimum, Value - Increment);
        return true;
    }

    public override bool MoveUp()
    {
        if (this.ReadOnly || !Enabled)
        {
            return false;
        }
        Value = Math.Min(maximum, Value + Increment);
        return true;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (ShowUpDown)
        {
            var g = e.Graphics;
            // Arrows use colour only while hovered and enabled, with the variant chosen by
            // background darkness. Otherwise they are grey.
            var upImg = upOver && Enabled ? ImageResources.ArrowUp.GetSuitableImageForSize(g, imgSize, BackColor.IsDarkColor()).EnsureNotNull() : ImageResources.ArrowUpGray.GetSuitableImageForSize(g, imgSize, false).EnsureNotNull();
            var downImg = downOver && Enabled ? ImageResources.ArrowDown.GetSuitableImageForSize(g, imgSize, BackColor.IsDarkColor()).EnsureNotNull() : ImageResources.ArrowDownGray.GetSuitableImageForSize(g, imgSize, false).EnsureNotNull();
            g.DrawImage(upImg, upButtonRect);
            g.DrawImage(downImg, downButtonRect);
        }
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);
        int buttonWidth = ScaleUtils.Scale(this, 16);
        int borderWidth = CommonPaintUtils.GetBorderWidth(BorderStyle);
        // Splits the inner height in two. For example, Height 27 and border 1 give an up button at
        // y=1 with height 12, and a down button at y=13 with height 15.
        this.upButtonRect = new Rectangle(Width - borderWidth - buttonWidth, borderWidth, buttonWidth, (Height - 2 * borderWidth) / 2);
        this.downButtonRect = this.upButtonRect;
        this.downButtonRect.Y = this.upButtonRect.Bottom;
        this.downButtonRect.Height = Height - ((Height - 2 * borderWidth) / 2);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        this.downOver = this.upOver = false;
        Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (ShowUpDown)
        {
            // Shows the arrow cursor over the padding strips, including the button column, and the
            // I-beam over the text area.
            if (e.X <= this.Padding.Left || e.X >= Width - this.Padding.Right)
            {
                if (Cursor == Cursors.IBeam)
                {
                    Cursor = Cursors.Default;
                }
            }
            else if (Cursor == Cursors.Default)
            {
                Cursor = Cursors.IBeam;
            }

            if (base.Enabled)
            {
                bool flag = this.upOver;
                bool flag2 = this.downOver;
                this.downOver = this.downButtonRect.Contains(e.Location);
                // If the rectangles overlap, down wins. A repaint happens only when hover state
                // actually changes.
                upOver = !this.downOver && this.upButtonRect.Contains(e.Location);
                if (this.upOver != flag || this.downOver != flag2)
                {
                    Invalidate();
                }
            }
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button == MouseButtons.Left)
        {
            if (!Enabled || !ShowUpDown)
            {
                return;
            }
            // Records which button is held so each timer tick repeats that direction.
            this.timerUp = this.upButtonRect.Contains(e.Location);
            this.timerDown = this.downButtonRect.Contains(e.Location);

            if (this.timerUp || this.timerDown)
            {
                // The first repeat fires 500 ms after the press, so a quick click yields only the
                // single step from OnMouseUp.
                this.timer_ButtonPress!.Enabled = true;
            }
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        // Stopped on any button release, before the enabled and button checks.
        this.timer_ButtonPress!.Enabled = false;
        if (e.Button == MouseButtons.Left)
        {
            if (!Enabled || !ShowUpDown)
            {
                return;
            }
            // One step is taken only if the release lands on a button.
            if (this.downButtonRect.Contains(e.Location))
            {
                MoveDown();
            }
            else if (this.upButtonRect.Contains(e.Location))
            {
                MoveUp();
            }
        }
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        // Double-clicks on the arrow buttons are not passed to the base class.
        if (ShowUpDown && (downButtonRect.Contains(e.Location) || upButtonRect.Contains(e.Location)))
        {
            return;
        }
        base.OnMouseDoubleClick(e);
    }

    protected override Size GetPreferredSizeInternal(Size proposedSize)
    {
        if (measuredZero == -1)
        {
            measuredZero = TextRenderer.MeasureText("0", Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding).Width;
        }
        // Sizes for the digits of Maximum. For example, 100 gives 2 and 150 gives 3; with "0" at 7
        // px and scale 1, Maximum 100 gives a width of 16+14+16=46.
        int digitCount = (int)Math.Ceiling(Math.Log10((double)Maximum));
        return new Size(16 + digitCount * measuredZero + (ShowUpDown ? ScaleUtils.Scale(this, 16) : 0), base.GetPreferredSizeInternal(proposedSize).Height);
    }

    /// <summary>
    /// The maximum check runs second, so if Minimum exceeds Maximum the result is Maximum.
    /// </summary>
    private decimal Constrain(decimal value)
    {
        if (value < minimum)
        {
            value = minimum;
        }
        if (value > maximum)
        {
            value = maximum;
        }
        return value;
    }

    /// <summary>
    /// Fires every 500 ms while the timer runs. Up takes precedence if both flags are set.
    /// </summary>
    private void timer_ButtonPress_Tick(object? sender, EventArgs e)
    {
        if (timerUp)
        {
            MoveUp();
        }
        else if (timerDown)
        {
            MoveDown();
        }
    }
}
