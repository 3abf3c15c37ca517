/*
 * Builds the right-hand sidebar with four boxes (contact details tabs, to-do, invitations and
 * contacts) and stores which of them are visible in settings. The first box's header gives up a
 * strip on its right for a minimize button. OnLayout computes the shared minimizeRect, BoxLayout
 * narrows the header, BoxPaint draws the button, and the box mouse handlers hit-test against it
 * and minimize on left mouse up. After OnLoad, IM accounts are watched, and any presence or online
 * change recomputes the highest status and a password warning. These are drawn above the contacts
 * box caption when the sidebar is minimized. Static events hooked in the constructor are unhooked
 * once in Dispose.
 */
namespace RenriVel.UI.Controls
{
    using RenriVel.Accounts;
    using RenriVel.Common.UI;
    using RenriVel.Common.UI.Themes;
    using RenriVel.Contact;
    using RenriVel.IM;
    using RenriVel.Mail;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Application.Contact;
    using RenriVel.UI.Contacts;
    using RenriVel.UI.Controls.ControlSidebar;
    using RenriVel.UI.IM;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Extended;
    using System.Windows.Forms;

    /// <summary>
    /// The minimize button lives only on whichever box is at index 0 of SidebarBoxes; every handler
    /// checks that the sender is that box before acting.
    /// </summary>
    public class RightSpine : ControlSidebar.ControlSidebar
    {
        /// <summary>
        /// Button area set in OnLayout as the rightmost MinimizedWidth pixels, one header high:
        /// with Width 250, MinimizedWidth 30 and header 28 it is (220, 0, 30, 28). It stays empty
        /// until the first layout with a box, which disables painting and hit-testing.
        /// </summary>
        private Rectangle minimizeRect;
        /// <summary>
        /// Arrow icon picked on the first paint of the button and reused on later paints.
        /// </summary>
        private Bitmap minimizeArrowImg;

        /// <summary>
        /// Tinted, rotated warning icon built lazily when the minimized contacts box is drawn;
        /// cleared on theme change so it is rebuilt with the new tint, and disposed in Dispose.
        /// </summary>
        private Bitmap warningImg;

        /// <summary>
        /// True while the pointer is over minimizeRect; chooses the gradient fill over the plain
        /// header brush in SidebarBox_BoxPaint.
        /// </summary>
        private bool mouseOverMinimize;
        private SidebarBoxInfo sidebarBoxInfo1;
        private SidebarBoxInfo sidebarBoxInfo2;
        private SidebarBoxInfo sidebarBoxInfoChat;
        private SidebarBoxInfo sidebarBoxInfoInvitations;
        /// <summary>
        /// Keeps the static-event unhooking in Dispose from running twice.
        /// </summary>
        private bool alreadyDisposed;
        /// <summary>
        /// Aggregate IM status and password warning, both written only by setIMOnlineStatus and
        /// read when drawing the minimized contacts box.
        /// </summary>
        private OnlineStatus highestOnlineStatus;
        private bool showIMWarning;
        /// <summary>
        /// Created in OnLoad at runtime only, so it is still null at design time or before load.
        /// </summary>
        private AccountRepositoryHelper watchedAccountsHelper;

        /// <summary>
        /// Hidden from the designer so the box list that InitializeComponent builds is not also
        /// written out as designer code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override SidebarBoxInfoCollection BoxesInfo
        {
            get
            {
                return base.BoxesInfo;
            }
        }

