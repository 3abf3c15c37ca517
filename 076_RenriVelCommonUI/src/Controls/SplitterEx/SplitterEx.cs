using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.SplitterEx
{
    /// <summary>
    /// A splitter that resizes the control docked just before it (its target), like the Windows
    /// Forms Splitter, with the extras the kit's splitters use: the moving split line is drawn at
    /// <see cref="CalcSplitLineForPaint"/> (so a thin splitter can show a wider line) and can be
    /// hidden, the split position can be bounded by <see cref="Minimum"/> and <see cref="Maximum"/>
    /// (0 = no bound), the no-resize cursor can be turned off, and <see cref="SplitterMode"/> says how
    /// a drag is applied: Normal and Horizontal resize the target when the drag ends, Exact resizes it
    /// at every move, Collapse leaves live sizing to the SplitterMoving handlers. Horizontal makes an
    /// undocked splitter move up and down.
    /// </summary>
    [Designer(typeof(SplitterExDesigner))]
    [DefaultEvent(nameof(SplitterMoved))]
    public class SplitterEx : Control
    {
        public enum SplitterModes
        {
            Normal,
            Horizontal,
            Exact,
            Collapse
        }

        private const int DefaultWeight = 3;

        private BorderStyle borderStyle = BorderStyle.None;
        private int minSize = 25;
        private int minExtra = 25;
        private bool dragging;
        private int dragOffset;
        private int lastSplitPosition = -1;
        private Rectangle lastDrawnLine = Rectangle.Empty;

        public event SplitterEventHandler SplitterMoving;

        public event SplitterEventHandler SplitterMoved;

        public SplitterEx()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            Dock = DockStyle.Left;
        }

        protected override Size DefaultSize => new Size(DefaultWeight, DefaultWeight);

        [DefaultValue(DockStyle.Left)]
        public override DockStyle Dock
        {
            get => base.Dock;
            set => base.Dock = value;
        }

        [DefaultValue(BorderStyle.None)]
        public BorderStyle BorderStyle
        {
            get => borderStyle;
            set
            {
                borderStyle = value;
                Invalidate();
            }
        }

        [DefaultValue(25)]
        public int MinSize
        {
            get => minSize;
            set => minSize = Math.Max(0, value);
        }

        [DefaultValue(25)]
        public int MinExtra
        {
            get => minExtra;
            set => minExtra = Math.Max(0, value);
        }

        /// <summary>Smallest split position a drag may reach; 0 means only <see cref="MinSize"/> applies.</summary>
        [DefaultValue(0)]
        public int Minimum { get; set; }

        /// <summary>Largest split position a drag may reach; 0 means only <see cref="MinExtra"/> applies.</summary>
        [DefaultValue(0)]
        public int Maximum { get; set; }

        /// <summary>When set, the splitter paints nothing itself and leaves it to the Paint handlers.</summary>
        [DefaultValue(false)]
        public bool OwnerDraw { get; set; }

        [DefaultValue(true)]
        public bool ShowMovingSplitter { get; set; } = true;

        [DefaultValue(true)]
        public bool ShowNoResizeCursor { get; set; } = true;

        [DefaultValue(SplitterModes.Normal)]
        public SplitterModes SplitterMode { get; set; }

        internal bool CaptureInternal
        {
            get => Capture;
            set => Capture = value;
        }

        protected bool Horizontal => Dock == DockStyle.Top || Dock == DockStyle.Bottom
            || (SplitterMode == SplitterModes.Horizontal && Dock != DockStyle.Left && Dock != DockStyle.Right);

        /// <summary>
        /// The width (or height) of the target control; -1 when the splitter has no target.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SplitPosition
        {
            get
            {
                Control target = FindTarget();
                return target == null ? -1 : Horizontal ? target.Height : target.Width;
            }
            set
            {
                Control target = FindTarget();
                if (target == null)
                    return;

                int position = Clamp(value, target);
                if (Horizontal)
                    target.Height = position;
                else
                    target.Width = position;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!OwnerDraw)
            {
                if (borderStyle == BorderStyle.FixedSingle)
                    ControlPaint.DrawBorder(e.Graphics, ClientRectangle, ForeColor, ButtonBorderStyle.Solid);
                else if (borderStyle == BorderStyle.Fixed3D)
                    ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
            }

            base.OnPaint(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!dragging)
            {
                bool canResize = Enabled && FindTarget() != null;
                Cursor = canResize || !ShowNoResizeCursor
                    ? (Horizontal ? Cursors.HSplit : Cursors.VSplit)
                    : Cursors.No;
                return;
            }

            MoveTo(e.Location, false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button != MouseButtons.Left || !Enabled || FindTarget() == null)
                return;

            dragging = true;
            dragOffset = Horizontal ? e.Y : e.X;
            lastSplitPosition = SplitPosition;
            Capture = true;
            MoveTo(e.Location, false);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (dragging)
                MoveTo(e.Location, true);
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);

            // Losing the capture in the middle of a drag (Alt+Tab, a dialog) cancels it.
            if (dragging && !Capture)
                EndDrag();
        }

        protected virtual void OnSplitterMoving(SplitterEventArgs sevent)
        {
            SplitterMoving?.Invoke(this, sevent);
        }

        protected virtual void OnSplitterMoved(SplitterEventArgs sevent)
        {
            SplitterMoved?.Invoke(this, sevent);
        }

        /// <summary>
        /// The rectangle, in the parent's client coordinates, of the line drawn while dragging: as wide
        /// as the splitter (<paramref name="splitSize"/> at least <paramref name="minWeight"/>) at the
        /// position the drag has reached.
        /// </summary>
        protected virtual Rectangle CalcSplitLineForPaint(int splitSize, int minWeight)
        {
            Control target = FindTarget();
            if (target == null)
                return Rectangle.Empty;

            int weight = Math.Max(splitSize, minWeight);
            Rectangle r = Bounds;
            int position = lastSplitPosition < 0 ? SplitPosition : lastSplitPosition;

            switch (Dock)
            {
                case DockStyle.Top:
                    r = new Rectangle(r.X, target.Top + position, r.Width, weight);
                    break;
                case DockStyle.Bottom:
                    r = new Rectangle(r.X, target.Bottom - position - weight, r.Width, weight);
                    break;
                case DockStyle.Right:
                    r = new Rectangle(target.Right - position - weight, r.Y, weight, r.Height);
                    break;
                default:
                    r = Horizontal
                        ? new Rectangle(r.X, target.Top + position, r.Width, weight)
                        : new Rectangle(target.Left + position, r.Y, weight, r.Height);
                    break;
            }

            return r;
        }

        private void MoveTo(Point location, bool finish)
        {
            Control target = FindTarget();
            if (target == null)
            {
                EndDrag();
                return;
            }

            // Where the mouse would put the splitter's leading edge, turned into a target size.
            int delta = (Horizontal ? location.Y : location.X) - dragOffset;
            int position = Dock == DockStyle.Bottom || Dock == DockStyle.Right
                ? (Horizontal ? target.Height : target.Width) - delta
                : (Horizontal ? target.Height : target.Width) + delta;
            position = Clamp(position, target);

            var args = Horizontal
                ? new SplitterEventArgs(location.X, location.Y, Left, target.Top + position)
                : new SplitterEventArgs(location.X, location.Y, target.Left + position, Top);

            if (!finish)
            {
                lastSplitPosition = position;
                OnSplitterMoving(args);

                if (SplitterMode == SplitterModes.Exact)
                    SplitPosition = position;
                else if (ShowMovingSplitter && SplitterMode != SplitterModes.Collapse)
                    DrawSplitLine();
                return;
            }

            EndDrag();
            SplitPosition = position;
            OnSplitterMoved(args);
        }

        private void DrawSplitLine()
        {
            EraseSplitLine();
            Rectangle line = CalcSplitLineForPaint(Horizontal ? Height : Width, DefaultWeight);
            if (line.IsEmpty || Parent == null)
                return;

            lastDrawnLine = Parent.RectangleToScreen(line);
            ControlPaint.FillReversibleRectangle(lastDrawnLine, Color.Black);
        }

        private void EraseSplitLine()
        {
            if (!lastDrawnLine.IsEmpty)
            {
                ControlPaint.FillReversibleRectangle(lastDrawnLine, Color.Black);
                lastDrawnLine = Rectangle.Empty;
            }
        }

        private void EndDrag()
        {
            EraseSplitLine();
            dragging = false;
            lastSplitPosition = -1;
            if (Capture)
                Capture = false;
        }

        /// <summary>
        /// Keeps a target size within MinSize and Minimum, and leaves at least MinExtra (and no more
        /// than Maximum) for the rest of the parent.
        /// </summary>
        private int Clamp(int position, Control target)
        {
            int available = Parent == null ? position
                : (Horizontal ? Parent.ClientSize.Height : Parent.ClientSize.Width)
                  - (Horizontal ? Height : Width) - OtherDockedSize(target) - minExtra;

            position = Math.Min(position, available);
            if (Maximum > 0)
                position = Math.Min(position, Maximum);
            position = Math.Max(position, Math.Max(minSize, Minimum));
            return position;
        }

        /// <summary>
        /// The space that other controls docked to the same side take, which the target cannot use.
        /// </summary>
        private int OtherDockedSize(Control target)
        {
            int size = 0;
            foreach (Control c in Parent.Controls)
            {
                if (c != this && c != target && c.Visible && c.Dock == Dock && Dock != DockStyle.Fill && Dock != DockStyle.None)
                    size += Horizontal ? c.Height : c.Width;
            }

            return size;
        }

        /// <summary>
        /// The target is the visible sibling docked to the same side that comes right after the
        /// splitter in z-order (docking lays out the later controls first, so it sits next to it).
        /// </summary>
        private Control FindTarget()
        {
            if (Parent == null)
                return null;

            DockStyle dock = Dock == DockStyle.Fill || Dock == DockStyle.None
                ? (Horizontal ? DockStyle.Top : DockStyle.Left)
                : Dock;
            Control.ControlCollection controls = Parent.Controls;
            int index = controls.GetChildIndex(this);

            for (int i = index + 1; i < controls.Count; i++)
            {
                Control c = controls[i];
                if (c.Visible && c.Dock == dock)
                    return c;
            }

            return null;
        }
    }
}
