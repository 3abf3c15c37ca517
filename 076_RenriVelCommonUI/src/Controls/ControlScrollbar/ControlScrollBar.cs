using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlScrollbar
{
    /// <summary>
    /// The kit's scroll bar: a control holding a system scroll bar (vertical or horizontal by
    /// subclass) and passing on its range, value and events. <see cref="UseSlimStyle"/> makes it
    /// half as thick; with <see cref="AutoHide"/> the bar shows only while the mouse is over it.
    /// </summary>
    public abstract class ControlScrollBar : Control
    {
        private readonly ScrollBar inner;
        private bool useSlimStyle;
        private bool autoHide;

        protected ControlScrollBar(ScrollBar inner)
        {
            this.inner = inner;
            // The views lay it over their own painting with a transparent background.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // A scroll bar takes no focus: the focus stays with the view it scrolls, which gets the
            // keys and the wheel (Mono's container focus went on to the bar, so the lists' keys and
            // wheel did nothing).
            SetStyle(ControlStyles.Selectable, false);
            TabStop = inner.TabStop = false;
            inner.Dock = DockStyle.Fill;
            inner.Scroll += (s, e) => OnScroll(e);
            inner.ValueChanged += (s, e) => OnValueChanged(e);
            inner.MouseEnter += (s, e) => UpdateInnerVisibility(true);
            inner.MouseLeave += (s, e) => UpdateInnerVisibility(false);
            inner.MouseMove += (s, e) => OnMouseMove(e);
            Controls.Add(inner);
        }

        public event ScrollEventHandler Scroll;

        public event EventHandler ValueChanged;

        protected abstract bool IsVertical { get; }

        [DefaultValue(0)]
        public int Minimum
        {
            get { return inner.Minimum; }
            set { inner.Minimum = value; }
        }

        [DefaultValue(100)]
        public int Maximum
        {
            get { return inner.Maximum; }
            set { inner.Maximum = value; }
        }

        [DefaultValue(1)]
        public int SmallChange
        {
            get { return inner.SmallChange; }
            set { inner.SmallChange = value; }
        }

        [DefaultValue(10)]
        public int LargeChange
        {
            get { return inner.LargeChange; }
            set { inner.LargeChange = value; }
        }

        [DefaultValue(0)]
        public int Value
        {
            get { return inner.Value; }
            set { inner.Value = Math.Max(inner.Minimum, Math.Min(inner.Maximum, value)); }
        }

        /// <summary>
        /// Half the system thickness, for the slim scroll bar style.
        /// </summary>
        [DefaultValue(false)]
        public bool UseSlimStyle
        {
            get
            {
                return useSlimStyle;
            }
            set
            {
                if (useSlimStyle != value)
                {
                    useSlimStyle = value;

                    if (IsVertical)
                    {
                        Width = Thickness;
                    }
                    else
                    {
                        Height = Thickness;
                    }
                }
            }
        }

        [DefaultValue(false)]
        public bool AutoHide
        {
            get
            {
                return autoHide;
            }
            set
            {
                autoHide = value;
                UpdateInnerVisibility(ClientRectangle.Contains(PointToClient(Cursor.Position)));
            }
        }

        protected int Thickness
        {
            get
            {
                int full = IsVertical ? SystemInformation.VerticalScrollBarWidth : SystemInformation.HorizontalScrollBarHeight;
                return useSlimStyle ? Math.Max(4, full / 2) : full;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            UpdateInnerVisibility(true);
        }

        /// <summary>
        /// Scrolls by a wheel event the owner forwards: each notch (120 units of delta) moves
        /// <paramref name="linesPerNotch"/> lines of <paramref name="lineSize"/>, within the range a
        /// full page still fits; the event is marked handled.
        /// </summary>
        public void OnForwardedMouseWheel(MouseEventArgs e, int lineSize, int linesPerNotch)
        {
            int change = -e.Delta * lineSize * linesPerNotch / 120;
            int newValue = Math.Max(Minimum, Math.Min(Maximum - LargeChange + 1, Value + change));
            if (newValue != Value)
            {
                int oldValue = Value;
                Value = newValue;
                OnScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, oldValue, newValue, IsVertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll));
            }

            if (e is HandledMouseEventArgs handled)
                handled.Handled = true;
        }

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            Scroll?.Invoke(this, e);
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        private void UpdateInnerVisibility(bool mouseOver)
        {
            inner.Visible = !autoHide || mouseOver;
        }
    }

    public class ControlVScrollBar : ControlScrollBar
    {
        public ControlVScrollBar()
            : base(new VScrollBar())
        {
        }

        protected override bool IsVertical => true;

        protected override Size DefaultSize => new(SystemInformation.VerticalScrollBarWidth, 80);
    }

    public class ControlHScrollBar : ControlScrollBar
    {
        public ControlHScrollBar()
            : base(new HScrollBar())
        {
        }

        protected override bool IsVertical => false;

        protected override Size DefaultSize => new(80, SystemInformation.HorizontalScrollBarHeight);
    }
}
