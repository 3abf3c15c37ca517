/*
 * A fading pop-up notification window that keeps a list of notifications, shows one at a time and
 * paints its own header, body, icons and rounded border into a cached background bitmap. Show and
 * OnShown start a state machine (Hidden, Appearing, Visible, Disappearing) that a 25 ms timer
 * drives by changing Opacity each tick until the form is fully opaque or hidden; Hide and the
 * mouse handlers reverse or restart it. doLayout computes the header, content, image and button
 * rectangles that painting, hit testing and auto-height all read, so layout must run before they
 * are valid. Clicks are routed by those rectangles to the close button, the settings context menu
 * or the Title/Content/Image click events, and removals are queued through SafeBeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Notifications;
using RenriVel.Utils;

namespace RenriVel.UI.Forms.NotificationForms;

public abstract class FormGenericNotification : LayeredBaseForm
{
    /// <summary>
    /// Header height in unscaled units; every use passes it through ScaleUtils.Scale.
    /// </summary>
    private int headerHeight = 40;
    private string content = "";
    private string title = "";
    /// <summary>
    /// Last size seen by OnResize, so layout and the FormResize event run only when the size really
    /// changes.
    /// </summary>
    private Size oldSize = new Size();
    private bool autoHeight = true;
    /// <summary>
    /// Padding as set by the caller, in unscaled units; getScaledPadding turns it into pixels for
    /// the current scale.
    /// </summary>
    private Padding defaultPadding = Padding.Empty;
    protected List<Notification> notifications = new List<Notification>();
    protected readonly Size maxImageSize = new Size(32, 32);
    /// <summary>
    /// Durations in milliseconds: how long the pop-up stays fully visible, and how long the
    /// fade-out and fade-in take.
    /// </summary>
    protected int timeToStay = 6000, timeToHide = 500, timeToShow = 500;
    /// <summary>
    /// Index into notifications of the one on screen; -1 means none, and CurrentNotification then
    /// returns null.
    /// </summary>
    protected int currentNotificationIndex = -1;
    private const int SHADOW_SIZE = 9;
    private const int SHADOW_OFFSET = 0;
    private const int BUTTON_HIT_PADDING = 5;
    /// <summary>
    /// The Win32 ShowWindow command that shows a window without activating it.
    /// </summary>
    private const int SW_SHOWNOACTIVATE = 4;
    private bool handCursorOverText;
    private Common.UI.ImageList.ImageList imageList;
    private Image image, invertedImage, bigImage;
    protected bool reShowOnMouseOver = true;
    /// <summary>
    /// Set by setAutoHeight while it changes Height, so OnResize does not re-run layout and the
    /// background refresh halfway through.
    /// </summary>
    private bool suspendLayout;
    /// <summary>
    /// Set when the image or theme changes; the next OnPaintBackground rebuilds the background
    /// bitmap and clears it.
    /// </summary>
    private bool updateBitmapPending;
    /// <summary>
    /// While set, RemoveNotification ignores requests; they are dropped, not queued for later.
    /// </summary>
    private bool notificationRemoveSuppressed;
    protected bool autoHide = true;
    private Image closeImage, closeImageOver, settingsImage, settingsImageOver;
    private bool allowImageInvert;
    /// <summary>
    /// Click targets for the two header buttons, a few pixels larger than the drawn icons; doLayout
    /// splits them at the midpoint so they never overlap.
    /// </summary>
    private Rectangle closeHitRect, settingsHitRect;
    public FormGenericNotification()
    {
        // https://stackoverflow.com/questions/1564473/how-do-i-make-ownerdrawn-controls-render-crisp-at-non-native-dpi
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        // The pop-up paints its own header and border (updateBackgroundBitmap), not the borderless form's caption band.
        requestedHeaderHeight = 0;
        DrawBorder = false;
        InitializeComponent();

        ForeColor = Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).NotificationWindowForeground;
        if (!UIUtils.DesignMode)
        {
            // Settings are read only outside the designer, so the designer keeps the field
            // defaults of 6000 ms and auto-hide on.
            ShadowSize = SHADOW_SIZE;
            timeToStay = Program.Settings.NotificationsHideTimeout;
            autoHide = Program.Settings.NotificationsHideAfterTimeout;
        }
    }

    /// <summary>
    /// Raised by the matching On... methods below; subclasses can override those to react before or
    /// instead of handlers.
    /// </summary>
    public event EventHandler Hidden;
    public event EventHandler DisplayedNotificationChanged;
    public event EventHandler TitleClick;
    public event EventHandler ContentClick;
    public event EventHandler ImageClick;
    public event EventHandler<FormResizeEventArgs> FormResize;
    public event EventHandler NotificationCountChanged;
    public event EventHandler DontShowNotifications;
    protected virtual void OnHidden(EventArgs e)
    {
        if (Hidden != null) Hidden(this, e);
    }
    protected virtual void OnDisplayedNotificationChanged(EventArgs e)
    {
        if (DisplayedNotificationChanged != null) DisplayedNotificationChanged(this, e);
    }
    protected virtual void OnTitleClick(EventArgs e)
    {
        if (TitleClick != null) TitleClick(this, e);
    }
    protected virtual void OnContentClick(EventArgs e)
    {
        if (ContentClick != null) ContentClick(this, e);
    }
    protected virtual void OnImageClick(EventArgs e)
    {
        if (ImageClick != null) ImageClick(this, e);
    }
    protected virtual void OnFormResize(FormResizeEventArgs e)
    {
        if (FormResize != null) FormResize(this, e);
    }
    protected virtual void OnNotificationCountChanged(EventArgs e)
    {
        if (NotificationCountChanged != null) NotificationCountChanged(this, e);
    }
    protected virtual void OnDontShowNotifications(EventArgs e)
    {
        if (DontShowNotifications != null) DontShowNotifications(this, e);
    }

    /// <summary>
    /// State is changed only inside this class, by the show, hide, timer and close-button paths.
    /// </summary>
    public NotificationFormState State
    {
        get { return state; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int TimeToShow
    {
        get { return timeToShow; }
        set { timeToShow = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int TimeToHide
    {
        get { return timeToHide; }
        set { timeToHide = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int TimeToStay
    {
        get { return timeToStay; }
        set { timeToStay = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ReShowOnMouseOver
    {
        get { return reShowOnMouseOver; }
        set { reShowOnMouseOver = value; }
    }
    /// <summary>
    /// Returns null when the index is out of range, for example before the first notification
    /// arrives or after the last one is removed.
    /// </summary>
    public Notification CurrentNotification
    {
        get
        {
            if (currentNotificationIndex >= 0 && currentNotificationIndex < notifications.Count)
            {
                return notifications[currentNotificationIndex];
            }
            return null!;
        }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Title
    {
        get { return title; }
        // Setting the title also sets the window Text, so the caption and the painted header
        // always match.
        set { Text = title = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Content
    {
        get { return content; }
        set
        {
            // The height is re-measured only when the text actually changes, and setAutoHeight
            // only ever grows the form.
            if (content != value)
            {
                content = value;
                if (autoHeight)
                {
                    setAutoHeight();
                }
            }
        }
    }
    [DefaultValue(true)]
    public bool AutoHeight
    {
        get { return autoHeight; }
        set { autoHeight = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image Image
    { 
        get { return image; } 
        set 
        { 
            image = value;
            // Only flags a rebuild; the new image appears on the next background paint, and layout
            // uses it on the next doLayout.
            updateBitmapPending = true;
        }
    }
    [DefaultValue((string)null)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Common.UI.ImageList.ImageList ImageList
    {
        get
        {
            // Reading this property creates an empty list, which makes imageList non-null; from
            // then on doLayout reserves an icon slot and the title is shifted right even if the
            // list holds no images.
            return imageList ??= new Common.UI.ImageList.ImageList();
        }
        set { imageList = value; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image BigImage
    {
        get { return bigImage; }
        set
        {
            bigImage = value;
            updateBitmapPending = true;
        }
    }
    [DefaultValue(false)]
    public bool AllowImageInvert
    { 
        get 
        { 
            return allowImageInvert;
        }
        set
        {
            allowImageInvert = value;
        }
    }
    [Browsable(false)]
    protected int ImageHeight
    {
        // Room for the small header image: the scaled header height minus 8, so 32 pixels for a
        // 40-pixel header at a scale where Scale returns values unchanged.
        get { return ScaleUtils.Scale(this, headerHeight) - 8; }
    }
    public IEnumerable<Notification> Notifications
    {
        get { return notifications; }
    }
    public int NotificationsCount
    {
        get { return notifications.Count; }
    }
    [DefaultValue(false)]
    public bool HandCursorOverText
    {
        get { return handCursorOverText; }
        set { handCursorOverText = value; }
    }
    [DefaultValue(40)]
    public int HeaderHeight
    {
        get { return headerHeight; }
        set { headerHeight = value; }
    }
    /// <summary>
    /// Zero when the theme turns rounded corners off; otherwise 6 scaled pixels, and callers
    /// further limit its use to when the shadow is visible or in preview mode.
    /// </summary>
    public int CornerRadius
    {
        get 
        { 
            if (!Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).NotificationWindowUseRoundedCorners)
            {
                return 0;
            }
            return ScaleUtils.Scale(this, 6); 
        } 
    }
    [DefaultValue(false)]
    public bool PreviewMode
    {
        get;
        set;
    }

    protected virtual string NotificationDisplayName
    {
        get { return ""; }
    }

    public virtual Accounts.IAccount CurrentNotificationAccount
    {
        get { return null; }
    }

    protected virtual bool CanConfigureAccountNotificationSettings
    {
        get { return false; }
    }

    protected virtual bool SuppressFadeout
    {
        // True while the settings menu is open, which keeps the timer and OnMouseLeave from
        // starting a fade-out under the open menu.
        get { return contextMenuSettings.Visible; }
    }

    public override bool ShowTransparentBackground
    {
        get { return false; }
    }

    /// <summary>
    /// Makes WinForms show the pop-up without taking focus from the window the user is working in.
    /// </summary>
    protected override bool ShowWithoutActivation
    {
        get { return true; }
    }

    public virtual bool HideAfterAppDeactivated
    {
        get { return false; }
    }

    [Browsable(true)]
    [DefaultValue(typeof(Padding), "0, 0, 0, 0")]
    public new Padding Padding 
    { 
        get { return defaultPadding; }
        set 
        { 
            defaultPadding = value;
            // The base control receives the scaled pixels while the getter returns the unscaled
            // value, so reading Padding gives back what was set.
            base.Padding = getScaledPadding();
        }
    }

    public override Rectangle DisplayRectangle
    {
        get 
        {
            // Client rectangle with the scaled padding removed, giving the area child controls are
            // laid out in.
            Rectangle rect = ClientRectangle;
            Padding padding = getScaledPadding();
            return new Rectangle(
                rect.X + padding.Left, 
                rect.X + padding.Top, 
                rect.Width - padding.Horizontal, 
                rect.Height - padding.Vertical); 
        }
    }

    [DefaultValue(true)]
    public bool AutoHide
    {
        get { return autoHide; }
        set { autoHide = value; }
    }

    [DefaultValue(false)]
    public bool ReadOnly { get; set; }

    /// <summary>
    /// Timer tick length in milliseconds during fades; alphaIncrement is the opacity change applied
    /// on each tick.
    /// </summary>
    protected const int TIMER_INTERVAL = 25;
    protected float alphaIncrement;
    protected bool mouseOver, mouseOverClose, mouseOverSettings, mouseOverImage;
    private bool loaded;
    protected Font headerFont;
    protected System.Windows.Forms.Timer timer;
    protected NotificationFormState state;
    protected Rectangle closeRect, headerRect, imageRect, contentRect, settingsRect;
    private ContextMenuStripEx contextMenuSettings;
    private IContainer components;
    private bool disposed, disposing;

    /// <summary>
    /// Fonts and header icons depend on the form's scale, so they are built here rather than in the
    /// constructor; setting loaded lets OnResize start doing layout from now on.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        headerFont = ScaleUtils.ScaleFont(this,
            FontCache.CreateFont(FontManager.UIFont.FontFamily, 11));
        if (!UIUtils.DesignMode) 
        { 
            Font = ScaleUtils.ScaleFont(this,
                FontCache.CreateFont(FontManager.UIFont.FontFamily, 10));
        }
        recolorImages();
        loaded = true;
        updateRegion();
        // Unsubscribed in Dispose, so the singleton ThemeManager does not keep a reference to a
        // disposed form.
        Common.UI.Themes.ThemeManager.Instance.ThemeChanged += Instance_ThemeChanged;
    }

    private void Instance_ThemeChanged(object sender, EventArgs e)
    {
        // A theme change can alter colors and corner rounding, so the bitmap, the icon tints and
        // the window region are all rebuilt.
        updateBitmapPending = true;
        recolorImages();
        updateRegion();
    }

    protected override void setTheme(Common.UI.Themes.IColorTheme theme)
    {
        // The form background shows the border color wherever the painted bitmap does not cover
        // it.
        BackColor = CommonPaintUtils.EnsureOpaqueOnWindows(theme.NotificationWindowBorder);
        ForeColor = theme.NotificationWindowForeground;

        setThemeForChildControl(this, theme);
    }

    protected override void setThemeForControl(Control control, Common.UI.Themes.IColorTheme theme)
    {
        base.setThemeForControl(control, theme);

        // Overlay-style tool strip buttons get the form background for both states, and plain
        // panels get the notification body color so they blend into the painted background.
        if (control is Common.UI.Controls.ControlToolStrip.ControlToolStripButton button &&
            button.ColorStyle == Common.UI.Controls.ControlToolStrip.Colors.ColorStyle.Overlay)
        {
            button.BackColor = button.HoverBackColor = CommonPaintUtils.EnsureOpaqueOnWindows(theme.FormBackground);
            button.HoverForeColor = ForeColor;
        }
        else if (control is Panel)
        {
            control.BackColor = CommonPaintUtils.EnsureOpaqueOnWindows(theme.NotificationWindowBackgroundEnd);
        }
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams createParams = base.CreateParams;
            // Tool windows are left out of the taskbar and the Alt+Tab list.
            createParams.ExStyle |= 0x80; // Turn on WS_EX_TOOLWINDOW
            return createParams;
        }
    }

    /// <summary>
    /// Creates the timer and the settings menu, wires their handlers, and starts the form at 0.05
    /// opacity, the same value the fade-in starts from.
    /// </summary>
    [MemberNotNull(nameof(components), nameof(timer), nameof(contextMenuSettings))]
    private void InitializeComponent()
    {
        components = new Container();
        var resources = new ComponentResourceManager(typeof(FormGenericNotification));
        timer = new System.Windows.Forms.Timer(components);
        contextMenuSettings = new ContextMenuStripEx(components);
        SuspendLayout();
        // 
        // timer
        // 
        timer.Tick += timer_OnTimer;
        // 
        // contextMenuSettings
        // 
        contextMenuSettings.Name = "contextMenuSettings";
        resources.ApplyResources(contextMenuSettings, "contextMenuSettings");
        contextMenuSettings.Closed += contextMenuSettings_Closed;
        // 
        // FormGenericNotification
        // 
        resources.ApplyResources(this, "$this");
        ControlBox = false;
        FormBorderStyle = FormBorderStyle.None;
        Name = "FormGenericNotification";
        Opacity = 0.05;
        ShowInTaskbar = false;
        ResumeLayout(false);
    }

    protected override void Dispose(bool shouldDisposeManagedObjects)
    {
        // The disposed flag makes repeated calls return at once, while the disposing flag makes
        // OnPaint and OnPaintBackground skip drawing during teardown; any exception is swallowed.
        if (disposed) return;
        Common.UI.Themes.ThemeManager.Instance.ThemeChanged -= Instance_ThemeChanged;
        try
        {
            disposing = true;
            if (shouldDisposeManagedObjects)
            {
                // Only objects this class creates are disposed here (icons, the inverted image and
                // the background bitmap); the image and bigImage set from outside are left alone.
                components.Dispose();
                closeImage?.Dispose();
                closeImageOver?.Dispose();
                settingsImage?.Dispose();
                settingsImageOver?.Dispose();
                backgroundBitmap?.Dispose();
                invertedImage?.Dispose();
                headerFont = null;
                backgroundBitmap = null;
                closeImage = closeImageOver = settingsImage = settingsImageOver = invertedImage = null;
            }
            disposed = true;
            base.Dispose(shouldDisposeManagedObjects);
        }
        catch { }
        finally { disposing = false; }
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        try
        {
            base.OnHandleCreated(e);
            // The rounded window region needs a handle, so it is applied as soon as one exists;
            // Win32 errors during creation are ignored.
            updateRegion();
        }
        catch (Win32Exception)
        { }
    }

    public new void Show()
    {
        Show(null);
    }

    public new void Show(IWin32Window owner)
    {
        // The layered companion window is made topmost first, without activation, so it is already
        // in place when this form appears.
        if (layeredWindow is not null && !layeredWindow.IsDisposed)
        {
            WinApi.Win32.ShowWindow(layeredWindow.Handle, SW_SHOWNOACTIVATE);
            WinApi.Win32.SetWindowPos(layeredWindow.Handle, WinApi.Win32.HWND_TOPMOST,
                layeredWindow.Left, layeredWindow.Top, layeredWindow.Width, layeredWindow.Height, WinApi.Win32.SWP_NOACTIVATE);
        }
        // On Windows the form is shown and made topmost through Win32 calls with no-activate
        // flags, so the pop-up never takes focus; other platforms fall back to Form.Show.
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            WinApi.Win32.ShowWindow(Handle, SW_SHOWNOACTIVATE);
            WinApi.Win32.SetWindowPos(Handle, WinApi.Win32.HWND_TOPMOST,
                Left, Top, Width, Height, WinApi.Win32.SWP_NOACTIVATE);
        }
        else
        {
            base.Show(owner);
        }
        // Called directly so the fade logic runs on every Show call, not only on the form's first
        // display, when WinForms raises Shown.
        OnShown(EventArgs.Empty);
    }

    protected override void OnShown(EventArgs e)
    {
        // Puts the layered window directly behind this form in the Z-order, since SetWindowPos
        // inserts it after the window handle given.
        if (layeredWindow is not null && !layeredWindow.IsDisposed && Visible)
        {
            WinApi.Win32.ShowWindow(layeredWindow.Handle, SW_SHOWNOACTIVATE);
            WinApi.Win32.SetWindowPos(layeredWindow.Handle, this.Handle,
                layeredWindow.Left, layeredWindow.Top, layeredWindow.Width, layeredWindow.Height, WinApi.Win32.SWP_NOACTIVATE);
        }
        base.OnShown(e);
        // Shown event is called many times on design mode
        // some exceptions are thrown during form designing
        // using Server Explorer. It crashses out Server Explorer
        // if during execution of these lines user activates DAO
        // designer window. With this check is prevented.
        if (!UIUtils.DesignMode)
        {
            if (!ShowWithoutFading)
            {
                // The timer is stopped first so each case below starts it again with its own
                // interval, or leaves it stopped.
                timer.Stop();
                try
                {
                    switch (state)
                    {
                        // From hidden, the fade starts at 0.05 opacity; with the default 500 ms,
                        // alphaIncrement is 25/500 = 0.05 per 25 ms tick, so about 20 ticks reach
                        // full opacity.
                        case NotificationFormState.Hidden:
                            state = NotificationFormState.Appearing;
                            alphaIncrement = 25 / (float)timeToShow;
                            timer.Interval = TIMER_INTERVAL;
                            Opacity = 0.05;
                            updateLayeredBackground(false);
                            timer.Start();
                            break;

                        // A fade-out in progress is reversed from its current opacity instead of
                        // restarting from 0.05.
                        case NotificationFormState.Disappearing:
                            state = NotificationFormState.Appearing;
                            alphaIncrement = 25 / (float)timeToShow;
                            timer.Interval = TIMER_INTERVAL;
                            timer.Start();
                            break;

                        // A pop-up already showing or fading in jumps to full opacity and restarts
                        // the stay countdown, so each new Show gives the full timeToStay again;
                        // with autoHide off the timer stays stopped.
                        case NotificationFormState.Appearing:
                        case NotificationFormState.Visible:
                            state = NotificationFormState.Visible;
                            alphaIncrement = 0f;
                            timer.Interval = timeToStay;
                            Opacity = 1;
                            updateLayeredBackground(false);
                            if (autoHide)
                            {
                                timer.Start();
                            }
                            break;
                    }
                }
                catch (Win32Exception)
                { }
            }
            else
            {
                state = NotificationFormState.Visible;
                updateLayeredBackground(false);
            }
            // Re-measures the content in case it changed while the form was hidden.
            if (autoHeight) setAutoHeight();
            if (layeredWindow is not null)
            {
                // Removing before adding keeps exactly one handler attached however many times the
                // form is shown.
                layeredWindow.Click -= layeredWindow_Click;
                layeredWindow.Click += layeredWindow_Click;
            }
            PerformLayout();
            Invalidate();
        }
    }

    public new void Hide()
    {
        // With fading, Hide only starts or redirects the fade and the timer finishes it; without
        // fading, the form is hidden at once.
        if (!ShowWithoutFading)
        {
            switch (state)
            {
                case NotificationFormState.Hidden:
                case NotificationFormState.Disappearing:
                    // ok, hided already...
                    break;

                case NotificationFormState.Visible:
                    state = NotificationFormState.Disappearing;
                    // The opposite of the fade-in: 25/500 gives -0.05 per tick, so a fully visible
                    // pop-up fades out in about 20 ticks.
                    alphaIncrement = -25 / (float)timeToHide;
                    timer.Interval = TIMER_INTERVAL;
                    timer.Start();
                    break;

                // The timer is already ticking at TIMER_INTERVAL for the fade-in, so only the
                // direction is flipped, and the fade-out continues from the current opacity.
                case NotificationFormState.Appearing:
                    state = NotificationFormState.Disappearing;
                    alphaIncrement = -25 / (float)timeToHide;
                    timer.Interval = TIMER_INTERVAL;
                    break;
            }
        }
        else if (state != NotificationFormState.Hidden)
        {
            setFormHidden();
        }
    }

    public void SuppressNotificationRemove()
    {
        notificationRemoveSuppressed = true;
    }

    public void ResumeNotificationRemove()
    {
        notificationRemoveSuppressed = false;
    }

    /// <summary>
    /// Only a pop-up that is showing or fading out is shown again; a hidden or fading-in form is
    /// left as it is, so ShowNotification alone does not display a hidden pop-up.
    /// </summary>
    public void Reshow()
    {
        if (state == NotificationFormState.Disappearing ||
            state == NotificationFormState.Visible)
        {
            Show();
        }
    }

    public virtual void ShowNotification(Notification notification)
    {
        // A grouped notification adds each of its items separately, and the last item added
        // becomes the displayed one.
        var notificationsToAdd = notification is GroupedNotification groupedNotification ?
            groupedNotification.Items :
            new[] { notification };

        notifications.AddRange(notificationsToAdd);
        OnNotificationCountChanged(EventArgs.Empty);
        currentNotificationIndex = notifications.Count - 1;
        OnDisplayedNotificationChanged(EventArgs.Empty);
        // Restarts the stay countdown when the pop-up is already up, so a newly arrived
        // notification is shown for the full time.
        Reshow();
        PerformLayout();
        Invalidate();
    }

    protected void removeCurrentNotification()
    {
        var notification = CurrentNotification;
        if (notification != null)
        {
            notifications.Remove(notification);
            OnNotificationCountChanged(EventArgs.Empty);
        }
        // Steps back when the removed item was the last one. With 3 items and index 2, removal
        // leaves 2 items, so the index becomes 1; removing index 0 of 3 keeps index 0, which now
        // shows the former second item.
        if (currentNotificationIndex == notifications.Count)
        {
            currentNotificationIndex--;
        }
        // The last removal leaves the index at -1 and fades the pop-up out.
        if (notifications.Count == 0)
        {
            Hide();
        }
        else
        {
            OnDisplayedNotificationChanged(EventArgs.Empty);
            Invalidate();
        }
    }

    private void timer_OnTimer(object obj, EventArgs ea)
    {
        // A form already made invisible ignores stray ticks.
        if (!Visible) return;

        try
        {
            // Full opacity has been reached: a fade-in turns into the visible state, and a visible
            // pop-up whose stay time has run out starts to fade out.
            if (Opacity + alphaIncrement >= 1)
            {
                if (IsHandleCreated)
                {
                    Opacity = 1;
                    updateLayeredBackground(false);
                }
                if (state == NotificationFormState.Appearing)
                {
                    state = NotificationFormState.Visible;
                    if (autoHide)
                    {
                        // The same timer now waits timeToStay milliseconds; the next tick arrives
                        // here again with Opacity 1 and alphaIncrement 0, which leads into the
                        // Hide branch below.
                        timer.Interval = timeToStay;
                    }
                    else
                    {
                        timer.Stop();
                    }
                }
                else if (state == NotificationFormState.Visible &&
                    (!mouseOver || !reShowOnMouseOver) &&
                    !SuppressFadeout)
                {
                    Hide();
                }
            }
            else if (Opacity + alphaIncrement <= 0 &&
                state == NotificationFormState.Disappearing)
            {
                timer.Stop();
                setFormHidden();
            }
            else if (IsHandleCreated)
            {
                // A fade step in either direction; the layered background is redrawn so it follows
                // the new opacity.
                Opacity += alphaIncrement;
                updateLayeredBackground(false);
                Invalidate();
            }
        }
        catch (Win32Exception)
        {
            // A Win32 error while changing opacity is logged and the next tick tries again.
            Trace.WriteLine("Opacity problem: " +
                Opacity.ToString() + " transparency key: " +
                TransparencyKey.ToString());
        }
    }

    /// <summary>
    /// Hides both windows before raising Hidden, so handlers see a form that is already invisible.
    /// </summary>
    private void setFormHidden()
    {
        state = NotificationFormState.Hidden;
        Visible = false;
        if (layeredWindow != null)
        {
            layeredWindow.Visible = false;
        }
        OnHidden(EventArgs.Empty);
    }

    protected void showPreviousNotification()
    {
        // Moves back with wrap-around: going before index 0 jumps to the last notification.
        currentNotificationIndex--;
        if (currentNotificationIndex < 0)
        {
            currentNotificationIndex = notifications.Count - 1;
        }
        OnDisplayedNotificationChanged(EventArgs.Empty);
        Invalidate();
    }

    protected void showNextNotification()
    {
        // Moves forward with wrap-around: going past the last notification returns to index 0.
        currentNotificationIndex++;
        if (currentNotificationIndex > notifications.Count - 1)
        {
            currentNotificationIndex = 0;
        }
        OnDisplayedNotificationChanged(EventArgs.Empty);
        Invalidate();
    }

    protected virtual void OnPaintTitle(PaintEventArgs e)
    {
        // Padding here is the unscaled value the property returns, not the scaled pixels used by
        // layout.
        Rectangle r = headerRect;
        r.X += Padding.Left;
        // While the pointer is over the form the settings and close icons are drawn, so the title
        // is cut off before the settings button instead of running under it.
        if (mouseOver)
        {
            r.Width = settingsRect.Left - Padding.Horizontal;
        }
        else
        {
            r.Width -= Padding.Horizontal;
        }

        // When any image source is set, the title starts after the image rectangle plus an 8-pixel
        // scaled gap.
        if (image != null || bigImage != null || imageList != null)
        {
            int gap = ScaleUtils.Scale(this, 8);
            r.X += imageRect.Width + gap;
            r.Width -= imageRect.Width + gap;
        }

        // Long titles are cut with an ellipsis, and NoPrefix keeps an ampersand from being turned
        // into an underlined mnemonic.
        TextRendererEx.DrawText(e.Graphics, title, headerFont,
            r, Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).NotificationWindowHeaderForeground,
            TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    }

    protected virtual void OnPaintContent(PaintEventArgs e)
    {
        // Content wraps at word boundaries inside contentRect and ends with an ellipsis if it
        // still does not fit.
        TextRendererEx.DrawText(e.Graphics, content, Font, contentRect, ForeColor,
            TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        if (disposed || disposing) return;

        // The header buttons are drawn only while the pointer is over the form.
        if (mouseOver)
        {
            if (backgroundBitmap != null)
            {
                // Copies the matching part of the background bitmap under the button first,
                // shifted by SHADOW_SIZE into the bitmap's coordinates, so the previous icon state
                // is wiped before the new icon is drawn.
                e.Graphics.DrawImage(backgroundBitmap, closeRect,
                    new Rectangle(new Point(closeRect.X + SHADOW_SIZE,
                        closeRect.Y + SHADOW_SIZE), closeRect.Size), GraphicsUnit.Pixel);
            }
            var i = mouseOverClose ? closeImageOver : closeImage;
            e.Graphics.DrawImage(i, closeRect);

            if (backgroundBitmap != null)
            {
                e.Graphics.DrawImage(backgroundBitmap, settingsRect,
                    new Rectangle(new Point(settingsRect.X + SHADOW_SIZE,
                        settingsRect.Y + SHADOW_SIZE), settingsRect.Size), GraphicsUnit.Pixel);
            }
            i = mouseOverSettings ? settingsImageOver : settingsImage;
            e.Graphics.DrawImage(i, settingsRect);
        }
        base.OnPaint(e);
    }


    protected override void OnPaintBackground(PaintEventArgs e)
    {
        if (disposed || disposing) return;

        base.OnPaintBackground(e);
        if (disposed) return;
        if (UIUtils.DesignMode) return;

        // The bitmap is rebuilt lazily here, at paint time, after a theme or image change.
        if (updateBitmapPending)
        {
            updateBackgroundBitmap();
        }

        if (backgroundBitmap != null)
        {
            // The clip uses the same rounded shape as the window region, so corners outside it
            // stay unpainted.
            using (var borderPath = ExtendedGraphics.GetRoundedRect(ClientRectangle, 
                ShadowVisible || PreviewMode ? CornerRadius : 0))
            {
                e.Graphics.SetClip(borderPath);

                if (ShadowVisible)
                {
                    // With the shadow on, the bitmap carries a 9-pixel margin (SHADOW_SIZE) on
                    // every side; drawing it at -9,-9 lines its form area up with the client area.
                    e.Graphics.DrawImage(backgroundBitmap, -9, -9);
                }
                else
                {
                    e.Graphics.DrawImage(backgroundBitmap, 0, 0);
                }
                e.Graphics.ResetClip();
                // Text is drawn over the bitmap on every paint, so changing the title or content
                // does not need a bitmap rebuild.
                OnPaintTitle(e);
                OnPaintContent(e);
            }
        }
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        // Moving the pointer onto a pop-up that is fading out brings it back, but only while it
        // still holds notifications.
        if (reShowOnMouseOver && notifications.Count > 0 &&
            state == NotificationFormState.Disappearing)
        {
            Show();
        }
        mouseOver = true;
        // Layout and a repaint show the header buttons and shorten the title area.
        PerformLayout();
        Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        Cursor = Cursors.Default;

        // MouseLeave also fires when the pointer moves onto a child control and when the settings
        // menu closes, so the stay countdown restarts only when the pointer is really outside the
        // form.
        var p = PointToClient(Cursor.Position);
        if (!ClientRectangle.Contains(p))
        {
            if (state == NotificationFormState.Visible && !SuppressFadeout)
            {
                timer.Stop();
                alphaIncrement = 0;
                timer.Interval = timeToStay;
                if (autoHide)
                {
                    timer.Start();
                }
            }
            mouseOver = false;
        }

        PerformLayout();
        Invalidate();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // A user close or an unspecified close is cancelled unless the pop-up is already hidden,
        // which is why the close button sets the state to Hidden before calling Close.
        if (CloseReason == CloseReason.UserClosing || CloseReason == CloseReason.None)
        {
            e.Cancel = state != NotificationFormState.Hidden;
        }
        base.OnFormClosing(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        // Checks the close button first and the settings button only if the close hover state did
        // not change, so one mouse move causes at most one repaint.
        var mouseIsOverClose = closeHitRect.Contains(e.Location);
        if (mouseIsOverClose != mouseOverClose)
        {
            mouseOverClose = mouseIsOverClose;
            Invalidate();
        }
        else
        {
            var mouseIsOverSttings = settingsHitRect.Contains(e.Location);
            if (mouseIsOverSttings != mouseOverSettings)
            {
                mouseOverSettings = mouseIsOverSttings;
                Invalidate();
            }
        }
        
        // The hand cursor appears only over the content area, and only when HandCursorOverText is
        // on.
        Cursor = handCursorOverText &&
            contentRect.Contains(e.Location) ?
            CommonUIUtils.HandCursor : Cursors.Default;
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (oldSize != Size)
        {
            // Before OnLoad, or while setAutoHeight is resizing, the size is recorded but layout
            // and the background refresh are skipped.
            if (loaded && !suspendLayout)
            {
                doLayout();
                updateLayeredBackground(true);
            }
            OnFormResize(new FormResizeEventArgs(oldSize, Size));
            oldSize = Size;
        }
        // The rounded region follows every resize, even when the size compares equal to the last
        // one.
        updateRegion();
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        e = e.CompatibleEvent();
        if (!ReadOnly)
        {
            // A left click anywhere, or any button on the settings icon, goes through hit testing;
            // a middle or right click elsewhere dismisses the pop-up; ReadOnly pop-ups ignore
            // clicks entirely.
            if (e.Button == MouseButtons.Left || settingsHitRect.Contains(e.Location))
            {
                performMouseClick(e.Location);
            }
            else if ((e.Button == MouseButtons.Middle) ||
                (e.Button == MouseButtons.Right))
            {
                Hide();
            }
        }
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);

        doLayout();
    }

    /// <summary>
    /// Computes every rectangle used for painting and hit testing from the current size, header
    /// height and scaled padding.
    /// </summary>
    private void doLayout()
    {
        int scaledHeaderHeight = ScaleUtils.Scale(this, headerHeight);
        headerRect = new Rectangle(0, 0, Width, scaledHeaderHeight);

        Padding padding = getScaledPadding();
        // The content area starts 5 pixels below the header and is 10 pixels shorter than the
        // space below the header.
        contentRect = new Rectangle(padding.Left, scaledHeaderHeight + 5, 
            Width - padding.Horizontal, Height - scaledHeaderHeight - 10);

        int closeButtonSize = ScaleUtils.Scale(this, 16);
        // Close button at the right edge of the header, 2 pixels inside the right padding and
        // centered vertically. For a 300-pixel width, 40-pixel header, no padding and unchanged
        // scale: X = 300 - 16 - 2 = 282, Y = (40 - 16) / 2 = 12.
        closeRect = new Rectangle(
            Width - padding.Right - closeButtonSize - 2,
            (scaledHeaderHeight - closeButtonSize) / 2,
            closeButtonSize, closeButtonSize);

        settingsRect = closeRect;
        // The settings button sits left of the close button with a half-button gap; in the example
        // it starts at 282 - (16 + 8) = 258.
        settingsRect.X -= settingsRect.Width + (closeButtonSize / 2);

        int pad = ScaleUtils.Scale(this, BUTTON_HIT_PADDING);

        closeHitRect = closeRect;
        closeHitRect.Inflate(pad, pad);
        settingsHitRect = settingsRect;
        settingsHitRect.Inflate(pad, pad);
        // The enlarged hit areas would overlap, so they are split at the midpoint of the gap. In
        // the example halfSpace = (274 + 282) / 2 = 278, settings hit 253..279 is cut to end at
        // 278, and the close hit area starts at 278.
        int halfSpace = (settingsRect.Right + closeRect.Left) / 2;
        if (settingsHitRect.Right > halfSpace)
        {
            settingsHitRect.Width = halfSpace - settingsHitRect.Left;
            closeHitRect.X = halfSpace;
            closeHitRect.Width = closeHitRect.Right - halfSpace;
        }

        // Image precedence is bigImage, then image, then imageList; the same order is used when
        // painting.
        if (bigImage != null)
        {
            Size imageSize = CommonPaintUtils.GetScaledImageSize(
                bigImage.Size, new Size(2 * scaledHeaderHeight, scaledHeaderHeight - 2), true);
            imageRect = new Rectangle(1, 1, imageSize.Width, imageSize.Height);
        }
        else if (image != null)
        {
            // A small image is fitted into a box two headers wide and ImageHeight tall, then
            // centered vertically in the header after the left padding.
            Size imageSize = CommonPaintUtils.GetScaledImageSize(image.Size,
                new Size(2 * scaledHeaderHeight, ImageHeight), true);
            imageRect = new Rectangle(padding.Left, (scaledHeaderHeight - imageSize.Height) / 2,
                imageSize.Width, imageSize.Height);
        }
        else if (imageList != null)
        {
            // Images from the list get a square the size of the close button, centered in the
            // header.
            imageRect = new Rectangle(padding.Left, (scaledHeaderHeight - closeButtonSize) / 2,
                closeButtonSize, closeButtonSize);
        }
    }

    private void setAutoHeight()
    {
        // Measures the content at the current content width with unlimited height to find how tall
        // it needs to be.
        var s = TextRenderer.MeasureText(Content, Font,
            new Size(contentRect.Width, int.MaxValue),
            TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        int heightDiff = s.Height - contentRect.Height;
        // The form only grows, never shrinks. If the text needs 60 pixels and contentRect is 45,
        // heightDiff is 15 plus 3 = 18; Height grows by 18 and Top moves up by 18, so the bottom
        // edge stays put and the pop-up grows upward.
        if (heightDiff > 0)
        {
            heightDiff += 3;
            suspendLayout = true;
            contentRect.Height += heightDiff;
            Height += heightDiff;
            Top -= heightDiff;
            suspendLayout = false;
            updateLayeredBackground(true);
            Invalidate();
        }
    }

    private Padding getScaledPadding()
    {
        // The scale factor is looked up once and applied to all four sides.
        var scaleFactor = ScaleUtils.GetScaleFactor(this);
        return new Padding(
            ScaleUtils.Scale(scaleFactor, defaultPadding.Left),
            ScaleUtils.Scale(scaleFactor, defaultPadding.Top),
            ScaleUtils.Scale(scaleFactor, defaultPadding.Right),
            ScaleUtils.Scale(scaleFactor, defaultPadding.Bottom));
    }

    private void recolorImages()
    {
        // Previous icons are disposed before new ones are made, since this runs again on every
        // theme change.
        this.closeImage?.Dispose();
        closeImageOver?.Dispose();
        this.settingsImage?.Dispose();
        settingsImageOver?.Dispose();

        var iconSize = ScaleUtils.Scale(this, new Size(16, 16));

        // These locals share names with the fields, which is why the fields are written with this.
        // below.
        var settingsImage = MultiResImageResources.Customize
            .GetSuitableImageForSize(iconSize, fastResize: false);
        var closeImage = ImageResources.CrossGray
            .GetSuitableImageForSize(iconSize, fastResize: false);
        var theme = Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this);
        // The close icon has the gray 181,181,181 passed as the source color and the theme's
        // normal or hover icon color as the target; the settings icon is tinted with the same two
        // colors.
        this.closeImage = CommonPaintUtils.RecolorImage(closeImage,
            Color.FromArgb(181, 181, 181),
            theme.NotificationWindowHeaderIconColor);
        closeImageOver = CommonPaintUtils.RecolorImage(closeImage,
            Color.FromArgb(181, 181, 181),
            theme.NotificationWindowHeaderIconOverColor);

        this.settingsImage = CommonPaintUtils.MakeTintedImage(settingsImage,
            theme.NotificationWindowHeaderIconColor);
        settingsImageOver = CommonPaintUtils.MakeTintedImage(settingsImage,
            theme.NotificationWindowHeaderIconOverColor);
    }

    protected override void updateBackgroundBitmap()
    {
        if (backgroundBitmap is not null)
        {
            backgroundBitmap.Dispose();
            backgroundBitmap = null;
        }

        var scaledHeaderHeight = ScaleUtils.Scale(this, headerHeight);
        // Without layout yet, or when the form is shorter than the header, no bitmap is made and
        // updateBitmapPending stays set, so the next paint tries again.
        if (headerRect.IsEmpty || Width == 0 || Height < scaledHeaderHeight) return;

        updateBitmapPending = false;

        Size formSize;
        if (ShadowVisible)
        {
            // With the shadow on, the bitmap is larger by SHADOW_SIZE on every side: a 300 by 120
            // form gets a 318 by 138 bitmap with the form area at 9,9.
            formSize = new Size(Width + (SHADOW_SIZE * 2), Height + (SHADOW_SIZE * 2));
            backgroundBitmap = CommonPaintUtils.CreateShadowBitmap(formSize,
                new Rectangle(SHADOW_SIZE, SHADOW_SIZE, Width, Height), SHADOW_SIZE,
                CornerRadius, 
                Common.UI.Controls.RoundedCornerSides.Left | Common.UI.Controls.RoundedCornerSides.Top |
                Common.UI.Controls.RoundedCornerSides.Bottom | Common.UI.Controls.RoundedCornerSides.Right, 34);
        }
        else
        {
            formSize = Size;
            backgroundBitmap = new Bitmap(formSize.Width, formSize.Height);
        }

        var theme = Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this);
        using (var g = Graphics.FromImage(backgroundBitmap))
        {
            if (ShadowVisible)
            {
                // Shifts drawing by the shadow margin so the code below can use form coordinates
                // in both cases.
                g.TranslateTransform(SHADOW_SIZE, SHADOW_SIZE);
            }
            var smode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Corners are rounded only when the shadow is visible or in preview mode; otherwise
            // the form is drawn with square corners.
            int cornerRadius = ShadowVisible || PreviewMode ? CornerRadius: 0;

            using (var headerBrush = new LinearGradientBrush(headerRect,
                theme.NotificationWindowHeaderStart,
                theme.NotificationWindowHeaderEnd, LinearGradientMode.Vertical))
            {
                // The header gradient is filled with only its top corners rounded.
                g.FillRoundRectangle(headerBrush, 0, 0,
                    headerRect.Width - 1,
                    headerRect.Height,
                    cornerRadius,
                    true, false);
            }

            // The body rectangle covers everything below the header, for the full form width.
            var contentRect = new Rectangle(0, 
                scaledHeaderHeight, 
                Width, 
                Height - scaledHeaderHeight);
            // A solid brush is used when both body colors are equal; otherwise a gradient at the
            // theme's angle. Both fills start one pixel up so they overlap the header's last row,
            // and only the bottom corners are rounded.
            if (theme.NotificationWindowBackgroundStart == theme.NotificationWindowBackgroundEnd)
            {
                using (var background = new SolidBrush(theme.NotificationWindowBackgroundStart))
                {
                    // There should be 2 pixels left unfilled in order to avoid glitches on edges.
                    g.FillRoundRectangle(background, 0, scaledHeaderHeight - 1,
                        contentRect.Width - 1,
                        contentRect.Height,
                        cornerRadius,
                        false, true);
                }
            }
            else
            {
                using (var background = new LinearGradientBrush(contentRect,
                    theme.NotificationWindowBackgroundStart,
                    theme.NotificationWindowBackgroundEnd,
                    theme.NotificationWindowBackgroundGradientAngle))
                {
                    // There should be 2 pixels left unfilled in order to avoid glitches on edges.
                    g.FillRoundRectangle(background, 0, scaledHeaderHeight - 1,
                        contentRect.Width - 1,
                        contentRect.Height,
                        cornerRadius,
                        false, true);
                }
            }

            if (bigImage != null)
            {
                // The big image is clipped to a rectangle one pixel larger than its slot, with
                // only the top-left corner rounded, at half of the radius less 2.
                using (var path = ExtendedGraphics.GetRoundedRect(new Rectangle(imageRect.X - 1, imageRect.Y - 1, imageRect.Width + 1, imageRect.Height + 1), 
                    (cornerRadius - 2) / 2, true, false, false, false))
                {
                    g.SetClip(path);
                    g.DrawImage(bigImage, imageRect);
                    g.ResetClip();
                }
            }
            else if (image != null || imageList != null)
            {
                // Images are inverted only when allowed and both header gradient colors are dark.
                bool invert = AllowImageInvert &&
                    theme.NotificationWindowHeaderStart.IsDarkColor() &&
                    theme.NotificationWindowHeaderEnd.IsDarkColor();

                var actualImage = image;
                if (actualImage is null)
                {
                    var iconSize = ScaleUtils.Scale(this, new Size(16, 16));
                    actualImage = imageList?.GetSuitableImageForSize(iconSize, fastResize: false);
                }

                if (invert)
                {
                    // The inverted image is made once and reused on later rebuilds; Dispose frees
                    // it.
                    invertedImage ??= CommonPaintUtils.MakeInvertedImage(actualImage);
                    actualImage = invertedImage;
                }
                if (actualImage != null)
                {
                    // The image list can yield nothing, in which case no icon is drawn.
                    g.DrawImage(actualImage, imageRect);
                }
            }

            // Main rectangle border.
            using (var p = new Pen(theme.NotificationWindowBorder))
            {
                // Borders are drawn last so they sit on top of the fills and the image.
                g.DrawRoundRectangle(p, 0, 0, Width - 1, Height - 1, cornerRadius, true, true);
            }

            // Header rectangle border.
            using (var p = new Pen(theme.NotificationWindowHeaderBorder))
            {
                g.DrawRoundRectangle(p, 0, 0, contentRect.Width - 1, scaledHeaderHeight - 1, cornerRadius, true, false);
            }

            g.SmoothingMode = smode;
        }
    }

    private void updateRegion()
    {
        if (UIUtils.DesignMode) return;

        // The previous region is disposed before a new one replaces it.
        Region?.Dispose();

        // Uses the same corner rule as the bitmap, so the window shape matches the painted border.
        int cornerRadius = ShadowVisible || PreviewMode ? CornerRadius : 0;
        using (var borderPath = ExtendedGraphics.GetRoundedRectForRegion(ClientRectangle, cornerRadius, true, true, true, true))
        {
            Region = new Region(borderPath);
        }
    }

    protected override void performMouseClick(Point location)
    {
        // Hit tests run from the most specific area to the broadest: the image lies inside the
        // header, so it wins over the title, and the buttons win over both.
        if (closeHitRect.Contains(location))
        {
            // Setting Hidden first lets OnFormClosing allow the close instead of cancelling it.
            state = NotificationFormState.Hidden;
            OnHidden(EventArgs.Empty);
            Close();
            return;
        }
        else if (settingsHitRect.Contains(location))
        {
            // Explicit activation of notification window is required here.
            Activate();

            // The menu's Tag holds the account of the notification it was opened for, so its
            // handlers can read it from there.
            contextMenuSettings.Tag = CurrentNotificationAccount;
            prepareContextMenu();
            // Anchored at the settings button's top-right corner and opening upward and to the
            // left, so it stays over the pop-up.
            contextMenuSettings.Show(this, new Point(settingsRect.Right, settingsRect.Top), ToolStripDropDownDirection.AboveLeft);
        }
        else if (imageRect.Contains(location))
        {
            OnImageClick(EventArgs.Empty);
        }
        else if (headerRect.Contains(location))
        {
            OnTitleClick(EventArgs.Empty);
        }
        else if (contentRect.Contains(location))
        {
            OnContentClick(EventArgs.Empty);
        }
    }

    private void layeredWindow_Click(object sender, EventArgs e)
    {
        if (!IsDisposed)
        {
            // A click on the layered companion window re-asserts this form as topmost without
            // activating it, then runs the same hit testing using the cursor position in this
            // form's coordinates.
            WinApi.Win32.SetWindowPos(Handle, WinApi.Win32.HWND_TOPMOST, Left, Top, Width, Height, WinApi.Win32.SWP_NOACTIVATE);

            var postion = MousePosition;
            var mouseClientPosition = this.PointToClient(postion);
            performMouseClick(mouseClientPosition);
        }
    }

    private void prepareContextMenu()
    {
        // The menu is rebuilt on every opening so it reflects the notification and account shown
        // at that moment.
        this.contextMenuSettings.Items.Clear();

        var itemHideFor = new ToolStripMenuItem(string.Format(Resources.UI.Forms.DontShowPopupFor, NotificationDisplayName));
        var itemCustomize = new ToolStripMenuItem(Resources.UI.Forms.CustomizeNotifications);

        itemHideFor.Click += new EventHandler(menu_DontShow_Click);
        itemCustomize.Click += new EventHandler(menu_CustomizeNotifications_Click);

        var notificationHandler = RenriVel.UI.Notifications.Notifier.Instance.GetHandler(CurrentNotification);
        // The "don't show" item and its separator are left out when the notification's handler
        // forces pop-ups; with no handler they are included.
        if (notificationHandler is null || !notificationHandler.IsForcedPopup)
        {
            this.contextMenuSettings.Items.Add(itemHideFor);
            this.contextMenuSettings.Items.Add(new ToolStripSeparator());
        }
        this.contextMenuSettings.Items.Add(itemCustomize);

        RenriVel.Accounts.IAccount account = this.CurrentNotificationAccount;
        // The per-account item appears only when there is an account and the subclass allows
        // account settings.
        if (account != null && CanConfigureAccountNotificationSettings)
        {
            var accountSettings = new ToolStripMenuItem(string.Format(
                Resources.UI.Forms.CustomizeNotificationsFor,
                account.Configuration.AccountName));
            accountSettings.Click += new EventHandler(menu_customizeNotificationsForAccount_Click);
            this.contextMenuSettings.Items.Add(accountSettings);
        }
    }

    protected virtual void menu_customizeNotificationsForAccount_Click(object sender, EventArgs e)
    {
        
    }

    protected virtual void menu_CustomizeNotifications_Click(object sender, EventArgs e)
    {
        UISettingsManager.ShowGeneralSettingsOnNotifications();
    }

    void menu_DontShow_Click(object sender, EventArgs e)
    {
        OnDontShowNotifications(e);
    }

    private void contextMenuSettings_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
        // Closing the menu runs the mouse-leave logic, which restarts the stay countdown if the
        // pointer has left the form.
        OnMouseLeave(e);
    }

    public void RemoveNotification(Notification item)
    {
        // Removal is skipped while suppressed or when the item is not in the list at call time;
        // otherwise it is queued through SafeBeginInvoke instead of running inside this call.
        if (!notificationRemoveSuppressed && notifications.Contains(item))
        {
            this.SafeBeginInvoke(() => RemoveNotificationInternal(item));
        }
    }

    private void RemoveNotificationInternal(Notification item)
    {
        bool displayedChange = false;
        // The displayed item is captured before removal so the code can tell whether the item on
        // screen was the one removed.
        var currentlyDisplayed = CurrentNotification;
        notifications.Remove(item);

        if (item.Equals(currentlyDisplayed))
        {
            displayedChange = true;
        }

        // When the list becomes empty the pop-up fades out and no change events are raised.
        if (notifications.Count == 0)
        {
            Hide();
        }
        else
        {
            // Keeps the index in range after the list shrinks. With 3 items and index 2, removing
            // the first item leaves 2 items, so the index becomes 1, which is still the same item,
            // and the change event fires.
            if (currentNotificationIndex >= notifications.Count)
            {
                currentNotificationIndex = notifications.Count - 1;
                OnDisplayedNotificationChanged(EventArgs.Empty);
            }
            else if (displayedChange)
            {
                OnDisplayedNotificationChanged(EventArgs.Empty);
            }
            OnNotificationCountChanged(EventArgs.Empty);
            Invalidate();
        }
    }
}
