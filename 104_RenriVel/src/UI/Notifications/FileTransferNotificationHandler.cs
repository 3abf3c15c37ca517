/*
 * Turns incoming chat file transfers into notifications and carries out the user's answer to them.
 * The handler takes only notifications whose item is a FileTransferInfo. The pop-up's Accept,
 * Decline, title and content events all lead back into PerformAction with an action string.
 * PerformAction passes the answer to the chat file transfer manager, then raises
 * NotificationHandled and removes the notification from the presenter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.UI.Forms.NotificationForms;

namespace RenriVel.UI.Notifications;

/// <summary>
/// Incoming chat file transfers (<see cref="FileTransferInfo"/>): a pop-up with Accept and Decline.
/// Accept saves the file into the incoming files folder, Decline refuses it; a click on the text
/// opens the incoming file form, where the target file can be chosen.
/// </summary>
public class FileTransferNotificationHandler : INotificationHandler
{
    public const string AcceptAction = "accept";
    public const string DeclineAction = "decline";

    public event NotificationEventHandler NotificationHandled;

    public Type NotificationFormType => typeof(FormFileTransferNotification);

    public string DisplayName => Resources.UI.Notifications.IncomingFile;

    public string SettingsName => GetType().Name;

    public string DefaultSoundPath => "ding.wav";

    public bool DefaultShowPopup => true;

    public bool DefaultPlaySound => true;

    public bool DefaultShowNotifyIcon => true;

    public NotificationPriorty Priority => NotificationPriorty.Low;

    public bool IsForcedPopup => false;

    public bool IsCompatibleObject(Notification n) => n?.Item is FileTransferInfo;

    public bool IsCompatibleAccount(IAccount account) => account is IIMAccount;

    public bool ShouldPlaySound(object notification) => true;

    public FormGenericNotification ChooseForm(IEnumerable<FormGenericNotification> frms, Notification notification)
    {
        if (notification?.Item is not FileTransferInfo)
            return null;

        // An open transfer pop-up is reused as it is. Event handlers are attached only to a newly
        // made form, so each form gets them once.
        var form = frms?.OfType<FormFileTransferNotification>().FirstOrDefault();
        if (form != null)
            return form;

        form = new FormFileTransferNotification();
        form.AcceptIncomingFile += (sender, e) => PerformAction(((FormGenericNotification)sender).CurrentNotification, AcceptAction);
        form.DeclineIncomingFile += (sender, e) => PerformAction(((FormGenericNotification)sender).CurrentNotification, DeclineAction);
        // An empty action matches neither case in PerformAction, so it takes the default branch:
        // the application comes to the front and the incoming file form opens.
        form.TitleClick += (sender, e) => PerformAction(((FormGenericNotification)sender).CurrentNotification, string.Empty);
        form.ContentClick += (sender, e) => PerformAction(((FormGenericNotification)sender).CurrentNotification, string.Empty);
        return form;
    }

    public IEnumerable<NotificationVisual> GetVisual(Notification n)
    {
        if (n?.Item is not FileTransferInfo info)
            yield break;

        var visual = NotificationVisual.WithAppLogo();
        // The sender's display name is shown when known; otherwise the handler's own name is the
        // caption.
        visual.Caption = info.From?.DisplayName ?? DisplayName;
        visual.Text = Resources.UI.Notifications.IncomingFile;
        visual.AdditionalText = info.FileName;
        yield return visual;
    }

    public void PerformAction(Notification n, string action, string data = null, string itemId = null, string param = null)
    {
        // Any other notification is ignored without raising NotificationHandled. This includes the
        // null that the item-id overload passes.
        if (n?.Item is not FileTransferInfo info)
            return;

        var manager = IMManager.Instance.FileTransferManager;
        switch (action)
        {
            case AcceptAction:
                string incomingFilesDir = Program.Settings.GetIncomingFilesDir(Utils.Utils.GetDownloadsPath());
                // Path.GetFileName keeps only the last part of the sent name, so "docs/a.txt" is
                // saved as a.txt directly in the incoming files folder.
                manager.IncomingFileAccepted(info.Account, Path.Combine(incomingFilesDir, Path.GetFileName(info.FileName)), info.Data);
                break;
            case DeclineAction:
                manager.IncomingFileDeclined(info.Account, info.Data);
                break;
            default:
                UIUtils.ActivateApplication();
                manager.ShowIncomingFileForm(info);
                break;
        }

        // Every branch ends here, so accepting, declining or opening the form each handles the
        // notification and takes it off the presenter.
        NotificationHandled?.Invoke(this, new NotificationEventArgs(this, n));
        Notifier.Instance.GetPresenter().RemoveNotification(this, n);
    }

    public void PerformAction(string itemId, string action, string data = null, string param = null)
    {
        PerformAction((Notification)null, action, data, itemId, param);
    }

    public void Uninitialize()
    {
    }
}
