/*
 * Hosts up to two stacked rows: an information row that paints its own icon and one line of text,
 * and a question row whose link label carries clickable action links. SetInformationBar and
 * SetQuestionBar show or hide each row and grow or shrink Height by that row's height plus a fixed
 * margin. The whole control is hidden when neither row is shown. A link click goes through
 * DoAction, which may run the delegate held in CurrentState, raises ActionNeeded with the stored
 * challenge, and closes the question row unless a handler sets Cancel. Theme changes rebuild the
 * border pen and the colours.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlLinkLabel;
using RenriVel.Common.UI.Themes;
using RenriVel.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls;

public partial class ControlInformationBar : UserControl
{
    /// <summary>
    /// Sent with ActionNeeded. Object is the challenge passed to the last SetQuestionBar call. A
    /// handler that sets Cancel to true keeps the question row open.
    /// </summary>
    public class ActionResultEventArgs : EventArgs
    {
        public ActionRestultKind ActionResult { get; }
        public object Object { get; }
        public bool Cancel { get; set; }

        public ActionResultEventArgs(ActionRestultKind kind, object obj)
        {
            ActionResult = kind;
            Object = obj;
        }
    }

    /// <summary>
    /// Action1 corresponds to links tagged "ACTION" and Action2 to links tagged "ACTION2".
    /// </summary>
    public enum ActionRestultKind
    {
        Action1 = 0,
        Action2 = 1,
        None = 2
    }

    /// <summary>
    /// Pairs a DialogResult with a caller-supplied challenge object; both are fixed at
    /// construction.
    /// </summary>
    public class DialogResultEventArgs : EventArgs
    {
        private readonly DialogResult result;
        private readonly object challenge;

        public DialogResultEventArgs(DialogResult result, object challenge)
        {
            this.result = result;
            this.challenge = challenge;
        }

        public DialogResult Result
        {
            get { return result; }
        }

        public object Challenge
        {
            get { return challenge; }
        }
    }

    private bool informationBarVisible = false;
    private bool questionBarVisible = false;
    /// <summary>
    /// Kept after the row is hidden and replaced only by the next non-empty SetInformationBar call;
    /// panelInformationBar_Paint reads it.
    /// </summary>
    private string informationBarText = string.Empty;
    /// <summary>
    /// Handed to ActionNeeded handlers as ActionResultEventArgs.Object. It is reset on every
    /// five-argument SetQuestionBar call, including the hide call made from DoAction.
    /// </summary>
    private object questionChallenge = null;
    /// <summary>
    /// Created by initGraphicObjects and replaced on each theme change; both Paint handlers use it
    /// for the bottom border.
    /// </summary>
    private System.Drawing.Pen borderPen = null;
    private readonly int oldWidth = 0;

    public event EventHandler<ActionResultEventArgs> ActionNeeded;

    [DefaultValue(false)]
    public bool ReadOnly
    {
        get;
        set;
    }

    /// <summary>
    /// For Action1, the delegate stored by SetQuestionBar(text, action) runs first, then handlers
    /// are raised. The row is closed by SetQuestionBar(null) only afterwards, so handlers still see
    /// CurrentState and the challenge; closing clears both.
    /// </summary>
    private void DoAction(ActionRestultKind action)
    {
        ActionResultEventArgs e = new ActionResultEventArgs(action, this.questionChallenge);
        if (action == ActionRestultKind.Action1)
            (this.CurrentState as ControlInformationBarMessageQuestionState)?.Action?.Invoke();
        OnActionNeeded(e);

        if (!e.Cancel)
        {
            SetQuestionBar(null);
        }
    }

    protected virtual void OnActionNeeded(ActionResultEventArgs e)
    {
        ActionNeeded?.Invoke(this, e);
    }

    public ControlInformationBar()
    {
        // Painting happens only in WM_PAINT, double-buffered, and the whole control is redrawn on
        // resize; Selectable lets it take focus.
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.Selectable, true);
        SetStyle(ControlStyles.UserPaint, true);

        InitializeComponent();

        // In design mode there are no subscriptions to the singletons and no themed pen or
        // colours.
        if (!UIUtils.DesignMode)
        {
            ThemeManager.Instance.ThemeChanged += Instance_ThemeChanged;
            CultureChanger.Instance.CultureChanged += Instance_CultureChanged;

            this.initGraphicObjects();
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The handlers let the singletons hold references to this control, so they are removed on
        // disposal together with the pen.
        if (disposing)
        {
            ThemeManager.Instance.ThemeChanged -= Instance_ThemeChanged;
            CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;
            components?.Dispose();
            borderPen?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Only repaints; the information text stays whatever the caller last set.
    /// </summary>
    private void Instance_CultureChanged(object sender, EventArgs e)
    {
        this.Invalidate();
    }

    /// <summary>
    /// Rebuilds the pen and colours from the new theme. Setting BackColor there also updates the
    /// question icon's inversion through OnBackColorChanged.
    /// </summary>
    private void Instance_ThemeChanged(object sender, EventArgs e)
    {
        this.initGraphicObjects();
        this.PerformLayout();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);

        // When auto-sizing, the height comes from the inner table's preferred size at the current
        // width with unbounded height, so question text that wraps onto more lines makes the
        // control taller.
        if (this.Width != this.oldWidth && this.AutoSize)
        {
            Size newSize = this.tableLayoutPanelEx1.GetPreferredSize(new System.Drawing.Size(this.Width, int.MaxValue));
            this.Height = newSize.Height + this.Padding.Vertical;
        }
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
        base.OnBackColorChanged(e);

        // The question icon is inverted on a dark background so it stays visible.
        this.pictureQuestion.Invert = this.BackColor.IsDarkColor();
    }

    /// <summary>
    /// Fixed gap added to or removed from Height together with a row; for example, a 24-pixel
    /// information row changes Height by 29.
    /// </summary>
    private int getBarMargin()
    {
        return 5;
    }

    /// <summary>
    /// Null or empty text hides the row if it is shown. Any other text is stored and either shows
    /// the row or, if the row is already shown, just repaints it. Height changes only when
    /// visibility flips, so repeated calls with text do not add up.
    /// </summary>
    public void SetInformationBar(string text)
    {
        if (string.IsNullOrEmpty(text) == true)
        {
            if (this.informationBarVisible == true)
            {
                this.informationBarVisible = false;
                this.panelInformationBar.Visible = false;
                this.Height = this.Height - this.panelInformationBar.Height - this.getBarMargin();
            }
        }
        else
        {
            this.informationBarText = text;

            if (this.informationBarVisible == false)
            {
                this.informationBarVisible = true;
                this.panelInformationBar.Visible = true;
                this.Height = this.Height + this.panelInformationBar.Height + this.getBarMargin();
            }
            else
            {
                this.panelInformationBar.Invalidate();
            }
        }

        this.Visible = this.informationBarVisible || this.questionBarVisible;
        this.PerformLayout();
    }

    /// <summary>
    /// Passes null text, so this overload only hides the question row and actionText is ignored.
    /// </summary>
    public void SetQuestionBar(string actionText)
    {
        SetQuestionBar(actionText, null, null);
    }

    public void SetQuestionBar(string actionText, string text)
    {
        SetQuestionBar(actionText, text, null);
    }

    public void SetQuestionBar(string actionText, string text, RenriVel.Common.UI.ImageList.ImageList imageList)
    {
        SetQuestionBar(actionText, text, null, imageList);
    }

    public void SetQuestionBar(string actionText, string text, string actionBehind, RenriVel.Common.UI.ImageList.ImageList imageList)
    {
        SetQuestionBar(actionText, text, actionBehind, imageList, null);
    }

    /// <summary>The question bar shown by SetQuestionBar(text, action), with the time it was shown; null otherwise.</summary>
    public object CurrentState { get; private set; }

    public class ControlInformationBarMessageQuestionState
    {
        public Action Action { get; set; }
        public DateTime? DisplayedAt { get; set; }
    }

    /// <summary>Shows the question text with a link that runs the action.</summary>
    public void SetQuestionBar(string text, Action action)
    {
        // CurrentState is set only after this call, because every overload ends in the
        // five-argument one, which resets it to null.
        SetQuestionBar(RenriVel.Resources.Classification.ShowUnclassifiedMessages, text);
        this.CurrentState = new ControlInformationBarMessageQuestionState { Action = action, DisplayedAt = DateTime.UtcNow };
    }

    /// <summary>
    /// The label text is an optional "actionText. ", then text, then a period if text lacks one,
    /// then an optional " actionBehind". For example, ("Retry", "Connection lost", "Details") gives
    /// "Retry. Connection lost. Details"; the ACTION link covers characters 0 to 5 and the ACTION2
    /// link the last 7.
    /// </summary>
    public void SetQuestionBar(string actionText, string text, string actionBehind, RenriVel.Common.UI.ImageList.ImageList imageList, object challenge)
    {
        this.CurrentState = null;
        this.questionChallenge = challenge;

        if (string.IsNullOrEmpty(text) == true)
        {
            if (this.questionBarVisible == true)
            {
                this.questionBarVisible = false;
                this.panelQuestion.Visible = false;
                this.Height = this.Height - this.panelQuestion.Height - this.getBarMargin();
            }
        }
        else
        {
            string format = string.Empty;

            if (string.IsNullOrEmpty(actionText) == false)
                format = format + "{0}. ";

            format = format + "{1}";

            if (text.EndsWith('.') == false)
                format = format + ".";

            if (string.IsNullOrEmpty(actionBehind) == false)
                format = format + " {2}";

            // Important, first assign text - otherwise Links cannot be set !
            this.controlLinkLabelQuestion.Text = string.Format(format, actionText ?? string.Empty, text, actionBehind ?? string.Empty);

            this.controlLinkLabelQuestion.Links.Clear();
            if (string.IsNullOrEmpty(actionText) == false)
                this.controlLinkLabelQuestion.Links.Add(new Common.UI.Controls.ControlLinkLabel.Link(0, actionText.Length, "", "ACTION"));

            // The trailing link is located from the end of the final text, which holds because
            // actionBehind is always the last placeholder.
            if (string.IsNullOrEmpty(actionBehind) == false)
                this.controlLinkLabelQuestion.Links.Add(new Common.UI.Controls.ControlLinkLabel.Link(this.controlLinkLabelQuestion.Text.Length - actionBehind.Length, actionBehind.Length, "", "ACTION2"));

            // Without an image list the icon cell is hidden.
            if (imageList != null)
            {
                this.pictureQuestion.ImageList = imageList;
                this.pictureQuestion.Visible = true;
            }
            else
                this.pictureQuestion.Visible = false;

            if (this.questionBarVisible == false)
            {
                this.questionBarVisible = true;
                this.panelQuestion.Visible = true;
                this.Height = this.Height + this.panelQuestion.Height + this.getBarMargin();
            }
            else
            {
                this.panelQuestion.Invalidate();
            }
        }

        this.Visible = this.informationBarVisible || this.questionBarVisible;
        this.PerformLayout();
    }

    private void initGraphicObjects()
    {
        IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);

        borderPen?.Dispose();
        this.borderPen = new System.Drawing.Pen(theme.LightLine);

        this.BackColor = this.panelInformationBar.BackColor = theme.MainFormInformationBarBackground;
        this.panelQuestion.BackColor = theme.MainFormInformationBarBackground;

        this.ForeColor = this.panelInformationBar.ForeColor = theme.MainFormInformationBarForeground;
        this.panelQuestion.ForeColor = theme.MainFormInformationBarForeground;
    }

    private void panelInformationBar_Paint(object sender, PaintEventArgs e)
    {
        // Info image
        int size = ScaleUtils.Scale(this, 16);
        // Picks the icon variant for the scaled size and the background darkness. At 100% scaling
        // the size is 16, so in a 24-pixel row the icon is drawn at y = 4.
        System.Drawing.Image img = MultiResImageResources.Info.GetSuitableImageForSize(new Size(size, size), this.panelInformationBar.BackColor.IsDarkColor());
        e.Graphics.DrawImage(img, new System.Drawing.Rectangle(new System.Drawing.Point(this.panelInformationBar.Padding.Left, (this.panelInformationBar.Height - size) / 2), new System.Drawing.Size(size, size)));

        // Text
        int indent = this.panelInformationBar.Padding.Left + size + this.pictureQuestion.Margin.Right;
        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(indent, 0, this.panelInformationBar.Width - indent, this.panelInformationBar.Height);
        TextRendererEx.DrawText(e.Graphics, this.informationBarText, this.Font, rect, this.ForeColor, TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

        // Bottom border across the full control width; panelQuestion_Paint draws the same line for
        // the question row.
        e.Graphics.DrawLine(this.borderPen, 0, this.panelInformationBar.Height - 1, this.Width, this.panelInformationBar.Height - 1);
    }

    private void panelQuestion_Paint(object sender, PaintEventArgs e)
    {
        e.Graphics.DrawLine(this.borderPen, 0, this.panelQuestion.Height - 1, this.Width, this.panelQuestion.Height - 1);
    }

    private void controlLinkLabelQuestion_LinkClicked(object sender, Common.UI.Controls.ControlLinkLabel.ControlLinkClickedEventArgs e)
    {
        // A read-only bar ignores clicks: no action runs and the question row stays open.
        if (ReadOnly)
        {
            return;
        }

        if ((string)e.Link.LinkData == "ACTION")
        {
            this.DoAction(ActionRestultKind.Action1);
        }

        // The trailing link returns right after its action.
        if ((string)e.Link.LinkData == "ACTION2")
        {
            this.DoAction(ActionRestultKind.Action2);
            return;
        }

        this.DoAction(ActionRestultKind.None);
    }
}
