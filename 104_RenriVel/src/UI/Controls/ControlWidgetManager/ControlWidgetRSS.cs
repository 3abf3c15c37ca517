/*
 * Shows an RSS feed in a widget: the feed is downloaded on a thread-pool thread, the first
 * channel's items are rendered as an HTML page, and that page is loaded into an embedded browser.
 * A load starts in one of three ways: the URL is set while the browser shows about:blank, the
 * blank start page finishes loading with a URL already set, or RefreshWidgetData is called. A
 * waiting indicator stays visible until the page has been handed to the browser. Link clicks in
 * the page are cancelled and opened outside the widget.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.UI.Mail;
using Rss;
using WinApi;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.UI.Controls.ControlWidgetManager
{
    public class ControlWidgetRSS : ControlWidget
    {
        private RssFeed feed;

        private string url = string.Empty;

        [DefaultValue("")]
        public string URL
        {
            get
            {
                return url;
            }
            set
            {
                url = value;

                // Loads at once only when the blank start page is already showing. A URL set
                // before that is picked up by the DocumentChange handler when about:blank finishes
                // loading.
                if (webBrowser1.Browser?.GetMainFrame()?.Url == "about:blank")
                {
                    refreshFeed();
                }
            }
        }

        /// <summary>
        /// Serialises readDataWorker runs, so overlapping refreshes do not replace feed while
        /// another run is still building the page from it.
        /// </summary>
        private readonly object obj = new();

        private IContainer components;
        private Panel panel1;
        private CefWebBrowserEx webBrowser1;
        private Common.UI.Controls.ControlWaiting controlWaiting1;

        public ControlWidgetRSS()
        {
            InitializeComponent();

            webBrowser1.StartUrl = "about:blank";

            webBrowser1.BeforeBrowse += webBrowser1_BeforeBrowse;
            webBrowser1.DocumentChange += WebBrowser1_DocumentChange;
        }

        private void WebBrowser1_DocumentChange(object sender, Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx.DocumentChangeEventArgs e)
        {
            if (e.ChangeType == Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx.DocumentChangeType.LoadEnd &&
                e.Frame.Url == "about:blank" && !string.IsNullOrEmpty(url))
            {
                refreshFeed();
            }
        }

        private void refreshFeed()
        {
            controlWaiting1.Visible = true;
            // The download blocks, so it runs off the UI thread.
            ThreadPool.QueueUserWorkItem(readDataWorker);
        }

        private void readDataWorker(object threadData)
        {
            try
            {
                lock (obj)
                {
                    feed = RssFeed.Read(url, () =>
                        Program.InteractionController.CreateHttpClient(null, null, false, true, false, null, true));

                    fillFeedData();
                }
            }
            catch
            {
            }
        }

        private void fillFeedData()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                string cssCommon = MailCss.GetCssText(MailCssType.Common);
                string cssRSS = MailCss.GetCssText(MailCssType.RSS);

                // The CSS braces are doubled because AppendFormat treats single braces as
                // placeholders. The encoded feed URL becomes the base href, so relative links and
                // images in item descriptions resolve against the feed.
                sb.AppendFormat(
                    @"
					<html><head>
						<style>
							{0}
							body {{ font-size: 8pt; font-family: Tahoma; }}
							{1}
							h1 {{ font-size: 10pt; font-weight: bold; }}
							span.date {{ font-weight: bold; margin-right: 10pt; }}</style>
						<base href=""{2}""/></head><body>", cssCommon, cssRSS, System.Net.WebUtility.HtmlEncode(feed.Url));

                // Only the first channel is rendered. A feed with no channels produces an empty
                // body.
                if (feed.Channels.Count > 0)
                {
                    foreach (RssItem item in feed.Channels[0].Items)
                    {
                        string cleanedContent;

                        // The description is passed through HtmlFilterStream and read back as
                        // UTF-8. The result is inserted as markup, while the link and title are
                        // HTML-encoded.
                        using (StringReader reader = new StringReader(item.Description))
                        {
                            using (HtmlConversion.HtmlFilterStream input =
                                new HtmlConversion.HtmlFilterStream(reader))
                            {
                                using (StreamReader sr = new StreamReader(input, Encoding.UTF8))
                                {
                                    cleanedContent = sr.ReadToEnd();
                                }
                            }
                        }

                        sb.AppendFormat(
                            "<div class=\"post\">\n<a href=\"{0}\">\n<h1>{1}</h1>\n</a>\n<p><span class=\"date\">{2}</span>{3}</p>\n</div>\n",
                            System.Net.WebUtility.HtmlEncode(item.Link?.ToString()),
                            System.Net.WebUtility.HtmlEncode(item.Title),
                            item.PubDate != DateTime.MinValue ? RenriVel.Utils.DateTimeUtils.ToShortDateString(item.PubDate) : "", cleanedContent);
                    }
                }

                sb.AppendLine("</body></html>");

                var documentText = sb.ToString();

                // This runs on the worker thread. If the browser does not exist yet, the HTML is
                // kept and applied when BrowserCreated fires.
                if (webBrowser1.Browser != null)
                {
                    webBrowser1.SetDocumentHtml(documentText);
                }
                else
                {
                    webBrowser1.BrowserCreated += delegate
                    {
                        webBrowser1.SetDocumentHtml(documentText);
                    };
                }

                // The indicator belongs to the UI thread, so hiding it is marshalled there.
                this.SafeInvoke(() =>
                {
                    controlWaiting1.Visible = false;
                });
            }
            catch
            {
            }
        }

        private void webBrowser1_BeforeBrowse(object sender, Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs e)
        {
            // Only link navigations of the main frame are handled. Subresource loads and non-link
            // loads, such as the page set by SetDocumentHtml, continue normally.
            if (e.Request.TransitionType != CefTransitionType.Link ||
                e.Request.ResourceType != CefResourceType.MainFrame)
            {
                return;
            }

            // Cancelling keeps the rendered feed in place. The article is opened externally
            // instead.
            e.Cancel = true;

            if (e.Request.Url == "about:blank")
            {
                return;
            }

            try
            {
                UIUtils.OpenUrl(e.Request.Url);
            }
            catch
            {
                Common.UI.MessageBox.Show(ParentForm,
                    Resources.UI.Controls.ControlWidgetManager.CouldNotOpenArticle,
                    Resources.UI.Controls.ControlWidgetManager.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }
        }

        public override void RefreshWidgetData()
        {
            refreshFeed();
        }

        /// <summary>
        /// Copies the control's current on-screen pixels with BitBlt from its own device context
        /// into a new bitmap of the same size.
        /// </summary>
        public override Bitmap CustomDrawToBitmap()
        {
            Bitmap bitmap = new Bitmap(Width, Height);

            using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
            {
                using (Graphics g = CreateGraphics())
                {
                    IntPtr srcDc = g.GetHdc();
                    IntPtr destDc = bitmapGraphics.GetHdc();

                    Win32.BitBlt(destDc, 0, 0, Width, Height, srcDc, 0, 0, TernaryRasterOperations.SRCCOPY);

                    // Both device contexts must be released before their Graphics objects are
                    // disposed at the end of the using blocks.
                    g.ReleaseHdc(srcDc);
                    bitmapGraphics.ReleaseHdc(destDc);
                }
            }

            return bitmap;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The waiting indicator is added to panel1 before the browser, so it sits above the
        /// browser in z-order while visible.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ControlWidgetRSS));
            this.panel1 = new System.Windows.Forms.Panel();
            this.controlWaiting1 = new RenriVel.Common.UI.Controls.ControlWaiting();
            this.webBrowser1 = new Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Controls.Add(this.controlWaiting1);
            this.panel1.Controls.Add(this.webBrowser1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // controlWaiting1
            // 
            resources.ApplyResources(this.controlWaiting1, "controlWaiting1");
            this.controlWaiting1.ImageAlignment = Common.UI.Controls.ControlWaiting.ImageAlignmentType.Center;
            this.controlWaiting1.Name = "controlWaiting1";
            this.controlWaiting1.TabStop = false;
            // 
            // webBrowser1
            // 
            this.webBrowser1.ContinuousSpellCheckingEnabled = false;
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.IgnoreConsoleMessages = true;
            this.webBrowser1.IgnoreJSExceptions = true;
            this.webBrowser1.ChangeColorsWhenDark = true;
            this.webBrowser1.Name = "webBrowser1";
            // 
            // ControlWidgetRSS
            // 
            this.Controls.Add(this.panel1);
            this.Image = ((System.Drawing.Image)(resources.GetObject("$this.Image")));
            this.MinimumSize = new System.Drawing.Size(100, 70);
            this.Name = "ControlWidgetRSS";
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
