/*
 * Hosts a single control in a WinForms drop-down and makes it behave like that control's own
 * popup. AssignControl wraps the control in a host item and must run before the popup opens,
 * because OnOpening themes that control and sizes the popup to it. Key handling is passed by
 * reflection to the hosted control's non-public Control methods, with a flag that stops the call
 * from coming back into itself. SetVisibleCore finds the source control, links nested popups to
 * their parent, rescales for DPI and raises the late events. While open, a message filter swallows
 * wheel messages outside the popup, and the window region and corner rounding follow the theme and
 * the connected-popup settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Themes;
using WinApi;

namespace RenriVel.Common.UI
{
    public class PopupWindowHelper : ToolStripDropDown
    {
        /// <summary>
        /// Window class style bit that CreateParams clears when ShouldDisableAeroShadow holds.
        /// CreateParams is read when the handle is created, so later changes to these properties
        /// apply only to a new handle.
        /// </summary>
        private const int CS_DROPSHADOW = 0x20000;
        /// <summary>
        /// Margin in pixels added on every side of a shadow: union bounds of 300x180 at (100,170)
        /// become 320x200 at (90,160).
        /// </summary>
        private const int PopupShadowSize = 10;

        /// <summary>
        /// Cleared in SetVisibleCore before the base call and set by OnClosed; if still set after
        /// the base call returns, the popup closed during that call and LateClosed is raised.
        /// </summary>
        private bool closedCalled;
        private PopupShadowWindow? shadowWindow;
        private Control? containedControl;
        private Control? sourceControl;
        private Control? connectedShadowSourceControl;
        /// <summary>
        /// Source rectangle in the source control's client coordinates; it is converted to screen
        /// coordinates each time the shadow is rebuilt, so moving the source is followed.
        /// </summary>
        private Rectangle connectedShadowSourceClientBounds;
        private bool connectedShadowPopupAbove;
        /// <summary>
        /// Latch that lets ReportConnectedShadowFailure send at most one report for each popup
        /// instance.
        /// </summary>
        private bool connectedShadowFailureReported;
        private MouseWheelMessageFilter? mouseWheelMessageFilter;
        /// <summary>
        /// Scale factor the hosted control was last scaled to, starting at 1. New factors are
        /// applied as a ratio to this one.
        /// </summary>
        private SizeF scaleFactor = new SizeF(1f, 1f);
        /// <summary>
        /// Last value passed to SetVisibleCore; GetPreferredSize scales only while this is false.
        /// </summary>
        private bool isVisibleInternal;
        private AutoScaleMode dropDownAutoScaleMode = AutoScaleMode.Inherit;
        /// <summary>
        /// True while InvokeByReflection runs a hosted-control method. The key overrides then go
        /// straight to base, because the hosted control hands unhandled keys back to its parent,
        /// which is this popup.
        /// </summary>
        private bool invoking;
        public event EventHandler? LateClosed;
        public event EventHandler? LateOpened;

        public Control? SourceControl => sourceControl;
        public Control? AssignedControl => containedControl;

        [DefaultValue(true)]
        public bool RoundedCornersEnabled { get; set; } = true;
        [DefaultValue(RoundedCornerSides.All)]
        public RoundedCornerSides RoundedCornerSides { get; set; } = RoundedCornerSides.All;
        [DefaultValue(true)]
        public bool AeroShadowEnabled { get; set; } = true;
        [DefaultValue(typeof(Padding), "0, 0, 0, 0")]
        public Padding ShadowPadding { get; set; } = Padding.Empty;
        [DefaultValue(RoundedCornerSides.All)]
        public RoundedCornerSides ShadowRoundedCornerSides { get; set; } = RoundedCornerSides.All;

        public PopupWindowHelper(IContainer container)
        {
            // The base drop shadow stays off; shadows come from the window class style or the
            // shadow window instead.
            base.DropShadowEnabled = false;
            if (container != null)
            {
                // Joining the container lets the container dispose the popup along with its other
                // components.
                container.Add(this);
            }
        }

        /// <summary>
        /// Any value except None lets shouldScale scale the hosted control; the setter only stores
        /// the value.
        /// </summary>
        [DefaultValue(AutoScaleMode.Inherit)]
        public AutoScaleMode DropDownAutoScaleMode
        {
            get { return dropDownAutoScaleMode; }
            set
            {
                dropDownAutoScaleMode = value;
            }
        }

        [DefaultValue(false)]
        public bool ShouldSetFocus { get; set; }

        /// <summary>
        /// Written only by ApplyWindowDecoration after a rounding call succeeds, with Default
        /// recorded as Normal.
        /// </summary>
        [DefaultValue(RoundedCorners.Default)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RoundedCorners RoundedCornersStyle { get; private set; }

        /// <summary>
        /// When set, it overrides every derived radius; negative values count as 0.
        /// </summary>
        [DefaultValue(null)]
        public int? RoundedCornerRadius { get; set; }

        [DefaultValue(false)]
        public bool ShadowWindowEnabled { get; set; }

        /// <summary>
        /// Each call adds another host item, but containedControl keeps only the latest control.
        /// Margins and padding are zeroed on both the drop-down and the host so the popup matches
        /// the control's size exactly.
        /// </summary>
        public virtual void AssignControl(Control control)
        {
            containedControl = control;
            Margin = Padding.Empty;
            Padding = Padding.Empty;
            ToolStripControlHost host = new ToolStripControlHost(control);
            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            Items.Add(host);
        }

        protected override CreateParams CreateParams
        {
            get 
            {
                CreateParams param = base.CreateParams;
                if (ShouldDisableAeroShadow())
                {
                    param.ClassStyle &= ~CS_DROPSHADOW;
                }
                return param;
            }
        }

        /// <summary>
        /// Returns false without moving focus when the hosted control is not a ContainerControl.
        /// </summary>
        public bool SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            var container = containedControl as ContainerControl;
            return container != null && container.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }
        
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Reached again from the hosted control while InvokeByReflection is running; the base
            // handling ends that loop.
            if (invoking)
            {
                return base.ProcessDialogKey(keyData);
            }

            // Alt combinations other than Alt+F4 are reported unhandled at once. Alt+F4 closes the
            // popup and then goes on through the checks below.
            if ((keyData & Keys.Alt) == Keys.Alt)
            {
                if ((keyData & Keys.KeyCode) != Keys.F4)
                {
                    return false;
                }
                Close();
            }
            // Tab first gives focus to the hosted control if the popup lacks it, then moves
            // through its tab stops with wrapping. Only a bare Shift modifier goes backward:
            // Ctrl+Shift+Tab has modifiers other than Shift alone and moves forward.
            if ((keyData & Keys.KeyCode) == Keys.Tab)
            {
                if (!ContainsFocus)
                {
                    containedControl?.Focus();
                }
                if (containedControl is ContainerControl container)
                {
                    return container.SelectNextControl(container.ActiveControl, (keyData & Keys.Modifiers) != Keys.Shift, true, true, true);
                }
            }
            // Gives the hosted control (or the inner control it exposes) its own dialog-key
            // handling before the drop-down's.
            if (InvokeByReflection("ProcessDialogKey", keyData))
            {
                return true;
            }
            // Bare Left and Right are reported unhandled and kept away from the base drop-down
            // handling.
            if (keyData == Keys.Left || keyData == Keys.Right)
            {
                return false;
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            if (invoking)
            {
                return base.ProcessCmdKey(ref m, keyData);
            }

            // Command keys go to the hosted control only while the popup is visible.
            if (Visible && InvokeByReflection("ProcessCmdKey", m, keyData))
            {
                return true;
            }
            return base.ProcessCmdKey(ref m, keyData);
        }

        /// <summary>
        /// Base OnKeyDown is not called, so the key goes to the hosted control's handler, and this
        /// drop-down's own KeyDown event is not raised. The two overrides below work the same way.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            InvokeByReflection("OnKeyDown", e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            InvokeByReflection("OnKeyPress", e);
        }
        
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            InvokeByReflection("OnPreviewKeyDown", e);
        }

        /// <summary>
        /// Looks up a non-public instance method of Control by name and runs it on
        /// getContainedControl(). It returns true only when that method returns a boolean true;
        /// methods returning void give null and so false. If the method is not found, or a call is
        /// already running, nothing is invoked.
        /// </summary>
        private bool InvokeByReflection(string methodName, params object[] prms)
        {
            var processDialogKeyMethod = typeof (Control).GetMethod(methodName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (processDialogKeyMethod != null && !invoking)
            {
                invoking = true;
                object? res;
                try
                {
                    // Reflection passes the argument array as given, so a ref argument the callee
                    // changes is updated in prms, not in the caller's variable.
                    res = processDialogKeyMethod.Invoke(getContainedControl(), prms);
                }
                catch (System.Reflection.TargetInvocationException e) when (e.InnerException is InvalidCastException && System.Type.GetType("Mono.Runtime") != null)
                {
                    // Under Mono a menu item's shortcut check casts the top-level control of the key's window to a
                    // Form, which a popup is not: the key the hosted control passed on stays unhandled.
                    res = false;
                }
                finally
                {
                    // Cleared in finally, so an exception from the invoked method cannot leave key
                    // handling routed to base for good.
                    invoking = false;
                }
                if (res is bool && (bool) res)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A hosted IDropDownParentControl names an inner control that gets keys and focus;
        /// otherwise the hosted control itself does.
        /// </summary>
        private Control? getContainedControl()
        {
            Control? control;
            if (containedControl is IDropDownParentControl)
            {
                control = ((IDropDownParentControl) containedControl).GetContainedControl();
            }
            else
            {
                control = containedControl;
            }
            return control;
        }

        /// <summary>
        /// Themes the hosted control. When the popup belongs to an owner item and a source control
        /// is known, it copies the source's colors, using the parent background if the source is
        /// fully transparent (alpha 0). The popup then takes the hosted control's back color and
        /// size. The handle is created here so ApplyWindowDecoration, which does nothing without a
        /// handle, can round the corners before the window shows.
        /// </summary>
        protected override void OnOpening(CancelEventArgs e)
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);

            if (sourceControl != null)
            {
                setTheme(containedControl, theme);
                setTouchForControl(containedControl);

                if (OwnerItem != null)
                {
                    containedControl.BackColor = sourceControl.BackColor.A == 0 ? CommonPaintUtils.GetParentBackgroundColor(sourceControl) : sourceControl.BackColor;
                    containedControl.ForeColor = sourceControl.ForeColor;
                }
            }
            else
            {
                setTheme(containedControl, theme);
            }

            if (containedControl != null)
            {
                containedControl.Invalidate(true);

                Padding = Padding.Empty;

                BackColor = containedControl.BackColor;
                ClientSize = new Size(containedControl.Width, containedControl.Height);

                // Corners follow the theme's menu setting unless rounding is turned off for this
                // popup.
                RoundedCorners cornerStyle = (RoundedCornersEnabled ? theme.MenuColors.RoundedCorners : RoundedCorners.Disabled);
                if (!IsHandleCreated)
                {
                    IntPtr handle = Handle; // forces handle creation
                }
                ApplyWindowDecoration(cornerStyle, theme);

                // Called only when a control is hosted, so without one the Opening event is not
                // raised.
                base.OnOpening(e);
            }
        }

        /// <summary>
        /// If only some corners are rounded, the rounding helper is first tried with the computed
        /// radius less 2 (Small style with no overrides: 5 - 2 = 3); on success any region set
        /// earlier is removed. Otherwise any region is cleared and the theme-based rounding is
        /// applied. RoundedCornersStyle changes only when one of these calls returns true.
        /// </summary>
        private void ApplyWindowDecoration(RoundedCorners cornerStyle, IColorTheme theme)
        {
            if (!IsHandleCreated)
            {
                return;
            }
            ApplyAeroShadow();
            if (ShouldUseCustomRoundedCorners() &&
                CommonUIUtils.SetRoundedCorners(this, GetRoundedCornerRadius(cornerStyle) - 2, 0, Color.Transparent, RoundedCornerSides))
            {
                ClearCustomWindowRegion();
                RoundedCornersStyle = cornerStyle == RoundedCorners.Default ? RoundedCorners.Normal : cornerStyle;
                return;
            }
            ClearCustomWindowRegion();
            if (CommonUIUtils.SetRoundedCorners(this, cornerStyle, theme))
            {
                RoundedCornersStyle = cornerStyle == RoundedCorners.Default ? RoundedCorners.Normal : cornerStyle;
            }
        }
        /// <summary>
        /// Custom rounding applies only when rounding is on and not all four sides are chosen, as
        /// for a popup joined to its source control.
        /// </summary>
        private bool ShouldUseCustomRoundedCorners()
        {
            return RoundedCornersEnabled && RoundedCornerSides != RoundedCornerSides.All;
        }
        /// <summary>
        /// The class-style shadow is dropped when it is turned off, when the separate shadow window
        /// is used, or when custom corners are used.
        /// </summary>
        private bool ShouldDisableAeroShadow()
        {
            return !AeroShadowEnabled || ShadowWindowEnabled || ShouldUseCustomRoundedCorners();
        }
        /// <summary>
        /// Builds a rounded region over the whole window with only the chosen corners rounded. The
        /// old region is disposed after the new one is set; a zero width or height leaves the
        /// region as it is.
        /// </summary>
        private void ApplyCustomWindowRegion(RoundedCorners cornerStyle)
        {
            if (Width <= 0 || Height <= 0)
            {
                return;
            }
            using GraphicsPath roundedPath = ExtendedGraphics.GetRoundedRectForRegion(
                new RectangleF(0f, 0f, Width, Height),
                GetRoundedCornerRadius(cornerStyle),
                RoundedCornerSides.HasFlag(RoundedCornerSides.TopLeft),
                RoundedCornerSides.HasFlag(RoundedCornerSides.BottomLeft),
                RoundedCornerSides.HasFlag(RoundedCornerSides.TopRight),
                RoundedCornerSides.HasFlag(RoundedCornerSides.BottomRight));
            Region? oldRegion = Region;
            Region = new Region(roundedPath);
            oldRegion?.Dispose();
        }
        private void ApplyAeroShadow() { }

        /// <summary>
        /// Radius in priority order: 0 for Disabled, then the explicit RoundedCornerRadius clamped
        /// at 0 (a value of -3 gives 0), then the connected source control, then the hosted control
        /// or the style's default.
        /// </summary>
        private int GetRoundedCornerRadius(RoundedCorners cornerStyle)
        {
            if (cornerStyle == RoundedCorners.Disabled)
            {
                return 0;
            }
            if (RoundedCornerRadius.HasValue)
            {
                return Math.Max(0, RoundedCornerRadius.Value);
            }
            if (connectedShadowSourceControl != null)
            {
                return GetConnectedPopupRoundedCornerRadius(cornerStyle, connectedShadowSourceControl);
            }
            return GetRoundedCornerRadius(cornerStyle, containedControl);
        }

        private int GetConnectedPopupRoundedCornerRadius(RoundedCorners cornerStyle, Control source)
        {
            // A source that implements IRoundedCornersControl decides the radius alone, even when
            // that radius is 0, so the popup's corners match the source's.
            if (source is IRoundedCornersControl roundedCornersControl)
            {
                return roundedCornersControl.AllowRoundedCorners
                    ? roundedCornersControl.RoundedCornerRadius
                    : 0;
            }
            return GetRoundedCornerRadius(cornerStyle, source);
        }

        /// <summary>
        /// The control's own radius counts only when rounding is allowed and the radius is above 0;
        /// otherwise Small gives 5, Disabled 0, and every other style 8.
        /// </summary>
        private int GetRoundedCornerRadius(RoundedCorners cornerStyle, Control? control)
        {
            if (control is IRoundedCornersControl roundedCornersControl &&
                roundedCornersControl.AllowRoundedCorners &&
                roundedCornersControl.RoundedCornerRadius > 0)
            {
                return roundedCornersControl.RoundedCornerRadius;
            }
            return cornerStyle switch
            {
                RoundedCorners.Disabled => 0,
                RoundedCorners.Small => 5,
                _ => 8
            };
        }
        /// <summary>
        /// Removes any custom region and disposes the old one after the window no longer refers to
        /// it.
        /// </summary>
        private void ClearCustomWindowRegion()
        {
            Region? oldRegion = Region;
            Region = null;
            oldRegion?.Dispose();
        }

        /// <summary>
        /// Called after moves, resizes, openings and decoration updates; the only thing it does is
        /// hide the shadow window.
        /// </summary>
        public void UpdateShadowWindow()
        {
            HideShadowWindow();
        }

        /// <summary>
        /// Needs a configured source control and an existing shadow window. Example: popup at
        /// (100,200,300,150) below a source at (100,170,300,30) on screen gives the union
        /// (100,170,300,180) and outer bounds (90,160,320,200). Popup content sits at
        /// (10,40,300,150) and source content at (10,10,300,30) inside the shadow bitmap.
        /// </summary>
        private void UpdateConnectedShadowWindow(RoundedCorners cornerStyle)
        {
            Rectangle sourceScreenBounds = connectedShadowSourceControl!.RectangleToScreen(connectedShadowSourceClientBounds);
            Rectangle virtualScreenBounds = SystemInformation.VirtualScreen;
            // A source lying outside every screen gives no shadow.
            if (!virtualScreenBounds.IntersectsWith(sourceScreenBounds))
            {
                HideShadowWindow();
                return;
            }

            Rectangle shadowBounds = Rectangle.Union(Bounds, sourceScreenBounds);
            Rectangle outerShadowBounds = new Rectangle(
                shadowBounds.Left - PopupShadowSize,
                shadowBounds.Top - PopupShadowSize,
                shadowBounds.Width + PopupShadowSize * 2,
                shadowBounds.Height + PopupShadowSize * 2);
            // Very large bounds, for example from a bad source position, hide the shadow instead
            // of drawing a huge bitmap.
            if (!IsConnectedShadowSizeReasonable(outerShadowBounds.Size))
            {
                HideShadowWindow();
                return;
            }

            Rectangle popupContentBounds = new Rectangle(
                Bounds.Left - outerShadowBounds.Left,
                Bounds.Top - outerShadowBounds.Top,
                Bounds.Width,
                Bounds.Height);
            Rectangle sourceContentBounds = new Rectangle(
                sourceScreenBounds.Left - outerShadowBounds.Left,
                sourceScreenBounds.Top - outerShadowBounds.Top,
                sourceScreenBounds.Width,
                sourceScreenBounds.Height);
            RoundedCornerSides popupCornerSides = ShadowRoundedCornerSides;
            // The source's rounded corners face away from the popup: its bottom corners when the
            // popup is above it, its top corners otherwise.
            RoundedCornerSides sourceCornerSides = connectedShadowPopupAbove
                ? RoundedCornerSides.BottomLeft | RoundedCornerSides.BottomRight
                : RoundedCornerSides.TopLeft | RoundedCornerSides.TopRight;
            int popupCornerRadius = GetRoundedCornerRadius(cornerStyle);
            int sourceCornerRadius = GetConnectedPopupRoundedCornerRadius(cornerStyle, connectedShadowSourceControl!);

            // Bitmap creation errors hide the shadow and are reported once; the popup itself stays
            // open.
            try
            {
                shadowWindow!.UpdateConnectedShadow(
                    outerShadowBounds,
                    popupContentBounds,
                    popupCornerSides,
                    popupCornerRadius,
                    sourceContentBounds,
                    sourceCornerSides,
                    sourceCornerRadius);
            }
            catch (Exception ex) when (ex is ArgumentException or OutOfMemoryException)
            {
                HideShadowWindow();
                ReportConnectedShadowFailure(
                    ex,
                    outerShadowBounds,
                    sourceScreenBounds,
                    popupContentBounds,
                    sourceContentBounds,
                    popupCornerRadius,
                    sourceCornerRadius);
                return;
            }
            // Passing the popup's handle as the insert-after window puts the shadow just below the
            // popup in z-order, without activating it.
            Win32.SetWindowPos(
                shadowWindow!.Handle,
                Handle,
                outerShadowBounds.X,
                outerShadowBounds.Y,
                outerShadowBounds.Width,
                outerShadowBounds.Height,
                Win32.SWP_NOACTIVATE);
        }

        /// <summary>
        /// Bounds are allowed up to twice the virtual screen in each direction: 3840x2160 for a
        /// single 1920x1080 screen.
        /// </summary>
        private static bool IsConnectedShadowSizeReasonable(Size shadowSize)
        {
            Rectangle virtualScreenBounds = SystemInformation.VirtualScreen;
            return shadowSize.Width <= virtualScreenBounds.Width * 2 &&
                shadowSize.Height <= virtualScreenBounds.Height * 2;
        }

        /// <summary>
        /// Attaches the geometry, DPI, screen and source-form details to the exception and hands it
        /// to the silent error reporter. Exceptions thrown while collecting or sending these
        /// details are swallowed, so reporting cannot break drawing.
        /// </summary>
        private void ReportConnectedShadowFailure(
            Exception exception,
            Rectangle shadowBounds,
            Rectangle sourceBounds,
            Rectangle popupContentBounds,
            Rectangle sourceContentBounds,
            int popupRadius,
            int sourceRadius)
        {
            if (connectedShadowFailureReported)
            {
                return;
            }
            connectedShadowFailureReported = true;

            try
            {
                Form? sourceForm = connectedShadowSourceControl?.FindForm();
                exception.WithData(
                    ("Shadow.Bounds", shadowBounds.ToString()),
                    ("Shadow.PopupBounds", Bounds.ToString()),
                    ("Shadow.SourceBounds", sourceBounds.ToString()),
                    ("Shadow.PopupContentBounds", popupContentBounds.ToString()),
                    ("Shadow.SourceContentBounds", sourceContentBounds.ToString()),
                    ("Shadow.SourceClientBounds", connectedShadowSourceClientBounds.ToString()),
                    ("Shadow.PopupAbove", connectedShadowPopupAbove.ToString()),
                    ("Shadow.PopupRadius", popupRadius.ToString()),
                    ("Shadow.SourceRadius", sourceRadius.ToString()),
                    ("Shadow.VirtualScreen", SystemInformation.VirtualScreen.ToString()),
                    ("Shadow.ScreenCount", Screen.AllScreens.Length.ToString()),
                    ("Shadow.PopupDeviceDpi", DeviceDpi.ToString()),
                    ("Shadow.SourceDeviceDpi", (connectedShadowSourceControl?.DeviceDpi ?? 0).ToString()),
                    ("Shadow.SourceType", connectedShadowSourceControl?.GetType().FullName ?? "null"),
                    ("Shadow.SourceVisible", (connectedShadowSourceControl?.Visible ?? false).ToString()),
                    ("Shadow.SourceFormType", sourceForm?.GetType().FullName ?? "null"),
                    ("Shadow.SourceFormState", sourceForm?.WindowState.ToString() ?? "null"),
                    ("Shadow.SourceFormBounds", sourceForm?.Bounds.ToString() ?? "null"),
                    ("Shadow.SourceFormRestoreBounds", sourceForm?.RestoreBounds.ToString() ?? "null"));
                RenriVel.Security.Utils.Tracing.SilentErrorReport?.Invoke(exception);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reapplies theme-based rounding and refreshes the shadow; does nothing before the handle
        /// exists.
        /// </summary>
        public void UpdateWindowDecoration()
        {
            if (!IsHandleCreated)
            {
                return;
            }
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            RoundedCorners cornerStyle = (RoundedCornersEnabled ? theme.MenuColors.RoundedCorners : RoundedCorners.Disabled);
            ApplyWindowDecoration(cornerStyle, theme);
            UpdateShadowWindow();
        }

        public void ConfigureConnectedPopup(Control sourceControl, bool popupAbove)
        {
            // Uses the whole client area of the source control as the joined edge.
            ConfigureConnectedPopup(sourceControl, sourceControl.ClientRectangle, popupAbove);
        }
        
        public void ConfigureConnectedPopup(Control sourceControl, Rectangle sourceClientBounds, bool popupAbove)
        {
            // The current bounds are passed only while the popup is visible; otherwise the corner
            // sides are chosen from popupAbove alone.
            ConfigureConnectedPopup(sourceControl, sourceClientBounds, popupAbove, Visible ? Bounds : Rectangle.Empty);
        }

        /// <summary>
        /// Joins the popup to the source rectangle: the class shadow is dropped, the shadow window
        /// is turned on, and the rounded corners are limited to the sides away from the source.
        /// These settings stay until ConfigureDefaultPopup resets them.
        /// </summary>
        public void ConfigureConnectedPopup(
            Control sourceControl,
            Rectangle sourceClientBounds,
            bool popupAbove,
            Rectangle popupScreenBounds)
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            RoundedCorners cornerStyle = RoundedCornersEnabled
                ? theme.MenuColors.RoundedCorners
                : RoundedCorners.Disabled;
            int popupCornerRadius = GetRoundedCornerRadius(cornerStyle);
            // Default: a popup above its source rounds only its top corners, one below rounds only
            // its bottom corners.
            RoundedCornerSides popupCornerSides = popupAbove
                ? RoundedCornerSides.TopLeft | RoundedCornerSides.TopRight
                : RoundedCornerSides.BottomLeft | RoundedCornerSides.BottomRight;
            // With known popup bounds, the source rectangle is moved into popup coordinates and
            // the utility chooses which corners to round from how the two overlap.
            if (!popupScreenBounds.IsEmpty)
            {
                Rectangle sourceScreenBounds = sourceControl.RectangleToScreen(sourceClientBounds);
                popupCornerSides = ConnectedPopupControlUtils.GetConnectedPopupRoundedCornerSides(
                    popupScreenBounds.Size,
                    new Rectangle(
                        sourceScreenBounds.Left - popupScreenBounds.Left,
                        sourceScreenBounds.Top - popupScreenBounds.Top,
                        sourceScreenBounds.Width,
                        sourceScreenBounds.Height),
                    popupAbove,
                    popupCornerRadius);
            }

            AeroShadowEnabled = false;
            ShadowWindowEnabled = true;
            connectedShadowSourceControl = sourceControl;
            connectedShadowSourceClientBounds = sourceClientBounds;
            connectedShadowPopupAbove = popupAbove;
            // The padding covers the source's height on the side facing it: a 24-pixel source
            // below the popup gives Padding(0, 0, 0, 24).
            ShadowPadding = popupAbove
                ? new Padding(0, 0, 0, sourceClientBounds.Height)
                : new Padding(0, sourceClientBounds.Height, 0, 0);
            RoundedCornerSides = popupCornerSides;
            ShadowRoundedCornerSides = popupCornerSides;

            if (Visible)
            {
                UpdateWindowDecoration();
            }
        }

        /// <summary>
        /// Returns to a standalone popup: class shadow, no shadow window, no source, all corners
        /// rounded.
        /// </summary>
        public void ConfigureDefaultPopup()
        {
            AeroShadowEnabled = true;
            ShadowWindowEnabled = false;
            connectedShadowSourceControl = null;
            connectedShadowSourceClientBounds = Rectangle.Empty;
            ShadowPadding = Padding.Empty;
            RoundedCornerSides = RoundedCornerSides.All;
            ShadowRoundedCornerSides = RoundedCornerSides.All;
            if (Visible)
            {
                UpdateWindowDecoration();
            }
        }

        /// <summary>
        /// A disposed shadow window is dropped rather than hidden, so later calls skip it.
        /// </summary>
        private void HideShadowWindow()
        {
            if (shadowWindow == null)
            {
                return;
            }
            if (shadowWindow.IsDisposed)
            {
                shadowWindow = null;
                return;
            }
            shadowWindow.Hide();
        }

        /// <summary>
        /// With an owner item, only a ContextMenuStrip owner supplies a source; other owners leave
        /// it null. Without an owner item, the drop-down's non-public SourceControlInternal is read
        /// by reflection; if that property is missing, the source stays null.
        /// </summary>
        private void setSourceControl()
        {
            if (OwnerItem != null)
            {
                if (OwnerItem.Owner is ContextMenuStrip)
                {
                    sourceControl = ((ContextMenuStrip)OwnerItem.Owner).SourceControl;
                }
            }
            else
            {
                var prop = typeof(ToolStripDropDown).GetProperty("SourceControlInternal", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (prop != null)
                {
                    sourceControl = prop.GetValue(this, null) as Control;
                }
            }
        }

        /// <summary>
        /// Adds at most one filter; a second call while open does nothing.
        /// </summary>
        private void addMouseWheelMessageFilter()
        {
            if (mouseWheelMessageFilter != null)
            {
                return;
            }

            mouseWheelMessageFilter = new MouseWheelMessageFilter(this);
            Application.AddMessageFilter(mouseWheelMessageFilter);
        }

        /// <summary>
        /// Safe to call when no filter is registered, so closing and disposing can both call it.
        /// </summary>
        private void removeMouseWheelMessageFilter()
        {
            if (mouseWheelMessageFilter == null)
            {
                return;
            }

            Application.RemoveMessageFilter(mouseWheelMessageFilter);
            mouseWheelMessageFilter = null;
        }

        /// <summary>
        /// True when the cursor is inside this popup's bounds, or over a window whose enclosing
        /// popup has this popup somewhere in its chain of parent popups, that is, a popup opened
        /// from inside this one.
        /// </summary>
        private bool isMouseOverSelfOrNestedPopup()
        {
            Point mouseScreenLocation = Control.MousePosition;
            if (Bounds.Contains(mouseScreenLocation))
            {
                return true;
            }

            var hoveredControl = Control.FromChildHandle(Win32.WindowFromPoint((POINT)mouseScreenLocation));
            for (PopupWindowHelper? hoveredPopupHelper = findContainingPopupHelper(hoveredControl);
                 hoveredPopupHelper != null;
                 hoveredPopupHelper = hoveredPopupHelper.findParentPopupHelper())
            {
                if (ReferenceEquals(hoveredPopupHelper, this))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks up the Parent chain to the first PopupWindowHelper, returning null when none
        /// encloses the control.
        /// </summary>
        private static PopupWindowHelper? findContainingPopupHelper(Control? control)
        {
            while (control != null && !(control is PopupWindowHelper))
            {
                control = control.Parent;
            }
            return control as PopupWindowHelper;
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            // The filter is removed and the shadow hidden before the base closing runs, so no
            // wheel messages are swallowed after the popup is gone.
            removeMouseWheelMessageFilter();
            closedCalled = true;
            HideShadowWindow();
            // Under Mono a drop-down closed by Close keeps the keyboard (its ToolStrip.KeyboardActive, which
            // Application.KeyboardCapture follows, is cleared only when it is dismissed): the keys typed after it
            // closed went to the hidden popup, and once it was disposed they ended the program.
            if (System.Type.GetType("Mono.Runtime") != null)
            {
                typeof(ToolStrip).GetProperty("KeyboardActive", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(this, false);
            }
            base.OnClosed(e);

            // On macOS, focus goes back to the focused control inside the parent popup's hosted
            // control; without a parent popup or hosted control nothing changes.
            if (OperatingSystem.IsMacOS())
            {
                PopupWindowHelper? parentPopupHelper = findParentPopupHelper();
                if (parentPopupHelper == null)
                {
                    return;
                }
                Control? parentContainedControl = parentPopupHelper.AssignedControl;
                if (parentContainedControl == null)
                {
                    return;
                }
                Control? focusFixer = CommonUIUtils.FindFocusedControl(parentContainedControl);
                focusFixer?.Focus();
            }
        }

        /// <summary>
        /// Only the managed cleanup removes the filter and disposes the shadow window; the
        /// finalizer path leaves them to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                removeMouseWheelMessageFilter();
                shadowWindow?.Dispose();
                shadowWindow = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// After the base raises Opened, the wheel filter is installed and corners and shadow are
        /// reapplied to the window that now shows. Focus goes to the inner hosted control only when
        /// ShouldSetFocus is set.
        /// </summary>
        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);

            addMouseWheelMessageFilter();
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            ApplyWindowDecoration(RoundedCornersEnabled ? theme.MenuColors.RoundedCorners : RoundedCorners.Disabled, theme);
            UpdateShadowWindow();

            if (ShouldSetFocus)
            {
                getContainedControl()?.Focus();
            }
        }

        /// <summary>
        /// Starts from the source control's parent and walks to the top, keeping the last
        /// PopupWindowHelper it meets, so the outermost enclosing popup is returned, not the
        /// nearest.
        /// </summary>
        private PopupWindowHelper? findParentPopupHelper()
        {
            PopupWindowHelper? parentPopupHelper = null;
            Control? t = sourceControl;
            while (t != null && t.Parent != null)
            {
                t = t.Parent;
                if (t is PopupWindowHelper)
                {
                    parentPopupHelper = (PopupWindowHelper)t;
                }
            }
            return parentPopupHelper;
        }

        protected override void SetVisibleCore(bool visible)
        {
            // True when the source was still unknown at entry, so the font snapping below runs
            // until a source is found.
            bool reapplyLate = (sourceControl == null);

            isVisibleInternal = visible;

            if (sourceControl == null)
            {
                setSourceControl();
            }

            // In design mode only the base visibility change runs: no nesting, scaling, font
            // snapping or late events.
            if (CommonUIUtils.DesignMode)
            {
                base.SetVisibleCore(visible);
                return;
            }

            // submenu management
            {
                PopupWindowHelper? parentPopupHelper = findParentPopupHelper();
                // A popup shown from inside another popup gets a hidden owner button placed in
                // that parent's items, once, so it has an owner item inside the parent popup.
                if (parentPopupHelper != null && OwnerItem == null)
                {
                    OwnerItem = new ToolStripButton
                    {
                        Available = false
                    };
                    AddNestedPopupOwnerItemWithoutLayout(parentPopupHelper, OwnerItem);
                }
            }

            closedCalled = false;
            base.SetVisibleCore(visible);
            if (!visible)
            {
                HideShadowWindow();
            }

            // Example: last factor 1.0 and source at 1.5 scales by 1.5; a later show at 1.25
            // scales by 1.25/1.5, about 0.83. The stored factor moves to the source's factor even
            // when scaling is off, so later ratios start from it.
            if (visible && containedControl != null && sourceControl != null)
            {
                bool shouldScale = this.shouldScale();
                SizeF newScaleFactor = ScaleUtils.GetScaleFactor(sourceControl);
                if (newScaleFactor != scaleFactor && (shouldScale))
                {
                    containedControl.Scale(new SizeF(newScaleFactor.Width / scaleFactor.Width, newScaleFactor.Height / scaleFactor.Height));
                }
                scaleFactor = newScaleFactor;
            }

            if (reapplyLate)
            {
                // snap font size to nearest 0.1 (Font (new) mode might not have the proper settings at first)
                float size = (float)Math.Round(Font.SizeInPoints * 10) / 10;
                Font = FontCache.CreateFont(Font.FontFamily, size, Font.Style);
            }

            // Raised after the base call, and only when OnClosed ran during this call.
            if (closedCalled && LateClosed != null)
            {
                LateClosed(this, EventArgs.Empty);
            }

            // Raised on every show request, after scaling and font snapping are done.
            if (visible)
            {
                LateOpened?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Uses the collection's non-public SetOwner and AddNoOwnerOrLayout so the parent popup is
        /// not laid out again. Both methods must be found; otherwise the public Add is used, which
        /// does lay out the parent.
        /// </summary>
        private static void AddNestedPopupOwnerItemWithoutLayout(PopupWindowHelper parentPopupHelper, ToolStripItem ownerItem)
        {
            ToolStripItemCollection items = parentPopupHelper.Items;
            Type itemsType = items.GetType();
            var setOwnerMethod = itemsType.GetMethod("SetOwner", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var addNoOwnerOrLayoutMethod = itemsType.GetMethod("AddNoOwnerOrLayout", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (setOwnerMethod != null && addNoOwnerOrLayoutMethod != null)
            {
                setOwnerMethod.Invoke(items, new object[] { ownerItem });
                addNoOwnerOrLayoutMethod.Invoke(items, new object[] { ownerItem });
                return;
            }

            parentPopupHelper.Items.Add(ownerItem);
        }

        /// <summary>
        /// Overridable: the base form colors come from the theme before each control is themed in
        /// turn.
        /// </summary>
        protected virtual void setTheme(Control control, IColorTheme theme)
        {
            control.BackColor = theme.FormBackground;
            control.ForeColor = theme.FormForeground;
            setThemeForControl(control, theme);
        }

        /// <summary>
        /// Depth first over the whole tree; the theme argument is passed down, but the shared
        /// setter is given only the control.
        /// </summary>
        protected virtual void setThemeForControl(Control control, IColorTheme theme)
        {
            CommonThemeSetter.SetThemeForControl(control);
            foreach (Control child in control.Controls)
            {
                setThemeForControl(child, theme);
            }
        }

        /// <summary>
        /// Touch settings go to the control and then to every descendant, depth first.
        /// </summary>
        protected virtual void setTouchForControl(Control control)
        {
            CommonTouchManager.SetTouchForControl(control);
            foreach (Control child in control.Controls)
            {
                setTouchForControl(child);
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            UpdateShadowWindow();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // With custom corners the region is rebuilt for the new size; otherwise the rounding
            // applied at opening stays.
            if (ShouldUseCustomRoundedCorners())
            {
                IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
                RoundedCorners cornerStyle = (RoundedCornersEnabled
                    ? theme.MenuColors.RoundedCorners
                    : RoundedCorners.Disabled);
                ApplyCustomWindowRegion(cornerStyle);
            }

            UpdateShadowWindow();
        }

        /// <summary>
        /// The hosted control's preferred size is scaled only when the handle exists, an owner item
        /// is set, AutoSize is on, the popup is not being shown, and a source is found with scaling
        /// allowed. Example: source at 144 DPI, hosted control at 96 gives 1.5, so 200x100 becomes
        /// 300x150, with the result truncated to whole pixels.
        /// </summary>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            if (containedControl != null)
            {
                if (IsHandleCreated && OwnerItem != null && AutoSize && !isVisibleInternal)
                {
                    if (sourceControl == null)
                    {
                        setSourceControl();
                    }

                    if (sourceControl != null && shouldScale())
                    {
                        Size preferredSize = containedControl.GetPreferredSize(proposedSize);
                        var factor = DpiFactor(sourceControl, containedControl);
                        return new Size((int)(preferredSize.Width * factor), (int)(preferredSize.Height * factor));
                    }
                }
                return containedControl.GetPreferredSize(proposedSize);
            }
            return base.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// Control.DeviceDpi is read in a method of its own: Mono's WinForms lacks it, and a method naming it
        /// does not load there (GetPreferredSize lays out every popup).
        /// </summary>
        private static float DpiFactor(Control source, Control contained) => (float)source.DeviceDpi / contained.DeviceDpi;

        /// <summary>
        /// Scaling is off when DropDownAutoScaleMode is None, or when a hosted ContainerControl
        /// uses an AutoScaleMode of its own instead of Inherit.
        /// </summary>
        private bool shouldScale()
        {
            var scaleForm = DropDownAutoScaleMode != AutoScaleMode.None;
            if (containedControl is ContainerControl container && container.AutoScaleMode != AutoScaleMode.Inherit)
            {
                scaleForm = false;
            }
            return scaleForm;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x00000021 /*WM_MOUSEACTIVATE*/)
            {
                // The popup takes activation on a click only when it holds an editable control;
                // otherwise the click leaves the active window as it is. The base handler does not
                // see this message.
                m.Result = (IntPtr)(int)(CommonUIUtils.ContainsEditableControl(this, true) ? MouseActivateConstants.MA_ACTIVATE : MouseActivateConstants.MA_NOACTIVATE);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Registered for the whole application only while the popup is open, between OnOpened and
        /// OnClosed.
        /// </summary>
        private sealed class MouseWheelMessageFilter : IMessageFilter
        {
            private const int WM_MOUSEWHEEL = 0x020A;
            private const int WM_MOUSEHWHEEL = 0x020E;

            private readonly PopupWindowHelper popup;

            public MouseWheelMessageFilter(PopupWindowHelper popup)
            {
                this.popup = popup;
            }

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != WM_MOUSEWHEEL && m.Msg != WM_MOUSEHWHEEL)
                {
                    // Every other message passes through untouched.
                    return false;
                }

                // Swallow wheel messages while the pointer is outside this popup and its nested popups.
                return !popup.isMouseOverSelfOrNestedPopup();
            }
        }

        /// <summary>
        /// Borderless layered window for the shadow: a tool window with no taskbar entry, never
        /// activated, and with mouse input passing through to the windows below.
        /// </summary>
        public class PopupShadowWindow : LayeredForm
        {
            public PopupShadowWindow()
            {
                ShowInTaskbar = false;
                FormBorderStyle = FormBorderStyle.None;
                MinimizeBox = false;
                MaximizeBox = false;
                ControlBox = false;
                Text = nameof(PopupShadowWindow);
            }

            protected override bool ShowWithoutActivation => true;

            protected override CreateParams CreateParams
            {
                get
                {
                    CreateParams create_params;
                    create_params = base.CreateParams;
                    create_params.ExStyle |= (int)(Win32.WindowExStyles.WS_EX_TOOLWINDOW | Win32.WindowExStyles.WS_EX_NOACTIVATE | Win32.WindowExStyles.WS_EX_LAYERED | Win32.WindowExStyles.WS_EX_TRANSPARENT);
                    return create_params;
                }
            }

            public void UpdateShadow(Rectangle bounds, Rectangle contentBounds, int roundedCornerRadius, RoundedCornerSides roundedCornerSides)
            {
                // Empty bounds draw nothing and keep whatever the window showed last.
                if (bounds.Width <= 0 || bounds.Height <= 0)
                {
                    return;
                }
                using var shadow = CommonPaintUtils.CreateShadowBitmap(bounds.Size, contentBounds, PopupShadowSize, roundedCornerRadius, roundedCornerSides, 34);
                UpdateWindow(shadow, bounds);
            }

            public void UpdateConnectedShadow(
                Rectangle bounds,
                Rectangle popupContentBounds,
                RoundedCornerSides popupRoundedCornerSides,
                int popupCornerRadius,
                Rectangle sourceContentBounds,
                RoundedCornerSides sourceRoundedCornerSides,
                int sourceCornerRadius)
            {
                // Empty bounds draw nothing; otherwise one bitmap holds the shadow around both the
                // popup and the source rectangle.
                if (bounds.Width <= 0 || bounds.Height <= 0)
                {
                    return;
                }
                using var shadow = CommonPaintUtils.CreateConnectedShadowBitmap(
                    bounds.Size,
                    popupContentBounds,
                    popupRoundedCornerSides,
                    popupCornerRadius,
                    sourceContentBounds,
                    sourceRoundedCornerSides,
                    sourceCornerRadius,
                    PopupShadowSize,
                    34);
                UpdateWindow(shadow, bounds);
            }

            /// <summary>
            /// Pushes the bitmap at full opacity to the given screen bounds, then shows the window
            /// without activation if it is hidden.
            /// </summary>
            private void UpdateWindow(Bitmap image, Rectangle bounds)
            {
                UpdateWindow(image, 255, bounds.Width, bounds.Height, bounds.Location);
                if (!Visible)
                {
                    Win32.ShowWindow(Handle, Win32.SW_SHOWNOACTIVATE);
                }
            }

            protected override void WndProc(ref Message m)
            {
                // Clicks never activate the shadow window; the base handler does not see this
                // message.
                if (m.Msg == 0x00000021 /*WM_MOUSEACTIVATE*/)
                {
                    m.Result = (IntPtr)(int)MouseActivateConstants.MA_NOACTIVATE;
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
        }
    }
}
