/*
 * Turns incoming share and view intents into app actions. Send and send-multiple intents are
 * unpacked into recipients, subject, body and attachment streams for the compose handler. View
 * intents for an .eml message are opened on the main thread through UIUtils. The return value
 * tells the caller whether the intent was consumed.
 */
using Android.Content;
using RenriVel.Mobile.Resources.UI;
using RenriVel.Mobile.UI;
using RenriVel.Mobile.Utils;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace RenriVel.Mobile.Droid
{
    /// <summary>
    /// When registering mime types for an Android activity, an intent is triggered that launches the activity with that mimetype.
    /// This method launches an activity to send an email to multiple recipients, when the intent allows.
    /// </summary>
    public static class PlatformMimetypeHandler
    {
        public static bool OnNewIntent(Intent intent)
        {
            if (intent.Action == Intent.ActionSend || intent.Action == Intent.ActionSendMultiple)
            {
                string subject = intent.GetStringExtra(Intent.ExtraSubject);
                string body = intent.GetStringExtra(Intent.ExtraText);

                List<string> recipients = new List<string>();

                // A single recipient string takes precedence, and the string-array form is read
                // only when no single string is stored under ExtraEmail.
                if (intent.GetStringExtra(Intent.ExtraEmail) is string emailRecipient)
                {
                    recipients.Add(emailRecipient);
                }

                else if (intent.GetStringArrayExtra(Intent.ExtraEmail) is string[] emailRecipients)
                {
                    recipients.AddRange(emailRecipients);
                }

                // Attachments
                List<Android.Net.Uri> uris = new List<Android.Net.Uri>();

                // Attachments are read only from ClipData, so when ClipData is null the list stays
                // empty even if ExtraStream is set.
                if (intent.ClipData != null)
                {
                    if (intent.Action == Intent.ActionSend)
                    {
                        // For a single send, ExtraStream is preferred and the first clip item's
                        // URI is the fallback.
                        Android.Net.Uri? uri = intent.GetParcelableExtra(Intent.ExtraStream) as Android.Net.Uri;
                        ClipData.Item? item = intent.ClipData.GetItemAt(0);

                        if (uri == null && item != null)
                        {
                            uri = item.Uri;
                        }

                        if (uri != null)
                        {
                            uris.Add(uri);
                        }
                    }

                    else
                    {
                        // For send-multiple, every clip item that has a URI is taken in order, and
                        // ExtraStream isn't consulted.
                        for (int i = 0; i < intent.ClipData.ItemCount; i++)
                        {
                            ClipData.Item? item = intent.ClipData.GetItemAt(i);
                            if (item != null && item.Uri != null)
                            {
                                uris.Add(item.Uri);
                            }
                        }
                    }
                }

                List<UIAttachmentItem> attachments = new List<UIAttachmentItem>();
                foreach (Android.Net.Uri uri in uris)
                {
                    try
                    {
                        if (IsAppPrivateUri(uri))
                        {
                            continue;
                        }

                        // Queries only the DisplayName column; a null cursor or an empty result
                        // leaves displayName null, and the URI's last path segment is used
                        // instead.
                        Android.Database.ICursor? cursor = Android.App.Application.Context.ContentResolver?.Query(uri,
                            new string[] { Android.Provider.IOpenableColumns.DisplayName }, null, null, null);
                        string? displayName = null;

                        try
                        {
                            try
                            {
                                if (cursor != null && cursor.MoveToFirst())
                                {
                                    displayName = cursor.GetString(0);
                                }

                                Stream? stream = Android.App.Application.Context.ContentResolver?.OpenInputStream(uri);
                                if (stream != null)
                                {
                                    // The opened stream isn't disposed here but handed to the
                                    // attachment item, and every attachment gets the intent's
                                    // overall MIME type rather than a per-file one.
                                    attachments.Add(new UIAttachmentItem(stream, displayName ?? uri.LastPathSegment, intent.Type));
                                }
                            }

                            catch (Exception ex)
                            {
                                // A failure while reading any one attachment shows its message and
                                // returns true at once, so no compose screen opens and later
                                // attachments are not read.
                                Acr.UserDialogs.UserDialogs.Instance.Alert(ex.Message);
                                return true;
                            }
                        }

                        finally
                        {
                            cursor?.Close();
                        }
                    }

                    catch (Exception ex)
                    {
                        Acr.UserDialogs.UserDialogs.Instance.Alert(ex.GetType().Name + ": " + ex.Message);
                        return true;
                    }
                }

                // The plain-text body is HTML-escaped before it reaches the compose handler, and
                // the recipient list may be empty.
                App.ComposeHandler.SendToMultiple(recipients, subject, RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(body), attachments);

                return true;
            }

            if (intent.Action == Intent.ActionView)
            {
                // Accepts message/rfc822 with data, or a generic binary type whose path ends in
                // .eml in any letter case, e.g. a path ending "mail.EML".
                if ((intent.Type == "message/rfc822" && intent.Data != null) ||
                     (intent.Type == "application/octet-stream" && intent.Data != null &&
                     Path.GetExtension(intent.Data.Path).Equals(".eml", StringComparison.InvariantCultureIgnoreCase)))
                {
                    try
                    {
                        // The stream is opened inside the main-thread callback, so a failure there
                        // only raises an alert, and the method has already returned true once the
                        // work is queued.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                using (Stream? stream = Android.App.Application.Context.ContentResolver?.OpenInputStream(intent.Data))
                                {
                                    if (stream == null)
                                    {
                                        Acr.UserDialogs.UserDialogs.Instance.Alert(
                                            string.Format(UI_base.ContentResolverUnavailable, intent.Data.ToString()));

                                        return;
                                    }

                                    UIUtils.OpenItemStream(UIUtils.FileItemType.Email, stream);
                                }
                            }

                            catch (Exception ex)
                            {
                                Acr.UserDialogs.UserDialogs.Instance.Alert(ex.Message);
                            }
                        });

                        return true;
                    }

                    catch
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true for file URIs whose canonical path lies inside the app's data directory and
        /// for content URIs whose provider belongs to this package, and false for other schemes, so
        /// such URIs are never attached.
        /// </summary>
        private static bool IsAppPrivateUri(Android.Net.Uri uri)
        {
            Context context = Android.App.Application.Context;

            if (string.Equals(uri.Scheme, ContentResolver.SchemeFile, StringComparison.OrdinalIgnoreCase))
            {
                string? path = uri.Path;
                if (path == null)
                {
                    // A file URI without a path is treated as private, so it is skipped.
                    return true;
                }

                string? dataDir = context.ApplicationInfo?.DataDir;
                if (dataDir == null)
                {
                    return false;
                }

                // Canonical paths resolve ".." and symbolic links before the comparison, and the
                // trailing slash stops a sibling directory from matching by prefix: the data dir
                // "/data/a" gives "/data/a/", which "/data/ab/f/" doesn't start with.
                string filePath = new Java.IO.File(path).CanonicalPath + "/";
                string dataPath = new Java.IO.File(dataDir).CanonicalPath + "/";
                return filePath.StartsWith(dataPath, StringComparison.Ordinal);
            }

            if (string.Equals(uri.Scheme, ContentResolver.SchemeContent, StringComparison.OrdinalIgnoreCase) && uri.Authority != null)
            {
                // Looks up which package serves the authority; an authority that can't be resolved
                // yields null and counts as not private.
                Android.Content.PM.ProviderInfo? info = context.PackageManager?.ResolveContentProvider(uri.Authority, (Android.Content.PM.PackageInfoFlags)0);
                return info != null && info.PackageName == context.PackageName;
            }

            return false;
        }
    }
}
