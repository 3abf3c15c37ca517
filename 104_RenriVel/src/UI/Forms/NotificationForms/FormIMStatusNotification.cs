/*
 * Shows a contact's online status change in a single-item notification popup. ShowNotification
 * accepts only status change items and replaces any queued notifications with the new one. It then
 * refreshes the title, content text and avatar through OnDisplayedNotificationChanged before
 * reshowing. OnPaintContent draws the status icon at the left of the content area and the
 * localized status sentence in italic grey beside it. The italic font is rebuilt each time the
 * form font changes.
 */
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Common.UI.Themes;
using RenriVel.IM;
using RenriVel.UI.IM;
using RenriVel.UI.Notifications;
using RenriVel.Common.UI;
using System.Drawing;
using RenriVel.Avatar;
using System.Drawing.Text;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.UI.Forms.NotificationForms;

/// <summary>
/// Summary description for FormIMStatusNotification.
/// </summary>
public class FormIMStatusNotification : FormGenericNotification
{
    #region Properties

    /// <summary>
    /// Null when nothing is shown or the item is not a status change.
    /// </summary>
    public new IMContactAndStatusEventArgs CurrentNotification => base.CurrentNotification?.Item as IMContactAndStatusEventArgs;

    protected override string NotificationDisplayName
    {
        get
        {
            if (CurrentNotification is { } evtStatusArgs)
            {
                // Names the new status in the settings label, e.g. a change-to pattern filled with
                // the localized status name.
                return string.Format(Resources.UI.Notifications.IMStatusChangeTo, OnlineStatusLocalizer.Instance.GetLocalizedOnlineStatus(evtStatusArgs.Status.Status));
            }
            return Resources.UI.Notifications.IMStatus;
        }
    }
    
    #endregion

    private Font italicFont;

    public FormIMStatusNotification()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();
        setFont();

        // this is needed because designer
        Height = Math.Max(Height, HeaderHeight + Font.Height + Padding.Vertical);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIMStatusNotification));
        ((System.ComponentModel.ISupportInitialize)this).BeginInit();
        this.SuspendLayout();
        // 
        // FormIMStatusNotification
        // 
        AutoHeight = false;
        resources.ApplyResources(this, "$this");
        this.HandCursorOverText = true;
        this.Name = "FormIMStatusNotification";
        ((System.ComponentModel.ISupportInitialize)this).EndInit();
        this.ResumeLayout(false);
    }
    #endregion

    public override void ShowNotification(Notification notification)
    {
        // Items of any other type are ignored and the current display is left as is.
        if (notification.Item is not IMContactAndStatusEventArgs)
        {
            return;
        }

        // Only the latest status change is kept; the index is reset before the refresh so
        // CurrentNotification resolves to the new item.
        notifications.Clear();
        notifications.Add(notification);
        currentNotificationIndex = 0;

        OnDisplayedNotificationChanged(EventArgs.Empty);
        Reshow();
        PerformLayout();
        Invalidate();
    }

    public override IAccount CurrentNotificationAccount
    {
        get
        {
            if (CurrentNotification is { } evtStatusArgs)
            {
                return evtStatusArgs.Account;
            }
            return base.CurrentNotificationAccount;
        }
    }

    protected override bool CanConfigureAccountNotificationSettings => true;

    protected override void OnDisplayedNotificationChanged(EventArgs e)
    {
        if (CurrentNotification == null)
        {
            return;
        }

        var contact = CurrentNotification.Contact;

        Title = contact.Caption;
        Content = string.Format(Resources.UI.Forms.ContactIs, OnlineStatusLocalizer.Instance.GetLocalizedOnlineStatus(CurrentNotification.Status.Status));

        // The previous avatar is detached, then disposed before a new one is created.
        var oldImage = Image;
        if (oldImage != null)
        {
            Image = null;
            oldImage.Dispose();
        }

        // With no image area, no avatar is fetched and the image stays null.
        if (ImageHeight > 0)
        {
            var size = new Size(ImageHeight, ImageHeight);
            using (var image = AvatarHelper.GetAvatarWithFallback(contact, null, Program.AvatarManager))
            {
                Image = image.GetRoundImage(size);
            }
        }

        base.OnDisplayedNotificationChanged(e);
    }

    #region Menu

    protected override void menu_customizeNotificationsForAccount_Click(object sender, EventArgs e)
    {
        UISettingsManager.ShowChatSettingsOnNotifications(CurrentNotificationAccount);
    }

    protected override void menu_CustomizeNotifications_Click(object sender, EventArgs e)
    {
        UISettingsManager.ShowChatSettingsOnNotifications(null);
    }

    #endregion

    protected override void OnPaintContent(PaintEventArgs e)
    {
        var currentNotification = CurrentNotification;
        // Skips painting when there is no status item or the form is already disposed.
        if (currentNotification == null || IsDisposed)
        { 
            return;
        }
        // The icon is 16×16 scaled to the form's DPI; the text area is shifted right by the icon
        // width.
        var size = ScaleUtils.Scale(this, new Size(16, 16));
        var rct = contentRect;
        rct.X += size.Width;
        rct.Width -= size.Width;
        var img = OnlineStatusManager.GetOnlineStatusBitmap(currentNotification.Status, size);
        // Vertically centred: with a content height of 30 and a 16-pixel icon, the icon's top is 7
        // pixels below the content top.
        e.Graphics.DrawImage(img, new Rectangle(new Point(contentRect.Left, contentRect.Top + (contentRect.Height - size.Height) / 2), size));

        TextRendererEx.DrawText(e.Graphics, Content, italicFont, rct, ThemeManager.Instance.GetActiveTheme(this).NotificationWindowGrayText, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter);
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        setFont();
    }

    /// <summary>
    /// Called from the constructor, so italicFont is set before any paint.
    /// </summary>
    [MemberNotNull(nameof(italicFont))]
    private void setFont()
    {
        italicFont = RenriVel.Common.UI.FontCache.CreateFont(Font, FontStyle.Italic);
    }
}
