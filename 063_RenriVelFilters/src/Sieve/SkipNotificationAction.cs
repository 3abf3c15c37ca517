using System;

using RenriVel.Mail;
using RenriVel.Storage.Mail;

using RenriVel.Mail;
using RenriVel.Storage.Application;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// Removes Delivery Notification of the mail message
    /// </summary>
	internal class SkipNotificationAction : ISieveAction
	{
        /// <summary>
        /// Performs the action on the specified mail data proxy.
        /// </summary>
        public void Perform(Func<string, Folder?> getFolderByPath)
        {
			// we don't do anything in this filter (!!!), this information is needed for
			// delivery notification filtering
        }

        /// <summary>
        /// The returned text is the action's script form, so it has to stay exactly
        /// "skip-notification" for the notification filtering that looks for this action.
        /// </summary>
        public override string ToString()
        {
            return "skip-notification";
        }
	}
}
