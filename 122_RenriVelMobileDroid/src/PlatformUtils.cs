/*
 * Bridges the app's shared code to Android services: system bar colors, storage permissions and
 * saving files, device contact lookup with avatar caching, MIME and drawable icons rendered as PNG
 * streams, Google account listing and adding, biometric prompts, settings screens, background sync
 * scheduling, sharing, and hiding the keyboard. Most calls go through Platform.CurrentActivity or
 * the latest activity tracked by lifecycle callbacks, so they only act while an activity exists.
 * Android callbacks such as activity results, biometric results and keyboard results are turned
 * into awaitable tasks through TaskCompletionSource. The only static state is the drawable-to-PNG
 * cache: a dictionary of conversions in progress, which is also its own lock, and a flag that
 * limits cache folder setup to one run per process. The constructor sets the cache root used by
 * the cache file, sharing and drawable helpers.
 */
using Android;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Biometric;
using AndroidX.Core.Content;
using AndroidX.Work;
using Java.IO;
using Java.Util.Concurrent;
using RenriVel.Accounts.Mail;
using RenriVel.Avatar;
using RenriVel.Collections;
using RenriVel.Controls;
using RenriVel.Mobile.Controls;
using RenriVel.Mobile.Controls.AttachmentPreview;
using RenriVel.Mobile.Droid.Controls;
using RenriVel.Mobile.Droid.Effects;
using RenriVel.Mobile.Droid.Handlers;
using RenriVel.Mobile.Droid.Notifications;
using RenriVel.Mobile.Droid.Services;
using RenriVel.Mobile.Hybrid.Controls;
using RenriVel.Mobile.Pages;
using RenriVel.Mobile.Pages.Mail;
using RenriVel.Mobile.Resources.UI;
using RenriVel.Mobile.Utils;
using RenriVel.Streams;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using ActivityFlags = Android.Content.ActivityFlags;
using Application = Android.App.Application;
using Color = Microsoft.Maui.Graphics.Color;
using Debugger = System.Diagnostics.Debugger;
using Environment = System.Environment;
using File = Java.IO.File;
using Page = Microsoft.Maui.Controls.Page;
using Path = System.IO.Path;
using Uri = Android.Net.Uri;

