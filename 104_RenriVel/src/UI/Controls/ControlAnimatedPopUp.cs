/*
 * Shows a short-lived notification strip centered in its parent, with an optional "Undo" link on
 * the right, and animates its height open and closed. Callers hand an AnimationSetup to
 * RunAnimation. ApplyAnimationSetup copies its values into fields, UpdatePopupLayout measures the
 * text and sets the bounds, and SetUpAnimation builds an Animation whose Animated callback clears
 * the running state and may hide the control. A request made while a run is still going reuses
 * that run and extends its delay rather than starting over. Hovering can pause the visible delay,
 * and clicking the link runs an undo handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.UI.UndoManager;
using MessageBox = RenriVel.Common.UI.MessageBox;
using VisualEffects;
using VisualEffects.Animations.Effects;
using VisualEffects.Easing;

namespace RenriVel.UI.Controls
{
  public class ControlAnimatedPopUp : Control, IRoundedCornersControl
  {
    /// <summary>
    /// Settings for one popup request. ApplyAnimationSetup overwrites UpdateAction, so a caller can
    /// change Text later and invoke UpdateAction to repaint without starting a new run.
    /// </summary>
    public class AnimationSetup
    {
      public string Text { get; set; } = string.Empty;
      public string TextBase { get; set; }
      /// <summary>
      /// In milliseconds. The visibility delay passed to Animation is Duration - 500, so the
      /// default 5000 gives 4500.
      /// </summary>
      public int Duration { get; set; } = 5000;
      /// <summary>
      /// Shows the link even with no UndoAction; a click then falls back to UndoNeeded or the
      /// global undo manager.
      /// </summary>
      public bool DefaultUndo { get; set; }
      public bool KeepOnMouseOver { get; set; } = true;
      public Action UndoAction { get; set; }
      public Action UpdateAction { get; set; }
      public TextFormatFlags Trimming { get; set; } = TextFormatFlags.EndEllipsis;
      public Action OnReplaced { get; set; }
      public Action AfterAnimation { get; set; }
    }

    private Animation animation;

    private Font boldFont;

    private int desiredHeight;
    private int desiredWidth;

    /// <summary>
    /// True from StartAnimation until the callback for the current run arrives. It gates both the
    /// extend-instead-of-restart path and repositioning on parent resize.
    /// </summary>
    private bool animating;

    private bool showUndo;
    private bool keepOnMouseOver;

    private bool mouseOver;

    private int textWidth;
    private int undoWidth;
    private int UNDO_MARGIN = 40;
    private int TEXT_SPACE = 10;
    private int TEXT_UNDO_GAP = 4;

    private Rectangle undoRect;
    private Rectangle textRect;
    private Action undoAction;

    private AnimationSetup animationSetup;
    /// <summary>
    /// Identifies the current run; Animated callbacks carrying any other status are ignored.
    /// </summary>
    private AnimationStatus animationStatus;

    private const int AnimationDuration = 250;

    [Browsable(true)]
    public override string Text { get => base.Text; [param: AllowNull] set => base.Text = value; }

    [DefaultValue(true)]
    public bool AutoReverseAnimation { get; set; } = true;

    [DefaultValue(true)]
    public bool HideAfterAnimation { get; set; } = true;

    [DefaultValue(typeof(Color), "Blue")]
    public override Color BackColor { get => base.BackColor; set => base.BackColor = value; }
    [DefaultValue(typeof(Color), "White")]
    public override Color ForeColor { get => base.ForeColor; set => base.ForeColor = value; }

    [DefaultValue(TextFormatFlags.EndEllipsis)]
    public TextFormatFlags Trimming
    {
      get { return trimming; }
      set
      {
        // Keeps only the three ellipsis flags, so EndEllipsis | WordBreak is stored as EndEllipsis
        // alone.
        trimming = value & (TextFormatFlags.PathEllipsis |
                            TextFormatFlags.EndEllipsis |
                            TextFormatFlags.WordEllipsis);
      }
    }
    TextFormatFlags trimming = TextFormatFlags.EndEllipsis;

    protected override Padding DefaultPadding => new Padding(15, 8, 15, 8);

    [DefaultValue(0)]
    public int RoundedCornerRadius { get; set; }

    /// <summary>
    /// Set to true to if you place the control at the upper placement. If this is true the
    /// animation will be a height animation using the control's top position.
    /// </summary>
    [DefaultValue(false)]
    public bool UpperAligned { get; set; }

    [DefaultValue(true)]
    public bool AllowRoundedCorners { get; set; } = true;

    /// <summary>
    /// Event raised if the user clicks the "Undo" text.
    /// </summary>
    public event EventHandler UndoNeeded;

    /// <summary>
    /// Controls animated popup showing a text and/or an undo text link.
    /// </summary>
    public ControlAnimatedPopUp()
    {
      createFont();

      BackColor = Color.Blue;
      ForeColor = Color.White;

      Visible = false;

      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.Selectable, false);
    }

    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);

      // Keeps the popup centered while the parent is resized during a run.
      if (Parent != null) Parent.SizeChanged += Parent_SizeChanged;
    }

    private void Parent_SizeChanged(object sender, EventArgs e)
    {
      if (Visible && animating)
      {
        // Centers horizontally and places the bottom edge 20 scaled pixels above the parent's
        // bottom.
        Location = new Point(Parent.ClientRectangle.X + ((Parent.ClientSize.Width - Width) / 2),
                             Parent.Height - Height - ScaleUtils.Scale(Parent, 20));
      }
    }

    public void RunAnimation(string text, bool showUndo = false)
    {
      RunAnimation(new AnimationSetup { Text = text, DefaultUndo = showUndo });
    }

    public void RunAnimation(AnimationSetup setup)
    {
      if (animating)
      {

        AnimationStatus currentStatus = animationStatus;

        // A run counts as extendable only while its status exists and has not completed.
        if (currentStatus != null && !currentStatus.IsCompleted)
        {
          ApplyAnimationSetup(setup);
          UpdatePopupLayout();

          // The animation already running, extend instead of restarting.
          bool delayedExtension = animation?.RestartDelay(setup.Duration - 500, currentStatus) ?? false;

          if (delayedExtension)
            return;
        }
      }

      StartAnimation(setup);
    }

    private void StartAnimation(AnimationSetup setup)
    {
      ApplyAnimationSetup(setup);
      // resetHeight starts the height at 0, so the height effect opens the popup from a closed
      // state.
      UpdatePopupLayout(resetHeight: true);
      SetUpAnimation(setup);
      // Called again here because ApplyAnimationSetup ran it against the previous animation, or
      // none; a pointer already over the control now pauses the new run.
      UpdateMousePauseState();

      animating = true;
      // The new Animation from SetUpAnimation needs its own subscription, because the previous one
      // was disposed.
      animation.Animated += RollUpAnimator_Animated;
      animationStatus = animation.Animate();
    }

    private Size ComputeControlDimensions(bool showUndo)
    {
      // Measured with the bold font because OnPaint draws the message bold.
      Size textSize = TextRenderer.MeasureText(Text, boldFont);
      int h = textSize.Height + Padding.Vertical;

      textWidth = textSize.Width; // No need for Padding values, this only refers to the first part of the text before the 'Undo' link part.
      int w = textSize.Width + Padding.Horizontal;

      if (showUndo)
      {
        // The link is measured with the regular Font, which matches how OnPaint draws it.
        undoWidth = TextRenderer.MeasureText(Controls_base.Undo, Font).Width;
        w += undoWidth + UNDO_MARGIN;
      }
      else
      {
        // Example: text 200 wide plus padding 30 gives 250 without the link. With a 40-wide link
        // it gives 200 + 30 + 40 + 40 = 310.
        w += TEXT_SPACE + TEXT_SPACE;
      }

      // Handle the case when the window is too narrow to keep a margin of 50 on both sides.
      if (w > Parent.ClientSize.Width - (2 * ScaleUtils.Scale(Parent, 50)))
      {
        w = Parent.ClientSize.Width;
      }

      return new Size(w, h);
    }

    private void RollUpAnimator_Animated(object sender, AnimationStatus e)
    {
      this.SafeBeginInvoke(() =>
      {
        // A callback from a replaced run arrives after a newer one has started and must not hide
        // the newer popup.
        if (e != animationStatus)
          return;

        animationStatus = null;
        animating = false;

        animationSetup?.AfterAnimation?.Invoke();

        if (HideAfterAnimation)
          Visible = false;
      });
    }

    /// <summary>
    /// Assigns all properties that are stored inside <paramref name="setup"/>, changing the state of the control.
    /// </summary>
    /// <param name="setup"></param>
    private void ApplyAnimationSetup(AnimationSetup setup)
    {
      // Only a different setup object triggers the old one's OnReplaced; passing the same instance
      // again does not.
      if (animationSetup != setup)
        animationSetup?.OnReplaced?.Invoke();

      animationSetup = setup;

      undoAction = setup.UndoAction;

      // Re-enables the control because clicking Undo disabled it.
      Enabled = true;
      Text = setup.Text;
      Trimming = setup.Trimming;

      showUndo = setup.DefaultUndo || setup.UndoAction != null;
      keepOnMouseOver = setup.KeepOnMouseOver;
      UpdateMousePauseState();

      // Captures this setup, so changing setup.Text and calling UpdateAction repaints the new
      // text. It does no new layout, so the width stays as measured.
      setup.UpdateAction = () =>
      {
        Text = setup.Text;
        Invalidate();
      };

      Invalidate();
    }

    private void UpdatePopupLayout(bool resetHeight = false)
    {
      // With no parent there is nothing to measure against, so the control keeps its current
      // bounds and visibility.
      if (Parent == null)
      {
        return;
      }

      Size controlDesiredSize = ComputeControlDimensions(showUndo);
      desiredHeight = controlDesiredSize.Height;
      desiredWidth = controlDesiredSize.Width;
      Visible = true;
      // When resetHeight is false, Top and Height are kept, so extending a run in progress changes
      // only the width and horizontal position. When it is true, Y is 20 scaled pixels plus
      // Margin.Top from the top, or the parent height minus 20 scaled pixels minus Margin.Bottom.
      Bounds = new Rectangle(Parent.ClientRectangle.X + ((Parent.ClientSize.Width - controlDesiredSize.Width) / 2),
                             resetHeight ? UpperAligned
                                              ? ScaleUtils.Scale(Parent, 20) + Margin.Top
                                              : Parent.Height - ScaleUtils.Scale(Parent, 20) - Margin.Bottom
                                         : Top,
                             controlDesiredSize.Width,
                             resetHeight ? 0 : Height);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Clears the run state before the animation is disposed.
        animating = false;
        animationStatus = null;

        animation?.Dispose();
        animation = null;
      }

      base.Dispose(disposing);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      // Keeps boldFont in step with the current Font.
      createFont();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // With the link, the text is left-aligned in textRect; without it, the text is centered over
      // the whole client area.
      if (showUndo)
      {
        TextRenderer.DrawText(
          e.Graphics,
          Text,
          boldFont,
          textRect,
          ForeColor,
          TextFormatFlags.HidePrefix | TextFormatFlags.VerticalCenter | Trimming);

        // OnLayout leaves undoRect empty when there is too little room, and then only the text is
        // drawn.
        if (!undoRect.IsEmpty)
        {
          // The link turns gray after a click disables the control, until the next setup
          // re-enables it.
          TextRenderer.DrawText(
            e.Graphics,
            Controls_base.Undo,
            Font,
            undoRect,
            Enabled ? ForeColor : Color.Gray,
            TextFormatFlags.HidePrefix | TextFormatFlags.VerticalCenter);
        }
      }
      else
      {
        TextRenderer.DrawText(
          e.Graphics,
          Text,
          boldFont,
          ClientRectangle,
          ForeColor,
          TextFormatFlags.HidePrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | Trimming);
      }
    }

    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
      base.OnPaintBackground(pevent);

      using (SolidBrush bkBrush = new SolidBrush(BackColor))
      {
        if (RoundedCornerRadius > 0 && AllowRoundedCorners)
        {
          // Clearing to the parent's color lets the corners outside the rounded path blend into
          // the parent.
          Color parentBk = CommonPaintUtils.GetParentBackgroundColor(this);

          pevent.Graphics.Clear(parentBk);

          RectangleF rect = ClientRectangle;

          // Otherwise, I had problems to get the whole border with 1 pixel.
          rect.X -= 0.5f;
          rect.Y -= 0.5f;

          // The caller's smoothing mode is restored after the fill.
          SmoothingMode smoothingMode = pevent.Graphics.SmoothingMode;

          pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

          using (GraphicsPath gp = ExtendedGraphics.GetRoundedRect(rect, RoundedCornerRadius))
          {
            pevent.Graphics.FillPath(bkBrush, gp);
          }

          pevent.Graphics.SmoothingMode = smoothingMode;
        }
        else
        {
          pevent.Graphics.FillRectangle(bkBrush, ClientRectangle);
        }
      }
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
      base.OnLayout(levent);

      // Reset on every layout, so a run without the link leaves no stale hit area for clicks or
      // the hand cursor.
      undoRect = Rectangle.Empty;

      if (showUndo)
      {
        // Example: client width 310, right padding 15 and undoWidth 40 put the link at x 255 to
        // 295. The text then spans from 15 with width 255 - 15 - 4 = 236.
        undoRect = new Rectangle(ClientRectangle.Right - Padding.Right - undoWidth, 0,
                                 undoWidth, ClientRectangle.Height);
        textRect = new Rectangle(Padding.Left, 0,
                                 undoRect.Left - Padding.Left - TEXT_UNDO_GAP, ClientRectangle.Height);

        if (textRect.Width < undoRect.Width)
        {
          // The text takes the space up to where the link ended, and the link is dropped.
          textRect.Width = undoRect.Right - textRect.Left;
          undoRect = Rectangle.Empty;
        }
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // The hand cursor appears only over a non-empty link area.
      Cursor = undoRect.Contains(e.Location) ? CommonUIUtils.HandCursor : Cursors.Default;
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);

      mouseOver = true;

      // Pauses or resumes the visible delay to match the new hover state.
      UpdateMousePauseState();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      mouseOver = false;

      UpdateMousePauseState();
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);

      if (Enabled && undoRect.Contains(e.Location))
      {
        // Disabling blocks a second click and grays the link until the next setup.
        Enabled = false;

        // Handlers are preferred in order: the setup's UndoAction, then the UndoNeeded event, then
        // the global undo manager.
        if (undoAction != null)
        {
          try
          {
            undoAction();
          }
          catch (TargetInvocationException ex) when (ex.InnerException is OperationException operationException)
          {
            MessageBox.Show(Parent,
                            operationException.Message,
                            global::RenriVel.Resources.UI.Forms.ErrorTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
          }
          catch (OperationException operationException)
          {
            MessageBox.Show(Parent,
                            operationException.Message,
                            global::RenriVel.Resources.UI.Forms.ErrorTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
          }
        }
        else if (UndoNeeded != null)
        {
          UndoNeeded(this, EventArgs.Empty);
        }
        else
        {
          UndoManager.UndoManager.Instance.UndoWithUIExceptionHandling();
        }

        Invalidate();

        // Closes the popup right away instead of waiting out the delay.
        animation.Hide();
      }
    }

    [MemberNotNull(nameof(boldFont))]
    private void createFont()
    {
      boldFont = FontCache.CreateFont(Font, FontStyle.Bold);
    }

    private void UpdateMousePauseState()
    {
      // Before the first run there is no animation to pause or resume.
      if (animation == null)
        return;

      if (keepOnMouseOver && mouseOver)
      {
        animation.PauseDelay();
      }
      else
      {
        animation.ResumeDelay();
      }
    }

    private void SetUpAnimation(AnimationSetup setup)
    {
      // Each run owns a fresh Animation, and the previous one is disposed first.
      animation?.Dispose();

      // The effect follows UpperAligned, the height target is desiredHeight, the open and close
      // take 250 ms each, and AutoReverseAnimation decides whether the popup closes again after
      // the delay.
      animation = new Animation(this,
                                UpperAligned
                                    ? new TopAnchoredHeightEffect()
                                    : new BottomAnchoredHeightEffect(),
                                EasingFunctions.Linear,
                                desiredHeight,
                                AnimationDuration,
                                delay: 0,
                                repeat: AutoReverseAnimation,
                                visibilityDelay: setup.Duration - 500,
                                visibilityAlpha: 1);
    }
  }
}
