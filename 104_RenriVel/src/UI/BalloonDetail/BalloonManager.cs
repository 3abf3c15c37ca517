/*
 * Shows one balloon form at a time, holding a detail control beside a rectangle of a control, and
 * hides or disposes it again. The public ShowBalloon overloads funnel into the protected
 * ShowBalloon(Type, ...). That method reuses or builds the form through prepareBalloonForm and
 * createFormWithControl, sets the value and positions it with getBalloonRectAndAlignment and
 * getBalloonBounds. It then shows the form at once or after the show timer. Hiding goes through
 * HideBalloon (respects the mouse), ForceHideBalloon, or the hide timer, and the form's FormHidden
 * event disposes it. Handlers on the containing form hide the balloon on minimize or deactivation
 * and drag it along when that form moves.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using RenriVel.UI.Forms;
using RenriVel.Common.UI;
using RenriVel.UI.Controls.DetailControls;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.BalloonDetail
{
    public class BalloonManager : IDisposable
    {
        /// <summary>
        /// Show timer delays first appearance by ShowInterval. Hide timer gives a fixed 150 ms
        /// grace before HideBalloon; each tick handler stops its timer, so both fire once per
        /// Start.
        /// </summary>
        protected Timer? timerShowTimeOut;
        protected Timer? timerHideTimeOut;

        /// <summary>
        /// A new Padding of 14 on every side on each read, scaled per control in
        /// createFormWithControl.
        /// </summary>
        public static Padding DefaultDetailPadding => new(14);

        /// <summary>
        /// -1 on macOS, otherwise 0. getBalloonBounds moves the balloon one pixel further toward or
        /// over the anchor by subtracting it on Top and Left and adding it on Bottom and Right.
        /// </summary>
        internal static readonly int PlatformOffset = OperatingSystem.IsMacOS() ? ANCHOR_OFFSET : 0;

        /// <summary>
        /// With the arrow shown, the anchor moves one pixel outward: Left gives X - 1, Right gives
        /// right edge + 1.
        /// </summary>
        private const int ANCHOR_OFFSET = -1;

        /// <summary>
        /// Set on MouseEnter. While true, HideBalloon does nothing. Cleared at each new protected
        /// ShowBalloon call and by tryHideBalloonForm when the cursor is outside.
        /// </summary>
        private bool mouseOverBalloon;

        /// <summary>
        /// The containing control's form whose Resize, Deactivate and LocationChanged handlers are
        /// attached. It is swapped in private ShowBalloon and detached in Dispose.
        /// </summary>
        private Form? parentForm;

        private readonly Control containingControl;

        /// <summary>
        /// The control, unscreened rectangle and alignment of the last show request, used to skip
        /// an identical repeat call.
        /// </summary>
        private Control? lastControl;
        private Rectangle lastRect;
        private BalloonAlignment lastAlignment;
        /// <summary>
        /// Parent location at show time or after the last move, the base for the delta in
        /// parentForm_LocationChanged.
        /// </summary>
        private Point oldParentFormLocation;

        private int showInterval = 300;
        private FormBalloonDetail? currentBalloon;

        #region [ Public management properties ]

        /// <summary>
        /// Empty when nothing is visible, so a cursor check against it always fails and HideBalloon
        /// goes on to hide.
        /// </summary>
        public Rectangle CurrentBalloonBounds
        {
            get
            {
                if (currentBalloon != null && currentBalloon.Visible)
                {
                    return currentBalloon.Bounds;
                }
                return Rectangle.Empty;
            }
        }

        public ControlBalloonDetail? CurrentDetail
        {
            get
            {
                if (currentBalloon == null)
                {
                    return null;
                }
                return currentBalloon.DetailControl;
            }
        }

        public FormBalloonDetail? CurrentBalloon
        {
            get
            {
                return currentBalloon;
            }
        }

        /// <summary>
        /// A created but not yet shown balloon (show timer pending) counts as not shown.
        /// </summary>
        public bool IsBalloonShown
        {
            get
            {
                return currentBalloon != null && currentBalloon.Visible;
            }
        }

        public bool FocusBalloon { get; set; }
        public bool IgnoreThemeBackground { get; set; }
        public bool ShowWithoutFading { get; set; }

        public event EventHandler? BalloonShown;
        public event EventHandler? BalloonHidden;
        public event EventHandler? BalloonHiding;

        /// <summary>
        /// Raised on each pass of the placement loop. A handler's AnchorPoint and BalloonBounds
        /// replace the computed ones before the screen-edge checks.
        /// </summary>
        public event EventHandler<BalloonAnchorPointNeededEventArgs>? BalloonAnchorPointNeeded;

        #endregion

        #region [ Visual properties ]

        /// <summary>
        /// When false, the protected ShowBalloon returns at once and nothing is built.
        /// </summary>
        public bool ShowBalloons { get; set; } = true;

        public bool HideBalloonOnMouseLeave { get; set; } = true;

        public bool HideBalloonOnParentResize { get; set; } = true;

        /// <summary>
        /// Copied into each new form's DisposeOnHide. When false, disposeBalloon does nothing
        /// unless forced.
        /// </summary>
        public bool DisposeBalloonOnHide { get; set; } = true;

        public Padding DetailPadding { get; set; } = DefaultDetailPadding;
        public bool ShowPopupArrow { get; set; } = true;

        /// <summary>
        /// The setter also updates the existing show timer, so a later Start uses the new delay.
        /// </summary>
        public int ShowInterval
        {
            get
            {
                return showInterval;
            }
            set
            {
                showInterval = value;
                if (timerShowTimeOut != null)
                {
                    timerShowTimeOut.Interval = showInterval;
                }
            }
        }

        #endregion

        /// <summary>
        /// Private Control.CreateControl(bool) is looked up by reflection so the handle can be
        /// created without showing the form; when it is not found (Mono), the window handle is made instead.
        /// </summary>
        private readonly MethodInfo? createControlMethod = typeof(Control).GetMethod("CreateControl", BindingFlags.NonPublic | BindingFlags.Instance, null, [typeof(bool)], null);

        /// <summary>
        /// Both timers start disabled. The containing control supplies the owner and parent form
        /// through FindForm.
        /// </summary>
        public BalloonManager(Control containingControl)
        {
            this.containingControl = containingControl;

            timerShowTimeOut = new Timer
            {
                Interval = showInterval
            };
            timerShowTimeOut.Tick += timerShowTimeOut_Tick;
            timerShowTimeOut.Enabled = false;

            timerHideTimeOut = new Timer
            {
                Interval = 150
            };
            timerHideTimeOut.Tick += timerHideTimeOut_Tick;
            timerHideTimeOut.Enabled = false;
        }

        /// <summary>
        /// Forces disposal of the balloon regardless of DisposeBalloonOnHide, then releases the
        /// timers and detaches the parent-form handlers. The nulled timers make later
        /// null-conditional calls no-ops.
        /// </summary>
        public virtual void Dispose()
        {
            disposeBalloon(true);
            if (timerShowTimeOut != null)
            {
                timerShowTimeOut.Dispose();
                timerShowTimeOut = null;
            }
            if (timerHideTimeOut != null)
            {
                timerHideTimeOut.Dispose();
                timerHideTimeOut = null;
            }

            if (parentForm != null)
            {
                parentForm.Deactivate -= parentForm_Deactivate;
                parentForm.Resize -= parentForm_Resize;
                parentForm.LocationChanged -= parentForm_LocationChanged;
                parentForm = null;
            }
        }

        #region [ Parent form events ]

        /// <summary>
        /// Minimizing always hides, even with the mouse over the balloon. A plain resize hides only
        /// if HideBalloonOnParentResize is set, and then only through the mouse-aware HideBalloon.
        /// </summary>
        private void parentForm_Resize(object? sender, EventArgs e)
        {
            // hide balloon if parent form is minimalized
            if (parentForm?.WindowState == FormWindowState.Minimized)
            {
                ForceHideBalloon();
            }
            else
            {
                if (HideBalloonOnParentResize)
                {
                    HideBalloon();
                }
            }
        }

        /// <summary>
        /// The check is posted to the synchronization context so it runs after activation settles.
        /// A balloon stays if focus moved to the containing form or to the balloon itself, and any
        /// other newly active form hides it. Nothing is posted when no form is active or there is
        /// no synchronization context.
        /// </summary>
        private void parentForm_Deactivate(object? sender, EventArgs e)
        {
            if (Form.ActiveForm != null)
            {
                System.Threading.SynchronizationContext.Current?.Post(a =>
                {
                    Form? activeForm = Form.ActiveForm;

                    if (Form.ActiveForm != containingControl.FindForm() && Form.ActiveForm != currentBalloon && currentBalloon != null)
                    {
                        HideBalloon();
                    }
                }, null);
            }
        }

        /// <summary>
        /// The parent's move is replayed on the balloon. For example, a parent moving from
        /// (100,100) to (130,90) gives delta (-30,10), and subtracting it moves the balloon by +30,
        /// -10.
        /// </summary>
        private void parentForm_LocationChanged(object? sender, EventArgs e)
        {
            if (currentBalloon != null && !currentBalloon.IsDisposed && parentForm != null)
            {
                Size delta = new(oldParentFormLocation.X - parentForm.Left, oldParentFormLocation.Y - parentForm.Top);
                currentBalloon.Location -= delta;
                oldParentFormLocation = parentForm.Location;
            }
        }

        #endregion

        #region [ Timer ticks ]

        /// <summary>
        /// Stopping first makes the delayed show one-shot.
        /// </summary>
        private void timerShowTimeOut_Tick(object? sender, EventArgs e)
        {
            timerShowTimeOut?.Stop();
            ShowBalloon();
        }

        private void timerHideTimeOut_Tick(object? sender, EventArgs? e)
        {
            timerHideTimeOut?.Stop();
            HideBalloon();
        }

        #endregion

        #region [ Showing balloon ]

        #region [ Overloaded show methods ]

        /// <summary>
        /// Targets the whole control area with no extra info.
        /// </summary>
        public void ShowBalloon<TDetail>(object value, Control control, BalloonAlignment alignment)
            where TDetail : ControlBalloonDetail, new()
        {
            ShowBalloon<TDetail>(value, control, new Rectangle(0, 0, control.Width, control.Height), alignment, null);
        }

        public void ShowBalloon<TDetail>(object value, Control control, Rectangle rect, BalloonAlignment alignment)
            where TDetail : ControlBalloonDetail, new()
        {
            ShowBalloon<TDetail>(value, control, rect, alignment, null);
        }

        public void ShowBalloon<TDetail>(object value, Control control, Rectangle rect, BalloonAlignment alignment, object? additionalInfo)
            where TDetail : ControlBalloonDetail, new()
        {
            ShowBalloon(typeof(TDetail), value, control, rect, alignment, additionalInfo);
        }

        /// <summary>
        /// No new() constraint here because balloonArgs are handed to the detail type's
        /// constructor.
        /// </summary>
        public void ShowBalloon<TDetail>(object value, Control control, Rectangle rect, BalloonAlignment alignment, object? additionalInfo, object[]? balloonArgs) 
            where TDetail : ControlBalloonDetail
        {
            ShowBalloon(typeof(TDetail), value, control, rect, alignment, additionalInfo, balloonArgs);
        }

        /// <summary>
        /// Builds the form around the given instance first, so the following type-based call finds
        /// a matching type and reuses it instead of creating another.
        /// </summary>
        public void ShowBalloon<TDetail>(TDetail detailControl, object value, Control control, Rectangle rect, BalloonAlignment alignment, object? additionalInfo) where TDetail : ControlBalloonDetail
        {
            prepareBalloonForm(detailControl);
            ShowBalloon(typeof(TDetail), value, control, rect, alignment, additionalInfo);
        }

        #endregion

        protected void ShowBalloon(Type detailType, object? value, Control control, Rectangle rect, BalloonAlignment alignment, object? additionalInfo, params object?[]? balloonArgs)
        {
            // A disposed target control is ignored along with disabled balloons.
            if (!ShowBalloons || control.IsDisposed)
            {
                return;
            }

            ControlBalloonDetail? detailControl = CurrentDetail;

            // An identical visible request returns early. Value and AdditionalInfo are compared
            // with == on object, which is reference equality, so an equal but distinct value
            // object still reshows.
            if (rect == lastRect && control == lastControl && alignment == lastAlignment && detailControl != null)
            {
                if (Equals(detailControl?.GetType(), detailType) &&
                    detailControl!.Value == value &&
                    detailControl.AdditionalInfo == additionalInfo &&
                    IsBalloonShown)
                {
                    return;
                }
            }

            lastControl = control;
            lastRect = rect;
            lastAlignment = alignment;

            // A new request forgets an earlier hover so the mouse-aware hide works again.
            mouseOverBalloon = false;

            // lastRect keeps control coordinates; placement from here on works in screen
            // coordinates.
            rect = control.RectangleToScreen(rect);

            // Captured before prepareBalloonForm, which force-hides a balloon of another type. A
            // balloon that was visible therefore still replaces its content immediately, without
            // the show delay.
            bool showOnPlace = currentBalloon != null && currentBalloon.Visible;

            if (prepareBalloonForm(detailType, balloonArgs))
            {
				currentBalloon.Owner = containingControl.FindForm();
				// Newly built forms take the detail control's preferred size.
				currentBalloon.Size = currentBalloon.DetailControl.GetPreferredSize(Size.Empty);

				// Provisional placement before the handle exists. getBalloonBounds then scales the
				// size against containingControl because no handle is created yet.
				getBalloonRectAndAlignment(rect, ref alignment, out Rectangle balloonRect, out Point balloonPoint);

				currentBalloon.FormAlignment = ShowPopupArrow ? alignment : null;
				currentBalloon.Location = balloonRect.Location;

				if (createControlMethod != null)
				{
					createControlMethod.Invoke(currentBalloon, [true]);
				}
				else
				{
					// Without CreateControl(bool) (Mono) the window is made without being shown:
					// a show and hide would raise the form's hidden event, which drops the balloon.
					_ = currentBalloon.Handle;
				}
				// Starts fully transparent unless fading is turned off.
				currentBalloon.Opacity = ShowWithoutFading ? 1 : 0;
			}
            else
            {
				// A reused form keeps its control and only refreshes theming.
				currentBalloon?.RefreshTheme();
			}
            currentBalloon.AdditionalInfo = additionalInfo;

            // An unsupported value disposes the balloon (subject to DisposeBalloonOnHide) and
            // nothing is shown.
            if (!currentBalloon.IsValueSupported(value!))
            {
                disposeBalloon();
                return;
            }
            currentBalloon.SetValue(value!);
            currentBalloon.SuspendLayout();

            // recalculate because of changes after value set
            getBalloonRectAndAlignment(rect, ref alignment, out Rectangle balloonRect2, out Point balloonPoint2);

            currentBalloon.DetailControl.SetBalloonAlignment(alignment);

            currentBalloon.FormAlignment = ShowPopupArrow ? alignment : null;
            currentBalloon.Location = balloonRect2.Location;

            // The arrow's offset runs along the side facing the target. For example, with Right
            // alignment, anchor Y 520 and balloon top 490, the arrow sits 30 px down.
            if (alignment == BalloonAlignment.Left || alignment == BalloonAlignment.Right)
            {
                currentBalloon.PixelAnchorPosition = balloonPoint2.Y - balloonRect2.Top;
            }
            else
            {
                currentBalloon.PixelAnchorPosition = balloonPoint2.X - balloonRect2.Left;
            }

            currentBalloon.ResumeLayout(false);
            currentBalloon.PerformLayout();

            // Stops a pending delayed hide so it cannot close the balloon just being shown.
            timerHideTimeOut?.Stop();
            // A visible balloon is re-shown at once; otherwise the show waits ShowInterval ms.
            if (currentBalloon.Visible || showOnPlace)
            {
                ShowBalloon();
            }
            else
            {
                timerShowTimeOut?.Start();
            }
        }

        /// <summary>
        /// Computes the anchor point, balloon rectangle and possibly flipped alignment on the
        /// screen containing the target's top-left corner. The loop runs at most twice. If the
        /// first pass flips the side because the balloon would leave the working area, a second
        /// pass recomputes the anchor and bounds for the new side, and that pass always ends the
        /// loop. The result is then clamped into the working area.
        /// </summary>
        private void getBalloonRectAndAlignment(Rectangle rect, ref BalloonAlignment alignment, out Rectangle balloonRect, out Point balloonPoint)
        {
            bool repeat = false;
            Screen screen = Screen.FromPoint(rect.Location);

            do
            {
                balloonPoint = rect.Location;
                BalloonAlignment originalAlignment = alignment;
                // try default alignment
                switch (alignment)
                {
                    case BalloonAlignment.Top:
                        // The anchor sits at the middle of the edge, capped at 150 px. For
                        // example, width 500 gives left+150 and width 100 gives left+50.
                        balloonPoint.X += Math.Min(rect.Width / 2, 150);
                        break;
                    case BalloonAlignment.Bottom:
                        balloonPoint.X += Math.Min(rect.Width / 2, 150);
                        balloonPoint.Y += rect.Height;
                        break;
                    case BalloonAlignment.Left:
                        if (ShowPopupArrow)
                        {
                            balloonPoint.X += ANCHOR_OFFSET;
                        }
                        balloonPoint.Y += Math.Min(rect.Height / 2, 150);
                        break;
                    case BalloonAlignment.Right:
                        if (ShowPopupArrow)
                        {
                            balloonPoint.X += rect.Width - ANCHOR_OFFSET;
                        }
                        else
                        {
                            balloonPoint.X += rect.Width;
                        }
                        balloonPoint.Y += Math.Min(rect.Height / 2, 150);
                        break;
                }

                balloonRect = getBalloonBounds(balloonPoint, alignment);

                // From here on the handler's anchor and bounds replace the computed ones, and the
                // edge checks use them.
                if (BalloonAnchorPointNeeded != null)
                {
                    BalloonAnchorPointNeededEventArgs e = new(balloonPoint, alignment, rect, balloonRect);
                    BalloonAnchorPointNeeded(this, e);

                    balloonPoint = e.AnchorPoint;
                    balloonRect = e.BalloonBounds;
                }

                if (alignment == BalloonAlignment.Left ||
                    alignment == BalloonAlignment.Right)
                {
                    // check x-axis
                    if (balloonRect.Right > screen.WorkingArea.Right && alignment == BalloonAlignment.Right)
                    {
                        // The flip happens only if the whole balloon fits left of the target;
                        // otherwise the overflow is left for the final clamp.
                        int tryLeft = rect.Left - balloonRect.Width;
                        if (tryLeft >= screen.WorkingArea.Left)
                        {
                            alignment = BalloonAlignment.Left;
                            balloonRect.X = tryLeft;
                        }
                    }
                    else if (balloonRect.Left < screen.WorkingArea.Left && alignment == BalloonAlignment.Left)
                    {
                        if (rect.Right <= screen.WorkingArea.Right)
                        {
                            alignment = BalloonAlignment.Right;
                            balloonRect.X = rect.Right;
                        }
                    }
                }
                else
                {
                    // check y-axis
                    if (balloonRect.Bottom > screen.WorkingArea.Bottom && alignment == BalloonAlignment.Bottom)
                    {
                        int tryTop = rect.Top - balloonRect.Height;
                        if (tryTop >= screen.WorkingArea.Top)
                        {
                            alignment = BalloonAlignment.Top;
                            balloonRect.Y = tryTop;
                        }
                    }
                    else if (balloonRect.Top < screen.WorkingArea.Top && alignment == BalloonAlignment.Top)
                    {
                        if (rect.Bottom <= screen.WorkingArea.Bottom)
                        {
                            alignment = BalloonAlignment.Bottom;
                            balloonRect.Y = rect.Bottom;
                        }
                    }
                }

                // A flip on the first pass triggers exactly one more pass; the second pass always
                // stops.
                if (!repeat)
                {
                    repeat = alignment != originalAlignment;
                }
                else
                {
                    repeat = false;
                }
            }
            while (repeat);

            // Clamp into the working area. For example, on a 0–1920 area, a 300-wide balloon at X
            // 1700 becomes min(1620, max(1700, 0)) = 1620.
            balloonRect.X = Math.Min(screen.WorkingArea.Right - balloonRect.Width, Math.Max(balloonRect.X, screen.WorkingArea.Left));
            balloonRect.Y = Math.Min(screen.WorkingArea.Bottom - balloonRect.Height, Math.Max(balloonRect.Y, screen.WorkingArea.Top));
        }

        #endregion

        #region [ Hiding balloon ]

        /// <summary>
        /// Does nothing while the mouse is flagged over the balloon or the cursor is inside its
        /// visible bounds.
        /// </summary>
        public void HideBalloon()
        {
            if (mouseOverBalloon)
            {
                return;
            }

            Point cursorLocation = Control.MousePosition;
            if (!CurrentBalloonBounds.Contains(cursorLocation))
            {
                ForceHideBalloon();
            }
        }

        public void ForceHideBalloon()
        {
            // Stopping the show timer also cancels a pending delayed show.
            timerHideTimeOut?.Stop();
            timerShowTimeOut?.Stop();
            if (currentBalloon != null && currentBalloon.Visible && !currentBalloon.IsDisposed)
            {
                currentBalloon.BalloonHiding();
                currentBalloon.Hide();
            }
        }

        /// <summary>
        /// A visible balloon hides after the 150 ms timer, which MouseEnter can stop. A balloon
        /// still waiting on the show timer is cancelled and disposed. Otherwise nothing happens.
        /// </summary>
        public void HideBalloonWithTimeout()
        {
            if (IsBalloonShown)
            {
                timerShowTimeOut?.Stop();
                timerHideTimeOut?.Start();
            }
            // not show, just stop timer to show and hide balloon
            else if (timerShowTimeOut?.Enabled ?? false)
            {
                ForceHideBalloon();
                disposeBalloon();
            }
        }

        #endregion

        #region [ Utility ]

        /// <summary>
        /// Performs the actual show. A minimized or hidden containing form hides the balloon
        /// instead. When the containing form changed, the handlers move from the old form to the
        /// new one, and its location is recorded for move tracking before Show.
        /// </summary>
        private void ShowBalloon()
        {
            Form? form = containingControl.FindForm();

            if (form?.WindowState == FormWindowState.Minimized || form?.Visible == false)
            {
                ForceHideBalloon();
                return;
            }

            if (parentForm != form)
            {
                if (parentForm != null)
                {
                    parentForm.Resize -= parentForm_Resize;
                    parentForm.Deactivate -= parentForm_Deactivate;
                    parentForm.LocationChanged -= parentForm_LocationChanged;
                }
                parentForm = form;
                if (parentForm != null)
                {
                    parentForm.Resize += parentForm_Resize;
                    parentForm.Deactivate += parentForm_Deactivate;
                    parentForm.LocationChanged += parentForm_LocationChanged;
                }
            }

            oldParentFormLocation = parentForm?.Location ?? Point.Empty;

            if (currentBalloon != null && !currentBalloon.IsDisposed)
            {
                currentBalloon.Show(parentForm);
                if (FocusBalloon)
                {
                    // Focuses the first child control, presumably the detail control.
                    currentBalloon.Controls[0].Focus();
                }
                BalloonShown?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Places a balloon of the current size so the anchor lies a quarter along the facing side.
        /// For example, a 200x100 balloon at anchor (500,300) gives Bottom (450,300), Top
        /// (450,200), Left (300,275) and Right (500,275), before PlatformOffset.
        /// </summary>
        private Rectangle getBalloonBounds(Point anchorPoint, BalloonAlignment alignment)
        {
            if (currentBalloon == null)
            {
                return Rectangle.Empty;
            }

            Size balloonSize = currentBalloon.Size;

            // Without a handle, the form's size is scaled against the containing control here.
            if (!currentBalloon.IsHandleCreated)
            {
                balloonSize = ScaleUtils.Scale(containingControl, balloonSize);
            }

            Rectangle rect = new(anchorPoint, balloonSize);

            switch (alignment)
            {
                case BalloonAlignment.Bottom:
                    rect.X -= rect.Width / 4;
                    rect.Y += PlatformOffset;
                    break;

                case BalloonAlignment.Top:
                    rect.X -= rect.Width / 4;
                    rect.Y -= rect.Height;
                    rect.Y -= PlatformOffset;
                    break;

                case BalloonAlignment.Left:
                    rect.X -= rect.Width;
                    rect.Y -= rect.Height / 4;
                    rect.X -= PlatformOffset;
                    break;

                case BalloonAlignment.Right:
                    rect.Y -= rect.Height / 4;
                    rect.X += PlatformOffset;
                    break;
            }
            return rect;
        }

        #region [ Balloon form ]

        /// <summary>
        /// Returns true only when a new form was built: none existed, the detail type differs, or
        /// the form is disposed. Any old balloon is force-hidden first.
        /// </summary>
        private bool prepareBalloonForm(Type detailType, params object?[]? balloonArgs)
        {
            if (currentBalloon == null || !currentBalloon.DetailControl.GetType().Equals(detailType) || currentBalloon.IsDisposed)
            {
                ForceHideBalloon();
                // A null balloonArgs selects the parameterless constructor.
                ControlBalloonDetail detailControl = (ControlBalloonDetail)Activator.CreateInstance(detailType, balloonArgs)!;
                CommonUIUtils.ScaleNewlyCreatedControl(detailControl);
                createFormWithControl<ControlBalloonDetail>(detailControl);
                return true;
            }
            return false;
        }

        private bool prepareBalloonForm<TDetail>(TDetail detailControl) where TDetail : ControlBalloonDetail
        {
            if (currentBalloon == null || !currentBalloon.DetailControl.GetType().Equals(detailControl.GetType()) || currentBalloon.IsDisposed)
            {
                ForceHideBalloon();
                createFormWithControl(detailControl);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the balloon form around the detail control, then force-disposes the previous
        /// balloon and makes the new form current. Before that step, currentBalloon still refers to
        /// the old one.
        /// </summary>
        private void createFormWithControl<TDetail>(TDetail detailControl) where TDetail : ControlBalloonDetail
        {
            detailControl.Padding = ScaleUtils.Scale(detailControl, DetailPadding);

            FormBalloonDetail bubbleForm = new(detailControl)
            {
                IgnoreThemeBackground = IgnoreThemeBackground,
                ShowWithoutFading = ShowWithoutFading
            };
            bubbleForm.MouseEnter += balloonForm_MouseEnter;
            bubbleForm.MouseLeave += balloonForm_MouseLeave;
            bubbleForm.FormHidden += balloonForm_FormHidden;
            bubbleForm.FormHiding += BubbleForm_FormHiding;

            bubbleForm.StartPosition = FormStartPosition.Manual;
            bubbleForm.DisposeOnHide = DisposeBalloonOnHide;

            disposeBalloon(true);

            currentBalloon = bubbleForm;
        }

        private void BubbleForm_FormHiding(object? sender, EventArgs e)
        {
            BalloonHiding?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// BalloonHidden is always raised. Disposal happens only when the sender is the current
        /// balloon and neither it nor the containing control is already being disposed, so a hide
        /// from an older or dying form changes nothing.
        /// </summary>
        private void balloonForm_FormHidden(object? sender, EventArgs e)
        {
            BalloonHidden?.Invoke(this, EventArgs.Empty);
            // dispose balloon if hide event was generated by balloon form
            if (sender == currentBalloon && currentBalloon != null && !currentBalloon.IsDisposed && !currentBalloon.Disposing && !containingControl.IsDisposed && !containingControl.Disposing)
            {
                disposeBalloon();
            }
        }

        /// <summary>
        /// Leaving the balloon hides it directly, bypassing the mouse check; mouseOverBalloon stays
        /// set until the next show.
        /// </summary>
        private void balloonForm_MouseLeave(object? sender, EventArgs e)
        {
            if (!HideBalloonOnMouseLeave)
            {
                return;
            }

            ForceHideBalloon();
        }

        /// <summary>
        /// Stops a pending timed hide while the cursor is over the balloon.
        /// </summary>
        private void balloonForm_MouseEnter(object? sender, EventArgs e)
        {
            if (!HideBalloonOnMouseLeave)
            {
                return;
            }
            mouseOverBalloon = true;
            timerHideTimeOut?.Stop();
        }

        /// <summary>
        /// Clears the hover flag only when the cursor is really outside, then defers to
        /// HideBalloon.
        /// </summary>
        protected virtual void tryHideBalloonForm()
        {
            if (!CurrentBalloonBounds.Contains(Control.MousePosition))
            {
                mouseOverBalloon = false;
                HideBalloon();
            }
        }

        /// <summary>
        /// Without force, disposal happens only when DisposeBalloonOnHide is true. Handlers are
        /// detached before Dispose so the dying form does not call back into the manager.
        /// </summary>
        private void disposeBalloon(bool forced = false)
        {
            if (!DisposeBalloonOnHide && !forced)
            {
                return;
            }

            if (currentBalloon != null)
            {
                currentBalloon.MouseEnter -= balloonForm_MouseEnter;
                currentBalloon.MouseLeave -= balloonForm_MouseLeave;
                currentBalloon.FormHidden -= balloonForm_FormHidden;
                currentBalloon.FormHiding -= BubbleForm_FormHiding;
                currentBalloon.FormHidden -= balloonForm_FormHidden;
            }

            if (currentBalloon != null)
            {
                currentBalloon.Dispose();
                currentBalloon = null;
            }
        }

        #endregion

        #endregion
    }
}
