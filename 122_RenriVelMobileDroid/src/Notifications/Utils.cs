/*
 * Builds Person objects for mail notifications from a sender's email address. One helper reuses a
 * Person attached to a recent notification. The other builds a new one: it resolves the contact
 * from the argument, from device contacts or from account contacts, and adds an avatar clipped to
 * a circle when one is already available. Both identify a person by "mailto:" followed by the
 * address, the URI that NotificationExtensions.GetPerson searches for.
 */
using System.Diagnostics.CodeAnalysis;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Service.Notification;

using AndroidX.Core.App;
using AndroidX.Core.Graphics.Drawable;

using RenriVel.Contact;
using RenriVel.Mobile.Droid.Effects.Helpers;
using RenriVel.Mobile.Droid.Extensions;
using RenriVel.Mobile.Utils;
using RenriVel.Storage.Application.Contact;

using AndroidApp = RenriVel.Mobile.Droid.Application;
using App = RenriVel.Mobile.App;

namespace RenriVel.Mobile.Droid.Notifications
{
    internal static class Utils
    {
        [UnconditionalSuppressMessage("AOT", "IL2026:RequiresUnreferencedCode", Justification = "<Pending>")]
        public static bool TryGetPersonFromExistingNotifications(IReadOnlyList<StatusBarNotification>? notifications, string email, [NotNullWhen(true)] out Person? person)
        {
            if (notifications != null && notifications.Count > 0)
            {
                var grouppedUri = $"mailto:{email}";

                var now = DateTimeOffset.Now;

                foreach (var notification in notifications)
                {
                    if (notification.Notification != null)
                    {
                        // Notification.When is in milliseconds since the Unix epoch.
                        var notificationTime = DateTimeOffset.FromUnixTimeMilliseconds(notification.Notification.When);

                        var elased = now - notificationTime;

                        // Only notifications posted less than an hour ago are checked; one from 30
                        // minutes ago is searched, one from 90 minutes ago is skipped.
                        if (elased.TotalHours < 1)
                        {
                            person = notification.Notification.GetPerson(grouppedUri);

                            // A Person whose Java peer is disposed cannot be reused, so the search
                            // moves on to the next notification.
                            if (person != null && !JavaObjectExtensions.IsDisposed(person))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            person = null;
            return false;
        }

        [UnconditionalSuppressMessage("AOT", "IL2026:RequiresUnreferencedCode", Justification = "<Pending>")]
        [UnconditionalSuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "<Pending>")]
        public static async Task<Person?> GetPerson(string email, IContact? contact, string? fallbackName, Action<Task<string?>>? avatarDownloaded)
        {
            var grouppedUri = $"mailto:{email}";

            var personBuilder = new Person.Builder()
                .SetUri(grouppedUri);

            {
                // Device contacts are searched only when no contact was passed in and the app may
                // read them.
                if (contact == null && App.CanReadDeviceContacts)
                {
                    var avatarManager = App.AvatarManager;

                    var deviceContact = await AndroidApp.PlatformUtils
                        .FindContactAsync(email, avatarManager.FilesCache, avatarManager.AvatarSize)
                        .ConfigureAwait(false);

                    contact = deviceContact?.AsContact();
                }

                if (contact == null)
                {
                    var contactManager = App.AccountManager;
                    var contacts = contactManager.FindContactByEmail(email);

                    // Among several matching account contacts the one with the most instant
                    // messengers wins; on a tie the first one found is kept.
                    foreach (var c in contacts)
                    {
                        if (contact == null)
                        {
                            contact = c;
                        }
                        else if (c.InstantMessengers.Count > contact.InstantMessengers.Count)
                        {
                            contact = c;
                        }
                    }
                }

                // When no contact was found the given fallback is used, and the name may end up
                // null.
                personBuilder.SetName(contact?.Caption ?? fallbackName);

                var avatarTask = App.AvatarManager.FindAvatarAsync(contact, email);

                // The avatar is used only if the lookup has already finished successfully. A
                // pending or failed task goes to avatarDownloaded instead, and the Person is built
                // without an icon.
                if (avatarTask.IsCompletedSuccessfully)
                {
                    var path = avatarTask.Result;

                    if (path != null)
                    {
                        // Any failure to decode or draw is swallowed, which leaves the Person
                        // without an icon.
                        try
                        {
                            using var bitmap = BitmapFactory.DecodeFile(path) ?? throw new Exception();

                            using var output = Bitmap.CreateBitmap((int)bitmap.Width, (int)bitmap.Height, Bitmap.Config.Argb8888 ?? throw new Exception())!;

                            using var canvas = new Canvas(output);

                            using var paint = new Paint();

                            var rect = new Rect(0, 0, bitmap.Width, bitmap.Height);

                            paint.AntiAlias = true;
                            canvas.DrawARGB(0, 0, 0, 0);
                            paint.Color = Android.Graphics.Color.Red;

                            // Draws an opaque disc centred in the bitmap with a radius of half its
                            // width; the color only supplies opaque alpha for the mask.
                            canvas.DrawCircle(bitmap.Width / 2f, bitmap.Height / 2f, bitmap.Width / 2f, paint);

                            // With SrcIn the next draw keeps avatar pixels only where the disc was
                            // drawn and leaves the rest transparent.
                            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));

                            canvas.DrawBitmap(bitmap, rect, rect, paint);

                            personBuilder.SetIcon(IconCompat.CreateWithBitmap(output));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    avatarDownloaded?.Invoke(avatarTask);
                }
            }

            return personBuilder.Build();
        }
    }
}
