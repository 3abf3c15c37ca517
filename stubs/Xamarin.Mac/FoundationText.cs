// Stand-in for the text reading parts of Xamarin.Mac (Foundation's NSAttributedString and NSUrl,
// PdfKit's PdfDocument, CoreFoundation's CFArray/CFString, the autorelease pool), which cannot run
// here: the attachment text extractor (009 ItemIndexer) uses them for rich documents and PDFs. A PDF's
// text is read with the PdfPig package; documents (CoreText.cs, NSAttributedString.Create) with the
// RtfPipe and DocumentFormat.OpenXml packages and the program's HTML-to-text conversion. SearchKit's
// term lists (CFArray/CFString over MacLib) have no stand-in; an autorelease pool has nothing to release.
using System;
using System.Collections.Generic;
using System.Linq;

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
        private readonly byte[] data;

        public PdfDocument(Foundation.NSData data)
        {
            this.data = data.ToArray();
        }

        /// <summary>The text of every page, a page a line; null when the document has none.</summary>
        public string? Text
        {
            get
            {
                using var document = UglyToad.PdfPig.PdfDocument.Open(this.data);
                string text = string.Join("\n", document.GetPages().Select(page => page.Text));
                return string.IsNullOrWhiteSpace(text) ? null : text;
            }
        }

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
