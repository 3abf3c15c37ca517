using System;
using RenriVel.Accounts;

namespace RenriVel.UI.InAppNotifications
{
    /// <summary>
    /// Describes an account that is able to send and receive in-app notifications
    /// </summary>
    public interface IAccountWithInAppNotificationHandler : IAccount
	{
        void InAppNotificationDismissed(IAccountInAppNotification notification);

        /// <summary>
        /// id and index identify which action on the notice was executed.
        /// </summary>
        void InAppNotificationActionExecuted(IAccountInAppNotification notification, String id, Int32 index);
	}
}
