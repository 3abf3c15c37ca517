/*
 * Lets the user pick files or photos, or take a photo, and can shrink large images; it also opens
 * a document in another app. Picking starts a document-open intent and waits on a
 * TaskCompletionSource until a registered activity-result callback completes it. The returned URIs
 * are turned into file paths through a MAUI helper found by reflection. When resizing is allowed,
 * it reads only the image headers to find the largest edge and then shows an action sheet of size
 * options. ResizeImage writes the smaller copies to temp files. If no app can open a document, the
 * user is offered a store search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.Content;
using Android.Net;
using Android.Webkit;
using AndroidX.Core.Content;
using Java.IO;
using RenriVel.Mobile.Resources;
using RenriVel.Mobile.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Sentry;
using SkiaSharp;

namespace RenriVel.Mobile.Droid.Services;

public class MediaService : IMediaService
{
    // Sets the upper limit on how large an image can be when attaching images to a new message
    private int IMG_SIZE_LIMIT_LOW = 320;
    /// <summary>
    /// The medium and high limits also decide which size options the action sheet offers, and which
    /// images get shrunk to the chosen size.
    /// </summary>
    private int IMG_SIZE_LIMIT_MEDIUM = 640;
    private int IMG_SIZE_LIMIT_HIGH = 1296;

    public Task<IEnumerable<FileResult>> PickPhotosAsync(Page page,
        int selectionLimit = 0,
        bool onlyImages = false,
        bool allowResize = false)
    {
        // Any limit other than exactly 1 allows multiple selection, so the default 0 (no limit)
        // also picks several files.
        var multipleMode = selectionLimit != 1;
        return PickAsync(onlyImages, multipleMode, allowResize);
    }

    public Task<IEnumerable<FileResult>> PickDocumentsAsync(Page page)
    {
        // Documents can be of any type, several can be picked, and they are never resized.
        return PickAsync(false, true, false);
    }

    public async Task<IEnumerable<FileResult>> TakePhotosAsync(Page page)
    {
        // Without a camera it falls back to picking one photo from the gallery, with no resize
        // step.
        if (MediaPicker.IsCaptureSupported)
        {
            var photo = await MediaPicker.CapturePhotoAsync();
            var result = photo;
            // Waits for the activity to be back in front after the camera closes, because the
            // action sheet below needs it.
            await App.PlatformUtils.WaitForCurrentActivity();
            // The await on tcs.Task sits inside these using blocks, so the stream and codec stay
            // open until the user picks an option and ResizeImage has decoded from the codec.
            await using (var fileStream = await result.OpenReadAsync())
            using (var codec = SKCodec.Create(fileStream))
            {
                // The SKCodec reads only the header here; for example, a 4000x3000 photo gives
                // 4000, which is above 320, so the sheet is shown.
                var maxSize = Math.Max(codec.Info.Width, codec.Info.Height);
                if (maxSize > IMG_SIZE_LIMIT_LOW)
                {
                    var tcs = new TaskCompletionSource<FileResult>();
                    ShowImageResizeActionSheet(maxSize, (size) =>
                    {
                        // -1 is the Original size choice, so the captured file is returned as it
                        // is.
                        if (size == -1)
                            tcs.SetResult(result);
                        else
                            tcs.SetResult(ResizeImage(codec, result, size));
                    });

                    var newImage = await tcs.Task;
                    return Enumerable.Repeat(newImage, 1);
                }
            }

            return Enumerable.Repeat(result, 1);
        }
        else
        {
            var photo = await MediaPicker.PickPhotoAsync();
            return Enumerable.Repeat(photo, 1);
        }
    }

    public async Task OpenDocumentAsync(Page page, string path)
    {
        try
        {
            var ext = Path.GetExtension(path);
            // MimeTypeMap wants the extension without its dot, for example "pdf" rather than
            // ".pdf".
            var type = MimeTypeMap.Singleton.GetMimeTypeFromExtension(ext.TrimStart('.'));

            using (var file = new Java.IO.File(path))
            using (var uri = FileProvider.GetUriForFile(Platform.AppContext,
                       Platform.AppContext.PackageName + ".fileprovider", file))
            using (var intent = new Intent(Intent.ActionView))
            {
                // These flags let the app that receives the content URI read it, and write it,
                // without holding storage permission itself.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                intent.SetDataAndTypeAndNormalize(uri, type);

                Platform.CurrentActivity!.StartActivity(intent);
            }
        }
        catch
        {
            await HandleNotFoundActivityForDocument(path);
        }
    }

    /// <summary>
    /// This overload and the next two methods finish at once without doing any work;
    /// GetUniqueTempDir returns null.
    /// </summary>
    public Task ShareFile(string fileName, Stream stream, string contentType = "")
    {
        return Task.CompletedTask;
    }

    public Task ShareFile(List<ShareFile> shareFile)
    {
        return Task.CompletedTask;
    }

    public Task ClearPickDocumentsTmpFolder()
    {
        return Task.CompletedTask;
    }

    public string GetUniqueTempDir()
    {
        return null;
    }

    private void ShowImageResizeActionSheet(int maxSize, Action<int> optionSelected)
    {
        var config = new ActionSheetConfig();
        config.SetTitle(UI.Popups.Attachfilesize);
        config.SetUseBottomSheet(true);
        // Small and Original are always offered. Medium and Large appear only if the image is
        // bigger than them: for maxSize 1000 the sheet shows Small, Medium and Original.
        config.Add(UI.Popups.Small, () => { optionSelected(IMG_SIZE_LIMIT_LOW); });
        if (maxSize > IMG_SIZE_LIMIT_MEDIUM)
            config.Add(UI.Popups.Medium, () => { optionSelected(IMG_SIZE_LIMIT_MEDIUM); });
        if (maxSize > IMG_SIZE_LIMIT_HIGH)
            config.Add(UI.Popups.Large, () => { optionSelected(IMG_SIZE_LIMIT_HIGH); });
        config.Add(UI.Popups.OriginalSize, () => { optionSelected(-1); });
        UserDialogs.Instance.ActionSheet(config);
    }

    private async Task<IEnumerable<FileResult>> PickAsync(bool photos, bool allowMultiple, bool allowImageResize)
    {
        // Without storage permission it returns an empty list before any picker is shown.
        var hasExternalStorage = await App.PlatformUtils.RequestExternalStorageAccessPermission(true);
        if (!hasExternalStorage)
            return Enumerable.Empty<FileResult>();

        var intent = new Intent(Intent.ActionOpenDocument);
        if (allowMultiple)
            intent.PutExtra(Intent.ExtraAllowMultiple, true);
        if (photos)
        {
            intent.SetType("image/*");
        }
        else
        {
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("*/*");
        }

        // RunContinuationsAsynchronously keeps the rest of this method from running inline inside
        // the activity-result callback.
        var tcs = new TaskCompletionSource<Intent>(TaskCreationOptions.RunContinuationsAsynchronously);

        var requestCode = ActivityResultCallbackRegistryProxy.RegisterActivityResultCallback((r, i) =>
        {
            // A cancelled result faults the awaited task with TaskCanceledException; the catch
            // below then leaves result null, so an empty list is returned.
            if (r == Android.App.Result.Canceled)
            {
                tcs.SetCanceled();
                return;
            }

            tcs.TrySetResult(i);
        });

        // The request code links this intent to the callback registered above.
        Platform.CurrentActivity!.StartActivityForResult(intent, requestCode);

        Intent result = null;
        try
        {
            result = await tcs.Task;
        }
        catch (TaskCanceledException)
        {
        }

        if (result == null)
        {
            return Enumerable.Empty<FileResult>();
        }

        var uris = new List<Android.Net.Uri>();

        // A multi-selection comes back in ClipData, while a single pick comes only in Data.
        if (result.ClipData != null)
        {
            for (var i = 0; i < result.ClipData.ItemCount; i++)
            {
                var uri = result.ClipData.GetItemAt(i).Uri;
                uris.Add(uri);
            }
        }
        else
            uris.Add(result.Data);

        var files = new List<FileResult>();
        // If the helper type or method can't be found, ensurePhysicalPath is null, the Invoke
        // below gives null, and no files are added.
        var ensurePhysicalPath = typeof(FileSystem).Assembly.GetType("Microsoft.Maui.Storage.FileSystemUtils")
            ?.GetMethod("EnsurePhysicalPath", BindingFlags.Static | BindingFlags.Public);

        foreach (var uri in uris)
        {
            // The true argument is passed to EnsurePhysicalPath along with the URI; only string
            // results become FileResults.
            var p = ensurePhysicalPath?.Invoke(null, [uri, true]);
            if (p is string path)
                files.Add(new FileResult(path));
        }

        if (allowImageResize)
        {
            var maxSize = 0;
            // It finds the largest edge across all picked images. A file that fails to open or
            // decode is skipped rather than failing the whole pick.
            foreach (var file in files)
            {
                try
                {
                    if (file.ContentType.StartsWith("image/"))
                    {
                        await using (var fileStream = await file.OpenReadAsync())
                        using (var codec = SKCodec.Create(fileStream))
                        {
                            var largestEdge = Math.Max(codec.Info.Width, codec.Info.Height);
                            maxSize = Math.Max(largestEdge, maxSize);
                            // Once an edge is above the high limit, every size option will be
                            // shown, so reading more headers can't change the sheet.
                            if (maxSize > IMG_SIZE_LIMIT_HIGH)
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            if (maxSize > IMG_SIZE_LIMIT_LOW)
            {
                var tcsImgResize = new TaskCompletionSource();
                // The action sheet takes an Action<int>, so this async lambda isn't awaited;
                // tcsImgResize is what makes PickAsync wait until every resize has finished.
                ShowImageResizeActionSheet(maxSize, async size =>
                {
                    if (size == -1)
                    {
                        tcsImgResize.SetResult();
                        return;
                    }

                    for (var i = 0; i < files.Count; i++)
                    {
                        try
                        {
                            var file = files[i];
                            if (file.ContentType.StartsWith("image/"))
                            {
                                await using var fileStream = await file.OpenReadAsync();
                                using (var codec = SKCodec.Create(fileStream))
                                {
                                    // Only images larger than the chosen size are replaced, and
                                    // each keeps its index; other files and failed images stay as
                                    // picked.
                                    if (Math.Max(codec.Info.Width, codec.Info.Height) > size)
                                    {
                                        var newImage = ResizeImage(codec, file, size);
                                        files[i] = newImage;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    tcsImgResize.SetResult();
                });

                await tcsImgResize.Task;
            }
        }

        return files;
    }

    private FileResult ResizeImage(SKCodec codec, FileResult result, float maxSize)
    {
        // The smaller of the two ratios keeps the aspect ratio inside a square of maxSize. For
        // 4000x3000 and 640: min(0.16, 0.213) = 0.16, which gives 640x480.
        float scale = Math.Min(maxSize / codec.Info.Width, maxSize / codec.Info.Height);

        // An image already smaller than maxSize is returned as it is; a scale of exactly 1 is
        // still encoded again.
        if (scale > 1)
            return result;

        var newWidth = scale * codec.Info.Width;
        var newHeight = scale * codec.Info.Height;
        // Decoding uses the codec the caller already opened, so that codec and its stream must
        // still be open here.
        using (var bitmap = SKBitmap.Decode(codec))
        using (var resized = bitmap.Resize(new SKImageInfo((int)newWidth, (int)newHeight), SKFilterQuality.High))
        using (var image = SKImage.FromBitmap(resized))
        using (var file = Java.IO.File.CreateTempFile("resize_", Path.GetExtension(result.FileName)))
        {
            using (var fileStream = System.IO.File.OpenWrite(file.AbsolutePath))
            using (var data = image.Encode(SKEncodedImageFormat.Jpeg, 100))
                data.SaveTo(fileStream);

            return new FileResult(file.AbsolutePath, result.ContentType);
        }
    }

    private static async Task HandleNotFoundActivityForDocument(string path)
    {
        try
        {
            const string domain = "play.google.com";

            // The extension keeps its leading dot, and it is used both in the dialog message and
            // as the search query.
            var extension = Path.GetExtension(path);
            var ok = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Message = string.Format(UI.Popups.NotFoundAppForOpenFile, extension),
                OkText = UI.UI_base.Search, CancelText = UI.UI_base.Cancel
            });

            if (ok == true)
            {
                using (var intent = new Intent(Intent.ActionView))
                {
                    using (var uri = Android.Net.Uri.Parse($"https://{domain}/store/search?q={extension}"))
                    {
                        intent.SetData(uri);

                        Platform.CurrentActivity!.StartActivity(intent);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // If the dialog or store search fails, it reports the error with the file path as a
            // tag. It then hands the file to the MAUI launcher as a last try.
            SentrySdk.CaptureException(ex, scope =>
            {
                scope.Level = SentryLevel.Error;
                scope.SetTag("path", path);
            });
            await Launcher.OpenAsync(new OpenFileRequest
            {
                File = new ReadOnlyFile(path)
            });
        }
    }
}
