/*
 * Implements a 3-pixel horizontal splitter that the user drags up or down. It reports how far the
 * drag went and does not move itself. A left press captures the mouse and, when ghosting is on,
 * places a second splitter instance over it on the same parent. Mouse moves slide that ghost
 * within Minimum and Maximum and raise SplitterMoving. Release raises SplitterMoved and disposes
 * the ghost. Neither event moves this control, so listeners act on the reported pixel delta.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls.RightSpine;

public class ControlSidebarSplitter : AutomationViewControl
{
    /// <summary>
    /// Carries a vertical drag distance in screen pixels, positive when the pointer ended below
    /// where the drag started.
    /// </summary>
    public class SplitterMovedEventArgs : EventArgs
    {
        private readonly int pixelsMoved;

        public int PixelsMoved => pixelsMoved;

        public SplitterMovedEventArgs(int pixels)
            : base()
        {
            pixelsMoved = pixels;
        }
    }

    private Point originalPoint;
    private Point oldLocation;
    /// <summary>
    /// Ghost splitter shown during a drag; it is non-null only between StartMoving and StopMoving.
    /// </summary>
    private ControlSidebarSplitter movingSplitter;

    /// <summary>
    /// True only for the ghost instance, so the ghost never spawns a ghost of its own and paints
    /// itself hatched.
    /// </summary>
    private readonly bool isMovingSplitter;

    private bool enabled = true;

    private bool showNoResizeCursor = true;
    private bool showMovigSplitter = true;
    private bool ownerDraw;
    private bool mouseDown;
    private int maximum;
    private int minimum;

    [DefaultValue(0)]
    public int Minimum
    {
        get => minimum;
        set => minimum = value;
    }

    [DefaultValue(0)]
    public int Maximum
    {
        get => maximum;
        set => maximum = value;
    }

    [DefaultValue(false)]
    public new bool Enabled
    {
        get => enabled;
        set
        {
            enabled = value;
            if (enabled)
            {
                Cursor = Cursors.SizeNS;
            }
            else
            {
                Cursor = showNoResizeCursor ? Cursors.No : Cursors.Default;
            }
        }
    }
    [DefaultValue(false)]
    public bool ShowNoResizeCursor
    {
        get => showNoResizeCursor;
        set => showNoResizeCursor = value;
    }
    [DefaultValue(false)]
    public bool OwnerDraw
    {
        get => ownerDraw;
        set => ownerDraw = value;
    }

    [DefaultValue(false)]
    public bool ShowMovingSplitter
    {
        get => showMovigSplitter;
        set => showMovigSplitter = value;
    }

    public event EventHandler<SplitterMovedEventArgs> SplitterMoved;
    public event EventHandler<SplitterMovedEventArgs> SplitterMoving;

    protected virtual void OnSplitterMoved(SplitterMovedEventArgs e)
    {
        SplitterMoved?.Invoke(this, e);
    }
    protected virtual void OnSplitterMoving(SplitterMovedEventArgs e)
    {
        SplitterMoving?.Invoke(this, e);
    }

    public ControlSidebarSplitter()
        : base()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        Height = 3;
        Cursor = Cursors.SizeNS;

        TabStop = false;
    }

    public ControlSidebarSplitter(bool isMoving)
        : this()
    {
        this.isMovingSplitter = isMoving;
    }

    /// <summary>
    /// Capture keeps moves and the release coming here even after the pointer leaves the 3-pixel
    /// strip. The ghost copies this splitter's bounds, back colour and OwnerDraw setting, and
    /// BringToFront makes it draw above sibling panes.
    /// </summary>
    private void StartMoving(Point location)
    {
        mouseDown = true;
        Capture = true;

        if (Parent != null && showMovigSplitter && !isMovingSplitter)
        {
            originalPoint = location;

            movingSplitter = new ControlSidebarSplitter(isMoving: true);
            movingSplitter.Location = Location;
            movingSplitter.Parent = Parent;
            movingSplitter.Size = Size;
            movingSplitter.BackColor = BackColor;
            movingSplitter.OwnerDraw = ownerDraw;
            movingSplitter.BringToFront();
        }
    }
    /// <summary>
    /// Ends a drag; cancel, a disabled splitter or an unchanged Y suppresses SplitterMoved. Both
    /// points go through this control's PointToScreen, and only the ghost moved, so the delta
    /// equals location.Y minus the press Y: a press at 1 and release at 41 gives 40. The ghost is
    /// disposed whether or not the move counts.
    /// </summary>
    public void StopMoving(Point location, bool cancel)
    {
        Capture = false;
        mouseDown = false;

        if (!cancel && Parent != null && Enabled && location.Y != originalPoint.Y)
        {
            Point pointToScreenPoint = PointToScreen(location);
            Point pointToScreenOriginalPoint = PointToScreen(originalPoint);

            OnSplitterMoved(new SplitterMovedEventArgs(
                pointToScreenPoint.Y - pointToScreenOriginalPoint.Y));

            Invalidate();
        }

        if (movingSplitter != null)
        {
            movingSplitter.Visible = false;
            movingSplitter.Dispose();
            movingSplitter = null;
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Cancels any drag still open before possibly starting a new one, so two ghosts never
        // coexist.
        StopMoving(e.Location, true);

        if (Enabled && e.Button == MouseButtons.Left)
        {
            StartMoving(e.Location);
        }

        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        // Releasing any other button leaves a left-button drag running.
        if ((e.Button & MouseButtons.Left) == 0)
        {
            return;
        }

        StopMoving(e.Location, false);
    }
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        // With ghosting on, a missing ghost means no drag is under way, so hover moves are
        // ignored.
        if (movingSplitter == null && showMovigSplitter)
        {
            return;
        }

        // The oldLocation check skips repeated moves at the same Y.
        if (mouseDown && Parent != null && Enabled && oldLocation.Y != e.Y)
        {
            oldLocation = e.Location;

            // Example: with Top 200, press Y 1 and pointer Y -49, the raw top is 200 - 49 - 1 =
            // 150. A Minimum of 160 lifts it to 160, and Maximum caps it only when above zero.
            int top = Math.Max(minimum, Top + e.Y - originalPoint.Y);

            if (maximum > 0)
            {
                top = Math.Min(maximum, top);
            }

            if (movingSplitter != null)
            {
                movingSplitter.Top = top;
            }

            Point pointToScreenPoint = PointToScreen(e.Location);
            Point pointToScreenOriginalPoint = PointToScreen(originalPoint);

            // The reported delta is the raw pointer movement, not the clamped ghost position.
            OnSplitterMoving(new SplitterMovedEventArgs(
                pointToScreenPoint.Y - pointToScreenOriginalPoint.Y));
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        // Passing cancel means leaving the control never commits a move, so the empty point is
        // never used in a delta.
        StopMoving(Point.Empty, true);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // Only a ghost without OwnerDraw paints a 50% hatch of ForeColor over BackColor; the main
        // splitter paints nothing beyond the base.
        if (isMovingSplitter && !ownerDraw)
        {
            using (HatchBrush brush = new HatchBrush(HatchStyle.Percent50, ForeColor, BackColor))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
        }
    }

    protected override int GetUIAutomationControlType()
    {
        return 50038;
    }
}