        /// <summary>
        /// Collection handlers are attached after InitializeComponent, so the four boxes created
        /// there do not trigger the Added hook at that point. Saved visibility is read only at
        /// runtime; by default details and to-do are shown, while contacts and invitations are
        /// hidden.
        /// </summary>
        public RightSpine()
        {
            this.DrawBoxesCaptionsWhenMinimized = true;
            this.InitializeComponent();

            this.SidebarBoxes.Added += new EventHandler<CollectionChangedEventArgs<ControlSidebarBox>>(this.SidebarBoxes_Added);
            this.SidebarBoxes.Removed += new EventHandler<CollectionChangedEventArgs<ControlSidebarBox>>(this.SidebarBoxes_Removed);
            if (!UIUtils.DesignMode)
            {
                this.sidebarBoxInfo1.IsVisible = Program.Settings.GetValue<bool>("ShowContactDetailsInRightSpine", true);
                this.sidebarBoxInfo2.IsVisible = Program.Settings.GetValue<bool>("ShowToDoInRightSpine", true);
                this.sidebarBoxInfoChat.IsVisible = Program.Settings.GetValue<bool>("ShowContactsInRightSpine", false);
                this.sidebarBoxInfoInvitations.IsVisible = Program.Settings.GetValue<bool>("ShowInvitationsInRightSpine", false);
            }
            // These are static events, so the instance stays referenced until Dispose removes the
            // handlers.
            CommonOperations.ContactsAdded += this.CommonOperations_ContactsAdded;

            CommonTouchManager.TouchInputEnabledChanged += this.CommonTouchManager_TouchInputEnabledChanged;
            ThemeManager.Instance.ThemeChanged += this.Instance_ThemeChanged;
        }

        /// <summary>
        /// Box infos are added in the order details, to-do, invitations, contacts; their Name
        /// values are also the resource keys reused in CultureChanger_CultureChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RightSpine));
            this.sidebarBoxInfo1 = new SidebarBoxInfo();
            this.sidebarBoxInfo2 = new SidebarBoxInfo();
            this.sidebarBoxInfoChat = new SidebarBoxInfo();
            this.sidebarBoxInfoInvitations = new SidebarBoxInfo();
            this.SuspendLayout();
            //
            // sidebarBoxInfo1
            //
            this.sidebarBoxInfo1.Image = null;
            this.sidebarBoxInfo1.Name = "sidebarBoxInfo1";
            this.sidebarBoxInfo1.SidebarBoxType = typeof(ControlSidebarBoxTabs);
            resources.ApplyResources(this.sidebarBoxInfo1, "sidebarBoxInfo1");
            //
            // sidebarBoxInfo2
            //
            this.sidebarBoxInfo2.Image = null;
            this.sidebarBoxInfo2.Name = "sidebarBoxInfo2";
            this.sidebarBoxInfo2.ShowMinimized = true;
            this.sidebarBoxInfo2.SidebarBoxType = typeof(ControlSidebarBoxToDo);
            resources.ApplyResources(this.sidebarBoxInfo2, "sidebarBoxInfo2");
            //
            // sidebarBoxInfoChat
            //
            this.sidebarBoxInfoChat.Image = null;
            this.sidebarBoxInfoChat.Name = "sidebarBoxInfoChat";
            this.sidebarBoxInfoChat.ShowMinimized = true;
            this.sidebarBoxInfoChat.SidebarBoxType = typeof(ControlSidebarBoxContacts);
            resources.ApplyResources(this.sidebarBoxInfoChat, "sidebarBoxInfoChat");
            //
            // sidebarBoxInfoInvitations
            //
            this.sidebarBoxInfoInvitations.Image = null;
            this.sidebarBoxInfoInvitations.Name = "sidebarBoxInfoInvitations";
            this.sidebarBoxInfoInvitations.ShowMinimized = true;
            this.sidebarBoxInfoInvitations.SidebarBoxType = typeof(ControlSidebarBoxInvitations);
            resources.ApplyResources(this.sidebarBoxInfoInvitations, "sidebarBoxInfoInvitations");
            // 
            // RightSpine
            // 
            this.BoxesInfo.Add(this.sidebarBoxInfo1);
            this.BoxesInfo.Add(this.sidebarBoxInfo2);
            this.BoxesInfo.Add(this.sidebarBoxInfoInvitations);
            this.BoxesInfo.Add(this.sidebarBoxInfoChat);
            resources.ApplyResources(this, "$this");
            this.Name = "RightSpine";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Cleanup runs only at runtime, only on an explicit dispose, and only once; base.Dispose
        /// is still called in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!UIUtils.DesignMode && disposing && !this.alreadyDisposed)
            {
                this.watchedAccountsHelper?.Dispose();
                this.watchedAccountsHelper = null;

                this.warningImg?.Dispose();
                this.warningImg = null;

                CommonOperations.ContactsAdded -= this.CommonOperations_ContactsAdded;
                CommonTouchManager.TouchInputEnabledChanged -= this.CommonTouchManager_TouchInputEnabledChanged;
                ThemeManager.Instance.ThemeChanged -= this.Instance_ThemeChanged;
                this.alreadyDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Minimized is captured before the base handles the click. If the base did not change it
        /// and the sidebar was minimized, a left click anywhere expands it. If the base already
        /// toggled it, nothing more happens.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            bool collapsed = this.Minimized;
            base.OnMouseClick(e);
            if (this.Minimized == collapsed && collapsed && e.Button == MouseButtons.Left)
            {
                this.Minimized = false;
            }
        }

