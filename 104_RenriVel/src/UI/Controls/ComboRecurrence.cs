/*
 * Hosts a recurrence editor (ControlRecurrence) as the drop-down of a combo box, forwards its data
 * properties and load, save and check calls to it, and draws the current rule's preview text in
 * the combo face. Before the drop-down is shown or measured, EnsureDropDownScaled brings the whole
 * drop-down tree to the combo's DPI, and it repeats this after a DPI change or after the popup
 * closes. When the popup is connected to the combo, it is aligned to the combo's right edge and
 * placed below it, or above it if it would leave the screen's working area. A nested panel then
 * draws a border and a separator line on the edge that touches the combo. Popup events re-run this
 * placement after the popup opens or resizes, with flags that stop re-entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Schedule.Recurrence;
using RenriVel.UI.Schedule;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Combo recurrence.
    /// </summary>
    public class ComboRecurrence : ComboBoxControl
    {
        private readonly ControlRecurrence controlRecurrence;
        /// <summary>
        /// True once the drop-down has been scaled to dropDownScaledDpi; popup closing or a DPI
        /// change clears it so the next show rescales.
        /// </summary>
        private bool dropDownScaled;
        /// <summary>
        /// Set after the first scaling; from then on DPI changes are applied as a ratio of old to
        /// new DPI instead of the first-time font sync.
        /// </summary>
        private bool dropDownControlScaledAfterCreation;
        /// <summary>
        /// DPI used by the last scaling; 0 means no valid scaling is recorded.
        /// </summary>
        private int dropDownScaledDpi;
        /// <summary>
        /// Re-entry guard for popupHelper_LateOpened.
        /// </summary>
        private bool showInProgress;
        /// <summary>
        /// Re-entry guard for AlignVisibleDropDownToRightEdge, which moves the popup and may
        /// trigger further popup events.
        /// </summary>
        private bool aligningDropDown;

        /// <summary>
        /// Gets/sets whether the control is read-only.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            // Forwards to the hosted editor, as the other data properties below do; the combo
            // keeps no copy of these values.
            get { return controlRecurrence.ReadOnly; }
            set { controlRecurrence.ReadOnly = value; }
        }

        /// <summary>
        /// Gets/sets a value indicating whether the recurrence data was changed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Changed
        {
            get { return controlRecurrence.Changed; }
            set { controlRecurrence.Changed = value; }
        }

        /// <summary>
        /// Gets a recurrence rule that represents the current recurrence state.
        /// Can be null if no valid recurrence is set.
        /// </summary>
        [Browsable(false)]
        public IRecurrenceRule PreviewRule
        {
            get { return controlRecurrence.PreviewRule; }
        }

        /// <summary>
        /// Gets/sets a recurrence start date.
        /// The value must be in UTC time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime Start
        {
            get { return controlRecurrence.Start; }
            set { controlRecurrence.Start = value; }
        }

        /// <summary>
        /// Gets/sets a recurrence end date.
        /// The value must be in UTC time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime End
        {
            get { return controlRecurrence.End; }
            set { controlRecurrence.End = value; }
        }

        /// <summary>
        /// Gets/sets the account.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAccount Account
        {
            get { return controlRecurrence.Account; }
            set { controlRecurrence.Account = value; }
        }

        /// <summary>
        /// Gets/sets whether the recurrence is for a task.
        /// </summary>
        [DefaultValue(false)]
        public bool IsTask
        {
            get { return controlRecurrence.IsTask; }
            set { controlRecurrence.IsTask = value; }
        }

        /// <summary>
        /// Creates a new instance of ComboRecurrence.
        /// </summary>
        public ComboRecurrence() : base(new ControlRecurrence())
        {
            // Keeps a typed reference to the hosted editor; the cast throws if Control is not a
            // ControlRecurrence.
            controlRecurrence = (ControlRecurrence)Control;
            controlRecurrence.Dock = DockStyle.Fill;
            // Automatic scaling is switched off for the panel and the drop-down; DPI scaling of
            // the drop-down is done by EnsureDropDownScaled instead.
            DropDownPanel.GetPreferredSizeFromContainedControl = true;
            DropDownPanel.AutoScaleMode = AutoScaleMode.None;
            DropDownAutoScaleMode = AutoScaleMode.None;
            // Closed resets the scaling state, SizeChanged realigns the popup, and LateOpened
            // applies the connected look once the popup is up.
            popupHelper.Closed += popupHelper_Closed;
            popupHelper.SizeChanged += popupHelper_SizeChanged;
            popupHelper.LateOpened += popupHelper_LateOpened;
        }

        /// <summary>
        /// Loads the data into the control.
        /// </summary>
        /// <param name="rule">The recurrence rule to load.</param>
        /// <param name="startTimeZone">Start time zone.</param>
        public void LoadData(IRecurrenceRule? rule, TimeZoneInfo? startTimeZone)
        {
            controlRecurrence.LoadData(rule, startTimeZone);
        }

        /// <summary>
        /// Saves the recurrence rule.
        /// The rule gets updated with the new recurrence value.
        /// If <paramref name="rule"/> is null, the rule will be created
        /// with the current recurrence rule value, if there is one.
        /// If rule is null and there is no recurrence, nothing is saved.
        /// </summary>
        /// <param name="rule">The recurrence rule to save.</param>
        /// <param name="startTimeZone">Start time zone.</param>
        public void SaveRecurrenceRule(IRecurrenceRule? rule, TimeZoneInfo? startTimeZone)
        {
            controlRecurrence.SaveRecurrenceRule(rule, startTimeZone);
        }

        /// <summary>
        /// Checks all recurrence field values for errors.
        /// </summary>
        /// <param name="showErrors">Whether to show errors.</param>
        /// <returns>True if all fields values are valid, false otherwise.</returns>
        public bool CheckRecurrenceFields(bool showErrors)
        {
            return controlRecurrence.CheckRecurrenceFields(showErrors);
        }

        /// <summary>
        /// Shows the drop-down panel.
        /// </summary>
        protected internal override void ShowDropDown()
        {
            // Scaling must happen before the base shows the popup so that the size and location it
            // uses are already at the current DPI.
            EnsureDropDownScaled();
            base.ShowDropDown();
        }

        /// <summary>
        /// Calculates the drop-down location.
        /// </summary>
        protected override Point CalculateDropDownLocation()
        {
            // A visible popup is placed using its real size; otherwise the size is predicted from
            // the panel's preferred size, which also scales the drop-down and applies the
            // connected padding.
            Size popupSize = popupHelper.Visible ? popupHelper.Size : GetDropDownSizeForLocation();
            // When connected, the popup starts one pixel inside the combo's bottom row so the two
            // borders overlap; otherwise it leaves a one-pixel gap.
            int y = Height + (ConnectPopupToControl ? -1 : 1);

            // Change Y when drop-down would get out of working area bounds.
            Rectangle workingArea = Screen.FromControl(this).WorkingArea;
            if (PointToScreen(new Point(0, y)).Y + popupSize.Height > workingArea.Bottom)
            {
                // Flips the popup above the combo. Example, connected, Height 24, popup height
                // 300: y = 23 - (24 + 300 - 2) = -299, so the popup ends at y = 1 and overlaps the
                // combo's top row by one pixel.
                y -= Height + popupSize.Height - 2;
            }
            // X aligns the popup's right edge with the combo's right edge; a popup wider than the
            // combo extends to the left.
            return new Point(Width - popupSize.Width, y);
        }

        /// <summary>
        /// Configures the drop-down control for docking below this control.
        /// </summary>
        protected override void ConfigureConnectedDropDownControl(bool above)
        {
            base.ConfigureConnectedDropDownControl(above);
            DropDownPanel dropDownPanel = DropDownPanel.EnsureNotNull();
            // The nested panel draws its own border in OnPaint, so the standard border is removed.
            dropDownPanel.BorderStyle = BorderStyle.None;

            // The radius is 0 when rounded corners are not allowed, and the source bounds locate
            // the combo relative to the popup so the separator and corners can match it.
            if (dropDownPanel is RecurrenceDropDownPanel recurrencePanel)
            {
                recurrencePanel.ConfigureConnectedPopup(
                    ConnectedPopupControlUtils.GetConnectedPopupBorderColor(this),
                    ConnectedPopupControlUtils.GetConnectedPopupSeparatorColor(this),
                    AllowRoundedCorners ? RoundedCornerRadius : 0,
                    above,
                    GetConnectedSourceBounds(dropDownPanel));
            }
            dropDownPanel.Invalidate();
        }

        /// <summary>
        /// Configures the drop-down control to the default look.
        /// </summary>
        protected override void ConfigureDefaultDropDownControl()
        {
            base.ConfigureDefaultDropDownControl();
            Control popupControl = DropDownPanel.EnsureNotNull();
            // Resets the border, separator and padding that the connected configuration set.
            if (popupControl is RecurrenceDropDownPanel recurrencePanel)
            {
                recurrencePanel.ConfigureDefaultPopup();
            }
            popupControl.Invalidate();
        }

        /// <summary>
        /// Creates the drop-down panel.
        /// </summary>
        /// <param name="dropDownControl">The drop-down control.</param>
        protected override DropDownPanel CreateDropDownPanel(Control dropDownControl)
        {
            // Supplies the panel type that the connected and default configuration methods test
            // for.
            return new RecurrenceDropDownPanel(dropDownControl);
        }

        private Rectangle GetConnectedSourceBounds(Control popupControl)
        {
            // Uses the popup's real screen bounds when shown; otherwise it predicts them from the
            // computed location, converted to screen coordinates, and the panel's current size.
            Rectangle popupBounds = popupHelper.Visible
                ? popupHelper.Bounds
                : new Rectangle(PointToScreen(CalculateDropDownLocation()), popupControl.Size);
            return ConnectedPopupControlUtils.GetConnectedSourceBounds(this, popupBounds);
        }

        private Size GetDropDownSizeForLocation()
        {
            EnsureDropDownScaled();
            DropDownPanel dropDownPanel = DropDownPanel.EnsureNotNull();
            if (ConnectPopupToControl &&
                dropDownPanel is RecurrenceDropDownPanel recurrencePanel)
            {
                // Connected padding is applied before measuring because the panel's preferred size
                // adds its own padding.
                recurrencePanel.PrepareConnectedPopupPadding(
                    AllowRoundedCorners ? RoundedCornerRadius : 0);
            }

            return dropDownPanel.GetPreferredSize(Size.Empty);
        }

        private void EnsureDropDownScaled()
        {
            int dpi = this.GetDeviceDpi();
            DropDownPanel dropDownPanel = DropDownPanel.EnsureNotNull();
            // Skips the work only if the recorded DPI still matches and both the panel and the
            // editor already report that DPI.
            if (dropDownScaled && dropDownScaledDpi == dpi &&
                dropDownPanel.GetDeviceDpi() == dpi &&
                controlRecurrence.GetDeviceDpi() == dpi)
            {
                return;
            }

            // Reading each Handle creates the native windows of the whole editor tree before its
            // DPI is changed.
            CreateControlHandlesRecursive(controlRecurrence);
            dropDownPanel.SuspendLayout();
            controlRecurrence.SuspendLayout();
            try
            {
                // The editor's DPI is read before SetDropDownDeviceDpi changes it; read afterwards
                // it would equal the new DPI and no ratio scaling would happen.
                int oldDpi = controlRecurrence.GetDeviceDpi();
                SetDropDownDeviceDpi(dpi);
                // Example for a later change from 96 to 144 DPI: bounds and fonts are scaled by
                // 1.5. The first time, the combo's font is copied down and the editor scales
                // itself instead.
                if (dropDownControlScaledAfterCreation)
                {
                    ScaleDropDownBounds(oldDpi, dpi);
                    ScaleDropDownFonts(oldDpi, dpi);
                }
                else
                {
                    SyncDropDownFont();
                    controlRecurrence.ScaleNewlyCreatedControl();
                    dropDownControlScaledAfterCreation = true;
                }
                // Layout runs bottom-up, and the panel is then sized to its preferred size so the
                // popup fits the rescaled content.
                PerformLayoutRecursive(dropDownPanel);
                dropDownPanel.Size = dropDownPanel.GetPreferredSize(Size.Empty);
            }
            finally
            {
                controlRecurrence.ResumeLayout();
                dropDownPanel.ResumeLayout();
                // The state is recorded in finally, so a failed scaling still counts as done for
                // this DPI until the next reset.
                dropDownScaled = true;
                dropDownScaledDpi = dpi;
            }
        }

        private void SetDropDownDeviceDpi(int dpi)
        {
            // The popup host and each control in the panel tree are updated only where their DPI
            // differs.
            if (popupHelper.GetDeviceDpi() != dpi)
            {
                CommonUIUtils.ChangeDeviceDpi(popupHelper, dpi);
            }

            SetDeviceDpiRecursive(DropDownPanel.EnsureNotNull(), dpi);
        }

        private static void SetDeviceDpiRecursive(Control control, int dpi)
        {
            if (control.GetDeviceDpi() != dpi)
            {
                CommonUIUtils.ChangeDeviceDpi(control, dpi);
            }

            foreach (Control childControl in control.Controls)
            {
                SetDeviceDpiRecursive(childControl, dpi);
            }
        }

        private void SyncDropDownFont()
        {
            // Gives the popup host, panel and editor the combo's own font, which is already right
            // for the current DPI.
            popupHelper.Font = Font;
            DropDownPanel.EnsureNotNull().Font = Font;
            controlRecurrence.Font = Font;
        }

        private void ScaleDropDownBounds(int oldDpi, int newDpi)
        {
            DropDownPanel dropDownPanel = DropDownPanel.EnsureNotNull();
            // Skips invalid or unchanged DPI values, and also skips when the editor is no wider
            // than 200 units scaled to this control's DPI.
            if (oldDpi <= 0 || newDpi <= 0 || oldDpi == newDpi ||
                controlRecurrence.Width <= ScaleUtils.Scale(this, 200))
            {
                return;
            }

            float factor = (float)newDpi / oldDpi;
            // Control.Scale also scales every child of the panel.
            dropDownPanel.Scale(new SizeF(factor, factor));
        }

        private void ScaleDropDownFonts(int oldDpi, int newDpi)
        {
            if (oldDpi <= 0 || newDpi <= 0 || oldDpi == newDpi)
            {
                return;
            }

            float factor = (float)newDpi / oldDpi;
            ScaleFontRecursive(DropDownPanel.EnsureNotNull(), factor);
            // The popup host is not in the panel's tree, so its font is scaled separately.
            popupHelper.Font = ScaleFont(popupHelper.Font, factor);
        }

        private static void ScaleFontRecursive(Control control, float factor)
        {
            // Children are scaled before their parent. A child that inherits its font therefore
            // reads the parent's unscaled font; scaling the parent first would make such a child
            // scale an already scaled size again.
            foreach (Control childControl in control.Controls)
            {
                ScaleFontRecursive(childControl, factor);
            }

            control.Font = ScaleFont(control.Font, factor);
        }

        private static Font ScaleFont(Font font, float factor)
        {
            // Builds a copy that differs only in size, for example 9 pt with a factor of 1.25
            // gives 11.25 pt. Family, style, unit, character set and vertical flag are kept.
            return new Font(
                font.FontFamily,
                font.Size * factor,
                font.Style,
                font.Unit,
                font.GdiCharSet,
                font.GdiVerticalFont);
        }

        private static void CreateControlHandlesRecursive(Control control)
        {
            // Reading Handle forces the native window to be created.
            _ = control.Handle;
            foreach (Control childControl in control.Controls)
            {
                CreateControlHandlesRecursive(childControl);
            }
        }

        private static void PerformLayoutRecursive(Control control)
        {
            // Children are laid out first so each parent's layout sees its children's final sizes.
            foreach (Control childControl in control.Controls)
            {
                PerformLayoutRecursive(childControl);
            }

            control.PerformLayout();
        }

        /// <summary>
        /// Handles control DPI changed.
        /// </summary>
        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            base.OnDpiChangedAfterParent(e);

            // Forces a full rescale on the next show or measurement.
            dropDownScaled = false;
            dropDownScaledDpi = 0;
            UserControl? control = controlRecurrence;
            if (control != null)
            {
                // The editor switches to inherited autoscaling and is laid out again at once.
                control.AutoScaleMode = AutoScaleMode.Inherit;
                controlRecurrence.PerformLayout();
            }
        }

        /// <summary>
        /// Draws the control content.
        /// </summary>
        protected override void DrawContent(Graphics gr, string text)
        {
            // The text passed in is replaced: it is the rule's preview string, or the NoRecurrence
            // resource when there is no preview rule or no preview string.
            text = (PreviewRule != null ? CommonOperations.GetRecurrencePreviewString(PreviewRule) : null) ?? Resources.UI.Forms.NoRecurrence;
            base.DrawContent(gr, text);
        }

        private void popupHelper_LateOpened(object? sender, EventArgs e)
        {
            if (showInProgress)
            {
                return;
            }
            showInProgress = true;
            if (ConnectPopupToControl)
            {
                // The popup counts as above when its bottom is at most one pixel below the combo's
                // top. Example: combo top at screen y 500, popup bottom 501, so it is above,
                // matching the flipped location computed earlier.
                bool popupAbove = popupHelper.Bounds.Bottom <=
                    PointToScreen(Point.Empty).Y + 1;
                ConfigureConnectedDropDownControl(popupAbove);
                // The popup host is given the combo, its client area, the direction and the
                // popup's bounds.
                popupHelper.ConfigureConnectedPopup(
                    this,
                    ClientRectangle,
                    popupAbove,
                    popupHelper.Bounds);
                // The combo face is redrawn so its own border matches the connected popup.
                Invalidate();
                AlignVisibleDropDownToRightEdge();
            }
            showInProgress = false;
        }

        private void AlignVisibleDropDownToRightEdge()
        {
            // Does nothing while already aligning, or while the popup is hidden or has no width.
            if (aligningDropDown || !popupHelper.Visible || popupHelper.Width <= 0)
            {
                return;
            }

            aligningDropDown = true;
            try
            {
                Point dropDownPoint = CalculateDropDownLocation();
                // Y comes from the computed location, which flips above when needed; X keeps the
                // popup's right edge on the combo's right edge at the popup's current width.
                Point targetPoint = PointToScreen(
                    new Point(Width - popupHelper.Width, dropDownPoint.Y));
                if (popupHelper.Location != targetPoint)
                {
                    popupHelper.Location = targetPoint;
                }

                // Moving the popup changes where the combo lies relative to it, so the panel's
                // source bounds are recomputed.
                RefreshConnectedDropDownSourceBounds();
            }
            finally
            {
                aligningDropDown = false;
            }
        }

        private void RefreshConnectedDropDownSourceBounds()
        {
            if (!ConnectPopupToControl)
            {
                return;
            }

            // Uses the same above-or-below test as popupHelper_LateOpened.
            bool popupAbove = popupHelper.Bounds.Bottom <=
                PointToScreen(Point.Empty).Y + 1;
            ConfigureConnectedDropDownControl(popupAbove);
        }

        private void popupHelper_Closed(object? sender, ToolStripDropDownClosedEventArgs e)
        {
            // Clearing the flag makes the next opening scale and lay out the drop-down again, even
            // at an unchanged DPI.
            dropDownScaled = false;
            dropDownScaledDpi = 0;
        }

        private void popupHelper_SizeChanged(object? sender, EventArgs e)
        {
            // A width change moves the left edge, so the popup is realigned to keep its right edge
            // fixed.
            AlignVisibleDropDownToRightEdge();
        }

        /// <summary>
        /// Drop-down panel that adds padding around the editor and, when connected, draws a border
        /// and a separator on the edge facing the combo.
        /// </summary>
        private sealed class RecurrenceDropDownPanel : DropDownPanel, IRoundedCornersControl
        {
            private readonly Padding defaultContentPadding;
            private bool connectedPopup;
            private bool popupAbove;
            private Rectangle sourceBounds;
            private Color borderColor = Color.Transparent;
            private Color separatorColor = Color.Transparent;

            /// <summary>
            /// Gets a value indicating whether rounded corners are allowed.
            /// </summary>
            [DefaultValue(true)]
            public bool AllowRoundedCorners { get; set; } = true;

            /// <summary>
            /// Gets a value indicating what is the rounded corner radius.
            /// </summary>
            [DefaultValue(0)]
            public int RoundedCornerRadius { get; set; }

            public RecurrenceDropDownPanel(Control control) : base(control)
            {
                // UserPaint makes sure OnPaint runs so the border and separator can be drawn.
                SetStyle(ControlStyles.UserPaint, true);
                // The editor's padding at creation is kept as the base that connected padding is
                // reduced from and that the default look restores.
                defaultContentPadding = control.Padding;
            }

            public void ConfigureConnectedPopup(
                Color borderColor,
                Color separatorColor,
                int roundedCornerRadius,
                bool popupAbove,
                Rectangle sourceBounds)
            {
                connectedPopup = true;
                this.popupAbove = popupAbove;
                this.borderColor = borderColor;
                this.separatorColor = separatorColor;
                // Source bounds are normalized against the current client size before they are
                // stored.
                this.sourceBounds = ConnectedPopupControlUtils.NormalizeConnectedSourceBounds(
                    sourceBounds,
                    ClientSize);
                RoundedCornerRadius = roundedCornerRadius;
                ApplyConnectedPopupPadding();
                Invalidate();
            }

            /// <summary>
            /// Sets only radius and padding, so the preferred size can be measured before colors
            /// and source bounds are known.
            /// </summary>
            public void PrepareConnectedPopupPadding(int roundedCornerRadius)
            {
                RoundedCornerRadius = roundedCornerRadius;
                ApplyConnectedPopupPadding();
            }

            public void ConfigureDefaultPopup()
            {
                connectedPopup = false;
                borderColor = Color.Transparent;
                separatorColor = Color.Transparent;
                sourceBounds = Rectangle.Empty;
                Padding = Padding.Empty;
                control.Padding = defaultContentPadding;
                Invalidate();
            }

            public override Size GetPreferredSize(Size proposedSize)
            {
                Size preferredSize = base.GetPreferredSize(proposedSize);
                // Adds the panel's own padding. Example: base 300x200 with 4 pixels of padding on
                // each side gives 308x208.
                return new Size(
                    preferredSize.Width + Padding.Horizontal,
                    preferredSize.Height + Padding.Vertical);
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                base.OnLayout(levent);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                // Nothing extra is drawn for the default look or a transparent border.
                if (!connectedPopup || borderColor.A == 0)
                {
                    return;
                }

                if (borderColor.A > 0)
                {
                    // Which corners are rounded depends on the client size, source bounds,
                    // direction and radius.
                    RoundedCornerSides roundedCornerSides =
                        ConnectedPopupControlUtils.GetConnectedPopupRoundedCornerSides(
                            ClientSize,
                            sourceBounds,
                            popupAbove,
                            AllowRoundedCorners ? RoundedCornerRadius : 0);
                    e.Graphics.DrawControlBorder(
                        this,
                        AllowRoundedCorners ? RoundedCornerRadius : 0,
                        borderColor,
                        roundedCornerSides,
                        null);
                }

                DrawSeparator(e.Graphics);
            }

            private void ApplyConnectedPopupPadding()
            {
                // Panel padding is the radius on each side, at least 1. The editor's padding is
                // reduced by one less. Example: radius 6 gives panel padding 6 and editor padding
                // reduced by 5 per side; radius 0 gives 1 and 0.
                int verticalPadding = Math.Max(1, RoundedCornerRadius);
                Padding = new Padding(verticalPadding);
                control.Padding = ReducePadding(
                    defaultContentPadding,
                    Math.Max(0, verticalPadding - 1));
            }

            private void DrawSeparator(Graphics graphics)
            {
                // A transparent separator color means no line is drawn.
                if (separatorColor.A == 0)
                {
                    return;
                }

                using Pen pen = new Pen(separatorColor);
                Rectangle sourceBounds = ConnectedPopupControlUtils
                    .NormalizeConnectedSourceBounds(this.sourceBounds, ClientSize);
                // Without usable source bounds, the line spans the whole width.
                if (sourceBounds.IsEmpty)
                {
                    sourceBounds = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
                }

                // The line is drawn on the edge next to the combo: the bottom row when the popup
                // is above it, the top row when it is below. Example: source bounds from x 0 with
                // width 120 give a line from x 1 to x 118.
                if (popupAbove)
                {
                    graphics.DrawLine(
                        pen,
                        sourceBounds.Left + 1,
                        ClientSize.Height - 1,
                        sourceBounds.Right - 2,
                        ClientSize.Height - 1);
                }
                else
                {
                    graphics.DrawLine(
                        pen,
                        sourceBounds.Left + 1,
                        0,
                        sourceBounds.Right - 2,
                        0);
                }
            }

            private static Padding ReducePadding(Padding padding, int value)
            {
                // Subtracts the value from each side, floored at 0, so a content padding smaller
                // than the value becomes 0 on that side.
                return new Padding(
                    Math.Max(0, padding.Left - value),
                    Math.Max(0, padding.Top - value),
                    Math.Max(0, padding.Right - value),
                    Math.Max(0, padding.Bottom - value));
            }
        }
    }
}
