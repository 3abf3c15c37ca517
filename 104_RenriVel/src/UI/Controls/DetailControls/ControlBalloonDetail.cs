/*
 * Base for the balloon detail panels: stores a value, a caption and extra context, and derives
 * caption and left-column fonts plus a link colour from the control font and active theme.
 * Subclasses override SetValue, IsValueSupported and the empty hooks for alignment, hiding and
 * closing; FindDialogsOwner gives them a real form to own dialogs.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Settings;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;

namespace RenriVel.UI.Controls.DetailControls;

public partial class ControlBalloonDetail : Common.UI.Controls.PreferredSizeControl
{
    /// <summary>
    /// Raised after the normal background is painted, so a host can draw a balloon shape behind the
    /// content.
    /// </summary>
    public event EventHandler<PaintEventArgs>? PaintBackground;

    private object? value;
    private string caption = System.String.Empty;
    private object? additionalInfo;

    protected Font captionFont;
    protected Font leftColumnFont;
    protected Color linkColor;

    [DefaultValue(false)]
    public bool NoActivate { get; set; }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object? Value
    {
        get => value;
        // Assignments go through virtual SetValue, so subclasses see every value set through this
        // property.
        set => SetValue(value);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Font CaptionFont
    {
        get => captionFont;
        // Relays out as well as repainting, since the caption font affects layout; LeftColumnFont
        // only repaints.
        set
        {
            captionFont = value;
            PerformLayout();
            Invalidate();
        }
    }

    public override Font Font
    {
        get => base.Font;
        [param: AllowNull]
        set
        {
            base.Font = value;
            Invalidate();
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Font LeftColumnFont
    {
        get => leftColumnFont;
        set
        {
            leftColumnFont = value;
            Invalidate();
        }
    }

    [DefaultValue("")]
    public string Caption
    {
        get => caption;
        set
        {
            caption = value;
            PerformLayout();
            Invalidate();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object? AdditionalInfo
    {
        get => additionalInfo;
        set => additionalInfo = value;
    }

    public ControlBalloonDetail()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);

        InitializeComponent();

        SetFonts();
    }

    public virtual void SetValue(object? value)
    {
        this.value = value;
    }

    public virtual bool IsValueSupported(object value) => true;

    private void SetFonts()
    {
        // Caption font is the control font, semibold, 1.2 times larger; for example 9 pt gives
        // 10.8 pt.
        captionFont = FontCache.TryCreateSemiboldFont(Font.Name, Font.SizeInPoints * 1.2f);
        leftColumnFont = FontCache.TryCreateSemiboldFont(Font);
        // Link colour is read from the theme only here, so it refreshes only on construction and
        // font changes.
        linkColor = ThemeManager.Instance.GetActiveTheme(this).Link;
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);

        SetFonts();
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        base.OnPaintBackground(e);

        PaintBackground?.Invoke(this, e);
    }

    /// <summary>
    /// Skips popup forms in the owner chain. Example: form A owns popup P1, which owns the popup
    /// holding this control; the result is A. Returns null if the chain has no owner or ends in
    /// popups.
    /// </summary>
    protected Control? FindDialogsOwner()
    {
        var owner = FindForm()?.Owner;
        while (owner is not null && owner is FormPopup)
            owner = owner.Owner;

        return owner;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    public virtual void SetBalloonAlignment(BalloonDetail.BalloonAlignment alignment)
    {
    }

    /// <summary>
    /// Called when the hosting balloon hides; subclasses use it to stop background work.
    /// </summary>
    public virtual void FormHiding()
    {

    }

    public virtual void FormClosing(object? sender, FormClosingEventArgs e)
    {

    }
}