        /// <summary>
        /// The watched-accounts helper calls addWatchedAccount and removeWatchedAccount as accounts
        /// come and go. The status is then computed once, so the first paint does not have to wait
        /// for an account event.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!UIUtils.DesignMode)
            {
                this.watchedAccountsHelper = new AccountRepositoryHelper(Program.AccountManager, (a, allItems) => this.addWatchedAccount(a), (a, allItems) => this.removeWatchedAccount(a), true);

                this.setIMOnlineStatus();
            }
        }

        /// <summary>
        /// Every new box gets the header hooks and the themed border setting, and the current
        /// visibility of all four boxes is saved.
        /// </summary>
        private void SidebarBoxes_Added(object sender, CollectionChangedEventArgs<ControlSidebarBox> e)
        {
            e.Object.BoxLayout += this.SidebarBox_BoxLayout;
            e.Object.BoxPaint += this.SidebarBox_BoxPaint;
            e.Object.BoxMouseDown += this.SidebarBox_BoxMouseDown;
            e.Object.BoxMouseMove += this.SidebarBox_BoxMouseMove;
            e.Object.BoxMouseUp += this.SidebarBox_BoxMouseUp;
            e.Object.MouseEnter += this.SidebarBox_MouseEnter;
            e.Object.MouseLeave += this.SidebarBox_MouseLeave;

            e.Object.PaintBorder = ThemeManager.Instance.ActiveTheme.ShowBorderAroundRightSidebarBox;
            this.storeInfoForBoxes();
        }

        private void SidebarBoxes_Removed(object sender, CollectionChangedEventArgs<ControlSidebarBox> e)
        {
            this.storeInfoForBoxes();
        }

        public void ApplySettings()
        {
            foreach (ControlSidebarBox sidebarBox in this.SidebarBoxes)
            {
                sidebarBox.ReloadSettings();
            }
        }

        /// <summary>
        /// The container is cast to Control for font scaling, so it must be a Control. The contacts
        /// box keeps its own multiline height. Row and group heights default to 23 and 30 before
        /// touch scaling. A font is applied only when a list or group font is found in settings.
        /// </summary>
        public static void ApplySettingsToSidebarDatagrid(ISidebarDatagridContainer container)
        {
            Control containerControl = (Control)container;
            if (!(container is ControlSidebarBoxContacts))
            {
                container.DatagridMultilineLineHeight = Program.Settings.GetValue<int>("ListsMultilineLineHeight", 21);
            }
            container.DatagridRowHeight = CommonTouchManager.TouchScaleSmall(Program.Settings.GetValue<int>("ListsRowHeight", 23));
            container.GroupHeaderHeight = CommonTouchManager.TouchScaleSmall(Program.Settings.GetValue<int>("ListsGroupHeight", 30));
            container.UseOddItemBackColor = false;

            string name;
            Font font;
            if (UIUtils.GetFontFromSettingsWithOverridden(UIUtils.FontType.List, out name, out font))
            {
                container.DatagridFont = ScaleUtils.ScaleFont(containerControl, font);
            }
            if (UIUtils.GetFontFromSettingsWithOverridden(UIUtils.FontType.ListGroup, out name, out font))
            {
                container.GroupHeaderFont = ScaleUtils.ScaleFont(containerControl, font);
            }
        }

        /// <summary>
        /// Row and group heights depend on touch scaling, so every box reloads its settings when
        /// touch input is toggled.
        /// </summary>
        private void CommonTouchManager_TouchInputEnabledChanged(object sender, EventArgs e)
        {
            this.ApplySettings();
        }

