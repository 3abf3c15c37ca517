using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.UI.Forms.NotificationForms;

namespace RenriVel.UI.Notifications;

/// <summary>
/// Base of the presence alerts: a notification is the handler's when it tells that a contact went
/// to the handler's status. It is shown in the status pop-up (one change at a time) or as a toast.
/// </summary>
public abstract class IMParticularStatusNotificationHandler(OnlineStatus status) : INotificationHandler
{
    public event NotificationEventHandler NotificationHandled;

    /// <summary>The status this handler alerts of.</summary>
    public OnlineStatus Status { get; } = status;

    public Type NotificationFormType => typeof(FormIMStatusNotification);

    public virtual string DisplayName => string.Format(Resources.UI.Notifications.IMStatusChangeTo, OnlineStatusLocalizer.Instance.GetLocalizedOnlineStatus(Status));

    public string SettingsName => GetType().Name;

    public virtual string DefaultSoundPath => "ding.wav";

    public virtual bool DefaultShowPopup => false;

    public virtual bool DefaultPlaySound => false;

    public virtual bool DefaultShowNotifyIcon => false;

    public NotificationPriorty Priority => NotificationPriorty.Lowest;

    public bool IsForcedPopup => false;

    public bool IsCompatibleObject(Notification n)
    {
        return n?.Item is IMContactAndStatusEventArgs e && e.Status?.Status == Status;
    }

    public bool IsCompatibleAccount(IAccount account)
    {
        return account is IIMAccount;
    }

    public bool ShouldPlaySound(object notification)
    {
        return true;
    }

    public FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification)
    {
        if (notification?.Item is not IMContactAndStatusEventArgs)
            return null;

        return frms?.OfType<FormIMStatusNotification>().FirstOrDefault() ?? new FormIMStatusNotification();
    }

    public IEnumerable<NotificationVisual> GetVisual(Notification n)
    {
        if (n?.Item is not IMContactAndStatusEventArgs e)
            yield break;

        var visual = NotificationVisual.WithAppLogo();
        visual.Caption = DisplayName;
        visual.Text = e.Contact?.ToString();
        yield return visual;
    }

    /// <summary>Any action brings the application to the front; the notification is then handled.</summary>
    public void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null)
    {
        UIUtils.ActivateApplication();
        if (n != null)
            NotificationHandled?.Invoke(this, new NotificationEventArgs(this, n));
    }

    public void PerformAction(string itemId, string action, string data = null, string param = null)
    {
        PerformAction((Notification)null, action, data, itemId, param);
    }

    public void Uninitialize()
    {
    }
}
