using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenriVel.UI.Notifications
{
	internal static class NotificationUtils
	{
		/// <summary>
		/// Encodes the dictionary as a URL query string; null values are skipped.
		/// </summary>
		public static string EncodeDictionary(IDictionary<string, object> dict)
		{
			// Pairs are joined by '&' only between kept entries, so skipped nulls leave no stray
			// separator. Example: {a:1, b:null, c:"x y"} gives "a=1&c=x%20y".
			StringBuilder sb = new StringBuilder();
			// Key order follows the dictionary's enumeration order.
			foreach(var (k, v0) in dict) {
				string key = k;
				object v = v0;
				string value = v?.ToString();
				if(value != null) {
					if(sb.Length > 0) {
						sb.Append('&');
					}

					sb.AppendFormat("{0}={1}", Uri.EscapeDataString(key), Uri.EscapeDataString(value));
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Retrieves Notification instances that are contained in the parameter,
		/// if it's a GroupedNotification, else it retrieves the parameter itself.
		/// </summary>
		public static IEnumerable<Notification> GetContainedNotifications(Notification notification)
		{
            // A grouped notification yields its items, not the group itself, so callers see only
            // leaf notifications.
            if (notification is GroupedNotification)
            {
                foreach (var n in (notification as GroupedNotification).Items)
                {
                    yield return n;
                }
            }
            else {
                yield return notification;
            }
        }

        /// <summary>
        /// The mail settings page also shows the reply-watch handler, even though it is not a
        /// MailNotificationHandler.
        /// </summary>
        public static IEnumerable<INotificationHandler> GetMailNotificationHandlersForSettings()
        {
            return Notifier.Instance.NotificationHandlers.Where(h => h is MailNotificationHandler || h is WatchForReplyNotificationHandler);
        }

        public static IEnumerable<INotificationHandler> GetChatNotificationHandlersForSettings()
        {
            return Notifier.Instance.NotificationHandlers.Where(h => h is IMMessageNotificationHandler || h is ChatChannelMessageNotificationHandler || h is FileTransferNotificationHandler || h is IMOnlineStatusNotificationHandler);
        }
    }
}