        /// <summary>
        /// Only the warning icon carries a theme tint, so only it is dropped here; it is rebuilt on
        /// the next minimized draw.
        /// </summary>
        private void Instance_ThemeChanged(object sender, EventArgs e)
        {
            this.warningImg?.Dispose();
            this.warningImg = null;
        }

        /// <summary>
        /// Draws the minimize button only on the first, attached box. e.HeaderRect already excludes
        /// the button strip (see SidebarBox_BoxLayout), so minimizeRight adds it back. With the
        /// header at X 0, width 220, MinimizedWidth 30 and a 20 px icon, minimizeRight is 250 and
        /// the icon goes at 220 + (250 - 220 - 20) / 2 = 225, centered in the strip.
        /// </summary>
        private void SidebarBox_BoxPaint(object sender, SidebarBoxPaintEventArgs e)
        {
            if (this.SidebarBoxes.Count > 0 && sender == this.SidebarBoxes[0] && !this.SidebarBoxes[0].Detached)
            {
                int minimizeRight = e.HeaderRect.Right + this.MinimizedWidth;
                Rectangle headerRect = e.HeaderRect;
                // Skips tiny headers and the time before OnLayout has sized minimizeRect.
                if (headerRect.Width <= 2 || headerRect.Height <= 2 || this.minimizeRect.Width == 0)
                {
                    return;
                }
                GraphicsPath borderPath = new GraphicsPath();
                int roundSize = ThemeManager.Instance.ActiveTheme.SidebarBoxRoundSize;
                // Square-cornered theme: the outer path is the header, the inner path is the
                // header inset by 1 px, and the button is the plain minimizeRect.
                if (roundSize <= 0)
                {
                    GraphicsPath outerPath = new GraphicsPath();
                    outerPath.AddRectangle(headerRect);
                    e.OuterPath = outerPath;
                    GraphicsPath innerPath = new GraphicsPath();
                    Rectangle innerRect = new Rectangle(headerRect.Location, headerRect.Size);
                    innerRect.Inflate(-1, -1);
                    innerPath.AddRectangle(innerRect);
                    e.InnerPath = innerPath;

                    borderPath.AddRectangle(this.minimizeRect);
                }
                else
                {
                    // Rounded theme: the header and button paths round different corners depending
                    // on whether the box is expanded. The expanded header outline uses roundSize +
                    // 2. The outline is one pixel narrower when a header border is drawn. The
                    // header paths are handed back through e rather than disposed here.
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                    var bt = this.SidebarBoxes[0].Expanded
                        ? ExtendedGraphics.GetRoundedRect(new RectangleF(0, 0, ThemeManager.Instance.ActiveTheme.ShowBorderAroundSidebarBoxHeader ? headerRect.Width - 1 : headerRect.Width, headerRect.Height - 1), roundSize + 2, true, false, false, false)
                        : ExtendedGraphics.GetRoundedRect(new RectangleF(0, 0, ThemeManager.Instance.ActiveTheme.ShowBorderAroundSidebarBoxHeader ? headerRect.Width - 1 : headerRect.Width, headerRect.Height - 1), roundSize, true, true, false, false);

                    var btHighlight = this.SidebarBoxes[0].Expanded
                        ? ExtendedGraphics.GetRoundedRect(new RectangleF(1, 1, headerRect.Width - 2, headerRect.Height - 2), roundSize, true, false, false, false)
                        : ExtendedGraphics.GetRoundedRect(new RectangleF(1, 1, headerRect.Width - 2, headerRect.Height - 2), roundSize, true, true, false, false);

                    e.OuterPath = bt;
                    e.InnerPath = btHighlight;

                    borderPath = this.SidebarBoxes[0].Expanded
                        ? ExtendedGraphics.GetRoundedRect(new RectangleF(this.minimizeRect.Left - 1, 0, this.minimizeRect.Width, headerRect.Height - 1), roundSize, false, false, true, false)
                        : ExtendedGraphics.GetRoundedRect(new RectangleF(this.minimizeRect.Left - 1, 0, this.minimizeRect.Width, headerRect.Height - 1), roundSize, false, false, true, true);
                }
                // Hovering fills the button with the theme's close-button gradient; otherwise it
                // uses the header brush so the button blends into the header.
                if (this.mouseOverMinimize)
                {
                    Color backColorMinimizedHighlight = ThemeManager.Instance.ActiveTheme.SidebarCloseButtonBackgroundStart;
                    Color backColorMinimizedHighlight2 = ThemeManager.Instance.ActiveTheme.SidebarCloseButtonBackgroundEnd;
                    using (Brush backBrushMinimized = new LinearGradientBrush(this.minimizeRect, backColorMinimizedHighlight, backColorMinimizedHighlight2, LinearGradientMode.Vertical))
                    {
                        e.Graphics.FillPath(backBrushMinimized, borderPath);
                    }
                }
                else
                {
                    Brush backBrushMinimized = e.HeaderBrush; // rested brush = parent brush
                    e.Graphics.FillPath(backBrushMinimized, borderPath);
                }

                if (ThemeManager.Instance.ActiveTheme.ShowBorderAroundSidebarBoxHeader)
                {
                    e.Graphics.DrawPath(e.BorderPen, borderPath);
                }
                borderPath.Dispose();

                // The icon is 20x20 logical pixels, scaled for the control's DPI.
                Size iconSize = ScaleUtils.Scale(this, new Size(20, 20));
                if (this.minimizeArrowImg == null)
                {
                    this.minimizeArrowImg = MultiResImageResources.Next.GetSuitableImageForSize(e.Graphics, iconSize);
                }

                e.Graphics.DrawImage(this.minimizeArrowImg, new Rectangle(new Point(
                    headerRect.Right + (minimizeRight - headerRect.Width - iconSize.Width) / 2,
                    (headerRect.Height - iconSize.Height) / 2), iconSize));
            }
        }

