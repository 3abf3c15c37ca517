// Stand-in for the text reading parts of Xamarin.Mac (Foundation's NSAttributedString and NSUrl,
// PdfKit's PdfDocument, CoreFoundation's CFArray/CFString, the autorelease pool), which cannot run
// here: the attachment text extractor (009 ItemIndexer) uses them for rich documents and PDFs. Here
// they read no text (Create and Text give null), so the extractor goes on with its own readers
// (mail, vCard, iCalendar, notes) or falls back to the file name; an autorelease pool has nothing
// to release.
using System;
using System.Collections.Generic;

namespace Foundation
{
    public sealed class NSAutoreleasePool : NSObject, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class NSAttributedStringDocumentAttributes : NSObject
    {
    }

    public class NSUrl : NSObject
    {
        public NSUrl(string path, bool isDir)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>No native object stands behind the URL here.</summary>
        public IntPtr Handle => IntPtr.Zero;
    }
}

namespace PdfKit
{
    public sealed class PdfDocument : IDisposable
    {
        public PdfDocument(Foundation.NSData data)
        {
        }

        public string? Text => null;

        public void Dispose()
        {
        }
    }
}

namespace CoreFoundation
{
    public static class CFArray
    {
        public static T[]? ArrayFromHandleFunc<T>(IntPtr handle, Func<IntPtr, T> createObject) => handle == IntPtr.Zero ? null : Array.Empty<T>();
    }

    public static class CFString
    {
        public static string? FromHandle(IntPtr handle) => null;
    }
}
