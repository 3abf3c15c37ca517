using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Attachments;
using RenriVel.Mail;
using Xilium.CefGlue;

namespace InternetProtocol
{
    /// <summary>
    /// The "msg://" protocol of the embedded browser: messages (and HTML documents) registered here
    /// get an id, and URLs msg://ID/..., msg://dummy_read/ID/... or msg://dummy_compose/ID/... address
    /// them and their parts (cid:...). Inline content added with AddContent is served by content id.
    /// </summary>
    public static class MsgProtocol
    {
        public const string Scheme = "msg://";

        /// <summary>
        /// Called when a registered message cannot be read.
        /// </summary>
        public delegate void ExceptionDelegate(IMail mail, Exception e);

        private sealed class MailInfo : RenriVel.Mail.IMailInfo
        {
            public MailInfo(IMail mail, MailView view, ExceptionDelegate exceptionHandler)
            {
                Mail = mail;
                View = view ?? new MailView(mail);
                ExceptionHandler = exceptionHandler;
            }

            public MailView View { get; }
            public IMail Mail { get; }
            public ExceptionDelegate ExceptionHandler { get; }
        }

        private sealed class ContentRegistration : IDisposable
        {
            private readonly List<string> contentIds;

            public ContentRegistration(List<string> contentIds) => this.contentIds = contentIds;

            public void Dispose()
            {
                lock (syncLock)
                    foreach (var contentId in contentIds)
                        contents.Remove(contentId);
            }
        }

        private static readonly object syncLock = new object();
        private static readonly Dictionary<string, MailInfo> messages = new Dictionary<string, MailInfo>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, (Stream Html, bool Sandbox)> documents = new Dictionary<string, (Stream, bool)>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, IAttachment> contents = new Dictionary<string, IAttachment>(StringComparer.OrdinalIgnoreCase);

        public static string AddMessage(IMail mail, MailView view = null, ExceptionDelegate exceptionHandler = null)
        {
            string id = Guid.NewGuid().ToString();
            lock (syncLock)
                messages[id] = new MailInfo(mail, view, exceptionHandler);
            return id;
        }

        /// <summary>
        /// Registers an HTML document; sandbox keeps its scripts from running.
        /// </summary>
        public static string AddMessage(Stream html, bool sandbox)
        {
            string id = Guid.NewGuid().ToString();
            lock (syncLock)
                documents[id] = (html, sandbox);
            return id;
        }

        public static void ReplaceMessage(string id, IMail mail, MailView view)
        {
            lock (syncLock)
            {
                messages.TryGetValue(id, out var old);
                messages[id] = new MailInfo(mail, view, old?.ExceptionHandler);
            }
        }

        public static void RemoveMessage(string id)
        {
            if (id == null)
                return;
            lock (syncLock)
            {
                messages.Remove(id);
                documents.Remove(id);
            }
        }

        /// <summary>
        /// The HTML document registered under the id, read from its start; null for none.
        /// </summary>
        public static Stream GetDocument(string id)
        {
            lock (syncLock)
            {
                if (id == null || !documents.TryGetValue(id, out var document))
                    return null;
                document.Html.Position = 0;
                return document.Html;
            }
        }

        public static RenriVel.Mail.IMailInfo GetMessageInfo(string id)
        {
            lock (syncLock)
                return id != null && messages.TryGetValue(id, out var info) ? info : null;
        }

        /// <summary>
        /// Serves the attachments by their content ids (cid:...) until the result is disposed.
        /// </summary>
        public static IDisposable AddContent(IEnumerable<IAttachment> attachments)
        {
            var contentIds = new List<string>();
            lock (syncLock)
            {
                foreach (var attachment in attachments)
                {
                    if (string.IsNullOrEmpty(attachment.ContentId))
                        continue;
                    contents[attachment.ContentId] = attachment;
                    contentIds.Add(attachment.ContentId);
                }
            }
            return new ContentRegistration(contentIds);
        }

        /// <summary>
        /// Tells whether a cid: URL names content added with AddContent.
        /// </summary>
        public static bool IsActiveContent(string url)
        {
            if (url == null || !url.StartsWith("cid:", StringComparison.OrdinalIgnoreCase))
                return false;
            lock (syncLock)
                return contents.ContainsKey(url.Substring(4));
        }

        public static string CreateUniqueDummyUrl()
        {
            return RenriVel.UI.MailDetail.CommonMsgProtocol.DummyBase + Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Resolves a URL found in a message document against the document's msg:// URL: relative
        /// and cid: URLs become URLs of the same message; other absolute URLs stay as they are.
        /// </summary>
        public static string CreateAbsoluteUrl(string baseUrl, string url)
        {
            if (url == null)
                return null;
            bool isCid = url.StartsWith("cid:", StringComparison.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(baseUrl) || !baseUrl.StartsWith(Scheme, StringComparison.OrdinalIgnoreCase) ||
                (!isCid && Uri.TryCreate(url, UriKind.Absolute, out _)))
                return url;
            // The message root is msg://ID/ or, for the dummy hosts, msg://dummy_xxx/ID/.
            string[] segments = baseUrl.Substring(Scheme.Length).Split('/');
            int rootSegments = segments[0].StartsWith(RenriVel.UI.MailDetail.CommonMsgProtocol.DUMMY, StringComparison.OrdinalIgnoreCase) ? 2 : 1;
            return Scheme + string.Join("/", segments.Take(rootSegments)) + "/" + url.TrimStart('/');
        }

        /// <summary>
        /// Gives the URL a browser request asks for.
        /// </summary>
        public static string TranslateRequestUrl(CefRequest request)
        {
            return request.Url;
        }
    }
}