namespace RenriVel.Mobile.Droid
{
    /// <summary>
    /// Per-instance state is the cache paths and the last applied theme. Visibility checks are
    /// static and read the process importance and display state each time they are called.
    /// </summary>
    internal class PlatformUtils : IPlatformUtils
    {
        /// <summary>
        /// The getter returns null when the current activity is not a MainActivity or it has no
        /// color. The setter does nothing in that case. Colors are converted between MAUI and
        /// Android with ToColor and ToPlatform.
        /// </summary>
        public Color StatusBarColor
        {
            get
            {
                return (Platform.CurrentActivity as MainActivity)?.StatusBarColor?.ToColor();
            }
            set
            {
                if (Platform.CurrentActivity is MainActivity currentActivity)
                {
                    currentActivity.SetStatusBarColor(value.ToPlatform());
                }
            }
        }
        /// <summary>
        /// Uses the same pattern as StatusBarColor, but for the bottom system bar.
        /// </summary>
        public Color BottomBarColor
        {
            get
            {
                return (Platform.CurrentActivity as MainActivity)?.BottomBarColor?.ToColor();
            }
            set
            {
                if (Platform.CurrentActivity is MainActivity currentActivity)
                {
                    currentActivity.SetBottomBarColor(value.ToPlatform());
                }
            }
        }
        /// <summary>
        /// Recomputed on every read from the process importance and display state. Nothing is
        /// cached.
        /// </summary>
        public bool IsAppVisible => IsAppInVisibleState;
        /// <summary>
        /// Raised only through OnIsAppVisibleChanged. Something outside this class must call that
        /// method when visibility changes.
        /// </summary>
        public event EventHandler IsAppVisibleChanged;
        private readonly string cacheLocation;
        private readonly string resourcePngsCacheDir;
        /// <summary>
        /// Static, so it is shared by all instances. The first conversion in the process sets it to
        /// true, and only that conversion does the cache folder setup and version check.
        /// </summary>
        private static bool resourcePngsInitialized;
        /// <summary>
        /// Maps a drawable name to its conversion in progress, so concurrent requests for one name
        /// share one task. The entry is removed once the PNG is written. The dictionary is also the
        /// lock object for this cache.
        /// </summary>
        private static readonly Dictionary<string, Task<Stream>> resourceConvertTasks = new Dictionary<string, Task<Stream>>();
        /// <summary>
        /// cacheLocation is the root for cache files and shared files. PNGs converted from
        /// drawables go to its "drawables" subfolder.
        /// </summary>
        public PlatformUtils(string cacheLocation)
        {
            this.cacheLocation = cacheLocation;
            resourcePngsCacheDir = Path.Combine(cacheLocation, "drawables");
            string sharedCacheDir = Path.Combine(cacheLocation, "shared");
            // Directory.Delete without the recursive flag only succeeds on an empty folder. Any
            // failure is swallowed so the constructor never throws.
            try
            {
                if (Directory.Exists(sharedCacheDir))
                {
                    Directory.Delete(sharedCacheDir);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// GetIdentifier returns 0 when no drawable with that name exists in the app package, so
        /// any nonzero id means the resource is present.
        /// </summary>
        public bool CheckResourceImageExists(string name)
        {
            Context context = Application.Context;
            return (context.Resources.GetIdentifier(name, "drawable", context.PackageName) != 0);
        }
        /// <summary>
        /// Only checks the grant. It never asks the user.
        /// </summary>
        public bool CheckCanReadDeviceContacts()
        {
            return ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.ReadContacts) == Permission.Granted;
        }
        /// <summary>
        /// Below API 30, each missing permission is requested on the main thread, read first and
        /// then write. With readOnly set, write is never asked for and does not affect the result.
        /// Example: readOnly false, read granted, write denied: only StorageWrite is requested, and
        /// the result is that request's outcome.
        /// </summary>
        public async Task<bool> RequestExternalStorageAccessPermission(bool readOnly = true)
        {
            if ((int)Build.VERSION.SdkInt >= 30) // Android 11
            { // On newer versions only file pickers are allowed to access the external storage
                return true;
            }
            bool read = ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.ReadExternalStorage) == Permission.Granted;
            bool write = ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.WriteExternalStorage) == Permission.Granted;
            if (!read || (!readOnly && !write))
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (!read)
                    {
                        read = await Permissions.RequestAsync<Permissions.StorageRead>() == PermissionStatus.Granted;
                    }
                    if (!write && !readOnly)
                    {
                        write = await Permissions.RequestAsync<Permissions.StorageWrite>() == PermissionStatus.Granted;
                    }
                });
            }
            return read && (write || readOnly);
        }
        /// <summary>
        /// Takes one of two paths. On API 30 and later it inserts a row into MediaStore Downloads
        /// and streams into it. Older versions write directly into the public Downloads folder and
        /// then register the file with DownloadManager. In both paths a failed or cancelled copy
        /// removes what was created. Only a fault is rethrown, so a cancelled copy returns
        /// normally.
        /// </summary>
        public async Task SaveFileInDownloads(string filename, string? mimeType, Func<Stream, Task> copyContent)
        {
            if (OperatingSystem.IsAndroidVersionAtLeast(30))
            {
                ContentResolver? resolver = Application.Context.ContentResolver;
                var content = new ContentValues();
                content.Put(MediaStore.IMediaColumns.DisplayName, filename);
                // The MIME type is optional here. Blank values are left out of the MediaStore row.
                if (!string.IsNullOrWhiteSpace(mimeType))
                {
                    content.Put(MediaStore.IMediaColumns.MimeType, mimeType);
                }

                content.Put(MediaStore.IMediaColumns.RelativePath, Android.OS.Environment.DirectoryDownloads);
                // Insert can return null. In that case copyContent is never called and the method
                // returns without an error.
                var uri = resolver.Insert(MediaStore.Downloads.ExternalContentUri, content);
                if (uri != null)
                {
                    using (Stream? output = resolver.OpenOutputStream(uri))
                    {
                        // The continuation runs before the using block disposes the output stream.
                        // On a fault, t.Exception is an AggregateException that wraps the original
                        // error.
                        await copyContent(output).ContinueWith(t =>
                        {
                            if (t.IsFaulted || t.IsCanceled)
                            {
                                // Deleting the inserted row stops a partial download from showing
                                // up in the Downloads collection.
                                resolver.Delete(uri, (Bundle?)null);
                            }

                            if (t.IsFaulted)
                            {
                                throw t.Exception;
                            }
                        });
                    }
                }
            }
            else
            {
                string path = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
                // A name collision is resolved by appending _1, _2 and so on after the whole name,
                // extension included. Example: if "a.pdf" and "a.pdf_1" exist, the file is written
                // as "a.pdf_2".
                File? file = new File(Path.Combine(path, filename));
                int i = 1;
                while (file.Exists())
                {
                    file = new File(Path.Combine(path, $"{filename}_{i}"));
                    ++i;
                }

                // Append is false, so the file is written from the start. The wrapper exposes the
                // Java stream as a .NET Stream for copyContent.
                var fileOutputStream = new FileOutputStream(file, false);
                using (Stream? output = new JavaFileOutputStreamWrapper(fileOutputStream))
                {
                    await copyContent(output).ContinueWith(t =>
                    {
                        if (t.IsFaulted || t.IsCanceled)
                        {
                            // The cleanup delete is best effort. A delete failure must not hide
                            // the copy's own exception, which is rethrown just below.
                            try
                            {
                                file.Delete();
                            }
                            catch (Exception)
                            {

                            }
                        }

                        if (t.IsFaulted)
                        {
                            throw t.Exception;
                        }

                        // This runs inside the continuation while output is still open, so
                        // output.Position is the number of bytes written and is passed as the file
                        // length. The display name and the description are both the original
                        // filename, even when the file on disk got a numeric suffix.
                        DownloadManager? manager = (DownloadManager)Application.Context.GetSystemService("download")!;
                        manager.AddCompletedDownload(filename, filename, true, GetMimeTypeForFilename(filename), file.AbsolutePath, output.Position, false);
                    });
                }
            }
        }
        /// <summary>
        /// Creates or overwrites the file directly in the cache root and returns its path through
        /// fullPath. The caller owns the returned stream and must dispose it.
        /// </summary>
        public Stream CreateFileInCacheFolder(string filename, out string fullPath)
        {
            var file = new File(cacheLocation, filename);
            var fileOutputStream = new FileOutputStream(file, false);
            fullPath = file.Path;
            return new JavaFileOutputStreamWrapper(fileOutputStream);
        }
        /// <summary>
        /// Checks only the exact name in the public Downloads folder. Numbered copies made by
        /// SaveFileInDownloads are not found, and null means no file with that name exists.
        /// </summary>
        public string? GetFullPathForFileInDownloadsFolder(string filename)
        {
            string downloadsPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            string filePath = Path.Combine(downloadsPath, filename);
            if (System.IO.File.Exists(filePath))
            {
                return filePath;
            }

            return null;
        }
        /// <summary>
        /// Runs a prefix search, ignoring case, on either the address (data1 in email rows) or the
        /// display name. Example: "jo" becomes "jo%", which matches "john@…" and also a contact
        /// whose display name is "Joan …". Contacts without a photo are included.
        /// </summary>
        public Task<IEnumerable<IDeviceContact>> FindContactsAsync(string emailOrName, AvatarFilesCache filesCache, int avatarSize, int maxCount = -1, CancellationToken cancellationToken = default)
        {
            string searchNameOrAddressSelection = "data1 COLLATE NOCASE LIKE ? OR display_name COLLATE NOCASE LIKE ?";
            string[] searchNameOrAddressArgs = [emailOrName + '%', emailOrName + '%'];
            return FindContactsAsync(emailOrName, filesCache, avatarSize, false, maxCount, searchNameOrAddressSelection, searchNameOrAddressArgs, cancellationToken);
        }
        /// <summary>
        /// Looks for an exact address match, ignoring case. onlyWithAvatar is true and maxCount is
        /// 1, so the result is the first matching row only if it has a photo. Otherwise the result
        /// is null.
        /// </summary>
        public async Task<IDeviceContact?> FindContactAsync(string email, AvatarFilesCache filesCache, int avatarSize, CancellationToken cancellationToken = default)
        {
            string selection = "data1 = ? COLLATE NOCASE";
            string[] args = [email];
            IEnumerable<IDeviceContact>? contacts = await FindContactsAsync(email, filesCache, avatarSize, true, 1, selection, args, cancellationToken).ConfigureAwait(false);
            return contacts?.FirstOrDefault();
        }
        /// <summary>
        /// Runs on the thread pool. Returns null when maxCount is 0, on API levels below 26, when
        /// no row matches, or on any exception. maxCount -1 means no limit. Columns are read by
        /// position, in the order of the projection: name, thumbnail URI, contact id, address.
        /// </summary>
        private Task<IEnumerable<IDeviceContact>> FindContactsAsync(string email, AvatarFilesCache filesCache, int avatarSize, bool onlyWithAvatar, int maxCount, string? selection, string[]? args, CancellationToken cancellationToken = default)
        {
            return Task.Run<IEnumerable<IDeviceContact>>(async () =>
            {
                if (maxCount == 0 || !OperatingSystem.IsAndroidVersionAtLeast(26))
                {
                    return null;
                }
                ICursor? emailCursor = null;
                try
                {
                    emailCursor =
                        Application.Context.ContentResolver.Query(
                            ContactsContract.CommonDataKinds.Email.ContentUri,
                            [ContactsContract.CommonDataKinds.Email.InterfaceConsts.DisplayName, ContactsContract.CommonDataKinds.Email.InterfaceConsts.PhotoThumbnailUri, ContactsContract.CommonDataKinds.Email.InterfaceConsts.ContactId, ContactsContract.CommonDataKinds.Email.InterfaceConsts.Data1],
                            selection, args, null);
                    // i counts email rows examined, not contacts added. Rows skipped for lacking a
                    // photo, or for a failed decode, still use up maxCount.
                    int i = 0;
                    if (emailCursor is null || !emailCursor.MoveToFirst())
                    {
                        return null;
                    }
                    var contacts = new List<DeviceContact>();
                    do
                    {
                        string? displayName = emailCursor.GetString(0);
                        string? photoUri = emailCursor.GetString(1);
                        string? contactId = emailCursor.GetString(2);
                        // The email parameter is reused to hold each row's own address, which is
                        // what each DeviceContact receives.
                        email = emailCursor.GetString(3);
                        if (!string.IsNullOrEmpty(photoUri))
                        {
                            // Opens a second cursor on the thumbnail URI to read the photo's
                            // data_version and its raw bytes in data15.
                            ICursor? cursor = Application.Context.ContentResolver.Query(Uri.Parse(photoUri)!, ["data_version", "data15"], null, null);
                            try
                            {
                                if (cursor.MoveToFirst())
                                {
                                    // Example: contact id "42" with data_version "3" gives
                                    // "device_42.3". A missing version gives "device_42.1". A
                                    // changed photo gets a new version, so it misses the cache and
                                    // is decoded again.
                                    string cacheKey = "device_" + contactId + "." + (cursor.GetString(0) ?? "1"); // content of the blog, which revision of the blob, aka data_version
                                    string path;
                                    // On a cache hit the stored avatar file is reused without
                                    // decoding the blob.
                                    if (filesCache.TryGet(cacheKey, out bool _, out _, out path))
                                    {
                                        contacts.Add(new DeviceContact(displayName, email, path));
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // The blob is decoded and scaled to an avatarSize
                                            // square, without keeping the aspect ratio. It is then
                                            // saved as a PNG under the new key.
                                            byte[] bytes = cursor.GetBlob(1);
                                            using Bitmap? photo = await BitmapFactory.DecodeByteArrayAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
                                            if (photo is not null)
                                            {
                                                using Bitmap? resized = Bitmap.CreateScaledBitmap(photo, avatarSize, avatarSize, true);
                                                // Removes older versions of this contact's avatar
                                                // first. The trailing dot stops "device_4." from
                                                // also matching keys for contact 42.
                                                filesCache.DeleteAllKeys("device_" + contactId + ".");
                                                using Stream? stream = filesCache.Create(cacheKey, false, out path);
                                                await resized.CompressAsync(Bitmap.CompressFormat.Png, 100, stream).ConfigureAwait(false);
                                            }
                                            // The contact is added even if decoding produced no
                                            // bitmap, with whatever path the failed cache lookup
                                            // left.
                                            contacts.Add(new DeviceContact(displayName, email, path));
                                        }
                                        catch (DuplicateKeyException) when (filesCache.TryGet(cacheKey, out bool _, out _, out path))
                                        {
                                            // Another search created the same key at the same
                                            // time. The filter re-reads the cache, and when the
                                            // key is found its file is used instead of failing.
                                            contacts.Add(new DeviceContact(displayName, email, path));
                                        }
                                        catch
                                        {
                                            // On any other failure the half-written cache entry is
                                            // dropped and this row yields no contact.
                                            filesCache.Delete(cacheKey);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                // Only the photo cursor is closed here. The email cursor is closed
                                // in the outer finally.
                                cursor.Close();
                            }
                        }
                        else if (!onlyWithAvatar)
                        {
                            // Rows without a photo are kept with a null avatar path, except for
                            // exact-address lookups.
                            contacts.Add(new DeviceContact(displayName, email, null));
                        }
                        ++i;
                    }
                    while ((i < maxCount || maxCount == -1) && emailCursor.MoveToNext());
                    // Can be an empty list when rows matched but none qualified.
                    return contacts;
                }
                catch (Exception)
                {
                    // Errors are swallowed, and execution falls through to return null. The
                    // debugger break only happens during a debugging session.
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                }
                finally
                {
                    emailCursor?.Close();
                }
                return null;
            });
        }
        /// <summary>
        /// The extension is passed to Android's MimeTypeMap without its dot. Example: "notes.txt"
        /// becomes "txt", which maps to "text/plain". An unknown or missing extension gives
        /// "application/octet-stream".
        /// </summary>
        public string GetMimeTypeForFilename(string filename)
        {
            return Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(filename).TrimStart('.')) ?? "application/octet-stream";
        }
        /// <summary>
        /// On API 29 and later it uses the system's icon for the MIME type, loading the drawable
        /// off the calling thread. Older versions use the icon of the first app that can view the
        /// type. With no such app, a bundled app resource is decoded instead. Every path returns a
        /// PNG stream positioned at 0.
        /// </summary>
        public async Task<Stream> GetMimeTypeIconAsync(string mimeType)
        {
            if (OperatingSystem.IsAndroidVersionAtLeast(29))
            {
                using ContentResolver.MimeTypeInfo info = Application.Context.ContentResolver.GetTypeInfo(mimeType);
                return await DrawableToPngStream(await Task.Run(() => info.Icon.LoadDrawable(Application.Context))).ConfigureAwait(false);
            }
            var intent = new Intent(Intent.ActionView);
            intent.SetType(mimeType);
            var resolvers = Application.Context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            // The loop body returns at once, so only the first resolved activity is used.
            foreach (var resolve in resolvers)
            {
                using Drawable? icon = resolve.LoadIcon(Application.Context.PackageManager);
                return await DrawableToPngStream(icon).ConfigureAwait(false);
            }
            using Bitmap bitmap = await BitmapFactory.DecodeResourceAsync(Application.Context.Resources, 2131230875).ConfigureAwait(false);
            var sms = new ScatteredMemoryStream();
            await bitmap.CompressAsync(Bitmap.CompressFormat.Png, 100, sms).ConfigureAwait(false);
            // Rewinds the stream so callers read the PNG from the start.
            sms.Position = 0;
            return sms;
        }
        /// <summary>
        /// A BitmapDrawable's own bitmap is compressed directly. Drawables with no intrinsic size,
        /// such as plain color drawables, which report -1, become a 1x1 transparent bitmap. Any
        /// other drawable is drawn onto a canvas of its intrinsic size. The bitmap is disposed
        /// after compression.
        /// </summary>
        internal static async Task<ScatteredMemoryStream> DrawableToPngStream(Drawable? d)
        {
            Bitmap? bitmap;
            if (d is BitmapDrawable bd)
            {
                bitmap = bd.Bitmap;
            }
            else if (d.IntrinsicWidth <= 0 || d.IntrinsicHeight <= 0)
            {
                bitmap = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);
            }
            else
            {
                bitmap = Bitmap.CreateBitmap(d.IntrinsicWidth, d.IntrinsicHeight, Bitmap.Config.Argb8888);
                using var canvas = new Canvas(bitmap);
                // Without explicit bounds a drawable draws with empty bounds, so the canvas would
                // stay blank.
                d.SetBounds(0, 0, canvas.Width, canvas.Height);
                d.Draw(canvas);
            }
            var sms = new ScatteredMemoryStream();
            await bitmap.CompressAsync(Bitmap.CompressFormat.Png, 100, sms).ConfigureAwait(false);
            bitmap.Dispose();
            sms.Position = 0;
            return sms;
        }
        /// <summary>
        /// Renders a drawable at its intrinsic size and returns null for a null drawable. The
        /// caller owns the returned bitmap.
        /// </summary>
        private static Bitmap? GetBitmapFromDrawable(Drawable? d)
        {
            if (d is null)
            {
                return null;
            }
            Bitmap bitmap = Bitmap.CreateBitmap(d.IntrinsicWidth, d.IntrinsicHeight, Bitmap.Config.Argb8888)!;
            using var canvas = new Canvas(bitmap);
            d.SetBounds(0, 0, canvas.Width, canvas.Height);
            d.Draw(canvas);
            return bitmap;
        }
        /// <summary>
        /// Has three outcomes. A conversion already running for this name is shared. After this
        /// process has initialized the cache, an existing PNG file is opened directly. Otherwise a
        /// new conversion decodes the drawable, writes the PNG and opens it. The first request in
        /// each process always converts, so the version check below runs before any old file is
        /// served.
        /// </summary>
        public Task<Stream?> GetResourcePngAsync(string name)
        {
            lock (resourceConvertTasks)
            {
                if (resourceConvertTasks.TryGetValue(name, out Task<Stream>? convertTask))
                {
                    return convertTask;
                }
                string cachedFile = Path.Combine(resourcePngsCacheDir, name + ".png");
                if (resourcePngsInitialized && System.IO.File.Exists(cachedFile))
                {
                    return Task.FromResult<Stream?>(System.IO.File.OpenRead(cachedFile));
                }
                // The task runs on another thread. Its inner lock blocks until this method
                // releases the outer lock, which happens after the task is stored in the
                // dictionary.
                convertTask = Task.Run<Stream?>(async () =>
                {
                    lock (resourceConvertTasks)
                    {
                        if (!resourcePngsInitialized)
                        {
                            // Set before the setup work, so only the first conversion in the
                            // process creates the folder and checks the version.
                            resourcePngsInitialized = true;
                            System.IO.Directory.CreateDirectory(resourcePngsCacheDir);
                            // The stored value is compared with the constant stamp. On a mismatch
                            // the new stamp is saved at once and every cached PNG is deleted, so
                            // drawables are rebuilt for the current build.
                            if (App.Settings.GetAndroidDrawablesCacheVersion("10.2.1710.0") != "10.2.1710.0")
                            {
                                App.Settings.SetAndroidDrawablesCacheVersion("10.2.1710.0");
                                App.Settings.ForceSave();
                                // ToList takes a snapshot before deleting. Files that cannot be
                                // deleted are skipped.
                                foreach (string file in Directory.EnumerateFiles(resourcePngsCacheDir, "*.png").ToList())
                                {
                                    try
                                    {
                                        System.IO.File.Delete(file);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                    int resId = Application.Context.GetDrawableId(name);
                    using Bitmap bitmap = await BitmapFactory.DecodeResourceAsync(Application.Context.Resources, resId);
                    // The file is created even when decoding yields no bitmap. It then stays
                    // empty, and later requests open that empty file.
                    using (FileStream fs = System.IO.File.Create(cachedFile))
                    {
                        if (bitmap is not null)
                        {
                            await bitmap.CompressAsync(Bitmap.CompressFormat.Png, 100, fs).ConfigureAwait(false);
                        }
                    }
                    // After removal, later requests for this name take the cached-file path
                    // instead of waiting on this task.
                    lock (resourceConvertTasks)
                    {
                        resourceConvertTasks.Remove(name);
                    }
                    return System.IO.File.OpenRead(cachedFile);
                });
                resourceConvertTasks[name] = convertTask;
                return convertTask;
            }
        }
        /// <summary>
        /// Returns the ANDROID_ID secure setting. On API 26 and later it differs between apps
        /// signed with different keys.
        /// </summary>
        public string GetDeviceIdentifier()
        {
            return Android.Provider.Settings.Secure.GetString(Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }
        /// <summary>
        /// Builds "Label: value" lines in a fixed order (Brand, Manufacturer, Device, Model,
        /// Product) and skips any null field. Example: a null Brand gives output that starts with
        /// the "Manufacturer:" line.
        /// </summary>
        public string GetDeviceInfo()
        {
            var builder = new System.Text.StringBuilder();

            string brand = Build.Brand;
            if (brand != null) { builder.AppendLine($"Brand: {brand}"); }

            string manufacturer = Build.Manufacturer;
            if (manufacturer != null) { builder.AppendLine($"Manufacturer: {manufacturer}"); }

            string device = Build.Device;
            if (device != null) { builder.AppendLine($"Device: {device}"); }

            string model = Build.Model;
            if (model != null) { builder.AppendLine($"Model: {model}"); }

            string product = Build.Product;
            if (product != null) { builder.AppendLine($"Product: {product}"); }

            return builder.ToString();
        }
        /// <summary>
        /// Asks for the accounts permission on the main thread only if it is not already granted.
        /// Returns null when it is still denied. Otherwise it returns the names of all accounts of
        /// type "com.google", which can be an empty array.
        /// </summary>
        public async Task<string[]> GetGmailAccountsAsync()
        {
            bool permission = ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.GetAccounts) == Permission.Granted;
            if (!permission)
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    PermissionStatus status = await Permissions.RequestAsync<GetAccountsPermission>();
                    permission = PermissionStatus.Granted == status;
                }).ConfigureAwait(false);
            }
            if (!permission)
            {
                return null;
            }
            AccountManager manager = AccountManager.Get(Application.Context);
            Account[] accounts = manager.GetAccountsByType("com.google");
            return accounts.Select(a => a.Name).ToArray();
        }
        /// <summary>
        /// Uses the same permission gate as GetGmailAccountsAsync. Then, on a pool thread,
        /// AddAccount's future is read through Result, which blocks until the account manager
        /// answers. The returned intent is launched for a result. A name is returned only when the
        /// added account now exists. Cancellation or any missing piece gives null.
        /// </summary>
        public async Task<string?> AddGmailAccountAsync(string? name = null)
        {
            bool permission = ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.GetAccounts) == Permission.Granted;
            if (!permission)
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    PermissionStatus status = await Permissions.RequestAsync<GetAccountsPermission>();
                    permission = status == PermissionStatus.Granted;
                }).ConfigureAwait(false);
            }
            if (!permission)
            {
                return null;
            }
            AccountManager manager = AccountManager.Get(Application.Context);
            return await Task.Run(async () =>
            {
                // An optional preset name is passed to the Google account flow.
                Bundle? bundle = new Bundle();
                if (!string.IsNullOrWhiteSpace(name))
                {
                    bundle.PutString(AccountManager.KeyAccountName, name);
                }
                bundle = manager.AddAccount("com.google", null, null, bundle, null, null, null).Result as Bundle;
                if (bundle is null)
                {
                    return null;
                }
                if (bundle.Get(AccountManager.KeyIntent) is not Intent intent)
                {
                    return null;
                }
                // RunContinuationsAsynchronously keeps the code after the await from running
                // inside the activity-result callback.
                var tcs = new TaskCompletionSource<Intent?>(TaskCreationOptions.RunContinuationsAsynchronously);
                // The registry hands out the request code used to start the activity. A cancelled
                // result cancels the task, and awaiting it then throws an
                // OperationCanceledException that is caught below.
                int requestCode = ActivityResultCallbackRegistryProxy.RegisterActivityResultCallback((result, i) =>
                {
                    if (result == Result.Canceled)
                    {
                        tcs.SetCanceled();
                        return;
                    }

                    tcs.TrySetResult(i);
                });
                try
                {
                    Platform.CurrentActivity.StartActivityForResult(intent, requestCode);
                    Intent? newAccount = await tcs.Task.ConfigureAwait(false);
                    if (newAccount is null)
                    {
                        return null;
                    }

                    if (newAccount.HasExtra(AccountManager.KeyAccountName) && newAccount.Extras is not null)
                    {
                        string? accountName = newAccount.Extras.GetString(AccountManager.KeyAccountName);
                        // Confirms the returned name really belongs to a Google account before
                        // reporting success.
                        if (manager.GetAccountsByType("com.google").Any(a => a.Name == accountName))
                        {
                            return accountName;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    return null;
                }
                finally
                {
                    // Unregistered on every path, so callbacks do not pile up across calls.
                    ActivityResultCallbackRegistryProxy.UnregisterActivityResultCallback(requestCode);
                }
                return null;
            });
        }
        /// <summary>
        /// Runtime permission type for GET_ACCOUNTS. CheckStatusAsync reports Granted whenever the
        /// permission is declared in the manifest, without reading the runtime grant state.
        /// </summary>
        public class GetAccountsPermission : Permissions.BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new List<(string androidPermission, bool isRuntime)>
            {
                (Manifest.Permission.GetAccounts, true)
            }.ToArray();
            public override Task<PermissionStatus> CheckStatusAsync()
            {
                string permissionString = RequiredPermissions[0].androidPermission;
                if (Permissions.IsDeclaredInManifest(permissionString))
                {
                    return Task.FromResult(PermissionStatus.Granted);
                }

                return Task.FromResult(PermissionStatus.Denied);
            }
        }
        public async Task<bool> RequestCameraAccessPermission()
        {
            PermissionStatus status = await Permissions.RequestAsync<Permissions.Camera>();
            return status == PermissionStatus.Granted;
        }
        /// <summary>
        /// Opens this app's system details page. Once the activity is started the result is always
        /// true.
        /// </summary>
        public Task<bool> OpenAppSetting()
        {
            var intent = new Intent("android.settings.APPLICATION_DETAILS_SETTINGS");
            Uri? uri = Uri.FromParts("package", Platform.AppContext.PackageName, null);
            intent.SetData(uri);
            Platform.CurrentActivity.StartActivity(intent);
            return Task.FromResult(true);
        }
        /// <summary>
        /// On API 26 and later it opens the app's notification settings. Earlier versions have no
        /// such screen, so the app details page is opened instead.
        /// </summary>
        public Task OpenAppNotificationSettingsAsync()
        {
            if (OperatingSystem.IsAndroidVersionAtLeast(26))
            {
                var intent = new Intent("android.settings.APP_NOTIFICATION_SETTINGS");
                intent.PutExtra("android.provider.extra.APP_PACKAGE", Platform.AppContext.PackageName);
                Platform.CurrentActivity.StartActivity(intent);
            }
            else
            {
                var intent2 = new Intent("android.settings.APPLICATION_DETAILS_SETTINGS");
                intent2.SetData(Uri.Parse("package:" + Platform.AppContext.PackageName));
                Platform.CurrentActivity.StartActivity(intent2);
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Opens the settings for one per-account notification channel. The channel id comes from
        /// MailNotificationsManager for the chosen kind. Any other enum value throws. Below API 26
        /// nothing happens, since notification channels start at API 26.
        /// </summary>
        public Task OpenAppNotificationSettingsAsync(MailAccountConfiguration accountConfiguration, IPlatformUtils.NotificationSettingsChannel channel)
        {
            if (OperatingSystem.IsAndroidVersionAtLeast(26))
            {
                var intent = new Intent("android.settings.CHANNEL_NOTIFICATION_SETTINGS");
                intent.PutExtra("android.provider.extra.APP_PACKAGE", Platform.AppContext.PackageName);
                string channelId = channel switch
                {
                    IPlatformUtils.NotificationSettingsChannel.New => MailNotificationsManager.GetNewMailChannelId(accountConfiguration),
                    IPlatformUtils.NotificationSettingsChannel.Sent => MailNotificationsManager.GetSentMailChannelId(accountConfiguration),
                    IPlatformUtils.NotificationSettingsChannel.WatchForReply => MailNotificationsManager.GetWatchForReplyMailChannelId(accountConfiguration),
                    _ => throw new ArgumentOutOfRangeException(nameof(channel)),
                };
                intent.PutExtra("android.provider.extra.CHANNEL_ID", channelId);
                Platform.CurrentActivity.StartActivity(intent);
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// The user's system font scale, where 1.0 is the default size.
        /// </summary>
        public double GetFontScaleFactor()
        {
            return Application.Context.Resources.Configuration.FontScale;
        }
        /// <summary>
        /// Relies on the registered IFontNamedSizeService being a FontNamedSizeService, so it can
        /// reset its cached scaling factor.
        /// </summary>
        public void ClearCachedFontSizes()
        {
            ((FontNamedSizeService)DependencyService.Get<IFontNamedSizeService>()).ResetScalingFactor();
        }
        /// <summary>
        /// Measures with a temporary TextView, sized in sp, on the upper-cased text. Measure(0, 0)
        /// passes UNSPECIFIED specs, so the width is the text's natural width in pixels. That width
        /// is then divided by the scaled density.
        /// </summary>
        public double GetTextWidth(string text, double fontSize, bool isBold = false)
        {
            var r = new Android.Graphics.Rect();
            var v = new TextView(Application.Context);
            v.Text = text.ToUpper();
            if (isBold)
            {
                v.SetTypeface(null, TypefaceStyle.Bold);
            }
            v.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)fontSize);
            v.Paint.GetTextBounds(text, 0, text.Length, r);
            v.Measure(0, 0);
            return v.MeasuredWidth / Android.Content.Res.Resources.System.DisplayMetrics.ScaledDensity; //precisa dividir pela densidade
        }
        /// <summary>
        /// Starts as null, so the first call always applies a night mode.
        /// </summary>
        private AppTheme? lastUserTheme;
        /// <summary>
        /// Changes AppCompat's night mode only when the MAUI user theme differs from the last one
        /// applied, because assigning DefaultNightMode can recreate running activities. An
        /// unspecified theme follows the system setting.
        /// </summary>
        public void ResetDarkLightRequestedTheme()
        {
            AppTheme? userAppTheme = Microsoft.Maui.Controls.Application.Current.UserAppTheme;
            if (lastUserTheme is null || lastUserTheme.Value != userAppTheme)
            {
                lastUserTheme = userAppTheme;
                switch (userAppTheme)
                {
                    case AppTheme.Light:
                        AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightNo;
                        break;

                    case AppTheme.Dark:
                        AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightYes;
                        break;

                    default:
                        AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightFollowSystem;
                        break;
                }
            }
        }
        public Task<bool> GetBiometricsSupportAsync()
        {
            // Reports support only when at least weak (class 2) biometrics are enrolled and
            // usable. Any other status gives false.
            if (BiometricManager.From(Application.Context).CanAuthenticate(BiometricManager.Authenticators.BiometricWeak) == BiometricManager.BiometricSuccess)
            {
                return Task.FromResult(true);
            }
            return Task.FromResult(false);
        }
        /// <summary>
        /// Needs a MainActivity to host the prompt and returns false without one. The prompt shows
        /// a Cancel button and asks for no confirmation. Authenticate is called on the main thread,
        /// and the result comes from the callback's task.
        /// </summary>
        public async Task<bool> AskForBiometricsAuthAsync()
        {
            if (Platform.CurrentActivity is not MainActivity activity)
            {
                return false;
            }
            string title = UI_base.BiometricAuthentication;
            string subtitle = UI_base.EnterBiometricCredentialsToProceed;
            string description = UI_base.UseFingerprintOrFaceRecognition;
            var callback = new BiometricAuthenticationCallback();
            var prompt = new BiometricPrompt(activity, callback);
            BiometricPrompt.PromptInfo info = new BiometricPrompt.PromptInfo.Builder()
                .SetTitle(title)
                .SetSubtitle(subtitle)
                .SetDescription(description)
                .SetNegativeButtonText(UI_base.Cancel)
                .SetConfirmationRequired(false)
                .Build();
            await MainThread.InvokeOnMainThreadAsync(() => prompt.Authenticate(info));
            return await callback.Task;
        }
        /// <summary>
        /// The first outcome wins because every path uses TrySetResult. Success counts as true only
        /// for a biometric method, not a device credential. Failed attempts are not handled, so the
        /// prompt stays open after them. Disposal completes the task with false so an awaiting
        /// caller is never left waiting.
        /// </summary>
        private class BiometricAuthenticationCallback : BiometricPrompt.AuthenticationCallback
        {
            private readonly TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            public Task<bool> Task => tcs.Task;
            public override void OnAuthenticationSucceeded(BiometricPrompt.AuthenticationResult? result)
            {
                base.OnAuthenticationSucceeded(result);
                tcs.TrySetResult(result.AuthenticationType == BiometricPrompt.AuthenticationResultTypeBiometric);
            }
            public override void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence? errString)
            {
                base.OnAuthenticationError(errorCode, errString);
                tcs.TrySetResult(false);
            }
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                tcs.TrySetResult(false);
            }
        }
        /// <summary>
        /// Set from inside this assembly. This class only exposes it.
        /// </summary>
        public bool IsButtonAllCapsTextTransformation { get; internal set; }
        /// <summary>
        /// Schedules one unique periodic "sync" job when both settings are on, or cancels it
        /// otherwise. The job repeats every 15 minutes, which is the shortest period WorkManager
        /// allows, requires a network connection, and first runs after a 15-minute delay. The
        /// Update policy changes an existing schedule rather than starting a second one.
        /// </summary>
        public void UpdateBackgroundSync()
        {
            App.AccountManager.Logger?.Invoke($"{nameof(PlatformUtils)}.{nameof(UpdateBackgroundSync)}({nameof(App.Settings)}.{nameof(App.Settings.CheckForNewMessages)}: {App.Settings.CheckForNewMessages}, {nameof(App.Settings)}.{nameof(App.Settings.CheckForNewMessagesInBackground)}: {App.Settings.CheckForNewMessagesInBackground})");
            var context = Application.Context;
            if (App.Settings.CheckForNewMessages && App.Settings.CheckForNewMessagesInBackground)
            {
                // SetInitialDelay returns the base builder type, so the result is cast back to
                // PeriodicWorkRequest.Builder before Build.
                var checkForNewMessagesTask = (PeriodicWorkRequest.Builder.From<SyncWorker>(TimeSpan.FromMinutes(15))
                    .SetConstraints(new Constraints.Builder().SetRequiredNetworkType(NetworkType.Connected).Build())
                    .SetInitialDelay(15, TimeUnit.Minutes) as PeriodicWorkRequest.Builder)!.Build();
                WorkManager.GetInstance(context).EnqueueUniquePeriodicWork("sync", ExistingPeriodicWorkPolicy.Update, checkForNewMessagesTask);
                App.AccountManager.Logger?.Invoke($"{nameof(PlatformUtils)}.{nameof(UpdateBackgroundSync)}: sync worker scheduled");
            }
            else
            {
                WorkManager.GetInstance(context).CancelUniqueWork("sync");
                App.AccountManager.Logger?.Invoke($"{nameof(PlatformUtils)}.{nameof(UpdateBackgroundSync)}: sync worker cancelled");
            }
        }
        public async Task ShareFileAsync(string fileName, string? contentType, bool excludeThisApp, Func<Stream, Task> copyContent)
        {
            // Only the bare file name is kept. The content is written to that name in the cache
            // root, replacing any earlier file with the same name.
            string name = Path.GetFileName(fileName);
            Directory.CreateDirectory(Path.Combine(cacheLocation, "shared"));
            fileName = Path.Combine(cacheLocation, name);
            using (var fs = System.IO.File.Create(fileName))
            {
                await copyContent(fs);
            }
            File file = new File(fileName);
            file.DeleteOnExit();
            Uri imageUri;
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                imageUri = FileProvider.GetUriForFile(Platform.AppContext, Platform.AppContext.PackageName + ".fileProvider", file);
            }
            else
            {
                imageUri = Uri.FromFile(file);
            }
            var intent = new Intent(Intent.ActionSend);
            intent.SetType(contentType);
            // Grants the receiving app read access to the content URI. ClipData carries the same
            // URI so the grant also reaches the app picked in the chooser.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission);
            intent.ClipData = ClipData.NewRawUri("", imageUri);
            intent.PutExtra(Intent.ExtraStream, imageUri);
            Intent sendIntent = Intent.CreateChooser(intent, string.Empty);
            if ((int)Build.VERSION.SdkInt >= 24 && excludeThisApp)
            {
                // Excludes this app's own MainActivity from the chooser when excludeThisApp is
                // set. The chooser supports this extra from API 24.
                sendIntent.PutExtra(Intent.ExtraExcludeComponents, new Android.OS.IParcelable[] { new ComponentName(Platform.AppContext, Java.Lang.Class.FromType(typeof(MainActivity))) });
            }
            const ActivityFlags flags = ActivityFlags.NewTask | ActivityFlags.ClearTop;
            // The chooser is started from the application context rather than an activity, so it
            // needs NewTask.
            sendIntent.SetFlags(flags);
            Platform.AppContext.StartActivity(sendIntent);
        }
        public void Quit()
        {
            Environment.Exit(0);
        }
        /// <summary>
        /// Uses the profile's display name only when contacts can be read. Otherwise, or when the
        /// profile has no name, it falls back to the device name.
        /// </summary>
        public string GetDeviceProfileName()
        {
            if (!CheckCanReadDeviceContacts())
            {
                return GetDeviceInfoName();
            }
            return GetDeviceProfile()?.DisplayName ?? GetDeviceInfoName();
        }
        /// <summary>
        /// Reads the first row of the owner profile's data. Column indexes are looked up by name.
        /// Returns null when there is no row or the query throws.
        /// </summary>
        private IDeviceProfile? GetDeviceProfile()
        {
            try
            {
                Uri uri = Uri.WithAppendedPath(ContactsContract.Profile.ContentUri, "data");
                using ICursor cursor = Application.Context.ContentResolver.Query(uri, ["_id", "display_name", "photo_uri", "lookup"], null, null, null)!;
                int idColIndex = cursor.GetColumnIndex("_id");
                int nameColIndex = cursor.GetColumnIndex("display_name");
                int photoColIndex = cursor.GetColumnIndex("photo_uri");
                int lookupColIndex = cursor.GetColumnIndex("lookup");
                if (cursor != null && cursor.MoveToFirst())
                {
                    return new DeviceProfile(cursor.GetString(idColIndex), cursor.GetString(nameColIndex), cursor.GetString(photoColIndex), cursor.GetString(lookupColIndex));
                }
                return null;
            }
            catch
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                return null;
            }
        }
        private string GetDeviceInfoName()
        {
            return DeviceInfo.Name;
        }
        public async void RateAppInStore()
        {
            try
            {
                var uri = Uri.Parse("market://details")!.BuildUpon()!.AppendQueryParameter("id", ((Context)Platform.CurrentActivity!)!.PackageName)!.Build();
                Intent intent = new Intent(Intent.ActionView, uri);
                intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.MultipleTask);
                if ((int)Build.VERSION.SdkInt >= 21)
                {
                    intent.AddFlags(ActivityFlags.NewDocument);
                }
                else
                {
                    intent.AddFlags(ActivityFlags.ClearWhenTaskReset);
                }
                Platform.CurrentActivity.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                await UIUtils.OpenExternalUrlAsync(Uri.Parse("https://play.google.com/store/apps/details")!.BuildUpon()!.AppendQueryParameter("id", ((Context)Platform.CurrentActivity!)!.PackageName)!.Build()!.ToString()!);
            }
        }
        /// <summary>
        /// GetMyMemoryState fills in the importance of this app's own process.
        /// </summary>
        public static Importance GetAppState()
        {
            using var appProcessInfo = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(appProcessInfo);
            return appProcessInfo.Importance;
        }
        /// <summary>
        /// Uses the window manager of the latest tracked activity and returns null when there is
        /// none.
        /// </summary>
        public static DisplayState? GetDisplayState()
        {
            var windowsManager = ((Context?)LatestActivityLifecycleCallbacks.LatestActivity)?.GetSystemService(Context.WindowService) as IWindowManager;
            return windowsManager?.DefaultDisplay?.State;
        }
        /// <summary>
        /// The process must be foreground or visible, and the display must be on. Example: the app
        /// is in front but the screen has turned off, so the display state is not On and the result
        /// is false.
        /// </summary>
        public static bool IsAppInVisibleState
        {
            get
            {
                Importance state = GetAppState();
                if (state == Importance.Foreground || state == Importance.Visible)
                {
                    // The activity is visible
                    DisplayState? displayState = GetDisplayState();
                    return displayState is DisplayState.On;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Lets other parts of the app raise IsAppVisibleChanged with their own sender.
        /// </summary>
        internal void OnIsAppVisibleChanged(object sender)
        {
            IsAppVisibleChanged?.Invoke(sender, EventArgs.Empty);
        }
        /// <summary>
        /// Polls every 10 ms until the current activity is no longer the intermediate one. There is
        /// no timeout.
        /// </summary>
        public async Task WaitForCurrentActivity()
        {
            while (CurrentActivityIsIntermediateActivity())
            {
                await Task.Delay(10);
            }
        }
        /// <summary>
        /// Matches on the type name string only. It assumes a current activity exists.
        /// </summary>
        internal static bool CurrentActivityIsIntermediateActivity()
        {
            return Platform.CurrentActivity!.GetType().Name == "IntermediateActivity";
        }
        /// <summary>
        /// Returns at once when no view has focus. Otherwise it asks the input method to hide and
        /// waits for its result receiver. After one second the token cancels the task, and the
        /// await throws. new Handler() binds to the calling thread's looper, so this must be called
        /// on a thread that has one, such as the main thread.
        /// </summary>
        public async Task HideKeyboardAsync()
        {
            var receiveResultTcs = new TaskCompletionSource();
            using var cts = new CancellationTokenSource();
            using var registration = cts.Token.Register(() => receiveResultTcs.TrySetCanceled());
            var imm = ((Context?)LatestActivityLifecycleCallbacks.LatestActivity)?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            var view = LatestActivityLifecycleCallbacks.LatestActivity?.CurrentFocus;
            if (view != null)
            {
                using var receiver = new KeyboardResultReceiver(receiveResultTcs, new Handler());
                imm.HideSoftInputFromWindow(view.WindowToken, 0, receiver);
                cts.CancelAfter(1000);
                await receiveResultTcs.Task;
            }
        }
        /// <summary>
        /// Completes the shared task on any result code, whether or not the keyboard was actually
        /// shown.
        /// </summary>
        private class KeyboardResultReceiver : ResultReceiver
        {
            private TaskCompletionSource receiveResultTcs;
            public KeyboardResultReceiver(TaskCompletionSource receiveResultTcs, Handler? handler) : base(handler)
            {
                this.receiveResultTcs = receiveResultTcs;
            }
            protected override void OnReceiveResult(int resultCode, Bundle resultData)
            {
                base.OnReceiveResult(resultCode, resultData);
                receiveResultTcs.TrySetResult();
            }
        }
        /// <summary>
        /// POST_NOTIFICATIONS exists only from API 33. On earlier versions the list is empty, so
        /// there is nothing to request.
        /// </summary>
        public class PostNotificationsPermission : Permissions.BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => OperatingSystem.IsAndroidVersionAtLeast(33) ? [(Manifest.Permission.PostNotifications, true)] : [];
        }
        /// <summary>
        /// Adapts a .NET delegate to Android's account manager callback interface and forwards each
        /// future to it.
        /// </summary>
        public class AccountManagerCallback : Java.Lang.Object, IAccountManagerCallback
        {
            private readonly Action<IAccountManagerFuture> callback;
            public AccountManagerCallback(Action<IAccountManagerFuture> callback)
            {
                this.callback = callback;
            }
            public void Run(IAccountManagerFuture future)
            {
                callback(future);
            }
        }
        /// <summary>
        /// Result type for contact searches. AvatarPath is null for contacts without a cached
        /// photo.
        /// </summary>
        private class DeviceContact : IDeviceContact
        {
            public string DisplayName { get; private set; }
            public string Email { get; private set; }
            public string? AvatarPath { get; private set; }
            public DeviceContact(string name, string email, string? path)
            {
                DisplayName = name;
                Email = email;
                AvatarPath = path;
            }
        }
        /// <summary>
        /// Holds the id, display name, photo URI and lookup key read from the owner profile row.
        /// </summary>
        private record DeviceProfile(string Id, string DisplayName, string PhotoUri, string LookupKey) : IDeviceProfile;
    }
}
