/*
 * Android override that routes reminder notifications to the app's notifications manager: reminder
 * items are always shown, while mail items raise an unsnoozed notification only under a timing
 * check.
 */
namespace RenriVel.Mobile.Droid;

using System;
using RenriVel.Accounts;
using RenriVel.Mobile.Reminders;
using RenriVel.Reminders;
using RenriVel.Settings;
using RenriVel.Storage.Application.Mail;

/// <summary>
/// A platform reminder manager.
/// </summary>
internal class PlatformReminderManager(AccountManager accountManager, Settings settings)
    : MobileReminderManager(accountManager, settings)
{
    #region Methods

    protected override void SendNotification(object notificationObject, IAccount? account = null)
    {
        if (notificationObject is ReminderItem reminder)
        {
            AndroidApp.NotificationsManager.ShowReminderNotification(reminder, account);
        }
        else if (notificationObject is MailItem mailMessage)
        {
            // Needs a mail item that was snoozed before, is no longer snoozed, and whose
            // ShowAfterDate is at most 30 seconds past: ShowAfterDate 12:00:00 shows at 12:00:20
            // but not at 12:00:45. Other object types are ignored.
            if (!mailMessage.IsSnoozed
                && mailMessage.EverSnoozed
                && mailMessage.ShowAfterDate.AddSeconds(30D) >= DateTime.UtcNow)
            {
                AndroidApp.NotificationsManager.ShowUnsnoozedNotification(mailMessage, account);
            }
        }
    }

    #endregion
}