        /// <summary>
        /// Cancels the press inside the button so the box does not act on it; the minimize happens
        /// on mouse up.
        /// </summary>
        private void SidebarBox_BoxMouseDown(object sender, SidebarBoxMouseEventArgs e)
        {
            if (this.SidebarBoxes.Count > 0 && sender == this.SidebarBoxes[0] && !this.minimizeRect.IsEmpty)
            {
                if (this.minimizeRect.Contains(e.Location))
                {
                    // minimize button region -> minimize on mouse up
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Hover is cleared on every move and set again only inside the button. The box is
        /// repainted only when hover turns on; SidebarBox_MouseLeave handles turning it off with a
        /// repaint.
        /// </summary>
        private void SidebarBox_BoxMouseMove(object sender, SidebarBoxMouseEventArgs e)
        {
            bool oldMouseOverResize = this.mouseOverMinimize;
            this.mouseOverMinimize = false;
            if (this.SidebarBoxes.Count > 0 && sender == this.SidebarBoxes[0] && !this.minimizeRect.IsEmpty)
            {
                if (this.minimizeRect.Contains(e.Location))
                {
                    this.mouseOverMinimize = true;
                    e.Cancel = true;
                    if (this.mouseOverMinimize != oldMouseOverResize)
                    {
                        this.SidebarBoxes[0].Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Recomputed after the base layout so Width and the first box's HeaderHeight are current.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (this.SidebarBoxes.Count > 0)
            {
                this.minimizeRect = new Rectangle(this.Width - this.MinimizedWidth, 0, this.MinimizedWidth, this.SidebarBoxes[0].HeaderHeight);
            }
        }

        /// <summary>
        /// Only a left-button release inside the button minimizes the sidebar; the event is
        /// cancelled so the box ignores it.
        /// </summary>
        private void SidebarBox_BoxMouseUp(object sender, SidebarBoxMouseEventArgs e)
        {
            if (this.SidebarBoxes.Count > 0 && sender == this.SidebarBoxes[0] && !this.minimizeRect.IsEmpty)
            {
                if (this.minimizeRect.Contains(e.Location) && e.Button == MouseButtons.Left)
                {
                    e.Cancel = true;
                    this.Minimized = true;
                }
            }
        }

        /// <summary>
        /// Narrows the first attached box's header by MinimizedWidth (e.g. 250 to 220) so its own
        /// content stays clear of the button strip.
        /// </summary>
        private void SidebarBox_BoxLayout(object sender, SidebarBoxLayoutEventArgs e)
        {
            if (this.SidebarBoxes.Count > 0 && sender == this.SidebarBoxes[0] && !this.SidebarBoxes[0].Detached)
            {
                var headerRect = e.HeaderRect;
                headerRect.Width -= this.MinimizedWidth;
                e.HeaderRect = headerRect;
            }
        }

        private void SidebarBox_MouseLeave(object sender, EventArgs e)
        {
            if (this.SidebarBoxes.Count > 0 && sender == this.SidebarBoxes[0] && this.mouseOverMinimize)
            {
                this.mouseOverMinimize = false;
                this.SidebarBoxes[0].Invalidate();
            }
        }

        /// <summary>
        /// The screen pointer position is converted to the box's client coordinates, so entering
        /// the box directly over the button highlights it without waiting for a move.
        /// </summary>
        private void SidebarBox_MouseEnter(object sender, EventArgs e)
        {
            if (this.SidebarBoxes.Count > 0 && sender == this.SidebarBoxes[0] && this.minimizeRect.Contains(this.SidebarBoxes[0].PointToClient(MousePosition)))
            {
                this.mouseOverMinimize = true;
                this.SidebarBoxes[0].Invalidate();
            }
        }

        /// <summary>
        /// Only a MailAddress binding is upgraded; the comparison ignores case under the current
        /// culture. The first matching contact wins, and the return stops all further scanning.
        /// </summary>
        private void CommonOperations_ContactsAdded(object sender, ContactsAddedEventArgs e)
        {
            MailAddress mailAddress = this.BoundObject as MailAddress;
            if (mailAddress != null)
            {
                // if we have bound contact via email then we want to show the detail even in case
                // unknown sender shows up (but they were added a moment ago)
                foreach (ContactItem contact in e.Contacts)
                {
                    foreach (ContactEmail emailAddress in contact.Emails)
                    {
                        if (emailAddress.Email.Address.Equals(mailAddress.Address, StringComparison.CurrentCultureIgnoreCase))
                        {
                            this.BoundObject = contact;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies each box's localized resources, keyed by the Name set in InitializeComponent,
        /// before the base refreshes its own texts.
        /// </summary>
        protected override void CultureChanger_CultureChanged(object sender, EventArgs e)
        {
            ComponentResourceManager res = new ComponentResourceManager(typeof(RightSpine));
            foreach (SidebarBoxInfo o in this.BoxesInfo)
            {
                res.ApplyResources(o, o.Name);
            }
            base.CultureChanger_CultureChanged(sender, e);
        }

        /// <summary>
        /// Non-IM accounts are ignored; for IM accounts both presence and online changes feed the
        /// same recompute.
        /// </summary>
        private void addWatchedAccount(IAccount account)
        {
            if (account is IIMAccount imAccount)
            {
                imAccount.PresenceChanged += this.IIMAccount_PresenceChanged;
                account.OnlineChanged += this.Account_OnlineChanged;
            }
        }

        /// <summary>
        /// Mirror of addWatchedAccount, removing the same two handlers.
        /// </summary>
        private void removeWatchedAccount(IAccount account)
        {
            if (account is IIMAccount imAccount)
            {
                imAccount.PresenceChanged -= this.IIMAccount_PresenceChanged;
                account.OnlineChanged -= this.Account_OnlineChanged;
            }
        }

        /// <summary>
        /// The event data is unused; any change triggers a full recompute of all local IM accounts,
        /// posted through SafeBeginInvoke rather than run inline.
        /// </summary>
        private void Account_OnlineChanged(object sender, OnlineStatusEventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(() =>
            {
                this.setIMOnlineStatus();
            }));
        }

        private void IIMAccount_PresenceChanged(object sender, PresenceStatusEventArgs e)
        {
            this.SafeBeginInvoke(new MethodInvoker(() =>
            {
                this.setIMOnlineStatus();
            }));
        }

        /// <summary>
        /// Skipped while the base's minimizedChanging flag is set, so box additions and removals
        /// during that time do not overwrite the saved visibility.
        /// </summary>
        private void storeInfoForBoxes()
        {
            if (!this.minimizedChanging)
            {
                Program.Settings.SetValue<bool>("ShowContactDetailsInRightSpine", this.sidebarBoxInfo1.IsVisible);
                Program.Settings.SetValue<bool>("ShowToDoInRightSpine", this.sidebarBoxInfo2.IsVisible);
                Program.Settings.SetValue<bool>("ShowContactsInRightSpine", this.sidebarBoxInfoChat.IsVisible);
                Program.Settings.SetValue<bool>("ShowInvitationsInRightSpine", this.sidebarBoxInfoInvitations.IsVisible);
            }
        }

        /// <summary>
        /// Starts from Offline and keeps the status with the highest GetOnlineStatusPriority.
        /// Because the comparison is strict, ties keep the earlier account. The warning is set if
        /// any account is offline because a password is required. With no local IM accounts the
        /// result is Offline with no warning.
        /// </summary>
        private void setIMOnlineStatus()
        {
            this.highestOnlineStatus = OnlineStatus.Offline;
            this.showIMWarning = false;
            foreach (IIMAccount account in Program.AccountManager.LocalIMAccounts)
            {
                OnlineStatus accountStatus = account.Status.Status;
                if (RenriVel.IM.Common.GetOnlineStatusPriority(accountStatus) > RenriVel.IM.Common.GetOnlineStatusPriority(this.highestOnlineStatus))
                {
                    this.highestOnlineStatus = accountStatus;
                }
                if (!account.GetOnlineState(out OfflineReason reason))
                {
                    if (reason == OfflineReason.PasswordRequired)
                    {
                        this.showIMWarning = true;
                    }
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Re-applies the theme's right-sidebar border flag to every box after the base resets
        /// colors.
        /// </summary>
        protected override void InitColors()
        {
            base.InitColors();
            foreach (ControlSidebarBox control in this.SidebarBoxes)
            {
                control.PaintBorder = ThemeManager.Instance.ActiveTheme.ShowBorderAroundRightSidebarBox;
            }
        }

        /// <summary>
        /// For the contacts box, draws a status icon of 16 logical pixels at the top of its
        /// minimized slot. The warning is shown only when the aggregate status is Offline and a
        /// password is required. The bounds then shrink so the base draws the caption below the
        /// icon: with bounds (0, 100, 30, 120), the icon goes at (7, 100, 16, 16) and the bounds
        /// become (0, 116, 30, 104).
        /// </summary>
        protected override void OnDrawSidebarBoxMinimized(MinimizedSidebarBoxDrawEventArgs e)
        {
            if (e.BoxInfo == this.sidebarBoxInfoChat)
            {
                int iconSize = ScaleUtils.Scale(this, 16);
                Rectangle statusRect = new Rectangle(e.Bounds.Left + (e.Bounds.Width - iconSize) / 2, e.Bounds.Top, iconSize, iconSize);
                if (this.highestOnlineStatus == OnlineStatus.Offline && this.showIMWarning)
                {
                    if (this.warningImg == null)
                    {
                        this.warningImg = MultiResImageResources.Warning2.GetSuitableImageForSize(e.Graphics, new Size(iconSize, iconSize));
                        this.warningImg = this.warningImg.MakeTintedImage(ThemeManager.Instance.ActiveTheme.AccountWarning);
                        this.warningImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    }
                    e.Graphics.DrawImage(this.warningImg, statusRect);
                }
                else
                {
                    e.Graphics.DrawImage(OnlineStatusManager.GetOnlineStatusImageList(this.highestOnlineStatus).GetSuitableImageForSize(e.Graphics, new Size(iconSize, iconSize)), statusRect);
                }
                Rectangle bounds = e.Bounds;
                bounds.Y += iconSize;
                bounds.Height -= iconSize;
                e.Bounds = bounds;
            }

            base.OnDrawSidebarBoxMinimized(e);
        }

        /// <summary>
        /// Adds the same scaled 16 px to the contacts slot's height that OnDrawSidebarBoxMinimized
        /// later takes off, so the caption keeps its full space; the two values must stay equal.
        /// </summary>
        protected override void OnLayoutSidebarBoxMinimized(MinimizedSidebarBoxLayoutEventArgs e)
        {
            if (e.BoxInfo == this.sidebarBoxInfoChat)
            {
                Rectangle bounds = e.Bounds;
                bounds.Height += ScaleUtils.Scale(this, 16);
                e.Bounds = bounds;
            }
            base.OnLayoutSidebarBoxMinimized(e);
        }
    }
}
