using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.UI.Forms.NotificationForms;

namespace RenriVel.UI.Notifications
{
    /// <summary>
    /// Shows notifications in their handlers' pop-up windows (one window of a kind takes several
    /// notifications), plays their sound, and removes them once handled.
    /// </summary>
    public sealed class NotificationPresenter
    {
        private readonly List<(INotificationHandler Handler, FormGenericNotification Form)> forms = new List<(INotificationHandler, FormGenericNotification)>();

        /// <summary>
        /// Shows the notification with its handler's pop-up (when the handler shows pop-ups, or
        /// must) and plays its sound, on the UI thread.
        /// </summary>
        public void Show(INotificationHandler handler, Notification notification)
        {
            UIUtils.BeginInvokeOnMainThread(() =>
            {
                var setting = new UINotificationSetting(handler, notification.Account, null, null);
                if (setting.ShowPopup)
                {
                    var open = forms.Where(entry => entry.Handler == handler && !entry.Form.IsDisposed).Select(entry => entry.Form).ToList();
                    var form = handler.ChooseForm(open, notification);
                    if (form != null)
                    {
                        var isNew = !open.Contains(form);
                        if (isNew)
                        {
                            form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                            forms.Add((handler, form));
                            form.FormClosed += (sender, e) => forms.RemoveAll(entry => entry.Form == form);
                        }
                        form.ShowNotification(notification);
                        // ShowNotification only reshows a window already on screen; a hidden one is shown here.
                        if (!form.Visible)
                            form.Show();
                        if (isNew)
                        {
                            // A new pop-up stands, at its shown size, in the bottom right corner of the screen above the
                            // others shown (it grows upward).
                            var area = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                            form.Location = new System.Drawing.Point(area.Right - form.Width, area.Bottom - form.Height
                                - forms.Where(entry => entry.Form != form && !entry.Form.IsDisposed && entry.Form.Visible).Sum(entry => entry.Form.Height));
                        }
                    }
                }

                if (setting.PlaySound && handler.ShouldPlaySound(notification))
                    Program.InteractionController?.PlaySoundFile(notification.SoundFilename != null
                        ? UINotificationSetting.ExpandSoundPath(notification.SoundFilename)
                        : setting.SoundPath);
            });
        }

        /// <summary>Takes the notification off the handler's windows.</summary>
        public void RemoveNotification(INotificationHandler handler, Notification notification)
        {
            foreach (var entry in forms.Where(entry => entry.Handler == handler && !entry.Form.IsDisposed).ToList())
                entry.Form.RemoveNotification(notification);
        }

        /// <summary>Takes every notification of the item off the windows.</summary>
        public void RemoveNotificationForItem(object item)
        {
            foreach (var entry in forms.Where(entry => !entry.Form.IsDisposed).ToList())
            {
                foreach (var notification in entry.Form.Notifications.Where(n => Equals(n.Item, item)).ToList())
                    entry.Form.RemoveNotification(notification);
            }
        }

        /// <summary>
        /// Runs the action a system toast was answered with (after a restart too): the arguments
        /// are "handler=...&amp;action=...&amp;itemId=...&amp;data=...&amp;param=..." as the toasts carry them.
        /// </summary>
        public void ProcessResponse(string args)
        {
            var values = (args ?? string.Empty).Split('&')
                .Select(part => part.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2)
                .GroupBy(pair => pair[0], StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => Uri.UnescapeDataString(group.First()[1]), StringComparer.OrdinalIgnoreCase);

            values.TryGetValue("handler", out var handlerName);
            values.TryGetValue("action", out var action);
            values.TryGetValue("itemId", out var itemId);
            values.TryGetValue("data", out var data);
            values.TryGetValue("param", out var param);

            var handler = Notifier.Instance.NotificationHandlers.FirstOrDefault(h => h.SettingsName == handlerName);
            handler?.PerformAction(itemId, action, data, param);
        }
    }
}
