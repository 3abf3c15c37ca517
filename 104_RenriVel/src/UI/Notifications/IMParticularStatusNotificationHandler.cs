/*
 * Nine handlers, each tied through its base constructor to one fixed OnlineStatus value, so every
 * kind of presence change has its own handler. All nine set popup, sound and notify icon defaults
 * to false, so none of them shows, plays or flags anything unless those defaults are changed. None
 * overrides a sound path or display name here.
 */
using RenriVel.IM;

namespace RenriVel.UI.Notifications;

/// <summary>
/// The empty primary constructor means the handler takes no arguments; its status can only be
/// changed by editing the base call.
/// </summary>
public class IMAwayStatusNotificationHandler()
    : IMParticularStatusNotificationHandler(
        OnlineStatus.Away)
{
    public override bool DefaultShowPopup => false;
    public override bool DefaultPlaySound => false;
    public override bool DefaultShowNotifyIcon => false;
}

/// <summary>
/// Same pattern as the away handler, bound to the CallOut status.
/// </summary>
public class IMCallOutStatusNotificationHandler()
    : IMParticularStatusNotificationHandler(
        OnlineStatus.CallOut)
{
    public override bool DefaultShowPopup => false;
    public override bool DefaultPlaySound => false;
    public override bool DefaultShowNotifyIcon => false;
}

/// <summary>
/// Do-not-disturb changes are silent by default like every other status here.
/// </summary>
public class IMDoNotDisturbStatusNotificationHandler()
    : IMParticularStatusNotificationHandler(
        OnlineStatus.DoNotDisturb)
{
    public override bool DefaultShowPopup => false;
    public override bool DefaultPlaySound => false;
    public override bool DefaultShowNotifyIcon => false;
}

/// <summary>
/// Bound to FreeForChat; all three defaults are false.
/// </summary>
public class IMFreeForChatStatusNotificationHandler()
    : IMParticularStatusNotificationHandler(
        OnlineStatus.FreeForChat)
{
    public override bool DefaultShowPopup => false;
    public override bool DefaultPlaySound => false;
    public override bool DefaultShowNotifyIcon => false;
}

/// <summary>
/// Bound to NotAuthorized, a status value distinct from Offline and Unknown.
/// </summary>
public class IMNotAuthorizedStatusNotificationHandler()
    : IMParticularStatusNotificationHandler(
        OnlineStatus.NotAuthorized)
{
    public override bool DefaultShowPopup => false;
    public override bool DefaultPlaySound => false;
    public override bool DefaultShowNotifyIcon => false;
}

/// <summary>
/// NotAvailable gets its own handler, separate from Away.
/// </summary>
public class IMNotAvailableStatusNotificationHandler()
    : IMParticularStatusNotificationHandler(
        OnlineStatus.NotAvailable)
{
    public override bool DefaultShowPopup => false;
    public override bool DefaultPlaySound => false;
    public override bool DefaultShowNotifyIcon => false;
}

/// <summary>
/// Offline transitions stay quiet by default, matching the other statuses.
/// </summary>
public class IMOfflineStatusNotificationHandler()
    : IMParticularStatusNotificationHandler(
        OnlineStatus.Offline)
{
    public override bool DefaultShowPopup => false;
    public override bool DefaultPlaySound => false;
    public override bool DefaultShowNotifyIcon => false;
}

/// <summary>
/// Online transitions also default to no popup, sound or icon.
/// </summary>
public class IMOnlineStatusNotificationHandler()
    : IMParticularStatusNotificationHandler(
        OnlineStatus.Online)
{
    public override bool DefaultShowPopup => false;
    public override bool DefaultPlaySound => false;
    public override bool DefaultShowNotifyIcon => false;
}

/// <summary>
/// Covers the Unknown status value; all three defaults are false like its eight siblings.
/// </summary>
public class IMUnknownStatusNotificationHandler()
    : IMParticularStatusNotificationHandler(
        OnlineStatus.Unknown)
{
    public override bool DefaultShowPopup => false;
    public override bool DefaultPlaySound => false;
    public override bool DefaultShowNotifyIcon => false;
}
