/*
 * Collects extension helpers for building and reading Android notifications. They hand out unique
 * PendingIntent request codes, add and read Person entries, and wrap Intents as activity or
 * service PendingIntents. Other helpers store unsigned numbers and mail message identifiers in
 * Bundles and Intent extras, and one formats a notification's extras into a one-line log text. The
 * identifier helpers share the keys "message-uid", "message-uid-validity" and "message-item-id",
 * so what PutUniqueId writes is what GetUniqueId and GetUniqueIdExtra read.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;

using AndroidX.Core.App;

using RenriVel.Mobile.Droid.Effects.Helpers;
using RenriVel.Mobile.UI.Notifications;

namespace RenriVel.Mobile.Droid.Notifications
{
    public static class NotificationExtensions
    {
        /// <summary>
        /// Held only in memory, so numbering restarts in each process.
        /// </summary>
        private static int last_request_code = 1000;
        public static int GetNewRequestCode()
        {
            // The atomic increment keeps codes distinct across threads; the first code returned is
            // 1001.
            return Interlocked.Increment(ref last_request_code);
        }

        public static NotificationCompat.Builder AddPersons(this NotificationCompat.Builder builder, IEnumerable<Person>? persons)
        {
            if (persons != null)
            {
                foreach (var person in persons)
                {
                    builder.AddPerson(person);
                }
            }
            return builder;
        }

        /// <summary>
        /// Reads the people list that Android keeps in the notification extras from API 28 on.
        /// Returns an empty list on older versions, when there are no extras or when the list is
        /// absent, and skips entries that are not Person objects.
        /// </summary>
        public static List<Person> GetPersons(this Notification n)
        {
            if (OperatingSystem.IsAndroidVersionAtLeast(28) && n.Extras?.GetParcelableArrayList("android.people.list") is { } parcelableExtra)
            {
                return parcelableExtra.OfType<Person>().ToList();
            }
            return [];
        }

        public static Person? GetPerson(this Notification n, string uri)
        {
            if (OperatingSystem.IsAndroidVersionAtLeast(28) && n.Extras?.GetParcelableArrayList("android.people.list") is { } parcelableExtra)
            {
                // URIs that differ only in letter case still match; the first match wins.
                return parcelableExtra.OfType<Person>().Where(p => uri.Equals(p.Uri, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Each PendingIntent gets its own request code, so a new one does not overwrite the extras
        /// of an earlier one that Android would otherwise treat as the same intent.
        /// </summary>
        public static PendingIntent ToPendingIntent(this Intent intent)
        {
            return intent.ToPendingIntent(NotificationExtensions.GetNewRequestCode());
        }

        public static PendingIntent ToPendingIntent(this Intent intent, int requestCode)
        {
            // Reads the name declared in MainActivity's Activity attribute, so intents addressed
            // by that name are also recognized as activity intents.
            var activity = (ActivityAttribute?)typeof(MainActivity).GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault();

            // UpdateCurrent replaces the extras of a matching existing PendingIntent. From API 31
            // a mutability flag must be given, and Mutable is the one chosen.
            PendingIntentFlags pendingIntentFlags = PendingIntentFlags.UpdateCurrent;
            if (OperatingSystem.IsAndroidVersionAtLeast(31))
            {
                pendingIntentFlags |= PendingIntentFlags.Mutable;
            }

            // Intents for the main activity become activity PendingIntents; every other intent is
            // treated as a service intent.
            if (intent.Component?.ClassName.EndsWith("MainActivity") is true || intent.Component?.ClassName == activity?.Name)
            {
                return PendingIntent.GetActivity(Android.App.Application.Context, requestCode, intent, pendingIntentFlags)!;
            }
            return PendingIntent.GetService(Android.App.Application.Context, requestCode, intent, pendingIntentFlags)!;
        }

        public static void PutULong(this Bundle bundle, string key, ulong value)
        {
            // The cast keeps all 64 bits, so values above long.MaxValue are stored as negative
            // longs and GetULong turns them back; for example, ulong.MaxValue is stored as -1.
            bundle.PutLong(key, (long)value);
        }

        public static ulong GetULong(this Bundle bundle, string key)
        {
            // A missing key reads as 0.
            return (ulong)bundle.GetLong(key);
        }

        public static void PutUInt(this Bundle bundle, string key, uint value)
        {
            // The same bit-preserving round trip as PutULong, for 32-bit values.
            bundle.PutInt(key, (int)value);
        }

        public static uint GetUint(this Bundle bundle, string key)
        {
            return (uint)bundle.GetInt(key);
        }

        [UnconditionalSuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "<Pending>")]
        public static void PutUniqueId(this Bundle bundle, IUniqueId uniqueId)
        {
            // IMAP ids are written only when both parts are nonzero, because the readers treat
            // zero as absent. An IMAP id with a zero part writes nothing.
            if (uniqueId is ImapUniqueId imapUid)
            {
                if (imapUid.Uid > 0 && imapUid.UidValidity > 0)
                {
                    bundle.PutUInt("message-uid", imapUid.Uid);
                    bundle.PutUInt("message-uid-validity", imapUid.UidValidity);
                }
                return;
            }

            // Any other IUniqueId type writes nothing.
            if (uniqueId is EwsUniqueId ewsUid)
            {
                bundle.PutString("message-item-id", ewsUid.ItemId);
                return;
            }
        }

        [UnconditionalSuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "<Pending>")]
        public static IUniqueId? GetUniqueId(this Bundle bundle)
        {
            // Missing keys read as 0, so the IMAP branch is taken only for stored nonzero values.
            // Otherwise the EWS item id is tried, and null means neither id was present.
            var uid = bundle.GetUint("message-uid");
            var uidValidity = bundle.GetUint("message-uid-validity");
            if (uid > 0 && uidValidity > 0)
            {
                return new ImapUniqueId
                {
                    Uid = uid,
                    UidValidity = uidValidity,
                };
            }

            var ewsUid = bundle.GetString("message-item-id");
            if (!string.IsNullOrEmpty(ewsUid))
            {
                return new EwsUniqueId
                {
                    ItemId = ewsUid,
                };
            }
            return null;
        }

        public static Intent PutExtraULong(this Intent intent, string key, ulong value)
        {
            return intent.PutExtra(key, (long)value);
        }

        public static ulong GetULongExtra(this Intent intent, string key)
        {
            return (ulong)intent.GetLongExtra(key, 0);
        }

        public static Intent PutExtraUInt(this Intent intent, string key, uint value)
        {
            return intent.PutExtra(key, (int)value);
        }

        public static uint GetUIntExtra(this Intent intent, string key)
        {
            return (uint)intent.GetIntExtra(key, 0);
        }
        /// <summary>
        /// Counterpart of GetUniqueId for intent extras, with the same keys, the same IMAP-first
        /// order and the same zero and empty checks.
        /// </summary>
        public static IUniqueId? GetUniqueIdExtra(this Intent intent)
        {
            var uid = intent.GetUIntExtra("message-uid");
            var uidValidity = intent.GetUIntExtra("message-uid-validity");
            if (uid > 0 && uidValidity > 0)
            {
                return new ImapUniqueId
                {
                    Uid = uid,
                    UidValidity = uidValidity,
                };
            }

            var ewsUid = intent.GetStringExtra("message-item-id");
            if (!string.IsNullOrEmpty(ewsUid))
            {
                return new EwsUniqueId
                {
                    ItemId = ewsUid,
                };
            }
            return null;
        }

        public static string? ToLogString(this Android.Service.Notification.StatusBarNotification notification)
        {
            if (notification.Notification is { } n)
            {
                return n.ToLogString();
            }
            return null;
        }

        /// <summary>
        /// Joins the message details found in the extras with commas, e.g. "OID: 5, UID: 12,
        /// UIDVALIDITY: 3, fromPush: False"; the local iterator produces the parts lazily.
        /// </summary>
        public static string ToLogString(this Notification notification)
        {
            IEnumerable<string> values()
            {
                // Without extras the lookup yields null and the OID part is left out.
                var oid = notification.Extras?.GetULong("message-oid");
                if (oid != null)
                {
                    yield return $"OID: {oid}";
                }



                if (notification.Extras?.GetUniqueId() is ImapUniqueId imapUid)
                {
                    yield return $"UID: {imapUid.Uid}";
                    yield return $"UIDVALIDITY: {imapUid.UidValidity}";
                }
                else if (notification.Extras?.GetUniqueId() is EwsUniqueId ewsUid)
                {
                    yield return $"ItemId: {ewsUid.ItemId}";
                }



                // Message-Id is left out when it is absent or only whitespace.
                if (notification.Extras?.GetString("message-id") is { } messageId && !string.IsNullOrWhiteSpace(messageId))
                {
                    yield return $"Message-Id: {messageId}";
                }



                if (notification.Extras?.GetString("subject") is { } subject)
                {
                    yield return $"subject: \"{subject}\"";
                }



                if (notification.Extras?.GetBoolean("pushed") is { } pushed)
                {
                    yield return $"fromPush: {pushed}";
                }
            }

            return string.Join(", ", values());
        }
    }
}
